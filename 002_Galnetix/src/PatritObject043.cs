/*
 * When the script triggers it, plays Action, reports the step complete to MScriptManager, then
 * switches to Idle.
 */
using UnityEngine;

public class PatritObject043 : MAnimationObject 
{
	public override void Action ()
	{
		PlayAnimation( "Action", OnFinishAction );
	}

	void OnFinishAction()
	{
		MScriptManager.Instance.ScriptSpaceActionComplete( this );
		PlayAnimation( "Idle" );
	}
}
