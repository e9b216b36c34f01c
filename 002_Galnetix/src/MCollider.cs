/*
 * Turns a Unity 2D collider into a grid record holding its position from the transform's local
 * position, the axes it blocks, a fixed movement layer and a height chosen from its tag. Box
 * colliders block both axes. Edge colliders block one axis, picked by whether their local x or y
 * is a whole number.
 */
using UnityEngine;

public class MCollider
{
    public Point2D m_position { get; private set; }
    public ColliderType m_type { get; private set; }
    public int m_layer { get; private set; }
    public int m_height { get; private set; }

    public enum ColliderType
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        All = Horizontal | Vertical,
    }

    public MCollider( UnityEngine.Collider2D col )
    {
        int tag = col.tag.GetHashCode();
        Point2D position = new Point2D( col.transform.localPosition );
        ColliderType type = ColliderType.None;

        if( col is BoxCollider2D )
        {
            type = ColliderType.All;
        }
        else if( col is EdgeCollider2D )
        {
            Transform trans = col.transform;
            float localX = 0,localY = 0;
            localX = trans.localPosition.x;
            localY = trans.localPosition.y;

            // An edge at x = 3.0 becomes Horizontal. One at x = 3.5 and y = 2.0 becomes Vertical.
            // If neither coordinate is whole, the type stays None.
            if( localX % 1 == 0 )
            {
                type = ColliderType.Horizontal;
            }
            else if( localY % 1 == 0 )
            {
                type = ColliderType.Vertical;
            }
            else
            {
                Debug.Log( "뭐야이거!! : " + col.transform.parent.name );
            }
        }

        m_position = position;
        m_type = type;
        m_layer = MSettings.Layer_Move;

        // The tag hash is checked against each MSettings value in turn, and an unmatched tag gets
        // height 0.
        if( tag == MSettings.Wall )
        {
            m_height = 1;
        }
        else if( tag == MSettings.Bubble )
        {
            m_height = 512;
        }
        else if( tag == MSettings.Object )
        {
            m_height = 4;
        }
        else if( tag == MSettings.Block )
        {
            m_height = 256;
        }
        else if ( tag == MSettings.Tile )
        {
            m_height = 2;
        }
        else if ( tag == MSettings.Npc )
        {
            m_height = 8;
        }
        else
        {
            Debug.Log( "이놈은 뭐지? " + col.transform.parent.name );
            m_height = 0;
        }
    }
}
