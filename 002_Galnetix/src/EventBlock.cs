/*
 * Runs one script line whose target is a block, reading serial number, page and object index from
 * the target slots and forwarding the action to MScriptManager. Spawn through Brocken only forward
 * the call. CameraFollow and SetTakenEffect also report the step to
 * ManagerScript.ImmediatelyComplete straight after, passing the same identifiers and the action
 * value.
 */
using GalvaTor;
using static GalvaTor.Data.Script;
using UnityEngine;

public class EventBlock
{
    public void RunEvent(LineEvent eventline)
    {
        int nSerialnum = (int)eventline.m_Target[0];
        int nPage = (int)eventline.m_Target[1];
        int targetIndex = (int)eventline.m_Target[2];

        switch (eventline.m_Action.info.eInfoEnum)
        {
            case Script_Action.Spawn:
                int spawnX = (int)eventline.m_Action[0];
                int spawnY = (int)eventline.m_Action[1];
                MScriptManager.Instance.Spawn( ObjectManager.ObjectType.Block, nSerialnum, nPage, targetIndex, spawnX, spawnY);
                break;

            case Script_Action.Move:
                int sub0 = (int)eventline.m_Action[0];
                int sub1 = (int)eventline.m_Action[1];
                MScriptManager.Instance.Move( nSerialnum, nPage, targetIndex, sub0, sub1);
                break;

            case Script_Action.Teleport:
                int teleportX = (int)eventline.m_Action[0];
                int teleportY = (int)eventline.m_Action[1];
                MScriptManager.Instance.Teleport( nSerialnum, nPage, targetIndex, teleportX, teleportY);
                break;

            case Script_Action.Speech:
                int speechIdx = (int)eventline.m_Action[0];
                float speechValue = (float)eventline.m_Action[1];
                MScriptManager.Instance.Speech( nSerialnum, nPage, targetIndex, speechIdx, speechValue);
                break;

            case Script_Action.Emoticon:
                int emoticonIdx = (int)eventline.m_Action[0];
                float emoticonValue = (float)eventline.m_Action[1];
                MScriptManager.Instance.Emoticon( nSerialnum, nPage, targetIndex, emoticonIdx, emoticonValue);
                break;

            case Script_Action.Action:
                MScriptManager.Instance.Action( nSerialnum, nPage, targetIndex);
                break;

            // Brocken takes no action arguments; only the three target values are passed.
            case Script_Action.Brocken:
                MScriptManager.Instance.Brocken(nSerialnum, nPage, targetIndex);
                break;

            case Script_Action.CameraFollow:
                {
                    int shotEffect = (int)eventline.m_Action[0];
                    // A value of exactly 1 asks for an immediate camera switch; 0, 2 or any other
                    // value gives false.
                    bool isImmediately = shotEffect == 1 ? true : false;

                    // Only the object index reaches the camera call; serial and page are kept just
                    // for the completion report below.
                    MScriptManager.Instance.ScreenSetTarget(targetIndex, isImmediately);

                    // The raw shotEffect, not the derived bool, is what gets recorded with the
                    // completion.
                    ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Block, Script_Action.CameraFollow, nSerialnum, nPage, targetIndex, shotEffect);
                }
                break;

            case Script_Action.SetTakenEffect:
                {
                    int takenEffectIndex = (int)eventline.m_Action[0];

                    // As with the camera call, the taken effect is set by object index alone.
                    MScriptManager.Instance.SetTakenEffect(targetIndex, takenEffectIndex);

                    ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Block, Script_Action.SetTakenEffect, nSerialnum, nPage, targetIndex, takenEffectIndex);
                }
                break;
        }
    }
}
