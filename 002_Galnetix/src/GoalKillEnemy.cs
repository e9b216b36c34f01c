/*
 * Moves the AI onto a target that is in the Balloon_lock state and reachable by FindPath. Enemy
 * players are searched first, then monsters flagged m_isEnemy, then bosses flagged the same way.
 * No loop breaks on a match, so within a list the last reachable match sets targetPos. The move
 * goes to the target's transform position, so the shared m_goalMove runs in its world-position
 * mode. When nothing qualifies the goal ends as Success without sub-goals.
 */
using UnityEngine;
using PririRix;

public class GoalKillEnemy : ComposeGoal
{
    public GoalKillEnemy()
    {
        m_goalName = GoalName.GoalKillEnemy;
    }

    public override Goal Init(PlayerAI playerAi)
    {
        m_state = GoalState.None;
        m_playerAi = playerAi;
        InitGoal();

        RecycleData();
        return this;
    }

    private void RecycleData()
    {
    }

    private void InitGoal()
    {
        bool isHaveTarget = false;
        // World position of the chosen target rather than its cell; GoalMove rounds it to a cell
        // for its own pathing.
        Vector3 targetPos = Vector3.zero;
        
        // isHaveTarget is still false at this point, so the enemy player scan runs every time.
        if (isHaveTarget == false)
        {
            for (int i = 0; i < m_playerAi.m_enemys.Count; i++)
            {
                MPlayer enemy = m_playerAi.m_enemys[i];
                if (enemy.m_currentState == MUnit.State.Balloon_lock)
                {
                    MSearchNode path = null;
                    // The path found here only proves reachability; GoalMove computes its own path
                    // from the target position.
                    if (MMapManager.Instance.FindPath(ref path, m_playerAi.m_position, enemy.m_position, m_playerAi.m_canMoveCollider) == false)
                    {
                        continue;
                    }

                    targetPos = enemy.m_transform.position;
                    isHaveTarget = true;
                }
            }
        }
    
        if(isHaveTarget == false)
        {
            for (int i = 0; i < MUnitManager.Instance.m_monsterList.Count; i++)
            {
                MUnit monster = MUnitManager.Instance.m_monsterList[i];
                // Monsters not marked as enemies are ignored even when locked.
                if (monster.m_isEnemy == false)
                    continue;
                
                if (monster.m_currentState == MUnit.State.Balloon_lock)
                {
                    MSearchNode path = null;
                    if (MMapManager.Instance.FindPath(ref path, m_playerAi.m_position, monster.m_position, m_playerAi.m_canMoveCollider) == false)
                    {
                        continue;
                    }

                    targetPos = monster.m_transform.position;
                    isHaveTarget = true;
                }
            }
        }
        
        if(isHaveTarget == false)
        {
            for (int i = 0; i < MUnitManager.Instance.m_bossList.Count; i++)
            {
                MUnit boss = MUnitManager.Instance.m_bossList[i];
                // Bosses follow the same rule as monsters: only those marked m_isEnemy count.
                if (boss.m_isEnemy == false)
                    continue;
                
                if (boss.m_currentState == MUnit.State.Balloon_lock)
                {
                    MSearchNode path = null;
                    if (MMapManager.Instance.FindPath(ref path, m_playerAi.m_position, boss.m_position, m_playerAi.m_canMoveCollider) == false)
                    {
                        continue;
                    }

                    targetPos = boss.m_transform.position;
                    isHaveTarget = true;
                }
            }
        }

        // Having no locked, reachable target counts as Success, not Fail.
        if (isHaveTarget == false)
        {
            m_state = GoalState.Success;
            return;
        }
        
        AddSubGoal(new Goal[]
        {
            m_playerAi.m_goalMove.Init(m_playerAi, targetPos)
        });
        m_state = GoalState.Play;
    }
}
