/*
 * Runs a skill that stops the AI, faces Up and plays the attack. Half a second in, it launches
 * eight missiles. The end of the attack animation clears m_isPlaySkill, starts the cooldown and
 * restarts the AI.
 */
using UnityEngine;
using System.Collections;

public class Monster018 : Monster018Group
{
	public MBoss002Parts[] m_missile;

	public override void Init()
	{
		base.Init();
		m_skill.m_onSkillReady += OnSkillReady;
		m_skill.m_onSkillSuccess += OnSkillSuccess;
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
		StopAI();
		
		m_isPlaySkill = true;
		PlayAnimation( string.Format( "Attack_{0}" , PririRix.MDirection.GetMotionName( m_currentDirection =  PririRix.MDirection.Direction.Up ) ) , OnAttackComplete );
		StartCoroutine( ShotMissile() );
	}
	
	IEnumerator ShotMissile()
	{
		yield return new WaitForSeconds( 0.5f );
		
		// Direction.Right + i walks eight consecutive enum values starting at Right, so m_missile
		// needs at least eight entries.
		for( int i = 0 ; i < 8 ; i++ )
		{
			m_missile[i].OnPush( m_position , (PririRix.MDirection.Direction)( PririRix.MDirection.Direction.Right + i ) , m_attack );
		}
	}

	void OnAttackComplete()
	{
		m_isPlaySkill = false;
		m_skill.SkillCoolTime();
		
		StartAI();
	}
}
