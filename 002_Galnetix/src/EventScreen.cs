/*
 * Applies script lines aimed at the camera and screen through MScriptManager's Screen methods.
 * Unlike the other handlers, RunEvent reads no targets and takes every value from m_Action by
 * position. Area, Follow and SetDefault report completion at once with their arguments, while
 * Move, Shake, the fades and Zoom only forward.
 */
using UnityEngine;

public class EventScreen
{
    public EventScreen()
    {

    }
    public void RunEvent(GalvaTor.Data.Script.LineEvent eventline)
    {
        switch (eventline.m_Action.info.eInfoEnum)
        {
            case GalvaTor.Script_Action.Area:
                // Area reads four ints in the order startX, startY, endX, endY, and the completion
                // echoes them in that same order.
                int startX = (int)eventline.m_Action[0];
                int startY = (int)eventline.m_Action[1];
                int endX = (int)eventline.m_Action[2];
                int endY = (int)eventline.m_Action[3];

                MScriptManager.Instance.ScreenArea(startX, startY, endX, endY);

                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.Screen, GalvaTor.Script_Action.Area, new object[] { startX, startY, endX, endY });
                break;
            case GalvaTor.Script_Action.Follow:
                int CameraFollowGet1 = (int)eventline.m_Action[0];
                int CameraFollowGet2 = (int)eventline.m_Action[1];
                int CameraFollowGet3 = (int)eventline.m_Action[2];

                // Following is on only when the first value is exactly 1; the completion carries
                // the raw integer rather than the bool.
                bool bFollow = CameraFollowGet1 == 1 ? true : false; ;

                MScriptManager.Instance.ScreenFollow(bFollow, CameraFollowGet2, CameraFollowGet3);

                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.Screen, GalvaTor.Script_Action.Follow, new object[] { CameraFollowGet1, CameraFollowGet2, CameraFollowGet3 });
                break;
            case GalvaTor.Script_Action.Move:
                int MoveGet1 = (int)eventline.m_Action[0];
                int MoveGet2 = (int)eventline.m_Action[1];

                MScriptManager.Instance.ScreenMove(MoveGet1, MoveGet2);
                break;
            case GalvaTor.Script_Action.Shake:
                float ShakeGet1 = (float)eventline.m_Action[0];
                float ShakeGet2 = (float)eventline.m_Action[1];

                MScriptManager.Instance.ScreenShake(ShakeGet1, ShakeGet2);
                break;
            case GalvaTor.Script_Action.FadeIn:
                // Each fade reads a Color32 and then a float, and FadeIn also logs the color every
                // time it runs.
                Color32 FadeInGet1 = (Color32)eventline.m_Action[0];
                float FadeInGet2 = (float)eventline.m_Action[1];
                Debug.Log("FadeIn : " + FadeInGet1);
                MScriptManager.Instance.ScreenFadeIn(FadeInGet1, FadeInGet2);
                break;
            case GalvaTor.Script_Action.FadeOut:
                Color32 FadeOutGet1 = (Color32)eventline.m_Action[0];
                float FadeOutGet2 = (float)eventline.m_Action[1];

                MScriptManager.Instance.ScreenFadeOut(FadeOutGet1, FadeOutGet2);
                break;
            case GalvaTor.Script_Action.Zoom:
                float Zoom1 = (float)eventline.m_Action[0];
                float Zoom2 = (float)eventline.m_Action[1];

                MScriptManager.Instance.ScreenZoom(Zoom1, Zoom2);
                break;
            case GalvaTor.Script_Action.SetDefault:
                MScriptManager.Instance.ScreenSetDefault();
                // SetDefault takes no arguments, so its completion carries an empty array.
                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.Screen, GalvaTor.Script_Action.SetDefault, new object[] { });
                break;
            // Other actions are ignored.
            default:
                break;
        }
    }
}
