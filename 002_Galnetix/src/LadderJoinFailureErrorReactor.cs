/*
 * For as long as the component lives, it listens on the main server's TCP connection for match
 * join failure packets and shows each one as a notification.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using Galnetix;
using MVP;
using protocolib;

[DisallowMultipleComponent]
public class LadderJoinFailureErrorReactor : MonoBehaviour
{
    #region Monobehaviour

    void Start()
    {
        // listen remote error
        MonoSingleton<NetworkManager>.Instance
                                    .ObservePacket(MonoSingleton<NetworkManager>.Instance.MainServerConnection,
                                                    Fun.MessageType.sc_match_join_failure, Fun.TransportProtocol.kTcp)
                                    .Select(ack => ack as ixtaro.SCMatchJoinFailure)
                                    .Subscribe(ack =>
                                    {
                                        // Casting to ErrorNum and calling ToString yields the enum
                                        // member name, which is used as the localization key. A
                                        // code with no defined member yields its digits instead.
                                        MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(
                                            I18N.Get(((ErrorNum)ack.error_code).ToString()))
                                            .Subscribe();
                                    }).AddTo(this);
    }

    #endregion
}
