/*
 * Drives a tutorial hand graphic by turning m_visualObject on in Show and off in Close, leaving
 * this object itself active. Each property looks up its Transform, RectTransform or GameObject on
 * first access and caches it in the matching underscore field.
 */
using UnityEngine;

public class TutorialDragHand : MonoBehaviour
{
    private Transform _transform;
    private RectTransform _rectTransform;
    private GameObject _gameObject;

    public GameObject m_visualObject;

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

    public void Show()
    {
        m_visualObject.SetActive(true);
    }

    public void Close()
    {
        m_visualObject.SetActive(false);
    }
}
