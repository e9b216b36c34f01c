/*
 * Walks the AI to the best-scoring non-debuff item it can reach safely. InitGoal first prunes
 * MItemManager's shared item list of entries whose cell holds no item or a dead one. It then
 * collects one safe path per item position and lets GetBestSafeScorePath pick among them before
 * queuing a single move.
 */
using UnityEngine;
using System.Collections.Generic;
using PririRix;

public class GoalItemTake : ComposeGoal
{
    private List<MItem> m_items = new List<MItem>();
    /// <summary>
    /// Maps item position to its safe path; RecycleData clears it on every Init so a reused
    /// instance starts empty.
    /// </summary>
    private Dictionary<Point2D, MSearchNode> m_canTakenPath = new Dictionary<Point2D, MSearchNode>();
    public GoalItemTake()
    {
        m_goalName = GoalName.GoalItemTake;
    }

    public override Goal Init(PlayerAI playerAi)
    {
        m_state = GoalState.None;
        m_playerAi = playerAi;

        RecycleData();
        InitGoal();
        
        return this;
    }

    private void RecycleData()
    {
        m_items.Clear();
        m_canTakenPath.Clear();
    }
    
    private void InitGoal()
    {
        for (int i = 0; i < MItemManager.Instance.m_itemList.Count; i++)
        {
            MItem item = MItemManager.Instance.m_itemList[i];
            Point2D itemPos = item.m_position;
            if(MItemManager.Instance.GetItem(itemPos) == null)
            {
                // Removing in place and stepping i back keeps the next entry from being skipped;
                // for example, removing index 2 shifts the old index 3 into slot 2, which the next
                // pass reads.
                MItemManager.Instance.m_itemList.RemoveAt(i);
                i--;
                continue;
            }
            
            if (MItemManager.Instance.GetItem(itemPos).m_alive == false)
            {
                MItemManager.Instance.m_itemList.RemoveAt(i);
                i--;
                continue;
            }

            // An item under the AI needs no move, so it is not a candidate.
            if (m_playerAi.m_position == itemPos)
            {
                continue;
            }
            
            if (MItem.IsDeBuffItem(item.m_id))
            {
                continue;
            }

            // Only the first item seen at a position gets a path, as dictionary keys must be
            // unique.
            if (m_canTakenPath.ContainsKey(itemPos))
            {
                continue;
            }

            MSearchNode path = null;
            // DangerReason.None is passed, so the path must avoid every kind of danger.
            if (m_playerAi.GetSafePathToPoint(itemPos, PlayerAI.DangerReason.None, ref path))
            {
                m_canTakenPath.Add(itemPos, path);
            }
        }

        // With no safe path to any item the goal fails before scoring.
        if(m_canTakenPath.Count== 0)
        {
            m_state = GoalState.Fail;
            return;
        }

        Point2D target = null;
        MSearchNode path2 = null;
        if (m_playerAi.GetBestSafeScorePath(ref target, ref path2, m_canTakenPath, -100, 100) == false)
        {
            m_state = GoalState.Fail;
            return;
        }

        AddSubGoal(new Goal[]
        {
            m_playerAi.m_goalMove.Init(m_playerAi, path2)
        });
        m_state = GoalState.Play;
    }
}
