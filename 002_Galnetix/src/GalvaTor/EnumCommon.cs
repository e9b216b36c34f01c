/*
 * Declares an empty class whose only member is a no-argument constructor.
 */
using UnityEngine;
using GalvaTor;

namespace GalvaTor
{
    public class EnumCommon
    {
        public EnumCommon()
        {

        }
    }
}
