/*
 * Demonstrates wiring UI buttons to shared singletons once boot-up finishes: dialogs, a modal, a
 * swap to a sibling presenter, and two counters held by ModelManager. Start waits on Bootstrap,
 * then attaches every listener. The reactive counter pushes its changes into a label, while Update
 * polls the plain counter and a frame counter every frame.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniLinq;
using UniRx;
using MVP;
using Galnetix;

public class ExamplePresenter : MonoBehaviour
{
    [TransformPath("Background/TextForUpdate")]
    public Text textForUpdate;

    [TransformPath("Background/Button")]
    public Button button;

    [TransformPath("Background/IntButton/Text")]
    public Text intButtonText;
    [TransformPath("Background/IntButton")]
    public Button intButton;

    [TransformPath("Background/ReactiveIntButton/Text")]
    public Text reactiveIntButtonText;
    [TransformPath("Background/ReactiveIntButton")]
    public Button reactiveIntButton;

    [TransformPath("Background/ConfirmButton")]
    public Button confirmButton;

    [TransformPath("Background/NotifyButton")]
    public Button notifyButton;

    [TransformPath("Background/NextButton")]
    public Button nextButton;

    [TransformPath("Background/Button/Text")]
    public Text buttonText;

    [TransformPath("Background/ModalButton")]
    public Button modalButton;
    
    public IEnumerator Start()
    {
        Debug.Log("Example Presenter starting...");
        // Every listener below touches singletons, so none is attached until boot-up completes.
        yield return Bootstrap.WaitForBootup();
        Debug.Log("Bootstrap bootup passed...");

        confirmButton.onClick.AddListener(() =>
        {
            MonoSingleton<UIManager>.Instance.ConfirmWindow(
                "Testing Confirm Window",
                () => {
                    Debug.Log("Confirmed!");
                },
                () => {
                    Debug.Log("Denied!");
                });
        });

        notifyButton.onClick.AddListener(() => {
            MonoSingleton<UIManager>.Instance.MessageWindow(
                "Testing Notify Message Window",
                () => {
                    Debug.Log("Message confirmed!");
                });
        });

        modalButton.onClick.AddListener(()=>
        {
            // The modal is built asynchronously on the modal layer, and the closed callback is
            // registered only once the presenter instance arrives.
            MonoSingleton<UIManager>.Instance.GetAsync<ExampleModalPresenter>(UIManager.UILayer.MODAL_WINDOW).Subscribe(
                presenter =>
                {
                    Debug.Log("modal UI has been generated");
                    MonoSingleton<UIManager>.Instance.EventForClosed(
                        presenter,
                        () =>
                        {
                            Debug.Log("Modal Ui has been closed");
                        });
                }
            );
        });

        nextButton.onClick.AddListener(() =>
        {
            // Clicks alternate between the two prefab names: an object whose name starts with
            // "ExamplePresenterNext" loads "ExamplePresenter", and any other loads the Next
            // variant.
            var nextPresenterName = name.StartsWith("ExamplePresenterNext")
                                  ? "ExamplePresenter"
                                  : "ExamplePresenterNext";
            Singleton<MonoBehaviourLayoutManager>.Instance.InstantiateAsync<ExamplePresenter>(nextPresenterName).Subscribe(
                presenter =>
                {
                    // This presenter is undeployed only after the replacement has loaded, so it
                    // stays on screen while the replacement loads.
                    MonoSingleton<UIManager>.Instance.Undeploy(this, true);
                    MonoSingleton<UIManager>.Instance.Deploy(presenter, UIManager.UILayer.GROUND);
                    Debug.Log("next UI has been generated");
                }
            );
        });

        intButton.onClick.AddListener(() =>
        {
            // A plain int with no change notification, which is why Update re-reads it every
            // frame.
            Singleton<ModelManager>.Instance.ExampleIntRecord += 1;
        });

        reactiveIntButton.onClick.AddListener(() =>
        {
            Singleton<ModelManager>.Instance.ExampleReactiveIntRecord.Value += 1;
        });

        // Keys are copied once at start and reused by every change callback below.
        var exampleKeys = Singleton<ModelManager>.Instance.ExamplesMaster.Keys.ToArray();
        Singleton<ModelManager>.Instance.ExampleReactiveIntRecord.Subscribe(newValue =>
        {
            // The counter wraps over the keys: with three keys, a value of 4 picks index 1. AddTo
            // ends the subscription when this component's GameObject is destroyed.
            var exampleKey = exampleKeys[newValue % Singleton<ModelManager>.Instance.ExamplesMaster.Count];
            var example = Singleton<ModelManager>.Instance.ExamplesMaster[exampleKey];
            reactiveIntButtonText.text = exampleKey + ":" + example.desc;
        }).AddTo(this);
    }

    int _iDemoUpdate = 0;
    void Update()
    {
        // Advances once per Update call, so the label shows how many Update calls have run.
        textForUpdate.text = (_iDemoUpdate++).ToString();
        intButtonText.text = Singleton<ModelManager>.Instance.ExampleIntRecord.ToString();
    }
}
