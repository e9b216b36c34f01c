/*
 * Looks for a push direction in which a bubble dropped on the AI's cell would slide far enough to
 * reach an enemy, then scripts the push. The script drops the bubble, steps one cell toward
 * MDirection.Inverse of that direction, and walks back along the direction into the bubble. Having
 * no bubble or no push ability ends the goal as Fail. Finding no killing push ends it as Success
 * with no sub-goals.
 */
using UnityEngine;
using PririRix;

public class GoalBubbleKick : ComposeGoal
{
    public GoalBubbleKick()
    {
        m_goalName = GoalName.GoalBubbleKick;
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
        if (m_playerAi.m_player.IsHaveBubble() == false)
        {
            m_state = GoalState.Fail;
            return;
        }

        if(m_playerAi.m_player.m_isCanPushBubble == false)
        {
            m_state = GoalState.Fail;
            return;
        }
        
        bool anyPushKill = false;

        MDirection.Direction pushDir = MDirection.Direction.None;
        // Directions are tried as enum values 0 to 3; on a break, pushDir keeps the winning
        // direction that the sub-goals below use.
        for (int i = 0; i < 4; i++)
        {
            pushDir = (MDirection.Direction)i;

            Point2D pushOrigin = m_playerAi.m_position;
            int pushResultCount = 0;
            
            // The cell at m_position minus pushDir is the one the AI backs into before pushing, so
            // it must be free of danger.
            if(m_playerAi.GetDanger(pushOrigin - pushDir) != PlayerAI.DangerReason.None)
                continue;

            if (MMapManager.Instance.GetPushResultPoint(ref pushOrigin, ref pushResultCount, m_playerAi.m_position, pushDir)
                == false)
                continue;
            
            // A push counts only when GetPushResultPoint reports a count above m_bubblePower;
            // pushOrigin then holds the end point handed to CanAttackEnemyFromBubble.
            if (pushResultCount <= m_playerAi.m_bubblePower)
                continue;
            
            if (m_playerAi.CanAttackEnemyFromBubble(pushOrigin))
            {
                anyPushKill = true;
                break;
            }
        }

        if (anyPushKill == false)
        {
            m_state = GoalState.Success;
            return;
        }
        
        AddSubGoal(new Goal[]
        {
            m_playerAi.m_goalMakeBubble.Init(m_playerAi),
            new GoalMovePoint().Init(m_playerAi, m_playerAi.m_position, MDirection.Inverse(pushDir)),
            new GoalMovePoint().Init(m_playerAi, m_playerAi.m_position + MDirection.Inverse(pushDir), pushDir)
        });
        m_state = GoalState.Play;
    }
}
