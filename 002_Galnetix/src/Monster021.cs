/*
 * Gives a monster a speed-boost skill. Success sets m_isPlaySkill for m_Skill_Speedup_Time
 * seconds; during that time the monster moves faster and plays its directional attack animation
 * instead of the move animation. The cooldown starts when the time runs out. Gaining or losing the
 * target also switches MonsterState to After or Before.
 */
using UnityEngine;
using System.Collections;

public class Monster021 : MonsterHaveSkill 
{
	public float m_Skill_Speedup_Time;
	public float m_Skill_Speedup_Multiply;

	public override void Init()
	{
		base.Init();
		
		m_skill.m_onSkillReady += OnSkillReady;
		m_skill.m_onSkillSuccess += OnSkillSuccess;
	}
	
	public override float m_moveSpeed
	{
		get
		{
			// m_isBlueDevil fixes the speed at 1 and takes precedence over the boost. During the
			// skill, the raw _moveSpeed is multiplied; for example, 2 × 1.5 gives 3.
			if( m_isBlueDevil )
				return 1f;
			if( m_isPlaySkill )
			{
				return _moveSpeed * m_Skill_Speedup_Multiply;
			}
			return base.m_moveSpeed;
		}
		protected set
		{
			_moveSpeed = value;
		}
	}
	
	public override void PlayMoveAnimation()
	{
		if( m_isPlaySkill )
		{
			PlayAnimation( string.Format( "Attack_{0}" , PririRix.MDirection.GetMotionName( m_currentDirection ) ) );
		}
		else
		{
			base.PlayMoveAnimation();
		}
	}
	
	public override void OnTargetAttach()
	{
		base.OnTargetAttach();
		
		SetMonsterState( MonsterState.After );
	}
	
	public override void OnTargetLose()
	{
		base.OnTargetLose();
		
		SetMonsterState( MonsterState.Before );
	}

	private void OnSkillReady()
	{
		if( m_actionTarget != null )
		{
			m_skill.SkillAction();
		}
	}
	
	private void OnSkillSuccess()
	{
		StartCoroutine( Coroutine_MoveSpeed() );
	}
	
	private IEnumerator Coroutine_MoveSpeed()
	{
		m_isPlaySkill = true;
		yield return new WaitForSeconds( m_Skill_Speedup_Time );
		m_isPlaySkill = false;
		m_skill.SkillCoolTime();
	}
}
