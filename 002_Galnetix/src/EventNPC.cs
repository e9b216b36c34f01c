/*
 * Handles script lines aimed at an NPC by forwarding them to MScriptManager, in the same shape as
 * the monster handler but with fewer actions: there are no Die, range, move-AI, recognize, speed
 * or effect cases. RunEvent reads three target integers, switches on the action enum, and reads
 * arguments from m_Action by position. Only CameraFollow and Direction report completion at once,
 * tagged Script_Target.NPC.
 */
using UniLinq;
using UnityEngine;
using LitJson;

public class EventNPC
{
    public EventNPC()
    {

    }
    /// <summary>
    /// The three m_Target values are read before the switch, whatever the action.
    /// </summary>
    public void RunEvent(GalvaTor.Data.Script.LineEvent eventline)
    {
        int t1 = (int)eventline.m_Target[0];
        int t2 = (int)eventline.m_Target[1];
        int t3 = (int)eventline.m_Target[2];
        switch (eventline.m_Action.info.eInfoEnum)
        {
            case GalvaTor.Script_Action.Spawn:
                int SpawnGet1 = (int)eventline.m_Action[0];
                int SpawnGet2 = (int)eventline.m_Action[1];
                // This Spawn differs from the other handlers' Spawn only by ObjectType.Npc.
                MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Npc, t1, t2, t3, SpawnGet1, SpawnGet2);
                break;
            case GalvaTor.Script_Action.Move:
                int MoveGet1 = (int)eventline.m_Action[0];
                int MoveGet2 = (int)eventline.m_Action[1];
                MScriptManager.Instance.Move(t1, t2, t3, MoveGet1, MoveGet2);
                break;
            case GalvaTor.Script_Action.Teleport:
                int TeleportGet1 = (int)eventline.m_Action[0];
                int TeleportGet2 = (int)eventline.m_Action[1];
                MScriptManager.Instance.Teleport(t1, t2, t3, TeleportGet1, TeleportGet2);
                break;
            case GalvaTor.Script_Action.Speech:
                int SpeechGet1 = (int)eventline.m_Action[0];
                // Speech takes an int and then a float, read from the first two action positions.
                float SpeechGet2 = (float)eventline.m_Action[1];
                MScriptManager.Instance.Speech(t1, t2, t3, SpeechGet1, SpeechGet2);
                break;
            case GalvaTor.Script_Action.Emoticon:
                int EmoticonGet1 = (int)eventline.m_Action[0];
                float EmoticonGet2 = (float)eventline.m_Action[1];
                MScriptManager.Instance.Emoticon(t1, t2, t3, EmoticonGet1, EmoticonGet2);
                break;
            case GalvaTor.Script_Action.Action:
                MScriptManager.Instance.Action(t1, t2, t3);
                break;
            case GalvaTor.Script_Action.CameraFollow:
                int FollowTarget = (int)eventline.m_Action[0];
                // Exactly 1 enables camera follow and any other value disables it; ScreenSetTarget
                // gets only t3.
                bool bTarget = FollowTarget == 1 ? true : false; ;

                MScriptManager.Instance.ScreenSetTarget(t3, bTarget);

                // Completion here is reported as Script_Target.NPC with all three targets and the flag,
                // like the monster handler, which sends Monster with all three targets.
                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.NPC, GalvaTor.Script_Action.CameraFollow, new object[] { t1, t2, t3, FollowTarget });
                break;
            case GalvaTor.Script_Action.Direction:
                int DirectionIndex = (int)eventline.m_Action[0];
                // Any integer converts to Direction without a range check; the completion reports
                // the original index.
                PririRix.MDirection.Direction DirectGet = (PririRix.MDirection.Direction)DirectionIndex;
                MScriptManager.Instance.Direction(t1, t2, t3, DirectGet);

                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.NPC, GalvaTor.Script_Action.Direction, new object[] { t1, t2, t3, DirectionIndex });
                break;
            // Actions outside this list, such as Die or SetRange, do nothing for an NPC.
            default:
                break;
        }
    }
}
