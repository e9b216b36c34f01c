/*
 * Fills the quest popup's title and its quest-mode text, icon and background from ManagerGame, and
 * wires the close button. It then adds child panels chosen by the quest's time mode. In Survive
 * mode only the Time panel is created; in any other mode the Target and Count panels are created
 * instead. Each panel is instantiated from a prefab under MPrefab/UI/Popup/Quest and initialized
 * with this popup's transform as its parent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalvaTor
{
	public class Popup_Quest : Base_Popup 
	{
		Popup_Quest_Target m_Target;
		Popup_Quest_Count m_Count;
		Popup_Quest_Time m_Time;

		public Popup_Quest()
		{
		}
		public override void Init(Transform parent)
		{
			base.Init(parent);

			Util.m_Instance.Set_RectTransform_Default_Stretch(m_RectTransform);
			Util.m_Instance.Set_RectTransform_Rect(m_RectTransform, 0f, 0f, 0f, 0f);

			m_Childs["Title"].m_TextMeshProUGUI.text = Galnetix.I18N.Get("QUEST_TARGET");

			m_Childs["QuestMode_Text"].m_TextMeshProUGUI.text = ManagerGame.m_Instance.Get_Quest_Mode_Title();
			m_Childs["QuestMode_Icon"].m_Image.sprite = ManagerGame.m_Instance.Get_Quest_Mode_Icon();
			m_Childs["QuestMode_Background"].m_Image.sprite = ManagerGame.m_Instance.Get_Quest_Mode_Background();

			m_Childs["Button_Close"].m_Button.onClick.AddListener(On_Close);
 
			// All three Init calls test the same time mode, so the popup gets either Target plus
			// Count or Time alone, never both sets.
			Init_Target();
			Init_Count();
			Init_Time();
		}

		public void Init_Target()
		{
			// Survive Mode
			if(ManagerGame.m_Instance.m_Quest.m_TimeMode == EnumQuest.TimeMode.Survive)
			{
				return;
			}

			m_Target = Object.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Popup/Quest/Target")).GetComponent<Popup_Quest_Target>();
			m_Target.Init(m_Transform);
		}
		public void Init_Count()
		{
			// Survive Mode
			if(ManagerGame.m_Instance.m_Quest.m_TimeMode == EnumQuest.TimeMode.Survive)
			{
				return;
			}

			m_Count = Object.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Popup/Quest/Count")).GetComponent<Popup_Quest_Count>();
			m_Count.Init(m_Transform);
		}
		public void Init_Time()
		{
			// No Time Mode
			if(ManagerGame.m_Instance.m_Quest.m_TimeMode != EnumQuest.TimeMode.Survive)
			{
				return;
			}

			m_Time = Object.Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Popup/Quest/Time")).GetComponent<Popup_Quest_Time>();
			m_Time.Init(m_Transform);
		}
	}
}
