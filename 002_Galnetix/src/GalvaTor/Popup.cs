/*
 * Hosts the game's popups under one full-screen container. Each Init_ method brings the container
 * to the front, and either instantiates that popup's prefab on first use or reactivates the kept
 * instance. It then initialises the popup under the container and returns it as a Base_Popup.
 */
using UnityEngine;

namespace GalvaTor
{
	public class Popup : Base_MonoBehaviour
	{
		private Popup_Quest m_Quest;
		private Popup_Waiting m_Waiting;
		private Popup_ControllOption m_ControllOption;
		private Popup_Pause m_Pause;

		////////////////////////////////////////////////////////////////////////////
		////       Init      ///////////////////////////////////////////////////////

		public override void Init( Transform parent )
		{
			base.Init (parent);
			
			// Stretching with zero offsets makes the container cover its parent.
			Util.m_Instance.Set_RectTransform_Default_Stretch( m_RectTransform );
			Util.m_Instance.Set_RectTransform_Rect ( m_RectTransform, 0, 0, 0, 0 );
		}

		public Base_Popup Init_Quest()
		{
			// As the last sibling, the container is drawn above the earlier siblings of the same
			// parent.
			m_Transform.SetAsLastSibling ();
			
			if( m_Quest == null )
			{
				m_Quest = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Popup/Quest/Main")).GetComponent<Popup_Quest>();
			} else {
				m_Quest.m_GameObject.SetActive( true );
			}
			
			m_Quest.Init( m_Transform );

			return m_Quest;
		}

		public Base_Popup Init_Waiting()
		{
			m_Transform.SetAsLastSibling ();
			
			if( m_Waiting == null )
			{
				m_Waiting = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Popup/Waiting/Main")).GetComponent<Popup_Waiting>();
			} else {
				m_Waiting.m_GameObject.SetActive( true );
			}
			
			m_Waiting.Init( m_Transform );
			
			return m_Waiting;
		}

		/// <summary>
		/// Unlike the others, this popup is initialised only when created, while Open runs on every
		/// call. The pause popup gets both Init and Open each time.
		/// </summary>
		public Base_Popup Init_ControllOption()
		{
			m_Transform.SetAsLastSibling ();
			
			if( m_ControllOption == null )
			{
				m_ControllOption = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Popup/ControllOption/Main")).GetComponent<Popup_ControllOption>();
				m_ControllOption.Init( m_Transform );
			} else {
				m_ControllOption.m_GameObject.SetActive( true );
			}

			m_ControllOption.Open( m_Transform );
			
			return m_ControllOption;
		}

		public Base_Popup Init_Pause()
		{
			m_Transform.SetAsLastSibling ();
			
			if( m_Pause == null )
			{
				m_Pause = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Popup/Popup_Pause")).GetComponent<Popup_Pause>();
			} else {
				m_Pause.m_GameObject.SetActive( true );
			}
			
			m_Pause.Init( m_Transform );
			m_Pause.Open (m_Transform);
			return m_Pause;
		}
	}
}
