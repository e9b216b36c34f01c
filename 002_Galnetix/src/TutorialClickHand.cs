/*
 * Places a tutorial hand marker in UI space: at a given local position, at the center of a map
 * cell, or tracking an MSpace each frame. World positions go through UITutorial.GetUIPosition and
 * are offset by the tutorial camera's position. Every show or close call clears m_isFollowing,
 * which ends the follow loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Galnetix;
using MVP;

public class TutorialClickHand : MonoBehaviour
{
    Transform _transform;

    public Transform m_transform
    {
        get
        {
            // Transform, RectTransform and GameObject are each looked up once and cached.
            if (_transform == null)
                _transform = transform;
            return _transform;
        }
    }

    RectTransform _rectTransform;

    public RectTransform m_rectTransform
    {
        get
        {
            if (_rectTransform == null)
                _rectTransform = m_transform.GetComponent<RectTransform>();
            return _rectTransform;
        }
    }

    GameObject _gameObject;

    public GameObject m_gameObject
    {
        get
        {
            if (_gameObject == null)
                _gameObject = gameObject;
            return _gameObject;
        }
    }

    bool m_isFollowing = false;

    public GameObject m_visualObject;

    Coroutine m_followCorutine = null;

    public void ShowGameObject(Vector2 position)
    {
        m_isFollowing = false;
        // Unlike Show, this keeps the current scale.
        m_rectTransform.localPosition = position;

        m_visualObject.SetActive(true);
    }

    public void FollowTarget(MSpace space, Vector2 relativePosition, Vector2 scale)
    {
        // Any earlier follow loop is stopped first, so two loops never write the position at once.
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
        // Adding 0.5 targets the cell center: point (2, 3) becomes (2.5, 3.5, 0) before
        // conversion.
        Vector3 uiPosition = UITutorial.Instance.GetUIPosition(new Vector3(point.X + 0.5f, point.Y + 0.5f, 0));
        uiPosition = uiPosition - UITutorial.Instance.m_tutorialCamera.transform.position;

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

    /// <summary>
    /// Runs until m_isFollowing is cleared by Show, ShowGameObject or Close.
    /// </summary>
    IEnumerator FollowTargetCoroutine(MSpace space, Vector3 relativePosition)
    {
     
        while(m_isFollowing)
        {
            // The offset is added in world space before conversion, and z is then cleared so only
            // x and y reach the local position.
            Vector3 pos = UITutorial.Instance.GetUIPosition(space.m_transform.position + relativePosition);
            pos -= UITutorial.Instance.m_tutorialCamera.transform.position;
            pos.z = 0;
            m_rectTransform.localPosition = pos;
            yield return null;
        }

    }
}
