/*
 * Damage puts the monster into Balloon_lock once its HP reaches zero or below and into Damage
 * otherwise; a player touching a locked monster logs a message before base handling.
 */
using UnityEngine;

public class Monster001 : MonsterNonSkill
{
	public override void OnDamage(MAttack attack)
	{
		if (!IsCanDamageState())
		{
			return;
		}
		DecreaseHP(attack);
		if (m_hp <= 0)
		{
			SetState(MUnit.State.Balloon_lock);
		}
		else
		{
			SetState(MUnit.State.Damage);
		}
	}

	public override void OnEnterPlayer(global::MPlayer player)
	{
		if (m_currentState == MUnit.State.Balloon_lock)
		{
			Debug.Log("루찌 드랍해라!!");
		}
		base.OnEnterPlayer(player);
	}
}
