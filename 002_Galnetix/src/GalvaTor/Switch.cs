/*
 * Two-state UI toggle: a pointer click flips m_State, which shows m_1 while off and m_2 while on,
 * and calls the one callback registered for the new state. Set_State updates the visible objects
 * on every call but fires a callback only when the state actually changes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GalvaTor
{
    public class Switch : UIBehaviour, IPointerClickHandler
    {
        [TransformPath(new[] { "1" })]
        public GameObject m_1;
        [TransformPath(new[] { "2" })]
        public GameObject m_2;

        private UnityAction m_Event_SwitchTrue;
        private UnityAction m_Event_SwitchFalse;

        private Transform _Transform;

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

        public bool m_State
        {
            get;
            private set;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Set_State(m_State == false);
        }

        public void Set_State(bool state)
        {
            m_1.SetActive(state == false);
            m_2.SetActive(state == true);

            // The objects were already set above, so repeating the current state resyncs m_1 and
            // m_2 without firing a callback.
            if (m_State == state)
            {
                return;
            }

            m_State = state;

            if (m_State == true && m_Event_SwitchTrue != null)
            {
                m_Event_SwitchTrue();
            }

            if (m_State == false && m_Event_SwitchFalse != null)
            {
                m_Event_SwitchFalse();
            }
        }

        /// <summary>
        /// Replaces any earlier callback instead of adding to it, and the same holds for the false
        /// callback below.
        /// </summary>
        public void Set_Event_SwitchTrue(UnityAction event_switchtrue)
        {
            m_Event_SwitchTrue = event_switchtrue;
        }
        public void Set_Event_SwitchFalse(UnityAction event_switchfalse)
        {
            m_Event_SwitchFalse = event_switchfalse;
        }
    }
}
