/*
 * Base component for a pooled scroll-list entry. It carries an identifier that the pool uses to
 * match copies of the same template, runtime item and data indices, an active flag, and one click
 * callback. Subclasses can run the callback through Play_OnClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace GalvaTor {
	public class Custom_Scrollrect_Item : UIBehaviour, IPointerClickHandler {
		#region Variable
			#region Reference {get;set;}
				private GameObject _GameObject;
				private Transform _Transform;
				private RectTransform _RectTransform;
			#endregion
			public			string 				m_Identifier;
          /// <summary>
          /// The indices and the active flag are not serialized, and Custom_Scrollrect_Pool.Push
          /// sets them to zero and false when an item is parked.
          /// </summary>
          [System.NonSerializedAttribute]
          public      int       m_Index_Item;
          [System.NonSerializedAttribute]
          public      int       m_Index_Data;
          [System.NonSerializedAttribute]
          public      bool      m_Active;
			private	UnityEngine.Events.UnityAction	m_OnPointerClick;
		#endregion

      #region Update_Frame
      #endregion

      #region Property
			public GameObject	m_GameObject 	{ get { if ( _GameObject == null ) _GameObject = gameObject; return _GameObject; } } 
			public Transform	m_Transform 	{ get { if ( _Transform == null ) _Transform = transform; return _Transform; } } 
			public RectTransform m_RectTransform { get { if ( _RectTransform == null ) _RectTransform = m_GameObject.GetComponent<RectTransform>(); return _RectTransform; } } 
		#endregion
		
		#region Function
			public void Set_OnClick (UnityAction on_click)
			{
				m_OnPointerClick = on_click;
			}
			
			public UnityAction Get_OnClick ()
			{
				return m_OnPointerClick;
			}
			
			/// <summary>
			/// Does nothing when no callback is set. OnPointerClick is empty here, so clicks reach
			/// this only through a subclass override.
			/// </summary>
			protected void Play_OnClick ()
			{
				if ( m_OnPointerClick == null ) return;
				
				m_OnPointerClick();   
			}
			
			public virtual void OnPointerClick (PointerEventData eventData) 
			{
			}
		#endregion
	}
}
