/*
 * Pressing Escape opens a localized quit confirmation through UIManager, and the application quits
 * if the player confirms. No prompt opens while a tutorial that disallows other popups is showing.
 */
using System;
using UnityEngine;
using UniRx;
using Galnetix;
using MVP;

[DisallowMultipleComponent]
public class ApplicationQuitReactor : MonoBehaviour
{
#region Members
    /// <summary>
    /// This holds the open prompt's subscription. While it is non-null, further Escape presses are
    /// ignored. The error and completion handlers reset it to null.
    /// </summary>
    public System.IDisposable confirmModal = null;
#endregion
#region  Methods
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && confirmModal == null)
        {
            if ((UITutorial.Instance != null) && !UITutorial.Instance.IsCanShowOtherPopup())
                return;

            confirmModal = MonoSingleton<UIManager>.Instance
                                                .ObserveConfirm(I18N.Get("WOULD_YOU_QUIT_THE_APPLICATION?"))
                                                .Subscribe(isConfirmed =>
                                                {
                                                    if (isConfirmed)
                                                        Application.Quit();
                                                },
                                                ex => { Debug.LogError(ex); Debug.LogException(ex); confirmModal = null; },
                                                () => { confirmModal = null; });
        }
    }
#endregion
}
