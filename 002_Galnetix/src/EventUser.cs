
/// <summary>
/// Handles script lines aimed at the player's own character. RunEvent ignores m_Target and reads
/// only positional action arguments. It calls the target-less overloads on MScriptManager, or for
/// Control and Emoticon calls MGameManager's m_owner directly. Control, Direction, CameraFollow,
/// StandAni and BubbleButton report completion at once with payloads that begin with two zeros.
/// </summary>
public class EventUser
{
    public EventUser()
    {

    }
    public void RunEvent(GalvaTor.Data.Script.LineEvent eventline)
    {
        switch (eventline.m_Action.info.eInfoEnum)
        {
            case GalvaTor.Script_Action.Move:
                int iGet1 = (int)eventline.m_Action[0];
                int iGet2 = (int)eventline.m_Action[1];

                MScriptManager.Instance.Move(iGet1, iGet2);
                break;
            case GalvaTor.Script_Action.Speech:
                int SpeechGet1 = (int)eventline.m_Action[0];
                float SpeechGet2 = (float)eventline.m_Action[1];
                MScriptManager.Instance.Speech(SpeechGet1, SpeechGet2);
                break;
            case GalvaTor.Script_Action.Teleport:
                int teleportX = (int)eventline.m_Action[0];
                int teleportY = (int)eventline.m_Action[1];
                MScriptManager.Instance.Teleport(teleportX, teleportY);
                break;
            case GalvaTor.Script_Action.Control:
                int ControlIndex = (int)eventline.m_Action[0];
                // Exactly 1 enables control and any other value disables it; the same bool goes to
                // both SetControl parameters, so the two always change together.
                bool bControlIndex = ControlIndex == 1 ? true : false;
                MGameManager.Instance.m_owner.SetControl(bControlIndex, bControlIndex);
                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.User, GalvaTor.Script_Action.Control, new object[] { 0, 0, ControlIndex });
                break;
            case GalvaTor.Script_Action.Emoticon:
                int EmoticonGet1 = (int)eventline.m_Action[0];
                float EmoticonGet2 = (float)eventline.m_Action[1];
                // Emoticon goes to m_owner instead of MScriptManager and reports no completion.
                MGameManager.Instance.m_owner.Emoticon(EmoticonGet1, EmoticonGet2);
                break;
            case GalvaTor.Script_Action.Die:
                MScriptManager.Instance.Die();
                break;
            case GalvaTor.Script_Action.Direction:
                int DirectionIndex = (int)eventline.m_Action[0];
                // Any integer converts to Direction without a check; the completion sends the
                // index.
                PririRix.MDirection.Direction DirectGet = (PririRix.MDirection.Direction)DirectionIndex;
                MScriptManager.Instance.Direction(DirectGet);
                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.User, GalvaTor.Script_Action.Direction, new object[] { 0, 0, DirectionIndex });
                break;
            case GalvaTor.Script_Action.CameraFollow:
                int FollowTarget = (int)eventline.m_Action[0];
                bool bTarget = FollowTarget == 1 ? true : false; ;
                MScriptManager.Instance.ScreenSetTarget(bTarget);
                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.User, GalvaTor.Script_Action.CameraFollow, new object[] { 0, 0, FollowTarget });
                break;
            case GalvaTor.Script_Action.StandAni:
                int StandAniIndex = (int)eventline.m_Action[0];
                // StandAni uses the same 1-means-true rule and reports the raw integer.
                bool bStandAniIndex = StandAniIndex == 1 ? true : false;
                MScriptManager.Instance.SetStandAni(bStandAniIndex);
                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.User, GalvaTor.Script_Action.StandAni, new object[] { 0, 0, StandAniIndex });
                break;
            case GalvaTor.Script_Action.BubbleButton:
                MScriptManager.Instance.BubbleButton();
                // BubbleButton's completion holds only the two zeros.
                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.User, GalvaTor.Script_Action.BubbleButton, new object[] { 0, 0});
                break;
            // Other actions are ignored.
            default:
                break;
        }
    }
}
