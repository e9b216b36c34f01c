/*
 * Keeps a width-by-height grid of MBlock references, indexed [x, y], and keeps MMapManager in
 * step: placing a block calls EnterSpace and removing it calls ExitSpace. LoadMap must run first;
 * it allocates the grid and subscribes to MMapManager's enter and exit events, which are forwarded
 * to whichever block holds that cell. MoveBlock moves a block's grid entry and raises
 * m_moveBlockEvent with the new cell.
 */
using System;
using UnityEngine;
using PririRix;

public class MBlockManager : MonoBehaviour {

    private static MBlockManager m_instance;
    private Transform _transform;

    public MBlockManager()
    {
        m_instance = this;
    }

    public static MBlockManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    public event MoveBlockEvent m_moveBlockEvent = null;

    private MBlock[,] m_blockMap;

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
                _transform = transform;
            }
            return _transform;
        }
    }

    /// <summary>
    /// Checks the world bounds before indexing, so points off the map or empty cells return false.
    /// </summary>
    public bool IsCanPush(Point2D origin, MDirection.Direction direction)
    {
        if (!MMapManager.Instance.IsInWorld(origin))
        {
            return false;
        }
        MBlock block = m_blockMap[origin.X, origin.Y];
        if (block == null)
        {
            return false;
        }
        return block.IsCanPush(direction);
    }

    /// <summary>
    /// Each call adds the two handlers to MMapManager once more.
    /// </summary>
    public void LoadMap(int width, int height)
    {
        m_blockMap = new MBlock[width, height];

        MMapManager.Instance.m_onEnterSpace += OnEnterSpace;
        MMapManager.Instance.m_onExitSpace += OnExitSpace;
    }

    public void AddBlock(MBlock block)
    {
        AddMap(block);
    }

    public void BrokenBlock(MBlock block)
    {
        RemoveMap(block);
    }

    public void BlockAllBroken()
    {
        foreach (MBlock block in m_blockMap)
        {
            if (block == null)
            {
                continue;
            }
            block.Brocken();
        }
    }

    /// <summary>
    /// No bounds check; callers must pass a point inside the grid.
    /// </summary>
    public MBlock GetBlock(Point2D point)
    {
        return m_blockMap[point.X, point.Y];
    }

    public MBlock GetBlock(int x, int y)
    {
        return m_blockMap[x, y];
    }

    /// <summary>
    /// Returns true and reports the block when water reaches an occupied cell;
    /// MBubbleManager.MakeWater uses true to stop the water there.
    /// </summary>
    public bool OnEnterWater(Point2D point)
    {
        MBlock block = m_blockMap[point.X, point.Y];
        if (block != null)
        {
            MGameManager.Instance.SendBlockEnterWater(block);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Removes the entry at block.m_position and adds one at nextPos; this method does not write
    /// block.m_position itself.
    /// </summary>
    public void MoveBlock(MBlock block, Point2D nextPos)
    {
        MItemManager.Instance.OnEnterWater(nextPos);
        RemoveMap(block);
        AddMap(block, nextPos);

        if (m_moveBlockEvent != null)
        {
            m_moveBlockEvent(nextPos);
        }
    }

    public void AddMap(MBlock block)
    {
        AddMap(block, block.m_position);
    }

    public void AddMap(MBlock block, Point2D point)
    {
        // An occupied cell is left as is: the new block is neither stored nor reported to
        // MMapManager.
        if (m_blockMap[point.X, point.Y] != null)
        {
            Debug.Log("이럴줄알았음 당장 수정해");
            return;
        }
        m_blockMap[point.X, point.Y] = block;
        MMapManager.Instance.EnterSpace(block, point);
    }

    public void RemoveMap(MBlock block)
    {
        RemoveMap(block, block.m_position);
    }

    public void RemoveMap(MBlock block, Point2D point)
    {
        // ExitSpace is called before the cell is cleared.
        MMapManager.Instance.ExitSpace(block, point);
        m_blockMap[point.X, point.Y] = null;
    }

    public void OnExitSpace(UnityEngine.Object obj, Point2D point)
    {
        MBlock block = m_blockMap[point.X, point.Y];
        if (block != null)
        {
            block.OnExit(obj);
        }
    }

    public void OnEnterSpace(UnityEngine.Object obj, Point2D point)
    {
        MBlock block = m_blockMap[point.X, point.Y];
        // Skips notices about the block itself entering its own cell.
        if (block != null && block != obj)
        {
            block.OnEnter(obj);
        }
    }

    public delegate void MoveBlockEvent(Point2D point);

}
