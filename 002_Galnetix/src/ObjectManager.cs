using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PririRix;

/// <summary>
/// Makes the pieces of a match from their prefabs and keeps the ones handed back for reuse.
/// Tiles, blocks, objects and walls that are not unique share one prefab each ("MPrefab/Tile",
/// ...) and get their sprite per space; unique ones, NPCs, monsters and bosses have a prefab of
/// their own (the path the caller gives). Items share "MPrefab/Item", bubbles and water have one
/// prefab per kind. The ReadySpawn calls make a piece ahead of time for a script spawn, and the
/// GetSpawn calls take it. With an iDownloadMaster in the scene the prefabs come from its bundles,
/// else from Resources.
/// </summary>
public class ObjectManager : MonoBehaviour
{
	/// <summary>
	/// The names are the folders of the prefabs, as in "MPrefab/Monster/007".
	/// </summary>
	public enum ObjectType
	{
		Tile,
		Block,
		Bubble,
		Item,
		Monster,
		Boss,
		Npc,
		Object,
		MiddleBoss,
		Wall,
		Character,
	}

	static ObjectManager m_instance;
	public static ObjectManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				new GameObject("ObjectManager").AddComponent<ObjectManager>();
			}
			return m_instance;
		}
	}

	public ObjectManager()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}

	const string BlockBrokenEffectPath = "MPrefab/Effect/ef_broken";
	const float BlockBrokenEffectTime = 1.0f;

	/// <summary>
	/// Prefabs read from bundles, by path.
	/// </summary>
	Dictionary<string, GameObject> m_resources = new Dictionary<string, GameObject>();
	/// <summary>
	/// Pieces handed back, by the path they were made from.
	/// </summary>
	Dictionary<string, Stack<Component>> m_pools = new Dictionary<string, Stack<Component>>();
	/// <summary>
	/// Pieces made ahead for script spawns, by path.
	/// </summary>
	Dictionary<string, Stack<Component>> m_spawnPools = new Dictionary<string, Stack<Component>>();
	Dictionary<Component, string> m_paths = new Dictionary<Component, string>();
	List<MBubble> m_nonPlayerBubbles = new List<MBubble>();

	#region Resources

	/// <summary>
	/// Tiles, blocks, objects and walls belong to the map set; the rest stand on their own.
	/// </summary>
	string GetPath(ObjectType type, string name)
	{
		switch (type)
		{
			case ObjectType.Tile:
			case ObjectType.Block:
			case ObjectType.Object:
			case ObjectType.Wall:
				return string.Format("MPrefab/MapSet/{0}/{1}/{2}", MMapManager.Instance.m_mapsetType, type, name);
			default:
				return string.Format("MPrefab/{0}/{1}", type, name);
		}
	}

	string GetSharedPath(ObjectType type)
	{
		return string.Format("MPrefab/{0}", type);
	}

	public GameObject GetResource(string path)
	{
		GameObject resource;
		if (m_resources.TryGetValue(path, out resource) && resource != null)
		{
			return resource;
		}
		return Resources.Load<GameObject>(path);
	}

	T GetPrefab<T>(string path) where T : Component
	{
		GameObject resource;
		if (m_resources.TryGetValue(path, out resource) && resource != null)
		{
			return resource.GetComponent<T>();
		}
		return Resources.Load<T>(path);
	}

	IEnumerator BundleLoad(string path, string name)
	{
		if (iDownloadMaster.Instance == null || m_resources.ContainsKey(path))
		{
			yield break;
		}

		GameObject resource = null;
		yield return StartCoroutine(iDownloadMaster.Instance.LoadAssets((Object value) => { resource = value as GameObject; }, path, name));
		if (resource != null)
		{
			m_resources[path] = resource;
		}
	}

	/// <summary>
	/// Loads the shared prefabs, so the first pieces of the match are made without waiting.
	/// </summary>
	public IEnumerator LoadResources()
	{
		ObjectType[] shared = { ObjectType.Tile, ObjectType.Block, ObjectType.Object, ObjectType.Wall, ObjectType.Item };
		for (int i = 0; i < shared.Length; i++)
		{
			yield return StartCoroutine(BundleLoad(GetSharedPath(shared[i]), shared[i].ToString()));
		}
		yield return StartCoroutine(BundleLoad(BlockBrokenEffectPath, "ef_broken"));
	}

	/// <summary>
	/// Loads the prefab of one unique piece, character or unit before the map needs it.
	/// </summary>
	public IEnumerator BundleLoadUnique(ObjectType type, string name)
	{
		return BundleLoad(GetPath(type, name), name);
	}

	public Sprite GetSprite(ObjectType type, string name)
	{
		return Resources.Load<Sprite>(GetPath(type, name));
	}

	/// <summary>
	/// Item sprites are named by the id in four digits, e.g. 12 gives "0012".
	/// </summary>
	public Sprite GetItemSprite(int itemID)
	{
		return GetSprite(ObjectType.Item, string.Format("{0:D4}", itemID));
	}

	#endregion

	#region Pools

	T Make<T>(string path) where T : Component
	{
		T prefab = GetPrefab<T>(path);
		if (prefab == null)
		{
			Debug.LogError("ObjectManager: no prefab " + path);
			return null;
		}

		T piece = Instantiate(prefab, Vector3.zero, Quaternion.identity, transform);
		m_paths[piece] = path;
		return piece;
	}

	static T Pop<T>(Dictionary<string, Stack<Component>> pools, string path) where T : Component
	{
		Stack<Component> pool;
		if (pools.TryGetValue(path, out pool))
		{
			while (pool.Count > 0)
			{
				Component piece = pool.Pop();
				if (piece != null)
				{
					return (T)piece;
				}
			}
		}
		return null;
	}

	static void Push(Dictionary<string, Stack<Component>> pools, string path, Component piece)
	{
		Stack<Component> pool;
		if (!pools.TryGetValue(path, out pool))
		{
			pool = new Stack<Component>();
			pools.Add(path, pool);
		}
		pool.Push(piece);
	}

	T Get<T>(string path) where T : Component
	{
		T piece = Pop<T>(m_pools, path);
		return piece != null ? piece : Make<T>(path);
	}

	T GetSpawn<T>(string path) where T : Component
	{
		T piece = Pop<T>(m_spawnPools, path);
		return piece != null ? piece : Get<T>(path);
	}

	void ReadySpawn<T>(string path) where T : Component
	{
		T piece = Make<T>(path);
		if (piece == null)
		{
			return;
		}
		piece.gameObject.SetActive(false);
		Push(m_spawnPools, path, piece);
	}

	void Recycle(Component piece)
	{
		string path;
		if (!m_paths.TryGetValue(piece, out path))
		{
			Destroy(piece.gameObject);
			return;
		}
		piece.gameObject.SetActive(false);
		Push(m_pools, path, piece);
	}

	#endregion

	#region Map pieces

	public MTile GetTile() { return Get<MTile>(GetSharedPath(ObjectType.Tile)); }
	public MTile GetSpawnTile() { return GetSpawn<MTile>(GetSharedPath(ObjectType.Tile)); }
	public MTile GetUniqueTile(string path) { return Get<MTile>(path); }
	public MTile GetSpawnUniqueTile(string path) { return GetSpawn<MTile>(path); }
	public void ReadySpawnTile() { ReadySpawn<MTile>(GetSharedPath(ObjectType.Tile)); }
	public void ReadySpawnUniqueTile(string path) { ReadySpawn<MTile>(path); }
	public void RecycleTile(MTile tile) { Recycle(tile); }

	public MBlock GetBlock() { return Get<MBlock>(GetSharedPath(ObjectType.Block)); }
	public MBlock GetSpawnBlock() { return GetSpawn<MBlock>(GetSharedPath(ObjectType.Block)); }
	public MBlock GetUniqueBlock(string path) { return Get<MBlock>(path); }
	public MBlock GetSpawnUniqueblock(string path) { return GetSpawn<MBlock>(path); }
	public void ReadySpawnBlock() { ReadySpawn<MBlock>(GetSharedPath(ObjectType.Block)); }
	public void ReadySpawnUniqueBlock(string path) { ReadySpawn<MBlock>(path); }
	public void RecycleBlock(MBlock block) { Recycle(block); }

	public MObject GetObject() { return Get<MObject>(GetSharedPath(ObjectType.Object)); }
	public MObject GetSpawnObject() { return GetSpawn<MObject>(GetSharedPath(ObjectType.Object)); }
	public MObject GetUniqueObject(string path) { return Get<MObject>(path); }
	public MObject GetSpawnUniqueObject(string path) { return GetSpawn<MObject>(path); }
	public void ReadySpawnObject() { ReadySpawn<MObject>(GetSharedPath(ObjectType.Object)); }
	public void ReadySpawnUniqueObject(string path) { ReadySpawn<MObject>(path); }

	public MWall GetWall() { return Get<MWall>(GetSharedPath(ObjectType.Wall)); }

	/// <summary>
	/// Rings the area from start to end (cells, both inside) with a wall one cell thick, so
	/// nothing moves out of it.
	/// </summary>
	public void MakeWallCollider(Vector2 start, Vector2 end)
	{
		GameObject wall = new GameObject("WallCollider");
		wall.transform.SetParent(transform, false);

		float width = end.x - start.x + 1f;
		float height = end.y - start.y + 1f;
		float centerX = start.x + width * 0.5f;
		float centerY = start.y + height * 0.5f;

		AddWallSide(wall.transform, new Vector2(start.x - 0.5f, centerY), new Vector2(1f, height + 2f));
		AddWallSide(wall.transform, new Vector2(end.x + 1.5f, centerY), new Vector2(1f, height + 2f));
		AddWallSide(wall.transform, new Vector2(centerX, start.y - 0.5f), new Vector2(width + 2f, 1f));
		AddWallSide(wall.transform, new Vector2(centerX, end.y + 1.5f), new Vector2(width + 2f, 1f));
	}

	void AddWallSide(Transform parent, Vector2 center, Vector2 size)
	{
		GameObject side = new GameObject("Wall");
		side.tag = "Wall";
		side.layer = MSettings.Layer_Move;
		side.transform.SetParent(parent, false);
		side.transform.position = new Vector3(center.x, center.y, 0f);
		side.AddComponent<BoxCollider2D>().size = size;
	}

	public GameObject GetBlockBrokenEffect(Point2D point)
	{
		GameObject prefab = GetResource(BlockBrokenEffectPath);
		if (prefab == null)
		{
			return null;
		}

		GameObject effect = Instantiate(prefab, new Vector3(point.X, point.Y, MSettings.Depth_Effect + point.Y * 10f), Quaternion.identity);
		Destroy(effect, BlockBrokenEffectTime);
		return effect;
	}

	#endregion

	#region Units

	public MNpc GetNpc(string path) { return Get<MNpc>(path); }

	public MMonster GetMonster(string path) { return Get<MMonster>(path); }
	public MMonster GetSpawnMonster(string path) { return GetSpawn<MMonster>(path); }
	public void ReadySpawnMonster(string path) { ReadySpawn<MMonster>(path); }
	public void RecycleMonster(MMonster monster) { Recycle(monster); }

	public MBoss GetBoss(string path) { return Get<MBoss>(path); }
	public MBoss GetSpawnBoss(string path) { return GetSpawn<MBoss>(path); }
	public void ReadySpawnBoss(string path) { ReadySpawn<MBoss>(path); }

	public MPlayer GetCharacter(string path) { return Make<MPlayer>(path); }

	#endregion

	#region Bubbles, water and items

	/// <summary>
	/// A new bubble: its owner keeps it and uses it again.
	/// </summary>
	public MBubble GetBubble(int prefabID)
	{
		return Make<MBubble>(string.Format("MPrefab/{0}/{1}", ObjectType.Bubble, prefabID));
	}

	/// <summary>
	/// A bubble that no player owns; one that has burst is used again.
	/// </summary>
	public MBubble GetBubbleNonPlayer(int prefabID)
	{
		string path = string.Format("MPrefab/{0}/{1}", ObjectType.Bubble, prefabID);
		for (int i = m_nonPlayerBubbles.Count - 1; i >= 0; i--)
		{
			MBubble bubble = m_nonPlayerBubbles[i];
			if (bubble == null)
			{
				m_nonPlayerBubbles.RemoveAt(i);
				continue;
			}
			if (!bubble.m_alive && m_paths[bubble] == path)
			{
				return bubble;
			}
		}

		MBubble newBubble = Make<MBubble>(path);
		if (newBubble != null)
		{
			m_nonPlayerBubbles.Add(newBubble);
		}
		return newBubble;
	}

	string GetWaterPath(MWater.WaterType waterType)
	{
		return string.Format("MPrefab/Water/{0}", waterType);
	}

	public void LoadWaterPool(MWater.WaterType waterType)
	{
		StartCoroutine(BundleLoad(GetWaterPath(waterType), waterType.ToString()));
	}

	/// <summary>
	/// The water is shown at once; MBubbleManager starts it on the next frame.
	/// </summary>
	public MWater GetWater(MWater.WaterType waterType, Point2D point, MAttack attack, MDirection.Direction direction, int power, MWater.ClipName clipName)
	{
		MWater water = Get<MWater>(GetWaterPath(waterType));
		if (water == null)
		{
			return null;
		}
		water.gameObject.SetActive(true);
		water.SetData(waterType, point, attack, direction, clipName);
		return water;
	}

	public void RecycleWater(MWater water)
	{
		Recycle(water);
	}

	/// <summary>
	/// The item that a space holds, or null when it holds none (id 0 or less). It comes ready to
	/// take: data, sprites and Init are done.
	/// </summary>
	public MItem MakeItem(GalvaTor.Data.Map.Space.Item nItem)
	{
		if (nItem.m_Res_ID <= 0)
		{
			return null;
		}

		MItem item = Get<MItem>(GetSharedPath(ObjectType.Item));
		if (item == null)
		{
			return null;
		}

		item.SetData(nItem.m_Res_ID, 0, 0);
		item.SetSprite(GetItemSprite(nItem.m_Res_ID), GetSprite(ObjectType.Item, string.Format("{0:D4}_light", nItem.m_Res_ID)));
		item.m_gameObject.SetActive(true);
		item.Init();
		return item;
	}

	public void RecycleItem(MItem item)
	{
		Recycle(item);
	}

	#endregion
}
