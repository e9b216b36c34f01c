/*
 * Drives a stationary monster whose skill fires whenever it is ready; IsCanStartMoveAI always
 * returns false. On success it stands, turns toward the target if a direction is found, plays the
 * directional attack and starts the cooldown at once. When the animation ends, it launches
 * m_missile from its cell and facing and goes back to standing.
 */
using UnityEngine;

public class Monster009 : MonsterHaveSkill 
{
	public Missile m_missile;
	public override void Init()
	{
		base.Init();
		
		m_skill.m_onSkillReady += OnSkillReady;
		m_skill.m_onSkillSuccess += OnSkillSuccess;
	}
	
	private void OnSkillReady()
	{
		m_skill.SkillAction();
	}
	
	private void OnSkillSuccess()
	{
		SetState( State.Stand );
		
		// 타겟을 바라본다.
		if( m_actionTarget != null )
		{
			PririRix.MDirection.Direction _newDirection = GetDirectionFromTarget( m_actionTarget );
			if( _newDirection != PririRix.MDirection.Direction.None )
			{
				m_currentDirection = _newDirection;
			}
		}
		PlayAnimation( string.Format( "Attack_{0}" , PririRix.MDirection.GetMotionName( m_currentDirection ) ) , OnAttackComplete );
		m_skill.SkillCoolTime();
	}
	
	void OnAttackComplete()
	{
		m_missile.OnPush( m_position , m_currentDirection , m_attack );
		
		PlayAnimation( string.Format( "Stand_{0}" , PririRix.MDirection.GetMotionName( m_currentDirection ) ) );
	}

	public override bool IsCanStartMoveAI()
	{
		return false;
	}
}
