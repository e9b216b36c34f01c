/*
 * Declares two inspector-serializable settings holders nested in StructureView, with no behaviour
 * of their own: ControllerAI pairs a direction filter and a state filter with on/off flags,
 * colours and sizes, and ControllerAngle holds four pairs of integers named for adjacent sides
 * plus its own direction filter.
 */
using UnityEngine;

namespace GalvaTor
{
    public class StructureView
    {
        [System.Serializable]
        public class ControllerAI
        {
            public enum ViewDirection
            {
                All,
                Left,
                Top,
                Right,
                Bottom
            }

            public enum ViewState
            {
                None,
                First,
                Move,
                Stay,
                All
            }

            /// <summary>
            /// Each ViewDirection and ViewState member except All and None has a matching colour
            /// field below; sizes are one shared direction size plus one per state.
            /// </summary>
            public ViewDirection m_ViewDirection;
            public ViewState m_ViewState;
            public bool m_ViewOnlyState = false;
            public bool m_ViewOnlyDirectionChange = false;
            public bool m_ViewLine = false;
            public Color m_Color_Left;
            public Color m_Color_Top;
            public Color m_Color_Right;
            public Color m_Color_Bottom;
            public Color m_Color_First;
            public Color m_Color_Move;
            public Color m_Color_Stay;

            public float m_Size_Direction;
            public float m_Size_First;
            public float m_Size_Move;
            public float m_Size_Stay;
        }

        [System.Serializable]
        public class ControllerAngle
        {
            public enum ViewDirection
            {
                All,
                Left,
                Top,
                Right,
                Bottom
            }
            public int m_LeftTop_1;
            public int m_LeftTop_2;
            public int m_TopRight_1;
            public int m_TopRight_2;
            public int m_RightBottom_1;
            public int m_RightBottom_2;
            public int m_BottomLeft_1;
            public int m_BottomLeft_2;

            public ViewDirection m_ViewDirection;
        }
    }
}
