/*
 * Switches the monster to its After state when an action target is present after entering an
 * action, and back to Before when none remains after leaving.
 */
using System;
using UnityEngine;

public class MonsterNonSkill : MBoneAniMonster
{
	public override void OnEnterAction(global::UnityEngine.Object obj)
	{
		base.OnEnterAction(obj);
		if (m_actionTarget != null)
		{
			SetMonsterState(global::MMonster.MonsterState.After);
		}
	}

	public override void OnExitAction(global::UnityEngine.Object obj)
	{
		base.OnExitAction(obj);
		if (m_actionTarget == null)
		{
			SetMonsterState(global::MMonster.MonsterState.Before);
		}
	}
}
