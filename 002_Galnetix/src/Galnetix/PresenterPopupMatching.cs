/*
 * Drives the popup for a pending PVP match: localized labels, an elapsed-time counter and the
 * server's estimated wait, both shown as "MM : SS". The cancel button sends a cancel-match request
 * and stays disabled unless the server replies with a failure. On deploy it also watches the TCP
 * connection; a drop moves the game state to MATCHING_QUIT and re-requests the available match
 * modes with the modal layer locked. Closing sets the timer to -1 and stops all coroutines, which
 * ends the counter loop.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using MVP;
using UniRx;
using ixtaro;

namespace Galnetix
{
    /// <summary>
    /// 매칭 중일 때 띄워지는 팝업
    /// </summary>
    public class PresenterPopupMatching : UIPresenter<PresenterLadderMatchSetting>, ILayoutBeforeDeployHandler
    {
        [TransformPath("FixedText/Matching")]
        public TextMeshProUGUI m_Text_Fixed_Matching;

        [TransformPath("FixedText/TimeExpect")]
        public TextMeshProUGUI m_Text_Fixed_TimeExpect;

        [TransformPath("FixedText/TimeNow")]
        public TextMeshProUGUI m_Text_Fixed_TimeNow;

        [TransformPath(
            "Button/Cencel/Nomal/Text",
            "Button/Cencel/Disabled/Text"
        )]
        public TextMeshProUGUI[] m_Text_Buitton_Text;

        [TransformPath("Changing/TimeExpect")]
        public TextMeshProUGUI m_Text_Changing_TimeExpect;
        
        [TransformPath("Changing/TimeNow")]
        public TextMeshProUGUI m_Text_Changing_TimeNow;
        
        [TransformPath("Button/Cencel")]
        public Button m_Button_Cencel;
        
        [HideInInspector]
        public float m_TimeNow;

        /// <summary>
        /// Created on first use with the class name as its key, so each label is looked up under
        /// this presenter's own table.
        /// </summary>
        private I18N_PresenterLocalize m_I18N
        {
            get
            {
                if(_I18N == null)
                    _I18N = new I18N_PresenterLocalize(this.GetType().Name);
                return _I18N;
            }
        }private I18N_PresenterLocalize _I18N;

        void Awake()
        {
            // The button is disabled before the request goes out to prevent repeated cancels; only
            // the failure callback re-enables it. The null check covers a reply that arrives after
            // the popup has been destroyed.
            m_Button_Cencel.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlaySound("ef_002");
                m_Button_Cencel.interactable = false;
                MonoSingleton<NetworkManager>.Instance.PVPCancelJoinMatch(new CSCancelJoinMatch(), (SCMatchJoinFailure failure) =>
                {
                    if (m_Button_Cencel != null)
                    {
                        m_Button_Cencel.interactable = true;
                    }
                });
            });

        }


        /// <summary>
        /// The Where step passes only disconnects, so DistinctUntilChanged lets through just the
        /// first one during this deploy; later drops do not repeat the handling.
        /// </summary>
        public IEnumerator OnLayoutBeforeDeploy()
        {
            // 서버 연결 끊겼을 때
            MonoSingleton<NetworkManager>.Instance.ObserveTcpConnection()
                .Where(isConnected => isConnected == false)
                .DistinctUntilChanged()
                .Subscribe(_ =>
                {
                    ReactivePVPGameStateController.Set(ModelManager.Instance.PVPGameState, PVPGameState.MATCHING_QUIT);
                    // The modal layer is unlocked on both success and error of the modes request,
                    // so it is never left locked.
                    MonoSingleton<UIManager>.Instance.Lock_UILayer(UIManager.UILayer.MODAL_WINDOW);
                    MonoSingleton<NetworkManager>.Instance.CreateObservable<CSMatchAvailableModes, SCMatchAvailableModes>(new CSMatchAvailableModes(), MonoSingleton<NetworkManager>.Instance.MatchAvailableModes)
                        .StartAsCoroutine((__) =>
                        {
                            MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);
                        }, (ex) =>
                        {
                            MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);
                            Debug.LogError(ex); Debug.LogException ( ex );
                        });
                })
                .DisposeLayoutWith(this);

            // Re-enabled on each deploy because a previous cancel may have left it disabled.
            m_Button_Cencel.interactable = true;
            m_Text_Fixed_Matching.text = m_I18N.Get("MATCHING");
            m_Text_Fixed_TimeExpect.text = m_I18N.Get("TIMEEXPECT");
            m_Text_Fixed_TimeNow.text = m_I18N.Get("TIMENOW");
            for (int i = 0; i < m_Text_Buitton_Text.Length; i++)
            {
                m_Text_Buitton_Text[i].text = m_I18N.Get("CENCEL");
            }

            // Must be reset before OnTime starts, since the loop runs only while the value is
            // above -1.
            m_TimeNow = 0;
            StartCoroutine(OnTime());
            // The estimate is in seconds: 125 shows as "02 : 05".
            m_Text_Changing_TimeExpect.text = string.Format("{0:D2} : {1:D2}",
                ModelManager.Instance.PVPGameMatchJoin.Value.estimated / 60,
                ModelManager.Instance.PVPGameMatchJoin.Value.estimated % 60);
            
            yield break;
        }

        public override IEnumerator OnLayoutBeforeClose ( bool asInstant = false, bool asDestroyImmediate = false )
        {
            yield return MainThreadDispatcher.StartCoroutine ( base.OnLayoutBeforeClose (asInstant, asDestroyImmediate) );
            // Set after the base close finishes; the counter loop exits on its next frame, and
            // StopAllCoroutines ends it at once.
            m_TimeNow = -1;
            StopAllCoroutines();
        }

        private IEnumerator OnTime()
        {
            while (m_TimeNow > -1)
            {
                m_TimeNow += Time.deltaTime;
                // Whole minutes and seconds of the elapsed time, so 75.4 s shows as "01 : 15".
                m_Text_Changing_TimeNow.text = string.Format("{0:D2} : {1:D2}", (int)(m_TimeNow / 60), (int)(m_TimeNow % 60));
                yield return null;
            }
        }
    }
}
