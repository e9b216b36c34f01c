/*
 * Shows a modal popup and routes its button clicks. Init stores a positive, a negative and a close
 * callback and activates the object. Each click handler runs its own callback and then closes the
 * popup. Closing raises the Close state, deactivates the object and finally runs the close
 * callback. m_onChangePopupState carries Open and Close to listeners, and the virtual
 * OnChangePopupState hook is attached to it only while the object is enabled.
 */
using UnityEngine;

public class ModalPopupDialog : MonoBehaviour
{
    public delegate void ChangePopupState(PopupState popupState);
    public event ChangePopupState m_onChangePopupState;

    OnEventDelegate m_onClickNegativeDelegate;
    OnEventDelegate m_onClickPositiveDelegate;
    OnEventDelegate m_onClickDelegate;
    bool _isShow = false;
    public bool m_isShow
    {
        get
        {
            return _isShow;
        }
    }


    void OnEnable()
    {
        m_onChangePopupState += OnChangePopupState;
    }

    void OnDisable()
    {
        m_onChangePopupState -= OnChangePopupState;
    }

    public void Init(OnEventDelegate postive, OnEventDelegate negative, OnEventDelegate closeDelegate)
    {
        Init(postive, string.Empty, negative, string.Empty, closeDelegate);
    }

    /// <summary>
    /// Replaces any callbacks from an earlier Init, so a reused dialog drops the old handlers; a
    /// null callback is skipped when its button is clicked.
    /// </summary>
    public void Init(OnEventDelegate postive, string postiveSound, OnEventDelegate negative, string negativeSound, OnEventDelegate closeDelegate)
    {
        m_onClickPositiveDelegate = postive;
        m_onClickNegativeDelegate = negative;
        m_onClickDelegate = closeDelegate;
        OpenPopupDialog();
    }

    public void OnClickNegative()
    {
        if (m_onClickNegativeDelegate != null)
            m_onClickNegativeDelegate();
        ClosePopupDialog();
    }

    public void OnClickPostive()
    {
        if (m_onClickPositiveDelegate != null)
            m_onClickPositiveDelegate();
        ClosePopupDialog();
    }
        
    void OpenPopupDialog()
    {
        // Open is raised before SetActive(true), so when the dialog starts inactive the hook
        // attached in OnEnable is not yet subscribed for it.
        if (m_onChangePopupState != null)
            m_onChangePopupState(PopupState.Open);

        gameObject.SetActive(true);
        _isShow = true;
    }

    void ClosePopupDialog()
    {
        if (m_onChangePopupState != null)
            m_onChangePopupState(PopupState.Close);

        gameObject.SetActive(false);
        _isShow = false;

        // Runs after deactivation, so the callback already sees m_isShow as false.
        if (m_onClickDelegate != null)
            m_onClickDelegate();
    }
        

    public enum PopupState
    { 
        Open,
        Close
    }

    public virtual void OnChangePopupState(PopupState popupState)
    {
        
    }

    public delegate void OnEventDelegate();
}
