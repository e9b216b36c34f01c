/*
 * Plays its action animation and reports the scripted action complete to the script manager once
 * the animation finishes.
 */
using UnityEngine;
using PririRix;

//030. 포신 회전 장치
public class PatritObject030 : MAnimationObject
{
	#region Inspector
	public GameObject m_doorCollider;
	#endregion

	#region Public
	public override void Action()
	{
		PlayAnimation("Action", OnFinishAction);
	}
	void OnFinishAction()
	{
		MScriptManager.Instance.ScriptSpaceActionComplete(this);
	}
	#endregion
}
