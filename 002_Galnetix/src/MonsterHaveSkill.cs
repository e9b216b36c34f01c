/*
 * Adds a Skill to the monster that is built in Init, enabled once spawning finishes, and told when
 * an action target arrives or leaves. The skill's attach and lose events call back into
 * OnTargetAttach and OnTargetLose, which fire the skill and switch monster state. While
 * m_isPlaySkill is set, the After and Before switch and bubble checks are skipped.
 */
using System;
using UnityEngine;

public class MonsterHaveSkill : MBoneAniMonster
{
	[HideInInspector]
	public bool m_isPlaySkill;

	public string m_skillSound;

	public override void Init()
	{
		base.Init();
		m_skill = new Skill(this, m_skillCooltime, m_skillPercent, m_skillSound);
		m_skill.m_onTargetAttach += OnTargetAttach;
		m_skill.m_onTargetLose += OnTargetLose;
	}

	public override void OnFinishSpawn()
	{
		base.OnFinishSpawn();
		m_skill.SetEnable(true);
	}

	public override void OnScriptSpawnNonAniComplete()
	{
		m_skill.SetEnable(true);
	}

	public override void OnEnterAction(global::UnityEngine.Object obj)
	{
		base.OnEnterAction(obj);
		if (m_actionTarget != null)
		{
			m_skill.TargetAttach();
		}
	}

	public override void OnExitAction(global::UnityEngine.Object obj)
	{
		base.OnExitAction(obj);
		if (m_actionTarget == null)
		{
			m_skill.TargetLose();
		}
	}

	public virtual void OnTargetAttach()
	{
		if (IsCanActionSkill() && IsCanStartMoveAI() && m_actionTarget != null)
		{
			m_skill.SkillAction();
		}
		if (!m_isPlaySkill)
		{
			SetMonsterState(global::MMonster.MonsterState.After);
		}
	}

	public virtual void OnTargetLose()
	{
		if (!m_isPlaySkill)
		{
			SetMonsterState(global::MMonster.MonsterState.Before);
		}
	}

	public override void CheckBubble(MBubble bubble)
	{
		if (!m_isPlaySkill)
		{
			base.CheckBubble(bubble);
		}
	}

	public override void Recycle()
	{
		if (m_skill != null)
		{
			m_skill.Recycle();
		}
		// m_skill stays null after recycling, so Init must run again before the monster is reused.
		m_skill = null;
		base.Recycle();
	}
}
