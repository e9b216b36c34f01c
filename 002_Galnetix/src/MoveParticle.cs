/*
 * Plays an Animator state named after a direction on a trail particle that follows the player for
 * a set time, then hides itself.
 */
using UnityEngine;
using PririRix;

public class MoveParticle : MonoBehaviour
{
    private MPlayer m_player;
    private MDirection.Direction m_currentDirection = MDirection.Direction.None;
    public GameObject m_visualObject;
    public Animator m_animator;
    private Transform _transform;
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
    private float m_time;
    private bool m_isPlaying;

    public void Init(MPlayer player)
    {
        m_player = player;
    }

    public void Play(MDirection.Direction direction, float time)
    {
        m_time = time;
        // Repeated calls in the same direction while playing only reset the remaining time. The
        // state restarts only when the particle is hidden, stopped or facing a new direction.
        if (!m_visualObject.activeSelf || !m_isPlaying || m_currentDirection != direction)
        {
            m_isPlaying = true;
            m_currentDirection = direction;
            m_visualObject.SetActive(true);
            m_animator.Play(direction.ToString());
        }
    }

    void Update()
    {
        // Nothing runs before Play, so m_player is read only once playing.
        if (!m_isPlaying)
        {
            return;
        }
        Vector3 v = m_player.m_visualObejctTransform.position;
        // Facing down puts the particle 0.1 beyond the player along z; other directions put it 0.1
        // nearer.
        if (m_currentDirection == MDirection.Direction.Down)
        {
            v.z += 0.1f;
        }
        else
        {
            v.z -= 0.1f;
        }
        m_transform.position = v;
        m_time -= Time.deltaTime;
        if (m_time <= 0)
        {
            m_visualObject.SetActive(false);
            m_isPlaying = false;
        }
    }
}
