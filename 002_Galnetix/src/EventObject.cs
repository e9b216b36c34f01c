/*
 * Routes script lines aimed at a map object to MScriptManager, using ObjectType.Object for Spawn.
 * RunEvent takes three target integers from m_Target, switches on the action enum, and reads each
 * action's arguments from m_Action by position. SetRange turns a map range index into Point2D
 * points, with -1 clearing it. SetRange and CameraFollow report completion at once, tagged
 * Script_Target.Object, while the other cases only forward.
 */
using System.Collections.Generic;
using UniLinq;
using UnityEngine;
using LitJson;

public class EventObject
{
    public EventObject()
    {

    }
    public void RunEvent(GalvaTor.Data.Script.LineEvent eventline)
    {
        // The three targets are read for every action, before the switch picks a case that may not
        // use them.
        int t1 = (int)eventline.m_Target[0];
        int t2 = (int)eventline.m_Target[1];
        int t3 = (int)eventline.m_Target[2];
        switch (eventline.m_Action.info.eInfoEnum)
        {
            case GalvaTor.Script_Action.Spawn:
                int SpawnGet1 = (int)eventline.m_Action[0];
                int SpawnGet2 = (int)eventline.m_Action[1];
                MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Object, t1, t2, t3, SpawnGet1, SpawnGet2);
                break;
            case GalvaTor.Script_Action.Die:
                MScriptManager.Instance.Die(t1, t2, t3);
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
                // Speech and Emoticon take an int followed by a float, while Move and Teleport
                // take two ints.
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
            case GalvaTor.Script_Action.SetRange:
                int SetRangeIndex = (int)eventline.m_Action[0];

                // -1 passes null to clear the range. Any other value indexes m_Array_Range without
                // a bounds check here, and that range's points are converted to Point2D in order.
                if (SetRangeIndex == -1)
                {
                    MScriptManager.Instance.SetRange(t1, t2, t3, null);
                }
                else
                {
                    List<GalvaTor.Point> SetRangeRangePointList = GalvaTor.ManagerData.m_Instance.m_Data.m_Map.m_Array_Range[SetRangeIndex].m_Array_Point.ToList();
                    List<Point2D> SetRangeRangeList = SetRangeRangePointList.ConvertAll(GalvaTor.Point.PointToPoint2D);
                    MScriptManager.Instance.SetRange(t1, t2, t3, SetRangeRangeList);
                }
                // Completion is sent for both branches with the raw index, so a cleared range
                // reports -1.
                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.Object, GalvaTor.Script_Action.SetRange, new object[] { t1, t2, t3, SetRangeIndex });
                break;
            case GalvaTor.Script_Action.CameraFollow:
                int FollowTarget = (int)eventline.m_Action[0];
                // Only exactly 1 gives true, so 0 and 2 both give false.
                bool bTarget = FollowTarget == 1 ? true : false; ;

                MScriptManager.Instance.ScreenSetTarget(t3, bTarget);

                // The object completion sends the target triple with the flag, like the monster handler.
                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.Object, GalvaTor.Script_Action.CameraFollow, new object[] { t1, t2, t3, FollowTarget });
                break;
            // Unlisted actions, such as SetMoveAi or Direction, are silently ignored.
            default:
                break;
        }
    }
}
