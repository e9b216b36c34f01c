/*
 * Throws four bubbles, one for each direction value 0 to 3, turning to face each direction before
 * making and throwing. Each Update does at most one of these things: turn, wait on the cooldown,
 * make a bubble, or throw. InitGoal requires throw ability and at least four makeable bubbles.
 */
using UnityEngine;
using PririRix;

public class GoalPatter2 : GoalPattern
{
    private float m_lastThrowTime = 0;
    private float m_throwCoolTime = 0;
    /// <summary>
    /// Counts completed throws and doubles as the index of the next direction to face.
    /// </summary>
    private int m_throwCount = 0;
    
    public GoalPatter2()
    {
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
        if (m_playerAi.m_player.m_isCanThrowBubble == false)
        {
            m_state = GoalState.Fail;
            return;
        }
        
        if (m_playerAi.m_player.GetCanMakeBubbleCount() < 4)
        {
            m_state = GoalState.Fail;
            return;
        }

        // Reset on each successful InitGoal so a reused instance starts again from direction 0.
        m_throwCount = 0;
        m_state = GoalState.Play;
    }
    
    public override void Update(ref MDirection.Direction direction, ref PlayerAI.ActionType actionType)
    {
        if (m_state == GoalState.None)
        {
            m_state = GoalState.Play;
        }

        MDirection.Direction targetDir = (MDirection.Direction)m_throwCount;
        
        // Turning comes first: while the facing differs, only a direction is output and nothing is
        // made or thrown.
        if (m_playerAi.m_currentDirection != targetDir)
        {
            direction = targetDir;
            return;
        }
        direction = MDirection.Direction.None;
        
        if (Time.time - m_lastThrowTime < m_throwCoolTime)
        {
            return;
        }
        
        MBubble curentBubble = MBubbleManager.Instance.GetBubble(m_playerAi.m_position);
        // A bubble is made first and thrown on a later Update once it lies under the player.
        if (curentBubble == null)
        {
            actionType = PlayerAI.ActionType.BubbleMake;
            return;
        }

        m_lastThrowTime = Time.time;
        actionType = PlayerAI.ActionType.BubbleThrow;
        m_throwCount++;
        // After the fourth throw m_throwCount reaches 4 and the pattern succeeds.
        if (m_throwCount >= 4)
        {
            m_state = GoalState.Success;
            return;
        }
    }
}
