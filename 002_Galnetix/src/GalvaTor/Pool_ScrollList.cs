/*
 * Builds a fixed set of view objects for a long list of type indices and recycles them while
 * scrolling vertically. Awake registers the scroll handler, fills m_Array_ItemType_Index with 200
 * random types and creates m_ViewItemNumber views. It then sizes this rect from all entries and
 * stacks the views from the top-left. When the scroll reaches the bottom, the current top view
 * moves to the end of the children and the scroll is nudged back by its height, with m_TopIndex
 * cycling through the views.
 */
using UnityEngine;

namespace GalvaTor
{
	public class Pool_ScrollList : MonoBehaviour
	{
		public enum LineUpType
		{
			Left
		}
		private Transform _transform = null;
		public Transform m_transform
		{
			get{
				if( _transform == null )
				{
					_transform = transform;
				}
				return _transform;
			}
		}
		
		RectTransform _RectTransform = null;
		public RectTransform m_RectTransform
		{
			get{
				if(_RectTransform == null)
				{
					_RectTransform = GetComponent<RectTransform>();
				}
				return _RectTransform;
			}
		}
		
		public UnityEngine.UI.ScrollRect  m_ScrollRect;
		public bool m_CheckInfinite;
		/// <summary>
		/// 표시되는 아이템 개수 -- 최적화를 위해 조절 가능하게
		/// </summary>
		public int	m_ViewItemNumber;
		/// <summary>
		/// 아이템의 타입 선언
		/// </summary>
		public GameObject[] m_Array_ItemType;
		/// <summary>
		/// 실제 사용되는 아이템의 인덱스리스트 << 0 을 넣으면 
		/// 알아서 타입에 채워지고 타입의 레퍼런스를 가진다 << 오직 아이템목록의 추가 삭제시만 조절
		/// 씬에 표시되는 아이템을 이용하여 재활용
		/// </summary>
		public int[] m_Array_ItemType_Index;
		/// <summary>
		/// 잘보이지도 않는 씬에 존재하는 아이템 개 << 개수는 표시아이템보다 길다
		/// 화면에 보일 각 라인아이템
		/// </summary>
		public GameObject[] m_Array_ItemView;
		void Awake()
		{
			m_TopIndex = 0;
			m_ScrollRect.onValueChanged.AddListener( OnValueChanged );
			for( int ii = 0 ; ii < 200 ; ++ii )
			{
				Add_ItemData( Util.m_Instance.Get_Random().Next(2) );
			}
			
			Reflash_ItemView();
			Reflash_Pool_Scroll_List();
		}
		
		public void Remove( int indexlist )
		{
			
		}
		
		private void Add_ItemData( int index_type )
		{
			Util.m_Instance.Array_Add<int>( ref m_Array_ItemType_Index, index_type);
		}
		
		private void Insert_ItemData( int index_item, int index_type )
		{
			Util.m_Instance.Array_Insert<int>( ref m_Array_ItemType_Index, index_type, index_item );
		}
		
		/// <summary>
		/// Each pass replaces every type entry with a clone of itself and takes the new type-0
		/// clone as a view. Each view is therefore a separate object, and later passes clone from
		/// the scene copies. Views are named 1, 2, 3… by count.
		/// </summary>
		private void Reflash_ItemView()
		{
			for(int ii = 0 ; ii < m_ViewItemNumber ; ++ii )
			{
				for(int jj = 0 ; jj < m_Array_ItemType.Length ; ++jj )
				{
					m_Array_ItemType[jj] = Instantiate( m_Array_ItemType[jj] );
				}
				
				Util.m_Instance.Array_Add<GameObject>( ref m_Array_ItemView, m_Array_ItemType[0] );
				m_Array_ItemView[m_Array_ItemView.Length-1].transform.SetParent( m_transform );
				m_Array_ItemView[m_Array_ItemView.Length-1].name = m_Array_ItemView.Length.ToString();
			}
		}
		
		//size 재설정
		private void Reflash_Pool_Scroll_List()
		{
			// Sizes add up along the scroll direction, and across it the largest wins. Example,
			// vertical, with types 0 (300×40) and 1 (200×60) and entries [0,1,1]: height 160,
			// width 300.
			int width = 0, height = 0;
			if( m_ScrollRect.vertical )
			{
				for( int ii = 0 ; ii < m_Array_ItemType_Index.Length ; ++ii )
				{
					RectTransform itemrt = m_Array_ItemType[m_Array_ItemType_Index[ii]].GetComponent<RectTransform>();
					int item_width = Util.m_Instance.Get_RectTransform_Width(itemrt);
					int item_height = Util.m_Instance.Get_RectTransform_Height(itemrt);
					height += item_height;
					if( width > item_width ) continue; 
					width = item_width;
				}
			}
			if( m_ScrollRect.horizontal )
			{
				
				for( int ii = 0 ; ii < m_Array_ItemType_Index.Length ; ++ii )
				{
					RectTransform itemrt = m_Array_ItemType[m_Array_ItemType_Index[ii]].GetComponent<RectTransform>();
					int item_width = Util.m_Instance.Get_RectTransform_Width(itemrt);
					int item_height = Util.m_Instance.Get_RectTransform_Height(itemrt);
					width += item_width;
					if( height > item_height ) continue; 
					height = item_height;
				}
			}
			
			Util.m_Instance.Set_RectTransform_Size( m_RectTransform, width, height );
			Reflash_Postion( LineUpType.Left );
		}
		
		/// <summary>
		/// Stacks the views top to bottom from the top-left anchor. Each view's y is minus the
		/// total height of the views above it, so 50-high views sit at 0, −50 and −100.
		/// </summary>
		void Reflash_Postion( LineUpType lineuptype )
		{
			switch( lineuptype )
			{
				case LineUpType.Left:
				{
					int begin_x = 0;
					int begin_y = 0;
					for( int ii = 0 ; ii < m_Array_ItemView.Length ; ++ii )
					{
						RectTransform itemrt = m_Array_ItemView[ii].GetComponent<RectTransform>();
						
						begin_x = 0;
						begin_y -= Util.m_Instance.Get_RectTransform_Height(itemrt);
						
						Util.m_Instance.Set_RectTransform_Anchors( itemrt, 0f, 1f, 0f, 1f );
						Util.m_Instance.Set_RectTransform_Pivot( itemrt, 0f, 1f );
						Util.m_Instance.Set_RectTransform_Postion1( itemrt, 
						                                         begin_x, begin_y + Util.m_Instance.Get_RectTransform_Height(itemrt),
						                                         0f );
					}
					break;
				}
			}
		}
		
		//위에서 아래로
		int m_TopIndex;
		/// <summary>
		/// Fires on every scroll change but acts only on a vertical scroll at or past the bottom.
		/// Example: a 50-high view in a 1000-high rect raises normalizedPosition.y by 0.05, and
		/// m_TopIndex wraps to 0 after the last view.
		/// </summary>
		void OnValueChanged( Vector2 postion )
		{
			if( m_ScrollRect.vertical && postion.y <= 0f ) 
			{
				m_Array_ItemView[m_TopIndex].transform.SetParent(null); //이놈을 망각해서 헤매였다... 되돌리는 부모
				m_Array_ItemView[m_TopIndex].transform.SetParent( m_transform ); //ItemView 다시 Scroll 하위로
				
				float item_height = Util.m_Instance.Get_RectTransform_Height( m_Array_ItemView[m_TopIndex].GetComponent<RectTransform>() );
				float scroll_height = Util.m_Instance.Get_RectTransform_Height( GetComponent<RectTransform>() );
				
				Vector2 localpos = m_ScrollRect.normalizedPosition;
				localpos.y += item_height / scroll_height;
				m_ScrollRect.normalizedPosition = localpos;
				
				m_TopIndex ++;
				if( m_TopIndex >= m_Array_ItemView.Length ) m_TopIndex = 0;
			}
		}
	}
}
