/*
 * Declares TimeMode with Limit, Survive and a trailing Max, numbered 0 to 2.
 */
using UnityEngine;
using GalvaTor;
using static GalvaTor.Data.Script;

namespace GalvaTor
{
    public class EnumQuest
    {
        public enum TimeMode
        {
            Limit,
            Survive,

            Max,
        };

        public EnumQuest()
        {

        }
    }
}
