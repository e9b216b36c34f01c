/*
 * Lays out list entries on a grid and keeps views only for the entries inside the viewport.
 * Add_Item clones a template's data, places it after the previous entry and grows the content
 * rect. It then requests a view from the pool if the entry is on screen. Shown indices sit in
 * m_List_ViewItem, kept ascending, and m_List_ViewReady holds the neighbouring indices to test
 * next. On each scroll event, subscribed views first cull themselves, and then the ready
 * candidates are tested.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalvaTor
{
	public class ListContent : MonoBehaviour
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
		
		private List<Data.List.Content.Item> _List_DataListContentItem = null;
		private List<Data.List.Content.Item> m_List_DataListContentItem
		{
			get{
				if( _List_DataListContentItem == null )
				{
					_List_DataListContentItem = new List<Data.List.Content.Item>();
				}
				return _List_DataListContentItem;
			}
		}
		
		public delegate void OnValueChanged(ListView view);
		OnValueChanged m_OnValueChanged = null;
		
		/// <summary>
		/// Returns the same delegate so the caller can keep it and later pass that exact instance
		/// to Remove_OnValueChanged.
		/// </summary>
		public ListContent.OnValueChanged Add_OnValueChanged( ListContent.OnValueChanged on_value_changed )
		{
			m_OnValueChanged += on_value_changed;
			return on_value_changed;
		}
		
		public void Remove_OnValueChanged( ListContent.OnValueChanged on_value_changed )
		{
			m_OnValueChanged -= on_value_changed;
		}
		
		public ListView m_ListView;
		
		private Vector2 m_Size = Vector2.zero;
		private Vector2 m_OldPosition = Vector2.zero;
		
		public void Init()
		{
			m_Size = Vector2.zero;
			
			// Pivot (0,1) puts the content's origin at its top-left corner, which the entry
			// positions are measured from.
			Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform );
			Util.m_Instance.Set_RectTransform_Pivot( m_RectTransform, 0f, 1f );
			Util.m_Instance.Set_RectTransform_Position( m_RectTransform, Define.Edge.Left, new Vector2(0f,0f) );
			
			// Subscribers run before the candidate scan. Views that left the window are pooled and
			// the candidates are rebuilt through Remove_ViewItem before new rows are tested.
			m_ListView.m_GameObject.GetComponentInChildren<UnityEngine.UI.ScrollRect>().onValueChanged.AddListener
			(
				(Vector2 position) =>
				{
					if( m_OnValueChanged != null ) m_OnValueChanged.Invoke(m_ListView);
					
					for( int ii = 0 ; ii < m_List_ViewReady.Count ; ++ii )
					{
						if( m_List_ViewReady[ii] < 0 ) continue;
						if( m_List_ViewReady[ii] >= m_List_DataListContentItem.Count ) continue;
						Set_ItemView(m_List_ViewReady[ii]);
					}
				}
			);
		}
		
		public void Add_Item( int type_index )
		{
			// The count before adding is the new index, so entries are numbered 0, 1, 2… in add
			// order.
			int index = m_List_DataListContentItem.Count;
			
			ListContentItem template = m_ListView.Get_Item( type_index );
			
			m_List_DataListContentItem.Add( template.Get_Data().Clone(index) ); //꼼수 === 리스램은 확장이 불가능해서 클래스에 내용채움
			
			Data.List.Content.Item item = m_List_DataListContentItem[index];
			item.m_Size = template.Get_Size();
			item.m_Position = Get_Item_Postion(index);
			
			Set_ItemView( index );
			
			//사이즈 수정
			if( m_Size.x < (item.m_Position.x + template.Get_Size().x) + m_ListView.m_Padding.right )
			{
				m_Size.x = (item.m_Position.x + template.Get_Size().x) + m_ListView.m_Padding.right;
			}
			if( m_Size.y < (item.m_Position.y + template.Get_Size().y) + m_ListView.m_Padding.bottom )
			{
				m_Size.y = (item.m_Position.y + template.Get_Size().y) + m_ListView.m_Padding.bottom;
			}
			// Example: an entry at (220,10) sized 100×50, with right and bottom padding of 10,
			// needs width 330 and height 70. A smaller requirement never shrinks the rect.
			Util.m_Instance.Set_RectTransform_Size( m_RectTransform, m_Size );
			Util.m_Instance.Set_RectTransform_Position( m_RectTransform, Define.Edge.Left, new Vector2(m_RectTransform.localPosition.x,0f) );
		}
		
		/// <summary>
		/// Tests the entry against the viewport window in content coordinates and, on overlap,
		/// takes a view from the pool and records the index as shown. Example, horizontal: content
		/// localPosition.x −300 and view width 400 give left = 300 − 200 = 100 and right = 500, so
		/// an entry spanning 450–550 is visible. Entries outside are left alone, because culling is
		/// done by the views themselves.
		/// </summary>
		bool Set_ItemView( int index )
		{
			Data.List.Content.Item item = m_List_DataListContentItem[index];
			
			bool isview = false;
			if( m_ListView.m_Axis == Define.Axis.Horizontal )
			{
				Vector3 localPosition = m_ListView.m_ListContent.m_RectTransform.localPosition;
				float left = -localPosition.x - m_ListView.m_RectTransform.sizeDelta.x / 2f;
				float right = left + m_ListView.m_RectTransform.sizeDelta.x;
				if( item.m_Right >= left && item.m_Left <= right ) isview = true;
				else isview = false;
			}
			if( m_ListView.m_Axis == Define.Axis.Vertical )
			{
				Vector3 localPosition = m_ListView.m_ListContent.m_RectTransform.localPosition;
				float top = -localPosition.y - m_ListView.m_RectTransform.sizeDelta.y / 2f;
				float bottom = top + m_ListView.m_RectTransform.sizeDelta.y;
				if( item.m_Bottom >= top && item.m_Top <= bottom ) isview = true;
				else isview = false;
			}
			if( isview )
			{
				m_ListView.m_ListPool.Get(item);
				Add_ViewItem( index );
			}
			
			return isview;
		}
		
		/// <summary>
		/// This method and Remove_ViewItem return early when the index is already in, or absent
		/// from, the shown set. Set_ViewReady therefore runs only when the set changes.
		/// </summary>
		public void Add_ViewItem( int index )
		{
			if( m_List_ViewItem.Contains(index) ) return;
			
			m_List_ViewItem.Add(index);
			Set_ViewReady();
		}
		
		public void Remove_ViewItem( int index )
		{
			if( !m_List_ViewItem.Contains(index) ) return;
			
			m_List_ViewItem.Remove(index);
			Set_ViewReady();
		}
		
		/// <summary>
		/// Sorts the shown indices, then takes m_Axis_Number indices before the first and after the
		/// last as candidates and tests them. Example: shown {4,5,6} with m_Axis_Number 3 gives 3,
		/// 7, 2, 8, 1, 9. A candidate that turns visible goes through Add_ViewItem, which calls
		/// back here, so the shown range can widen step by step.
		/// </summary>
		private void Set_ViewReady()
		{
			//오름차순으로
			m_List_ViewItem.Sort
			( 
				(int a,int b)=>
				{
					if( a < b ) return -1;
					else if( a > b ) return 1;
					else return 0;
				}
			);
			
			//최상단최하단 index35 index37이라고 할떄 최상단+1 = 34 ,34-1 ==33 ,, 최하단+1 =38, +1 =39
			m_List_ViewReady.Clear();
			// With nothing visible every row becomes a candidate, so scrolling can still bring
			// rows back.
			if( m_List_ViewItem.Count == 0 )
			{
				for( int ii = 0 ; ii < m_List_DataListContentItem.Count ; ++ii )
				{
					m_List_ViewReady.Add( ii );
				}
				return;
			}
			for( int ii = 0 ; ii < m_ListView.m_Axis_Number ; ++ii )
			{
				m_List_ViewReady.Add( m_List_ViewItem[0] - (1+ii) );
				m_List_ViewReady.Add( m_List_ViewItem[m_List_ViewItem.Count-1] + (1+ii) );
			}
			
			for( int ii = 0 ; ii < m_List_ViewReady.Count ; ++ii )
			{
				if( m_List_ViewReady[ii] < 0 ) continue;
				if( m_List_ViewReady[ii] >= m_List_DataListContentItem.Count ) continue;
				Set_ItemView(m_List_ViewReady[ii]);
			}
		}
		
		private List<int> _List_ViewItem = null;
		private List<int> m_List_ViewItem
		{
			get{
				if( _List_ViewItem == null )
				{
					_List_ViewItem = new List<int>();
				}
				return _List_ViewItem;
			}
		}
		
		private List<int> _List_ViewReady = null;
		private List<int> m_List_ViewReady
		{
			get{
				if( _List_ViewReady == null )
				{
					_List_ViewReady = new List<int>();
				}
				return _List_ViewReady;
			}
		}
		
		/// <summary>
		/// Expects the entry at index to exist already, since its stored position is the starting
		/// value. The first entry sits at the top-left padding. A vertical list fills rows of
		/// m_Axis_Number items and a horizontal one fills columns, and index % m_Axis_Number == 0
		/// starts a new row or column. Example, vertical, n=3, padding 10, items 100×50, spacing 5:
		/// indices 0–3 land at (10,10), (115,10), (220,10) and (10,65).
		/// </summary>
		private Vector2 Get_Item_Postion( int index )
		{
			Vector2 result_position = m_List_DataListContentItem[index].m_Position;
			Data.List.Content.Item listitem = index <= 0? null : m_List_DataListContentItem[index-1];
			
			if( listitem == null )
			{
				result_position.x = m_ListView.m_Padding.left;
				result_position.y = m_ListView.m_Padding.top;
			} else {
				if( m_ListView.m_Axis == Define.Axis.Horizontal )
				{
					if( index % m_ListView.m_Axis_Number == 0 )
					{
						result_position.x = (listitem.m_Position.x + listitem.m_Size.x) + m_ListView.m_Spacing.x;
						result_position.y = m_ListView.m_Padding.top;
					} else {
						result_position.x = listitem.m_Position.x;
						result_position.y = (listitem.m_Position.y + listitem.m_Size.y) + m_ListView.m_Spacing.y;
					}
				}
				if( m_ListView.m_Axis == Define.Axis.Vertical )
				{
					if( index % m_ListView.m_Axis_Number == 0 )
					{
						result_position.x = m_ListView.m_Padding.left;
						result_position.y = (listitem.m_Position.y + listitem.m_Size.y) + m_ListView.m_Spacing.y;
					} else {
						result_position.x = (listitem.m_Position.x + listitem.m_Size.x) + m_ListView.m_Spacing.x;
						result_position.y = listitem.m_Position.y;
					}
				}
			}
			
			
			return result_position;
		}
	}
}
