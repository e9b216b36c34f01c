/*
 * Runs the player's timed shield. Init subscribes to player state changes that set the shield
 * height. OnShield starts a coroutine that keeps the shield on the player for a set time, or adds
 * time if the shield is already up. When time runs out, the animator goes back to Idle and the
 * player's OnEndShield is called. IsAliveShield answers hit checks and plays a sound when the
 * shield is up.
 */
using UnityEngine;
using System.Collections;

public class Shield : MonoBehaviour
{
    private bool m_isLive = false;
    /// <summary>
    /// Seconds left on the active shield; counted down by ShieldEffect.
    /// </summary>
    private float m_currentTime = 0;
    /// <summary>
    /// Length in seconds that one activation adds or sets.
    /// </summary>
    private float m_effectDelay = 2.5f;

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

    private Transform _shieldTransform;
    /// <summary>
    /// Lazily cached transform of the visual object, moved by the state-change handler.
    /// </summary>
    public Transform m_shieldTransform
    {
        get
        {
            if (_shieldTransform == null)
            {
                _shieldTransform = m_visualObject.transform;
            }
            return _shieldTransform;
        }
    }

    public GameObject m_visualObject;
    public GameObject m_visualObjectChild;
    public Animator m_animator;

    private MPlayer m_player;
    public void Init (MPlayer player)
    {
        m_player = player;

        // Each Init call adds the handler again, so calling Init twice runs it twice per state
        // change.
        this.m_player.m_onChangeStateDelegate += this.OnChangeStateChange;
        m_isLive = false;
        m_currentTime = 0;
    }

    public void SetVisible(bool value)
    {
        m_visualObjectChild.SetActive(value);
    }

    /// <summary>
    /// Allowed when the shield is down or under 0.5 s remain: 0.3 s left gives true, 1.2 s gives
    /// false.
    /// </summary>
    public bool IsCanUseShield()
    {
        if (m_isLive == false)
        {
            return true;
        }

        if(m_currentTime < 0.5f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stacks time: 0.4 s left plus 2.5 gives 2.9 s; when the shield is down, a new effect starts.
    /// </summary>
    public void OnShield()
    {
        if (m_isLive)
        {
            m_currentTime += m_effectDelay;
        }
        else
        {
            StartCoroutine(ShieldEffect());
        }
    }

    /// <summary>
    /// Tutorial variant resets the time to 2.5 s instead of adding to it.
    /// </summary>
    public void OnShieldTutorial()
    {
        if (m_isLive)
        {
            m_currentTime = m_effectDelay;
        }
        else
        {
            StartCoroutine(ShieldEffect());
        }
    }

    IEnumerator ShieldEffect()
    {
        this.m_animator.Play("Action");

        this.m_isLive = true;
        m_currentTime = m_effectDelay;

        // Counts down by frame time and moves the shield onto the player's visual each frame; ends
        // once no time is left.
        while (m_currentTime > 0)
        {
            m_currentTime -= Time.deltaTime;
            this.m_transform.position = this.m_player.m_visualObejctTransform.position;
            yield return null;
        }
        this.m_isLive = false;

        this.m_animator.Play("Idle");

        // The player is told only after the flag drops, so IsAliveShield already returns false
        // during that call.
        m_player.OnEndShield();
    }

    void OnChangeStateChange(MUnit unit, MUnit.State state)
    {
        switch(state)
        {
            case MUnit.State.GetIn:
                // GetIn lifts the shield to y 1.35; every other state uses 0.7, with a -0.01 z
                // offset.
                m_shieldTransform.localPosition = new Vector3(0, 1.35f, -0.01f);
                break;
            case MUnit.State.GetOut:
                m_shieldTransform.localPosition = new Vector3(0, 0.7f, -0.01f);
                break;
            default:
                m_shieldTransform.localPosition = new Vector3(0, 0.7f, -0.01f);
                break;
        }
    }

    public bool IsAliveShield()
    {
        if(m_isLive)
        {
            // Side effect: plays the block sound each time it returns true.
            SoundManager.Instance.PlaySound("item_014");
            return true;
        }
        return false;
    }
}
