/*
 * On action, plays its animation and half a second later calls MakeWaterNotBubble with a basic
 * water type from its own cell in m_direction, with 8 and maximum damage as arguments. Completion
 * is reported when the animation ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PririRix;

//033. 탱크 회전형 쏘는 대포
public class PatritObject037 : MAnimationObject
{
	public MDirection.Direction
		m_direction;

	bool m_isReady = true;

	#region Public
	
	public override void Action()
	{
		if(!m_isReady)return;

		PlayAnimation("Action", OnFinishAction);
		
		StartCoroutine(Shot());
	}
		
	IEnumerator Shot()
	{
		yield return new WaitForSeconds(0.5f);

		SoundManager.Instance.PlaySound("battle_ef_002");
		MBubbleManager.Instance.MakeWaterNotBubble(MWater.WaterType.Basic, m_position, m_direction, 8, MAttack.maxDamage);
	}

	void OnFinishAction()
	{
		MScriptManager.Instance.ScriptSpaceActionComplete(this);
		PlayAnimation("Idle");
		m_isReady = true;
	}
	#endregion
}
