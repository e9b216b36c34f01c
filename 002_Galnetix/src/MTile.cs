/*
 * Map tile that registers with MTileManager during Init and then creates its item, attached under
 * the tile's transform. Die unregisters the tile, plays the block-break effect, reports to
 * MScriptManager, deactivates it and returns it to the ObjectManager pool.
 */
using UnityEngine;

using GalvaTor;
using static GalvaTor.Data.Map.Space;

using PririRix;

public class MTile : MSpace
{
    public GameObject m_moveColliderSquare;
    public GameObject m_moveColliderHorizontal;
    public GameObject m_moveColliderVertical;

    public override Vector3 m_speechPosition
    {
        get
        {
            return m_transform.position + new Vector3(0.5f, 1.25f, 0.0f);
        }
    }

    /// <summary>
    /// All three colliders are hidden first, so at most one is ever active. Types other than All,
    /// Horizontal and Vertical leave the tile with none.
    /// </summary>
    public void SetMoveCollider(Resource_Collider colliderType)
    {
        m_moveColliderSquare.SetActive(false);
        m_moveColliderHorizontal.SetActive(false);
        m_moveColliderVertical.SetActive(false);

        switch (colliderType)
        {
            case Resource_Collider.All:
                m_moveColliderSquare.SetActive(true);
                break;
            case Resource_Collider.Horizontal:
                m_moveColliderHorizontal.SetActive(true);
                break;
            case Resource_Collider.Vertical:
                m_moveColliderVertical.SetActive(true);
                break;
            default:
                break;
        }
    }

    public override void Init()
    {
        base.Init();

        m_isEnemy = false;

        MTileManager.Instance.AddMap(this);

        // SetItem must run before Init, since the item is created here.
        MakeItem();
    }

    GalvaTor.Data.Map.Space.Item m_nItem;
    public void SetItem(GalvaTor.Data.Map.Space.Item nItem)
    {
        m_nItem = nItem;
    }

    void MakeItem()
    {
        MItem mItem = ObjectManager.Instance.MakeItem(m_nItem);
        // When ObjectManager returns no item, nothing is attached.
        if (mItem == null)
        {
            return;
        }

        mItem.OnAddToObject(m_transform);
        mItem.OnOutToObject(this);
    }

    public override void Die()
    {
        SetAlive(false);

        ObjectManager.Instance.GetBlockBrokenEffect(m_position);
        MTileManager.Instance.RemoveMap(this);
        MScriptManager.Instance.ScriptDieComplete(this);
        m_gameObject.SetActive(false);
        ObjectManager.Instance.RecycleTile(this);
    }

    public void SetEnterTarget(bool value)
    {
        MTileManager.Instance.SetEnterTarget(this, value);
    }
}
