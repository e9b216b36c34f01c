/*
 * Shows a resizable speech box in one of three ways: at a fixed position, following a Transform
 * each frame, or parented inside a target's RectTransform. Each text change resizes the background
 * to the text's preferred size plus margins. OutSideTarget moves the box back under UITutorial's
 * canvas before a fixed or following display and on Close. Clearing m_isFollowing ends the follow
 * coroutine on its next frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialTalkSpeech : MonoBehaviour
{
    private GameObject _gameObject;
    private Transform _transform;
    private RectTransform _rectTransform;

    public GameObject m_visualObject;

    private bool m_isFollowing;

    public Image m_background;
    public Text m_text;
    public RectTransform m_textRectTransform;
    /// <summary>
    /// Padding around the text. With the defaults, a preferred size of 200 by 40 gives a 250 by 90
    /// background.
    /// </summary>
    public float marginX = 50;
    public float marginY = 50;

    public GameObject m_gameObject
    {
        get
        {
            if (_gameObject == null)
            {
                _gameObject = gameObject;
            }
            return _gameObject;
        }
    }

    public Transform m_transform
    {
        get
        {
            if (_transform == null)
            {
                _transform = transform;
            }
            return _transform;
        }
    }

    public RectTransform m_rectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = m_transform.GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }

    /// <summary>
    /// same parent.
    /// </summary>
    public void Show(string text, Vector2 position)
    {
        // The bubble is moved back to the canvas if it was reparented, then placed at position.
        OutSideTarget();
        m_rectTransform.localPosition = position;
        m_isFollowing = false;
        SetText(text);
        m_visualObject.SetActive(true);
    }

    /// <summary>
    /// same parent.
    /// </summary>
    public void ShowFollow(string text, Transform followTarget, Vector2 relativePositon)
    {
        OutSideTarget();
        m_isFollowing = true;
        SetText(text);
        // Any running follow coroutine is stopped first, so only one loop moves the bubble.
        StopAllCoroutines();
        StartCoroutine(FollowTargetCoroutine(followTarget, relativePositon));
        m_visualObject.SetActive(true);
    }

    public void ShowInsideTarget(string text, Transform followTarget, Vector2 relativePositon)
    {
        m_isFollowing = false;
        // The box becomes a child of the target, so relativePositon is an offset in the target's
        // local space. Any follow loop ends on the next frame because the flag is cleared.
        m_rectTransform.SetParent(followTarget.GetComponent<RectTransform>());
        m_rectTransform.localPosition = relativePositon;
        SetText(text);
        m_visualObject.SetActive(true);
    }

    public void OutSideTarget()
    {
        // If the box is already under the canvas, nothing changes and its current position is
        // kept.
        if (m_rectTransform.parent == UITutorial.Instance.m_canvas)
        {
            return;
        }

        m_rectTransform.SetParent(UITutorial.Instance.m_canvas);
        // After reparenting, the box is reset to the canvas origin, and callers such as Show then
        // set their own position.
        m_rectTransform.localPosition = Vector3.zero;
    }

    void SetText(string text)
    {
        m_text.text = text;
        ResizeBack();
    }

    void ResizeBack()
    {
        float width = m_text.preferredWidth + marginX;
        float height = m_text.preferredHeight + marginY;
        m_background.rectTransform.sizeDelta = new Vector2(width, height);
    }

    IEnumerator FollowTargetCoroutine(Transform followTarget, Vector3 relativePosition)
    {
        while (m_isFollowing == true)
        {
            // Unlike the focus circle and the talk bubble, this loop uses the target's world
            // position without GetUIPosition and only makes it relative to the tutorial camera.
            Vector3 pos = followTarget.position + relativePosition;
            pos -= UITutorial.Instance.m_tutorialCamera.transform.position;
            pos.z = 0;
            m_rectTransform.localPosition = pos;
            yield return null;
        }
    }


    public void Close()
    {
        // Returning the box to the canvas first keeps a hidden box from staying inside a target's
        // hierarchy.
        OutSideTarget();
        m_isFollowing = false;
        m_visualObject.SetActive(false);
    }
}
