/*
 * Declares three enumerations, Follow, Collider and Skin, each numbered from zero in declaration
 * order.
 */
using UnityEngine;
using GalvaTor;

namespace GalvaTor
{
    public class EnumController
    {
        /// <summary>
        /// Global saves Follow and Skin values to PlayerPrefs as integers, so reordering or
        /// inserting members changes the meaning of settings that are already stored.
        /// </summary>
        public enum Follow
        {
            None = 0,
            All,
            Horizontal,
            Vertical,
            Limit,
        }
        
        public enum Collider
        {
            None,
            X,			
            InBoxChange,

            InBox,
            Rotation,      

            Drag,
            PointMove,

            ScreenSizeDirection,
            Keyboard,

            Correction_001,
            Correction_002,

            CorrectionScale_001,
            CorrectionScale_002,

            FirstCenterNone,
            CenterNone_001,
            CenterNone_002,

            Test,
        }

        
        public enum Skin
        {            
            None = 0,                          
            AnalogueKey,
            DirectionKey,
            DirectionKey_2,
            Keyboard,
            StickDirection_1,
            StickDirection_2,
        }
        
    }
}
