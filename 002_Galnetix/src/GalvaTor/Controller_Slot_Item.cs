/*
 * Draws one slot button from a SlotActive record and forwards clicks to it. Refresh stores the
 * record, then updates the enabled state, count text, icon and cooldown fill in turn. Each visual
 * change is written to both the Nomal and Disabled child variants, so either button state shows
 * the same content.
 */
using UnityEngine;
using UnityEngine.UI;



namespace GalvaTor
{
    public class Controller_Slot_Item : Base_MonoBehaviour
    {
        /// <summary>
        /// Holds the last item whose sprite was applied, so Refresh_Icon can skip the sprite lookup
        /// when the item is unchanged.
        /// </summary>
        MItem.Item m_Enum_Item_Old = MItem.Item.None;
        SlotActive m_SlotActive = null;
        /// <summary>
        /// Set through SetLock; it blocks OnClick without changing the button's interactable state.
        /// </summary>
        bool m_isSlotLock = false;

        public Controller_Slot_Item()
            : base()
        {

        }

        public void Init(Transform parent, Vector2 position)
        {
            base.Init(parent);

            Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
            // Position components are cast to int, so fractional offsets are truncated toward
            // zero, e.g. -97.6 becomes -97.
            Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, (int)position.x, (int)position.y, 0.0f);
            Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 112, 114);

            m_Button.onClick.AddListener(OnClick);
        }

        public void Refresh(SlotActive slot_active)
        {
            m_SlotActive = slot_active;

            Refresh_Active();
            Refresh_Count();
            Refresh_Icon();
            Refresh_CoolTime();
        }

        void Refresh_Active()
        {
            bool active = false;
            // A slot with a count of zero or less hides its icon and count text and cannot be
            // clicked. A slot with a positive count shows them but is clickable only once
            // m_cooltime is at or below zero.
            if (m_SlotActive.m_count <= 0)
            {
                active = false;
                m_Button.interactable = false;
            }
            else
            {
                active = true;

                if (m_SlotActive.m_cooltime > 0.0f)
                {
                    m_Button.interactable = false;
                }
                else
                {
                    m_Button.interactable = true;
                }
            }

            m_Childs["Nomal/Icon"].m_GameObject.SetActive(active);
            m_Childs["Disabled/Icon"].m_GameObject.SetActive(active);

            m_Childs["Nomal/Count"].m_GameObject.SetActive(active);
            m_Childs["Disabled/Count"].m_GameObject.SetActive(active);
        }

        void Refresh_Count()
        {
            string count = string.Empty;
            // The non-cash count is shown only when positive, e.g. cash 3 and non-cash 2 give
            // "3+2", while cash 3 and non-cash 0 give "3".
            if(m_SlotActive.m_nonCashCount > 0)
            {
                count = string.Format("{0}+{1}", m_SlotActive.m_cashCount, m_SlotActive.m_nonCashCount);
            }
            else
            {
                count = string.Format("{0}", m_SlotActive.m_cashCount);
            }

            m_Childs["Nomal/Count"].m_TextMeshProUGUI.text = count;
            m_Childs["Disabled/Count"].m_TextMeshProUGUI.text = count;
        }

        void Refresh_Icon()
        {
            if(m_SlotActive.m_item == m_Enum_Item_Old)
            {
                return;
            }

            m_Enum_Item_Old = m_SlotActive.m_item;
            Sprite sp = null;

            // None maps to a null sprite; other items are looked up by their numeric value padded
            // to four digits, e.g. 7 becomes "0007".
            if (m_SlotActive.m_item != MItem.Item.None)
            {
                sp = ObjectManager.Instance.GetSprite(ObjectManager.ObjectType.Item, string.Format("{0:D4}", ((int)m_SlotActive.m_item)));
            }

            m_Childs["Nomal/Icon"].m_Image.sprite = sp;
            m_Childs["Disabled/Icon"].m_Image.sprite = sp;
        }

        void Refresh_CoolTime()
        {
            if(m_SlotActive.m_count == 0)
            {
                m_Childs["Nomal/Cool"].m_Image.fillAmount = 0f;
                m_Childs["Disabled/Cool"].m_Image.fillAmount = 0f;
                return;
            }

            // The ratio below has no meaning for a zero base cooldown, so the fill is cleared
            // instead.
            if(m_SlotActive.m_base_cooltime == 0f)
            {
                m_Childs["Nomal/Cool"].m_Image.fillAmount = 0f;
                m_Childs["Disabled/Cool"].m_Image.fillAmount = 0f;
                return;
            }

            // Fill is the remaining fraction of the cooldown, e.g. m_cooltime 1.5 with
            // m_base_cooltime 6 gives 0.25.
            m_Childs["Nomal/Cool"].m_Image.fillAmount = m_SlotActive.m_cooltime / m_SlotActive.m_base_cooltime;
            m_Childs["Disabled/Cool"].m_Image.fillAmount = m_SlotActive.m_cooltime / m_SlotActive.m_base_cooltime;
        }

        public void OnClick()
        {
            if (m_isSlotLock)
            {
                return;
            }

            // The SlotActive decides what a click does; this item only relays it.
            m_SlotActive.OnClickSlot();
        }

        public void SetLock(bool value)
        {
            m_isSlotLock = value;
        }
    }
}
