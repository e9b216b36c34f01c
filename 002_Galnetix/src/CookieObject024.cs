/*
 * Runs a drop attack that homes in on a unit: once switched on it waits out a cooldown, follows
 * the target, holds still, then drops with a nine-cell strike. Init registers it with the map,
 * targets the game owner and starts HandUpdate, a per-frame coroutine that advances the State
 * machine, while SetState applies each state's entry effects. Action cycles the AI timer setting,
 * Teleport runs a single drop only while the AI is off, and game-state events pause the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CookieObject024 : MAnimationObject
{
    /// <summary>
    /// Action steps through these in the order Off, Time_20, Time_15 and back to Off; EnumEnd only
    /// marks the wrap point.
    /// </summary>
    public enum AIState
    {
        Off,
        Time_20,
        Time_15,
        EnumEnd,
    }

    public string m_dropSoundFileName;

    /// <summary>
    /// The current state starts as Off, the default value, so HandUpdate idles until Action or
    /// Teleport changes it.
    /// </summary>
    public enum State
    {
        Off = 0,
        Ready,
        Move,
        MoveStay,
        Down,
        TargetLose,
        ForceDown,
    }
    State m_currentState;
    AIState m_currentAIState;

    bool m_isPause;
    float m_cooltime = 10;
    float m_currentCoolTime;

    public float m_moveSpeed = 3;

    public int m_centerDamage;
    public int m_outSideDamage;

    private MUnit m_target;
    Vector3 m_currentPosition;

    void OnEnable()
    {
        if (MGameManager.Instance != null)
            MGameManager.Instance.m_gameStateChangeDelegate += GameStateChangeDelegate;
    }

    void OnDisable()
    {
        if (MGameManager.Instance != null)
            MGameManager.Instance.m_gameStateChangeDelegate -= GameStateChangeDelegate;
    }

    /// <summary>
    /// Pauses HandUpdate on the fail popup, boss clear, clear and fail states; any other game state
    /// resumes it.
    /// </summary>
    void GameStateChangeDelegate(MGameManager.GameState state)
    {
        switch (state)
        {
            case MGameManager.GameState.FailPopup:
            case MGameManager.GameState.BossClear:
            case MGameManager.GameState.Clear:
            case MGameManager.GameState.Fail:
                m_isPause = true;
                break;
            default:
                m_isPause = false;
                break;
        }
    }
    
    public override void Init()
    {
        MMapManager.Instance.AddSpace(this);

        SetTartget(MGameManager.Instance.m_owner);

        StartCoroutine(HandUpdate());
    }

    /// <summary>
    /// Move snaps the object onto the target at effect depth before following and keeps the
    /// remaining cooldown rather than resetting it. Down plays the drop animation and also starts
    /// DownAttack. TargetLose skips the strike and goes straight to OnFinishAction.
    /// </summary>
    void SetState(State state)
    {
        m_currentState = state;
        switch (m_currentState)
        {
            case State.Ready:
                m_currentCoolTime = m_cooltime;
                break;
            case State.Move:
                m_currentPosition = m_target.m_transform.position;
                m_currentPosition.z = MSettings.Depth_Effect;
                m_transform.position = m_currentPosition;

                m_visualObject.SetActive(true);
                PlayAnimation("Move", null);
                break;
            case State.MoveStay:
                break;
            case State.Down:
                m_visualObject.SetActive(true);
                SoundManager.Instance.PlaySound( m_dropSoundFileName ); 
                PlayAnimation("Action", OnFinishAction);
                StartCoroutine(DownAttack());
                break;
            case State.TargetLose:
                OnFinishAction();
                break;
            case State.Off:
                m_visualObject.SetActive(false);
                break;
        }
    }

    IEnumerator DownAttack()
    {
        // The strike lands 1.5 seconds after Down begins, while the Action animation is still
        // playing.
        yield return new WaitForSeconds( 1.5f );

        // Refreshes m_position from where the transform stands now, because the object moved while
        // following.
        LoadPosition();

        List<Point2D> points = new List<Point2D>();
        Point2D.GetNinePointFromCenter( m_position, ref points );

        MAttack attack = new MAttack();

        // One MAttack is reused for every cell, so the damage is set again on each pass: index 0
        // receives m_centerDamage and every other in-world point receives m_outSideDamage.
        for (int i = 0; i < points.Count; ++i)
        {
            if( MMapManager.Instance.IsInWorld( points[i] ) == false )           continue;

            attack.m_damage = m_outSideDamage;

            if (i == 0)         attack.m_damage = m_centerDamage;

            OnAttack( points[i], attack );
        }

        MFollowCam.Instance.CameraQueke(0.2f, 1, true);
    }

    void OnAttack( Point2D point, MAttack attack )
    {
        MBlockManager.Instance.OnEnterWater(point);
        MUnitManager.Instance.OnDamage(attack, point);
        MUnitManager.Instance.OnJump(0.5f, point);
        MBubbleManager.Instance.BurstBubble(point);
    }

    /// <summary>
    /// Rounds the world position to the nearest grid cell, so (3.7, -1.2) becomes (4, -1).
    /// </summary>
    public override void LoadPosition()
    {
        SetDepth();

        float posX, posY;
        posX = m_transform.position.x;
        posY = m_transform.position.y;

        m_position = new Point2D(Mathf.RoundToInt(posX), Mathf.RoundToInt(posY));
    }

    /// <summary>
    /// With the AI on, the cycle restarts in Ready with a full cooldown. With it off, as after a
    /// Teleport drop, the script manager is told the teleport is complete.
    /// </summary>
    void OnFinishAction()
    {
        m_visualObject.SetActive(false);
        PlayAnimation("Idle", null);

        if( m_currentAIState != AIState.Off )
        {
            SetState(State.Ready);
        }
        else
        {
            MScriptManager.Instance.ScriptSpaceTeleportComplete(this);
        }
    }

    /// <summary>
    /// Every counting state decrements the same m_currentCoolTime. With the 15 second setting,
    /// Ready runs from 15 down to 3 (12 s), Move follows the target from 3 to 2 (1 s at m_moveSpeed
    /// units per second), MoveStay holds from 2 to 0 (2 s), and then the drop fires.
    /// </summary>
    IEnumerator HandUpdate()
    {
        m_currentCoolTime = m_cooltime;

        while ( true )
        {
            if (m_isPause == true)
            {
                yield return null;
                continue;
            }
            // While the target is dead the loop waits without counting down.
            if (m_target.m_currentState == MUnit.State.Dead)
            {
                yield return null;
                continue;
            }

            switch( m_currentState )
            {
                case State.Off:
                    yield return null;
                    continue;

                case State.Ready:
                    m_currentCoolTime -= Time.deltaTime;
                    if( m_currentCoolTime <= 3 )
                    {
                        SetState(State.Move);
                    }
                    break;
                case State.Move:
                    m_currentCoolTime -= Time.deltaTime;
                    m_currentPosition = Vector2.MoveTowards(m_currentPosition, m_target.m_transform.position, m_moveSpeed * Time.deltaTime);
                    m_currentPosition.z = MSettings.Depth_Effect;
                    m_transform.position = m_currentPosition;

                    if (m_currentCoolTime <= 2)
                    {
                        SetState(State.MoveStay);
                    }
                    break;
                case State.MoveStay:
                    m_currentCoolTime -= Time.deltaTime;
                    if ( m_currentCoolTime <= 0 )
                    {
                        // The drop happens only if the target is still visible; otherwise
                        // TargetLose ends this round without damage.
                        if (m_target.m_visibleLevel > 0)
                            SetState( State.Down );
                        else
                            SetState(State.TargetLose);
                    }
                    break;
                // Down and TargetLose wait here until OnFinishAction moves the state on.
                case State.Down:
                    break;
                case State.TargetLose:
                    break;
            }

            

            yield return null;
        }
    }

    public void SetTartget( MUnit unit )
    {
        m_target = unit;
    }

    #region override
    /// <summary>
    /// Refuses while the AI cycle is running and logs the current AI state; otherwise it drops once
    /// at the given cell.
    /// </summary>
    public override void Teleport(Point2D point)
    {
        if( m_currentAIState != AIState.Off )
        {
            Debug.Log("우선 AI를 꺼주세요 지금 상태 : " + m_currentAIState);
            return;
        }

        ForceSetPosition(point);
        SetState( State.Down );
    }

    public override void Action()
    {
        // From Off, the first call gives Time_20 with a 20 second cooldown, the second gives
        // Time_15 with 15 seconds, and the third reaches EnumEnd and wraps to Off, which hides the
        // object.
        m_currentAIState++;
        if( m_currentAIState == AIState.EnumEnd )
        {
            m_currentAIState = AIState.Off;
        }

        Debug.Log("Action : " + m_currentAIState);

        switch (m_currentAIState)
        {
            case AIState.Off:
                SetState(State.Off);
                break;
            case AIState.Time_15:
                m_cooltime = 15;
                SetState(State.Ready);
                break;
            case AIState.Time_20:
                m_cooltime = 20;
                SetState(State.Ready);
                break;
        }
    }
    #endregion
}
