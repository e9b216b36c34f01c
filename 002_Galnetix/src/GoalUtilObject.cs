/*
 * Scans the nine cells centred on the AI for a unique, ready FloopyObject056. An object counts as
 * usable when one of its arrival points gives the AI a gain on a block or an enemy and a safe path
 * reaches the object's action bubble point. For the first usable object, a move sub-goal and a
 * bubble-making sub-goal are queued and the goal enters Play; otherwise it fails.
 */
using System.Collections.Generic;
using PririRix;
using UnityEngine;

public class GoalUtilObject : ComposeGoal
{
    /// <summary>
    /// Reused across Init calls and cleared before each scan.
    /// </summary>
    private List<Point2D> points = new List<Point2D>();
    public GoalUtilObject()
    {
        this.m_goalName = GoalName.GoalUtilObject;
    }
    public override Goal Init(PlayerAI playerAi)
    {
        m_state = GoalState.None;
        this.m_playerAi = playerAi;
        InitGoal();
        return this;
    }

    private void InitGoal()
    {
        points.Clear();
        Point2D.GetNinePointFromCenter(m_playerAi.m_position, ref points);

        for (int i = 0; i < points.Count; i++)
        {
            var nextPoint = points[i];
            // Out-of-world cells are skipped before the object lookup.
            if (MMapManager.Instance.IsInWorld(nextPoint) == false) continue;

            var obj = MObjectManager.Instance.GetObject(nextPoint);
            if (obj == null) continue;
            if (obj.m_isUnique == false) continue;

            // The first usable object wins, so later cells are never examined.
            if (obj is FloopyObject056 && IsCanUse(obj as FloopyObject056))
            {
                m_state = GoalState.Play;
                return;
            }
        }
        m_state = GoalState.Fail;
    }

    private bool IsCanUse(FloopyObject056 obj)
    {
        if (obj.IsReady() == false) return false;

        var arrivePoints = new List<Point2D>();
        obj.ArrivePoints(ref arrivePoints);

        List<MSpace> gainsSpace = new List<MSpace>();
        for (int i = 0; i < arrivePoints.Count; i++)
        {
            gainsSpace.Clear();
            m_playerAi.GetGainsPoint(ref gainsSpace, arrivePoints[i]);

            if (gainsSpace.Count == 0) continue;
            for (int g = 0; g < gainsSpace.Count; g++)
            {
                var space = gainsSpace[g];
                // Only blocks and enemies make an arrival point worth using.
                if ((space is MBlock) == false && m_playerAi.IsEnemy(space) == false) continue;
                var startPoint = obj.GetActionBubblePoint();
                MSearchNode path = null;
                // The path is computed to the object's action bubble point, which is the same for
                // every arrival point and space.
                if (m_playerAi.GetSafePathToPoint(startPoint, PlayerAI.DangerReason.None, ref path) == false) continue;

                // The check has a side effect: queuing the move and then the bubble goal happens
                // here, before returning true.
                AddSubGoal(m_playerAi.m_goalMove.Init(m_playerAi, path), m_playerAi.m_goalMakeBubble.Init(m_playerAi));
                return true;
            }
        }
        return false;
    }
}
