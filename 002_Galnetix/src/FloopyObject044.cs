/*
 * Plays a sound and the action animation, then takes itself off the map, deactivates and reports
 * the scripted action complete.
 */
using UnityEngine;
using PririRix;

//051. 폭소컨 개멍충
public class FloopyObject044 : MAnimationObject
{
	#region Public
	public override void Action()
	{
		SoundManager.Instance.PlaySound("battle_ef_008");
		PlayAnimation("Action", OnFinishAction);
	}
	void OnFinishAction()
	{
		MObjectManager.Instance.RemoveMap(this);
		
		m_gameObject.SetActive(false);
		
		MScriptManager.Instance.ScriptSpaceActionComplete(this);
	}
	#endregion
}
