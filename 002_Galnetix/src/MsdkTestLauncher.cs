/*
 * IMGUI test screen for MSDK login. While no login info exists, it offers QQ and WX login buttons;
 * otherwise it offers a logout button. Button actions are posted to the main thread. The pending
 * login subscription is kept in querying, which switches the screen to a single Stop Querying
 * button until the request finishes, fails or is stopped.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx.Diagnostics;


public class MsdkTestLauncher : MonoBehaviour {
    string _gameMessage = string.Empty;
    float _buttonWidth = 1f;
    float _buttonHeight = 1f;

    IDisposable querying;

    public void Awake()
    {
        // Button sizes are fixed at Awake from the screen size, a third of the width by a twelfth
        // of the height, so a 1080 by 960 screen gives 360 by 80.
        _buttonWidth = Screen.width/3f;
        _buttonHeight= Screen.height/12f;
    }

    public void OnGUI()
    {
        if (querying != null)
        {
            if (GUILayout.Button("Stop Querying", GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight)))
            {
                querying.Dispose();
                querying = null;
            }
        }
        else
        {
            _drawLoginout();

            // Shows MsdkManager's last message and this screen's own message beneath the buttons.
            GUILayout.Label(MVP.MonoSingleton<MsdkManager>.Instance.LastMessage.Value);
            GUILayout.Label(_gameMessage);
        }
    }
        

    void _drawLoginout()
    {
        if (MVP.MonoSingleton<MsdkManager>.Instance.CurrentLoginInfo.Value == null)
        {
            if (GUILayout.Button("Login To QQ", GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight)))
            {
                Debug.Log("button clicked");
                MainThreadDispatcher.Post(_=>
                {
                    Debug.Log("button clicked and passed to main thread");
                    querying = MVP.MonoSingleton<MsdkManager>.Instance.QQLogin(ack =>
                    {
                        Debug.Log(ack.ToString());
                        // Clearing the handle on success or on error returns OnGUI to the login
                        // buttons.
                        querying = null;
                    }, ex => {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                        querying = null;
                    });
                }, null);
            }
            if (GUILayout.Button("Login To WX", GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight)))
            {
                Debug.Log("button clicked");
                MainThreadDispatcher.Post(_ =>
                {
                    Debug.Log("button clicked and passed to main thread");
                    querying = MVP.MonoSingleton<MsdkManager>.Instance.WXLogin(ack =>
                    {
                        Debug.Log(ack.ToString());
                        querying = null;
                    }, ex =>
                    {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                        querying = null;
                    });
                }, null);
            }
        }
        else
        {
            if (GUILayout.Button("Logout", GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight)))
            {
                MainThreadDispatcher.Post(_=> {
                    MVP.MonoSingleton<MsdkManager>.Instance.Logout();
                    _gameMessage = string.Empty;
                }, null);
            }
        }
    }
}
