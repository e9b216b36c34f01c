/*
 * Shows a modal confirmation with a message and OK and Cancel buttons, and runs the callbacks
 * passed to Show when a button is clicked. Show stores both callbacks and activates the popup.
 * Each click plays a sound, runs its callback if one was given, then hides the popup. Cancel also
 * resets the tutorial through UITutorial and unlocks touch. While the popup is active, Update
 * keeps it as the last child of its parent so it is drawn over its siblings.
 */
using UnityEngine;
using Galnetix;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class TutorialConfirmModalPopup : MonoBehaviour
{
    [TransformPath("AniRoot/TextArea/Message")]
    public TextMeshProUGUI messageTextView;
    [PlayAudioOnClick("ef_001")]
    [TransformPath("AniRoot/TwoButton/TwoOk")]
    public Button OkayButtonView;
    [TransformPath("AniRoot/TwoButton/TwoOk/Text")]
    public TextMeshProUGUI OkayButtonViewLabel;
    [PlayAudioOnClick("ef_002")]
    [TransformPath("AniRoot/TwoButton/TwoCancel")]
    public Button CancelButtonView;
    [TransformPath("AniRoot/TwoButton/TwoCancel/Text")]
    public TextMeshProUGUI CancelButtonViewLabel;

    [TransformPath(".")]
    public GameObject m_gameObject;
    [TransformPath(".")]
    public RectTransform m_rectTransform;

    /// <summary>
    /// Set by Show and replaced on each call. Either may be null, in which case the matching click
    /// only hides the popup.
    /// </summary>
    public UnityAction m_okAction;
    public UnityAction m_noAction;

    public string MessageText
    {
        get
        {
            return messageTextView.text;
        }
        set
        {
            messageTextView.text = value;
        }
    }

    public void Show(string message, UnityAction onAction, UnityAction noAction)
    {
        MessageText = message;
        m_okAction = onAction;
        m_noAction = noAction;
        m_gameObject.SetActive(true);
    }

    private void Update()
    {
        if (m_rectTransform.GetSiblingIndex() != m_rectTransform.parent.childCount - 1)
        {
            m_rectTransform.SetAsLastSibling();
        }
    }

    public void Hide()
    {
        m_gameObject.SetActive(false);
    }

    public void OnClickOK()
    {
        SoundManager.Instance.PlaySound("ef_001");
        if (m_okAction != null)
        {
            m_okAction();
        }
        Hide();
    }

    public void OnClickCancel()
    {
        SoundManager.Instance.PlaySound("ef_002");
        if (m_noAction != null)
        {
            m_noAction();
        }
        Hide();

        //  튜토리얼 스킵 처리
        UITutorial.Instance.Clear();
        UITutorial.Instance.CancelAllObject();
        UITutorial.Instance.ClearAllObject();
        UITutorial.Instance.UnLockTouch();
    }
}
