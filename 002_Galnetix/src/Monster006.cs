/*
 * Controls a monster that stays behind a block until its skill fires. Success plays the Out
 * animation and leaves the block. Losing the target walks the monster back to its origin and plays
 * In, and In's completion restores the block, returns to the Before state and starts the cooldown.
 * m_isVisualBlock records which side it is on, and m_isChanging covers both transition animations,
 * during which damage is skipped.
 */
using UnityEngine;

public class Monster006 : MonsterHaveSkill
{
	private bool m_isChanging;
	private bool m_isVisualBlock = true;
	public override void Init()
	{
		base.Init();
		
		m_skill.m_onSkillReady += OnSkillReady;
		m_skill.m_onSkillSuccess += OnSkillSuccess;
		
		m_isVisualBlock = true;
		m_isChanging = false;
	}
	
	void OnSkillReady()
	{
		if( m_actionTarget != null )
		{
			m_skill.SkillAction();
		}
	}
	
	void OnSkillSuccess()
	{
		m_isVisualBlock = false;
		m_isChanging = true;
		PlayAnimation( Motion.Out.ToString() , OnOutComplete );
	}
	
	public override void OnTargetAttach()
	{
		if( IsCanActionSkill() && IsCanStartMoveAI() )
		{
			if( m_actionTarget != null )
			{
				m_skill.SkillAction();
			}
				
		}
	}
	
	public override void OnTargetLose()
	{
		if( m_currentState == State.Dead )
			return;
		
		// While it is still blocked there is nothing to undo, so losing the target does nothing.
		if( m_isVisualBlock )
			return;
			
		MoveOriginCenter( OnFindPositionComplete );
	}
	
	void OnFindPositionComplete( AbstractGoTween o = null )
	{
		if( m_currentState == State.Dead )
			return;
		
		m_isChanging = true;
		PlayAnimation( Motion.In.ToString() , OnInComplete );
	}
	
	protected override bool IsSkipDamage()
	{
		if( m_isChanging )
			return true;
			
		return false;
	}
	
	void OnOutComplete()
	{
		m_isChanging = false;
		if( m_actionTarget != null )
		{
			SetMonsterState( MonsterState.After );
		}
	}
	
	void OnInComplete()
	{
		m_isVisualBlock = true;
		m_isChanging = false;
		
		MotionMoveEnd();
		SetMonsterState( MonsterState.Before );
		// The cooldown starts only here, after the full out-and-back cycle.
		m_skill.SkillCoolTime();
	}
	
	public override void PlayStandAnimation()
	{
		if( m_isVisualBlock )
			PlayAnimation( "Stand_front" );
	}
	
	public override void PlayDamageAnimation()
	{
		string motion = string.Empty;
		if( m_isVisualBlock )
		{
			motion = "Shot_front_2";
		}
		else
		{
			motion = string.Format( "Shot_{0}" , PririRix.MDirection.GetMotionName( m_currentDirection ) );
		}
		
		PlayAnimation( motion , OnFinishDamage );
	}
	
	
	public override void OnFinishDamage()
	{
		if( m_isChanging )
		{
			Debug.Log( "이게 찍히면안되1!" );
		}
	
		base.OnFinishDamage ();
	}
}
