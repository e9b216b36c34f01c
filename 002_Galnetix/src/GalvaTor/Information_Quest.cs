/*
 * Builds the quest panel. It sets the title and target icon once, then adds one value widget
 * chosen by the quest's time mode. When ManagerGame asks for it, it also adds a separate timer
 * widget. It registers OnListner_Change with ManagerGame, and each quest change is forwarded to
 * whichever widgets were created. The widget to refresh is picked again from the current time
 * mode, so it relies on that mode matching the one seen in Init.
 */
using UnityEngine;

namespace GalvaTor
{
    public class Information_Quest : Base_MonoBehaviour
    {
        private Information_Quest_Time m_Time;

        private Information_Quest_ValueCount m_ValueCount;

        private Information_Quest_ValueTime m_ValueTime;

        #region

        public override void Init(Transform parent)
        {
            base.Init(parent);

            Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
            Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, -505f, 230f);
            Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 266, 216);

            m_Childs["Title"].m_TextMeshProUGUI.text = ManagerGame.m_Instance.Get_Quest_Mode_Title();

            m_Childs["Icon"].m_Image.sprite = ManagerGame.m_Instance.Get_Quest_Target_Icon();

            // Limit mode shows a progress count and Survive mode shows a remaining time; any other
            // mode adds no value widget.
            switch (ManagerGame.m_Instance.m_Quest.m_TimeMode)
            {
                case EnumQuest.TimeMode.Limit:
                    {
                        m_ValueCount = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Infomation/Quest_ValueCount")).
                                        GetComponent<Information_Quest_ValueCount>();

                        m_ValueCount.Init(m_Transform);
                    }
                    break;
                case EnumQuest.TimeMode.Survive:
                    {
                        m_ValueTime = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Infomation/Quest_ValueTime")).
                                            GetComponent<Information_Quest_ValueTime>();

                        m_ValueTime.Init(m_Transform);
                    }
                    break;
            }

            // The timer sits under the panel, at y -72 in its own layout.
            if (ManagerGame.m_Instance.Is_Quest_TimeView() == true)
            {
                m_Time = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Infomation/Quest_Time")).
                                            GetComponent<Information_Quest_Time>();

                m_Time.Init(m_Transform);
            }

            // Listener
            ManagerGame.m_Instance.SetListener_Quest_Change(OnListner_Change);
        }

        /// <summary>
        /// m_ValueCount, m_ValueTime and m_Time stay null unless Init created them. This dispatch
        /// therefore needs the time mode and Is_Quest_TimeView to give the same answers they gave
        /// in Init.
        /// </summary>
        public void OnListner_Change()
        {
            switch (ManagerGame.m_Instance.m_Quest.m_TimeMode)
            {
                case EnumQuest.TimeMode.Limit:
                    {
                        m_ValueCount.Change_Count();
                    }
                    break;
                case EnumQuest.TimeMode.Survive:
                    {
                        m_ValueTime.SetTimeView();
                    }
                    break;

            }

            if (ManagerGame.m_Instance.Is_Quest_TimeView() == true)
            {
                m_Time.SetTimeView();
            }
        }
        #endregion
    }
}
