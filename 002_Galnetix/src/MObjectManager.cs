/*
 * Keeps a width-by-height grid with at most one MObject per cell, reached through a static
 * instance that the constructor sets and OnDestroy clears. LoadMap must run before any other call:
 * it allocates the grid and subscribes to MMapManager's enter and exit events. AddMap and
 * RemoveMap write a cell and report it to MMapManager. OnEnterSpace and OnExitSpace pass other
 * units' arrivals and departures on to the object already in that cell.
 */
using UnityEngine;

public class MObjectManager : MonoBehaviour
{
	static MObjectManager m_instance;
	public static MObjectManager Instance {
		get { return m_instance; }
	}
	
	/// <summary>
	/// Cached Transform, filled on the first m_transform access.
	/// </summary>
	Transform _transform;
	
	public Transform m_transform {
		get {
			if(_transform==null)
			{
				_transform = transform;
			}
			return _transform;
		}
	}
	
	/// <summary>
	/// Indexed [x, y]; it stays null until LoadMap runs, so any lookup before then throws
	/// NullReferenceException.
	/// </summary>
	MObject[,] m_objectMap;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	
	public MObjectManager()
	{
		// The last constructed instance becomes Instance; OnDestroy clears it only if it is still
		// this one.
		m_instance = this;
	}
	
	void OnDestroy()
	{
		if (m_instance == this)
			m_instance = null;
	}
	
	public void LoadMap(int width, int height)
	{
		// Replaces any previous grid, and each call adds another subscription to both events,
		// since += stacks handlers.
		m_objectMap = new MObject[width, height];
		
		// 유닛 진입/탈출 이벤트 연결. 물 할때 중요!?
		MMapManager.Instance.m_onEnterSpace += OnEnterSpace;
		MMapManager.Instance.m_onExitSpace += OnExitSpace;
	}
	
	
	
	
	
	
	public MObject GetObject(Point2D point)
	{
		return GetObject(point.X, point.Y);
	}
	
	public MObject GetObject(int x, int y)
	{
		return m_objectMap[x, y];
	}
	
	/// <summary>
	/// Scans every cell, width*height steps, and returns the first occupant whose m_id matches, or
	/// null.
	/// </summary>
	public MObject GetObject(int id)
	{
		MObject obj;
		
		MObject[,] tArray = m_objectMap;
		int leni = tArray.GetLength(0);
		int lenj = tArray.GetLength(1);
		for (int i = 0; i < leni; ++i)
		{
			for (int j = 0; j < lenj; ++j)
			{
				obj = tArray[i,j];
				
				if (obj == null)
					continue;
				
				if (id == obj.m_id)
					return obj;
			}
		}
		
		return null;
	}
	
	
	
	public void AddObject(MObject obj)
	{
		AddMap(obj);
	}
	
	
	public void MoveObject(MObject obj, Point2D point)
	{
		// Clears the cell at obj.m_position, then fills point; obj.m_position itself is not
		// changed here.
		RemoveMap(obj);
		AddMap(obj, point);
	}
	
	
	public void AddMap(MObject obj)
	{
		AddMap(obj, obj.m_position);
	}
	
	public void AddMap(MObject obj, Point2D point)
	{
		// An occupied cell is left untouched: obj is not placed and EnterSpace is not raised.
		if (m_objectMap[point.X, point.Y] != null)
		{
			Debug.Log("이럴줄알았음 당장 수정해");
			return;
		}
		
		
		m_objectMap[point.X, point.Y] = obj;
		
		MMapManager.Instance.EnterSpace(obj, point);
	}
	
	
	public void RemoveMap(MObject obj)
	{
		RemoveMap(obj, obj.m_position);
	}
	
	public void RemoveMap(MObject obj, Point2D point)
	{
		// Exit is reported before the cell is cleared, and the cell is emptied without checking
		// that it holds obj.
		MMapManager.Instance.ExitSpace(obj, point);
		
		m_objectMap[point.X, point.Y] = null;
	}
	
	
	
	public void ObjectAllBroken()
	{
		MObject obj;
		
		MObject[,] tArray = m_objectMap;
		int leni = tArray.GetLength(0);
		int lenj = tArray.GetLength(1);
		for (int i = 0; i < leni; ++i)
		{
			for (int j = 0; j < lenj; ++j)
			{
				obj = tArray[i,j];
				
				if (obj == null)
					continue;
				
				// Only objects with m_isCanEnterWater set get OnEnterWater.
				if (!obj.m_isCanEnterWater)
					continue;
				
				obj.OnEnterWater();
			}
		}
	}
	
	public bool OnEnterWater(Point2D point)
	{
		MObject obj = m_objectMap[point.X, point.Y];
		
		if (obj != null)
		{
			obj.OnEnterWater();
			// Returns true only when the cell has an occupant whose m_isCanGetIn is false; an
			// empty cell gives false.
			if (!obj.m_isCanGetIn)
			{
				return true;
			}
		}
		
		return false;
	}
	
	// 유닛 탈출 이벤트에 연결. 맵에 오브젝트가 있으면 호출해준다.
	public void OnExitSpace(Object obj, Point2D point)
	{
		MObject target = m_objectMap[point.X, point.Y];
		
		// Skips the case where the moving unit is the occupant itself.
		if (target != null && target != obj)
		{
			target.OnExit(obj);
		}
	}
	// 유닛 진입 이벤트에 연결. 맵에 오브젝트가 있으면 호출해준다.
	public void OnEnterSpace (Object obj, Point2D point)
	{
		MObject target = m_objectMap[point.X, point.Y];
		
		if (target != null && target != obj)
		{
			target.OnEnter(obj);
		}
	}
	
}
