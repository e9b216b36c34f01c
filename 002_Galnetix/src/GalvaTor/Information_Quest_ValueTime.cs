/*
 * Shows the remaining quest time as the value widget for Survive-mode quests, in the same spot the
 * count widget uses. SetTimeView copies ManagerGame's remaining minutes and seconds into the
 * number images. It toggles the hurry-up warning with the same thresholds as the quest timer.
 */
using UnityEngine;
using System.Collections;

namespace GalvaTor
{
    public class Information_Quest_ValueTime : Base_MonoBehaviour
    {
        private bool m_IsWarningAni;

        #region

        public override void Init(Transform parent)
        {
            base.Init(parent);

            Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
            Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 47f, 16f);
            Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 105, 45);

            SetTimeView();
        }

        public void SetTimeView()
        {
            if (m_GameObject.activeSelf == false)
            {
                return;
            }

            m_Childs["Min"].m_Image_Number.m_Number = ManagerGame.m_Instance.m_Quest_Remaining_Min;
            m_Childs["Sec"].m_Image_Number.m_Number = ManagerGame.m_Instance.m_Quest_Remaining_Sec;

            // The warning starts below 10 and stops above 10 or at 0; exactly 10 keeps whatever
            // state is current.
            if (m_IsWarningAni == false)
            {
                if (ManagerGame.m_Instance.m_Quest_Remaining_Time < 10)
                {
                    StartWarningAni();
                }
            }
            else if (m_IsWarningAni == true)
            {
                if (ManagerGame.m_Instance.m_Quest_Remaining_Time > 10 ||
                    ManagerGame.m_Instance.m_Quest_Remaining_Time == 0)
                {
                    StopWarningAni();
                }
            }
        }

        private void StartWarningAni()
        {
            // Returns early in Survive mode, which is the mode in which Information_Quest creates
            // this widget. There the flag stays false and no ticking starts.
            if (ManagerGame.m_Instance.m_Quest.m_TimeMode == EnumQuest.TimeMode.Survive)
            {
                return;
            }

            m_IsWarningAni = true;

            SoundManager.Instance.PlaySound("ef_012");

            m_Animator.Play("HurryUp");

            StartCoroutine(TicTocSound());
        }

        /// <summary>
        /// Plays the tick each second until the flag clears; the flag is read after each one-second
        /// wait and tick.
        /// </summary>
        private IEnumerator TicTocSound()
        {
            while (m_IsWarningAni)
            {
                yield return new WaitForSeconds(1);

                SoundManager.Instance.PlaySound("ef_013");
            }
        }

        private void StopWarningAni()
        {
            m_IsWarningAni = false;

            m_Animator.Play("Default");
        }
        #endregion
    }
}
