/*
 * Implements a clickable on/off toggle for Unity UI. Pointer events drive animator triggers, and a
 * click flips the isOn reactive property unless switch-off is forbidden or the toggle is
 * non-interactive. Each change made through isOn or a click re-syncs the groupOfOn and groupOfOff
 * objects and an optional child named "Disabled". Raycasts pass only while interactive, and clicks
 * are published through a subject that is completed and replaced on each disable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UniRx;

public class UIToggle : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, ICanvasRaycastFilter {

    public  Animator    buttonAnimation;
    public  bool allowSwitchOff = true;
    public  UIToggleGroup group;
    public  GameObject[] groupOfOn;
    public  GameObject[] groupOfOff;
    private Transform   _disabledTransform;

    [SerializeField]
    private BoolReactiveProperty _isOn          = new BoolReactiveProperty(false);

    [SerializeField]
    private BoolReactiveProperty _isInteractive = new BoolReactiveProperty(true);

    private Subject<Unit> _onClickSubject = new Subject<Unit>();

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData) {
        if (buttonAnimation != null) {
            buttonAnimation.SetTrigger("Pressed");
        }
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData) {
        if (buttonAnimation != null) {
            buttonAnimation.SetTrigger("Highlighted");
        }
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData) {
        // With allowSwitchOff false, clicking a toggle that is already on does nothing, so it
        // cannot be clicked off; the click itself is still published below.
        if (allowSwitchOff || (!allowSwitchOff && !isOn)) {
            _tryToggle();    
        }

        _onClickSubject.OnNext(Unit.Default);
    }

    public void OnEnable() {
        UpdateGameObjects();
    }

    public void OnDisable() {
        // Completes current subscribers and starts a fresh subject, so click streams obtained
        // before a disable stop and must be fetched again from OnClickAsObservable.
        _onClickSubject.OnCompleted();
        _onClickSubject = new Subject<Unit>();
    }

    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) {
        return _isInteractive.Value;
    }

    public bool isOn {
        get { return _isOn.Value; }
        set {
            _isOn.Value = value;
            UpdateGameObjects();
        }
    }

    public bool isInteractive {
        get { return _isInteractive.Value; }
        set {
            _isInteractive.Value = value;
            if (buttonAnimation != null) {
                buttonAnimation.SetTrigger((value) ? "Normal" : "Disabled");
            }
            // Takes effect only after UpdateGameObjects has located and cached the child.
            if (_disabledTransform != null) {
                _disabledTransform.gameObject.SetActive(!value);
            }
        }
    }

    public void UpdateGameObjects() {
        if (groupOfOn != null) {
            foreach (GameObject go in groupOfOn) {
                if (go != null) {
                    go.SetActive(isOn);
                }
            }
        }
        if (groupOfOff != null) {
            foreach (GameObject go in groupOfOff) {
                if (go != null) {
                    go.SetActive(!isOn);
                }
            }
        }

        // The lookup repeats on each call until a child named Disabled is found; after that the
        // cached Transform is reused.
        _disabledTransform = _disabledTransform ?? transform.FindChild("Disabled");
        if (_disabledTransform != null) {
            _disabledTransform.gameObject.SetActive(!isInteractive);
        }
    }

    private void _tryToggle() {
        if (_isInteractive.Value) {
            _isOn.Value = !_isOn.Value;
            UpdateGameObjects();
        }
    }

    public System.IObservable<bool> OnValueChangedAsObservable() {
        // Returns the property itself, so a subscriber receives the current value immediately.
        return _isOn;
    }

    public System.IObservable<Unit> OnClickAsObservable()
    {
        return _onClickSubject;
    }
};
