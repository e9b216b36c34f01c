/*
 * Picks somewhere to walk while the AI still has a bubble. It tries the first reachable monster,
 * then an open cell beside a block, then the first reachable entry tile. Each finder fills the
 * caller's path through its ref argument as it tests routes with FindPath, and FindTarget stores
 * the winning point in m_targetPoint. InitGoal hands that path to the shared m_goalMove as the
 * only sub-goal. Having no bubble or no target ends the goal as Fail.
 */
using UnityEngine;
using System.Collections.Generic;
using PririRix;

public class GoalFindMove : ComposeGoal
{
    /// <summary>
    /// Holds the point chosen by the last FindTarget call; null after every finder fails.
    /// </summary>
    private Point2D m_targetPoint;
    public GoalFindMove()
    {
        m_goalName = GoalName.GoalFindMove;
    }

    public override Goal Init(PlayerAI playerAi)
    {
        m_state = GoalState.None;
        m_playerAi = playerAi;
        InitGoal();
        return this;
    }

    private Point2D FindBlock(ref MSearchNode path)
    {
        // Blocks are searched in rings around the AI at distances 1 through 9, so nearer rings
        // come first; order inside a ring follows GetRangePointList.
        for (int distance = 1; distance < 10; distance++)
        {
            List<Point2D> rangePoints = MMapManager.Instance.GetRangePointList(m_playerAi.m_position, distance, false);

            for (int i = 0; i < rangePoints.Count; i++)
            {
                Point2D foundPos = rangePoints[i];
                // Ring points can lie outside the map, so they are checked before the block
                // lookup.
                if (MMapManager.Instance.IsInWorld(foundPos) == false)
                    continue;

                MBlock block = MBlockManager.Instance.GetBlock(foundPos.X, foundPos.Y);
                
                if (block == null)
                    continue;

                for (int j = 0; j < 4; j++)
                {
                    MDirection.Direction dir = (MDirection.Direction)j;

                    // The destination is a neighbour of the block, not the block cell. That
                    // neighbour must be danger-free, the step from block to neighbour must be
                    // passable, and a path from the AI must exist.
                    Point2D reachPoint = foundPos + dir;
                    PlayerAI.DangerReason danger = m_playerAi.GetDanger(reachPoint);
                    if (danger > PlayerAI.DangerReason.None)
                        continue;

                    if (MMapManager.Instance.IsCanMoveDirection(foundPos, dir, m_playerAi.m_canMoveCollider) == false)
                        continue;
                    
                    bool isFindPath = MMapManager.Instance.FindPath(ref path, m_playerAi.m_position, reachPoint, m_playerAi.m_canMoveCollider);

                    if (isFindPath)
                    {
                        return reachPoint;
                    }
                }
            }
        }

       
        // Fallback when no ring up to distance 9 gave a reachable side: every map cell is scanned
        // column by column with the same tests, using the block's own m_position.
        for (int w = 0; w < MMapManager.Instance.m_mapWidth; w++)
        {
            for (int h = 0; h < MMapManager.Instance.m_mapHeight; h++)
            {
                MBlock block = MBlockManager.Instance.GetBlock(w, h);
                if (block == null)
                    continue;
                
                Point2D blockPos = block.m_position;
                
                for (int j = 0; j < 4; j++)
                {
                    MDirection.Direction dir = (MDirection.Direction)j;
                    Point2D reachPoint = blockPos + dir;
                    
                    PlayerAI.DangerReason danger = m_playerAi.GetDanger(reachPoint);
                    if (danger > PlayerAI.DangerReason.None)
                        continue;

                    if (MMapManager.Instance.IsCanMoveDirection(blockPos, dir, m_playerAi.m_canMoveCollider) == false)
                        continue;
                    
                    bool isFindPath = MMapManager.Instance.FindPath(ref path, m_playerAi.m_position, reachPoint, m_playerAi.m_canMoveCollider);

                    if (isFindPath)
                    {
                        return reachPoint;
                    }
                }
            }
        }
        
        // Null means no block has a safe, reachable side.
        return null;
    }

    private Point2D FIndMonster(ref MSearchNode path)
    {
        // Monsters are tried in list order and the first one with a path wins, whatever its
        // distance.
        for (int i = 0; i < MUnitManager.Instance.m_monsterList.Count; i++)
        {
            Point2D findPoint = MUnitManager.Instance.m_monsterList[i].m_position;
            bool isFindPath = MMapManager.Instance.FindPath(ref path, m_playerAi.m_position, findPoint, m_playerAi.m_canMoveCollider);

            if (isFindPath)
            {
                return findPoint;
            }
        }

        return null;
    }

    private Point2D FindTile(ref MSearchNode path)
    {
        // Entry tiles from m_enterTargets are the last resort; the tile cell itself is the
        // destination.
        List<MTile> tileList = MTileManager.Instance.m_enterTargets;
        for (int i = 0; i < tileList.Count; i++)
        {
            Point2D findPoint = tileList[i].m_position;
            bool isFindPath = MMapManager.Instance.FindPath(ref path, m_playerAi.m_position, findPoint, m_playerAi.m_canMoveCollider);

            if (isFindPath)
            {
                return findPoint;
            }
        }
        
        return null;
    }

    private bool FindTarget(ref MSearchNode path)
    {
        // Priority is monster, then block, then tile; the path left by the successful finder is
        // the one the move uses.
        m_targetPoint = FIndMonster(ref path);
        if (m_targetPoint != null)
            return true;
        
        m_targetPoint = FindBlock(ref path);
        if (m_targetPoint != null)
            return true;

        m_targetPoint = FindTile(ref path);
        if (m_targetPoint != null)
            return true;

        return false;
    }

    private void InitGoal()
    {
        // Without a bubble in hand no search is attempted.
        if (m_playerAi.m_player.IsHaveBubble() == false)
        {
            m_state = GoalState.Fail;
            return;
        }

        MSearchNode findedPath = null;

        if (FindTarget(ref findedPath) == false)
        {
            m_state = GoalState.Fail;
            return;
        }

        AddSubGoal(new Goal[]
        {
            m_playerAi.m_goalMove.Init(m_playerAi, findedPath)
        });
        m_state = GoalState.Play;
        return;
    }
}
