/*
 * Declares an empty class whose only member is a no-argument constructor.
 */
using UnityEngine;
using GalvaTor;
using static GalvaTor.Data.Script;

namespace GalvaTor
{
    public class EnumScript
    {
        public EnumScript()
        {

        }
    }
}
