/*
 * Follower that mirrors an owning MPlayer. SetOwner subscribes to the player's position, state and
 * buff delegates and to game state changes. When the player moves and the pet is standing outside
 * the three tiles beside the player, it paths to the nearest free one of them. It teleports to the
 * player when none is free or reachable. Move completion rechecks the position, so the pet keeps
 * moving until it stands in that band.
 */
using UnityEngine;
using System.Collections.Generic;

using PririRix;

public class MPet : MUnit
{
    public MPlayer.Vehicle m_currentVehicle;
    /// <summary>
    /// Collider value depends on the vehicle: both UFO kinds use one value, and every other vehicle
    /// uses another.
    /// </summary>
    public override int m_canMoveCollider
    {
        get
        {
            switch (m_currentVehicle)
            {
                case MPlayer.Vehicle.UFO:
                case MPlayer.Vehicle.BROKEN_UFO:
                    return 768;
                default:
                    return 512;

            }
            
        }
    }
    /// <summary>
    /// Cost of the last path found. Above 1, it gives the pet a speed boost so it can keep up.
    /// </summary>
    float m_pathCost = 1;

    public override float m_moveSpeed
    {
        get
        {
            // Example: a player at speed 3 gives the pet 3.5 after a path costing more than 1,
            // otherwise 3. With no owner the speed is a fixed 3.
            if (m_player != null)
            {
                if (m_pathCost > 1)
                {
                    return m_player.m_moveSpeed + 0.5f;
                }
                else
                {
                    return m_player.m_moveSpeed;
                }
            }

            return 3;
        }
    }

    MPlayer m_player;
    /// <summary>
    /// Scratch list filled by IsInPlayer; MovePlayerSide prunes and reads that same content, so it
    /// must follow an IsInPlayer call.
    /// </summary>
    List<Point2D> m_movePoints = new List<Point2D>();

    public SpriteRenderer[] m_spriteRenderers;
    bool _isGhost;

    /// <summary>
    /// Must run before any follow logic, since those methods read m_player directly.
    /// </summary>
    public void SetOwner(MPlayer player)
    {
        m_player = player;

        m_player.m_onEnterPositionDelegate += OnPetEnterPositionDelegate;
        m_player.m_onChangeStateDelegate += OnPlayerChangeStateDelegate;
        m_player.m_onChangeBuffDelegate += OnPlayerChangeBuffDelegate;

        if (MGameManager.Instance != null)
        {
            MGameManager.Instance.m_gameStateChangeDelegate += GameStateChangeDelegate;
        }
    }

    /// <summary>
    /// Does not call base.Init; it only resets the position, facing, alive flag and visibility.
    /// </summary>
    public override void Init()
    {
        m_moveNextPosition = m_position;
        m_currentDirection = PririRix.MDirection.Direction.Down;
        SetAlive(true);
        SetVisibleLevel(0);
    }

    bool IsInPlayer()
    {
        m_movePoints.Clear();
        GetCanMovePoints(ref m_movePoints);

        return m_movePoints.Contains(m_position);
    }

    /// <summary>
    /// The band runs along the player's facing axis: the player's tile plus its left and right
    /// neighbours when facing horizontally, otherwise plus its up and down neighbours.
    /// </summary>
    void GetCanMovePoints(ref List<Point2D> points)
    {
        if (MDirection.IsHorizontal(m_player.m_currentDirection))
        {
            points.Add(m_player.m_position);
            points.Add(m_player.m_position + MDirection.Direction.Left);
            points.Add(m_player.m_position + MDirection.Direction.Right);
        }
        else
        {
            points.Add(m_player.m_position);
            points.Add(m_player.m_position + MDirection.Direction.Up);
            points.Add(m_player.m_position + MDirection.Direction.Down);
        }
    }

    void MovePlayerSide()
    {
        if (IsCanMoveState() == false)
        {
            return;
        }

        // Removes points outside the world or already occupied, stepping i back so the element
        // shifted into the removed slot is not skipped.
        for (int i = 0; i < m_movePoints.Count; i++)
        {
            Point2D point = m_movePoints[i];
            if (MMapManager.Instance.IsInWorld(point) == false || MMapManager.Instance.IsPositionFree(point.X, point.Y, m_canMoveCollider) == false)
            {
                m_movePoints.RemoveAt(i);
                i--;
            }
        }

        if (m_movePoints.Count <= 0)
        {
            StartTeleport();
        }
        else
        {
            Point2D targetPoint = m_position.GetShortDistance(m_movePoints);
            m_searchNode = null;

            // Path search uses m_lastHeight and the force-move area; if no path exists, the pet
            // teleports instead.
            if (MMapManager.Instance.FindPath(ref m_searchNode, m_position, targetPoint, m_lastHeight, m_forceMoveArea) == false)
            {
                StartTeleport();
            }
            else
            {
                m_pathCost = m_searchNode.pathCost;
                DefaultTargetMove(targetPoint, OnEndFollow);
            }
        }
    }

    public void OnPetEnterPositionDelegate(Point2D point)
    {
        // Reacts only while standing, so an ongoing move or teleport is not interrupted;
        // OnEndFollow rechecks afterwards.
        if (m_currentState != State.Stand)
        {
            return;
        }

        if (IsInPlayer() == true)
        {
            return;
        }

        MovePlayerSide();
    }

    public void GameStateChangeDelegate(MGameManager.GameState state)
    {
        // A dead pet ignores game results.
        if (m_alive == false)
        {
            return;
        }

        switch (state)
        {
            case MGameManager.GameState.Win:
                MoveStop();
                PlayAnimation("Win");
                break;
            case MGameManager.GameState.Lose:
                MoveStop();
                // After Lose, PlayDeadAnimation plays the Teleport motion.
                PlayAnimation("Lose", PlayDeadAnimation);
                break;
            case MGameManager.GameState.Draw:
                MoveStop();
                PlayAnimation("Draw");
                break;
            case MGameManager.GameState.GameClear:
                MoveStop();
                PlayAnimation("Win");
                break;
            case MGameManager.GameState.Fail:
                MoveStop();
                Die();
                break;
            default:
                break;
        }
    }

    void OnPlayerChangeBuffDelegate(MUnit unit)
    {
        // The cast assumes the delegate only fires for the owning MPlayer.
        MPlayer player = (MPlayer)unit;
        m_isGhost = player.m_isGhost;

    }

    bool m_isGhost
    {
        get
        {
            return _isGhost;
        }
        set
        {
            if (_isGhost != value)
            {
                _isGhost = value;
            }

            // SetColor runs on every assignment, even when the value is unchanged; in this class
            // it is empty.
            SetColor(Color.white);
        }
    }

    public override void SetColor(Color color)
    {
    }

    public void OnPlayerChangeStateDelegate(MUnit unit, State state)
    {
        // Each handled player state stops the pet's current movement before the pet mirrors that
        // state.
        switch (state)
        {
            case State.Balloon_lock:
                MoveStop();
                SetState(State.Balloon_lock);
                break;
            case State.Balloon_escape:
                MoveStop();
                SetState(State.Stand);
                break;
            case State.Dead:
                MoveStop();
                Die();
                break;
            case State.Revival:
                MoveStop();
                SetAlive(true);
                SetState(State.Revival);
                break;
            case State.GetIn:
                MoveStop();
                SetState(State.GetIn);
                break;
            case State.GetOut:
                MoveStop();
                SetState(State.GetOut);
                break;
            default:
                break;
        }
    }

    public override void MotionMoveEnd()
    {
    }

    public override void PlayDeadAnimation()
    {
        PlayAnimation("Teleport");
    }

    /// <summary>
    /// Teleport chain: the Teleport motion, then EndTeleport moves the pet onto the player's tile,
    /// then Teleport_S, then OnEndFollow.
    /// </summary>
    void StartTeleport()
    {
        SetState(State.Teleport);
        PlayAnimation("Teleport", EndTeleport);
    }

    void EndTeleport()
    {
        Teleport(m_player.m_position);
        PlayAnimation("Teleport_S", OnEndFollow);
    }

    /// <summary>
    /// End of every follow step: standing inside the band settles the pet; otherwise it moves
    /// again, using the band IsInPlayer just filled.
    /// </summary>
    void OnEndFollow()
    {
        if (IsInPlayer())
        {
            SetState(State.Stand);
        }
        else
        {
            SetState(State.Move);
            MovePlayerSide();
        }
    }

    public override void OnGameStart()
    {
        AddVisibleLevel(1);
        SetState(State.Spawn);
    }

    public override void PlayGetInAnimation()
    {
        // Both UFO and BROKEN_UFO put the pet in a plain UFO; any other vehicle leaves the pet
        // standing.
        if (m_player.m_currentVehicle == MPlayer.Vehicle.UFO || m_player.m_currentVehicle == MPlayer.Vehicle.BROKEN_UFO)
        {
            m_currentVehicle = MPlayer.Vehicle.UFO;
            PlayAnimation("V_in", OnEndFollow);
        }
        else
        {
            SetState(State.Stand);
        }
    }
    public override void PlayGetOutAnimation()
    {
        if (m_currentVehicle == MPlayer.Vehicle.UFO)
        {
            MoveStop();
            m_currentVehicle = MPlayer.Vehicle.NONE;
            PlayAnimation("V_out", OnEndFollow);
        }
        else
        {
            SetState(State.Stand);
        }
    }

    public override void PlayRevivalAnimation()
    {
        PlayAnimation("Teleport_S", OnEndFollow);
    }

    public override void PlayStandAnimation()
    {
        if (m_currentVehicle == MPlayer.Vehicle.NONE)
        {
            PlayAnimation("Stand_front");
        }
        else
        {
            // A pet in a vehicle uses the directional vehicle motion, while one on foot always
            // uses the front-facing stand.
            PlayAnimation(string.Format("V_stand_{0}", PririRix.MDirection.GetVehicleMotionName(m_currentDirection)));
        }
    }
    public override void PlayMoveAnimation()
    {
        if (m_currentVehicle == MPlayer.Vehicle.NONE)
        {
            PlayAnimation(string.Format("Move_{0}", PririRix.MDirection.GetMotionName(m_currentDirection)));
        }
        else
        {
            PlayAnimation(string.Format("V_move_{0}", PririRix.MDirection.GetVehicleMotionName(m_currentDirection)));
        }
    }

    public override void PlayBalloonLockAnimation()
    {
        PlayAnimation(m_motionStrings[19]);
    }
}
