using GalvaTor;
using static GalvaTor.Data.Script;
using UnityEngine;

/// <summary>
/// Runs script lines whose target is a bubble, forwarding each action to the script manager.
/// </summary>
public class EventBalloon
{
    public void RunEvent(LineEvent eventline)
    {
        // The target holds the serial number, page and object index in that order, and every case
        // passes all three on.
        int serialNum = (int)eventline.m_Target[0];
        
        int page = (int)eventline.m_Target[1];

        int m_Target_index = (int)eventline.m_Target[2];

        switch (eventline.m_Action.info.eInfoEnum)
        {
            case Script_Action.Spawn:
                int customIndex0 = (int)eventline.m_Action[0];
                int count1 = (int)eventline.m_Action[1];
                // Action values are cast to int here, so fractional values are truncated. This
                // case does not report completion from here.
                MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Bubble, serialNum, page, m_Target_index, customIndex0, count1);
                break;

            case Script_Action.Move:
                int sub0 = (int)eventline.m_Action[0];
                int sub1 = (int)eventline.m_Action[1];
                MScriptManager.Instance.Move(serialNum, page, m_Target_index, sub0, sub1);
                break;

            case Script_Action.Teleport:
                int idx0 = (int)eventline.m_Action[0];
                int depth = (int)eventline.m_Action[1];
                MScriptManager.Instance.Teleport(serialNum, page, m_Target_index, idx0, depth);
                break;

            case Script_Action.Speech:
                int speechIdx = (int)eventline.m_Action[0];
                // Speech and emoticon take their second value as a float, unlike the int index
                // before it.
                float speechValue = (float)eventline.m_Action[1];
                MScriptManager.Instance.Speech(serialNum, page, m_Target_index, speechIdx, speechValue);
                break;

            case Script_Action.Emoticon:
                int emoticonIdx = (int)eventline.m_Action[0];
                float emoticonValue = (float)eventline.m_Action[1];
                MScriptManager.Instance.Emoticon(serialNum, page, m_Target_index, emoticonIdx, emoticonValue);
                break;

            case Script_Action.Action:
                MScriptManager.Instance.Action(serialNum, page, m_Target_index);
                break;
        }
    }
}
