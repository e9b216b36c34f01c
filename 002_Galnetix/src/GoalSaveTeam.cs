/*
 * Finds the first teammate in Balloon_lock state that the AI can path to, then sets up a move
 * sub-goal toward that teammate's world position. If no such teammate exists, the goal ends as
 * Success at once.
 */
using PririRix;
using UnityEngine;

public class GoalSaveTeam : ComposeGoal
{
    public GoalSaveTeam()
    {
        this.m_goalName = GoalName.GoalSaveTeam;
    }

    public override Goal Init(PlayerAI playerAi)
    {
        // InitGoal always overwrites this, leaving Success or Play.
        m_state = GoalState.None;

        this.m_playerAi = playerAi;
        InitGoal();

        RecycleData();
        return this;
    }
    private void RecycleData()
    {
    }

    private void InitGoal()
    {
        Vector3 teamPosition = Vector3.zero;
        for (int i = 0; i < m_playerAi.m_teams.Count; i++)
        {
            MPlayer team = m_playerAi.m_teams[i];
            if (team.m_currentState == MUnit.State.Balloon_lock)
            {
                MSearchNode path = null;
                // Only whether a path exists matters here; the path itself is not kept, and the
                // move goal gets a position instead.
                if (MMapManager.Instance.FindPath(ref path, m_playerAi.m_position, team.m_position, m_playerAi.m_canMoveCollider, null)
                )
                {
                    teamPosition = team.m_transform.position;
                    break;
                }
            }
        }

        // A teammate position still at Vector3.zero means the loop found no reachable locked
        // teammate.
        if (teamPosition == Vector3.zero)
        {
            m_state = GoalState.Success;
            return;
        }
        else
        {
            AddSubGoal(m_playerAi.m_goalMove.Init(m_playerAi, teamPosition));
        }
        m_state = GoalState.Play;
    }
}
