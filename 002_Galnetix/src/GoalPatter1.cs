/*
 * Charges at the first entry of m_enemys along a FindPath route, dropping a bubble on every cell
 * where the player can make one. InitGoal primes the shared m_goalMove directly instead of adding
 * it as a sub-goal. Update drives m_goalMove on each call and copies its state. Running out of
 * bubbles ends the pattern as Success.
 */
using UnityEngine;
using PririRix;

public class GoalPatter1 : GoalPattern
{
    public GoalPatter1()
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
        // Only the first enemy in the list is targeted.
        MPlayer targetPlayer = m_playerAi.m_enemys[0];
        MSearchNode path = null;
        if (MMapManager.Instance.FindPath(ref path, m_playerAi.m_position, targetPlayer.m_position,
            m_playerAi.m_canMoveCollider) == false)
        {
            Debug.Log($"돌격할 길이없음");
            m_state = GoalState.Fail;
            return;
        }
        
        m_playerAi.m_goalMove.Init(m_playerAi, path);
        m_state = GoalState.Play;
    }
    
    public override void Update(ref MDirection.Direction direction, ref PlayerAI.ActionType actionType)
    {
        // The bubble check comes before moving, so the charge stops as soon as the player holds
        // none.
        if (m_playerAi.m_player.IsHaveBubble() == false)
        {
            m_state = GoalState.Success;
            return;
        }

        m_playerAi.m_goalMove.Update(ref direction, ref actionType);
        // Checked after the move update, so BubbleMake replaces whatever action the move set while
        // the move's direction stays.
        if(m_playerAi.m_player.IsCanMakeBubble(m_playerAi.m_position))
        {
            actionType = PlayerAI.ActionType.BubbleMake;
        }

        m_state = m_playerAi.m_goalMove.m_state;
    }
}
