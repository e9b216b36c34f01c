/*
 * Runs an array of sub-goals one at a time and passes each Update's direction and action outputs
 * through to the current sub-goal, moving on when that sub-goal reports Success. The composite
 * becomes Success once every sub-goal has succeeded, and becomes Fail as soon as one fails;
 * AddSubGoal must run before Update because Update reads m_goals.
 */
using PririRix;

public class GoalPatternCompose : GoalPattern
{
    private Goal[] m_goals;
    private int m_currentIndex; // 현재 진행중인 조합 골인덱스
    public GoalPatternCompose()
    {
    }

    /// <summary>
    /// 서브골을 조합한다.
    /// </summary>
    public void AddSubGoal(params Goal[] goals)
    {
        // Resetting state and index lets the same composite be reused for a new sequence.
        m_state = GoalState.None;

        m_goals = goals;
        m_currentIndex = 0;
    }

    public override void Update(ref MDirection.Direction direction, ref PlayerAI.ActionType actionType)
    {
        // None is promoted to Play here, so the None case of the switch below is not reached.
        if (m_state == GoalState.None)
        {
            m_state = GoalState.Play;
        }

        switch (m_state)
        {
            case GoalState.None:
                break;
            case GoalState.Play:
                // 전부 다 끝까지 수행했으면 성공
                if (m_currentIndex >= m_goals.Length)
                {
                    m_state = GoalState.Success;
                    break;
                }

                var goal = m_goals[m_currentIndex];
                goal.Update(ref direction, ref actionType);

                switch (goal.m_state)
                {
                    case GoalState.None:
                        break;
                    case GoalState.Play:
                        m_state = GoalState.Play;
                        break;
                    case GoalState.Success:
                        // The next sub-goal is not run in this call; it starts on the following
                        // Update.
                        m_currentIndex++;
                        break;
                    case GoalState.Fail:
                        m_state = GoalState.Fail;
                        break;
                    default:
                        break;
                }
                break;
            // Success and Fail are terminal: Update does nothing until AddSubGoal resets the
            // state.
            case GoalState.Success:

                break;
            case GoalState.Fail:

                break;
            default:
                break;
        }
    }
}
