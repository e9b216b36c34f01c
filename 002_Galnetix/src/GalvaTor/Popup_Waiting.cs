/*
 * Picks one form by the current map mode from ModelManager and parents it under AniRoot. Each of
 * the four Init_Form methods instantiates the same Main prefab and takes a different form
 * component from it. A form is created on first use and reactivated on later calls, and its Init
 * runs again each time. Map modes other than the four handled here leave the popup without a form.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalvaTor
{
	public class Popup_Waiting : Base_Popup 
	{
		Popup_Waiting_FormBetting m_FormBetting;
		Popup_Waiting_FormClover m_FormClover;
		Popup_Waiting_FormNomal m_FormNomal;
		Popup_Waiting_FormRevival m_FormRevival;

		public Popup_Waiting()
		{
		}
		public override void Init(Transform parent)
		{
			base.Init(parent);

			Util.m_Instance.Set_RectTransform_Default_Stretch(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Rect(m_RectTransform, 0f, 0f, 0f, 0f);

			switch(MVP.Singleton<MVP.ModelManager>.Instance.CurrentMapMode)
			{
			case Map_Mode.User:
				Init_FormNomal();
				break;

			case Map_Mode.User_Betting:
				Init_FormBetting();
				break;

			case Map_Mode.User_Clover:
				Init_FormClover();
				break;
				
			case Map_Mode.User_Revival:
				Init_FormRevival();
				break;
			}
		}

		public void Init_FormBetting()
		{
			// The instance is kept in the field, so later calls reuse it instead of instantiating
			// another copy of the prefab.
			if(m_FormBetting == null)
			{
				m_FormBetting = Object.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Popup/Waiting/Main")).GetComponent<Popup_Waiting_FormBetting>();
			}
			else
			{
				m_FormBetting.m_GameObject.SetActive(true);
			}
			// Init runs on both paths, so the form is parented under AniRoot again and stretched
			// again each time.
			m_FormBetting.Init(m_Childs["AniRoot"].m_Transform);
		}
		public void Init_FormClover()
		{
			if(m_FormClover == null)
			{
				m_FormClover = Object.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Popup/Waiting/Main")).GetComponent<Popup_Waiting_FormClover>();
			}
			else
			{
				m_FormClover.m_GameObject.SetActive(true);
			}
			m_FormClover.Init(m_Childs["AniRoot"].m_Transform);
		}
		public void Init_FormNomal()
		{
			if(m_FormNomal == null)
			{
				m_FormNomal = Object.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Popup/Waiting/Main")).GetComponent<Popup_Waiting_FormNomal>();
			}
			else
			{
				m_FormNomal.m_GameObject.SetActive(true);
			}
			m_FormNomal.Init(m_Childs["AniRoot"].m_Transform);
		}

		public void Init_FormRevival()
		{
			if(m_FormRevival == null)
			{
				m_FormRevival = Object.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Popup/Waiting/Main")).GetComponent<Popup_Waiting_FormRevival>();
			}
			else
			{
				m_FormRevival.m_GameObject.SetActive(true);
			}
			m_FormRevival.Init(m_Childs["AniRoot"].m_Transform);
		}
	}
}
