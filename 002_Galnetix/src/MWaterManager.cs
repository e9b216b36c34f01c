/*
 * Keeps water pools in a width-by-height grid and caches the length of each outlet animation clip,
 * keyed by Animator.StringToHash of the clip name. LoadMap must run first, because it fills that
 * cache and allocates the grid. OnEnterUnit then checks the grid and calls OnEnterWater on a unit
 * whose cell holds a pool.
 */
using UnityEngine;
using System.Collections;using System.Collections.Generic;

/// <summary>
/// 水管理器
/// </summary>
public class MWaterManager : MonoBehaviour
{
    private static MWaterManager m_instance;
    /// <summary>
    /// 出水口 动画列表
    /// </summary>
    public AnimationClip[] m_clips;

    Dictionary<int, float> m_clipTime = new Dictionary<int, float>();

    [HideInInspector]
    public MWater[,] m_waterMap;

    public MWaterManager()
    {
        m_instance = this;
    }

    /// <summary>
    /// 实例对象
    /// </summary>
    public static MWaterManager Instance
    {
        get { return m_instance; }
    }

    private void OnDestroy()
    {
        if (m_instance == this)
            m_instance = null;
    }

    /// <summary>
    /// 根据地图宽高执行加载地图
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void LoadMap(int width, int height)
    {
        LoadClipTime();
        m_waterMap = new MWater[width, height];
    }


    void LoadClipTime()
    {
        foreach (AnimationClip clip in m_clips)
        {
            // Dictionary.Add throws ArgumentException on a repeated key, and the cache is never
            // cleared. So two clips with the same name, or a second LoadMap on this instance, will
            // throw.
            m_clipTime.Add(Animator.StringToHash(clip.name), clip.length);
        }
    }

    /// <summary>
    /// 根据坐标获取水池
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public MWater GetWater(Point2D point)
    {
        return m_waterMap[point.X, point.Y];
    }

    /// <summary>
    /// 添加水池
    /// </summary>
    /// <param name="water"></param>
    public void AddWater(MWater water)
    {
        AddMap(water, water.m_position);
    }

    private void AddMap(MWater bubble, Point2D point)
    {
        m_waterMap[point.X, point.Y] = bubble;
    }

    public void RemoveMap(MWater bubble)
    {
        RemoveMap( bubble, bubble.m_position);
    }

    public void RemoveMap(MWater bubble, Point2D point)
    {
        // The cell is cleared only if it still holds this exact pool. Removing a pool that was
        // already replaced leaves the newer one in place.
        if (m_waterMap[point.X, point.Y] == bubble)
        {
            m_waterMap[point.X,point.Y] = null;
        }
    }

    /// <summary>
    /// 获取出水口动画时间
    /// </summary>
    /// <param name="clipNameHash"></param>
    /// <returns></returns>
    public float GetClipTime(int clipNameHash)
    {
        // A hash not built from m_clips in LoadClipTime throws KeyNotFoundException.
        return m_clipTime[clipNameHash];
    }

    public void OnEnterUnit(MSpace unit,Point2D point)
    {
        // No water effect applies when the game is both real and PVP. Otherwise only cells holding
        // a pool trigger it.
        if (MGameManager.Instance.isReal && MGameManager.Instance.isPVP)
        {
            return;
        }
        if (m_waterMap[point.X, point.Y] == null)
        {
            return;
        }
        unit.OnEnterWater();
    }
}
