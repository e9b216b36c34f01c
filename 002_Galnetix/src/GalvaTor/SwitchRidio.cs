/*
 * Makes the Switch components under this object into a radio group with at most one switch on.
 * Init wires each switch's callbacks back into Set_SelectIndex. That method stores the index and
 * calls Refresh, which turns that switch on, turns the others off and notifies listeners. Turning
 * off the only switch that is on either clears the selection to -1, when m_UnselectAll is set, or
 * turns that switch back on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GalvaTor
{
    public class SwitchRidio : UIBehaviour
    {
        private GameObject _GameObject;
        private Transform _Transform;
        private RectTransform _RectTransform;
        private Switch[] _Array_Switch;

        public bool m_UnselectAll = false;
        public int m_SelectIndex
        { get;
            private set;
        }

        private int m_InitSelectIndex = 0;

        public GameObject m_GameObject
        {
            get
            {
                if (_GameObject == null)
                {
                    _GameObject = gameObject;
                }

                return _GameObject;
            }
        }

        public Transform m_Transform
        {
            get
            {
                if (_Transform == null)
                {
                    _Transform = transform;
                }

                return _Transform;
            }
        }

        public RectTransform m_RectTransform
        {
            get
            {
                if (_RectTransform == null)
                {
                    _RectTransform = m_GameObject.GetComponent<RectTransform>();
                }

                return _RectTransform;
            }
        }

        private Switch[] m_Array_Switch
        {
            get
            {
                if (_Array_Switch == null)
                {
                    // The true argument includes inactive children. The result is cached on first
                    // use, so switches added later are not picked up.
                    _Array_Switch = GetComponentsInChildren<Switch>(true);
                }

                return _Array_Switch;
            }
        }

        public Switch[] Get_Array_Switchs()
        {
            return m_Array_Switch;
        }

        public Switch Get_Array_Switch(int index)
        {
            return m_Array_Switch[index];
        }

        /// <summary>
        /// Only Awake reads this value, so it has an effect only if set before Awake runs.
        /// </summary>
        public void Set_InitSelectIndex(int index)
        {
            m_InitSelectIndex = index;
        }

        public void Set_SelectIndex(int index)
        {
            if (m_SelectIndex == index)
            {
                return;
            }

            m_SelectIndex = index;

            Refresh(m_SelectIndex);
        }

        /// <summary>
        /// Replaces every handler added through m_OnChangeSelectIndex, while the event adds or
        /// removes one handler at a time.
        /// </summary>
        public void Set_OnChangeSelectIndex(OnChangeSelectIndex on_change_select_index)
        {
            onChangeSelectIndex = on_change_select_index;
        }

        public delegate void OnChangeSelectIndex(int select_index);
        public event OnChangeSelectIndex m_OnChangeSelectIndex { add { onChangeSelectIndex += value; } remove { onChangeSelectIndex -= value; } }
        private OnChangeSelectIndex onChangeSelectIndex;

        protected override void Awake()
        {
            base.Awake();

            // Init runs first so the switch callbacks are wired before any state changes. With
            // m_UnselectAll set, -1 differs from the starting index 0, so Refresh turns every
            // switch off. Otherwise Refresh turns the initial switch on, and that switch's true
            // callback stores the index through Set_SelectIndex. For index 0 that call returns
            // early, because m_SelectIndex is already 0.
            Init();

            if (m_UnselectAll == true)
            {
                Set_SelectIndex(-1);
            }
            else
            {
                Refresh(m_InitSelectIndex);
            }
        }

        private void Init()
        {
            if (m_Array_Switch == null && m_Array_Switch.Length < 1)
            {
                return;
            }

            for (int i = 0; i < m_Array_Switch.Length; i++)
            {
                // Copying the loop variable gives each closure its own index. Capturing i directly
                // would make every callback see the final value of i.
                int tmpIndex = i;

                m_Array_Switch[i].Set_Event_SwitchTrue(() =>
                {
                    Set_SelectIndex(tmpIndex);
                });

                m_Array_Switch[i].Set_Event_SwitchFalse(() =>
                {
                    // Refresh also lands here when it turns the other switches off. The check then
                    // returns at once, because the selected switch is still on.
                    for (int j = 0; j < m_Array_Switch.Length; j++)
                    {
                        if (m_Array_Switch[j].m_State == true)
                        {
                            return;
                        }
                    }

                    if (m_UnselectAll == true)
                    {
                        Set_SelectIndex(-1);
                    }
                    else
                    {
                        m_Array_Switch[tmpIndex].Set_State(true);
                    }
                });
            }
        }

        private void Refresh(int index)
        {
            // An out-of-range index such as -1 turns no switch on, so every switch ends up off,
            // and listeners still receive that index.
            if (index >= 0 && index < m_Array_Switch.Length)
            {
                m_Array_Switch[index].Set_State(true);
            }

            for (int i = 0; i < m_Array_Switch.Length; i++)
            {
                if (i != index)
                {
                    m_Array_Switch[i].Set_State(false);
                }
            }

            if (onChangeSelectIndex != null)
            {
                onChangeSelectIndex(index);
            }
        }
    }
}
