/*
 * Attacks from where the AI stands. If it holds a bubble, an enemy can be hit from a bubble on its
 * cell and isCanLiveMakeBubble finds an escape, it drops the bubble and then follows the escape
 * path. Any other outcome ends as Fail with no sub-goals.
 */
using UnityEngine;
using PririRix;

public class GoalFight : ComposeGoal
{
    public GoalFight()
    {
        m_goalName = GoalName.GoalFight;
    }

    public override Goal Init(PlayerAI playerAi)
    {
        m_state = GoalState.None;
        m_playerAi = playerAi;
        InitGoal();
        return this;
    }
    
    private void InitGoal()
    {
        if (m_playerAi.m_player.IsHaveBubble() == false)
        {
            m_state = GoalState.Fail;
            return;
        }

        if (m_playerAi.CanAttackEnemyFromBubble(m_playerAi.m_position))
        {
            MSearchNode liveOverlapPath = null;
            Point2D livePosition = null;
            
            // liveOverlapPath is filled by this check and becomes the move sub-goal's path, so the
            // AI follows exactly the escape route that was found.
            if (m_playerAi.isCanLiveMakeBubble(ref liveOverlapPath, ref livePosition, m_playerAi.m_position,
                m_playerAi.m_bubblePower, PlayerAI.DangerReason.None))
            {
                AddSubGoal(new Goal[]
                {
                    m_playerAi.m_goalMakeBubble.Init(m_playerAi),
                    m_playerAi.m_goalMove.Init(m_playerAi, liveOverlapPath)
                });
                
                m_state = GoalState.Play;
                return;
            }
        }

        m_state = GoalState.Fail;
    }
}
