using GalvaTor;
using static GalvaTor.Data.Script;
using UnityEngine;

/// <summary>
/// Runs script lines whose target is a block. Beyond the shared actions, it also handles Brocken,
/// CameraFollow and SetTakenEffect.
/// </summary>
public class EventBlock
{
    public void RunEvent(LineEvent eventline)
    {
        // The target holds the serial number, page and object index in that order.
        int nSerialnum = (int)eventline.m_Target[0];
        int nPage = (int)eventline.m_Target[1];
        int monsterIndex = (int)eventline.m_Target[2];

        switch (eventline.m_Action.info.eInfoEnum)
        {
            case Script_Action.Spawn:
                int customIndex0 = (int)eventline.m_Action[0];
                int count1 = (int)eventline.m_Action[1];
                MScriptManager.Instance.Spawn( ObjectManager.ObjectType.Block, nSerialnum, nPage, monsterIndex, customIndex0, count1);
                break;

            case Script_Action.Move:
                int sub0 = (int)eventline.m_Action[0];
                int sub1 = (int)eventline.m_Action[1];
                MScriptManager.Instance.Move( nSerialnum, nPage, monsterIndex, sub0, sub1);
                break;

            case Script_Action.Teleport:
                int idx0 = (int)eventline.m_Action[0];
                int depth = (int)eventline.m_Action[1];
                MScriptManager.Instance.Teleport( nSerialnum, nPage, monsterIndex, idx0, depth);
                break;

            case Script_Action.Speech:
                int speechIdx = (int)eventline.m_Action[0];
                float speechValue = (float)eventline.m_Action[1];
                MScriptManager.Instance.Speech( nSerialnum, nPage, monsterIndex, speechIdx, speechValue);
                break;

            case Script_Action.Emoticon:
                int timeIndex = (int)eventline.m_Action[0];
                float setValue = (float)eventline.m_Action[1];
                MScriptManager.Instance.Emoticon( nSerialnum, nPage, monsterIndex, timeIndex, setValue);
                break;

            case Script_Action.Action:
                MScriptManager.Instance.Action( nSerialnum, nPage, monsterIndex);
                break;

            case Script_Action.Brocken:
                MScriptManager.Instance.Brocken(nSerialnum, nPage, monsterIndex);
                break;

            case Script_Action.CameraFollow:
                {
                    int shotEffect = (int)eventline.m_Action[0];
                    // Only a value of 1 turns camera following on; any other value turns it off.
                    bool bTrue = shotEffect == 1 ? true : false;

                    MScriptManager.Instance.ScreenSetTarget(monsterIndex, bTrue);

                    // CameraFollow and SetTakenEffect report completion immediately, passing their
                    // raw parameter. The other cases here do not report completion.
                    ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Block, Script_Action.CameraFollow, nSerialnum, nPage, monsterIndex, shotEffect);
                }
                break;

            case Script_Action.SetTakenEffect:
                {
                    int shopEffect = (int)eventline.m_Action[0];

                    // Only the object index is passed here, not the serial number or page.
                    MScriptManager.Instance.SetTakenEffect(monsterIndex, shopEffect);

                    ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Block, Script_Action.SetTakenEffect, nSerialnum, nPage, monsterIndex, shopEffect);
                }
                break;
        }
    }
}
