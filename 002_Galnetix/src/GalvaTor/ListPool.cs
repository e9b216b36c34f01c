/*
 * Keeps idle item views in one stack per template type and hands them out for entries that come
 * into view. Get pops the most recently pushed view of the entry's type, or clones the template
 * when that stack is empty. It then moves the view under the content and binds the data. Push
 * files a view back under its data's type and moves it under the pool object. Init sizes the
 * stacks from ListView's template count and must run before either.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalvaTor
{
	public class ListPool : MonoBehaviour
	{
		private GameObject _GameObject = null;
		public GameObject m_GameObject
		{
			get{
				if( _GameObject == null )
				{
					_GameObject = gameObject;
				}
				return _GameObject;
			}
		}
		
		private Transform _Transform = null;
		public Transform m_Transform
		{
			get{
				if (_Transform == null)
				{
					_Transform = transform;
				}
				return _Transform;
			}
		}
		
		private RectTransform _RectTransform = null;
		public RectTransform m_RectTransform
		{
			get{
				if (_RectTransform == null)
				{
					_RectTransform = m_Transform.GetComponent<RectTransform>();
				}
				return _RectTransform;
			}
		}
		
		[SerializeField]
		ListView m_ListView;
		
		public void Init()
		{
			m_Array_List_Item = new List<ListContentItem>[m_ListView.Get_Item_Count()];
			for( int ii = 0 ; ii < m_Array_List_Item.Length ; ++ii )
			{
				m_Array_List_Item[ii] = new List<ListContentItem>();
			}
		}
		
		List<ListContentItem>[] m_Array_List_Item = null;
		public void Get( Data.List.Content.Item item_data )
		{
			ListContentItem item = null;
			
			// The type index must be below the template count used at Init.
			int type_index = item_data.m_Type_Index;
			if( m_Array_List_Item[type_index].Count > 0 ) 
			{//풀에서 꺼네오기
				int last = m_Array_List_Item[type_index].Count-1;
				item = m_Array_List_Item[type_index][last];
				m_Array_List_Item[type_index].RemoveAt(last);
			} else {
				item = MonoBehaviour.Instantiate( m_ListView.Get_Item(type_index) );
			}
			
			item.m_Transform.SetParent( m_ListView.m_ListContent.m_Transform );
			item.Set_Data(item_data);
		}
		
		public void Push( ListContentItem item )
		{
			int type_index = item.Get_Data().m_Type_Index;
			
			m_Array_List_Item[type_index].Add( item );
			
			item.m_Transform.SetParent(m_Transform);
		}
	}
}
