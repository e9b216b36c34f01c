/*
 * Shows the passive items of a slot as icons. Set_Data subscribes Refresh to the slot's refresh
 * event and runs it once. Refresh hides every icon, re-shows those whose item is in the slot's
 * buff list, and creates icons for items it has not seen before.
 */
using UnityEngine;

namespace GalvaTor {
	public class Information_Passive : Base_MonoBehaviour {
		#region Variable
		Information_Passive_Item[]		m_Item;
		Slot							m_Slot;
		#endregion
		
		#region Update_Frame
		#endregion
		
		#region Function
		public override void Init (Transform parent)
		{
			base.Init(parent);

			Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, -59, -307, 0);
		}
		
		public void Set_Data (Slot slot)
		{
			if ( m_Slot != null ) {
				// This clears every listener on the old slot's event, not only this widget's.
				m_Slot.m_Passive_Refresh.RemoveAllListeners();
			} 
			
			m_Slot = slot;
			m_Slot.m_Passive_Refresh.AddListener(Refresh);
			
			Refresh();
		}
		
		public override void Refresh ()
		{
			if ( m_Item == null ) m_Item = new Information_Passive_Item[0];
			
			// Refresh only hides and re-shows existing icons. A buff listed twice still has one
			// icon, because the second pass finds the icon created by the first.
			for ( int i=0; i<m_Item.Length; i++ ) m_Item[i].m_GameObject.SetActive(false);
			
			// Set_Data must run first, because m_Slot is read here.
			for ( int i=0; i < m_Slot.m_slotBuff.Count; i++ ) {
				int index = Get_Slot(m_Slot.m_slotBuff[i]);
				
				if ( index < 0 ) {
					Add(m_Slot.m_slotBuff[i]);
					
				} else {
					m_Item[index].m_GameObject.SetActive(true);
				}
			}
		}
		
		public void Add (MItem.Item enum_item)
		{
			int index = m_Item.Length; 
			Util.m_Instance.Array_Add(ref m_Item, Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Infomation/Passive_Item")).GetComponent<Information_Passive_Item>());
			m_Item[index].Init(m_Transform, enum_item);
		}
		
		public int Get_Slot (MItem.Item enum_item)
		{	
			if ( m_Item == null ) return -1;
			
			int index = -1;
			
			for ( int i=0; i<m_Item.Length; i++ ) {
				if ( m_Item[i].m_Enum_Item != enum_item ) continue;
				
				index = i;
				break ;
			}
			return index;
		}
   #endregion
  }

}
