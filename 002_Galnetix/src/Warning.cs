/*
 * Pooled warning marker. ShowWarning puts it at a grid point with depth taken from its y and
 * restarts the Idle clip from the start. After the given seconds it disables the animator and
 * hands itself to the recycle delegate.
 */
using UnityEngine;

public class Warning : MonoBehaviour 
{
    private Transform _transform;
    public Transform m_transform { get { if (_transform == null) _transform = transform; return _transform; } }

    private Point2D m_position;
    public Animator m_animator;

    public delegate void OnRecycleDelegate(Warning parts);
    private OnRecycleDelegate m_onRecycleDeleagte;

    // ---------------------------------------------------------------

    public void SetRecycleDelegate(OnRecycleDelegate onRecycleDelegate)
    {
        m_onRecycleDeleagte = onRecycleDelegate;
    }

    public void ShowWarning(Point2D point, float time)
    {
        SetPosition(point);
        m_animator.enabled = true;
        m_animator.Play("Idle", 0, 0.0f);
        // Each call schedules its own Recycle, so showing again before the first one fires
        // recycles it twice.
        Invoke("Recycle", time);
    }

    private void SetPosition(Point2D point)
    {
        m_position = point;

        m_transform.position = new Vector3(m_position.X, m_position.Y, 0.0f);
        SetDepth();
    }

    private void SetDepth()
    {
        Vector3 position = m_transform.position;
        // Depth grows ten units per world unit of y, as in the clover effect.
        position.z = MSettings.Depth_Missile + (position.y * 10.0f);

        m_transform.position = position;
    }

    private void Recycle()
    {
        m_animator.enabled = false;

        if (m_onRecycleDeleagte != null)
            m_onRecycleDeleagte(this);
    }
}//end class
