/*
 * Forwards script lines aimed at a tile to MScriptManager, using ObjectType.Tile for Spawn.
 * RunEvent reads three target integers and positional action arguments. CameraFollow and
 * SetEnterTarget report completion at once, tagged Script_Target.Tile, while Spawn, Die, Emoticon
 * and Action only forward.
 */
using UnityEngine;

public class EventTile
{
    public EventTile()
    {

    }
    public void RunEvent(GalvaTor.Data.Script.LineEvent eventline)
    {
        int t1Get = (int)eventline.m_Target[0];
        int t2Get = (int)eventline.m_Target[1];
        int t3Get = (int)eventline.m_Target[2];

        switch (eventline.m_Action.info.eInfoEnum)
        {
            case GalvaTor.Script_Action.Spawn:
                int SpawnGet1 = (int)eventline.m_Action[0];
                int SpawnGet2 = (int)eventline.m_Action[1];
                MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Tile, t1Get, t2Get, t3Get, SpawnGet1, SpawnGet2);
                break;
            case GalvaTor.Script_Action.Die:
                MScriptManager.Instance.Die(t1Get, t2Get, t3Get);
                break;
            case GalvaTor.Script_Action.Emoticon:
                int EmoticonGet1 = (int)eventline.m_Action[0];
                float EmoticonGet2 = (float)eventline.m_Action[1];
                MScriptManager.Instance.Emoticon(t1Get, t2Get, t3Get, EmoticonGet1, EmoticonGet2);
                break;
            case GalvaTor.Script_Action.Action:
                MScriptManager.Instance.Action(t1Get, t2Get, t3Get);
                break;
            case GalvaTor.Script_Action.CameraFollow:
                int FollowTarget = (int)eventline.m_Action[0];
                // Exactly 1 means true and any other value false; only the third target reaches
                // ScreenSetTarget.
                bool bTarget = FollowTarget == 1 ? true : false; ;

                MScriptManager.Instance.ScreenSetTarget(t3Get, bTarget);

                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.Tile, GalvaTor.Script_Action.CameraFollow, new object[] { t1Get, t2Get, t3Get, FollowTarget });
                break;
            case GalvaTor.Script_Action.SetEnterTarget:
                int iEnterTarget = (int)eventline.m_Action[0];
                // Uses the same 1-means-true rule but passes all three targets; the completion
                // sends the raw integer.
                bool bEnterTarget = iEnterTarget == 1 ? true : false; ;

                MScriptManager.Instance.SetEnterTarget(t1Get, t2Get, t3Get, bEnterTarget);

                GalvaTor.ManagerScript.m_Instance.ImmediatelyComplete(GalvaTor.Script_Target.Tile, GalvaTor.Script_Action.SetEnterTarget, new object[] { t1Get, t2Get, t3Get, iEnterTarget });
                break;
            // Other actions, such as Move or Speech, are ignored for tiles.
            default:
                break;
        }
    }
}
