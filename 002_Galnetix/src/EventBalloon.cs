/*
 * Turns one script line aimed at a bubble object into a call on MScriptManager. The target slots
 * give the serial number, page and object index, and the action kind picks which manager method
 * runs with the action's own arguments. Only Spawn names ObjectManager.ObjectType.Bubble; the
 * other actions find their object by serial, page and index alone.
 */
using GalvaTor;
using static GalvaTor.Data.Script;
using UnityEngine;

public class EventBalloon
{
    public void RunEvent(LineEvent eventline)
    {
        int serialNum = (int)eventline.m_Target[0];
        
        int page = (int)eventline.m_Target[1];

        int targetIndex = (int)eventline.m_Target[2];

        // Action kinds not listed here fall through and do nothing, and none of these cases report
        // completion to ManagerScript.
        switch (eventline.m_Action.info.eInfoEnum)
        {
            case Script_Action.Spawn:
                int spawnX = (int)eventline.m_Action[0];
                int spawnY = (int)eventline.m_Action[1];
                MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Bubble, serialNum, page, targetIndex, spawnX, spawnY);
                break;

            case Script_Action.Move:
                int sub0 = (int)eventline.m_Action[0];
                int sub1 = (int)eventline.m_Action[1];
                MScriptManager.Instance.Move(serialNum, page, targetIndex, sub0, sub1);
                break;

            case Script_Action.Teleport:
                int teleportX = (int)eventline.m_Action[0];
                int teleportY = (int)eventline.m_Action[1];
                MScriptManager.Instance.Teleport(serialNum, page, targetIndex, teleportX, teleportY);
                break;

            case Script_Action.Speech:
                int speechIdx = (int)eventline.m_Action[0];
                // The second action slot is read as a float here, while Spawn, Move and Teleport
                // read both slots as ints.
                float speechValue = (float)eventline.m_Action[1];
                MScriptManager.Instance.Speech(serialNum, page, targetIndex, speechIdx, speechValue);
                break;

            case Script_Action.Emoticon:
                int emoticonIdx = (int)eventline.m_Action[0];
                float emoticonValue = (float)eventline.m_Action[1];
                MScriptManager.Instance.Emoticon(serialNum, page, targetIndex, emoticonIdx, emoticonValue);
                break;

            case Script_Action.Action:
                MScriptManager.Instance.Action(serialNum, page, targetIndex);
                break;
        }
    }
}
