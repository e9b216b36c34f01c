/*
 * Reactive counterpart of the example screen, built on UIPresenter. All wiring happens in
 * OnLayoutBeforeOpen through the presenter's click helpers, and its subscriptions are tied to the
 * layout with DisposeLayoutWith. Most click paths call UnholdControl once their work finishes. The
 * next button instead removes this presenter and loads its sibling, and Update polls the plain
 * counter once boot-up is done.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniLinq;
using UniRx;
using MVP;
using Galnetix;

public class ExampleReactivePresenter : UIPresenter
{
    [TransformPath("Background/TextForUpdate")]
    public Text textForUpdate;

    [PlayAudioOnClick("ef_001")]
    [TransformPath("Background/Button")]
    public Button button;

    [TransformPath("Background/IntButton/Text")]
    public Text intButtonText;

    [PlayAudioOnClick("ef_001")]
    [TransformPath("Background/IntButton")]
    public Button intButton;

    [TransformPath("Background/ReactiveIntButton/Text")]
    public Text reactiveIntButtonText;

    [PlayAudioOnClick("ef_001")]
    [TransformPath("Background/ReactiveIntButton")]
    public Button reactiveIntButton;

    [PlayAudioOnClick("ef_001")]
    [TransformPath("Background/ConfirmButton")]
    public Button confirmButton;

    [TransformPath("Background/NotifyButton")]
    [PlayAudioOnClick("ef_001")]
    public Button notifyButton;

    [TransformPath("Background/NextButton")]
    [PlayAudioOnClick("ef_001")]
    public Button nextButton;

    [TransformPath("Background/Button/Text")]
    public Text buttonText;

    [PlayAudioOnClick("ef_001")]
    [TransformPath("Background/ModalButton")]
    public Button modalButton;
    
    public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
    {
        // OnButtonClick defers its work by one frame and calls UnholdControl there, not in the
        // handler.
        this.AddOnClickEvent(button, OnButtonClick);

        this.AddOnClickEvent(confirmButton, () =>
            {
                // UnholdControl runs on both the confirm and the deny path, so either answer ends
                // the same way.
                this.ConfirmWindow(
                "Testing Confirm Window",
                () => {
                    Debug.Log("Confirmed!");
                    UnholdControl();
                },
                () => {
                    Debug.Log("Denied!");
                    UnholdControl();
                });
            });

        this.AddOnClickEvent(notifyButton, () => {
            this.MessageWindow(
                "Testing Notify Message Window",
                () => {
                    Debug.Log("Message confirmed!");
                    UnholdControl();
                });
        });

        this.AddOnClickEvent(nextButton, () =>
        {
            Debug.Log("outro sequence has been start");
            // The outro removal runs to completion before the next presenter is requested.
            UI.RemoveAsync(this).Subscribe(_ =>
            {
                Debug.Log("outro sequence has done");
                // A name starting with "ExampleReactivePresenterNext" passes null as the name, and
                // any other passes the Next variant, so clicks alternate.
                var nextPresenterName = name.StartsWith("ExampleReactivePresenterNext")
                    ? null
                    : "ExampleReactivePresenterNext";
                UI.GetAsync<ExampleReactivePresenter>(UIManager.UILayer.GROUND, null, nextPresenterName).Subscribe(
                    __ =>
                    {
                        Debug.Log("next UI has been generated");
                    }
                );
            });
        });

        // The close subscription is tied to this presenter's layout, not the modal's.
        this.AddModalPopupButton<ExampleReactiveModalPresenter>(modalButton, modalWindow =>
            {
                Debug.Log("opened modal window opened!");
                modalWindow.ObserveClose().Subscribe(_ => {
                    Debug.Log("opened modal window closed!");
                }).DisposeLayoutWith(this);
            });

        this.AddOnClickEvent(intButton, () =>
            {
                MonoPresenter.Models.ExampleIntRecord += 1;
                UnholdControl();
            });

        this.AddOnClickEvent(reactiveIntButton, () => 
            {
                MonoPresenter.Models.ExampleReactiveIntRecord.Value += 1;
                UnholdControl();
            });
            

        // Same key wrap as the plain example: with five keys, a value of 7 selects index 2.
        var exampleKeys = MonoPresenter.Models.ExamplesMaster.Keys.ToArray();
        MonoPresenter.Models.ExampleReactiveIntRecord.Subscribe(newValue =>
        {
            var exampleKey = exampleKeys[newValue % MonoPresenter.Models.ExamplesMaster.Count];
            var example = MonoPresenter.Models.ExamplesMaster[exampleKey];
            reactiveIntButtonText.text = exampleKey + ":" + example.desc;
        }).DisposeLayoutWith(this);
        // All setup above is synchronous, so the coroutine ends without waiting.
        yield break;
    }

    protected void OnButtonClick()
    {
        // Both the label update and UnholdControl wait for the next Update frame.
        Observable.NextFrame(FrameCountType.Update).Subscribe(_=>
        {
            buttonText.text = (_iDemo++).ToString();
            UnholdControl();
        }).DisposeLayoutWith(this);
    }

    int _iDemo = 0;
    int _iDemoUpdate = 0;
    void Update()
    {
        textForUpdate.text = (_iDemoUpdate++).ToString();
        // The model is read only once boot-up has finished; the frame counter above runs
        // regardless.
        if (Bootstrap.IsBootDone.Value)
        {
            intButtonText.text = MonoPresenter.Models.ExampleIntRecord.ToString();
        }
    }
}
