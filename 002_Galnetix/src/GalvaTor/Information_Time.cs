/*
 * Runs the match clock. A coroutine turns MGameManager's server time into elapsed play seconds and
 * shows the remaining time as minutes and seconds. Server time counts from a 4-second lead-in,
 * which the game-start listener seeds by setting it to 4001. A match result packet, taken once,
 * jumps the clock to its end and stops the hurry-up warning. The warning, its sound and its
 * ticking coroutine all share the m_IsWarning flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using MVP;
using UniRx;
using System;
using Fun;

namespace GalvaTor
{
    public class Information_Time : Base_MonoBehaviour
    {
        #region Field

        private bool m_IsWarning;

        /// <summary>
        /// Elapsed play seconds, from 0 up to m_TimeMax.
        /// </summary>
        public float m_Time;

        private float m_TimeMax;

        private int m_OldTime;
        #endregion

        #region

        public override void Init(Transform parent)
        {
            base.Init(parent);

            Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
            Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, 510f, 300f);
            Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 266, 72);

            // m_maxGameTime divided by 1000; the display treats the result as seconds.
            m_TimeMax = MGameManager.Instance.m_maxGameTime / 1000;

            m_Time = 0;

            m_OldTime = 0;

            m_IsWarning = false;

            // Started on MGameManager, so it keeps running while this panel is inactive;
            // SetTimeView then skips drawing.
            MGameManager
            .Instance
            .StartCoroutine(Coroutine_Progress());

            
            // First() takes only the first sc_match_result on the main TCP connection, and AddTo
            // drops the subscription when this component goes away.
            MonoSingleton<NetworkManager>
            .Instance.ObservePacket(
                MonoSingleton<
                    NetworkManager>.Instance.MainServerConnection,
                    MessageType.sc_match_result,
                    TransportProtocol.kTcp)
            .First()
            .Subscribe(
                    packet =>
                    {
                        // Setting elapsed time to the max also ends the progress loop on its next
                        // check.
                        m_Time = m_TimeMax;

                        if (m_GameObject.activeSelf == false)
                        {
                            return;
                        }

                        m_Childs["Min"].m_Image_Number.m_Number = (int)((m_TimeMax - (int)m_Time) / 60);
                        m_Childs["Sec"].m_Image_Number.m_Number = (int)((m_TimeMax - (int)m_Time) % 60);

                        StopWarningAni();
                    })
            .AddTo(this);

            AddListener_GameState(() =>
            {
                switch (m_Game_State)
                {
                    case MGameManager.GameState.Start:

                        #region 진입(4000:0)

                        // 4001 / 1000 - 4 gives 0.001, just above zero, so the coroutine starts
                        // counting play time from the start state.
                        MGameManager.Instance.m_serverTime = 4001;
                        
                        #endregion

                        break;
                }
            }, 
            MGameManager.GameState.Start
            );
        }

        public void SetTimeView()
        {
            if (m_GameObject.activeSelf == false)
            {
                return;
            }

            // Remaining time is the max minus whole elapsed seconds. With a max of 180 and m_Time
            // at 95.6, that is 85, shown as 1 min 25 s.
            m_Childs["Min"].m_Image_Number.m_Number = (int)(m_TimeMax - (int)m_Time) / 60;
            m_Childs["Sec"].m_Image_Number.m_Number = (int)(m_TimeMax - (int)m_Time) % 60;

            if (m_IsWarning == true)
            {
                // Stops when more than 10 s remain or time is up; exactly 10 s left keeps the
                // warning on.
                if ((m_TimeMax - m_Time) > 10 ||
                    m_TimeMax == m_Time)
                {
                    StopWarningAni();
                }
            }
            else if (m_IsWarning == false)
            {
                if ((m_TimeMax - m_Time) < 10)
                {
                    StartWarningAni();
                }
            }

            // Publishes the whole elapsed seconds through a global.
            Global.g_TestTime = (int)m_Time;
        }

        private IEnumerator Coroutine_Progress()
        {
            SetTimeView();

            while (m_Time < m_TimeMax)
            {
                // Play seconds are server time minus the 4-second lead-in; for example, 64000
                // gives 60. Nothing advances while this value is zero or below.
                float tmpPlayTime = MGameManager.Instance.m_serverTime / 1000f - 4f;

                if (tmpPlayTime > 0)
                {
                    // Server time only ever moves m_Time forward. Between server updates the clock
                    // runs on unscaled frame time, so a lagging server value never rewinds it.
                    if (tmpPlayTime > m_Time)
                    {
                        m_Time = tmpPlayTime;
                    }
                    else
                    {
                        m_Time += Time.unscaledDeltaTime;
                    }
                }

                if (m_Time >= m_TimeMax)
                {
                    m_Time = m_TimeMax;
                }

                // Redraws only when the whole-second value changes.
                if (m_OldTime != (int)m_Time)
                {
                    m_OldTime = (int)m_Time;

                    SetTimeView();
                }

                yield return null;
            }
        }

        private void StartWarningAni()
        {
            m_IsWarning = true;

            SoundManager.Instance.PlaySound("ef_012");

            m_Animator.Play("HurryUp");

            StartCoroutine(TicTocSound());
        }

        private IEnumerator TicTocSound()
        {
            // Ticks once per second; one more tick can sound if the flag clears during a wait.
            while (m_IsWarning)
            {
                yield return new WaitForSeconds(1);

                SoundManager.Instance.PlaySound("ef_013");
            }
        }

        private void StopWarningAni()
        {
            m_IsWarning = false;

            // Returns the animator to the "Nomal" state.
            m_Animator.Play("Nomal");
        }
#endregion
    }
}
