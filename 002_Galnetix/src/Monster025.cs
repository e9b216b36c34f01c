/*
 * Replaces this monster with a monster of type 26 when its skill succeeds. Success sets
 * State.Change. When the change finishes, a new unit is spawned with the same group, index and
 * cell and given this unit's world position, item, range and move AI, plus one more visible level,
 * before the base change handling runs. A failed skill only starts the cooldown.
 */
using UnityEngine;

public class Monster025 : MonsterHaveSkill 
{
	public override void Init()
	{
		base.Init();
		
		m_skill.m_onSkillReady += OnSkillReady;
		m_skill.m_onSkillSuccess += OnSkillSuccess;
		m_skill.m_onSkillFalse += OnSkillFalse;
	}
	
	public void OnSkillReady()
	{
		m_skill.SkillAction();
	}
	
	public void OnSkillSuccess()
	{
		SetState( State.Change );
	}
	
	public override void OnFinishChange()
	{
		Monster026 newMonster = ( Monster026 )MScriptManager.Instance.SpawnNonSpawnAni(ObjectManager.ObjectType.Monster , 26 , m_group , m_index , m_position.X , m_position.Y );
		newMonster.SetPosition( m_transform.position );
		newMonster.AddVisibleLevel( 1 );
		newMonster.SetItem( m_nItem );
		newMonster.SetState( State.Stand );
		newMonster.SetRange( m_forceMoveArea );
		newMonster.SetMoveAI( m_forceMoveAIList );
		
		base.OnFinishChange();
	}
	
	private void OnSkillFalse()
	{
		m_skill.SkillCoolTime();
	}
	
	public override void OnTargetAttach()
	{
		SetMonsterState( MonsterState.After );
	}
	
	public override void OnTargetLose()
	{
		SetMonsterState( MonsterState.Before );
	}
}
