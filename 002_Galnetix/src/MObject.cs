/*
 * Map object that registers with MObjectManager during Init. Teleport moves the manager's record
 * before the object's own position, then reports to MScriptManager. Die clears alive, plays the
 * block-break effect, removes the object from the map, reports and deactivates it, without
 * recycling.
 */
using UnityEngine;

using GalvaTor;
using static GalvaTor.Data.Map.Space;

using PririRix;

public class MObject : MSpace
{
    public override Vector3 m_speechPosition
    {
        get
        {
            // Speech anchor is the transform position offset by (0.5, 1.5) plus the per-object
            // m_speechX and m_speechY adjustments.
            return m_transform.position + new Vector3(0.5f + m_speechX, 1.5f + m_speechY, 0.0f);
        }
    }
    public float m_speechX;
    public float m_speechY;

    public override void Init()
    {
        base.Init();

        m_isEnemy = false;

        StartAppearAni();
        MObjectManager.Instance.AddObject(this);
    }


    public override void Teleport(Point2D point)
    {
        MObjectManager.Instance.MoveObject(this, point);

        ForceSetPosition(point);
        MScriptManager.Instance.ScriptSpaceTeleportComplete(this);
    }

    public override void Die()
    {
        SetAlive(false);

        ObjectManager.Instance.GetBlockBrokenEffect(m_position);
        MObjectManager.Instance.RemoveMap(this);
        MScriptManager.Instance.ScriptDieComplete(this);
        m_gameObject.SetActive(false);
    }
}
