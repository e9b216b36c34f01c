/*
 * Runs its Action as soon as Init is called: a sound and an animation, then a completion report to
 * the script manager.
 */
using UnityEngine;

public class CookieObject040 : MAnimationObject
{
    public override void Init()
    {
        Action();
    }

    public override void Action()
    {
        SoundManager.Instance.PlaySound("event_ef_015");
        PlayAnimation("Action", OnFinishAction);
    }

    private void OnFinishAction()
    {
        MScriptManager.Instance.ScriptSpaceActionComplete(this);
    }
}
