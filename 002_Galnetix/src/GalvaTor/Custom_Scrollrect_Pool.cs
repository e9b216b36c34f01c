/*
 * Recycles scroll items by identifier. Get takes a parked item whose identifier matches the given
 * template or, if none matches, instantiates a copy of the template under the given parent. Push
 * parks an item under the pool's own transform and clears its data index, item index and active
 * flag, so a later Get can hand it out again.
 */
using UnityEngine;

namespace GalvaTor {
	public class Custom_Scrollrect_Pool : MonoBehaviour { 
		#region Variable
			#region Reference {get;set;}
				private GameObject _GameObject;
				private Transform _Transform;
				private RectTransform _RectTransform;
			#endregion
			private SmallList<Custom_Scrollrect_Item> _List_PoolItem;
		#endregion

      #region Update_Frame
      #endregion

      #region Property
			public GameObject	m_GameObject	{ get { if ( _GameObject == null ) _GameObject = gameObject; return _GameObject; } } 
			public Transform	m_Transform		{ get { if ( _Transform == null ) _Transform = transform; return _Transform; } } 
			public RectTransform m_RectTransform{ get { if ( _RectTransform == null ) _RectTransform = m_GameObject.GetComponent<RectTransform>(); return _RectTransform; } }

			private SmallList<Custom_Scrollrect_Item> 	m_List_PoolItem 	{ get { if ( _List_PoolItem == null ) _List_PoolItem = new SmallList<Custom_Scrollrect_Item>(); return _List_PoolItem; } }
		#endregion
		
		#region Function
			public Custom_Scrollrect_Item Get (Custom_Scrollrect_Item item, Transform parent)
			{
				Custom_Scrollrect_Item output = null;
				
				for ( int i=0; i<m_List_PoolItem.Count; i++ ) {
					if ( m_List_PoolItem[i].m_Identifier != item.m_Identifier ) continue;
					
					// Only the first matching item is taken, and RemoveAt returns the removed
					// item.
					output = m_List_PoolItem.RemoveAt(i);
					break;
				}
				
				// A reused item is still parented under the pool's transform. Only fresh copies
				// are moved under parent here and placed at local zero.
				if ( output == null ) {
					output = Instantiate(item.m_GameObject).GetComponent<Custom_Scrollrect_Item>();
					output.m_Transform.SetParent(parent);
					output.m_Transform.localPosition = Vector3.zero;
				}
				
				return output;
			}
			
			public Custom_Scrollrect_Item Push (Custom_Scrollrect_Item item)
			{
				Custom_Scrollrect_Item output = m_List_PoolItem.Add(item);
				output.m_Transform.SetParent(m_Transform);
            output.m_Index_Data = 0;
            output.m_Index_Item = 0;
            output.m_Active = false;
				return output;
			}
		#endregion
	}
}
