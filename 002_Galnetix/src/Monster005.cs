/*
 * Gives this monster a timed skill attack. When the skill succeeds, the monster stops its AI,
 * plays a directional attack with damage raised by 5, and ignores damage until that animation
 * ends. OnSkillComplete then restores the damage, starts the cooldown and restarts the AI.
 * m_isPlaySkill marks this window and blocks movement AI, the Stand state and AI restarts while it
 * is set.
 */
using UnityEngine;

public class Monster005 : MonsterHaveSkill
{
	public override void Init()
	{
		base.Init ();
		m_skill.m_onSkillReady += OnSkillReady;
		m_skill.m_onSkillSuccess += OnSkillSuccess;
		m_skill.m_onSkillFalse += OnSkillFalse;
		
		m_isPlaySkill = false;
	}
	
	public void OnSkillReady()
	{
		if( m_actionTarget != null )
		{
			m_skill.SkillAction();
		}
	}
	
	public void OnSkillSuccess()
	{
		StopAI();
		
		m_isPlaySkill = true;
		// The matching -5 in OnSkillComplete undoes this, so m_attack.m_damage is back at its base
		// value between skills.
		m_attack.m_damage += 5;
		PlayAnimation( string.Format( "Attack_{0}" , PririRix.MDirection.GetMotionName( m_currentDirection ) ), OnSkillComplete );
	}
	
	public override void MotionMoveEnd()
	{
		if( m_isPlaySkill )
			return;
			
		SetState( State.Stand );
	}
	
	private void OnSkillComplete()
	{
		m_isPlaySkill = false;
		m_attack.m_damage -= 5;
		m_skill.SkillCoolTime();
		
		StartAI();
	}
	
	private void OnSkillFalse()
	{
		m_skill.SkillCoolTime();
	}
	
	public override void OnTargetAttach()
	{
		if( IsCanActionSkill() && IsCanStartMoveAI() )
		{
			m_skill.SkillAction();
		}
		
		// OnSkillComplete restarts the AI itself, so StartAI is skipped here while a skill
		// animation is playing.
		if( !m_isPlaySkill )
		{
			StartAI();
		}
	}
	
	public override void OnTargetLose()
	{
		SetMonsterState( MonsterState.Before );
		
		if( !m_isPlaySkill )
		{
			StartAI();
		}
	}
	
	public override bool IsCanStartMoveAI()
	{
		if( !base.IsCanStartMoveAI() )
			return false;
		
		return !m_isPlaySkill;
	}
	
	public override void OnDamage( MAttack attack )
	{
		if( m_isPlaySkill )
			return;
			
		base.OnDamage( attack );
	}
}
