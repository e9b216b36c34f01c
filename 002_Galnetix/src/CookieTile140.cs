/*
 * Acts as a one-time floor switch: the first player to step on it plays Take and reports
 * completion to the script manager, and later entries and every exit do nothing.
 */
using UnityEngine;

public class CookieTile140 : MAnimationTile
{
    int m_eventCountMax = 1;
    int m_currentCount;

    public override void OnEnter(UnityEngine.Object obj)
    {
        if (m_currentCount >= m_eventCountMax) return;

        if(obj is MPlayer)
        {
            m_currentCount++;
            EnterButton(true);
        }
    }

    public override void OnExit(UnityEngine.Object obj)
    {

    }

    private void EnterButton(bool value)
    {
        PlayAnimation( "Take", null );
        MScriptManager.Instance.ScriptSpaceActionComplete(this);
    }
}
