/*
 * Records the data entry a pooled list object currently shows, which TListContent reads to test
 * visibility and to choose the pool the object returns to; the GameObject, Transform and
 * RectTransform are looked up on first access and cached.
 */
using UnityEngine;

public class TListItem : MonoBehaviour
{
    GameObject _GameObject = null;
    public GameObject m_GameObject
    {
        get
        {
            if (_GameObject == null) _GameObject = gameObject;
            return _GameObject;
        }
    }

    Transform _Transform = null;
    public Transform m_Transform
    {
        get
        {
            if (_Transform == null) _Transform = transform;
            return _Transform;
        }
    }

    RectTransform _RectTransform = null;
    public RectTransform m_RectTransform
    {
        get
        {
            if (_RectTransform == null) _RectTransform = m_Transform.GetComponent<RectTransform>();
            return _RectTransform;
        }
    }

    public TPVPMapData m_data = null;
    public Vector2 m_size = new Vector2();

    public void SetData(TPVPMapData data)
    {
        m_data = data;
    }


    /// <summary>
    /// These return the stored m_size, not the RectTransform size.
    /// </summary>
    public virtual float GetWidht() { return m_size.x; }
    public virtual float GetHeight() { return m_size.y; }
    public virtual Vector2 GetSize() { return m_size; }
}
