/*
 * Turns one script line aimed at a monster into calls on the MScriptManager singleton. RunEvent
 * reads three target integers from the line's m_Target, switches on the action's enum, and pulls
 * that action's arguments from m_Action by position, casting each to the type the manager method
 * expects. SetRange and SetMoveAi first turn an index into map data held by ManagerData, where -1
 * means null. Several cases also report completion at once through
 * ManagerScript.ImmediatelyComplete, sending the three targets and the action value; the others
 * only forward to the manager.
 */
using System.Collections.Generic;
using UniLinq;
using UnityEngine;
using LitJson;

public class EventMonster
{
    public EventMonster()
    {

    }
    /// <summary>
    /// All three target values are read before the switch, for every action, including Die-like
    /// cases that use no arguments; each action's own arguments are read only inside its case.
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
                // This Spawn call matches the NPC, object and tile handlers' Spawn except for the
                // ObjectType.Monster argument.
                MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Monster, t1, t2, t3, SpawnGet1, SpawnGet2);
                break;
            case GalvaTor.Script_Action.Die:
                MScriptManager.Instance.Die(t1, t2, t3);
                break;
            case GalvaTor.Script_Action.Move:
                int MoveGet1 = (int)eventline.m_Action[0];
                int MoveGet2 = (int)eventline.m_Action[1];
                MScriptManager.Instance.Move(t1, t2, t3, MoveGet1, MoveGet2);
                break;
            case GalvaTor.Script_Action.Speech:
                int SpeechGet1 = (int)eventline.m_Action[0];
                // Speech and Emoticon read an int followed by a float, while Move and Teleport
                // read two ints, so the casts expect the script data to hold those types at those
                // positions.
                float SpeechGet2 = (float)eventline.m_Action[1];
                MScriptManager.Instance.Speech(t1, t2, t3, SpeechGet1, SpeechGet2);
                break;
            case GalvaTor.Script_Action.Teleport:
                int TeleportGet1 = (int)eventline.m_Action[0];
                int TeleportGet2 = (int)eventline.m_Action[1];
                MScriptManager.Instance.Teleport(t1, t2, t3, TeleportGet1, TeleportGet2);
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

                // -1 clears the range: null goes to SetRange and the map is not touched. Any other
                // value indexes m_Array_Range directly, with no bounds check in this method.
                if (SetRangeIndex == -1)
                {
                    MScriptManager.Instance.SetRange(t1, t2, t3, null);
                }
                else
                {
                    List<GalvaTor.Point> SetRangeRangePointList = GalvaTor.ManagerData.m_Instance.m_Data.m_Map.m_Array_Range[SetRangeIndex].m_Array_Point.ToList();
                    // ToList copies the map points into a List so that ConvertAll can turn each
                    // one into a Point2D through PointToPoint2D, keeping their order.
                    List<Point2D> SetRangeRangeList = SetRangeRangePointList.ConvertAll(GalvaTor.Point.PointToPoint2D);
                    MScriptManager.Instance.SetRange(t1, t2, t3, SetRangeRangeList);
                }

                // Completion is sent after either branch and carries the raw index, so a cleared
                // range reports -1.
                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.Monster, GalvaTor.Script_Action.SetRange, new object[] { t1, t2, t3, SetRangeIndex });
                break;
            case GalvaTor.Script_Action.SetMoveAi:
                int SetMoveAiIndex = (int)eventline.m_Action[0];

                // Same -1 convention as SetRange: null clears the monster's move AI.
                if (SetMoveAiIndex == -1)
                {
                    MScriptManager.Instance.SetMoveAI(t1, t2, t3, null);
                }
                else
                {
                    List<GalvaTor.Data.Map.AiMoveType> AiMoveList = GalvaTor.ManagerData.m_Instance.m_Data.m_Map.m_Array_AiMove[SetMoveAiIndex].m_Array_MoaveType.ToList();
                    List<MapMoveAI> MonsterMoveAI = new List<MapMoveAI>();
                    
                    // One MapMoveAI is built per map entry, in order; only PathMove entries carry
                    // converted points, and every other move type gets null points. Example:
                    // entries PathMove with 3 points, then a non-path type, give two MapMoveAI,
                    // the first holding 3 Point2D and the second null.
                    for(int i = 0; i < AiMoveList.Count; i++)
                    {
                        MapMoveAI.ForceMoveAIType ForceMoveType = AiMoveList[i].eMoveType;

                        switch (ForceMoveType)
                        {
                            case MapMoveAI.ForceMoveAIType.PathMove:
                                MonsterMoveAI.Add(new MapMoveAI(MapMoveAI.ForceMoveAIType.PathMove, AiMoveList[i].m_Array_Point.ToList().ConvertAll(GalvaTor.Point.PointToPoint2D)));
                                break;
                            default:
                                MonsterMoveAI.Add(new MapMoveAI(ForceMoveType, null));
                                break;
                        }
                    }
                    // An entry with no move types only logs the zero count; the empty list is
                    // still passed on, not null.
                    if(MonsterMoveAI.Count == 0)
                    {
                        Debug.Log("forceMoveAIList.Count : " + MonsterMoveAI.Count);
                    }
                    MScriptManager.Instance.SetMoveAI(t1, t2, t3, MonsterMoveAI);
                }

                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.Monster, GalvaTor.Script_Action.SetMoveAi, new object[] { t1, t2, t3, SetMoveAiIndex });
                break;

            case GalvaTor.Script_Action.Recognize:
                // The action integer is cast straight to MonsterRecognizeType; C# accepts any int
                // in such a cast, so there is no range check, and the completion sends that same
                // integer back.
                MMonster.MonsterRecognizeType RecognizeGet = (MMonster.MonsterRecognizeType)(int)eventline.m_Action[0];
                MScriptManager.Instance.Recognize(t1, t2, t3, RecognizeGet);

                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.Monster, GalvaTor.Script_Action.Recognize, new object[] { t1, t2, t3, (int)RecognizeGet });
                break;
            case GalvaTor.Script_Action.RemoveAi:
                MScriptManager.Instance.RemoveAI(t1, t2, t3);
                break;
            case GalvaTor.Script_Action.Direction:
                int DirectionIndex = (int)eventline.m_Action[0];
                // Any integer becomes a Direction without a check; the completion carries the
                // original index rather than the enum.
                PririRix.MDirection.Direction DirectGet = (PririRix.MDirection.Direction)DirectionIndex;
                MScriptManager.Instance.Direction(t1, t2, t3, DirectGet);

                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.Monster, GalvaTor.Script_Action.Direction, new object[] { t1, t2, t3, DirectionIndex });
                break;
            case GalvaTor.Script_Action.MoveSpeed:
                float SpeedGet = (float)eventline.m_Action[0];

                // The speed float is forwarded and then echoed unchanged in the completion
                // payload.
                MScriptManager.Instance.SetMoveSpeed(t1, t2, t3, SpeedGet);

                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.Monster, GalvaTor.Script_Action.MoveSpeed, new object[] { t1, t2, t3, SpeedGet });
                break;
            case GalvaTor.Script_Action.CameraFollow:
                int FollowTarget = (int)eventline.m_Action[0];
                // Only exactly 1 turns following on; 0, 2 or any other value gives false.
                // ScreenSetTarget receives only t3, though all three targets go into the
                // completion.
                bool bTarget = FollowTarget == 1 ? true : false; ;

                MScriptManager.Instance.ScreenSetTarget(t3, bTarget);

                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.Monster, GalvaTor.Script_Action.CameraFollow, new object[] { t1, t2, t3, FollowTarget });
                break;
            case GalvaTor.Script_Action.SetTakenEffect:
                int TakenSetEffect = (int)eventline.m_Action[0];

                // SetTakenEffect also receives only t3 together with the effect value.
                MScriptManager.Instance.SetTakenEffect(t3, TakenSetEffect);

                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.Monster, GalvaTor.Script_Action.SetTakenEffect, new object[] { t1, t2, t3, TakenSetEffect });

                break;
            // Any other action is ignored, with no error and no completion.
            default:
                break;
        }
    }
}
