/*
 * Root of the list widget: it holds the layout settings and item templates and wires the pool and
 * content together. Start stamps each template's data with its array position as type index. It
 * then initialises the pool and the content in that order, since the pool sizes its stacks from
 * the template count. Add_Item forwards to the ListContent found at the child path
 * ScrollRect/Content.
 */
using UnityEngine;

namespace GalvaTor
{
	public class ListView : MonoBehaviour
	{
		private GameObject _GameObject = null;
		public GameObject m_GameObject
		{
			get{
				if(  _GameObject == null )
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
				if( _Transform == null )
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
				if( _RectTransform == null)
				{
					_RectTransform = m_Transform.GetComponent<RectTransform>();
				}
				return _RectTransform;
			}
		}
		
		private ListContent _Content = null;
		private ListContent m_Content
		{
			get{
				if(_Content == null)
				{
					_Content = m_Transform.FindChild("ScrollRect/Content").gameObject.GetComponent<ListContent>();
				}
				return _Content;
			}
		}
		
		private UnityEngine.UI.ScrollRect _ScrollRect = null;
		private UnityEngine.UI.ScrollRect m_ScrollRect
		{
			get{
				if( _ScrollRect == null)
				{
					_ScrollRect = m_Transform.FindChild("ScrollRect").gameObject.GetComponent<UnityEngine.UI.ScrollRect>();
				}
				return _ScrollRect;
			}
		}
		
		enum ItemPosition
		{
			First,
			Center,
			Last
		}
		
		int[] m_ItemIndex = null;
		
		public RectOffset m_Padding;
		public Vector2 m_Spacing;
		
		public Define.Axis m_Axis;
		/// <summary>
		/// Items per row for a vertical list, or per column for a horizontal one. ListContent wraps
		/// with index % m_Axis_Number and uses it as the neighbour count for visibility.
		/// </summary>
		public int m_Axis_Number;
		
		/// <summary>
		/// An entry's index in this array is the type index that ListPool and ListContent use.
		/// </summary>
		[SerializeField]
		ListContentItem[] m_Item_Type = null;
		
		public ListContent m_ListContent;
		public ListPool m_ListPool;
		
		private void Start()
		{
			Init();
			m_ListPool.Init();
			
			m_ListContent.Init();
		}
		
		void Init()
		{
			for( int ii = 0 ; ii < m_Item_Type.Length ; ++ii )
			{
				m_Item_Type[ii].Get_Data().m_Type_Index = ii;
			}
		}
		
		public int Get_Item_Count()
		{
			return m_Item_Type.Length;
		}
		
		public ListContentItem Get_Item( int type_index )
		{
			return m_Item_Type[type_index];
		}
		
		private void OnEnable()
		{
		}
		
		public void SetViewItem( int index )
		{
		}
		
		public void Add_Item( int item_type_index )
		{
			m_Content.Add_Item(item_type_index);
		}
		
		public void InsertItem( int inert_index, int item_type_index, Vector2 size )
		{
		}
	}
}
