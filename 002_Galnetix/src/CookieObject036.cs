/*
 * Works as a door that toggles between Close and Open on each Action, starting closed. It swaps
 * its blocking colliders, plays a sound and the animation named after the new state, and reports
 * completion to the script manager when that animation ends.
 */
using UnityEngine;

public class CookieObject036 : MAnimationObject
{
    public enum CookieObject036State
    {
        Open,
        Close,
    }
    CookieObject036State m_currentState = CookieObject036State.Close;

    public GameObject[] m_doorColliders;

    public override void Action()
    {
        switch( m_currentState )
        {
            case CookieObject036State.Open:
                m_currentState = CookieObject036State.Close;
                break;
            case CookieObject036State.Close:
                m_currentState = CookieObject036State.Open;
                break;
            default:
                break;
        }
        ChangeCollider(m_currentState);

        SoundManager.Instance.PlaySound("event_ef_013");
        PlayAnimation(m_currentState.ToString(), OnFinishAction);
    }

    /// <summary>
    /// The space is unmarked from the map before the colliders change and marked again after
    /// SetColliderType, so the map records the new layout. Open disables every door collider and
    /// Close enables them all.
    /// </summary>
    void ChangeCollider( CookieObject036State state )
    {
        MMapManager.Instance.MarkSpace(this, m_position, false);

        switch( state )
        {
            case CookieObject036State.Open:
                for (int i = 0; i < m_doorColliders.Length; ++i)
                {
                    m_doorColliders[i].SetActive(false);
                }
                break;
            case CookieObject036State.Close:
                for (int i = 0; i < m_doorColliders.Length; ++i)
                {
                    m_doorColliders[i].SetActive(true);
                }
                break;
        }
        SetColliderType();

        MMapManager.Instance.MarkSpace(this, m_position, true);
    }

    private void OnFinishAction()
    {
        MScriptManager.Instance.ScriptSpaceActionComplete(this);
    }
}
