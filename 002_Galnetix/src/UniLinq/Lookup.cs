/*
 * Read-only map from a key to a sequence of elements, built from a dictionary of lists plus
 * optional elements whose key was null. Null-key elements live in a separate grouping because
 * Dictionary cannot hold a null key. Count, the indexer, Contains and both enumerations treat that
 * grouping as one extra group, listed first.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
    public class Lookup<TKey, TElement> : ILookup<TKey, TElement>
    {
        IGrouping<TKey, TElement> nullGrouping;
        Dictionary<TKey, IGrouping<TKey, TElement>> groups;

        /// <summary>
        /// The input's comparer is reused so keys match here the same way they were grouped; each
        /// list is wrapped, not copied, and null nullKeyElements means no null group.
        /// </summary>
        internal Lookup(Dictionary<TKey, List<TElement>> lookup, IEnumerable<TElement> nullKeyElements)
        {
            groups = new Dictionary<TKey, IGrouping<TKey, TElement>>(lookup.Comparer);
            foreach (var kvp in lookup)
                groups.Add(kvp.Key, new Grouping<TKey, TElement>(kvp.Key, kvp.Value));
            if (nullKeyElements != null)
                nullGrouping = new Grouping<TKey, TElement>(default(TKey), nullKeyElements);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count
        {
            // Example: two keyed groups plus null-key elements gives 3.
            get { return nullGrouping != null ? groups.Count + 1 : groups.Count; }
        }

        /// <summary>
        /// A missing key gives an empty array instead of throwing. A null key with no null group
        /// gets the same, and the key != null check keeps null out of TryGetValue.
        /// </summary>
        public IEnumerable<TElement> this[TKey key]
        {
            get
            {
                if (key == null && nullGrouping != null)
                    return nullGrouping;
                IGrouping<TKey, TElement> result;
                if (key != null && groups.TryGetValue(key, out result))
                    return result;
                return new TElement[0];
            }
        }

        /// <summary>
        /// Calls the selector once per group, lazily, with the null group first, matching
        /// GetEnumerator's order.
        /// </summary>
        public IEnumerable<TResult> ApplyResultSelector<TResult>(Func<TKey, IEnumerable<TElement>, TResult> resultSelector)
        {
            if (nullGrouping != null)
                yield return resultSelector(nullGrouping.Key, nullGrouping);

            foreach (var group in groups.Values)
                yield return resultSelector(group.Key, group);
        }

        public bool Contains(TKey key)
        {
            return key == null ? nullGrouping != null : groups.ContainsKey(key);
        }

        public IEnumerator<IGrouping<TKey, TElement>> GetEnumerator()
        {
            if (nullGrouping != null)
                yield return nullGrouping;

            foreach (var g in groups.Values)
                yield return g;
        }
    }
}
