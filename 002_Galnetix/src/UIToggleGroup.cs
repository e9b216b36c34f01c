/*
 * Coordinates the child UIToggles that name this object as their group, so turning one on switches
 * the others off. Awake collects them and copies allowSwitchOff onto each; OnEnable subscribes to
 * each toggle's isOn stream, tracking the focused toggle, and OnDisable disposes those
 * subscriptions. Focus and ObserveToggleChanged expose the focused toggle, or null when it is
 * switched off.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UniRx;

public class UIToggleGroup : MonoBehaviour
{
    public bool allowSwitchOff;

    private CompositeDisposable _disposable = new CompositeDisposable();
    private UIToggle[]  _associatedToggles;
    private ReactiveProperty<UIToggle>  _propToggleFocus    = new ReactiveProperty<UIToggle>();

    public void Awake()
    {
        _associateToggles();
    }

    public void OnEnable()
    {
        // A disposed CompositeDisposable disposes anything added to it later, so a fresh one is
        // needed before subscribing again.
        _disposable = new CompositeDisposable();
        _resolveEnableStates();
    }

    public void Refresh()
    {
        _associateToggles();
        _resolveEnableStates();
    }

    public IEnumerable<UIToggle> Toggles
    {
        get
        {
            return _associatedToggles;
        }
    }

    private void _associateToggles()
    {
        // Includes inactive children and matches by instance ID, so toggles whose group is another
        // UIToggleGroup are left out.
        _associatedToggles = GetComponentsInChildren<UIToggle>(true).Where(toggle => toggle.group != null && toggle.group.GetInstanceID() == GetInstanceID()).ToArray();  
        foreach (UIToggle toggle in _associatedToggles)
        {
            if (toggle == null)
                continue;

            toggle.allowSwitchOff = allowSwitchOff;
        }

        if (!allowSwitchOff && _associatedToggles.Length > 0)
        {
            // True only when no toggle is on; then the first one is switched on so a group that
            // forbids switch-off starts with a selection.
            bool offAll = _associatedToggles.Select(toggle => !toggle.isOn).Aggregate(true, (merged, seek) => merged && seek);
            if (offAll)
            {
                _associatedToggles[0].isOn = true;
            }
        }
    }

    private void _resolveEnableStates()
    {
        foreach (UIToggle toggle in _associatedToggles)
        {
            if (toggle == null)
                continue;

            _disposable.Add(
                toggle.OnValueChangedAsObservable().Where((isEnabled) => {
                    // Passes every true, but a false only from the focused toggle; the false
                    // values raised when other toggles are switched off are ignored.
                    return isEnabled || (!isEnabled && _propToggleFocus.Value == toggle);
                }).Subscribe((isEnabled) => {
                    if (!isEnabled)
                    {
                        _propToggleFocus.Value = null;    
                    }
                    else
                    {
                        // Focus moves before the broadcast, so the previously focused toggle's
                        // false no longer matches the filter and cannot clear the new focus.
                        _propToggleFocus.Value = toggle;
                        _broadcastDisableExceptSpecified(toggle);    
                    }
                })
            );
        }
    }

    public System.IObservable<UIToggle> ObserveToggleChanged()
    {
        return _propToggleFocus;
    }

    public UIToggle Focus
    {
        get
        {
            if (_propToggleFocus == null)
                return null;

            return _propToggleFocus.Value;
        }
    }

    private void _broadcastDisableExceptSpecified(UIToggle except)
    {
        foreach (UIToggle toggle in _associatedToggles)
        {
            if (toggle == null)
                continue;

            if (toggle.GetInstanceID() != except.GetInstanceID())
                toggle.isOn = false;
        }
    }

    public void OnDisable()
    {
        _disposable.Dispose();
    }
};
