/*
 * Scripts a double push. It drops a bubble, steps one cell toward MDirection.Inverse of Left and
 * then back Left into it, and repeats the drop and both steps toward Right. The goal needs push
 * ability and at least two makeable bubbles, and it builds all six sub-goals at once.
 */
using UnityEngine;
using PririRix;

public class GoalPatter3 : GoalPatternCompose
{
    public GoalPatter3()
    {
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
        if (m_playerAi.m_player.m_isCanPushBubble == false)
        {
            m_state = GoalState.Fail;
            return;
        }
        
        if (m_playerAi.m_player.GetCanMakeBubbleCount() < 2)
        {
            m_state = GoalState.Fail;
            return;
        }
        

        // Every cell argument is read from m_position now, before any step runs, so the second
        // pair of moves starts from the original cell; the second drop uses a new GoalMakeBubble
        // rather than the shared m_goalMakeBubble already in the list.
        AddSubGoal(new Goal[]
        {
            m_playerAi.m_goalMakeBubble.Init(m_playerAi),
            new GoalMovePoint().Init(m_playerAi, m_playerAi.m_position, MDirection.Inverse(MDirection.Direction.Left)),
            new GoalMovePoint().Init(m_playerAi, m_playerAi.m_position + MDirection.Inverse(MDirection.Direction.Left), MDirection.Direction.Left),
            new GoalMakeBubble().Init(m_playerAi),
            new GoalMovePoint().Init(m_playerAi, m_playerAi.m_position, MDirection.Inverse(MDirection.Direction.Right)),
            new GoalMovePoint().Init(m_playerAi, m_playerAi.m_position + MDirection.Inverse(MDirection.Direction.Right), MDirection.Direction.Right),
        });

        m_state = GoalState.Play;
    }
}
