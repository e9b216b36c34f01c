/*
 * Handles script lines aimed at the game as a whole, so no target slots are read. EndWinAni,
 * SetMap, MonsterAllDie and End each call MScriptManager and then report completion to
 * ManagerScript straight away.
 */
using GalvaTor;
using static GalvaTor.Data.Script;
using UnityEngine;

public class EventGame
{
    public void RunEvent(LineEvent eventline)
    {
        switch (eventline.m_Action.info.eInfoEnum)
        {
            case Script_Action.EndWinAni:
                MScriptManager.Instance.EndWinAni();
                ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Game, Script_Action.EndWinAni);
                break;

            // Pattern_Start, Pattern_End and ShowGuidePopup are accepted but do nothing here, and
            // no completion is reported for them.
            case Script_Action.Pattern_Start: break;
            case Script_Action.Pattern_End: break;
            case Script_Action.SetMap:
                {
                    int index = (int)eventline.m_Action[0];
                    MScriptManager.Instance.SetMapIndex(index);
                    // The map index from the first slot is also passed to the completion report.
                    ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Game, Script_Action.SetMap, index);
                }
                break;

            case Script_Action.MonsterAllDie:
                MScriptManager.Instance.MonsterAllDie();
                ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Game, Script_Action.MonsterAllDie);
                break;

            case Script_Action.End:
                MScriptManager.Instance.GameEnd();
                ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Game, Script_Action.End);

                break;
            case Script_Action.ShowGuidePopup:
                break;
        }
    }
}
