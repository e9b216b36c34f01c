/// <summary>
/// Base for AI goals. It holds a name, a kind, a progress state and the owning PlayerAI as public
/// fields, so composite goals and callers read them directly. Init returns the goal itself so it
/// can be passed inline, and Update does nothing unless a subclass overrides it.
/// </summary>
public class Goal 
{
    public enum GoalState
	{
		None = 0,
		Play,
		Success,
		Fail,
	}

    public enum GoalType
    {
        None = 0,
        Single,
        Compose,
    }

    public enum GoalName
    {
        GoalBlockBroken = 0,
        GoalBlockPush,
        GoalBubbleAvoid,
        GoalBubbleKick,
        GoalBubbleThrow,
        GoalConfusion,
        GoalFight,
        GoalFindMove,
        GoalItemTake,
        GoalKillEnemy,
        GoalSaveTeam,
        GoalUtilObject,

        GoalMove,
        GoalMakeBubble,
    }

    public Goal.GoalName    m_goalName;
    public Goal.GoalState   m_state;
    public Goal.GoalType    m_type;
    public PlayerAI         m_playerAi;

    public Goal()
    {
    }

    public virtual Goal Init( PlayerAI playerAi )
    {
        return this;
    }
	        
    public virtual void Update( ref PririRix.MDirection.Direction direction, ref PlayerAI.ActionType actionType )
    {
    }
}
