/*
 * Drives the AI along a chain of MSearchNode cells, one step per Update, turning the next node
 * into a direction relative to the AI's cell. The Init overloads take a cell target, a world
 * position, an explicit origin with a target, or a ready path. Only the world-position overload
 * sets m_isMoveTargetPosition, which makes Update end by steering straight at m_targetPosition
 * once the path runs out. Other goals reuse PlayerAI's m_goalMove, so every overload resets
 * m_state and the mode flag.
 */
using UnityEngine;
using PririRix;

public class GoalMove : Goal
{
    /// <summary>
    /// True only after the Vector3 overload; it selects the free-steering phase that follows the
    /// path in Update.
    /// </summary>
    private bool m_isMoveTargetPosition = false;
    public Vector3 m_targetPosition;
    public Point2D m_target;
    public MSearchNode m_path;
    
    /// <summary>
    /// Arrival tolerance for free steering, compared with the sum of the x and y distances.
    /// </summary>
    private float m_targetPositionMargin = 0.15f;

    public GoalMove()
    {
        m_goalName = GoalName.GoalMove;
    }
    
    public Goal Init(PlayerAI playerAi, Point2D target)
    {
        m_state = GoalState.None;
        m_playerAi = playerAi;
        m_isMoveTargetPosition = false;
        m_target = target;

        // Update acts on m_path as FindPath leaves it; if it is null in this cell mode, the goal
        // succeeds on its first Play call.
        MMapManager.Instance.FindPath(ref m_path, m_playerAi.m_player.m_position, m_target, m_playerAi.m_player.m_canMoveCollider);
        return this;
    }

    public Goal Init(PlayerAI playerAi, Vector3 targetPos)
    {
        m_state = GoalState.None;
        m_playerAi = playerAi;
        m_isMoveTargetPosition = true;
        m_targetPosition = targetPos;
        // The world position is rounded to the nearest cell for pathing, e.g. (2.6, 4.4) becomes
        // (3, 4); the exact position is kept for the final approach.
        m_target = new Point2D(Mathf.RoundToInt(targetPos.x), Mathf.RoundToInt(targetPos.y));

        MMapManager.Instance.FindPath(ref m_path, m_playerAi.m_player.m_position, m_target, m_playerAi.m_player.m_canMoveCollider);
        return this;
    }
    
    /// <summary>
    /// This overload resets m_isMoveTargetPosition to cell mode, because the instance is reused.
    /// </summary>
    public Goal Init(PlayerAI playerAi, Point2D origin, Point2D target)
    {
        m_state = GoalState.None;
        m_playerAi = playerAi;
        m_isMoveTargetPosition = false;
        m_target = target;

        // The path starts at the given origin rather than at the player's cell.
        MMapManager.Instance.FindPath(ref m_path, origin, m_target, m_playerAi.m_player.m_canMoveCollider);
        return this;
    }

    /// <summary>
    /// Takes a prebuilt path as is; m_target keeps whatever an earlier Init stored.
    /// </summary>
    public Goal Init(PlayerAI playerAi, MSearchNode path)
    {
        m_state = GoalState.None;
        m_playerAi = playerAi;
        m_isMoveTargetPosition = false;
        m_path = path;
        return this;
    }

    public override void Update(ref MDirection.Direction direction, ref PlayerAI.ActionType actionType)
    {
        if (m_state == GoalState.None)
        {
            m_state = GoalState.Play;
        }
        
        switch (m_state)
        {
            case Goal.GoalState.None:
                break;
            case Goal.GoalState.Play:
                {
                    // Path exhausted or absent: cell mode succeeds, while position mode steers
                    // directly toward m_targetPosition.
                    if (m_path == null)
                    {
                        if (m_isMoveTargetPosition == false)
                        {
                            direction = MDirection.Direction.None;
                            m_state = GoalState.Success;
                            return;
                        }
                        
                        Vector3 movePos = m_playerAi.m_player.m_transform.position;
                        Vector3 moveDirection = m_targetPosition - movePos;
                        moveDirection.z = 0;

                        float xDistance = Mathf.Abs(m_targetPosition.x - movePos.x);
                        float yDistance = Mathf.Abs(m_targetPosition.y - movePos.y);
                        
                        // Manhattan check; with a target at (3, 2) and the player at (2.9, 1.95)
                        // the sum is 0.1 + 0.05 = 0.15, which is not below the 0.15 margin, so
                        // movement continues.
                        if (xDistance + yDistance < m_targetPositionMargin)
                        {
                            direction = MDirection.Direction.None;
                            m_state = GoalState.Success;
                            return;
                        }
                        
                        // Moves along the axis with the larger gap, with ties going to the
                        // vertical axis; for example, an x gap of 0.1 and a y gap of 0.5 yield Up
                        // or Down by the sign of the y difference.
                        if (xDistance > yDistance)
                        {
                            if (moveDirection.x > 0)
                            {
                                direction = MDirection.Direction.Right;
                            }
                            else
                            {
                                direction = MDirection.Direction.Left;
                            }
                        }
                        else
                        {
                            if (moveDirection.y > 0)
                            {
                                direction = MDirection.Direction.Up;
                            }
                            else
                            {
                                direction = MDirection.Direction.Down;
                            }
                        }
                    }
                    else if (m_path.position == m_playerAi.m_position)
                    {
                        // The AI has reached this node, so the path advances; this call sets no
                        // new direction, and the next Update steers toward the following node.
                        m_path = m_path.next;
                        
                        // In position mode an exhausted path is not finished here; the next Update
                        // takes the free-steering branch.
                        if (m_path == null && m_isMoveTargetPosition == false)
                        {
                            direction = MDirection.Direction.None;
                            m_state = GoalState.Success;
                            return;
                        }
                    }
                    else
                    {
                        // A next node that is no longer passable for m_canMoveCollider fails the
                        // move rather than walking into it.
                        if (MMapManager.Instance.IsCanMovePoint(m_path.position, m_playerAi.m_canMoveCollider) == false)
                        {
                            direction = MDirection.Direction.None;
                            m_state = GoalState.Fail;
                            return;
                        }

                        
                        // The difference between the next node and the AI's cell is turned into a
                        // direction; when GetDirection returns None, the goal fails with a log
                        // line.
                        Point2D step = m_path.position - m_playerAi.m_position;
                        direction = MDirection.GetDirection(step);

                        if (direction == MDirection.Direction.None)
                        {
                            Debug.Log($"{step} = {m_path.position} - {m_playerAi.m_position} 방향이 None 이라 이동실패");
                            m_state = GoalState.Fail;
                        }
                    }

                    break;
                }

            case Goal.GoalState.Success:
                break;
            case Goal.GoalState.Fail:
                break;
            default:
                break;
        }
    }
}
