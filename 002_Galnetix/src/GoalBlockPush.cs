/// <summary>
/// Composite goal whose Init tries Up, Right, Down and Left in that order. It takes the first
/// direction for which MBlockManager says the neighbouring cell can be pushed that way. It then
/// queues a move to the player's own position, followed by a GoalMovePoint step from there in that
/// direction, and sets Play. With no pushable neighbour the state is Fail.
/// </summary>
public class GoalBlockPush : ComposeGoal
{
    public GoalBlockPush()
    {
        m_goalName = GoalName.GoalBlockPush;
    }

    public override Goal Init(PlayerAI playerAi)
    {
        m_state = GoalState.None;
        m_playerAi = playerAi;

        InitGoal();

        return this;
    }

    public void InitGoal()
    {
        PririRix.MDirection.Direction direction = PririRix.MDirection.Direction.None;
        
        for (int i = 0; i < 4; i++)
        {
            direction = (PririRix.MDirection.Direction)i;

            Point2D blockPosition = m_playerAi.m_position + direction;

            if (MBlockManager.Instance.IsCanPush(blockPosition, direction))
            {
                AddSubGoal( 
                    m_playerAi.m_goalMove.Init(m_playerAi, (UnityEngine.Vector3)Point2D.GetVector(m_playerAi.m_position) ),
                    new GoalMovePoint().Init(m_playerAi, m_playerAi.m_position, direction)
                    );
                        
                m_state = GoalState.Play;
                return;
            }
        }

        m_state = GoalState.Fail;
    }
}
