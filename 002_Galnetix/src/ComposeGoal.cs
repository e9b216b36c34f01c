/*
 * Runs a fixed sequence of sub-goals in order, updating only the current one on each call and
 * passing the caller's direction and action references to it. A sub-goal in Success moves the
 * index on, one in Fail makes the whole goal fail, and passing the last sub-goal makes it succeed.
 * After Success or Fail, Update does nothing more.
 */
using UnityEngine;

public class ComposeGoal : Goal 
{        
	private Goal[] m_goals;
	private int m_currentIndex;

    public ComposeGoal()
	{
	}
	
	/// <summary>
	/// Replaces any earlier list and restarts at the first sub-goal. With no arguments the array is
	/// empty, so the next Update goes straight to Success.
	/// </summary>
	public void AddSubGoal(params Goal[] goals)
	{
		m_state = GoalState.None;
		m_goals = goals;
		m_currentIndex = 0;
	}

    public override void Update(ref PririRix.MDirection.Direction direction, ref PlayerAI.ActionType actionType)
    {
        if( m_state == GoalState.None )
        {
            m_state = GoalState.Play;
        }

        switch (m_state)
        {
            case GoalState.None:
                break;
            case GoalState.Play:
                {
                    if (m_goals == null)
                    {
                        Debug.Log( GetType() + " m_goals is null " );
                    }

                    if (m_currentIndex >= m_goals.Length)
                    {
                        m_state = GoalState.Success;
                    }
                    else
                    {
                        Goal goal = m_goals[m_currentIndex];
                        goal.Update(ref direction, ref actionType);

                        // A sub-goal still in None leaves this goal's state as it is, so the same
                        // sub-goal is updated again on the next call.
                        switch (goal.m_state)
                        {
                            case GoalState.None: break;
                            case GoalState.Play: m_state = GoalState.Play; break;
                            case GoalState.Success: m_currentIndex++; break;
                            case GoalState.Fail: m_state = GoalState.Fail; break;
                        }
                    }
                }
                break;
            case GoalState.Success: break;
            case GoalState.Fail: break;
        }
    }
}
