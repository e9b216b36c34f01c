/*
 * Plays its Action animation at most m_maxEventCount times, which is once by default; each finish
 * reports completion to the script manager and plays Take.
 */
using UnityEngine;

public class CookieObject002 : MAnimationObject
{
    int m_eventIndex;
    int m_maxEventCount = 1;

    public override void Action()
    {
        if (m_eventIndex >= m_maxEventCount)        return;

        ++m_eventIndex;

        PlayAnimation("Action", OnFinishAction);
    }

    void OnFinishAction()
    {
        MScriptManager.Instance.ScriptSpaceActionComplete( this );
        PlayAnimation("Take", null);
    }

}
