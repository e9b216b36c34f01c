/*
 * Keeps three per-cell boolean maps that the AI reads as danger: cells that placed bubbles' water
 * will reach, cells around monsters able to attack, and cells taken or about to be taken by
 * bosses. While the game state is Play, Update rebuilds the water and monster maps every frame.
 * The boss map is not cleared by Update; it is filled by move-start events and boss body points
 * and is cleared only through ClearBossDanger or RemoveBossDangerPoint. LoadMap must allocate the
 * maps before any of these run.
 */
using System.Collections.Generic;
using UnityEngine;

using PririRix;
public class MAIManager : MonoBehaviour
{
    /// <summary>
    /// Maps are indexed [x, y] and allocated by LoadMap.
    /// </summary>
    [HideInInspector]
    public bool[,] m_dangerBossMap; // 보스가 차지하고 있는 곳.
    [HideInInspector]
    public bool[,] m_beforeWaterMap; // 물이 흐를 곳.
    [HideInInspector]
    public bool[,] m_dangerMonsterMap; // 몬ㅅ터.
    /// <summary>
    /// Stays false until the game state changes to Play, so no map is rebuilt before then.
    /// </summary>
    private bool m_isUpdate = false;
    private static MAIManager m_instance;
    /// <summary>
    /// The static instance is set in the constructor, so the most recently constructed manager
    /// becomes Instance.
    /// </summary>
    public MAIManager()
    {
        m_instance = this;
    }

    /// <summary>
    /// 보스 이동영역 초기화.
    /// </summary>
    public void ClearBossDanger()
    {
        // Bounds come from MMapManager rather than the array, so the arrays must be at least the
        // map's size.
        for (int x = 0; x < MMapManager.Instance.m_mapWidth; x++)
        {
            for (int y = 0; y < MMapManager.Instance.m_mapHeight; y++)
            {
                m_dangerBossMap[x, y] = false;
            }
        }
    }

    /// <summary>
    /// Marks the cells a boss will move into. Up marks the row above nextPoint (centre, left,
    /// right); Down marks nextPoint and its left and right neighbours; Left or Right marks the side
    /// cell and the cell above it. Any other direction marks nothing.
    /// </summary>
    public void AddDangerDirection(Point2D nextPoint, MDirection.Direction direction)
    {
        switch (direction)
        {
            case MDirection.Direction.Up:
                AddBossDangerPoint(nextPoint + MDirection.Direction.Up);
                AddBossDangerPoint(nextPoint + MDirection.Direction.Left + MDirection.Direction.Up);
                AddBossDangerPoint(nextPoint + MDirection.Direction.Right + MDirection.Direction.Up);
                break;
            case MDirection.Direction.Down:
                AddBossDangerPoint(nextPoint);
                AddBossDangerPoint(nextPoint + MDirection.Direction.Left);
                AddBossDangerPoint(nextPoint + MDirection.Direction.Right);
                break;
            case MDirection.Direction.Left:
                AddBossDangerPoint(nextPoint + MDirection.Direction.Left);
                AddBossDangerPoint(nextPoint + MDirection.Direction.Left + MDirection.Direction.Up);
                break;
            case MDirection.Direction.Right:
                AddBossDangerPoint(nextPoint + MDirection.Direction.Right);
                AddBossDangerPoint(nextPoint + MDirection.Direction.Right + MDirection.Direction.Up);
                break;
        }
    }

    /// <summary>
    /// 유닛의 무브 시작단에 이벤트 등록.
    /// </summary>
    public void OnStartMoveDelegate(MUnit unit)
    {
        // The direction is taken from the step between the unit's current cell and its next cell.
        var nextPoint = unit.m_moveNextPosition;
        var direction = MDirection.GetDirection(nextPoint - unit.m_position);
        AddDangerDirection(nextPoint, direction);
    }

    /// <summary>
    /// 보스 이동영역 추가.
    /// </summary>
    /// <param name="point"></param>
    public void AddBossDangerPoint(Point2D point)
    {
        // Points outside the world are ignored rather than written.
        if (MMapManager.Instance.IsInWorld(point) == false) return;
        m_dangerBossMap[point.X, point.Y] = true;
    }

    /// <summary>
    /// 보스 이동영역 삭제.
    /// </summary>
    /// <param name="point"></param>
    public void RemoveBossDangerPoint(Point2D point)
    {
        if (MMapManager.Instance.IsInWorld(point) == false) return;
        m_dangerBossMap[point.X, point.Y] = false;
    }

    private void ResetBubbleMap()
    {
        for (int x = 0; x < MMapManager.Instance.m_mapWidth; x++)
        {
            for (int y = 0; y < MMapManager.Instance.m_mapHeight; y++)
            {
                m_beforeWaterMap[x, y] = false;
            }
        }

        // The bubble map is walked by its own dimensions, but each hit is written at the bubble's
        // m_position.
        var mBubbleManager = MBubbleManager.Instance;
        var bubbleMap = mBubbleManager.m_bubbleMap;
        var mapLengthX = bubbleMap.GetLength(0);
        var mapLengthY = bubbleMap.GetLength(1);
        MBubble bubble;
        for (int x = 0; x < mapLengthX; x++)
        {
            for (int y = 0; y < mapLengthY; y++)
            {
                bubble = bubbleMap[x, y];
                if (bubble == null) continue;

                var point = bubble.m_position;
                m_beforeWaterMap[point.X, point.Y] = true;
                // A fresh direction list is built per bubble, so a direction blocked for one
                // bubble stays open for the next.
                var directionList = new List<MDirection.Direction>();
                directionList.Add(MDirection.Direction.Up);
                directionList.Add(MDirection.Direction.Down);
                directionList.Add(MDirection.Direction.Left);
                directionList.Add(MDirection.Direction.Right);
                // Example: power 2 with Up blocked one cell away removes Up at distance 1, so
                // distance 2 Up is never marked.
                for (int i = 0; i < bubble.m_power; i++)
                {
                    for (int d = 0; d < directionList.Count; d++)
                    {
                        var nextPoint = point + (MDirection.GetPoint(directionList[d]) * (i + 1));
                        bool result = IsCanMakeWater(nextPoint, directionList[d]);
                        if (result)
                        {
                            m_beforeWaterMap[nextPoint.X, nextPoint.Y] = true;
                        }
                        else
                        {
                            // Decrementing d after RemoveAt keeps the loop on the element that
                            // slid into this slot.
                            directionList.RemoveAt(d);
                            d--;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same spread as ResetBubbleMap, but returns the cells: the centre first, then each reachable
    /// cell by distance. For power 1 with no blocking, that gives 5 points.
    /// </summary>
    public List<Point2D> GetWaterPoints(Point2D point, int power)
    {
        var retList = new List<Point2D>();
        retList.Add(point);
        var directionList = new List<MDirection.Direction>();
        directionList.Add(MDirection.Direction.Up);
        directionList.Add(MDirection.Direction.Down);
        directionList.Add(MDirection.Direction.Left);
        directionList.Add(MDirection.Direction.Right);
        for (int i = 0; i < power; i++)
        {
            for (int d = 0; d < directionList.Count; d++)
            {
                var nextPoint = point + (MDirection.GetPoint(directionList[d]) * (i + 1));
                bool result = IsCanMakeWater(nextPoint, directionList[d]);
                if (result == false)
                {
                    directionList.RemoveAt(d);
                    d--;
                    continue;
                }
                retList.Add(nextPoint);
            }
        }
        return retList;
    }
    /// <summary>
    /// There is no bounds check here; callers must pass an in-world point.
    /// </summary>
    public bool GetReadyWater(Point2D point)
    {
        return m_beforeWaterMap[point.X, point.Y];
    }

    /// <summary>
    /// Water reaches a cell only if the cell is in the world, the cell is free, and the step into
    /// it from the previous cell in that direction is open.
    /// </summary>
    private bool IsCanMakeWater(Point2D point, MDirection.Direction direction)
    {
        if (MMapManager.Instance.IsInWorld(point) == false) return false;
        if (MMapManager.Instance.IsPositionFree(point.X, point.Y, 0) == false) return false;
        var backPoint = point - direction;
        if (MMapManager.Instance.IsDirectionIsFree(backPoint, direction, 0) == false) return false;

        return true;
    }

    /// <summary>
    /// Monsters mark the cell they are moving to plus its four neighbours, up to 5 cells each, and
    /// only while they can attack.
    /// </summary>
    private void ResetMonsterMap()
    {
        for (int x = 0; x < MMapManager.Instance.m_mapWidth; x++)
        {
            for (int y = 0; y < MMapManager.Instance.m_mapHeight; y++)
            {
                m_dangerMonsterMap[x, y] = false;
            }
        }

        MUnit unit;
        for (int i = 0; i < MUnitManager.Instance.m_monsterList.Count; i++)
        {
            unit = MUnitManager.Instance.m_monsterList[i];
            if (unit.IsCanAttackState() == false) continue;
            var point = unit.m_moveNextPosition;
            AddMonsterDangerPoint(point);
            AddMonsterDangerPoint(point + MDirection.Direction.Right);
            AddMonsterDangerPoint(point + MDirection.Direction.Left);
            AddMonsterDangerPoint(point + MDirection.Direction.Up);
            AddMonsterDangerPoint(point + MDirection.Direction.Down);
        }

        // Boss body cells go into the boss map, not the monster map, and are added on top of
        // whatever that map already holds.
        for (int i = 0; i < MUnitManager.Instance.m_bossList.Count; i++)
        {
            var boss = MUnitManager.Instance.m_bossList[i];
            if (boss.IsCanAttackState() == false) continue;

            for (int b = 0; b < boss.m_bodyPoints.Count; b++)
            {
                var bodyPoint = boss.m_bodyPoints[b];
                AddBossDangerPoint(bodyPoint);
            }

        }

    }

    public void AddMonsterDangerPoint(Point2D point)
    {
        if (MMapManager.Instance.IsInWorld(point) == false) return;
        m_dangerMonsterMap[point.X, point.Y] = true;
    }

    public static MAIManager Instance { get { return m_instance; } }

    /// <summary>
    /// This clears the static only if it still points to this manager, so a newer instance is not
    /// dropped.
    /// </summary>
    private void OnDestroy()
    {
        if (m_instance == this)
            m_instance = null;
    }

    /// <summary>
    /// If MGameManager is missing at enable time, no subscription is made and m_isUpdate stays
    /// false.
    /// </summary>
    private void OnEnable()
    {
        if (MGameManager.Instance != null)
        {
            MGameManager.Instance.m_gameStateChangeDelegate += GameStateChangeDelegate;
        }
    }

    private void OnDisable()
    {
        if (MGameManager.Instance != null)
        {
            MGameManager.Instance.m_gameStateChangeDelegate -= GameStateChangeDelegate;
        }
    }

    private void GameStateChangeDelegate(MGameManager.GameState state)
    {
        if (state == MGameManager.GameState.Play)
        {
            m_isUpdate = true;
        }
        else
        {
            m_isUpdate = false;
        }
    }

    /// <summary>
    /// Each array is allocated only on the first call; later calls with other sizes keep the
    /// existing arrays.
    /// </summary>
    public void LoadMap(int mapWidth, int mapHeight)
    {
        if (m_beforeWaterMap == null) m_beforeWaterMap = new bool[mapWidth, mapHeight];
        if (m_dangerMonsterMap == null) m_dangerMonsterMap = new bool[mapWidth, mapHeight];
        if (m_dangerBossMap == null) m_dangerBossMap = new bool[mapWidth, mapHeight];
    }

    /// <summary>
    /// The bubble map is rebuilt before the monster map on every frame in Play.
    /// </summary>
    private void Update()
    {
        if (m_isUpdate == false) return;

        ResetBubbleMap();
        ResetMonsterMap();
    }


}
