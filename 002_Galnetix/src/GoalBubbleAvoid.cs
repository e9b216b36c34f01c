/*
 * Moves the AI off a cell that GetDanger flags, by picking the best-scoring reachable path that
 * does not run through the same kind of danger. InitGoal either finishes at once or queues one
 * move sub-goal along the chosen path and enters Play. It finishes with Success when the cell is
 * already safe, and with Fail when no path fits.
 */
using UnityEngine;
using System.Collections.Generic;
using PririRix;

public class GoalBubbleAvoid : ComposeGoal
{
    public GoalBubbleAvoid()
    {
        m_goalName = GoalName.GoalBubbleAvoid;
    }

    public override Goal Init(PlayerAI playerAi)
    {
        m_state = GoalState.None;
        m_playerAi = playerAi;

        return InitGoal();
    }

    private Goal InitGoal()
    {
        Dictionary<Point2D, MSearchNode> paths = new Dictionary<Point2D, MSearchNode>();
        Dictionary<Point2D, MSearchNode> scorePaths = new Dictionary<Point2D, MSearchNode>();
        // Only the danger reason at the current cell is taken; every candidate path is later
        // tested against this same reason.
        PlayerAI.DangerReason danger = m_playerAi.GetDanger(m_playerAi.m_position);
        
        if (danger == PlayerAI.DangerReason.None)
        {
            m_state = GoalState.Success;
            return this;
        }

        if (m_playerAi.GetLivePath(ref paths) == false)
        {
            m_state = GoalState.Fail;
            return this;
        }

        // Set when at least one path passes the filter; without one there is nothing to score and
        // the goal fails.
        bool anySafePath = false;
        foreach (KeyValuePair<Point2D, MSearchNode> pair in paths)
        {
            if(m_playerAi.IsDangerPath(pair.Value, danger) == false)
            {
                // Only paths for which IsDangerPath returns false for this reason are kept as
                // candidates.
                scorePaths.Add(pair.Key, pair.Value);
                anySafePath = true;
            }
        }

        if (anySafePath == false)
        {
            m_state = GoalState.Fail;
            return this;
        }

        Point2D target = null;
        MSearchNode path = null;
        // Score bounds of -100 and 100 are passed as they stand; target is filled too, but only
        // the path feeds the move sub-goal.
        if (m_playerAi.GetBestSafeScorePath(ref target, ref path, scorePaths, -100, 100) == false)
        {
            m_state = GoalState.Fail;
            return this;
        }

        AddSubGoal(new Goal[]
        {
            m_playerAi.m_goalMove.Init(m_playerAi, path)
        });
        m_state = GoalState.Play;

        return this;
    }
}
