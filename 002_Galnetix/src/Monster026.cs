/*
 * When HP runs out this monster enters Change, and on finishing the change spawns monster 25 in
 * its place, handing over world position, item, movement range and move AI before the base change
 * handling runs.
 */
using UnityEngine;

public class Monster026 : MonsterNonSkill
{
	public override void Init()
	{
		base.Init();
	}

	public override void OnDamage(MAttack attack)
	{
		if (!IsCanDamageState())
		{
			return;
		}
		DecreaseHP(attack);
		if (m_hp <= 0)
		{
			SetState(MUnit.State.Change);
		}
		else
		{
			SetState(MUnit.State.Damage);
		}
	}

	public override void OnFinishChange()
	{
		Monster025 monster = (Monster025)MScriptManager.Instance.SpawnNonSpawnAni(ObjectManager.ObjectType.Monster, 25, m_group, m_index, m_position.X, m_position.Y);
		monster.SetPosition(m_transform.position);
		monster.AddVisibleLevel(1);
		monster.SetItem(m_nItem);
		monster.SetState(MUnit.State.Stand);
		monster.SetRange(m_forceMoveArea);
		monster.SetMoveAI(m_forceMoveAIList);
		base.OnFinishChange();
	}
}
