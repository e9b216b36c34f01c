/*
 * Decides whether a bubble thrown in the AI's facing direction would land where an enemy can be
 * hit, and if so performs the throw. InitGoal checks throw ability, a cooldown, bubble
 * availability, the landing point, an escape from a dropped bubble and the hit test, failing on
 * the first check that does not hold. Update then makes a bubble if none lies under the AI. Once
 * one exists it throws on a later call and stamps m_lastThrowTime for the next cooldown check.
 */
using UnityEngine;
using PririRix;

public class GoalBubbleThrow : Goal
{
    /// <summary>
    /// Set only when Update issues a throw; with m_throwCoolTime it gates InitGoal, and at their
    /// starting values InitGoal fails until Time.time reaches one second.
    /// </summary>
    private float m_lastThrowTime = 0;
    /// <summary>
    /// Replaced on each accepted InitGoal by the flight time of the planned throw plus half a
    /// second.
    /// </summary>
    private float m_throwCoolTime = 1f;
    
    public GoalBubbleThrow()
    {
        m_goalName = GoalName.GoalBubbleThrow;
    }

    public override Goal Init(PlayerAI playerAi)
    {
        m_state = GoalState.None;
        m_playerAi = playerAi;

        InitGoal();
        return this;
    }
    
    public void InitGoal()
    {
        if (m_playerAi.m_player.m_isCanThrowBubble == false)
        {
            m_state = GoalState.Fail;
            return;
        }

        if (Time.time - m_lastThrowTime < m_throwCoolTime)
        {
            m_state = GoalState.Fail;
            return;
        }
        
        MBubble curentBubble = MBubbleManager.Instance.GetBubble(m_playerAi.m_position);
        // With no bubble under the AI, one must be makeable here, because Update will issue
        // BubbleMake before it throws.
        if (curentBubble == null)
        {
            if (m_playerAi.m_player.IsHaveBubble() == false || MBubbleManager.Instance.IsCanMakeBubble(m_playerAi.m_position) == false)
            {
                m_state = GoalState.Fail;
                return;
            }
        }

        MDirection.Direction direction = m_playerAi.m_currentDirection;
        Point2D targetPos = new Point2D();
        float targetTime = 0f;
     
        if (MMapManager.Instance.GetThrowResultPoint(ref targetPos, ref targetTime, m_playerAi.m_position, direction) == false)
        {
            m_state = GoalState.Fail;
            return;
        }
        
        // For example, a targetTime of 0.8 gives 1.3 seconds after the throw before InitGoal
        // accepts another.
        m_throwCoolTime = targetTime + 0.5f;

        MSearchNode liveOverlapPath = null;
        Point2D livePosition = null;
        // The AI must be able to survive a bubble of its own power dropped on its cell, even
        // though this bubble is thrown away.
        if (m_playerAi.isCanLiveMakeBubble(ref liveOverlapPath, ref livePosition, m_playerAi.m_position, m_playerAi.m_bubblePower, PlayerAI.DangerReason.None) == false)
        {
            m_state = GoalState.Fail;
            return;
        }
        

        // The hit test uses the landing point from GetThrowResultPoint, not the AI's own cell.
        if (m_playerAi.CanAttackEnemyFromBubble(targetPos) == false)
        {
            m_state = GoalState.Fail;
            return;
        }        
        
        m_state = GoalState.Play;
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
                MBubble currentBubble = MBubbleManager.Instance.GetBubble(m_playerAi.m_position);
                // No bubble yet: this call only makes one and stays in Play, so the throw comes on
                // a later Update.
                if (currentBubble == null)
                {
                    actionType = PlayerAI.ActionType.BubbleMake;
                    break;
                }
                
                m_lastThrowTime = Time.time;
                actionType = PlayerAI.ActionType.BubbleThrow;
                
                m_state = GoalState.Success;
                break;
            case Goal.GoalState.Success:
                break;
            case Goal.GoalState.Fail:
                break;
            default:
                break;
        }
    }
}
