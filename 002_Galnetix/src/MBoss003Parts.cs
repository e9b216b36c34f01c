/*
 * Plays one effect of a boss attack and applies its hits on the grid: a warning marker, a large
 * bomb drop over a set of cells, a bomb pushed cell by cell until blocked, a single-cell air bomb,
 * or an airplane pass. Each public On method stores the attack, places the visual at a fixed
 * offset and starts an animation whose finish callback deals damage and then calls Recycle.
 * Warnings and drops share the AI manager's boss danger points: OnShowWarning adds a point, and
 * the damage steps remove it.
 */
using UnityEngine;

using LitJson;
using System.Collections;
using System.Collections.Generic;
using PririRix;

public class MBoss003Parts : MAnimationWeapon
{
    /// <summary>
    /// Registers the cell as dangerous for the AI and plays the warning for the given time; the
    /// point is removed later by a damage step, not here.
    /// </summary>
    public void OnShowWarning( Point2D point, float time )
    {
        MAIManager.Instance.AddBossDangerPoint(point);

        m_visualObject.transform.localPosition = m_warningPosition;
        m_visualObject.SetActive(true);
        SetPosition(point);
        PlayAnimation( "Warning", OnFinishWarning, time );
    }

    private void OnFinishWarning()
    {
        Recycle();
    }

    /// <summary>
    /// Set by OnBigBomb and read when its drop animation finishes.
    /// </summary>
    Point2D[] m_bigBombPoints;
    public void OnBigBomb(Point2D point, Point2D[] points, MAttack attack )
    {
        m_bigBombPoints = null;
        m_bigBombPoints = points;

        m_attack = attack;

        m_visualObject.transform.localPosition = m_bigBombPosition;
        m_visualObject.SetActive(true);
        SetPosition(point);
        SoundManager.Instance.PlaySound("boss_oct_012"); 
        PlayAnimation( "DropBomb", OnFinishDropBigBomb );
    }

    /// <summary>
    /// Damage waits for the drop animation to finish. Each listed point then gets a one-cell water
    /// bomb carrying m_attack, and its danger point is cleared.
    /// </summary>
    private void OnFinishDropBigBomb()
    {
        for (int i = 0; i < m_bigBombPoints.Length; ++i)
        {
            BigBombDropDamage(m_bigBombPoints[i]);
        }

        Recycle();
    }

    private void BigBombDropDamage(Point2D point)
    {
        // Cells outside the world are skipped before any water is made or any danger point is
        // cleared.
        if(MMapManager.Instance.IsInWorld(point)==false)        return;
        MBubbleManager.Instance.MakeWater( MWater.WaterType.Basic, point, MDirection.Direction.None, 1, m_attack, MWater.ClipName.WaterBomb);
        MAIManager.Instance.RemoveBossDangerPoint(point);
    }

    private float m_moveSpeed = 10;
    private MDirection.Direction m_currentDirection;
    private MDirection.Direction m_lastMoveDirection;
    private Vector3 m_warningPosition = new Vector3(0.5f, 0.5f, 0);
    private Vector3 m_bigBombPosition = new Vector3(0.5f, 0.5f, 0);

    /// <summary>
    /// Local offsets for the visual, chosen by push direction in OnPush.
    /// </summary>
    private Vector3 m_rightPosition = new Vector3( 2.0f, 1.0f, 0 );
    private Vector3 m_leftPosition = new Vector3( 0, 1.0f, 0 );
    private Vector3 m_upPosition = new Vector3( 0.5f, 1.0f, 0 );
    private Vector3 m_downPosition = new Vector3( 0.5f, 0, 0 );

    private Vector3 m_airplanePosition = new Vector3(0.5f, 0.5f, 0);
    private Vector3 m_airBombPosition = new Vector3(0.5f, 0.5f, 0);

    private float m_size;

    /// <summary>
    /// Any other direction leaves the visual's previous local position in place. The push always
    /// bursts when it stops and checks for units in its current cell.
    /// </summary>
    public void OnPush( Point2D position, MDirection.Direction direction, MAttack attack )
    {
        if( direction == MDirection.Direction.None )     position += direction;

        m_attack = attack;

        m_visualObject.SetActive(true);
        PlayAnimation("Boom", null);
        SetPosition( position );

        m_currentDirection = direction;
        switch( m_currentDirection )
        {
            case MDirection.Direction.Right:
                m_visualObject.transform.localPosition = m_rightPosition;
                break;
            case MDirection.Direction.Left:
                m_visualObject.transform.localPosition = m_leftPosition;
                break;
            case MDirection.Direction.Up:
                m_visualObject.transform.localPosition = m_upPosition;
                break;
            case MDirection.Direction.Down:
                m_visualObject.transform.localPosition = m_downPosition;
                break;
        }

        StartCoroutine( PushMove(direction, true, true ) );
    }

    bool m_isChangeTile;
    public void OnAirBomb(Point2D point, MAttack attack, bool isChangeTile)
    {
        m_attack = attack;
        m_isChangeTile = isChangeTile;

        m_visualObject.transform.localPosition = m_airBombPosition;
        m_visualObject.SetActive(true);
        SetPosition(point);
        PlayAnimation("BoomAngry", OnFinishAirBomb);
    }

    /// <summary>
    /// The explosion animation recycles the object when it ends, while the damage and the
    /// danger-point removal happen at once on the single cell the bomb sits on.
    /// </summary>
    private void OnFinishAirBomb()
    {
        MScriptManager.Instance.ScreenQueke(0.2f, 0.35f);
        SoundManager.Instance.PlaySound("boss_oct_013");
        PlayAnimation("Explosion", Recycle);
        AirBombDamage( m_position );
        MAIManager.Instance.RemoveBossDangerPoint(m_position);
    }

    /// <summary>
    /// Hits blocks, objects, a bubble, optionally the tile, then items and units, all in one cell.
    /// OnDamageMonster receives MAttack.maxDamage, and OnDamage then applies m_attack to the cell.
    /// </summary>
    private void AirBombDamage( Point2D point )
    {
        if( MMapManager.Instance.IsInWorld(point) == false )            return;

        MBlockManager.Instance.OnEnterWater(point);

        MObjectManager.Instance.OnEnterWater(point);

        MBubble bubble = MBubbleManager.Instance.GetBubble(point.X, point.Y);
        if (bubble != null)			bubble.Burst();

        if (m_isChangeTile == true)
        {
            // When isChangeTile was set, the tile here is killed and a new tile of type 7 is
            // spawned with the old tile's group, index and cell.
            MTile tile = MTileManager.Instance.GetTile(point.X, point.Y);
            if (tile != null)
            {
                tile.Die();

                MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Tile, 7, tile.m_group, tile.m_index, tile.m_position.X, tile.m_position.Y);
            }
        }

        MItemManager.Instance.OnEnterWater(point);

        MUnitManager.Instance.OnDamageMonster(MAttack.maxDamage, point);
        MUnitManager.Instance.OnDamage(m_attack, point, true, false, false);
    }

    /// <summary>
    /// Places the object directly at the cell and at effect depth instead of calling SetPosition,
    /// then recycles when the Air animation ends.
    /// </summary>
    public void OnShowAirplane(Point2D point)
    {
        m_visualObject.transform.localPosition = m_airplanePosition;
        m_visualObject.SetActive(true);
        m_position = point;
        m_transform.position = new Vector3(m_position.X, m_position.Y, MSettings.Depth_Effect);
        PlayAnimation("Air", OnFinishAirplane);
    }

    private void OnFinishAirplane()
    {
        Recycle();
    }

    /// <summary>
    /// Returns false when the map forbids the move, when isCheckUnit is set and a monster or
    /// character collider is in the current cell, or when a character collider lies in the given
    /// direction.
    /// </summary>
    public bool IsCanPush(MDirection.Direction direction, bool isCheckUnit)
    {
        if( MMapManager.Instance.IsCanMoveDirection(m_position, direction, 0) == false )    return false;

        Collider2D[] list = null;

        if( isCheckUnit == true )
        {
			list = MMapManager.Instance.GetCollider(m_position, MSettings.Shift_Layer_Monster | MSettings.Shift_Layer_Character);
            if (list != null && list.Length > 0)
            {
                return false;
            }
        }

        list = null;
        list = MMapManager.Instance.GetCollider(m_position, direction, MSettings.Shift_Layer_Character);
        if (list != null && list.Length > 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// m_position always holds the cell being moved into, one ahead of the start. Moving Right from
    /// x = 4, m_position becomes 5 and each frame steps 10 × deltaTime. When the next step would
    /// reach x ≥ 5, IsCheckArrived tests the move from 5 to 6 and either explodes there or advances
    /// m_position to 6.
    /// </summary>
    private IEnumerator PushMove(MDirection.Direction direction, bool isArrivedBurst, bool isCheckUnit)
    {
        m_lastMoveDirection = direction;
        m_position += m_lastMoveDirection;
        Vector2 directionVector = MDirection.GetVector(direction);

        while (true)
        {
            Vector3 pos = directionVector * m_moveSpeed * Time.deltaTime;
            Vector2 position = m_transform.position;
            Vector2 nextPosition = position + (Vector2)pos;

            if (IsCanCheckArrived(nextPosition))
            {
                // On stopping, the last frame's translation is skipped, and the explosion centres
                // on m_position, the cell just reached.
                if (IsCheckArrived(isArrivedBurst, isCheckUnit))     yield break;

                m_position += m_lastMoveDirection;
            }

            m_transform.Translate(pos);

            yield return null;
        }
    }

    /// <summary>
    /// Compares only the coordinate along the move axis; any other direction returns false.
    /// </summary>
    bool IsCanCheckArrived(Vector2 nextPosition)
    {
        switch (m_lastMoveDirection)
        {
            case MDirection.Direction.Right:
                if (nextPosition.x >= m_position.X)     return true;
                return false;
            case MDirection.Direction.Left:
                if (nextPosition.x <= m_position.X)     return true;
                return false;
            case MDirection.Direction.Up:
                if (nextPosition.y >= m_position.Y)     return true;
                return false;
            case MDirection.Direction.Down:
                if (nextPosition.y <= m_position.Y)     return true;
                return false;
        }

        return false;
    }

    /// <summary>
    /// Both branches end in BurstTankBomb, because OnEndPush calls it too.
    /// </summary>
    bool IsCheckArrived(bool isArrivedBurst, bool isCheckMonster)
    {
        if (!IsCanPush( m_lastMoveDirection, isCheckMonster))
        {
            if (isArrivedBurst == true)      BurstTankBomb();
            else                            OnEndPush();
            return true;
        }

        return false;
    }

    public void OnEndPush()
    {
        BurstTankBomb();
    }

    /// <summary>
    /// Plays the explosion with Recycle as its finish callback and damages the nine points that
    /// Point2D.GetNinePointFromCenter returns for m_position.
    /// </summary>
    void BurstTankBomb()
    {
        SoundManager.Instance.PlaySound("boss_oct_013"); 
        PlayAnimation("Explosion", Recycle);

        List<Point2D> points = new List<Point2D>();
        Point2D.GetNinePointFromCenter( m_position, ref points );

        for( int i = 0; i < points.Count; ++i )
        {
            TankBombDamage( points[i] );
        }
    }

    private void TankBombDamage( Point2D point )
    {
        if (MMapManager.Instance.IsInWorld(point) == false)            return;

        // If a block or an object takes the water in this cell, the bubbles, items and units there
        // are left untouched.
        if (MBlockManager.Instance.OnEnterWater(point) == true)         return;
        if (MObjectManager.Instance.OnEnterWater(point) == true)        return;


        MBubble bubble = MBubbleManager.Instance.GetBubble(point.X, point.Y);
        if (bubble != null)			bubble.Burst();

        MItemManager.Instance.OnEnterWater(point);

        MUnitManager.Instance.OnDamage( m_attack, point, true, true, false );
    }
}
