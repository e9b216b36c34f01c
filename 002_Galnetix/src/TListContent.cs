/*
 * Lays out the list's data entries end to end inside the content RectTransform and keeps scene
 * objects only for entries that overlap the current visible window. AddTail places each entry
 * right after the previous one and grows the content size. UpdatePosition, called by TListView
 * with a new window, returns out-of-window objects to the view's per-type pool, then walks outward
 * from one visible entry in both directions, creating objects until it leaves the window. The
 * entry under the window's midpoint is tinted blue and reset to white once the midpoint leaves it
 * or Clear runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class TItem
{
    public int size = 100;
}

public class TListContent : MonoBehaviour 
{
    public TListView m_listView = null;	
    public List<TPVPMapData> m_listDatas = new List<TPVPMapData>();
    public List<TListItem> m_uselistItems = new List<TListItem>();

    Vector2 m_startPos;
    Vector2 m_endPos;
    Vector2 m_centerPos;

    GameObject _GameObject = null;
    public GameObject m_GameObject
    {
        get
        {
            if (_GameObject == null) _GameObject = gameObject;
            return _GameObject;
        }
    }

    Transform _Transform = null;
    public Transform m_Transform
    {
        get
        {
            if (_Transform == null) _Transform = transform;
            return _Transform;
        }
    }

    RectTransform _RectTransform = null;
    public RectTransform m_RectTransform
    {
        get
        {
            if (_RectTransform == null) _RectTransform = m_Transform.GetComponent<RectTransform>();
            return _RectTransform;
        }
    }

    /// <summary>
    /// Subtracts exactly what AddTail added for each entry, so clearing and re-adding the same
    /// entries leaves sizeDelta where it started.
    /// </summary>
    public void Clear()
    {
        if (m_centerItem != null)
        {
            m_centerItem.GetComponent<Image>().color = Color.white;
            m_centerItem = null;
        }
        for (int i = 0; i < m_uselistItems.Count; i++)
            m_listView.RecycleItem(m_uselistItems[i].m_data.m_prefabType, m_uselistItems[i].m_GameObject);
        m_uselistItems.Clear();
        for (int i = 0; i < m_listDatas.Count; i++)
            m_RectTransform.sizeDelta -= m_listDatas[i].m_size;
        m_listDatas.Clear();
    }

    /// <summary>
    /// The first entry starts at the origin and each later one at the previous entry's end, with an
    /// index equal to its list position; two entries of size (200,0) get spans 0 to 200 and 200 to
    /// 400, indices 0 and 1, and the content grows by 400.
    /// </summary>
    public void AddTail(TPVPMapData data)
    {
        if(m_listDatas.Count == 0)
            data.SetStartPosition(new Vector2(0.0f, 0.0f), m_listDatas.Count);
        else
            data.SetStartPosition(m_listDatas[m_listDatas.Count - 1].m_relativePositionEnd, m_listDatas.Count);

        m_listDatas.Add(data);
        m_RectTransform.sizeDelta += data.m_size; // 아이템의 전체 사이즈 늘려준다.
    }

    public TListItem m_centerItem = null;
    public void UpdatePosition(Vector2 startPos, Vector2 endPos)
    {
        m_startPos = startPos;
        m_endPos = endPos;
        // Midpoint of the window, e.g. (0,0) to (1280,0) gives (640,0).
        m_centerPos = (startPos + endPos) / 2.0f;

        if(m_centerItem != null)
        {
            if (m_centerItem.m_data.ComparePosition(m_centerPos) != 0)
            {
                m_centerItem.GetComponent<Image>().color = Color.white;
                m_centerItem = null;
            }
        }

        // 가운데있는 아이템만 색상을 변경시키도록.. 테스트

        // 이전 생성된 아이템중에서 범위 밖에 있는 아이템들을 리사이클해 보낸다.
        for(int i=0; i<m_uselistItems.Count; i++)
        {
            TListItem item = m_uselistItems[i];
            if (item.m_data.IsInPosition(m_startPos, m_endPos) == false)
            {
                m_listView.RecycleItem(item.m_data.m_prefabType, item.m_GameObject);
                m_uselistItems.RemoveAt(i);
                // Step back so the element that RemoveAt shifted into slot i is not skipped.
                i--;
            }
        }

        TPVPMapData firstData = null;
        if (m_uselistItems.Count == 0)
        {
            // With no live objects the seed is the entry under the midpoint; if none is found,
            // nothing is built for this window.
            if (m_listView.FindItem(m_centerPos, out firstData) == false)
            {
                Debug.Log("오잉?");
                return;
            }
        }
        else 
        {
            firstData = m_uselistItems[0].m_data; 
        }

        // Entries are contiguous and sorted, so walking both ways from any visible seed reaches
        // every visible entry; the seed is created by the first call and skipped by the second
        // through IsReadyItem.
        MakeItem(firstData, -1); // 리스트 앞부분 아이템을 생성해본다.
        MakeItem(firstData, 1);  // 리스트 뒤부분 아이템을 생성해본다.


        if (m_centerItem == null)
        {
            for (int i = 0; i < m_uselistItems.Count; i++)
            {
                if (m_uselistItems[i].m_data.ComparePosition(m_centerPos) == 0)
                {
                    m_centerItem = m_uselistItems[i];
                    m_centerItem.GetComponent<Image>().color = Color.blue;
                }
            }
        }

    }

    /// <summary>
    /// Recursion stops at the first entry outside the window or at either end of m_listDatas, so
    /// its depth is bounded by the visible entries plus one.
    /// </summary>
    void MakeItem(TPVPMapData data, int direction)
    {
        if (data.IsInPosition(m_startPos, m_endPos) == false)
            return;

        if (IsReadyItem(data) == false)
        {
            GameObject prefab = m_listView.GetPrefab(data.m_prefabType);
            TListItem item = prefab.GetComponent<TListItem>();
            item.SetData(data);
            item.m_RectTransform.SetParent(m_RectTransform);
            item.m_RectTransform.localPosition = data.m_relativePositionStart;
            m_uselistItems.Add(item);
        }

        int nextIndex = data.m_index + direction;
        if (nextIndex >= 0 && nextIndex < m_listDatas.Count)
        {
            MakeItem(m_listDatas[nextIndex], direction);
        }

    }

    /// <summary>
    /// Compares by reference, so two entries with equal values still count as different.
    /// </summary>
    private bool IsReadyItem(TPVPMapData data)
    {
        for(int i=0; i<m_uselistItems.Count; i++)
        {
            if (m_uselistItems[i].m_data == data)
            {
                return true;
            }
        }
        return false;
    }



}
