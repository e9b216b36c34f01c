/*
 * Positions a tutorial arrow over a target point every frame while its "fade" animation plays,
 * then hides itself and reports back. SetPosition activates the object, restarts the animation and
 * starts a follow coroutine. The coroutine converts the target through UITutorial relative to the
 * tutorial camera. OnFinishAnimation ends the loop, deactivates the object and passes the piece to
 * the delegate from InitFinishDelegate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TuturialArrawPiece : MonoBehaviour 
{
    private bool m_isFollowing;
    private Coroutine m_followCorutine;
    private UnityAction<TuturialArrawPiece> m_finishDelegate;

    #region field
    private RectTransform _rectTransform;
    public RectTransform m_rectTransform
    {
        get
        {
            if( _rectTransform == null )
                _rectTransform = GetComponent<RectTransform>();
            return _rectTransform;
        }
    }
    
    private Animator _animator;
    public Animator m_animator
    {
        get
        {
            if( _animator == null )
                _animator = GetComponent<Animator>();
            return _animator;
        }
    }
    #endregion

    public void InitFinishDelegate( UnityAction<TuturialArrawPiece> finishDelegate )
    {
        m_finishDelegate = finishDelegate;
    }

    /// <summary>
    /// The object is activated before StartCoroutine because coroutines cannot start on an inactive
    /// GameObject. Any earlier follow loop is stopped, so only one coroutine moves the arrow.
    /// </summary>
    public void SetPosition( Vector2 vector )
    {
        this.gameObject.SetActive( true );

        if ( m_followCorutine != null )
        {
            StopCoroutine( m_followCorutine );
            m_followCorutine = null;
        }

        m_isFollowing = true;
        m_animator.Play( "fade", 0, 0 );
        // The target is offset by half a unit on x and y, e.g. (2, 3) is converted as (2.5, 3.5,
        // 0).
        m_followCorutine = StartCoroutine( FollowTargetCoroutine( vector, new Vector3( 0.5f, 0.5f, 0 ) ) );
    }

    /// <summary>
    /// The position is recomputed each frame so the arrow tracks camera movement. Subtracting the
    /// camera position gives a local offset, and z is zeroed to keep it on the UI plane.
    /// </summary>
    IEnumerator FollowTargetCoroutine( Vector3 vector, Vector3 relativePosition )
    {
        while ( m_isFollowing )
        {
            Vector3 pos = UITutorial.Instance.GetUIPosition( vector + relativePosition );
            pos -= UITutorial.Instance.m_tutorialCamera.transform.position;
            pos.z = 0;
            m_rectTransform.localPosition = pos;
            yield return null;
        }
    }

    /// <summary>
    /// Clearing the flag ends the loop, and deactivating the GameObject also stops its running
    /// coroutines.
    /// </summary>
    public void OnFinishAnimation()
    {
        m_isFollowing = false;
        this.gameObject.SetActive( false );
        
        if ( m_finishDelegate != null )
            m_finishDelegate( this );
    }
}
