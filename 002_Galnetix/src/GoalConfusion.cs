/*
 * Sends the AI one cell in a random direction, choosing among the four neighbours that are free of
 * danger and open to movement with m_canMoveCollider. If no neighbour qualifies the goal fails.
 * Otherwise a single move sub-goal to the chosen cell runs.
 */
using UnityEngine;
using System.Collections.Generic;
using PririRix;

public class GoalConfusion : ComposeGoal
{
    public GoalConfusion()
    {
        m_goalName = GoalName.GoalConfusion;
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
        List<Point2D> emptyPointList = new List<Point2D>();
        
        for (int i = 0; i < 4; i++)
        {
            MDirection.Direction dir = (MDirection.Direction) i;
            Point2D targetPosition = m_playerAi.m_position + dir;

            // Any danger value above zero rules the neighbour out.
            if (m_playerAi.GetDanger(targetPosition) > 0)
                continue;
            
            // Movement is tested as a step from the current cell in that direction, not only by
            // looking at the target cell.
            if (MMapManager.Instance.IsCanMoveDirection(m_playerAi.m_position, dir, m_playerAi.m_canMoveCollider) ==
                false)
                continue;
            
            emptyPointList.Add(targetPosition);
        }

        if (emptyPointList.Count == 0)
        {
            m_state = GoalState.Fail;
            return;
        }
        
        // The cell is drawn with MSettings.Random over 0 and the candidate count.
        Point2D nextPosition = emptyPointList[MSettings.Random(0, emptyPointList.Count)];
        
        AddSubGoal(new Goal[]
        {
            m_playerAi.m_goalMove.Init(m_playerAi, nextPosition)
        });
        m_state = GoalState.Play;
    }
}
