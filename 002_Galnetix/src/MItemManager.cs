/*
 * Keeps a grid of items with at most one item per cell, a flat list of the same items, and a table
 * of item info records loaded from JSON. LoadMap must run first, because it allocates the grid and
 * fills the info table. Adding or removing an item updates the grid, the list and the map
 * manager's occupancy together. Going through AddItem also notifies subscribers.
 */
using UnityEngine;
using System.Collections.Generic;
using GalvaTor;

public class MItemManager : MonoBehaviour 
{
	/// <summary>
	/// Set by the constructor. OnDestroy clears it only while it still points at this instance, so
	/// destroying an older manager leaves a newer one registered.
	/// </summary>
	private static MItemManager m_instance;

	private Transform _transform;
	/// <summary>
	/// Grid indexed as [x, y]. It is null until LoadMap runs, so any lookup before that throws.
	/// </summary>
	[HideInInspector] public MItem[,] m_itemMap;						[HideInInspector] public List<MItem> m_itemList = new List<MItem>();
	private Dictionary<int, StructItemSpeech> m_structItemSpeech = new Dictionary<int, StructItemSpeech>();	
	public MItemManager()
	{
		m_instance = this;
	}

	public delegate void OnAddItemDelegate (MItem item);
	private OnAddItemDelegate _onAddItemDelegate;
	/// <summary>
	/// The accessors lock on this manager so that concurrent subscribes and unsubscribes don't lose
	/// handlers.
	/// </summary>
	public event OnAddItemDelegate m_onAddItemDelegate
	{
		add
		{
			lock(this)
				_onAddItemDelegate += value;
		}
		remove
		{
			lock(this)
				_onAddItemDelegate -= value;
		}
	}

	public static MItemManager Instance
	{ 
		get { return m_instance; }
	}
	
	void OnDestroy ()
	{
		if (m_instance == this)
			m_instance = null;
	}


	#region property
	public Transform m_transform
	{
		get { 
			if(_transform == null)
			{
				_transform = transform;
			}
			return _transform;
		}
	}
	#endregion

	public void LoadMap(int width, int height)
	{
		m_itemMap = new MItem[width, height];

		LoadItemTakeInfo();
	}

	public MItem GetItem(Point2D point)
	{
		return GetItem(point.X, point.Y);
	}
	public MItem GetItem(int x, int y)
	{
		return m_itemMap[x, y];
	}
	
	public void OnEnterWater(Point2D point)
	{
		MItem item = GetItem(point.X, point.Y);
		if(item != null)
		{
			item.OnEnterWater();
		}
	}
	
	public void AddItem(MItem Item)
	{
		// Subscribers are notified even when AddMap refuses the item because its cell is taken.
		AddMap(Item);

		if(_onAddItemDelegate != null)
		{
			_onAddItemDelegate(Item);
		}
	}

	public void AddMap(MItem Item)
	{
		AddMap(Item, Item.m_position);
	}
	public void AddMap(MItem Item, Point2D point)
	{
		// When the cell is already occupied, the grid, the list and the map manager are all left
		// untouched.
		if(m_itemMap[point.X, point.Y] != null)
		{
			Debug.Log("이럴줄알았음 당장 수정해");
			return;
		}
		m_itemMap[point.X, point.Y] = Item;
		m_itemList.Add(Item);
		MMapManager.Instance.EnterSpace(Item, point);
	}

	public void RemoveMap(MItem Item)
	{
		RemoveMap(Item, Item.m_position);
	}
	/// <summary>
	/// Clears the cell without checking which item is in it at that moment.
	/// </summary>
	public void RemoveMap(MItem Item, Point2D point)
	{
		MMapManager.Instance.ExitSpace(Item, point);
		m_itemMap[point.X, point.Y] = null;
		m_itemList.Remove(Item);
	}

	public void LoadItemTakeInfo()
	{
		DataManager dataManager = new DataManager ();
		
		StructItemSpeech[] ar_json = dataManager.LoadJson <StructItemSpeech[]>( "Data/Table/item_take_info" );
		
		// Dictionary.Add throws on a repeated m_id, so the table's ids must be unique. For the
		// same reason, loading twice into the same manager throws.
		for (int i = 0; i < ar_json.Length; ++i) {
			m_structItemSpeech.Add(ar_json[i].m_id, ar_json[i]);
		}
	}

	public StructItemSpeech GetItemInfo(int id)
	{
		// Every Material item shares one record and every Piece item shares another; all other
		// types look up their own id. For example, any Piece id becomes 4000, and an Active id
		// missing from the table falls back to 0.
		MItem.Item item = (MItem.Item)id;
		switch(MItem.GetItemType(item))
		{
		case MItem.ItemType.Active:
			break;
		case MItem.ItemType.Buff:
			break;
		case MItem.ItemType.Material:
			id = 10000;		// 앞자리 1에 대한 정보 무조건 불러오기
			break;
		case MItem.ItemType.Quest:
			break;
		case MItem.ItemType.Piece:
			id = 4000;		// 앞자리 4에 대한 정보 무조건 불러오기
			break;
		}

		if(!m_structItemSpeech.ContainsKey(id))		// 아이템 정보 불러오기 실패시 기본 정보 불러오기
		{
			id = 0;
		}
		// Throws KeyNotFoundException if the fallback record 0 is also missing.
		return m_structItemSpeech[id];
	}	
}
