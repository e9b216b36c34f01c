/*
 * Dispatches one script line targeting a boss: serial number, page and object index come from the
 * target slots, and the action kind selects an MScriptManager call. Besides the movement, speech
 * and emote actions shared with other targets, it configures boss behaviour: a range polygon, a
 * move-AI sequence, recognition type, facing direction and move speed. Those configuration cases
 * and CameraFollow build their data from ManagerData's map tables or enum casts, then report the
 * step to ManagerScript.ImmediatelyComplete. Spawn, Move, Speech, Teleport, Emoticon, Action, Die
 * and RemoveAi only forward the call.
 */
using GalvaTor;
using static GalvaTor.Data.Script;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

public class EventBoss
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
                // Spawn passes ObjectManager.ObjectType.Boss; every other call identifies the boss
                // only by serial, page and index.
                MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Boss, nSerialnum, nPage, targetIndex, spawnX, spawnY);
                break;

            case Script_Action.Move:
                int sub1 = (int)eventline.m_Action[0];
                int sub2 = (int)eventline.m_Action[1];
                MScriptManager.Instance.Move(nSerialnum,  nPage, targetIndex, sub1, sub2);
                break;

            case Script_Action.Speech:
                int speechIdx = (int)eventline.m_Action[0];
                float speechValue = (float)eventline.m_Action[1];
                MScriptManager.Instance.Speech( nSerialnum, nPage, targetIndex, speechIdx, speechValue);
                break;

            case Script_Action.Teleport:
                int teleportX = (int)eventline.m_Action[0];
                int teleportY = (int)eventline.m_Action[1];
                MScriptManager.Instance.Teleport( nSerialnum, nPage, targetIndex, teleportX, teleportY);
                break;

            case Script_Action.Emoticon:
                int emoticonIdx = (int)eventline.m_Action[0];
                float emoticonValue = (float)eventline.m_Action[1];
                MScriptManager.Instance.Emoticon( nSerialnum, nPage, targetIndex, emoticonIdx, emoticonValue);
                break;

            case Script_Action.Action:
                MScriptManager.Instance.Action( nSerialnum, nPage, targetIndex);
                break;
            case Script_Action.SetRange:
                {
                    // The first action slot is an index into the map's range bundles, or -1 to
                    // pass a null range.
                    int bundleIndex = (int)eventline.m_Action[0];

                    if (bundleIndex == -1)
                    {
                        MScriptManager.Instance.SetRange( nSerialnum, nPage, targetIndex, null);
                    }
                    else
                    {
                        // For any other index the bundle's points are copied to a list and each is
                        // converted with PointToPoint2D, so a bundle of four points yields a
                        // four-element Point2D list.
                        List<GalvaTor.Point> list = ManagerData.m_Instance.m_Data.m_Map.m_Array_Range[bundleIndex].m_Array_Point.ToList();
                        List<Point2D> array = list.ConvertAll(GalvaTor.Point.PointToPoint2D);

                        MScriptManager.Instance.SetRange( nSerialnum, nPage, targetIndex, array);
                    }

                    // The completion report carries bundleIndex from both branches, including -1.
                    ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Boss, Script_Action.SetRange, nSerialnum, nPage, targetIndex, bundleIndex);
                }
                break;
            case Script_Action.SetMoveAi:
                {
                    // Same convention as SetRange: -1 passes a null move AI, and any other value
                    // indexes the map's AI-move bundles.
                    int bundleIndex = (int)eventline.m_Action[0];

                    if (bundleIndex == -1)
                    {
                        MScriptManager.Instance.SetMoveAI( nSerialnum, nPage, targetIndex, null);
                    }
                    else
                    {
                        List<GalvaTor.Data.Map.AiMoveType> list = ManagerData.m_Instance.m_Data.m_Map.m_Array_AiMove[bundleIndex].m_Array_MoaveType.ToList();
                        List<MapMoveAI> forceMoveAIList = new List<MapMoveAI>();
                        for (int i = 0; i < list.Count; ++i)
                        {
                            // Only PathMove entries carry converted waypoints; every other move
                            // type is built with a null point list.
                            switch (list[i].eMoveType)
                            {
                                case MapMoveAI.ForceMoveAIType.PathMove:
                                    forceMoveAIList.Add(new MapMoveAI(MapMoveAI.ForceMoveAIType.PathMove, list[i].m_Array_Point.ToList().ConvertAll(GalvaTor.Point.PointToPoint2D)));
                                    break;

                                default:
                                    forceMoveAIList.Add(new MapMoveAI(list[i].eMoveType, null));
                                    break;
                            }
                        }

                        // An empty bundle is only logged; the empty list, not null, is still
                        // handed to SetMoveAI below.
                        if (forceMoveAIList.Count == 0)
                        {
                            Debug.Log("forceMoveAIList.Count : " + forceMoveAIList.Count);
                        }

                        MScriptManager.Instance.SetMoveAI( nSerialnum, nPage, targetIndex, forceMoveAIList);
                    }

                    ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Boss, Script_Action.SetMoveAi, nSerialnum, nPage, targetIndex, bundleIndex);
                }
                break;

            case Script_Action.Recognize:
                {
                    // The first slot is cast straight to MonsterRecognizeType with no range check,
                    // and the same int goes back in the completion report.
                    MMonster.MonsterRecognizeType recognizeType = (MMonster.MonsterRecognizeType)((int)eventline.m_Action[0]);
                    MScriptManager.Instance.Recognize( nSerialnum, nPage, targetIndex, recognizeType);

                    ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Boss, Script_Action.Recognize, nSerialnum, nPage, targetIndex, (int)recognizeType);
                }
                break;

            // Die and RemoveAi take no action arguments and do not report completion here.
            case Script_Action.Die:
                MScriptManager.Instance.Die( nSerialnum, nPage, targetIndex);
                break;

            case Script_Action.RemoveAi:
                MScriptManager.Instance.RemoveAI( nSerialnum, nPage, targetIndex);
                break;

            case Script_Action.Direction:
                {
                    int directionIndex = (int)eventline.m_Action[0];
                    // The index is cast to MDirection.Direction unchecked; the raw int, not the
                    // enum, goes to the completion report.
                    PririRix.MDirection.Direction direction = (PririRix.MDirection.Direction)directionIndex;

                    MScriptManager.Instance.Direction( nSerialnum, nPage, targetIndex, direction);
                    ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Boss, Script_Action.Direction, nSerialnum, nPage, targetIndex, directionIndex);
                }
                break;
            case Script_Action.MoveSpeed:
                {
                    // Speed is read as a float and passed unchanged to both SetMoveSpeed and the
                    // completion report.
                    float speed = (float)eventline.m_Action[0];
                    MScriptManager.Instance.SetMoveSpeed(nSerialnum, nPage, targetIndex, speed);
                    ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Boss, Script_Action.MoveSpeed, nSerialnum, nPage, targetIndex, speed);
                }
                break;
            case Script_Action.CameraFollow:
                {
                    int shotEffect = (int)eventline.m_Action[0];
                    // Only a value of exactly 1 makes the camera switch immediate. The camera call
                    // takes the object index alone, while serial and page go only to the
                    // completion report.
                    bool isImmediately = shotEffect == 1 ? true : false;

                    MScriptManager.Instance.ScreenSetTarget(targetIndex, isImmediately);

                    ManagerScript.m_Instance.ImmediatelyComplete(Script_Target.Boss, Script_Action.CameraFollow, nSerialnum, nPage, targetIndex, shotEffect);
                }
                break;
        }
    }
}
