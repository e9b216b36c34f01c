/*
 * Describes one list entry: its prefab type, identifiers, size, and the index and span
 * TListContent assigns during layout; the span drives both position search and visibility.
 */
using UnityEngine;

public class TPVPMapData
{
    public int m_prefabType = 0;

    public int m_mapsetID = 0;
    public int m_mapNumber = 0;

    public Vector2 m_size = new Vector2();



    public int m_index = 0;
    public Vector2 m_relativePositionStart = new Vector2();
    public Vector2 m_relativePositionEnd = new Vector2();

    public TPVPMapData(int prefabType, int mapsetID, int mapNumber, Vector2 size)
    {
        m_prefabType = prefabType;
        m_mapsetID = mapsetID;
        m_mapNumber = mapNumber;
        m_size = size;
    }


    // 1 : 시작지점이 오른쪽에 존재함.
    // 0 : 범위안으로 들어옴.
    // -1 : 시작점이 왼쪽에 존재함.
    public int ComparePosition(Vector2 pos)
    {
        // Both ends are inclusive: for a span of 200 to 400, x 200 and x 400 return 0 and x 401
        // returns 1.
        if (pos.x < m_relativePositionStart.x)
            return -1;

        if (pos.x > m_relativePositionEnd.x)
            return 1;

        return 0;
    }

    /// <summary>
    /// Only x is compared; an entry is visible when its span overlaps the window at all, touching
    /// ends included.
    /// </summary>
    public bool IsInPosition(Vector2 startPos, Vector3 endPos)
    {
        if (m_relativePositionEnd.x < startPos.x)
            return false;

        if (m_relativePositionStart.x > endPos.x)
            return false;

        return true;
    }

    public void SetStartPosition(Vector2 pos, int index)
    {
        m_index = index;
        m_relativePositionStart = pos;
        m_relativePositionEnd = pos + m_size;
    }

    public override string ToString()
    {
        return string.Format("m_prefabType : {0}, m_mapsetID : {1}, m_mapNumber : {2}, m_index : {3}, m_relativePositionStart : {4}, m_relativePositionEnd : {5}", m_prefabType, m_mapsetID, m_mapNumber, m_index, m_relativePositionStart, m_relativePositionEnd);
    }
}
