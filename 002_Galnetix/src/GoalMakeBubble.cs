/*
 * Issues a single BubbleMake action on the AI's current cell. It needs the danger there to be no
 * worse than DangerReason.Bubble, the player to report it can make a bubble at that cell, and
 * m_isFulling to be unset. The goal finishes on its first Update in Play: Success after issuing
 * the action, or Fail with ActionType.None.
 */
using UnityEngine;
using PririRix;

public class GoalMakeBubble : Goal
{
    public GoalMakeBubble()
    {
        m_goalName = GoalName.GoalMakeBubble;
    }

    public override Goal Init(PlayerAI playerAi)
    {
        // Init only resets state; every check waits for Update, so it uses the conditions of the
        // frame in which the action is issued.
        m_state = GoalState.None;
        m_playerAi = playerAi;
        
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
                // Danger values up to Bubble are tolerated, so standing in range of bubbles does
                // not stop a drop; anything ranked above Bubble fails the goal.
                if (m_playerAi.GetDanger(m_playerAi.m_position) > PlayerAI.DangerReason.Bubble)
                {
                    actionType =PlayerAI.ActionType.None;
                    m_state = GoalState.Fail;
                    return;
                }

                if (m_playerAi.m_player.IsCanMakeBubble(m_playerAi.m_position) == false)
                {
                    actionType =PlayerAI.ActionType.None;
                    m_state = GoalState.Fail;
                    return;
                }
                
                if (m_playerAi.m_player.m_isFulling)
                {
                    actionType =PlayerAI.ActionType.None;
                    m_state = GoalState.Fail;
                    return;
                }
                
                actionType = PlayerAI.ActionType.BubbleMake;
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
