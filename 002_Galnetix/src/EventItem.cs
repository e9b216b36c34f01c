/*
 * Runs one script line targeting an item, reading serial number, page and object index from the
 * target slots and passing the action to MScriptManager. Spawn, CameraFollow and SetTakenEffect
 * report completion to ManagerScript right after their call. Die, Move, Speech, Emoticon and Spray
 * only forward it. Spray is the one action here that reads four action slots.
 */
using GalvaTor;
using static GalvaTor.Data.Script;
using UnityEngine;

public class EventItem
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
                MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Item, nSerialnum, nPage, targetIndex, spawnX, spawnY);
                // Unlike the balloon, block and boss handlers, an item spawn is reported complete
                // at once, with both spawn coordinates.
                ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Item, Script_Action.Spawn, nSerialnum, nPage, targetIndex, spawnX, spawnY);
                break;

            case Script_Action.Die:
                MScriptManager.Instance.Die( nSerialnum, nPage, targetIndex);
                break;

            case Script_Action.Move:
                int sub1 = (int)eventline.m_Action[0];
                int sub2 = (int)eventline.m_Action[1];
                MScriptManager.Instance.Move( nSerialnum, nPage, targetIndex, sub1, sub2);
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

            case Script_Action.CameraFollow:
                {
                    int shotEffect = (int)eventline.m_Action[0];
                    // Exactly 1 means an immediate camera switch; any other value, such as 0, does
                    // not.
                    bool isImmediately = shotEffect == 1 ? true : false;

                    // The camera call gets only the object index; serial and page appear only in
                    // the completion report.
                    MScriptManager.Instance.ScreenSetTarget(targetIndex, isImmediately);

                    ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Item, Script_Action.CameraFollow, nSerialnum, nPage, targetIndex, shotEffect);
                }
                break;

            case Script_Action.SetTakenEffect:
                {
                    int takenEffectIndex = (int)eventline.m_Action[0];

                    MScriptManager.Instance.SetTakenEffect(targetIndex, takenEffectIndex);

					ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Item, Script_Action.SetTakenEffect, nSerialnum, nPage, targetIndex, takenEffectIndex);
                }
                break;

            case Script_Action.Spray:
                // Slot 0 is passed on as itemIndex and slot 1 as spawnCount.
                int itemIndex = (int)eventline.m_Action[0];
                int spawnCount = (int)eventline.m_Action[1];
                // Slot 2 is read as the maximum delay and slot 3 as the minimum, and they go to
                // ItemSpray in that same max-then-min order.
                int delayMax = (int)eventline.m_Action[2];
                int delayMin = (int)eventline.m_Action[3];

                MScriptManager.Instance.ItemSpray(nSerialnum, nPage, targetIndex, itemIndex, spawnCount, delayMax, delayMin);
                break;
        }
    }
}
