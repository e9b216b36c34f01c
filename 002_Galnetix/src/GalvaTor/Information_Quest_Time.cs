/*
 * Shows the quest's remaining minutes and seconds under the quest panel and runs a hurry-up
 * warning near the end. SetTimeView is called on each quest change. It copies the remaining time
 * from ManagerGame and starts or stops the warning; the warning's flag also ends the ticking
 * coroutine.
 */
using UnityEngine;
using System.Collections;

namespace GalvaTor
{
    public class Information_Quest_Time : Base_MonoBehaviour
    {
        private bool m_IsWarningAni;

        #region

        public override void Init(Transform parent)
        {
            base.Init(parent);

            Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
            Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 0f, -72f);
            Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 266, 72);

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

            // The warning starts below 10 and stops only above 10 or at 0, so a value of exactly
            // 10 keeps the current state. For example, 9 starts it, 10 leaves it running and 11
            // stops it.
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
            // Survive mode gets no warning, so the flag stays false there.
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
        /// Ticks once per second while the flag holds. The flag is checked only after each wait and
        /// tick, so one more tick can sound after StopWarningAni.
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
