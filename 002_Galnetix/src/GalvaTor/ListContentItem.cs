/*
 * A pooled view for one list entry. ListPool hands it data through Set_Data, which places it at
 * the entry's position and subscribes a culling check to the owning ListContent. When a scroll
 * leaves the entry outside the viewport, the check returns the view to the pool, unsubscribes
 * itself and drops the index from the shown set. On templates, Get_Data supplies the per-type data
 * that ListView stamps with a type index and ListContent clones.
 */
using UnityEngine;

namespace GalvaTor
{
	public class ListContentItem : MonoBehaviour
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
					_RectTransform = m_GameObject.GetComponent<RectTransform>();
				}
				return _RectTransform;
			}
		}
		
		/// <summary>
		/// Found from the transform parent on first use and then cached, so it still points at the
		/// content after Push moves the view under the pool.
		/// </summary>
		private ListContent _Parent = null;
		private ListContent m_Parent
		{
			get{
				if( _Parent == null )
				{
					_Parent = m_Transform.parent.GetComponent<ListContent>();
				}
				return _Parent;
			}
		}
		
		Data.List.Content.Item m_Data = null;
		public Data.List.Content.Item Get_Data()
		{
			if( m_Data == null ) m_Data = new Data.List.Content.Item();
			return m_Data;
		}
		
		ListContent.OnValueChanged m_OnValueChanged = null;
		
		public void Set_Data( Data.List.Content.Item data )
		{
			m_Data = data;
			m_Data.m_IsView = true;
			OnChangeIndex( data.m_Index );
			
			Util.m_Instance.Set_RectTransform_Position( m_RectTransform, Define.Edge.Direct, data.m_Position );
			
			// The stored delegate is the exact instance registered, which the cull path needs in
			// order to unsubscribe itself.
			m_OnValueChanged = m_Parent.Add_OnValueChanged
			(
				(ListView view) =>
				{
					float left = 0f, right = 0f;
					bool iscull = false;
					if( view.m_Axis == Define.Axis.Horizontal )
					{
						Vector3 localPosition = view.m_ListContent.m_RectTransform.localPosition;
						left = -localPosition.x - view.m_RectTransform.sizeDelta.x / 2f;
						right = left + view.m_RectTransform.sizeDelta.x;
						if( m_Data.m_Right < left || m_Data.m_Left > right ) iscull = true;
					}
					if( view.m_Axis == Define.Axis.Vertical )
					{
						// In the vertical case, left and right hold the window's top and bottom.
						left = -view.m_ListContent.m_RectTransform.localPosition.y - view.m_RectTransform.sizeDelta.y / 2f;
						right = left + view.m_RectTransform.sizeDelta.y;
						if( m_Data.m_Bottom < left || m_Data.m_Top > right ) iscull = true;
					}
					if( iscull ) 
					{
						Data.List.Content.Item culled = m_Data;
						view.m_ListPool.Push(this);
						m_Parent.Remove_OnValueChanged(m_OnValueChanged);
						m_Parent.Remove_ViewItem(culled.m_Index);
						culled.m_IsView = false;
					}
				}
			);
		}
		
		protected virtual void OnChangeIndex( int index )
		{
		}
		
		/// <summary>
		/// Anchors and pivot at top-left make positions from Set_Data offsets from the content's
		/// top-left corner.
		/// </summary>
		private void Start()
		{
			Util.m_Instance.Set_RectTransform_Default_Center( m_RectTransform );
			Util.m_Instance.Set_RectTransform_Anchors( m_RectTransform, 0f,1f,0f,1f );
			Util.m_Instance.Set_RectTransform_Pivot( m_RectTransform, 0f, 1f );
		}
		
		public Vector2 Get_Size()
		{
			return m_RectTransform.sizeDelta;
		}
	}
}
