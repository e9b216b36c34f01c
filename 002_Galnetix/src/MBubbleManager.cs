/*
 * Tracks bubbles in a grid indexed [x, y] and spreads water from bursts. AddMap and RemoveMap keep
 * MMapManager's space records and the add, remove and init events in step with the grid. MakeWater
 * spreads one cell per recursive call in a direction, losing one power each step. It records each
 * water in a per-frame grid and, for each newly watered cell, damages monsters and notifies
 * bubbles, blocks and spaces. Update then calls Init on every water made that frame, plays one
 * burst sound and clears both per-frame grids. Bursts can be queued; each BurstBubble(MBubble) or
 * MakeWaterNotBubble call pops one queued bubble and bursts it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PririRix;

public class MBubbleManager : MonoBehaviour
{
    private static MBubbleManager m_instance;

    public MBubbleManager()
    {
        m_instance = this;
    }

    public static MBubbleManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Raised after a bubble is placed via AddBubble, after the add event.
    /// </summary>
    public event InitBubbleEvent m_initBubbleEvent = null;
    public event AddBubbleEvent m_addBubbleEvent = null;
    public event RemoveBubbleEvent m_removeBubbleEvent = null;

    [HideInInspector]
    public MBubble[,] m_bubbleMap;

    /// <summary>
    /// Non-null only between the first MakeWater of a frame and the next Update, which consumes and
    /// drops it.
    /// </summary>
    private MWater[,] m_waterMap;

    private void OnDestroy()
    {
        if (m_instance == this)
            m_instance = null;
    }

    /// <summary>
    /// Chooses the sound in Update and is reset to false there.
    /// </summary>
    bool isChainBurstBubble;

    private void Update()
    {
        // Runs only in frames where water was made: each water is initialised once and one sound
        // plays for the whole frame.
        if (m_waterMap != null)
        {
            foreach (MWater water in m_waterMap)
            {
                if (water != null)
                {
                    water.Init();
                }
            }
            if (isChainBurstBubble)
            {
                SoundManager.Instance.PlaySound("battle_ef_003");
            }
            else
            {
                SoundManager.Instance.PlaySound("battle_ef_002");
            }
            isChainBurstBubble = false;
        }
        m_waterMap = null;
        // Dropped every frame, so cells blocked in one frame are open again in the next; MakeWater
        // recreates it when needed.
        if (m_isCannotMakeWaterMap != null)
        {
            m_isCannotMakeWaterMap = null;
        }
    }
    public void LoadMap(int width, int height)
    {
        m_bubbleMap = new MBubble[width, height];
        m_isCannotMakeWaterMap = new bool[width, height];
    }

    public MBubble GetBubble(int x, int y)
    {
        return m_bubbleMap[x, y];
    }

    public MBubble GetBubble(Point2D point)
    {
        return m_bubbleMap[point.X, point.Y];
    }

    public bool BurstBubble(Point2D point)
    {
        MBubble bubble = GetBubble(point);
        if (bubble == null)
        {
            return false;
        }

        bubble.Burst();
        return true;
    }

    /// <summary>
    /// No bounds check here, unlike BurstBubbles, which skips points outside the world.
    /// </summary>
    public bool BurstBubble(int x, int y)
    {
        MBubble bubble = GetBubble(x, y);
        if (bubble == null)
        {
            return false;
        }

        bubble.Burst();
        return true;
    }

    public void BurstBubbles(List<Point2D> points)
    {
        for (int i = 0;i<points.Count;i++)
        {
            if (!MMapManager.Instance.IsInWorld(points[i]))
            {
                continue;
            }
            BurstBubble(points[i]);
        }
    }

    public void AddBubble(MBubble bubble)
    {
        AddMap(bubble);
        if (m_initBubbleEvent != null)
        {
            m_initBubbleEvent(bubble);
        }
    }

    /// <summary>
    /// Fires the remove event and then the add event.
    /// </summary>
    public void MoveBubble(MBubble bubble, Point2D point)
    {
        RemoveMap(bubble);
        AddMap(bubble, point);
    }

    public void RemoveMap(MBubble bubble)
    {
        RemoveMap(bubble, bubble.m_position);
    }

    public void RemoveMap(MBubble bubble, Point2D point)
    {
        // Only clears the cell if it still holds this bubble; otherwise no ExitSpace and no remove
        // event.
        if (m_bubbleMap[point.X, point.Y] != bubble)
        {
            return;
        }
        MMapManager.Instance.ExitSpace(bubble, point);
        m_bubbleMap[point.X, point.Y] = null;

        if (m_removeBubbleEvent != null)
        {
            m_removeBubbleEvent(bubble);
        }
    }

    /// <summary>
    /// Calls OnEndUse on each bubble without clearing the grid here.
    /// </summary>
    public void RemoveAll()
    {
        foreach (MBubble bubble in m_bubbleMap)
        {
            if (bubble == null)
            {
                continue;
            }
            bubble.OnEndUse();
        }
    }

    public void AddMap(MBubble bubble)
    {
        AddMap(bubble, bubble.m_position);
    }

    /// <summary>
    /// Overwrites whatever is in the cell and always raises the add event.
    /// </summary>
    private void AddMap(MBubble bubble, Point2D point)
    {
        m_bubbleMap[point.X, point.Y] = bubble;
        MMapManager.Instance.EnterSpace(bubble, point);

        if (m_addBubbleEvent != null)
        {
            m_addBubbleEvent(bubble);
        }
    }

    /// <summary>
    /// A cell is free only if it is in the world, holds no bubble, and none of its move- or
    /// block-layer colliders is a wall, tile, block, NPC or bubble. An object blocks only when its
    /// m_isCanGetIn is false. Tags are matched by string hash against MSettings values.
    /// </summary>
    public bool IsCanMakeBubble(Point2D point)
    {
        if (!MMapManager.Instance.IsInWorld(point))
        {
            return false;
        }
        if (m_bubbleMap[point.X, point.Y] != null)
        {
            return false;
        }
        Collider2D[] colliders = MMapManager.Instance.GetCollider(point, MSettings.Shift_Layer_Move | MSettings.Shift_Layer_Block);
        foreach (Collider2D collider in colliders)
        {
            int tag = collider.tag.GetHashCode();
            if (tag == MSettings.Wall)
            {
                return false;
            }
            else if (tag == MSettings.Tile)
            {
                return false;
            }
            else if (tag == MSettings.Block)
            {
                return false;
            }
            else if (tag == MSettings.Object)
            {
                MObject mObject = collider.transform.parent.GetComponent<MObject>();
                if (!mObject.m_isCanGetIn)
                {
                    return false;
                }
            }
            else if (tag == MSettings.Npc)
            {
                return false;
            }
            else if (tag == MSettings.Bubble)
            {
                return false;
            }
        }
        return true;
    }

    public bool OnEnterWater(Point2D point)
    {
        MBubble bubble = m_bubbleMap[point.X, point.Y];
        if (bubble != null)
        {
            MGameManager.Instance.SendBubbleEnterWater(bubble);
            return true;
        }
        return false;
    }


    public List<MBubble> m_burstBubbles = new List<MBubble>();

    /// <summary>
    /// Duplicates are ignored, so a bubble is queued at most once.
    /// </summary>
    public void AddListBurstBubble(MBubble bubble)
    {
        if (m_burstBubbles.Contains(bubble))
        {
            return;
        }
        m_burstBubbles.Add(bubble);
    }

    /// <summary>
    /// Pops the oldest queued bubble, if any, and calls its Burst.
    /// </summary>
    private void BurstListBurstBubble()
    {
        if (m_burstBubbles.Count > 0)
        {
            MBubble bubble = m_burstBubbles[0];
            m_burstBubbles.RemoveAt(0);
            bubble.Burst();
        }
    }

    /// <summary>
    /// The bubble leaves the grid before making its water, and exactly one queued bubble is burst
    /// afterwards.
    /// </summary>
    public void BurstBubble(MBubble bubble)
    {
        RemoveMap(bubble);

        bubble.MakeWater();

        BurstListBurstBubble();
    }

    private bool[,] m_isCannotMakeWaterMap;

    /// <summary>
    /// Power is spent before placing: power and nextPower both become power - 1. Example with power
    /// 3 to the right from p: water of power 2 at p+1, 1 at p+2, 0 at p+3, then the call at power 0
    /// returns, giving three cells. Each recursive call takes the five-argument overload, so the
    /// clip is picked again from that call's power.
    /// </summary>
    public void MakeWater(MWater.WaterType waterType, Point2D point, MDirection.Direction direction, int power, MAttack attack, MWater.ClipName clipName)
    {
        if (power <= 0)
        {
            return;
        }

        if(direction != MDirection.Direction.None && !MMapManager.Instance.isWaterCanMoveDirection(point, direction))
        {
            return;
        }
        if (!MMapManager.Instance.IsInWorld(point))
        {
            return;
        }
        
        if(m_waterMap == null)
        {
            m_waterMap = new MWater[MMapManager.Instance.m_mapWidth, MMapManager.Instance.m_mapHeight];
        }
        if (m_isCannotMakeWaterMap == null)
        {
            m_isCannotMakeWaterMap = new bool[MMapManager.Instance.m_mapWidth, MMapManager.Instance.m_mapHeight];
        }

        int nextPower = power = power - 1;

        Point2D nextPoint = point + direction;
        // A cell marked here stops every water reaching it for the rest of the frame.
        if (m_isCannotMakeWaterMap[nextPoint.X, nextPoint.Y])
        {
            return;
        }

        // A block takes the water: it is notified, the cell is marked blocked, and spreading stops
        // before the cell gets water.
        if (MBlockManager.Instance.OnEnterWater(nextPoint))
        {
            m_isCannotMakeWaterMap[nextPoint.X, nextPoint.Y] = true;
            return;
        }
        OnEnterWater(nextPoint);

        // Collider checks run only for the first water in a cell per frame, so a monster there is
        // damaged once even if several spreads cross the cell.
        if (m_waterMap[nextPoint.X, nextPoint.Y] == null)
        {
            Collider2D[] colliders = MMapManager.Instance.GetCollider(nextPoint, MSettings.Shift_Layer_Move | MSettings.Shift_Layer_Water | MSettings.Shift_Layer_Monster);
            foreach (Collider2D collider in colliders)
            {
                int tag = collider.tag.GetHashCode();
                if (tag == MSettings.Bubble)
                {
                    continue;
                }
                if (tag == MSettings.Monster)
                {
                    MUnit unit = collider.transform.parent.GetComponent<MUnit>();
                    // The type test also skips a parent without an MUnit.
                    if(unit is MUnit)
                    {
                        unit.OnDamage(attack);
                    }
                    continue;
                }
                MSpace space = collider.transform.parent.GetComponent<MSpace>();
                MGameManager.Instance.SendSpaceEnterWater(space);
                // A space that cannot take water ends the spread before water is placed in that
                // cell.
                if (!space.m_isCanEnterWater)
                {
                    m_isCannotMakeWaterMap[nextPoint.X, nextPoint.Y] = false;
                    return;
                }
            }
        }

        // With no direction only the single cell is filled and nothing recurses.
        if (direction == MDirection.Direction.None)
        {
            if (m_waterMap[nextPoint.X, nextPoint.Y] == null)
            {
                m_waterMap[nextPoint.X, nextPoint.Y] = ObjectManager.Instance.GetWater(waterType, nextPoint, attack, direction, power, clipName);
            }
        }
        else if (MMapManager.Instance.isWaterCanMoveDirection(point, direction))
        {
            if (m_waterMap[nextPoint.X, nextPoint.Y] == null)
            {
                m_waterMap[nextPoint.X, nextPoint.Y] = ObjectManager.Instance.GetWater(waterType, nextPoint, attack, direction, power, clipName);
            }
            MakeWater(waterType, nextPoint, direction, nextPower, attack);
        }
    }

    /// <summary>
    /// Picks the clip from power. With no direction: 1 gives WaterCenter1, 2 to 5 give
    /// WaterCenter2, 6 gives WaterCenter3, 7 and above give WaterCenter4, and above 8 a log line is
    /// added. With a direction: 1 to 5 map to Water01 to Water05 and any other value, 0 included,
    /// to Water06.
    /// </summary>
    public void MakeWater(MWater.WaterType waterType, Point2D point, MDirection.Direction direction, int power, MAttack attack)
    {
        MWater.ClipName clipName;
        if (direction == MDirection.Direction.None)
        {
            if (power == 1)
            {
                clipName = MWater.ClipName.WaterCenter1;
            }
            else if (power <= 5)
            {
                clipName = MWater.ClipName.WaterCenter2;
            }
            else if (power == 6)
            {
                clipName = MWater.ClipName.WaterCenter3;
            }
            else if (power <= 8)
            {
                clipName = MWater.ClipName.WaterCenter4;
            }
            else
            {
                clipName = MWater.ClipName.WaterCenter4;
                Debug.Log("니 힘은 대체 몇이니? " + power);
            }
        }
        else
        {
            if (power == 1)
            {
                clipName = MWater.ClipName.Water01;
            }
            else if (power == 2)
            {
                clipName = MWater.ClipName.Water02;
            }
            else if (power == 3)
            {
                clipName = MWater.ClipName.Water03;
            }
            else if (power == 4)
            {
                clipName = MWater.ClipName.Water04;
            }
            else if (power == 5)
            {
                clipName = MWater.ClipName.Water05;
            }
            else
            {
                clipName = MWater.ClipName.Water06;
            }
        }
        MakeWater(waterType, point, direction, power, attack, clipName);
    }

    /// <summary>
    /// Makes the water, then bursts one queued bubble, as BurstBubble(MBubble) does.
    /// </summary>
    public void MakeWaterNotBubble(MWater.WaterType waterType, Point2D point, MDirection.Direction direction, int power, MAttack attack)
    {
        MakeWater(waterType, point, direction, power, attack);
        BurstListBurstBubble();
    }

    public delegate void InitBubbleEvent(MBubble bubble);
    public delegate void AddBubbleEvent(MBubble bubble);
    public delegate void RemoveBubbleEvent(MBubble bubble);

}
