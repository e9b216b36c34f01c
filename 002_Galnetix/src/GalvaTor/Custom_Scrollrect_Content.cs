/*
 * Caches this content object's GameObject, Transform and RectTransform, each fetched on first
 * access and reused afterwards, and holds a list of scroll items that is created on first use.
 */
using UnityEngine;

namespace GalvaTor {
	public class Custom_Scrollrect_Content : MonoBehaviour { 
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
			/// <summary>
			/// If the object has no RectTransform, the cache stays null and the lookup runs again
			/// on the next access.
			/// </summary>
			public RectTransform m_RectTransform{ get { if ( _RectTransform == null ) _RectTransform = m_GameObject.GetComponent<RectTransform>(); return _RectTransform; } }

			/// <summary>
			/// The list is created empty on first access, so readers get a list instead of null.
			/// </summary>
			private SmallList<Custom_Scrollrect_Item> m_List_PoolItem 	{ get { if ( _List_PoolItem == null ) _List_PoolItem = new SmallList<Custom_Scrollrect_Item>(); return _List_PoolItem; } }
		#endregion
	}
}
