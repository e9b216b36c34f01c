/*
 * Declares an enumeration of eight keys, numbered from zero in declaration order, inside a class
 * that otherwise has only an empty constructor.
 */
using UnityEngine;
using GalvaTor;

namespace GalvaTor
{
    public class EnumPlayerPrefs
    {
        public enum Key
        {
            Vibrate_Bomb,
            Auto_Play,
            Editor_Conditional_Color_TopToolBar,
            Editor_Conditional_Color_BundleController,
            Editor_Conditional_Color_LineController,
            Editor_Event_Color_TopToolBar,
            Editor_Event_Color_BundleController,
            Editor_Event_Color_LineController,
        }

        public EnumPlayerPrefs()
        {

        }
    }
}
