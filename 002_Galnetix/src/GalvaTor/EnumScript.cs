using UnityEngine;
using GalvaTor;
using GalvaTor.Data.Script;

namespace GalvaTor
{
    /// <summary>
    /// Empty placeholder with only a constructor.
    /// </summary>
    public class EnumScript
    {
        public EnumScript()
        {

        }
    }
}
