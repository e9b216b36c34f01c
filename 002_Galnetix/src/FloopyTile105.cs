/*
 * A tile that, on action, plays its animation and at once breaks any block, bursts any bubble and
 * deals maximum damage to units on its own cell. Completion is reported when the animation ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PririRix;

//105. 152 포신 어댑터
public class FloopyTile105 : MAnimationTile
{
	public int m_damage = 10;

	#region Public
	public override void Action()
	{
		PlayAnimation("Action", OnFinishDelegate);
		StartCoroutine(Attack());
	}

	void OnFinishDelegate()
	{
		PlayAnimation("Idle");
		
		MScriptManager.Instance.ScriptSpaceActionComplete(this);
	}
	IEnumerator Attack()
	{
		MBlock block = MBlockManager.Instance.GetBlock(m_position);
		if(block != null)block.Brocken();

		MBubble bubble = MBubbleManager.Instance.GetBubble(m_position);
		if(bubble != null)bubble.Burst();

		MUnitManager.Instance.OnDamage(MAttack.maxDamage, m_position, true, true, false);

		// Every effect runs before this first yield, so all of it happens inside the
		// StartCoroutine call in Action.
		yield return null;
	}
	#endregion
}
