/*
 * Owns the list's data entries, a pool of item objects per prefab type, and the search that maps a
 * position to an entry. On first enable it measures each prefab, builds a fixed set of entries and
 * hands them to TListContent, which takes pooled objects from here and recycles them back.
 * TScrollRect reports content moves through SetContentAnchoredPosition, which becomes a visible
 * window for TListContent. FindItem locates the entry containing a position by linear scan or
 * binary search, and Update uses it behind the F1 to F3 keys.
 */
using UnityEngine;
using System.Collections.Generic;
using GalvaTor;

public class TListView : MonoBehaviour {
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

    TScrollRect _ScrollRect = null;
    TScrollRect m_ScrollRect
    {
        get
        {
            // Looked up by the child name "ScrollRect" on first use; if no such child exists,
            // reading .gameObject on the null result throws.
            if (_ScrollRect == null) _ScrollRect = m_Transform.FindChild("ScrollRect").gameObject.GetComponent<TScrollRect>();
            return _ScrollRect;
        }
    }

    public List<TPVPMapData> m_pvpMapData = new List<TPVPMapData>();

    public RectOffset m_Padding;		//아이템간 간의 패딩을 설정하는 클래스
    public Vector2 m_Spacing;							//아이템간 간의 스페이스를 설정하는 클래스
    public GalvaTor.Define.Axis m_Axis;							//대상
    public int m_Axis_Number;	                    //대상		


    int[] m_ItemIndex;
    /// <summary>
    /// Indexed by prefab type: an entry's type selects both its prefab here and its measured size
    /// in m_itemSizes.
    /// </summary>
    [SerializeField]
    GameObject[] m_ItemPrefabs;
    Vector2[] m_itemSizes;
    public TListContent m_ListContent = null;
    public enum SearchType {
        TYPE1,
        TYPE2,
    }
    public SearchType m_searchType;

    /// <summary>
    /// Inactive item objects keyed by prefab type; GetPrefab creates a key on first request, so
    /// RecycleItem expects a type that has already been requested.
    /// </summary>
    Dictionary<int, List<GameObject>> m_listItems = new Dictionary<int, List<GameObject>>();

    /// <summary>
    /// Sizes must be loaded before entries are built, since each entry takes its size from the
    /// prefab of its type. The entries are built on the first enable only; the content keeps them
    /// while the component is disabled.
    /// </summary>
    void OnEnable()
    {
        if (m_pvpMapData.Count > 0) return;

        OnLoadItemSize();

        // Thirty-six entries in twelve repeats of types 0, 0, 1, each sized from its prefab, so at
        // least two prefabs are needed.
        m_pvpMapData.Add(new TPVPMapData(0, 1, 1, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 2, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(1, 1, 4, m_itemSizes[1]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 1, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 2, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(1, 1, 4, m_itemSizes[1]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 1, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 2, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(1, 1, 4, m_itemSizes[1]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 1, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 2, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(1, 1, 4, m_itemSizes[1]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 1, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 2, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(1, 1, 4, m_itemSizes[1]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 1, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 2, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(1, 1, 4, m_itemSizes[1]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 1, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 2, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(1, 1, 4, m_itemSizes[1]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 1, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 2, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(1, 1, 4, m_itemSizes[1]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 1, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 2, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(1, 1, 4, m_itemSizes[1]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 1, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 2, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(1, 1, 4, m_itemSizes[1]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 1, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 2, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(1, 1, 4, m_itemSizes[1]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 1, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(0, 1, 2, m_itemSizes[0]));
        m_pvpMapData.Add(new TPVPMapData(1, 1, 4, m_itemSizes[1]));

        Redraw();
    }

    void Redraw()
    {
        for (int i = 0; i < m_pvpMapData.Count; i++)
        {
            // AddTail lays entries out in list order, which keeps them sorted by position as
            // BinarySearch requires.
            m_ListContent.AddTail(m_pvpMapData[i]);
        }

        m_ListContent.UpdatePosition(new Vector2(0, 0), new Vector2(1280, 0));
    }

    void OnLoadItemSize()
    {
        m_itemSizes = new Vector2[m_ItemPrefabs.Length];
        for (int i = 0; i < m_ItemPrefabs.Length; i++)
        {
            // Only the scrolling axis is kept, e.g. a 200x150 prefab on a horizontal list measures
            // (200,0), so AddTail advances entries along that axis only.
            m_itemSizes[i] = m_ItemPrefabs[i].GetComponent<RectTransform>().sizeDelta;
            if (m_Axis == GalvaTor.Define.Axis.Horizontal)
            {
                m_itemSizes[i].y = 0;
            }
            if (m_Axis == GalvaTor.Define.Axis.Vertical)
            {
                m_itemSizes[i].x = 0;
            }
        }
    }

    void Update()
    {
        // Each debug key picks a random x between the first entry's start and the last entry's end
        // and acts only if an entry is found there; F1 and F2 move by 100 units either way, F3
        // scrolls to the found entry's midpoint.
        if (Input.GetKeyDown(KeyCode.F1))
        {
            TPVPMapData data;
            if (FindItem(new Vector2(MSettings.Random(m_pvpMapData[0].m_relativePositionStart.x, m_pvpMapData[m_pvpMapData.Count - 1].m_relativePositionEnd.x), 0), out data))
            {
                m_ScrollRect.AddMove(new Vector2(100, 0));
                m_ScrollRect.StopMovement();
            }
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            TPVPMapData data;
            if (FindItem(new Vector2(MSettings.Random(m_pvpMapData[0].m_relativePositionStart.x, m_pvpMapData[m_pvpMapData.Count - 1].m_relativePositionEnd.x), 0), out data))
            {
                m_ScrollRect.AddMove(new Vector2(-100, 0));
                m_ScrollRect.StopMovement();
            }
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            TPVPMapData data;
            if (FindItem(new Vector2(MSettings.Random(m_pvpMapData[0].m_relativePositionStart.x, m_pvpMapData[m_pvpMapData.Count - 1].m_relativePositionEnd.x), 0), out data))
            {
                m_ScrollRect.SetPosition((data.m_relativePositionStart + data.m_relativePositionEnd) /2);
                m_ScrollRect.StopMovement();
            }
        }

    }

    void MakeItem(TPVPMapData data)
    {
    }

    /// <summary>
    /// Reuses the oldest pooled object of this type and reactivates it, or instantiates a new one
    /// when the pool is empty or the type is new.
    /// </summary>
    public GameObject GetPrefab(int type)
    {
        if (m_listItems.ContainsKey(type) == true)
        {
            if (m_listItems[type].Count > 0)
            {
                GameObject obj = m_listItems[type][0];
                m_listItems[type].RemoveAt(0);
                obj.SetActive(true);
                return obj;
            }
        }
        else
        {
            m_listItems.Add(type, new List<GameObject>());
        }
        return MakePrefab(type);
    }

    public void RecycleItem(int type, GameObject obj)
    {
        // The object keeps its parent and position while pooled; TListContent reparents and places
        // it when it is handed out again.
        obj.SetActive(false);
        m_listItems[type].Add(obj);
    }

    public GameObject MakePrefab(int type)
    {
        return Instantiate(m_ItemPrefabs[type], Vector3.zero, Quaternion.identity);
    }

    public Vector2 GetItemSize(ListContentItem item)
    {
        // Only the scrolling axis is filled; for any other axis value the result stays (0,0).
        Vector2 itemSize = new Vector2(0, 0);
        switch (m_Axis)
        {
            case GalvaTor.Define.Axis.Horizontal:
                Vector2 size = item.m_RectTransform.sizeDelta;
                itemSize.x = size.x;
                break;
            case GalvaTor.Define.Axis.Vertical:
                itemSize.y = item.m_RectTransform.sizeDelta.y;
                break;
        }
        return itemSize;
    }

    public void SetContentAnchoredPosition(Vector2 position)
    {
        if(m_Axis == GalvaTor.Define.Axis.Horizontal)
        {
            position.y = 0;
        }
        else if (m_Axis == GalvaTor.Define.Axis.Vertical)    
        {
            position.x = 0;
        }
        // The offset is negated because content moves opposite to the view: an anchored x of -500
        // gives a window from 500 to 1780.
        m_ListContent.UpdatePosition(-position, -position + new Vector2(1280, 0));
    }

    /// <summary>
    /// Returns false both on an empty list and when no entry contains pos, leaving item null.
    /// </summary>
    public bool FindItem(Vector2 pos, out TPVPMapData item)
    {
        item = null;
        if (m_pvpMapData.Count == 0) return false;

        switch (m_searchType)
        {
            case SearchType.TYPE1:
                item = linearSearch(m_pvpMapData , pos);
                break;
            case SearchType.TYPE2:
                item = BinarySearch(m_pvpMapData, pos, 0, m_pvpMapData.Count - 1);
                break;
        }

        if (item == null) return false;

        return true;
    }

    /// <summary>
    /// Returns the first match, so on a boundary shared by two neighbours the earlier entry wins.
    /// </summary>
    public TPVPMapData linearSearch(List<TPVPMapData> list, Vector2 pos)
    { 
        for(int i=0; i<list.Count; i++)
        {
            if (list[i].ComparePosition(pos) == 0)
            {
                return list[i];
            }
        }
        
        return null;
    }

    public TPVPMapData BinarySearch(List<TPVPMapData> list, Vector2 pos, int IndexLow, int IndexHigh)
    {
        // An empty range means no entry contains pos.
        if( IndexHigh < IndexLow)
        {
            return null;
        }

        // With 36 entries of width 200 and pos.x 450, mid 17 spans 3400 to 3600 and returns -1,
        // the range narrows to 0..16, and so on until entry 2, spanning 400 to 600, returns 0.
        int mid = (IndexLow+IndexHigh)/2;
        // A result of 1 means the position lies past this entry, so the search goes to the upper
        // half.
        if(list[mid].ComparePosition(pos) == 1)
        {
            return BinarySearch(list, pos, mid+1, IndexHigh);
        }
        else if (list[mid].ComparePosition(pos) == -1)
        {
            return BinarySearch(list, pos, IndexLow, mid-1);
        }
        else
        {
            return list[mid];
        }
    }


    public bool FindItem(int index, out TListItem item)
    {
        item = null;

        return false;
    }
}
