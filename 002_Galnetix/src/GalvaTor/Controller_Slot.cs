/*
 * Builds a four-button item slot panel in the UI and keeps it in step with a Slot data object.
 * Init lays out the panel and spawns four Controller_Slot_Item children at fixed offsets. Set_Data
 * then binds a Slot, whose m_Slot_Refresh event calls Refresh. Refresh passes each m_slotActive
 * entry to the item with the same index.
 */
using UnityEngine;
using UnityEngine.UI;



namespace GalvaTor
{
    public class Controller_Slot : Base_MonoBehaviour
    {
        [HideInInspector]
        public Controller_Slot_Item[] m_Item;
        Slot m_Slot = null;

        public Controller_Slot()
            : base()
        {

        }

        public override void Init(Transform parent)
        {
            base.Init(parent);

            Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
            Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 477.0f, -193.0f, 0.0f);
            Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 326, 334);
            Util.m_Instance.Set_RectTransform_Scale(m_RectTransform, 0.9f, 0.9f);

            // Four items are created and Refresh reads m_slotActive[0] through [3], so the bound
            // Slot needs at least four m_slotActive entries.
            m_Item = new Controller_Slot_Item[4];

            m_Item[0] = GameObject.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Controller/Controller_Slot_Item"), Vector3.zero, Quaternion.identity).GetComponent<Controller_Slot_Item>();
            m_Item[0].Init(m_Transform, new Vector2(-107.0f, -110.0f));

            m_Item[1] = GameObject.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Controller/Controller_Slot_Item"), Vector3.zero, Quaternion.identity).GetComponent<Controller_Slot_Item>();
            m_Item[1].Init(m_Transform, new Vector2(-97.0f, 4.0f));

            m_Item[2] = GameObject.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Controller/Controller_Slot_Item"), Vector3.zero, Quaternion.identity).GetComponent<Controller_Slot_Item>();
            m_Item[2].Init(m_Transform, new Vector2(-12.0f, 93.0f));

            m_Item[3] = GameObject.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Controller/Controller_Slot_Item"), Vector3.zero, Quaternion.identity).GetComponent<Controller_Slot_Item>();
            m_Item[3].Init(m_Transform, new Vector2(107.0f, 109.0f));
        }

        public void Set_Data(Slot slot)
        {
            // RemoveAllListeners clears every listener on the previous slot's event, not only this
            // panel's Refresh, so rebinding leaves the old slot with no subscribers.
            if (m_Slot != null)
                m_Slot.m_Slot_Refresh.RemoveAllListeners();

            m_Slot = slot;
            m_Slot.m_Slot_Refresh.AddListener(Refresh);
            // Refreshes at once so the items show the new slot's state without waiting for the
            // event to fire.
            Refresh();
        }

        public override void Refresh()
        {
            for (var i = 0; i < m_Item.Length; ++i)
            {
                m_Item[i].Refresh(m_Slot.m_slotActive[i]);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Destroying the panel also destroys the Slot it is bound to, so the Slot's lifetime
            // ends with this panel.
            m_Slot.Destroy();
        }
    }
}
