/*
 * Runs a scripted, step-by-step tutorial over the game's UI and play scenes, and keeps the
 * player's tutorial progress id in PlayerPrefs. A mode is chosen from that id, a Load...Script
 * method fills m_tutorialScripts with steps, and the matching Play...Script method advances
 * m_currentTutorialIndex and runs the next step. Each step calls back into Play when its wait
 * ends: a timer, a guided click, a scene or layout event, a game state or a server reply. A guided
 * click clones the target control onto m_buttonView above a dark background, hides the original,
 * and finishes when the clone is used. Overlay widgets are built lazily from Resources prefabs
 * under m_canvas and destroyed by ClearAllObject, while Clear drops tracked callbacks, unlocks
 * touch and stops coroutines before a new mode starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UniLinq;
using GalvaTor;
using MVP;
using PririRix;
using Galnetix;

/// <summary>
/// One instance survives scene loads (see Awake) and is reached through Instance. The copy fields,
/// the click flag and the step list each hold one guided click and one running script at a time, so
/// starting a new one replaces the old.
/// </summary>
public class UITutorial : MonoBehaviour
{
    #region 튜토리얼 액션
    /// <summary>
    /// Ordered steps of the running script. A step must eventually call the Play method that
    /// advances the index, and a step that never does leaves the script waiting. Load methods clear
    /// and refill the list, and LoadAddPVETutorialScript appends to it while it is already running.
    /// </summary>
    List<UnityAction> m_tutorialScripts = new List<UnityAction>();

    /// <summary>
    /// Index of the step last run. A value of -1 means none has run yet, so the first Play call
    /// raises it to 0. Load methods reset it, and when it reaches the list count the Play method
    /// calls its mode's finish handler. The revive step compares against it to tell whether the
    /// script has moved on.
    /// </summary>
    private int m_currentTutorialIndex = -1;
    #region 클래스들

    private TutorialTalkBubble _tutorialTalkBubble ;
    /// <summary>
    /// Built on first access from a Resources prefab, parented under m_canvas at its local origin
    /// and cached. ClearAllObject destroys it and nulls the field, so the next access builds a
    /// fresh one. The other widget properties below follow the same pattern.
    /// </summary>
    public TutorialTalkBubble m_tutorialTalkBubble
    {
        get
        {
            if (_tutorialTalkBubble == null)
            {
                _tutorialTalkBubble = ((GameObject)Instantiate(Resources.Load("MPrefab/UI/Tutorial/Prefab/TalkBubble"), Vector3.zero, Quaternion.identity)).GetComponent<TutorialTalkBubble>();
                _tutorialTalkBubble.m_rectTransform.SetParent(m_canvas);
                _tutorialTalkBubble.m_rectTransform.localPosition = Vector3.zero;
            }

            return _tutorialTalkBubble;
        }
    }


    private TutorialTalkDialog _tutorialTalkDialog;
    public TutorialTalkDialog m_tutorialTalkDialog
    {
        get
        {
            if ( _tutorialTalkDialog == null)
            {
                _tutorialTalkDialog = ((GameObject)Instantiate(Resources.Load("MPrefab/UI/Tutorial/Prefab/TutorialTalkDialog"), Vector3.zero, Quaternion.identity)).GetComponent<TutorialTalkDialog>();
                _tutorialTalkDialog.m_rectTransform.SetParent(m_canvas);
                _tutorialTalkDialog.m_rectTransform.localPosition = Vector3.zero;
            }

            return _tutorialTalkDialog;
        }
    }

    private TutorialFocusCircle _focusCircle;
    public TutorialFocusCircle m_focusCircle
    {
        get
        {
            if (_focusCircle == null)
            {
                _focusCircle =((GameObject)Instantiate(Resources.Load("MPrefab/UI/Tutorial/Prefab/FocusCircle"), Vector3.zero, Quaternion.identity)).GetComponent<TutorialFocusCircle>();
                _focusCircle.m_rectTransform.SetParent(m_canvas);
                _focusCircle.m_rectTransform.localPosition = Vector3.zero;
            }

            return _focusCircle;
        }
    }


    private TutorialTouchSkip _touchSkip;
    public TutorialTouchSkip m_touchSkip
    {
        get
        {
            if (_touchSkip == null)
            {
                _touchSkip = ((GameObject)Instantiate(Resources.Load("MPrefab/UI/Tutorial/Prefab/TouchSkip"), Vector3.zero, Quaternion.identity)).GetComponent<TutorialTouchSkip>();
                _touchSkip.m_rectTransform.SetParent(m_canvas);
                _touchSkip.m_rectTransform.localPosition = Vector3.zero;
            }

            // Runs on every access, not only on creation. Unity UI draws children in sibling
            // order, so moving the widget to the last sibling puts it on top of the other widgets
            // under m_canvas, where it is the first to be hit by touches.
            _touchSkip.m_rectTransform.SetSiblingIndex(m_canvas.childCount - 1);
            return _touchSkip;
        }
    }

    private TutorialItemPopup _tutorialPopup;
    public TutorialItemPopup m_tutorialPopup
    {
        get
        {
            if (_tutorialPopup == null)
            {
                _tutorialPopup = ((GameObject)Instantiate(Resources.Load("MPrefab/UI/Tutorial/Prefab/TutorialItemPopup"), Vector3.zero, Quaternion.identity)).GetComponent<TutorialItemPopup>();
                _tutorialPopup.m_rectTransform.SetParent(m_canvas);
                _tutorialPopup.m_rectTransform.localPosition = Vector3.zero;
            }

            return _tutorialPopup;
        }
    }


    private TutorialControllerPopup _tutorialControllerPopup;
    public TutorialControllerPopup m_tutorialControllerPopup
    {
        get
        {
            if (_tutorialControllerPopup == null)
            {
                _tutorialControllerPopup = ((GameObject)Instantiate(Resources.Load("MPrefab/UI/Tutorial/Prefab/TutorialControllerPopup"), Vector3.zero, Quaternion.identity)).GetComponent<TutorialControllerPopup>();
                _tutorialControllerPopup.m_rectTransform.SetParent(m_canvas);
                _tutorialControllerPopup.m_rectTransform.localPosition = Vector3.zero;
            }

            return _tutorialControllerPopup;
        }
    }

    private TutorialDragHand _tutorialDragHand;
    public TutorialDragHand m_tutorialDragHand
    {
        get
        {
            if (_tutorialDragHand == null)
            {
                _tutorialDragHand = ((GameObject)Instantiate(Resources.Load("MPrefab/UI/Tutorial/Prefab/ControllerHand"), Vector3.zero, Quaternion.identity)).GetComponent<TutorialDragHand>();
                _tutorialDragHand.m_rectTransform.SetParent(m_canvas);
                _tutorialDragHand.m_rectTransform.localPosition = Vector3.zero;
            }

            return _tutorialDragHand;
        }
    }


    private TutorialClickHand _tutorialClickHand;
    public TutorialClickHand m_tutorialClickHand
    {
        get
        {
            if (_tutorialClickHand == null)
            {
                _tutorialClickHand = ((GameObject)Instantiate(Resources.Load("MPrefab/UI/Tutorial/Prefab/ClickHand"), Vector3.zero, Quaternion.identity)).GetComponent<TutorialClickHand>();
                _tutorialClickHand.m_rectTransform.SetParent(m_canvas);
                _tutorialClickHand.m_rectTransform.localPosition = Vector3.zero;
            }

            return _tutorialClickHand;
        }
    }


    private TutorialTalkSpeech _tutorialTalkSpeech;
    public TutorialTalkSpeech m_tutorialTalkSpeech
    {
        get
        {
            if (_tutorialTalkSpeech == null)
            {
                _tutorialTalkSpeech = ((GameObject)Instantiate(Resources.Load("MPrefab/UI/Tutorial/Prefab/TutorialTalkSpeech"), Vector3.zero, Quaternion.identity)).GetComponent<TutorialTalkSpeech>();
                _tutorialTalkSpeech.m_rectTransform.SetParent(m_canvas);
                _tutorialTalkSpeech.m_rectTransform.localPosition = Vector3.zero;
            }

            return _tutorialTalkSpeech;
        }
    }

    private TutorialArraw _tutorialArraw;
    public TutorialArraw m_tutorialArraw
    {
        get
        {
            if (_tutorialArraw == null)
            {
                _tutorialArraw = ((GameObject)Instantiate(Resources.Load("MPrefab/UI/Tutorial/Prefab/TutorialArraw"), Vector3.zero, Quaternion.identity)).GetComponent<TutorialArraw>();
                _tutorialArraw.m_rectTransform.SetParent(m_canvas);
                _tutorialArraw.m_rectTransform.localPosition = Vector3.zero;
            }

            return _tutorialArraw;
        }
    }


    private TutorialConfirmModalPopup _tutorialModalPopup;
    public TutorialConfirmModalPopup m_tutorialModalPopup
    {
        get
        {
            if (_tutorialModalPopup == null)
            {
                _tutorialModalPopup = ((GameObject)Instantiate(Resources.Load("MPrefab/UI/TuTorial/Prefab/ConfirmModalPopup"), Vector3.zero, Quaternion.identity)).GetComponent<TutorialConfirmModalPopup>();
                _tutorialModalPopup.GetComponent<RectTransform>().SetParent(m_canvas);
                _tutorialModalPopup.GetComponent<RectTransform>().localPosition = Vector3.zero;
            }

            return _tutorialModalPopup;
        }
    }

    /// <summary>
    /// Shows the tutorial confirm popup and yields one bool: true for OK, and false for cancel or
    /// when the token is cancelled. The popup opens only when the observable is subscribed. First
    /// ends the sequence after the first answer, which disposes the subscription and runs the Hide
    /// below. LockTouch installs this method as the network manager's confirm handler, so such
    /// prompts appear inside the tutorial's locked UI.
    /// </summary>
    public System.IObservable<bool> ObserveConfirm(string message,
            System.Threading.CancellationToken canceller = default, string confirmButtonText = null, string denyButtonText = null)
    {
        // Both button labels come from the localized OK and cancel strings.
        confirmButtonText = I18N.Get("BUTTON_OK");
        denyButtonText = I18N.Get("BUTTON_CANCEL");

        return UniRx.Observable.Create<bool>(observer =>
        {
            m_tutorialModalPopup.OkayButtonViewLabel.text = confirmButtonText;
            m_tutorialModalPopup.CancelButtonViewLabel.text = denyButtonText;
            

            m_tutorialModalPopup.Show(message,delegate { observer.OnNext(true); }, 
                delegate { observer.OnNext(false); });

            // When the token is cancelled, a per-frame check reports false once, and First stops
            // the check after that single hit.
            System.IDisposable observeCancellation = null;
            if (canceller != null)
            {
                observeCancellation = UniRx.Observable.EveryUpdate()
                    .Where(_ => canceller.IsCancellationRequested)
                    .First()
                    .Subscribe(_ => observer.OnNext(false));
            }

            // Disposal hides the popup and stops the cancellation watcher. It runs when First
            // completes, or when a subscriber unsubscribes early.
            return UniRx.Disposable.Create(() => {
                m_tutorialModalPopup.Hide();
                if (observeCancellation != null)
                    observeCancellation.Dispose();
            });
        }).First();
    }
    // 모든 튜토리얼 객체를 삭제시켜줍니다.
    public void ClearAllObject()
    {
        // Any child under m_buttonView, whether a click copy or a forwarded controller, triggers
        // FinishTutorial first. That call re-shows a hidden original and destroys the copies
        // before the widgets are removed.
        if(m_buttonView.childCount>0)
        {
            FinishTutorial();
        }

        // Each widget is destroyed at once and its field nulled, so the lazy getters above build
        // new instances on next use instead of returning a destroyed object.
        if (_tutorialModalPopup != null)
            DestroyImmediate(_tutorialModalPopup.gameObject);
        _tutorialModalPopup = null;

        if (_tutorialTalkSpeech != null)
            DestroyImmediate(_tutorialTalkSpeech.m_gameObject);
        _tutorialTalkSpeech = null;

        if (_tutorialClickHand != null)
            DestroyImmediate(_tutorialClickHand.m_gameObject);
        _tutorialClickHand = null;

        if (_tutorialDragHand != null)
            DestroyImmediate(_tutorialDragHand.m_gameObject);
        _tutorialDragHand = null;

        if (_tutorialControllerPopup != null)
            DestroyImmediate(_tutorialControllerPopup.m_gameObject);
        _tutorialControllerPopup = null;

        if (_tutorialPopup != null)
            DestroyImmediate(_tutorialPopup.m_gameObject);
        _tutorialPopup = null;

        if (_touchSkip != null)
            DestroyImmediate(_touchSkip.m_gameObject);
        _touchSkip = null;

        if (_focusCircle != null)
            DestroyImmediate(_focusCircle.m_gameObject);
        _focusCircle = null;

        if (_tutorialTalkDialog != null)
            DestroyImmediate(_tutorialTalkDialog.m_gameObject);
        _tutorialTalkDialog = null;
        
        if (_tutorialTalkBubble != null)
            DestroyImmediate(_tutorialTalkBubble.m_gameObject);
        _tutorialTalkBubble = null;

        if (_tutorialArraw != null)
            DestroyImmediate(_tutorialArraw.m_gameObject);
        _tutorialArraw = null;

        // Drops any remaining steps, gives input back to the UI roots, and then frees unused
        // assets.
        m_tutorialScripts.Clear();
        UnLockTouch();
        GC();
        
    }

    /// <summary>
    /// The coroutine runs on this component, so a StopAllCoroutines call on it before the unload
    /// finishes also stops the collection.
    /// </summary>
    public void GC()
    {
        StartCoroutine(GCCoroutine());
    }

    IEnumerator GCCoroutine()
    {
        // Waits for the asset unload to finish before forcing a managed collection.
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    // 튜토리얼 객체들을 전체 끕니다.
    public void CancelAllObject()
    {
        // Hides widgets without destroying them. It goes through the backing fields, so a widget
        // that was never created is not built just to be closed.
        SetBackground(false);

        if (_focusCircle != null)
            _focusCircle.Close();
        if (_tutorialTalkBubble != null)
            _tutorialTalkBubble.Close();

        if (_tutorialDragHand != null)
            _tutorialDragHand.Close();

        if (_tutorialTalkSpeech != null)
            _tutorialTalkSpeech.Close();

        if (_tutorialArraw != null)
            _tutorialArraw.Close();

        if (_tutorialControllerPopup != null)
            _tutorialControllerPopup.Close();

        if (_tutorialTalkDialog != null)
            _tutorialTalkDialog.Close();

        // Returns each listed controller part to its recorded parent and position, because
        // isForword false takes SetController's restore branch; isShow false deactivates it. This
        // is skipped when no game UI or controller exists, as outside a play scene.
        if (GameUIManager.Instance != null && GameUIManager.Instance.m_Controller != null)
        {
            SetController(GameUIManager.Instance.m_Controller.m_Move, false,false);
            SetController(GameUIManager.Instance.m_Controller.m_Select, false,false);
            SetController(GameUIManager.Instance.m_Controller.m_Bomb, false,false);
            SetController(GameUIManager.Instance.m_Controller.m_Slot, false,false);
            SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[0], false,false);
            SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[1], false,false);
            SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[2], false,false);
            SetController(GameUIManager.Instance.m_Controller.m_Slot.m_Item[3], false,false);
        }
          
    }

    // 기존의 배경을 어둡게 하고 튜토리얼만 보여주기위한용도
    public void SetBackground(bool value)
    {
        // m_background dims what lies behind the tutorial layer. Steps turn it on while guiding a
        // click or showing a popup, and off afterwards.
        m_background.SetActive(value);
    }

    /// <summary>
    /// Coroutine form of the ShowTalk below: it starts the dialog and yields each frame until the
    /// dialog's finish callback sets the flag.
    /// </summary>
    IEnumerator ShowTalk(string fileName)
    {
        bool isFinish = false;
        ShowTalk(fileName, delegate
        {
            isFinish = true;
        });

        while(!isFinish)
        {
            yield return null;
        }
        
    }
    /// <summary>
    /// Activates the dialog, loads the talk lines for fileName from the JSON talk table, and hands
    /// them to the dialog along with the callback. A missing or empty table calls the callback at
    /// once, so a step waiting on it moves on instead of stalling.
    /// </summary>
    public void ShowTalk(string fileName,UnityAction onTutorialScriptDelegate)
    {
        m_tutorialTalkDialog.gameObject.SetActive(true);
        DataManager dataManager = new DataManager();

        List<TalkStruct> talkStruct = dataManager.LoadJson<List<TalkStruct>>(string.Format("Data/Table/Talk/Tutorial/{0}", fileName));

        if (talkStruct == null || talkStruct.Count == 0)
        {
            onTutorialScriptDelegate();
        }
        else
        {
            m_tutorialTalkDialog.Init(talkStruct, onTutorialScriptDelegate);
        }
    }

    /// <summary>
    /// Guides one click on an event-trigger control. StartTutorial puts a clone on m_buttonView and
    /// hides the original, and the click hand points at the clone. The coroutine then waits until
    /// the clone's trigger runs FinishTutorial and clears m_isTutorial.
    /// </summary>
    public IEnumerator TutorialBaseMonoBehaviour(Base_MonoBehaviour baseMonoBehaviour, UnityAction onTutorialScriptDelegate)
    {
        StartTutorial(baseMonoBehaviour);
        m_tutorialClickHand.ShowGameObject(m_copyObject.transform.localPosition);

        while (m_isTutorial)
            yield return null;
        // Waits one extra frame after the flag clears. The delegate therefore runs after the frame
        // in which the click was handled, by which time the copy's Destroy, which Unity defers to
        // the end of the frame, has taken effect.
        yield return null;
        onTutorialScriptDelegate();
    }
    /// <summary>
    /// Guides a click on a ladder map item without hiding the original. The clone loses its
    /// map-item presenter and gets a new Button, whose click runs ClickAction on the original item
    /// and then ends the guided click.
    /// </summary>
    public IEnumerator TutorialLadderMapItem(PresenterLadderMatchSetting_Item_Map item,UnityAction onTutorialScriptDelegate)
    {
        m_isTutorial = true;
        m_originalObject = item.m_GameObject;
        m_copyObject = GameObject.Instantiate(m_originalObject);

        m_copyObject.transform.SetParent(m_buttonView);

        // Removed immediately, so the clone carries no map-item presenter of its own by the time
        // the Button is added.
        GameObject.DestroyImmediate(m_copyObject.GetComponent<PresenterLadderMatchSetting_Item_Map>());

        m_copyObject.transform.position = m_originalObject.transform.position;
        // Gives the clone the same RectTransform size as the original.
        m_copyObject.GetComponent<RectTransform>().sizeDelta = m_originalObject.GetComponent<RectTransform>().sizeDelta;
        
        // Keeps the world position just set, but moves the clone onto the canvas plane by zeroing
        // its local z. The other copy helpers do the same.
        Vector3 pos = m_copyObject.transform.localPosition;
        pos.z = 0;
        m_copyObject.transform.localPosition = pos;

        var button = m_copyObject.AddComponent<Button>();
        // A fresh event, so the new Button starts with no listeners before the single one below is
        // added.
        button.onClick = new Button.ButtonClickedEvent();
        button.onClick.AddListener(
            () => 
            {
                item.ClickAction();
                // The original object is cleared before it can be shown again, so
                // FinishTutorialLadderMapItem leaves the map item hidden or shown as it was.
                FinishTutorialLadderMapItem();
            }
        );


        m_tutorialClickHand.ShowGameObject(m_copyObject.transform.localPosition);

        while (m_isTutorial)
            yield return null;
        yield return null;
        onTutorialScriptDelegate();
    }
    /// <summary>
    /// Works like TutorialLadderMapItem, but the clone's Switch is removed and its click turns the
    /// original switch on. FinishTutorial then activates the original and destroys the clone.
    /// </summary>
    public IEnumerator TutorialSwitch(Switch item, UnityAction onTutorialScriptDelegate)
    {
        m_isTutorial = true;
        m_originalObject = item.gameObject;
        m_copyObject = GameObject.Instantiate(m_originalObject);

        m_copyObject.transform.SetParent(m_buttonView);


        m_copyObject.transform.position = m_originalObject.transform.position;

        m_copyObject.GetComponent<RectTransform>().sizeDelta = m_originalObject.GetComponent<RectTransform>().sizeDelta;
        
        Vector3 pos = m_copyObject.transform.localPosition;
        pos.z = 0;
        m_copyObject.transform.localPosition = pos;

        
        GameObject.DestroyImmediate(m_copyObject.GetComponent<Switch>());
        
        var button = m_copyObject.AddComponent<Button>();
        button.onClick = new Button.ButtonClickedEvent();
        button.onClick.AddListener(

            () =>
            {
                item.Set_State(true);
                FinishTutorial();
            }
        );


        m_tutorialClickHand.ShowGameObject(m_copyObject.transform.localPosition);

        while (m_isTutorial)
            yield return null;
        yield return null;
        onTutorialScriptDelegate();
    }


    /// <summary>
    /// Guides a click on the first Button found under gameObj. See CopyGameObject for how that
    /// click reaches the original's handlers.
    /// </summary>
    public IEnumerator TutorialGameObject(GameObject gameObj, UnityAction onTutorialScriptDelegate)
    {
        StartTutorial(gameObj);
        m_tutorialClickHand.ShowGameObject(m_copyObject.transform.localPosition);

        while (m_isTutorial)
            yield return null;
        yield return null;
        onTutorialScriptDelegate();
    }

    /// <summary>
    /// Guides a click on a Button. Without overrideButtonEvent, the clone shares the original's
    /// click event, so the original's listeners run too. With it, the clone runs the override and
    /// then finishes. Callers that pass an override give an empty onTutorialScriptDelegate and
    /// advance the script inside the override instead.
    /// </summary>
    public IEnumerator TutorialButton(Button button, UnityAction onTutorialScriptDelegate, UnityAction overrideButtonEvent = null)
    {
        if(overrideButtonEvent == null)
            StartTutorial(button);
        else
            StartTutorial(button, overrideButtonEvent);
        // Points the hand at the clone's local position within m_buttonView.
        m_tutorialClickHand.ShowGameObject(m_copyButton.transform.localPosition);

        while (m_isTutorial)
            yield return null;
        yield return null;
        onTutorialScriptDelegate();
    }

    /// <summary>
    /// Each StartTutorial overload sets m_isTutorial, builds the clone and then hides the original.
    /// The order matters, because SetObjectVisible acts on the m_originalObject or m_originalButton
    /// that the copy helper has just recorded.
    /// </summary>
    private void StartTutorial(Button button, UnityAction overrideButtonEvent)
    {
        m_isTutorial = true;
        CopyAndOverrideButton(button, overrideButtonEvent);
        SetObjectVisible(false);
        
    }
    private void StartTutorial(Button button)
    {
        m_isTutorial = true;
        CopyButton(button);
        SetObjectVisible(false);
    }
    private void StartTutorial(Base_MonoBehaviour baseMonoBehaviour)
    {
        m_isTutorial = true;
        CopyBaseMonoBehaviour(baseMonoBehaviour);
        SetObjectVisible(false);
    }

    private void StartTutorial(GameObject gameObj)
    {
        m_isTutorial = true;
        CopyGameObject(gameObj);
        SetObjectVisible(false);
    }

    /// <summary>
    /// Copies both a GameObject and a Button, so both originals are hidden together.
    /// </summary>
    private void StartTutorial(GameObject obj, Button button)
    {
        m_isTutorial = true;
        CopyObject(obj);
        CopyButton(button);
        SetObjectVisible(false);
    }

    /// <summary>
    /// Ends a guided click: hides the hand, re-activates the hidden originals, destroys the clones
    /// and clears m_isTutorial. Clearing the flag releases the coroutine waiting in one of the
    /// Tutorial... methods.
    /// </summary>
    void FinishTutorial()
    {
        m_tutorialClickHand.Close();
        SetObjectVisible(true);
        ClearCopyObject();
        m_isTutorial = false;
    }
    void FinishTutorialLadderMapItem()
    {
        m_tutorialClickHand.Close();
        m_originalObject = null;
        ClearCopyObject();
        m_isTutorial = false;
    }
    /// <summary>
    /// Clones originalObject under m_buttonView at the original's world position, with no click
    /// wiring of its own.
    /// </summary>
    void CopyObject(GameObject originalObject)
    {
        m_originalObject = originalObject;
        m_copyObject = GameObject.Instantiate(m_originalObject);

        m_copyObject.transform.SetParent(m_buttonView);

        m_copyObject.transform.position = m_originalObject.transform.position;

        Vector3 pos = m_copyObject.transform.localPosition;
        pos.z = 0;
        m_copyObject.transform.localPosition = pos;
    }

    /// <summary>
    /// Shows or hides whichever originals are recorded; either field may be null.
    /// </summary>
    void SetObjectVisible(bool value)
    {
        if (m_originalObject != null)
            m_originalObject.SetActive(value);
        if (m_originalButton != null)
            m_originalButton.gameObject.SetActive(value);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, but the fields are nulled right away, so later
    /// checks in the same frame already see no copy.
    /// </summary>
    void ClearCopyObject()
    {
        if (m_copyObject != null)
        {
            Destroy(m_copyObject);
            m_copyObject = null;
        }
        if (m_copyButton != null)
        {
            Destroy(m_copyButton.gameObject);
            m_copyButton = null;
        }
    }
    /// <summary>
    /// Touch counts as locked only when both the main UI root and the modal window root carry an
    /// EventLock. One root without the other reads as unlocked.
    /// </summary>
    public bool IsLockTouch()
    {
        if (MVP.MonoSingleton<UIManager>.Instance.MainUIRoot.GetComponent<EventLock>() != null 
            && MVP.MonoSingleton<UIManager>.Instance.ModalWindowRoot.GetComponent<EventLock>() != null)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Adds EventLock to both UI roots. The IsLockTouch guard keeps repeat calls from adding second
    /// components.
    /// </summary>
    public void LockTouch()
    {
        if (!IsLockTouch())
        {
            MVP.MonoSingleton<UIManager>.Instance.MainUIRoot.gameObject.AddComponent<EventLock>();
            MVP.MonoSingleton<UIManager>.Instance.ModalWindowRoot.gameObject.AddComponent<EventLock>();

            // Routes the network manager's confirm prompts to this class's ObserveConfirm, so they
            // show in the tutorial popup rather than in a window behind the lock.
            MVP.MonoSingleton<NetworkManager>.Instance.ObserveConfirm = Instance.ObserveConfirm;
        }
    }
    /// <summary>
    /// Removes both EventLock components and gives confirm prompts back to UIManager's
    /// ObserveConfirm. It does nothing unless both roots are locked.
    /// </summary>
    public void UnLockTouch()
    {
        if (IsLockTouch())
        {
            DestroyImmediate(MVP.MonoSingleton<UIManager>.Instance.MainUIRoot.GetComponent<EventLock>());
            DestroyImmediate(MVP.MonoSingleton<UIManager>.Instance.ModalWindowRoot.GetComponent<EventLock>());

            MVP.MonoSingleton<NetworkManager>.Instance.ObserveConfirm = MVP.MonoSingleton<UIManager>.Instance.ObserveConfirm;
        }
    }

    /// <summary>
    /// Enables or disables every Image on trans and its children. GetComponentsInChildren includes
    /// trans itself but skips inactive children. A null transform is ignored.
    /// </summary>
    void SetImageActive(Transform trans, bool value)
    {
        if (trans != null)
        {
            foreach (Image image in trans.GetComponentsInChildren<Image>())
            {
                image.enabled = value;
            }
        }
    }

    /// <summary>
    /// Clones the button under m_buttonView and assigns it the original's onClick object. Clone and
    /// original then share one event, so a click on the clone runs the original's listeners.
    /// </summary>
    void CopyButton(Button originalButton)
    {
        m_originalButton = originalButton;
        m_copyButton = GameObject.Instantiate(originalButton.gameObject).GetComponent<Button>();

        m_copyButton.transform.SetParent(m_buttonView);

        m_copyButton.transform.position = originalButton.transform.position;

        Vector3 pos = m_copyButton.transform.localPosition;
        pos.z = 0;
        m_copyButton.transform.localPosition = pos;

        m_copyButton.onClick = originalButton.onClick;
        // m_clickAction is kept in a field so the delegate can remove itself. Because the event is
        // shared, removing it from originalButton.onClick also removes it from the clone, leaving
        // the original's listeners as they were before the tutorial.
        m_clickAction = delegate
        {
            originalButton.onClick.RemoveListener(m_clickAction);
            FinishTutorial();
        };

        m_copyButton.onClick.AddListener(m_clickAction);
        // Activates the clone even if the original was inactive when it was cloned.
        m_copyButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Unlike CopyButton, the clone keeps its own cloned onClick instead of sharing the original's,
    /// so listeners added at runtime to the original do not run through it.
    /// </summary>
    void CopyAndOverrideButton(Button originalButton, UnityAction overrideButtonEvent)
    {
        m_originalButton = originalButton;
        m_copyButton = GameObject.Instantiate(m_originalButton.gameObject).GetComponent<Button>();

        m_copyButton.transform.SetParent(m_buttonView);

        m_copyButton.transform.position = m_originalButton.transform.position;

        Vector3 pos = m_copyButton.transform.localPosition;
        pos.z = 0;
        m_copyButton.transform.localPosition = pos;

        // Clears any runtime listeners on the clone's event before the override handler is added.
        // The original's event is left untouched.
        m_copyButton.onClick.RemoveAllListeners();
        // Runs the override first, then FinishTutorial. Steps that pass an override call their
        // next Play method from inside it.
        m_clickAction = delegate
        {
            overrideButtonEvent();
            FinishTutorial();
        };

        m_copyButton.onClick.AddListener(m_clickAction);
        m_copyButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clones gameObj and gives the first Button under the clone the onClick object of the first
    /// Button under the original, sharing one event the way CopyButton does. The original must
    /// contain a Button. The self-removing handler leaves the original's event as it was once the
    /// click is done.
    /// </summary>
    void CopyGameObject(GameObject gameObj)
    {
        m_originalObject = gameObj;
        Button originalButton = gameObj.GetComponentInChildren<Button>();
        m_copyObject = GameObject.Instantiate(m_originalObject);

        m_copyObject.transform.SetParent(m_buttonView);

        m_copyObject.transform.position = m_originalObject.transform.position;

        Vector3 pos = m_copyObject.transform.localPosition;
        pos.z = 0;
        m_copyObject.transform.localPosition = pos;


        m_copyObject.GetComponentInChildren<Button>().onClick = originalButton.onClick;
        m_clickAction = delegate
        {
            originalButton.onClick.RemoveListener(m_clickAction);
            FinishTutorial();
        };
        m_copyObject.GetComponentInChildren<Button>().onClick.AddListener(m_clickAction);
    }

    /// <summary>
    /// Clones the control and gives the clone the original's EventTrigger entry list, then adds
    /// m_entry to that shared list with the eventID of its first entry. The list must hold at least
    /// one entry. When the event fires, m_entry removes itself from the shared list and
    /// FinishTutorial runs, so the original's triggers return to their earlier set.
    /// </summary>
    void CopyBaseMonoBehaviour(Base_MonoBehaviour baseMonoBehaviour)
    {
        m_originalObject = baseMonoBehaviour.m_GameObject;
        m_copyObject = GameObject.Instantiate(m_originalObject);

        m_copyObject.transform.SetParent(m_buttonView);

        m_copyObject.transform.position = m_originalObject.transform.position;

        Vector3 pos = m_copyObject.transform.localPosition;
        pos.z = 0;
        m_copyObject.transform.localPosition = pos;

        m_copyObject.GetComponent<Base_MonoBehaviour>().m_Event_Trigger.triggers = baseMonoBehaviour.m_Event_Trigger.triggers;

        UnityEngine.EventSystems.EventTrigger.TriggerEvent triggerEvent = new UnityEngine.EventSystems.EventTrigger.TriggerEvent();
        triggerEvent.AddListener((eventData) => 
        { 
            m_copyObject.GetComponent<Base_MonoBehaviour>().m_Event_Trigger.triggers.Remove(m_entry); 
            FinishTutorial(); 
        });
        // m_entry is one reused instance, and each call replaces its callback and eventID.
        m_entry.callback = triggerEvent;
        m_entry.eventID = m_copyObject.GetComponent<Base_MonoBehaviour>().m_Event_Trigger.triggers[0].eventID;

        m_copyObject.GetComponent<Base_MonoBehaviour>().m_Event_Trigger.triggers.Add(m_entry);
    }

    /// <summary>
    /// Parent and local position of each controller part, recorded before SetController first moves
    /// it. The ContainsKey guards keep the first values, so forwarding the same part twice still
    /// restores it to where it was before the tutorial.
    /// </summary>
    public Dictionary<Base_MonoBehaviour, Vector3> m_controllerBasePosition = new Dictionary<Base_MonoBehaviour, Vector3>();
    public Dictionary<Base_MonoBehaviour, Transform> m_controllerParent = new Dictionary<Base_MonoBehaviour, Transform>();
    /// <summary>
    /// Shows or hides one in-game control. With isForword it also lifts the control onto
    /// m_buttonView above the dark background. With isForword false, the control goes back to its
    /// recorded parent and local position if any were recorded. Each call first passes isShow to
    /// the owner's SetControl and cancels pending input events.
    /// </summary>
    public void SetController(Base_MonoBehaviour baseMonoBehavior, bool isShow, bool isForword = true)
    {
        MGameManager.Instance.m_owner.SetControl(isShow, true);
        ManagerInput.m_Instance.ForceCancleEvnet();

        baseMonoBehavior.Set_Active(isShow);
        
        if(isForword)
        {
            if(!m_controllerParent.ContainsKey(baseMonoBehavior))
            {
                m_controllerParent.Add(baseMonoBehavior, baseMonoBehavior.m_RectTransform.parent);
            }
            if(!m_controllerBasePosition.ContainsKey(baseMonoBehavior))
            {
                m_controllerBasePosition.Add(baseMonoBehavior, baseMonoBehavior.m_RectTransform.localPosition);
            }

            baseMonoBehavior.m_RectTransform.SetParent(m_buttonView);

            // Zeroes only z. SetParent keeps the world position by default, so x and y stay where
            // the reparent left them.
            baseMonoBehavior.m_RectTransform.localPosition = new Vector3(baseMonoBehavior.m_RectTransform.localPosition.x, baseMonoBehavior.m_RectTransform.localPosition.y, 0);
        }
        else
        {
            if(m_controllerParent.ContainsKey(baseMonoBehavior))
            {
                baseMonoBehavior.m_RectTransform.SetParent(m_controllerParent[baseMonoBehavior]);
            }
            if(m_controllerBasePosition.ContainsKey(baseMonoBehavior))
            {
                baseMonoBehavior.m_RectTransform.localPosition = m_controllerBasePosition[baseMonoBehavior];
            }
        }
    }
    #endregion
    #region 타이머

    #region 시간 카운팅 타이머
    /// <summary>
    /// Waits in scaled time, so it runs longer when Time.timeScale is below 1 and never ends while
    /// it is 0. Steps that call GamePause use WaitForRealSeconds instead.
    /// </summary>
    public IEnumerator WaitForSceonds(float time, UnityAction onTutorialScriptDelegate)
    {
        yield return new WaitForSeconds(time);
        onTutorialScriptDelegate();
    }

    /// <summary>
    /// Counts Time.realtimeSinceStartup, which ignores the time scale. Example: started at 100.0
    /// with time 1, it yields each frame until the clock reaches 101.0.
    /// </summary>
    public IEnumerator WaitForRealSeconds(float time, UnityAction onTutorialScriptDelegate)
    {
        float start = Time.realtimeSinceStartup;
        while(Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }

        onTutorialScriptDelegate();
    }
    #endregion

    #region On 이벤트 타이머
    /// <summary>
    /// Polls each frame until the space's position equals point, then calls the delegate once.
    /// There is no timeout; StopAllCoroutines in Clear or OnFinishPVETutorial ends it early.
    /// </summary>
    public IEnumerator OnTutorialEnterPosition(MSpace space, Point2D point, UnityAction onTutorialScriptDelegate)
    {
        while(true)
        {
            if(space.m_position == point)
                break;

            yield return null;
        }

        onTutorialScriptDelegate();
    }
    /// <summary>
    /// Polls each frame until the bubble manager reports a bubble at point.
    /// </summary>
    public IEnumerator OnTutorialMakeBubble(Point2D point, UnityAction onTutorialScriptDelegate)
    {
        while (true)
        {
            if (MBubbleManager.Instance.GetBubble(point))
                break;

            yield return null;
        }

        onTutorialScriptDelegate();
    }
    /// <summary>
    /// Polls each frame until the unit's current state equals state. The revive step chains this so
    /// it reacts each time the player dies.
    /// </summary>
    public IEnumerator OnTutorialUnitChangeState(MUnit unit, MUnit.State state, UnityAction onTutorialScriptDelegate)
    {
        while (true)
        {
            if (unit.m_currentState == state)
                break;

            yield return null;
        }

        onTutorialScriptDelegate();
    }
    /// <summary>
    /// Polls until the game manager reports its result as ready. If the game manager is gone, the
    /// coroutine ends without calling the delegate, and the script does not advance from here.
    /// </summary>
    public IEnumerator OnTutorialEndPVE(UnityAction onTutorialScriptDelegate)
    {
        while (true)
        {
            if (MGameManager.Instance == null)
                yield break;
            if (MGameManager.Instance.IsReadyResult())
                break;

            yield return null;
        }

        onTutorialScriptDelegate();
    }
    /// <summary>
    /// Polls until the ladder match setting presenter is on the ground layer and
    /// IsTutorial_GetAvailableModes returns true.
    /// </summary>
    public IEnumerator OnTutorialInPVPRoom(UnityAction onTutorialScriptDelegate)
    {
        while (true)
        {
            var presenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<PresenterLadderMatchSetting>(UIManager.UILayer.GROUND);
            if (presenter != null && presenter.IsTutorial_GetAvailableModes() == true)
            {
                break;
            }
            yield return null;
        }

        onTutorialScriptDelegate();
    }

    #region 기존에 진행하는 튜토리얼 코드
    /// <summary>
    /// 아이템이 생성되었는지 확인하는 이벤트를 연결합니다.
    /// </summary>
    /// <param name="itemType"> 아이템 종류입니다. </param>
    /// <param name="unityAction"> 이벤트 함수 </param>
    private void OnAddItemDropDelegate(MItem.Item itemType, UnityAction unityAction)
    {
        // The handler is declared before it is assigned, so the lambda can refer to itself. It
        // unsubscribes on the first item whose id matches itemType; items of other kinds leave it
        // subscribed.
        MItemManager.OnAddItemDelegate del = null;
        del = (item) =>
        {
            if (item.m_id == (int)itemType)
            {
                MItemManager.Instance.m_onAddItemDelegate -= del;
                unityAction();
            }
        };

        MItemManager.Instance.m_onAddItemDelegate += del;
    }
    /// <summary>
    /// One-shot handler for game state changes. It fires unityAction on the first change to
    /// gameState and then unsubscribes, ignoring changes to other states. It runs only on a change,
    /// so it does not fire for a state the game is already in when it subscribes.
    /// </summary>
    private void OnAddGameStateDelegate(MGameManager.GameState gameState, UnityAction unityAction)
    {
        MGameManager.GameStateChangeDelegate del = null;
        del = (state) =>
        {
            if (state == gameState)
            {
                MGameManager.Instance.m_gameStateChangeDelegate -= del;
                unityAction();
            }
        };

        MGameManager.Instance.m_gameStateChangeDelegate += del;
    }
    /// <summary>
    /// Sets the item's pickup collider to 0.5 by 0.5, then calls unityAction once, on the first
    /// take, and unsubscribes.
    /// </summary>
    public void OnTakeItemDelegate(MItem item, UnityAction unityAction)
    {
        item.m_takeCollider.size = new Vector2(0.5f, 0.5f);
        MItem.OnTakeDelegate del = null;
        del = (getitem) =>
        {
            item.m_onTakeDelegate -= del;
            unityAction();
        };

        item.m_onTakeDelegate += del;
    }
    #endregion

    #endregion
    #endregion

    #endregion

    /// <summary>
    /// Mode currently running. Start also reads it on a test scene, where it names the mode to
    /// launch.
    /// </summary>
    public UITutorial.TutorialMode m_tutorialMode;

    /// <summary>
    /// Allows the skip prompt at startup. When it is false, m_isSkipTutorial reads false whatever
    /// PlayerPrefs holds.
    /// </summary>
    public bool m_isCanSkip = false;
    /// <summary>
    /// Original target of the current guided click. It is hidden while its copy is shown, except
    /// when the target is a ladder map item or a switch.
    /// </summary>
    public GameObject m_originalObject;

    public Button m_originalButton;

    /// <summary>
    /// Clones live under m_buttonView and are destroyed by ClearCopyObject.
    /// </summary>
    public GameObject m_copyObject;

    public Button m_copyButton;

    private Camera _mainCamera;

    /// <summary>
    /// Caches Camera.main and looks it up again once the cached camera has been destroyed, as after
    /// a scene load. Unity's null check is true for destroyed objects.
    /// </summary>
    public Camera m_mainCamera
    {
        get
        {
            if (_mainCamera == null)
                _mainCamera = Camera.main;

            return _mainCamera;
        }
    }

    /// <summary>
    /// Renders the tutorial layer. StartTutorial turns it on for every mode except None.
    /// </summary>
    public Camera m_tutorialCamera;

    public GameObject m_background;
    // 튜토리얼 객체들을 그려줄 캔버스
    public RectTransform m_buttonView;

    /// <summary>
    /// Click handler of the current guided button, kept in a field so it can unsubscribe itself.
    /// </summary>
    private UnityAction m_clickAction;

    /// <summary>
    /// A single EventTrigger entry reused for every guided event-trigger control.
    /// CopyBaseMonoBehaviour overwrites its callback and eventID each time.
    /// </summary>
    private UnityEngine.EventSystems.EventTrigger.Entry m_entry = new UnityEngine.EventSystems.EventTrigger.Entry();

    /// <summary>
    /// True from a StartTutorial overload until FinishTutorial; the Tutorial... coroutines wait on
    /// it.
    /// </summary>
    private bool m_isTutorial = false;

    /// <summary>
    /// Maps a world point seen by the main camera to the point at the same viewport spot for the
    /// tutorial camera. The viewport z, which is the distance from the main camera, is reused as
    /// the depth. Example: a point at the center of the main view, 10 units away, maps to the
    /// tutorial camera's center, 10 units in front of it.
    /// </summary>
    public Vector3 GetUIPosition(Vector3 pos)
    {
        return m_tutorialCamera.ViewportToWorldPoint(m_mainCamera.WorldToViewportPoint(pos));
    }

    private static UITutorial m_instance;

    //튜토리얼 캔버스의 UI들을 관리할 부모 캔버스
    public RectTransform m_canvas;

    /// <summary>
    /// Keeps a single instance. A second UITutorial that wakes while another instance is set
    /// destroys its own GameObject, while the first survives scene loads through DontDestroyOnLoad.
    /// </summary>
    void Awake()
    {
        if (m_instance != null && UITutorial.Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        m_instance = (UITutorial)FindObjectOfType(typeof(UITutorial));
        if (m_instance == null)
        {
            Debug.LogError("an instance of is need in the scene, but ther is none.");
        }

        DontDestroyOnLoad(gameObject);

        // Turns off multi-touch for the whole app, so one touch at a time reaches the UI.
        Input.multiTouchEnabled = false;
    }
    public static UITutorial Instance
    {
        get { return m_instance; }
    }

    public bool m_isTestScene = false;

    /// <summary>
    /// None clears all tutorial objects; each other value selects the script that StartTutorial
    /// loads.
    /// </summary>
    public enum TutorialMode
    {
        None,
        BaseTutorial,
        ForcePVETutorial,
        PVETutorial,
        PVPTutorial
    }

    /*
    -1 : 튜토리얼 미실행 상태.
    0 : 계정 생성 및 로그인
    1 : 아이템샵 전.
    2 : 아이템샵 후.
    3 : 1-1 클리어시.
    4 : 1-2 시작.
    5 : 1-3 시작.
    6 : 1-4 시작.
    7 : 1-4 클리어.
    8 : 클라이언트 첫 PVP 시작.
    9 : 클라이언트 첫 PVP 클리어.
    99 : 튜토리얼 종료(최대값)
    */
    
    public enum TutorialStageId
    {
        NONE = -1,
        TUTORIAL_ACCOUNT_CREATED = 0,
        TUTORIAL_BEFORE_ITEMSHOP = 1,
        TUTORIAL_AFTER_ITEMSHOP = 2,
        TUTORIAL_CLEAR_STAGE_CLEAR_1 = 3,
        TUTORIAL_CLEAR_STAGE_START_2 = 4,
        TUTORIAL_CLEAR_STAGE_START_3 = 5,
        TUTORIAL_CLEAR_STAGE_START_4 = 6,
        TUTORIAL_CLEAR_STAGE_CLEAR_4 = 7,
        TUTORIAL_BEFORE_PVP = 8,
        TUTORIAL_AFTER_PVP = 9,
        TUTORIAL_FINISHED = 99
    }

  
    /// <summary>
    /// Progress id stored under the PlayerPrefs key TUTORIAL_ID. With no key stored it reads NONE
    /// (-1). Comparisons such as &lt; TUTORIAL_CLEAR_STAGE_CLEAR_4 use the underlying numbers.
    /// </summary>
    public TutorialStageId m_tutorialID
    {
        get
        {
            return (TutorialStageId)PlayerPrefs.GetInt("TUTORIAL_ID", (int)TutorialStageId.NONE);
        }
        set
        {
            PlayerPrefs.SetInt("TUTORIAL_ID", (int)value);
        }
    }
    /// <summary>
    /// Resets the tutorial flow without destroying widgets. It removes tracked scene and layout
    /// callbacks, unlocks touch, drops the steps and stops every coroutine on this component,
    /// including the old script's pending waits.
    /// </summary>
    public void Clear()
    {
        RemoveAllCallback();
        UnLockTouch();
        m_tutorialScripts.Clear();
        StopAllCoroutines();
    }

    /// <summary>
    /// Loads a banner loader first and keeps it across the load, then changes scene. Without
    /// isLogin it calls Application.LoadLevel; with isLogin it uses the MVP scene manager's async
    /// load, awaited as a coroutine. onfinishDelegate, if given, runs after that.
    /// </summary>
    IEnumerator TutorialChangeScene(string SceneName, bool isLogin = false, UnityAction onfinishDelegate = null)
    {
        BannerLoaderPresenter bannerLoader = null;

        yield return Galnetix.BannerLoaderPresenter.LoadAnyBannerLoader().StartAsCoroutine(((loader) => bannerLoader = loader));
        MonoSingleton<UIManager>.Instance.DontRemoveOnLoad(bannerLoader);

        if (!isLogin)
        {
            Application.LoadLevel(SceneName);
        }

        else
        {
            yield return MVP.Singleton<MVP.SceneManager>.Instance.LoadLevelAsync<AnonymousScene>(new SceneArgs(SceneName)).StartAsCoroutine();
        }

        if (onfinishDelegate != null)
            onfinishDelegate();
    }

    /// <summary>
    /// Entry point for a mode. Clear runs first so that no callback or step from a previous mode
    /// can advance the new script. The method then sets the tutorial camera and the match-mode
    /// lock, and loads and plays the mode's script; BaseTutorial loads the game scene instead.
    /// </summary>
    public void StartTutorial(UITutorial.TutorialMode mode)
    {
        Clear();
        
        m_tutorialMode = mode;

        if(mode == TutorialMode.None)
        {
            m_tutorialCamera.gameObject.SetActive(false);
        }
        else
        {
            m_tutorialCamera.gameObject.SetActive(true);
        }

        // Runs for every mode, None included, so the lobby's match-mode availability follows the
        // current progress id.
        AddMatchingModeLockEvent();

        switch (mode)
        {
            case TutorialMode.BaseTutorial: //로그인 씬 관련 튜토리얼은 서버랑 세션이 끊어져 있어서 로그인 씬에서 로그인 절차를 다시 진행해야 합니다.
                StartCoroutine(TutorialChangeScene("MGameScene", false));
                MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.START_BASE_TUTORIAL);
                break;
            case TutorialMode.ForcePVETutorial: //강제 정규전 튜토리얼은 서버랑 세션이 끊어지지 않아서 로비로 가서 실행시켜 줘야 합니다.
                LoadForcePVETutorialScript();
                PlayForcePVETutorialScript();
                break;
            case TutorialMode.PVETutorial:
                ShowNewStageTalkSpeech();
                LoadPVETutorialScript();
                PlayPVETutorialScript();
                break;
            case TutorialMode.PVPTutorial:
                LoadForcePVPTutorialScript();
                PlayForcePVPTutorialScript();
                break;
            case TutorialMode.None:
                ClearAllObject();
                break;
        }
    }

    /// <summary>
    /// Waits for bootstrap and logs the pre-tutorial stage. On a test scene it runs the
    /// inspector-chosen mode; otherwise it goes either to the skip prompt or to the progress check.
    /// </summary>
    IEnumerator Start()
    {

        yield return Bootstrap.WaitForBootup();
        MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.BEFORE_TUTORIAL);

        if (m_isTestScene)
        {
            StartTutorial(m_tutorialMode);
            yield break;
        }

        if(m_isCanSkip)
        {
            StartCoroutine(ShowSkipPopup());
        }
        else
        {
            CheckTutorialLevel();
        }
    }

    /// <summary>
    /// Asks only once: when the skip flag is already stored, the prompt is skipped. Both answers
    /// store the choice and continue to CheckTutorialLevel, with confirm setting skip and cancel
    /// clearing it.
    /// </summary>
    IEnumerator ShowSkipPopup()
    {
        yield return Bootstrap.WaitForBootup();

        if (m_isSkipTutorial)
        {
            CheckTutorialLevel();
        }
        else
        {

            UIManager.Instance.ConfirmWindow("스킵하시겠습니까?",
            () => { m_isSkipTutorial = true;  CheckTutorialLevel(); },
            () => { m_isSkipTutorial = false; CheckTutorialLevel(); },
            "확인",
            "취소"
            );
        }
    }
    /// <summary>
    /// Stored as 0 or 1 under its own PlayerPrefs key. The getter returns false whenever
    /// m_isCanSkip is false, even if 1 is stored.
    /// </summary>
    public bool m_isSkipTutorial
    {
        get
        {
            if (!m_isCanSkip)
            {
                return false;
            }

            return (PlayerPrefs.GetInt("m_isSkipTutorial", 0) == 0 ? false : true);
        }
        set
        {
            PlayerPrefs.SetInt("m_isSkipTutorial", (value == false ? 0 : 1));
        }
    }

    /// <summary>
    /// Only a player who has not skipped and has no stored progress (NONE) gets the base tutorial.
    /// Anyone else goes straight to OnFinishBaseTutorial.
    /// </summary>
    private void CheckTutorialLevel()
    {
            if (!m_isSkipTutorial && m_tutorialID == TutorialStageId.NONE)
            {
                StartTutorial(UITutorial.TutorialMode.BaseTutorial);
            }
            else
            {
                OnFinishBaseTutorial();
            }
    }

    
    // 계정 시작 부분에 대해서 튜토리얼이 완료가 되었으므로 게임을 시작합니다.
    public void OnFinishBaseTutorial()
    {
        // Hides the widgets and returns controller parts before the scene changes. The character
        // is recycled only when a game manager exists.
        CancelAllObject();
        if (MGameManager.Instance != null)
        {
            MGameManager.Instance.RecycleCharacter();
        }

        // Loads a fixed scene by name with the synchronous LoadLevel.
        Application.LoadLevel("TencentLoginScene");
    }

    #region 1-1, 1-2, 1-3, 1-4 튜토리얼 객체
    // 모드 선택시 모드마다 특정 상태에 따라 버튼이 비활성화가 되어있기 때문에 튜토리얼이 끝나고 난 다음 다시 활성화 시켜줍니다. 
    private void AddMatchingModeLockEvent()
    {
        // If the lobby is already on screen, the rule is applied now: match mode stays unavailable
        // until progress reaches TUTORIAL_CLEAR_STAGE_CLEAR_4. Example: id 5 (stage 1-3 start)
        // gives false, and id 7 gives true.
        if(MonoSingleton<UIManager>.Instance.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND) != null)
        {
            if(m_tutorialID < UITutorial.TutorialStageId.TUTORIAL_CLEAR_STAGE_CLEAR_4)
            {
                MonoSingleton<UIManager>.Instance.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND).IsMatchModeAvailable = false;
            }
            else
            {
                MonoSingleton<UIManager>.Instance.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND).IsMatchModeAvailable = true;
            }
        }

        // Applies the same rule again each time a lobby layout is deployed, and unregisters itself
        // the first time progress is 7 or more.
        UnityAction<MonoBehaviour> callback3 = null;
        callback3 = (layout) =>
        {
            if (layout is LobbyPresenter)
            {

                if (m_tutorialID < UITutorial.TutorialStageId.TUTORIAL_CLEAR_STAGE_CLEAR_4)
                {
                    MonoSingleton<UIManager>.Instance.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND).IsMatchModeAvailable = false;
                }
                else
                {
                    MonoSingleton<UIManager>.Instance.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND).IsMatchModeAvailable = true;
                    RemoveSceneDeployCallbackActions(callback3);
                }
            }
        };

        AddSceneDeployCallbackActions(callback3);
    }
    /// <summary>
    /// Picks the mode from the stored progress. Ids 0 to 2 run the forced PVE script, 3 to 6 the
    /// stage PVE script, and 7 and 8 the PVP script. NONE, 9, 99 and any other value fall to None,
    /// which clears the tutorial objects.
    /// </summary>
    private void OnStartTutorial()
    {
        switch (m_tutorialID)
        {
            case UITutorial.TutorialStageId.TUTORIAL_ACCOUNT_CREATED:  //계정 생성 완료.
            case UITutorial.TutorialStageId.TUTORIAL_BEFORE_ITEMSHOP: //강제 튜토리얼 1, 아이템샵 전.
            case UITutorial.TutorialStageId.TUTORIAL_AFTER_ITEMSHOP: //강제 튜토리얼 2, 아이템샵 후.
                StartTutorial(UITutorial.TutorialMode.ForcePVETutorial);
                break;

            ///최초 정규전을 시작하여 스테이지를 1-1을 클리어했을때 시작합니다.
            case UITutorial.TutorialStageId.TUTORIAL_CLEAR_STAGE_CLEAR_1: //정규전 1-1 클리어
            case UITutorial.TutorialStageId.TUTORIAL_CLEAR_STAGE_START_2: //정규전 1-2 시작
            case UITutorial.TutorialStageId.TUTORIAL_CLEAR_STAGE_START_3: //정규전 1-3 시작
            case UITutorial.TutorialStageId.TUTORIAL_CLEAR_STAGE_START_4: //정규전 1-4 시작
                StartTutorial(UITutorial.TutorialMode.PVETutorial);
                break;

            case UITutorial.TutorialStageId.TUTORIAL_CLEAR_STAGE_CLEAR_4: //정규전 튜토리얼 1-4 클리어시
            case UITutorial.TutorialStageId.TUTORIAL_BEFORE_PVP:          //첫 PVP 시작시
                StartTutorial(UITutorial.TutorialMode.PVPTutorial);
                break;

            default:
                StartTutorial(UITutorial.TutorialMode.None);
                break;
        }
    }

    public void OnFinishForcePVPTutorial()
    {
    }

    /// <summary>
    /// Tears down the flow and the widgets, recycles the character if a game is running, and starts
    /// the move to the main menu on UniRx's main-thread dispatcher, so this component's
    /// StopAllCoroutines does not stop it. OnStartTutorial then picks the next mode from the
    /// current progress id.
    /// </summary>
    public void OnFinishPVPTutorial()
    {
        Clear();
        ClearAllObject();
        if (MGameManager.Instance != null)
        {
            MGameManager.Instance.RecycleCharacter();
        }

        UniRx.MainThreadDispatcher.StartCoroutine(MVP.Singleton<SceneTransitionManager>.Instance.TransitToMainMenuCoroutine());

        OnStartTutorial();
        MVP.Singleton<MVP.ModelManager>.Instance.attend_rewarded = true;
    }
    public void OnFinishForcePVETutorial()
    {
        OnStartTutorial();
    }
    /// <summary>
    /// Used when the play scene is not a tutorial stage. It waits for the story result screen to be
    /// deployed and finish initializing, then runs OnStartTutorial again so the script restarts for
    /// the stored id. Each of the two handlers removes itself once it has acted.
    /// </summary>
    public void OnNotStartPVETutorial()
    {
        UnityAction<MonoBehaviour> callback2 = null;
        callback2 = (layout) =>
        {
            if (layout is Galnetix.StoryResultPresenter)
            {
                UnityAction tempAction = null;
                tempAction = () =>
                {
                    OnStartTutorial();
                    (layout as Galnetix.StoryResultPresenter).m_initfinishEvent -= tempAction;
                };
                (layout as Galnetix.StoryResultPresenter).m_initfinishEvent += tempAction;
                RemoveSceneDeployCallbackActions(callback2);
            }
        };

        AddSceneDeployCallbackActions(callback2);
    }
    //PVE의 튜토리얼에 마지막 부분
    public void OnFinishPVETutorial()
    {
        this.StopAllCoroutines();
        OnStartTutorial();
    }
    #endregion

    #region 씬 메소드
    /// <summary>
    /// The index stays 0 because i-- and i++ cancel out. Each call removes the list's first action,
    /// so the loop repeats until the list is empty.
    /// </summary>
    private void RemoveAllCallback()
    {
        for(int i = 0; i < m_sceneChangeCallbackMono.Count; i--, i++)
        {
            RemoveSceneDeployCallbackActions(m_sceneChangeCallbackMono[i]);
        }
        for(int i = 0; i < m_sceneChangeCallbackSceneBase.Count; i--, i++)
        {
            RemoveSceneChangedActions(m_sceneChangeCallbackSceneBase[i]);
        }
    }
    /// <summary>
    /// Layout callbacks registered through this class, deploy and undeploy alike, kept so that
    /// RemoveAllCallback can find them.
    /// </summary>
    private List<UnityAction<MonoBehaviour>> m_sceneChangeCallbackMono = new List<UnityAction<MonoBehaviour>>();
    /// <summary>
    /// Registers for UIManager's layout-deploy event. The handler receives the deployed layout, and
    /// the tutorial's handlers check its type before acting.
    /// </summary>
    public void AddSceneDeployCallbackActions(UnityAction<MonoBehaviour> action)
    {
        UIManager.Instance.m_onLayoutDeployCallback.AddListener(action);
        m_sceneChangeCallbackMono.Add(action);
    }
    public void RemoveSceneDeployCallbackActions(UnityAction<MonoBehaviour> action)
    {
        UIManager.Instance.m_onLayoutDeployCallback.RemoveListener(action);
        m_sceneChangeCallbackMono.Remove(action);
    }
    public void AddSceneUnDeployCallbackActions(UnityAction<MonoBehaviour> action)
    {
        UIManager.Instance.m_onLayoutUndeployCallback.AddListener(action);
        m_sceneChangeCallbackMono.Add(action);
    }
    public void RemoveSceneUnDeployCallbackActions(UnityAction<MonoBehaviour> action)
    {
        UIManager.Instance.m_onLayoutUndeployCallback.RemoveListener(action);
        m_sceneChangeCallbackMono.Remove(action);
    }
    /// <summary>
    /// Scene-change callbacks registered through this class, kept for RemoveAllCallback.
    /// </summary>
    private List<UnityAction<SceneBase>> m_sceneChangeCallbackSceneBase = new List<UnityAction<SceneBase>>();
    public void AddSceneChangedActions(UnityAction<SceneBase> action)
    {
        MVP.Singleton<MVP.SceneManager>.Instance.m_onSceneChanged.AddListener(action);
        m_sceneChangeCallbackSceneBase.Add(action);
    }
    public void RemoveSceneChangedActions(UnityAction<SceneBase> action)
    {
        MVP.Singleton<MVP.SceneManager>.Instance.m_onSceneChanged.RemoveListener(action);
        m_sceneChangeCallbackSceneBase.Remove(action);
    }

    #endregion

    #region 서버 메소드
    /// <summary>
    /// Stores the given progress id and restarts the flow for it; the call is ignored when the
    /// player chose to skip. Example: 0 stores TUTORIAL_ACCOUNT_CREATED, sends the set-number log,
    /// and OnStartTutorial starts the forced PVE script.
    /// </summary>
    public void InitTutorialNumber(int tutorialID)
    {
        if(m_isSkipTutorial)
        {
            return;
        }

        Clear();
        m_tutorialID = (TutorialStageId)tutorialID;

        if (m_tutorialID == TutorialStageId.TUTORIAL_ACCOUNT_CREATED)
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.SET_TUTORIAL_NUMBER);

        OnStartTutorial();
    }

    /// <summary>
    /// Other popups may show when the tutorial is skipped, or while touch is not locked by the
    /// tutorial.
    /// </summary>
    public bool IsCanShowOtherPopup()
    {
        if (m_isSkipTutorial)
            return true;

        if (IsLockTouch())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Continuation for the pending SendTutorialNumber. Only one is kept, so a second send before
    /// the reply replaces the first.
    /// </summary>
    public UnityAction m_receivedServerAction;
    /// <summary>
    /// Sends the new progress id and parks the action until OnPacketReceived. The local id does not
    /// change until then.
    /// </summary>
    public void SendTutorialNumber(TutorialStageId stageID, UnityAction action)
    {
        m_receivedServerAction = action;
        MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialNumber(stageID);
    }

    /// <summary>
    /// Stores the id from the reply, then runs the parked continuation, which in the scripts
    /// advances to the next step.
    /// </summary>
    public void OnPacketReceived(TutorialStageId tutorialStageID)
    {
        m_tutorialID = tutorialStageID;
        m_receivedServerAction();
    }

    #endregion

    #region 게임 내 튜토리얼 알고리즘

    /// <summary>
    /// Index into the chapter map's stage points for the new-stage speech. It is the smaller of a
    /// per-id value and the highest Floopy stage number the player has records for, minus one.
    /// Example: TUTORIAL_CLEAR_STAGE_START_3 gives 3, and with records up to stage 2 the second
    /// part is 1, so the result is 1. START_4 also maps to 3.
    /// </summary>
    int GetTutorialStage(TutorialStageId tutorialStageID)
    {
        int value = -1;
        //튜토리얼 올때 초기화해줄 값
        switch (tutorialStageID)
        {
            case TutorialStageId.TUTORIAL_CLEAR_STAGE_CLEAR_1: value = 1; break;
            case TutorialStageId.TUTORIAL_CLEAR_STAGE_START_2: value = 2; break;
            case TutorialStageId.TUTORIAL_CLEAR_STAGE_START_3: value = 3; break;
            case TutorialStageId.TUTORIAL_CLEAR_STAGE_START_4: value = 3; break;
            default: value = -1; break;
        }

        // 튜토리얼 되었는지에 대한 값 (스테이지에 결과값 ) Mathf.min으로 선택함.
        int stage = MVP.Singleton<MVP.ModelManager>.Instance.StageProceedRecords.Select(pair => pair.Key).Where(stage_id => MVP.Singleton<MVP.ModelManager>.Instance.GetMapset((int)stage_id) == GalvaTor.Map_Mapset.Floopy).Select(stage_id => MVP.Singleton<MVP.ModelManager>.Instance.GetStageNumber((int)stage_id)).Max() - 1;

        return Mathf.Min(value, stage);
    }
    /// <summary>
    /// True for ids 3 to 6, the stage-PVE range, where the new-stage speech bubble is shown.
    /// </summary>
    bool IsShowNewStageTutlrialSpeech(TutorialStageId tutorialStageID)
    {
        switch (tutorialStageID)
        {
            case TutorialStageId.TUTORIAL_CLEAR_STAGE_CLEAR_1:
            case TutorialStageId.TUTORIAL_CLEAR_STAGE_START_2:
            case TutorialStageId.TUTORIAL_CLEAR_STAGE_START_3:
            case TutorialStageId.TUTORIAL_CLEAR_STAGE_START_4:
                return true;

            default:
                return false;
        }
    }
    /// <summary>
    /// Points a speech bubble at the lobby's story mode button and at the next stage on the chapter
    /// map, and keeps it in step with layout changes through four layout callbacks. Outside ids 3
    /// to 6 it just closes the speech.
    /// </summary>
    void ShowNewStageTalkSpeech()
    {
        if (!IsShowNewStageTutlrialSpeech(m_tutorialID))
        {
            m_tutorialTalkSpeech.Close();
            return;
        }

        if (UIManager.Instance.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND) != null)
        {
            m_tutorialTalkSpeech.ShowInsideTarget(I18N.Get("TUTORIAL:NEW_STAGE"), 
                UIManager.Instance.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND).storyModeButton.transform,
                new Vector2(10, 0));
        }

        // On chapter map deploy, this shows the speech at the stage point picked by
        // GetTutorialStage, offset (0, -70), for the Floopy map set only. The handler removes
        // itself once progress leaves 3 to 6.
        UnityAction<MonoBehaviour> callback1 = null;
        callback1 = (layout) =>
        {
            if (layout is StoryChapterMapPresenter)
            {

                if (!IsShowNewStageTutlrialSpeech(m_tutorialID))
                {
                    RemoveSceneDeployCallbackActions(callback1);
                }
                else
                {
                    if (UIManager.Instance.GetFloatingPresenter<StoryChapterMapPresenter>(UIManager.UILayer.GROUND).mapset == GalvaTor.Map_Mapset.Floopy)
                    {
                        m_tutorialTalkSpeech.ShowInsideTarget(I18N.Get("TUTORIAL:NEW_STAGE"), 
                            UIManager.Instance.GetFloatingPresenter<StoryChapterMapPresenter>(UIManager.UILayer.GROUND).stagePointsTransform[GetTutorialStage(m_tutorialID)].transform,
                            new Vector2(0, -70));
                    }
                }
            }
        };
        AddSceneDeployCallbackActions(callback1);

        // On chapter map undeploy, this closes the speech.
        UnityAction<MonoBehaviour> callback2 = null;
        callback2 = (layout) =>
        {
            if (layout is StoryChapterMapPresenter)
            {
                m_tutorialTalkSpeech.Close();
                if (!IsShowNewStageTutlrialSpeech(m_tutorialID))
                {
                    RemoveSceneUnDeployCallbackActions(callback2);
                }
            }
        };
        AddSceneUnDeployCallbackActions(callback2);

        // On lobby deploy, this shows the speech at the story mode button again, with the same
        // (10, 0) offset as above.
        UnityAction<MonoBehaviour> callback3 = null;
        callback3 = (layout) =>
        {
            if (layout is LobbyPresenter)
            {
                if (!IsShowNewStageTutlrialSpeech(m_tutorialID))
                {
                    RemoveSceneDeployCallbackActions(callback1);
                }
                else
                {
                    m_tutorialTalkSpeech.ShowInsideTarget(I18N.Get("TUTORIAL:NEW_STAGE"), 
                        UIManager.Instance.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND).storyModeButton.transform,
                        new Vector2(10, 0));
                }
            }
        };
        AddSceneDeployCallbackActions(callback3);

        // On lobby undeploy, this closes the speech.
        UnityAction<MonoBehaviour> callback4 = null;
        callback4 = (layout) =>
        {
            if (layout is LobbyPresenter)
            {
                m_tutorialTalkSpeech.Close();
                if (!IsShowNewStageTutlrialSpeech(m_tutorialID))
                {
                    RemoveSceneUnDeployCallbackActions(callback1);
                }
            }
        };
        AddSceneUnDeployCallbackActions(callback4);
    }

    #region 강제 정규전 튜토리얼 실행 코드
    /// <summary>
    /// Advances the shared index and runs that step, or ends the forced PVE tutorial once past the
    /// last step. Steps call this from their completion callbacks, so the script moves only as fast
    /// as its waits resolve. Example: with 10 steps, the call that raises the index to 10 runs
    /// OnFinishForcePVETutorial.
    /// </summary>
    private void PlayForcePVETutorialScript()
    {
        m_currentTutorialIndex++;
        if (m_currentTutorialIndex < m_tutorialScripts.Count)
        {
            m_tutorialScripts[m_currentTutorialIndex]();
        }
        else
        {
            OnFinishForcePVETutorial();
        }
    }
    #endregion

    #region 강제 정규전 튜토리얼 변수 설정
    /// <summary>
    /// Builds the forced first-stage script. It covers the intro talk, a guided click on the story
    /// mode button, the first stage point on the chapter map, the shop purchase when still owed,
    /// and the start button. After that come the in-game popups of stage one, the result screen and
    /// the server update to TUTORIAL_CLEAR_STAGE_CLEAR_1. The last step advances past the end,
    /// which calls OnFinishForcePVETutorial and picks the next mode from the new id.
    /// </summary>
    private void LoadForcePVETutorialScript()
    {
        m_currentTutorialIndex = -1;
        m_tutorialScripts.Clear();
        m_tutorialScripts.Add(() =>
        {
            // Locks the UI for the guided part and waits two seconds before the first talk.
            LockTouch();
            StartCoroutine(WaitForSceonds(2, () =>
            {
                PlayForcePVETutorialScript();
            }));
        });
        m_tutorialScripts.Add(() =>
        {
            SetBackground(true);
            ShowTalk("Talk_PVETutorial_0000", delegate
            {
                PlayForcePVETutorialScript();
            });
        });
        m_tutorialScripts.Add(() =>
        {
            m_tutorialTalkBubble.Show("Tutorial_pve", 0, new Vector3(165, -110, 0), MDirection.Direction.RightDown);

            StartCoroutine(TutorialButton(MVP.MonoSingleton<Galnetix.UIManager>.Instance.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND).storyModeButton, delegate
            {
                PlayForcePVETutorialScript();
            }));
        });
        m_tutorialScripts.Add(() =>
        {
            SetBackground(false);
            m_tutorialTalkBubble.Close();

            // Waits for the chapter map layout to be deployed. The handler removes itself, so a
            // later deploy cannot advance the script twice.
            UnityAction<MonoBehaviour> callback = null;
            callback = (layout) =>
            {
                if (layout is StoryChapterMapPresenter)
                {
                    RemoveSceneDeployCallbackActions(callback);

                    PlayForcePVETutorialScript();
                }
            };

            AddSceneDeployCallbackActions(callback);
        });
        // Logs the chapter map and waits two seconds before the stage point is guided.
        m_tutorialScripts.Add(() =>
        {
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.SHOW_CURRENT_CHAPTER_MAP);
            StartCoroutine(WaitForSceonds(2, () =>
            {
                PlayForcePVETutorialScript();
            }));
        });
        m_tutorialScripts.Add(() =>
        {
            SetBackground(true);

            m_tutorialTalkBubble.Show("Tutorial_pve", 0, new Vector3(-205, 144, 0), MDirection.Direction.LeftDown);

            // Arms two advances: one when the chapter starter layout deploys, and one when the
            // guided click on stage point 0 finishes. The next step does not advance on its own,
            // so whichever of the two fires second runs the step after it.
            UnityAction<MonoBehaviour> callback = null;
            callback = (layout) =>
            {
                if (layout is StoryChapterStarterPresenter)
                {
                    RemoveSceneDeployCallbackActions(callback);

                    PlayForcePVETutorialScript();
                }
            };

            AddSceneDeployCallbackActions(callback);

            StartCoroutine(TutorialGameObject(UIManager.Instance.GetFloatingPresenter<StoryChapterMapPresenter>(UIManager.UILayer.GROUND).stagePointsTransform[0].gameObject, delegate
            {
                PlayForcePVETutorialScript();
            }));
        });
        // Only tidies up. The advance comes from the second of the two handlers armed by the step
        // before.
        m_tutorialScripts.Add(() =>
        {
            m_tutorialTalkBubble.Close();
            SetBackground(false);
        });
        m_tutorialScripts.Add(() =>
        {
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.SHOW_CHAPTER_STARTER);
            StartCoroutine(WaitForSceonds(1, () =>
            {
                PlayForcePVETutorialScript();
            }));
        });

        // Shop steps are added only while progress is below TUTORIAL_AFTER_ITEMSHOP (2), that is
        // for NONE, 0 and 1, so a player who already bought the item does not see them.
        if (m_tutorialID < TutorialStageId.TUTORIAL_AFTER_ITEMSHOP)
        {
            m_tutorialScripts.Add(() =>
            {
                SetBackground(true);
                m_tutorialTalkBubble.Show("Tutorial_pve", 1, new Vector3(0, -210, 0), MDirection.Direction.RightUp);

                StartCoroutine(TutorialButton(MVP.MonoSingleton<Galnetix.UIManager>.Instance.GetFloatingPresenter<StoryChapterStarterPresenter>(UIManager.UILayer.GROUND).adventrureShopPresenter.itemButtons[0], delegate
                {
                    PlayPVETutorialScript();
                }));
            });
            m_tutorialScripts.Add(() =>
            {
                m_tutorialTalkBubble.Show("Tutorial_pve", 2, new Vector3(366, -92, 0), MDirection.Direction.RightDown);

                // The purchase click sends the progress update, and the script advances when the
                // server's reply comes back through OnPacketReceived.
                StartCoroutine(TutorialButton(MVP.MonoSingleton<Galnetix.UIManager>.Instance.GetFloatingPresenter<StoryChapterStarterPresenter>(UIManager.UILayer.GROUND).adventrureShopPresenter.purchaseButton, () => { }, () =>
                {
                    SendTutorialNumber(TutorialStageId.TUTORIAL_AFTER_ITEMSHOP, () =>
                    {
                        PlayForcePVETutorialScript();
                    });
                }));
            });
            // Plays a sound effect and logs the purchase, then advances at once.
            m_tutorialScripts.Add(() =>
            {
                SoundManager.Instance.PlaySound("ef_003");
                MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.PURCHASE_ITEMSHOP_ITEM);
                PlayForcePVETutorialScript();
            });
        }

        // Guides the stage start button with its own bubble line.
        m_tutorialScripts.Add(() =>
        {
            SetBackground(true);
            m_tutorialTalkBubble.Show("Tutorial_pve", 3, new Vector3(288, -200, 0), MDirection.Direction.RightDown);

            StartCoroutine(TutorialButton(MVP.MonoSingleton<Galnetix.UIManager>.Instance.GetFloatingPresenter<StoryChapterStarterPresenter>(UIManager.UILayer.GROUND).startButton, delegate
            {
                PlayForcePVETutorialScript();
            }));
        });
        // Unlocks touch for the stage itself and waits for the play scene to become current. The
        // handler removes itself after advancing.
        m_tutorialScripts.Add(() =>
        {
            UnLockTouch();
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.CLICK_STAGE_START);
            SetBackground(false);
            m_tutorialTalkBubble.Close();

            UnityAction<SceneBase> callback = null;
            callback = (scene) =>
            {
                if (scene is Galnetix.PlayScene)
                {
                    PlayForcePVETutorialScript();
                    RemoveSceneChangedActions(callback);
                }
            };

            AddSceneChangedActions(callback);
        });
        m_tutorialScripts.Add(() =>
        {
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.ENTER_FIRST_STAGE);
            // Waits for the game manager to enter its Init state.
            OnAddGameStateDelegate(MGameManager.GameState.Init, () =>
            {
                PlayForcePVETutorialScript();
            });
        });
        m_tutorialScripts.Add(() =>
        {
            // Hides the pause button for the tutorial stage without moving it.
            SetController(GameUIManager.Instance.m_Controller.m_PauseButton, false, false);
            PlayForcePVETutorialScript();
        });
        m_tutorialScripts.Add(() =>
        {
            // Waits for the first Bubble item to drop; the next step then waits one second before
            // the game is paused for the item popup.
            OnAddItemDropDelegate(MItem.Item.Bubble, () =>
            {
                PlayForcePVETutorialScript();
            });
        });
        m_tutorialScripts.Add(() =>
        {
            StartCoroutine(WaitForSceonds(1, () =>
            {
                PlayForcePVETutorialScript();
            }));
        });
        // Pauses the game, shows the popup for the three point items, and waits for a tap anywhere
        // on screen.
        m_tutorialScripts.Add(() =>
        {
            MGameManager.Instance.GamePause();
            SetBackground(true);
            Instance.m_tutorialPopup.Show(I18N.Get("TUTORIAL:3POINT_ITEM_TITLE"), 1, MItem.Item.Bubble, MItem.Item.RedShoes, MItem.Item.PowerPotion);

            m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.FullScreen, () =>
            {
                PlayForcePVETutorialScript();
            });
        });
        m_tutorialScripts.Add(() =>
        {
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.CLOSE_3POINT_ITEM_POPUP);
            SetBackground(false);
            Instance.m_tutorialPopup.Close();
            MGameManager.Instance.GameResume();
            PlayForcePVETutorialScript();
        });
        // Keeps the player alive during the stage: each time the owner's state becomes Dead it is
        // revived and the watch is armed again. The captured index ends the chain once the script
        // has moved past this step, and the script itself advances when the game result is ready.
        m_tutorialScripts.Add(() =>
        {
            int index = m_currentTutorialIndex;
            UnityAction reviverAction = null;
            reviverAction = () =>
            {
                if (index != m_currentTutorialIndex)
                    return;

                MGameManager.Instance.m_owner.Revival();
                StartCoroutine(OnTutorialUnitChangeState(MGameManager.Instance.m_owner, MUnit.State.Dead, reviverAction));
            };

            StartCoroutine(OnTutorialUnitChangeState(MGameManager.Instance.m_owner, MUnit.State.Dead, reviverAction));
            StartCoroutine(OnTutorialEndPVE(() =>
            {
                PlayForcePVETutorialScript();
            }));
        });
        // Locks touch again and waits for the story result screen to be deployed and to finish its
        // init before advancing.
        m_tutorialScripts.Add(() =>
        {
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.FIRST_STAGE_END);
            LockTouch();

            UnityAction<MonoBehaviour> callback2 = null;
            callback2 = (layout) =>
            {
                if (layout is Galnetix.StoryResultPresenter)
                {
                    UnityAction tempAction = null;
                    tempAction = () =>
                    {
                        PlayForcePVETutorialScript();
                        (layout as Galnetix.StoryResultPresenter).m_initfinishEvent -= tempAction;
                    };
                    (layout as Galnetix.StoryResultPresenter).m_initfinishEvent += tempAction;
                    RemoveSceneDeployCallbackActions(callback2);
                }
            };

            AddSceneDeployCallbackActions(callback2);
        });
        // Moves progress to TUTORIAL_CLEAR_STAGE_CLEAR_1 (3) and continues on the server's reply.
        m_tutorialScripts.Add(() =>
        {
            SendTutorialNumber(TutorialStageId.TUTORIAL_CLEAR_STAGE_CLEAR_1, () =>
            {
                PlayForcePVETutorialScript();
            });
        });
        // Last step: unlocks touch and advances past the end, so OnFinishForcePVETutorial starts
        // the stage PVE mode for id 3.
        m_tutorialScripts.Add(() =>
        {
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.FIRST_STAGE_RESULT);
            UnLockTouch();
            PlayForcePVETutorialScript();
        });
    }
    #endregion

    #region 1-1, 1-2, 1-3, 1-4 튜토리얼 실행 코드
    /// <summary>
    /// Same stepping as PlayForcePVETutorialScript over the shared list, ending with
    /// OnFinishPVETutorial, which restarts the flow for the current id.
    /// </summary>
    private void PlayPVETutorialScript()
    {
        m_currentTutorialIndex++;
        if (m_currentTutorialIndex < m_tutorialScripts.Count)
        {
            m_tutorialScripts[m_currentTutorialIndex]();
        }
        else
        {
            OnFinishPVETutorial();
        }
    }
    #endregion

    #region 1-1, 1-2, 1-3, 1-4 튜토리얼 변수 설정
    /// <summary>
    /// Builds the opening shared by stages 1-1 to 1-4: wait for the play scene, then for the game's
    /// Start state, then decide. Stage-specific steps are appended only for story chapter 0. Any
    /// other game leaves the tutorial waiting for the result screen through OnNotStartPVETutorial.
    /// </summary>
    private void LoadPVETutorialScript()
    {
        m_currentTutorialIndex = -1;
        m_tutorialScripts.Clear();
        m_tutorialScripts.Add(() =>
        {
            UnityAction<SceneBase> callback = null;
            callback = (scene) =>
            {
                if (scene is Galnetix.PlayScene)
                {
                    PlayPVETutorialScript();
                    RemoveSceneChangedActions(callback);
                }
            };

            AddSceneChangedActions(callback);
        });
        m_tutorialScripts.Add(() =>
        {
            OnAddGameStateDelegate(MGameManager.GameState.Start, () =>
            {
                PlayPVETutorialScript();
            });
        });
        m_tutorialScripts.Add(() =>
            {
                // Appends to the running list before advancing, so the index continues into the
                // new steps. Example: this is step 2, so the first appended step runs as step 3.
                if (MGameManager.Instance.m_mode == Map_Mode.Story && MGameManager.Instance.m_chapter == 0)
                {
                    LoadAddPVETutorialScript(MGameManager.Instance.m_mapNumber);
                    PlayPVETutorialScript();
                }
                else
                {
                    OnNotStartPVETutorial();
                }
                
            });
        }

    #region 1-1 튜토리얼 스크립트
    /// <summary>
    /// Appends the steps for one story stage, chosen when both the progress id and the map number
    /// match: id 3 on map 2, id 4 on map 3, id 5 on map 4 and id 6 on map 4. Any other pair adds a
    /// single step that waits for the result screen instead.
    /// </summary>
    void LoadAddPVETutorialScript(int mapNumber)
    {
        if (m_tutorialID == TutorialStageId.TUTORIAL_CLEAR_STAGE_CLEAR_1 && mapNumber == 2)//튜토1
        {
            m_tutorialScripts.Add(() =>
            {
                // Logs the stage, then arms a one-shot Fail handler that calls
                // OnFinishPVETutorial. A failed attempt therefore starts this id's script over
                // from its wait for the play scene.
                MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.SHOW_CURRENT_CHAPTER_STAGE);

                OnAddGameStateDelegate(MGameManager.GameState.Fail, () =>
                {
                    OnFinishPVETutorial();
                });

                PlayPVETutorialScript();
            });
            m_tutorialScripts.Add(() =>
            {
                // Waits for the first Tuttle item drop; the following steps wait one second and
                // then pause the game with the item popup.
                OnAddItemDropDelegate(MItem.Item.Tuttle, () =>
                {
                    PlayPVETutorialScript();
                });
            });
            m_tutorialScripts.Add(() =>
            {
                StartCoroutine(WaitForSceonds(1, () =>
                {
                    PlayPVETutorialScript();
                }));
            });
            m_tutorialScripts.Add(() =>
            {
                MGameManager.Instance.GamePause();
                SetBackground(true);
                Instance.m_tutorialPopup.Show(I18N.Get("TUTORIAL:VIRCLE_ITEM_TITLE"), 0, MItem.Item.Tuttle, MItem.Item.OWL);

                // Waits one unscaled second before the next step arms the full-screen tap. Real
                // time is used because GamePause was just called.
                StartCoroutine(WaitForRealSeconds(1, () =>
                {
                    PlayPVETutorialScript();
                }));
            });
            m_tutorialScripts.Add(() =>
            {
                m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.FullScreen, () =>
                {
                    PlayPVETutorialScript();
                });
            });
            // Closes the popup, resumes the game and moves progress to
            // TUTORIAL_CLEAR_STAGE_START_2 (4). The server's reply advances past this last step
            // and ends the script.
            m_tutorialScripts.Add(() =>
            {

                SetBackground(false);
                Instance.m_tutorialPopup.Close();
                MGameManager.Instance.GameResume();

                SendTutorialNumber(TutorialStageId.TUTORIAL_CLEAR_STAGE_START_2, () =>
                {
                    PlayPVETutorialScript();
                });
            });
        }
        else if (m_tutorialID == TutorialStageId.TUTORIAL_CLEAR_STAGE_START_2 && mapNumber == 3)//튜토2
        {
            // Stage 1-2 branch: two item popups in turn, first the debuff pair and then the buff
            // pair, each shown one second after its item first drops.
            m_tutorialScripts.Add(() =>
            {
                MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.SHOW_BLUE_BUBBLE_POPUP);
                
                OnAddGameStateDelegate(MGameManager.GameState.Fail, () =>
                {
                    OnFinishPVETutorial();
                });
                PlayPVETutorialScript();
            });
            m_tutorialScripts.Add(() =>
            {
                OnAddItemDropDelegate(MItem.Item.BlueDevil, () =>
                {
                    PlayPVETutorialScript();
                });
            });
            m_tutorialScripts.Add(() =>
            {
                StartCoroutine(WaitForSceonds(1, () =>
                {
                    PlayPVETutorialScript();
                }));
            });
            m_tutorialScripts.Add(() =>
            {
                MGameManager.Instance.GamePause();
                SetBackground(true);
                Instance.m_tutorialPopup.Show(I18N.Get("TUTORIAL:DEBUFF_ITEM_TITLE"), 0, MItem.Item.BlueDevil, MItem.Item.BlueDevilPotion);

                StartCoroutine(WaitForRealSeconds(1, () =>
                {
                    PlayPVETutorialScript();
                }));
            });
            m_tutorialScripts.Add(() =>
            {
                m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.FullScreen, () =>
                {
                    PlayPVETutorialScript();
                });
            });
            m_tutorialScripts.Add(() =>
            {
                SetBackground(false);
                Instance.m_tutorialPopup.Close();
                MGameManager.Instance.GameResume();
                PlayPVETutorialScript();
            });
            m_tutorialScripts.Add(() =>
            {
                OnAddItemDropDelegate(MItem.Item.SuperMan, () =>
                {
                    PlayPVETutorialScript();
                });
            });
            m_tutorialScripts.Add(() =>
            {
                StartCoroutine(WaitForSceonds(1, () =>
                {
                    PlayPVETutorialScript();
                }));
            });
            m_tutorialScripts.Add(() =>
            {
                MGameManager.Instance.GamePause();
                SetBackground(true);
                Instance.m_tutorialPopup.Show(I18N.Get("TUTORIAL:BUFF_ITEM_TITLE"), 0, MItem.Item.SuperMan, MItem.Item.UltraBubble);

                StartCoroutine(WaitForRealSeconds(1, () =>
                {
                    PlayPVETutorialScript();
                }));
            });
            m_tutorialScripts.Add(() =>
            {
                m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.FullScreen, () =>
                {
                    PlayPVETutorialScript();
                });
            });
            // Moves progress to 5, and on the reply advances past the end of the list.
            m_tutorialScripts.Add(() =>
            {
                SetBackground(false);
                Instance.m_tutorialPopup.Close();
                MGameManager.Instance.GameResume();

                SendTutorialNumber(TutorialStageId.TUTORIAL_CLEAR_STAGE_START_3, () =>
                {
                    PlayPVETutorialScript();
                });
            });
        }
        else if (m_tutorialID == TutorialStageId.TUTORIAL_CLEAR_STAGE_START_3 && mapNumber == 4)//튜토3
        {
            // Stage 1-3 branch: one popup for LegIron and progress moved to 6, then the win, the
            // result screen and the return to the lobby.
            m_tutorialScripts.Add(() =>
            {
                MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.SHOW_LEG_IRON_POPUP);

                OnAddGameStateDelegate(MGameManager.GameState.Fail, () =>
                {
                    OnFinishPVETutorial();
                });
                PlayPVETutorialScript();
            });
            m_tutorialScripts.Add(() =>
            {
                OnAddItemDropDelegate(MItem.Item.LegIron, () =>
                {
                    PlayPVETutorialScript();
                });
            });
            m_tutorialScripts.Add(() =>
            {
                StartCoroutine(WaitForSceonds(1, () =>
                {
                    PlayPVETutorialScript();
                }));
            });
            m_tutorialScripts.Add(() =>
            {

                MGameManager.Instance.GamePause();
                SetBackground(true);
                Instance.m_tutorialPopup.Show(I18N.Get("TUTORIAL:MONSTER_DEBUFF_ITEM_TITLE"), 0, MItem.Item.LegIron);

                StartCoroutine(WaitForRealSeconds(1, () =>
                {
                    PlayPVETutorialScript();
                }));
            });
            m_tutorialScripts.Add(() =>
            {
                m_touchSkip.ShowTouchSkip(TutorialTouchSkip.TouchType.FullScreen, () =>
                {
                    PlayPVETutorialScript();
                });
            });

            m_tutorialScripts.Add(() =>
            {
                SetBackground(false);
                Instance.m_tutorialPopup.Close();
                MGameManager.Instance.GameResume();


                SendTutorialNumber(TutorialStageId.TUTORIAL_CLEAR_STAGE_START_4, () =>
                {
                    PlayPVETutorialScript();
                });
            });
            // Waits for the player's unit to reach the Win state.
            m_tutorialScripts.Add(() =>
            {
                StartCoroutine(OnTutorialUnitChangeState(MGameManager.Instance.m_owner, MUnit.State.Win, () =>
                {
                    PlayPVETutorialScript();
                }));
            });
            // Locks touch and moves progress to TUTORIAL_CLEAR_STAGE_CLEAR_4 (7), which makes
            // match mode available on the next lobby deploy.
            m_tutorialScripts.Add(() =>
            {
                LockTouch();
                SendTutorialNumber(TutorialStageId.TUTORIAL_CLEAR_STAGE_CLEAR_4, () =>
                {
                    PlayPVETutorialScript();
                });
            });
            // Advances once the result screen has finished its init, in whichever of three states
            // it is found: already initialized, deployed but still initializing, or not deployed
            // yet.
            m_tutorialScripts.Add(() =>
            {
                Galnetix.StoryResultPresenter resultPresenter = UIManager.Instance.GetFloatingPresenter<Galnetix.StoryResultPresenter>(UIManager.UILayer.GROUND);
                if (resultPresenter != null)
                {
                    if (resultPresenter.m_isInitFinished)
                    {
                        PlayPVETutorialScript();
                    }
                    else
                    {
                        UnityAction tempAction = null;
                        tempAction = () =>
                        {
                            PlayPVETutorialScript();
                            resultPresenter.m_initfinishEvent -= tempAction;
                        };
                        resultPresenter.m_initfinishEvent += tempAction;
                    }
                }
                else
                {
                    UnityAction<MonoBehaviour> callback2 = null;
                    callback2 = (layout) =>
                    {
                        if (layout is Galnetix.StoryResultPresenter)
                        {
                            UnityAction tempAction = null;
                            tempAction = () =>
                            {
                                PlayPVETutorialScript();
                                (layout as Galnetix.StoryResultPresenter).m_initfinishEvent -= tempAction;
                            };
                            (layout as Galnetix.StoryResultPresenter).m_initfinishEvent += tempAction;
                            RemoveSceneDeployCallbackActions(callback2);
                        }
                    };

                    AddSceneDeployCallbackActions(callback2);
                }
            });
            m_tutorialScripts.Add(() =>
            {
                // Waits one and a half seconds before the next button is guided.
                StartCoroutine(WaitForSceonds(1.5f, () =>
                {
                    PlayPVETutorialScript();
                }));
            });
            // Guides the result screen's next button. The override runs the next step first, which
            // arms the lobby-scene handler, and only then starts the move to the main menu, so the
            // handler is registered before the scene can change.
            m_tutorialScripts.Add(() =>
            {
                SetBackground(true);

                StartCoroutine(TutorialButton(UIManager.Instance.GetFloatingPresenter<Galnetix.StoryResultPresenter>(UIManager.UILayer.GROUND).m_button_next, () => { }, () =>
                {
                    PlayPVETutorialScript();
                    UniRx.MainThreadDispatcher.StartCoroutine(MVP.Singleton<SceneTransitionManager>.Instance.TransitToMainMenuCoroutine());
                }));
            });
            // Last step: advances past the end once the lobby scene is current, so
            // OnFinishPVETutorial starts the PVP mode for id 7.
            m_tutorialScripts.Add(() =>
            {
                SetBackground(false);

                UnityAction<SceneBase> callback = null;
                callback = (scene) =>
                {
                    if (scene is Galnetix.LobbyScene)
                    {
                        PlayPVETutorialScript();
                        RemoveSceneChangedActions(callback);
                    }
                };

                AddSceneChangedActions(callback);
            });
        }
        else if (m_tutorialID == TutorialStageId.TUTORIAL_CLEAR_STAGE_START_4 && mapNumber == 4)//튜토4
        {
            // Stage 1-4 branch: no popup. It only waits for the win and then follows the same
            // result-screen and lobby steps as the 1-3 branch.
            m_tutorialScripts.Add(() =>
            {
                MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.SHOW_LEG_IRON_POPUP);

                OnAddGameStateDelegate(MGameManager.GameState.Fail, () =>
                {
                    OnFinishPVETutorial();
                });
                PlayPVETutorialScript();
            });
            m_tutorialScripts.Add(() =>
            {
                StartCoroutine(OnTutorialUnitChangeState(MGameManager.Instance.m_owner, MUnit.State.Win, () =>
                {
                    PlayPVETutorialScript();
                }));
            });
            m_tutorialScripts.Add(() =>
            {
                LockTouch();
                SendTutorialNumber(TutorialStageId.TUTORIAL_CLEAR_STAGE_CLEAR_4, () =>
                {
                    PlayPVETutorialScript();
                });
            });
            m_tutorialScripts.Add(() =>
            {
                Galnetix.StoryResultPresenter resultPresenter = UIManager.Instance.GetFloatingPresenter<Galnetix.StoryResultPresenter>(UIManager.UILayer.GROUND);
                if (resultPresenter != null)
                {
                    if (resultPresenter.m_isInitFinished)
                    {
                        PlayPVETutorialScript();
                    }
                    else
                    {
                        UnityAction tempAction = null;
                        tempAction = () =>
                        {
                            PlayPVETutorialScript();
                            resultPresenter.m_initfinishEvent -= tempAction;
                        };
                        resultPresenter.m_initfinishEvent += tempAction;
                    }
                }
                else
                {
                    UnityAction<MonoBehaviour> callback2 = null;
                    callback2 = (layout) =>
                    {
                        if (layout is Galnetix.StoryResultPresenter)
                        {
                            UnityAction tempAction = null;
                            tempAction = () =>
                            {
                                PlayPVETutorialScript();
                                (layout as Galnetix.StoryResultPresenter).m_initfinishEvent -= tempAction;
                            };
                            (layout as Galnetix.StoryResultPresenter).m_initfinishEvent += tempAction;
                            RemoveSceneDeployCallbackActions(callback2);
                        }
                    };

                    AddSceneDeployCallbackActions(callback2);
                }
            });
            m_tutorialScripts.Add(() =>
            {
                StartCoroutine(WaitForSceonds(1.5f, () =>
                {
                    PlayPVETutorialScript();
                }));
            });
            m_tutorialScripts.Add(() =>
            {
                SetBackground(true);

                StartCoroutine(TutorialButton(UIManager.Instance.GetFloatingPresenter<Galnetix.StoryResultPresenter>(UIManager.UILayer.GROUND).m_button_next, () => { }, () =>
                {
                    PlayPVETutorialScript();
                    UniRx.MainThreadDispatcher.StartCoroutine(MVP.Singleton<SceneTransitionManager>.Instance.TransitToMainMenuCoroutine());
                }));
            });
            m_tutorialScripts.Add(() =>
            {
                SetBackground(false);

                UnityAction<SceneBase> callback = null;
                callback = (scene) =>
                {
                    if (scene is Galnetix.LobbyScene)
                    {
                        PlayPVETutorialScript();
                        RemoveSceneChangedActions(callback);
                    }
                };

                AddSceneChangedActions(callback);
            });
        }
        else
        {
            // Fallback when the id and the map do not match: wait for the result screen and
            // restart from there.
            m_tutorialScripts.Add(() =>
            {
                OnNotStartPVETutorial();
            });
        }
    }

    #endregion

    #endregion
    #endregion

    #region 1-4 클리어
    #region 1-4 클리어 튜토리얼 실행 코드
    /// <summary>
    /// Same stepping over the shared list, ending with OnFinishForcePVPTutorial.
    /// </summary>
    void PlayForcePVPTutorialScript()
    {
        m_currentTutorialIndex++;
        if (m_currentTutorialIndex < m_tutorialScripts.Count)
        {
            m_tutorialScripts[m_currentTutorialIndex]();
        }
        else
        {
             OnFinishForcePVPTutorial();
        }
    }
    #endregion

    #region 1-4 클리어 튜토리얼 변수 설정
    /// <summary>
    /// Builds the first PVP walkthrough. Guided clicks take the player to the ladder setting
    /// screen, pick the two-player free-for-all ladder mode and press start. A waiting room is then
    /// filled with match data written straight into the model, a countdown runs and the game scene
    /// is loaded. Progress moves to TUTORIAL_BEFORE_PVP (8) on the ready click.
    /// </summary>
    void LoadForcePVPTutorialScript()
    {
        m_currentTutorialIndex = -1;
        m_tutorialScripts.Clear();

        m_tutorialScripts.Add(() =>
        {
            // Locks touch, then waits two seconds before the talk.
            LockTouch();
            StartCoroutine(WaitForSceonds(2, () =>
            {
                PlayForcePVETutorialScript();
            }));
        });

        m_tutorialScripts.Add(() =>
        {
            SetBackground(true);
            ShowTalk("Talk_PVPTutorial_UI_0000", delegate
            {
                PlayForcePVPTutorialScript();
            });
        });
        m_tutorialScripts.Add(() =>
        {
            m_tutorialTalkBubble.Show("Tutorial_pvp", 8, new Vector3(351, -71, 0), MDirection.Direction.RightDown);
            StartCoroutine(TutorialButton(MVP.MonoSingleton<Galnetix.UIManager>.Instance.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND).matchModeButton, delegate
            {
                PlayForcePVPTutorialScript();
            }));
        });
        m_tutorialScripts.Add(() =>
        {
            // Hides the widgets, then waits until the ladder setting presenter is up and reports
            // its modes as available.
            CancelAllObject();
            StartCoroutine(OnTutorialInPVPRoom(delegate
            {
                PlayForcePVPTutorialScript();
            }));
        });
        // Advances now if the setting screen has finished loading; otherwise hands the screen the
        // Play method as its load-finished callback.
        m_tutorialScripts.Add(() =>
        {
            if (MonoSingleton<UIManager>.Instance.GetFloatingPresenter<PresenterLadderMatchSetting>(UIManager.UILayer.GROUND).IsTutorial_FinishLoad())
            {
                PlayForcePVPTutorialScript();
            }
            else
            {
                MonoSingleton<UIManager>.Instance.GetFloatingPresenter<PresenterLadderMatchSetting>(UIManager.UILayer.GROUND).m_OnTutorial_FinishLoad = PlayForcePVPTutorialScript;
            }
        });
        m_tutorialScripts.Add(() =>
        {
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.STORY_4_CLEAR_SCENE_PVP_ITEM);
            // Finds the first mode that is a two-player free-for-all ladder match. The scroll list
            // is addressed one past the mode's position in match_modes, so a hit at i = 2 requests
            // item 3. With no hit, an error is logged and -1 is passed on.
            int mode_idx = -1;

            for (int i = 0; i < MVP.Singleton<MVP.ModelManager>.Instance.PVPMatchSettingInformation.Value.match_modes.Count; i++)
            {
                var item = MVP.Singleton<MVP.ModelManager>.Instance.PVPMatchSettingInformation.Value.match_modes[i];

                if (item.count == 2
                    && item.is_ffa == true
                    && item.mode == ixtaro.MatchMode.MM_LADDER)
                {
                    mode_idx = i + 1;
                    break;
                }
            }

            if (mode_idx == -1)
            {
                Debug.LogError("시발 이딴 모드 없잖아!!!");
            }

            // Brings that item into the list, then waits two seconds before it is highlighted.
            MVP.MonoSingleton<Galnetix.UIManager>.Instance.GetFloatingPresenter<PresenterLadderMatchSetting>(UIManager.UILayer.GROUND).m_Custom_Scrollrect_Main_Changing_MapList.Get_Item(mode_idx, (scrollItem) =>
            {
                StartCoroutine(WaitForSceonds(2, () =>
                {
                    PlayForcePVPTutorialScript();
                }));
            });
        });
        m_tutorialScripts.Add(() =>
        {
            // Repeats the search from the step before, then guides a click on the map item it
            // finds.
            int mode_idx = -1;

            for (int i = 0; i < MVP.Singleton<MVP.ModelManager>.Instance.PVPMatchSettingInformation.Value.match_modes.Count; i++)
            {
                var item = MVP.Singleton<MVP.ModelManager>.Instance.PVPMatchSettingInformation.Value.match_modes[i];

                if (item.count == 2
                    && item.is_ffa == true
                    && item.mode == ixtaro.MatchMode.MM_LADDER)
                {
                    mode_idx = i + 1;
                    break;
                }
            }

            if (mode_idx == -1)
            {
                Debug.LogError("시발 이딴 모드 없잖아!!!");
            }

            MVP.MonoSingleton<Galnetix.UIManager>.Instance.GetFloatingPresenter<PresenterLadderMatchSetting>(UIManager.UILayer.GROUND).m_Custom_Scrollrect_Main_Changing_MapList.Get_Item(mode_idx, (scrollItem) =>
            {
                SetBackground(true);

                PresenterLadderMatchSetting_Item_Map item = scrollItem.m_GameObject.GetComponent<PresenterLadderMatchSetting_Item_Map>();

                StartCoroutine(TutorialLadderMapItem(item, delegate
                {
                    PlayForcePVPTutorialScript();
                }));
            });
        });
        m_tutorialScripts.Add(() =>
        {
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.STORY_4_CLEAR_SCENE_PVP_ITEM_MATCH_START);

            // The start button's click is replaced with local work: it writes a match-join record
            // with an estimated wait of 60, sets the PVP state to WAITING_ROOM, and advances.
            StartCoroutine(TutorialButton(MVP.MonoSingleton<Galnetix.UIManager>.Instance.GetFloatingPresenter<PresenterLadderMatchSetting>(
                UIManager.UILayer.GROUND).m_Button_BottomBar_Button_Start, () => { },() => 
                {
                    SetBackground(false);
                    if(MVP.Singleton<MVP.ModelManager>.Instance.PVPGameMatchJoin.Value == null)
                    {
                        // Creates the join record only if none is held yet.
                        MVP.Singleton<MVP.ModelManager>.Instance.PVPGameMatchJoin.Value = new ixtaro.SCJoinMatch();
                    }

                    MVP.Singleton<MVP.ModelManager>.Instance.PVPGameMatchJoin.Value.estimated = 60;

                    ixtaro.ReactivePVPGameStateController.Set(MVP.Singleton<MVP.ModelManager>.Instance.PVPGameState, Galnetix.PVPGameState.WAITING_ROOM);

                    PlayForcePVPTutorialScript();
                }));
        });

        // Fills the waiting room with local data: four slots, each with its fields marked as
        // specified and reset, then slot 0 as the player and slot 1 as a ready opponent. Setting
        // the state to WAITING_ROOM_TUTORIAL brings up the wait room, and the script advances one
        // second after that layout deploys.
        m_tutorialScripts.Add(() =>
        {
            if (MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value == null)
            {
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value = new ixtaro.ReactiveSCMatchUpdate();
            }

            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.stage_id = 5000040;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.type.Value = ixtaro.MatchType.MT_INDIVIDUAL_2;

            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots = new UniRx.ReactiveCollection<ixtaro.ReactiveMatchSlotInfo>();
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots.Add(new ixtaro.ReactiveMatchSlotInfo());
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots.Add(new ixtaro.ReactiveMatchSlotInfo());
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots.Add(new ixtaro.ReactiveMatchSlotInfo());
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots.Add(new ixtaro.ReactiveMatchSlotInfo());
            // Each of the four slots gets its Specified flags set and its values and item records
            // reset before the two used slots are filled in below.
            for (int i = 0; i < 4; i++)
            {
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].availableSpecified.Value = true;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].nicknameSpecified.Value = true;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].leaderSpecified.Value = true;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].meSpecified.Value = true;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].readySpecified.Value = true;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].ready_deadlineSpecified.Value = true;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].shoppingSpecified.Value = true;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].character_idSpecified.Value = true;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].character_enhanced_levelSpecified.Value = true;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].invitingSpecified.Value = true;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].teamSpecified.Value = true;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].staySpecified.Value = true;

                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].nickname.Value = "";
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].me.Value = false;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].leader.Value = false;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].ready.Value = false;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].ready_deadline.Value = 0;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].shopping.Value = false;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].character_id.Value = 1;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].character_enhanced_level.Value = 1;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].inviting.Value = false;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].team.Value = 0;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].stay.Value = true;


                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].hat.Value = new ixtaro.ReactiveMatchSlotInfo_ItemInfo();
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].hat.Value.item_id.Value = 0;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].hat.Value.class_id.Value = 0;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].hat.Value.skills = new UniRx.ReactiveCollection<uint>();

                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].wing.Value = new ixtaro.ReactiveMatchSlotInfo_ItemInfo();
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].wing.Value.item_id.Value = 0;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].wing.Value.class_id.Value = 0;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].wing.Value.skills = new UniRx.ReactiveCollection<uint>();

                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].bubble.Value = new ixtaro.ReactiveMatchSlotInfo_ItemInfo();
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].bubble.Value.item_id.Value = 0;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].bubble.Value.class_id.Value = 0;
                MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[i].bubble.Value.skills = new UniRx.ReactiveCollection<uint>();
            }
            // Slots 0 and 1 hold the two players; slots 2 and 3 get locked and available set to
            // true.
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].locked.Value = false;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].available.Value = false;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].locked.Value = false;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].available.Value = false;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[2].locked.Value = true;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[2].available.Value = true;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[3].locked.Value = true;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[3].available.Value = true;

            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].me.Value = true;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].me.Value = false;

            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].ready.Value = false;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].ready.Value = true;

            // Slot 0 shows the player's own nickname, and slot 1 shows a localized opponent name.
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].nickname.Value = MVP.Singleton<MVP.ModelManager>.Instance.UserStatusRecord.nick_name;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].nickname.Value = I18N.Get("TUTORIAL:PVP_ENEMY_NICKNAME");

            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].character_id.Value = 1;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].character_id.Value = 2;

            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].character_enhanced_level.Value = 1;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].character_enhanced_level.Value = 1;

            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].hat.Value.item_id.Value = 0;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].hat.Value.class_id.Value = 1;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].hat.Value.item_id.Value = 0;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].hat.Value.class_id.Value = 1;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].wing.Value.item_id.Value = 0;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].wing.Value.class_id.Value = 1;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].wing.Value.item_id.Value = 0;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].wing.Value.class_id.Value = 1;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].bubble.Value.item_id.Value = 60000;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].bubble.Value.class_id.Value = 1;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].bubble.Value.item_id.Value = 60000;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].bubble.Value.class_id.Value = 1;

            ixtaro.ReactivePVPGameStateController.Set(MVP.Singleton<MVP.ModelManager>.Instance.PVPGameState, Galnetix.PVPGameState.WAITING_ROOM_TUTORIAL);

            UnityAction<MonoBehaviour> callback = null;
            callback = (layout) =>
            {
                if (layout is PresenterLadderMatchWaitRoom)
                {
                    RemoveSceneDeployCallbackActions(callback);

                    StartCoroutine(WaitForSceonds(1, () =>
                    {
                        PlayForcePVPTutorialScript();
                    }));
                }
            };

            AddSceneDeployCallbackActions(callback);
        }); 
        
        // Sets the opponent's ready to false and then true, so the reactive value changes and
        // subscribers see it. UniRx's ReactiveProperty does not notify when a value is set to what
        // it already holds.
        m_tutorialScripts.Add(() =>
        {
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].readySpecified.Value = true;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].ready.Value = false;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].readySpecified.Value = true;
            MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[1].ready.Value = true;

            StartCoroutine(WaitForSceonds(1, () =>
            {
                PlayForcePVPTutorialScript();
            }));
        });

        m_tutorialScripts.Add(() =>
        {
            SetBackground(true);

            // The ready click marks the player ready in the same false-then-true way and moves
            // progress to TUTORIAL_BEFORE_PVP (8). The next step waits for the server's reply.
            StartCoroutine(TutorialButton(MVP.MonoSingleton<Galnetix.UIManager>.Instance.GetFloatingPresenter<PresenterLadderMatchWaitRoom>(
                UIManager.UILayer.GROUND).m_Button_BottomBar_Button_Ready, () => { }, () =>
                {
                    SetBackground(false);
                    MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].readySpecified.Value = true;
                    MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].ready.Value = false;
                    MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].readySpecified.Value = true;
                    MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[0].ready.Value = true;

                    SendTutorialNumber(TutorialStageId.TUTORIAL_BEFORE_PVP, () =>
                    {
                        PlayForcePVPTutorialScript();
                    });
                }));
        });

        // Counts the wait-room timer down through 3, 2 and 1, one second per step.
        m_tutorialScripts.Add(() =>
        {
            MVP.Singleton<MVP.ModelManager>.Instance.m_WaitRoomTime.Value = 3;
            StartCoroutine(WaitForSceonds(1, () =>
            {
                PlayForcePVPTutorialScript();
            }));
        });

        m_tutorialScripts.Add(() =>
        {
            MVP.Singleton<MVP.ModelManager>.Instance.m_WaitRoomTime.Value = 2;
            StartCoroutine(WaitForSceonds(1, () =>
            {
                PlayForcePVPTutorialScript();
            }));
        });

        m_tutorialScripts.Add(() =>
        {
            MVP.Singleton<MVP.ModelManager>.Instance.m_WaitRoomTime.Value = 1;
            StartCoroutine(WaitForSceonds(1, () =>
            {
                PlayForcePVPTutorialScript();
            }));
        });

        // Loads the game scene through the async path (isLogin true) and advances once the load
        // coroutine completes.
        m_tutorialScripts.Add(() =>
        {
            StartCoroutine(TutorialChangeScene("MGameScene", true, delegate
            {
                PlayForcePVPTutorialScript();
            }));
        });

        // If the game manager does not exist yet, waits for the play scene instead.
        m_tutorialScripts.Add(() =>
        {
            if (MGameManager.Instance != null) //튜토리얼 PVP일때 하드코딩으로 넘어옴.
            {
                PlayForcePVPTutorialScript();
            }
            else
            {
                UnityAction<SceneBase> callback = null;
                callback = (scene) =>
                {
                    if (scene is Galnetix.PlayScene)
                    {
                        PlayForcePVPTutorialScript();
                        RemoveSceneChangedActions(callback);
                    }
                };

                AddSceneChangedActions(callback);
            }
        });


        // Last step: logs the PVP start and, when the game enters Start, advances past the end,
        // which calls OnFinishForcePVPTutorial.
        m_tutorialScripts.Add(() =>
        {
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.TcpSendTutorialLog(ixtaro.CSTutorialLog.TutorialStage.FIRST_PVP_CLIENT_START);
            OnAddGameStateDelegate(MGameManager.GameState.Start, () =>
            {
                PlayForcePVPTutorialScript();
            });
        });
    }
    #endregion
    #endregion


}
