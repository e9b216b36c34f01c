/// <summary>
/// Composite goal whose Init fails unless the player has a bubble and CanBrokenBlockCount at its
/// position is positive. If isCanLiveMakeBubble then returns true, Init queues making a bubble
/// followed by moving to the node that call filled in, and sets Play. Every other outcome leaves
/// the state at Fail.
/// </summary>
public class GoalBlockBroken : ComposeGoal
{
    public GoalBlockBroken()
    {
        m_goalName = GoalName.GoalBlockBroken;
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
        if (!m_playerAi.m_player.IsHaveBubble())
        {
            m_state = GoalState.Fail;
            return;
        }

        if (m_playerAi.CanBrokenBlockCount(m_playerAi.m_position) > 0)
        {
            PririRix.MSearchNode node = null;
            Point2D makePoint = null;
            if ( m_playerAi.isCanLiveMakeBubble(
                ref node, 
                ref makePoint, 
                m_playerAi.m_position, 
                m_playerAi.m_bubblePower,
                PlayerAI.DangerReason.None) )
            {
                AddSubGoal(
                        m_playerAi.m_goalMakeBubble.Init(m_playerAi),
                        m_playerAi.m_goalMove.Init(m_playerAi, node)
                        );

                m_state = GoalState.Play;
                return;
            }
        }

        m_state = GoalState.Fail;
    }
}
