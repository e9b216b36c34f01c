/*
 * Extends SCGameEnd with level and exp deltas so callers can read the values from before the game.
 * The constructor uses reflection to copy, by name, every public property that SCGameEnd declares
 * and SCGameEndEx can set. It then appends the source's drop_items and rewarditems entries. The
 * constructor leaves the four delta fields at 0, so each before-value equals the current value
 * until the deltas are assigned.
 */
using UnityEngine;
using UniLinq;
using System.Collections.Generic;
using System.Reflection;

namespace ixtaro
{
    public class SCGameEndEx : SCGameEnd
    {
        public int char_level_delta;
        public int char_exp_delta;
        public short level_delta;
        public long exp_delta;

        public SCGameEndEx(SCGameEnd src)
        {
            Dictionary<string, PropertyInfo> srcValuesDic =
                typeof(SCGameEnd)
                .GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty)
                .ToDictionary(prop => prop.Name);

            // Only properties are matched here, so public fields of SCGameEnd are not copied by
            // this loop.
            Dictionary<string, PropertyInfo> propsToSet = 
                typeof(SCGameEndEx)
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(prop => srcValuesDic.ContainsKey(prop.Name))
                .ToDictionary(prop => prop.Name);

            foreach(var entry in propsToSet)
            {
                var setter = entry.Value.GetSetMethod();
                // A property with no public setter is skipped instead of failing.
                if(setter != null)
                {
                    object val = srcValuesDic[entry.Key].GetGetMethod().Invoke(src, null);
                    setter.Invoke(this, new object[]{ val });
                }
            }

            this.drop_items.AddRange(src.drop_items);
            this.rewarditems.AddRange(src.rewarditems);
        }

        public int char_level_before
        {
            // Each before-value is the current value minus its delta: a char_level of 12 with a
            // char_level_delta of 2 gives 10.
            get { return this.character.char_level - this.char_level_delta; }
        }

        public int char_exp_before
        {
            get { return this.character.char_exp - this.char_exp_delta; }
        }

        public int level_before
        {
            get { return this.level - this.level_delta; }
        }

        public long exp_before
        {
            get { return this.exp - this.exp_delta; }
        }
    }
}
