/*
 * A one-time plate that plays a sound and animation and reports the scripted action complete when
 * the animation ends.
 */
using UnityEngine;
using PririRix;

//029. 발판 (1회용)
public class PatritObject029 : MAnimationObject
{
	#region Public
	public override void Action()
	{
		SoundManager.Instance.PlaySound("event_ef_019");
		PlayAnimation("Action", OnFinishAction);
	}
	void OnFinishAction()
	{
		MScriptManager.Instance.ScriptSpaceActionComplete(this);
	}
	#endregion
}
