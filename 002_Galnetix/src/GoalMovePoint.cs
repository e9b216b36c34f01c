/*
 * Moves the AI one cell in a fixed direction by holding that direction until the player's
 * transform reaches the target cell's coordinate on that axis. It uses no path, and the kick and
 * pattern goals chain two of these to step off a cell and step back. A stall timer fails the goal
 * if the player's position stays the same for more than about one second.
 */
using UnityEngine;
using PririRix;

public class GoalMovePoint : Goal
{
    /// <summary>
    /// Direction held every Play call until arrival; it also selects which axis the arrival test
    /// reads.
    /// </summary>
    private MDirection.Direction m_targetDirection;
    private Point2D m_targetPosition;
    /// <summary>
    /// Position seen at the last detected movement; it starts as the zero vector, so the first Play
    /// call normally counts as movement and resets the timer.
    /// </summary>
    private Vector3 m_lastPosition;
    /// <summary>
    /// Seconds of standstill still allowed; reset to 1 by Init and whenever the player moves.
    /// </summary>
    private float m_holdFailTime;
    
    public GoalMovePoint()
    {
    }

    public Goal Init(PlayerAI playerAi, Point2D origin, MDirection.Direction direction)
    {
        m_state = GoalState.None;
        m_playerAi = playerAi;

        // The target is fixed once here, e.g. origin (4, 2) with Right gives a target x of 5, so
        // later changes to origin have no effect.
        m_targetPosition = origin + direction;
        m_targetDirection = direction;
        
        ResetHoldFailTime();

        return this;
    }

    private void ResetHoldFailTime()
    {
        m_holdFailTime = 1;
    }
    
    public override void Update(ref MDirection.Direction direction, ref PlayerAI.ActionType actionType)
    {
        if (m_state == GoalState.None)
        {
            m_state = GoalState.Play;
        }
        
        switch (m_state)
        {
            case GoalState.None:
                break;
            case GoalState.Play:
                {
                    Vector3 currentPos = m_playerAi.m_player.m_transform.position;
                    // Arrival is judged on one axis as reached-or-passed, so overshooting still
                    // counts and the other axis is never checked.
                    switch (m_targetDirection)
                    {
                        case MDirection.Direction.Up:
                            if (currentPos.y >= m_targetPosition.Y)
                            {
                                direction = MDirection.Direction.None;
                                m_state = GoalState.Success;
                                return;
                            }
                            break;
                        
                        case MDirection.Direction.Down:
                            if (currentPos.y <= m_targetPosition.Y)
                            {
                                direction = MDirection.Direction.None;
                                m_state = GoalState.Success;
                                return;
                            }
                            break;
                        
                        case MDirection.Direction.Left:
                            if (currentPos.x <= m_targetPosition.X)
                            {
                                direction = MDirection.Direction.None;
                                m_state = GoalState.Success;
                                return;
                            }
                            break;
                        
                        case MDirection.Direction.Right:
                            if (currentPos.x >= m_targetPosition.X)
                            {
                                direction = MDirection.Direction.None;
                                m_state = GoalState.Success;
                                return;
                            }
                            break;
                    }

                    // Unity's Vector3 equality is approximate, so very small drift still counts as
                    // standing still.
                    if (currentPos == m_lastPosition)
                    {
                        // Time is drained only on calls without movement; at 60 frames per second,
                        // about 61 still frames in a row exhaust the one-second allowance.
                        m_holdFailTime -= Time.deltaTime;
                        if (m_holdFailTime < 0)
                        {
                            direction = MDirection.Direction.None;
                            m_state = GoalState.Fail;
                            return;
                        }
                    }
                    else
                    {
                        m_lastPosition = currentPos;
                        ResetHoldFailTime();
                    }
                    
                    // Reached only when not yet arrived and not stalled out: keep pressing the
                    // target direction.
                    direction = m_targetDirection;
                    break;
                }
            case GoalState.Success:
                break;
            case GoalState.Fail:
                break;
            default:
                break;
        }
    }
}
