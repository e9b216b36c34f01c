/*
 * Plays a sound and the Action animation; when it ends, it reports completion to the script
 * manager and calls Die.
 */
using UnityEngine;

public class CookieObject026 : MAnimationObject
{

    public override void Action()
    {
        SoundManager.Instance.PlaySound("event_ef_012");
        PlayAnimation( "Action", OnFinishAction );
    }

    private void OnFinishAction()
    {
        MScriptManager.Instance.ScriptSpaceActionComplete(this);
        Die();
    }
}
