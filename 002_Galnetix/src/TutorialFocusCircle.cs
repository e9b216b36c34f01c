/*
 * Places a focus circle in the tutorial UI, either fixed at a position or tracking an MSpace each
 * frame. FollowTarget starts a coroutine that keeps converting the space's world position plus an
 * offset into UI coordinates. Show, ShowGamePosition and Close clear m_isFollowing, which ends
 * that loop on its next iteration. Visibility is controlled through m_visualObject, not through
 * this object.
 */
using UnityEngine;
using System.Collections;

public class TutorialFocusCircle : MonoBehaviour
{
    private Transform _transform;
    private RectTransform _rectTransform;
    private GameObject _gameObject;
    private bool m_isFollowing;

    public GameObject m_visualObject;

    private Coroutine m_followCorutine;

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

    public void FollowTarget(MSpace space, Vector2 relativePosition, Vector2 scale)
    {
        // Any earlier follow coroutine is stopped first, so only one coroutine writes
        // localPosition at a time.
        if (m_followCorutine != null)
        {
            StopCoroutine(m_followCorutine);
            m_followCorutine = null;
        }

        m_isFollowing = true;
        m_rectTransform.localScale = scale;
        m_visualObject.SetActive(true);
        m_followCorutine = StartCoroutine(FollowTargetCoroutine(space, relativePosition));
    }

    public void ShowGamePosition(Point2D point, Vector2 scale)
    {
        // Adds 0.5 to both grid coordinates before conversion, so point (2, 3) is looked up at
        // (2.5, 3.5).
        Vector3 uiPosition = UITutorial.Instance.GetUIPosition(new Vector3(point.X + 0.5f, point.Y + 0.5f));
        uiPosition -= UITutorial.Instance.m_tutorialCamera.transform.position;

        Show(uiPosition, scale);
    }

    public void Show(Vector2 position, Vector2 scale)
    {
        m_isFollowing = false;
        m_rectTransform.localPosition = position;
        m_rectTransform.localScale = scale;
        m_visualObject.SetActive(true);
    }

    public void Close()
    {
        m_isFollowing = false;
        m_visualObject.SetActive(false);
    }

    IEnumerator FollowTargetCoroutine(MSpace space, Vector3 relativePosition)
    {
        while (m_isFollowing == true)
        {
            Vector3 pos = UITutorial.Instance.GetUIPosition(space.m_transform.position + relativePosition);
            pos -= UITutorial.Instance.m_tutorialCamera.transform.position;
            // z is zeroed so that only the 2D offset relative to the tutorial camera is applied as
            // the local position.
            pos.z = 0;
            m_rectTransform.localPosition = pos;
            yield return null;
        }
    }
}
