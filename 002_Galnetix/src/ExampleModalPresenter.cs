/*
 * A modal that removes itself through UIManager when its close button is clicked; the listener is
 * attached only after Bootstrap finishes booting.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using MVP;
using Galnetix;

public class ExampleModalPresenter : MonoBehaviour
{
    [TransformPath("Background/CloseButton")]
    public Button closeButton;

    [TransformPath("Background/Message")]
    public Text message;

    public IEnumerator Start()
    {
        yield return Bootstrap.WaitForBootup();
        closeButton.onClick.AddListener(() =>  MonoSingleton<UIManager>.Instance.Undeploy(this));
    }
}
