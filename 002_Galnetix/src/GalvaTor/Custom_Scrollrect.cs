using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GalvaTor {
	/// <summary>
	/// A scroll rect that shows a long list through a few pooled items. Its controller gives the
	/// item count and each item's size along the scroll direction, and hands back an item (taken
	/// with Add_Item) for each data index that comes into view; items that leave the view go back
	/// to the pool. Positions are read and written as normalized positions, top or left first.
	/// </summary>
	public class Custom_Scrollrect : ScrollRect {
		public enum ScrollDirection {
			Vertical,
			Horizontal
		}

		#region Variable
			public ScrollDirection m_ScrollDirection;

			/// <summary>
			/// True while the player drags the list.
			/// </summary>
			[System.NonSerializedAttribute]
			public bool isDrag;

			private ICustom_Scrollrect m_Controller;
			private Custom_Scrollrect_Pool _Pool;
			private readonly SmallList<Custom_Scrollrect_Item> m_List_ActiveItem = new SmallList<Custom_Scrollrect_Item>();
			/// <summary>
			/// Start of each item along the scroll direction, and one more entry for the end of the
			/// last item; empty when there is no controller.
			/// </summary>
			private readonly List<float> m_List_ItemOffset = new List<float>();
			private UnityAction<Vector2> m_OnScrolling;
			private bool m_IsListening;
		#endregion

		#region Property
			/// <summary>
			/// The pool is a child of the scroll rect; one is made, inactive so that pooled items
			/// are hidden, when the prefab has none.
			/// </summary>
			private Custom_Scrollrect_Pool m_Pool {
				get {
					if ( _Pool == null ) _Pool = GetComponentInChildren<Custom_Scrollrect_Pool>(true);
					if ( _Pool == null ) {
						GameObject pool = new GameObject("Pool");
						pool.transform.SetParent(transform);
						pool.SetActive(false);
						_Pool = pool.AddComponent<Custom_Scrollrect_Pool>();
					}
					return _Pool;
				}
			}

			public bool isScrollEnd {
				get {
					if ( Get_ScrollSize() <= 0 ) return true;
					if ( m_ScrollDirection == ScrollDirection.Vertical ) return verticalNormalizedPosition <= 0.001f;
					return horizontalNormalizedPosition >= 0.999f;
				}
			}

			/// <summary>
			/// The length of the view along the scroll direction; without a RectTransform the
			/// whole list counts as in view.
			/// </summary>
			private float m_ViewSize {
				get {
					RectTransform rect_transform = GetComponent<RectTransform>();
					if ( rect_transform == null ) return m_ContentSize;
					Rect rect = rect_transform.rect;
					return m_ScrollDirection == ScrollDirection.Vertical ? rect.height : rect.width;
				}
			}

			private float m_ContentSize {
				get { return m_List_ItemOffset.Count == 0 ? 0 : m_List_ItemOffset[m_List_ItemOffset.Count - 1]; }
			}

			/// <summary>
			/// How far the list is scrolled from its top or left end.
			/// </summary>
			private float m_ScrollPosition {
				get {
					if ( m_ScrollDirection == ScrollDirection.Vertical ) return (1 - verticalNormalizedPosition) * Get_ScrollSize();
					return horizontalNormalizedPosition * Get_ScrollSize();
				}
			}
		#endregion

		#region Function
			/// <summary>
			/// Sets the controller that the list reads; with reload, the list is rebuilt at once.
			/// A null controller empties the list.
			/// </summary>
			public void Set_Controller (ICustom_Scrollrect controller, bool reload = false)
			{
				if ( !m_IsListening ) {
					onValueChanged.AddListener(_OnValueChanged);
					m_IsListening = true;
				}

				m_Controller = controller;
				if ( m_Controller == null ) {
					Recycle_ItemAll();
					m_List_ItemOffset.Clear();
				}
				else if ( reload ) {
					ReloadData();
				}
			}

			public void Set_OnScrolling (UnityAction<Vector2> on_scrolling)
			{
				m_OnScrolling = on_scrolling;
			}

			/// <summary>
			/// Asks the controller for the count and sizes again, sizes the content to them and
			/// rebuilds the items in view.
			/// </summary>
			public void ReloadData ()
			{
				Recycle_ItemAll();
				m_List_ItemOffset.Clear();
				if ( m_Controller == null ) return;

				int count = m_Controller.Custom_Scrollrect_GetItemCount(this);
				float offset = 0;
				m_List_ItemOffset.Add(offset);
				for ( int i=0; i<count; i++ ) {
					offset += m_Controller.Custom_Scrollrect_GetItemSize(this, i);
					m_List_ItemOffset.Add(offset);
				}

				if ( content != null ) {
					Vector2 size = content.sizeDelta;
					if ( m_ScrollDirection == ScrollDirection.Vertical ) size.y = offset;
					else size.x = offset;
					content.sizeDelta = size;
				}

				Refresh_Item();
			}

			/// <summary>
			/// Takes an item like the template from the pool, or a new copy of it, and puts it in
			/// the list; the controller's GetItem calls this.
			/// </summary>
			public Custom_Scrollrect_Item Add_Item (Custom_Scrollrect_Item item)
			{
				Custom_Scrollrect_Item output = m_Pool.Get(item, content);
				output.m_Transform.SetParent(content);
				output.m_GameObject.SetActive(true);
				return m_List_ActiveItem.Add(output);
			}

			/// <summary>
			/// Hands the item that shows the data index to on_item, or null when it is not in view.
			/// </summary>
			public void Get_Item (int data_index, UnityAction<Custom_Scrollrect_Item> on_item)
			{
				on_item(m_List_ActiveItem.Get(data_index));
			}

			/// <summary>
			/// Returns every item in the list to the pool.
			/// </summary>
			public void Recycle_ItemAll ()
			{
				for ( int i=m_List_ActiveItem.Count - 1; i>=0; i-- ) {
					Recycle_Item(i);
				}
			}

			/// <summary>
			/// How far the list can scroll: the content's length less the view's.
			/// </summary>
			public float Get_ScrollSize ()
			{
				return Mathf.Max(0, m_ContentSize - m_ViewSize);
			}

			public void SetScrollBottom ()
			{
				if ( m_ScrollDirection == ScrollDirection.Vertical ) verticalNormalizedPosition = 0;
				else horizontalNormalizedPosition = 1;
				Refresh_Item();
			}

			public void ResetScrollPosition ()
			{
				if ( m_ScrollDirection == ScrollDirection.Vertical ) verticalNormalizedPosition = 1;
				else horizontalNormalizedPosition = 0;
				Refresh_Item();
			}

			/// <summary>
			/// Scrolls so that the item of the data index starts the view, as far as the list can
			/// scroll.
			/// </summary>
			public void JumpToDataIndex (int data_index)
			{
				if ( data_index < 0 || data_index >= m_List_ItemOffset.Count - 1 ) return;

				float scroll_size = Get_ScrollSize();
				float ratio = scroll_size <= 0 ? 0 : Mathf.Clamp01(m_List_ItemOffset[data_index] / scroll_size);
				if ( m_ScrollDirection == ScrollDirection.Vertical ) verticalNormalizedPosition = 1 - ratio;
				else horizontalNormalizedPosition = ratio;
				Refresh_Item();
			}

			public override void OnBeginDrag (PointerEventData eventData)
			{
				isDrag = true;
				base.OnBeginDrag(eventData);
			}

			public override void OnEndDrag (PointerEventData eventData)
			{
				isDrag = false;
				base.OnEndDrag(eventData);
			}

			private void _OnValueChanged (Vector2 position)
			{
				Refresh_Item();
				if ( m_OnScrolling != null ) m_OnScrolling(position);
			}

			/// <summary>
			/// Returns the items that left the view to the pool and asks the controller for the
			/// data indices that came into it.
			/// </summary>
			private void Refresh_Item ()
			{
				int count = m_List_ItemOffset.Count - 1;
				float start = m_ScrollPosition;
				float end = start + m_ViewSize;

				for ( int i=m_List_ActiveItem.Count - 1; i>=0; i-- ) {
					int data_index = m_List_ActiveItem[i].m_Index_Data;
					if ( data_index < count && m_List_ItemOffset[data_index + 1] > start && m_List_ItemOffset[data_index] < end ) continue;
					Recycle_Item(i);
				}
				if ( m_Controller == null ) return;

				for ( int data_index=0; data_index<count; data_index++ ) {
					if ( m_List_ItemOffset[data_index + 1] <= start ) continue;
					if ( m_List_ItemOffset[data_index] >= end ) break;
					if ( m_List_ActiveItem.Get(data_index) != null ) continue;

					Custom_Scrollrect_Item item = m_Controller.GetItem(this, data_index, data_index);
					if ( item == null ) continue;

					item.m_Index_Data = data_index;
					item.m_Index_Item = data_index;
					item.m_Active = true;

					Vector2 position = item.m_RectTransform.anchoredPosition;
					if ( m_ScrollDirection == ScrollDirection.Vertical ) position.y = -m_List_ItemOffset[data_index];
					else position.x = m_List_ItemOffset[data_index];
					item.m_RectTransform.anchoredPosition = position;
				}

				// An item that was added but not handed back (the controller returned null) goes
				// back to the pool.
				for ( int i=m_List_ActiveItem.Count - 1; i>=0; i-- ) {
					if ( !m_List_ActiveItem[i].m_Active ) Recycle_Item(i);
				}
			}

			private void Recycle_Item (int index)
			{
				m_Pool.Push(m_List_ActiveItem.RemoveAt(index));
			}
		#endregion
	}
}
