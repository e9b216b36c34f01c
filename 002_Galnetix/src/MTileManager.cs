/*
 * Holds the ground tiles of the current map in a width-by-height grid and links them to
 * MMapManager's enter and exit events. LoadMap must run first, because it allocates the grid and
 * subscribes the two handlers. AddMap and RemoveMap place or clear a tile and report it to
 * MMapManager. The handlers pass each reported object on to whatever tile is stored at that cell.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 地面管理器
/// </summary>
public class MTileManager : MonoBehaviour
{
    private static MTileManager m_instance;
    private Transform _transform;
    private GameObject _gameObject;

    private MTile[,] m_tileMap;

    public List<MTile> m_enterTargets = new List<MTile>();//瞬移传送门

    public MTileManager()
    {
        // The static instance is set when the component is constructed. OnDestroy clears it only
        // if it still points to this object, so destroying an older manager does not wipe out a
        // later one.
        m_instance = this;
    }

    /// <summary>
    /// 实例对象
    /// </summary>
    public static MTileManager Instance
    {
        get { return m_instance; }
    }

    private void OnDestroy()
    {
        if (m_instance == this)
            m_instance = null;
    }

    public Transform m_transform
    {
        get
        {
            if (_transform == null)
            {
                // The transform is cached on first access, and later reads return the stored
                // reference.
                _transform = transform;
            }
            return _transform;
        }
    }

    public GameObject m_gameObject
    {
        get
        {
            if (_gameObject == null)
            {
                _gameObject = gameObject;
            }
            return _gameObject;
        }
    }

    /// <summary>
    /// 根据地图宽高执行加载地图
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void LoadMap(int width, int height)
    {
        // Valid indices are 0..width-1 and 0..height-1. For example, LoadMap(10, 8) accepts x from
        // 0 to 9 and y from 0 to 7, and any other coordinate in AddMap, GetTile or the handlers
        // throws IndexOutOfRangeException. Each call also adds both handlers to MMapManager again.
        m_tileMap = new MTile[width, height];

        MMapManager.Instance.m_onEnterSpace += OnEnterSpace;
        MMapManager.Instance.m_onExitSpace += OnExitSpace;
    }


    /// <summary>
    /// 添加一个地块到指定点位
    /// </summary>
    /// <param name="tile"></param>
    public void AddMap(MTile tile)
    {
        // The tile is stored before EnterSpace, so the cell already holds it while the event runs.
        // Any tile previously at that cell is overwritten.
        m_tileMap[tile.m_position.X,tile.m_position.Y] = tile;

        MMapManager.Instance.EnterSpace(tile, tile.m_position);
    }
    /// <summary>
    /// 获取指定位置的地块
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public MTile GetTile(int x, int y)
    {
        return m_tileMap[x, y];
    }

    /// <summary>
    /// 删除指定位置的地块
    /// </summary>
    /// <param name="tile"></param>
    public void RemoveMap(MTile tile)
    {
        RemoveMap(tile, tile.m_position);
    }

    public void RemoveMap(MTile tile, Point2D point)
    {
        // ExitSpace runs before the cell is cleared, so handlers invoked during it can still read
        // the tile at this point.
        MMapManager.Instance.ExitSpace(tile, point);

        m_tileMap[point.X,point.Y] = null;
    }

    public void OnExitSpace(Object obj, Point2D point)
    {
        MTile tile = m_tileMap[point.X, point.Y];

        // Skipping the case where the stored tile is the reported object keeps a tile from being
        // told about its own entry or exit.
        if(tile != null && tile != obj)
        {
            tile.OnExit(obj);
        }
    }

    public void OnEnterSpace(Object obj, Point2D point)
    {
        MTile tile = m_tileMap[point.X, point.Y];

        if (tile != null && tile != obj)
        {
            tile.OnEnter(obj);
        }
    }

    public void SetEnterTarget(MTile tile, bool value)
    {
       if(value)
        {
            // The list stays free of duplicates. Adding a tile that is already present, or
            // removing one that is absent, leaves the list unchanged.
            if (!m_enterTargets.Contains(tile))
            {
                m_enterTargets.Add(tile);
            }
        }
        else
        {
            if (m_enterTargets.Contains(tile))
            {
                m_enterTargets.Remove(tile);
            }
        }
    }

}
