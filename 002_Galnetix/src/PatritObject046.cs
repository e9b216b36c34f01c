/*
 * When triggered, plays a sound and the Action animation, then reports the script step complete
 * and switches to Idle.
 */
using UnityEngine;

public class PatritObject046 : MAnimationObject 
{
	public override void Action ()
	{
		SoundManager.Instance.PlaySound("event_ef_022");
		PlayAnimation( "Action", OnFinishAction );
	}

	void OnFinishAction()
	{
		MScriptManager.Instance.ScriptSpaceActionComplete( this );
		PlayAnimation( "Idle" );
	}
}
