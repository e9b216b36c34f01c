/*
 * A debug panel whose button handlers load prefabs from Resources through a small cache, spawn
 * instances that are tracked in one list, and print texture and device memory figures to a UI
 * text. The load handlers fill m_resourcesPool, the spawn handlers read from it and append to
 * m_objectList, and GC or GCForce destroy every tracked instance before asking Unity to drop
 * unused assets and running a collection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class MemoryTestManager : MonoBehaviour
{
	public int m_monsterID;

	public Text m_bubbleID;

	public Text m_info;

	private List<GameObject> m_objectList = new List<GameObject>();

	public Dictionary<int, Object> m_resourcesPool = new Dictionary<int, Object>();

	/// <summary>
	/// Keys the cache by the path's hash; the first call stores whatever Resources.Load returns,
	/// null included, and later calls return that stored value without loading again.
	/// </summary>
	private Object GetResource(string path)
	{
		int hashCode = path.GetHashCode();
		if (!m_resourcesPool.ContainsKey(hashCode))
		{
			m_resourcesPool.Add(hashCode, Resources.Load(path));
		}
		return m_resourcesPool[hashCode];
	}

	public void OnClickMemoryReset()
	{
		Object[] allObjects = Resources.FindObjectsOfTypeAll(typeof(Texture));
		int count = 0;
		int totalSize = 0;
		foreach (Object obj in allObjects)
		{
			Texture texture = (Texture)obj;
			count++;
			int runtimeMemorySize = Profiler.GetRuntimeMemorySize(texture);
			totalSize += runtimeMemorySize;
		}
		// Shows texture count and summed size on the first line, then the device graphics and
		// system memory sizes.
		m_info.text = count + " , " + totalSize;
		m_info.text = m_info.text + "\n " + SystemInfo.graphicsMemorySize;
		m_info.text = m_info.text + "\n " + SystemInfo.systemMemorySize;
	}

	public void OnClickResourceLoad()
	{
		GetResource(string.Format("MPrefab/Bubble/{0}", m_bubbleID.text));
	}

	public void OnClickResourceAllLoad()
	{
		for (int i = 0; i < 50; i++)
		{
			// Loads the fifty paths ending in 60000 through 60049.
			GetResource(string.Format("MPrefab/Bubble/{0}", 60000 + i));
		}
		Debug.Log(m_resourcesPool.Count);
	}

	public void OnClickAllMakes()
	{
		int num = 0;
		foreach (KeyValuePair<int, Object> resourcesPool in m_resourcesPool)
		{
			if (resourcesPool.Value != null)
			{
				num++;
				// The cast requires every cached asset to be a GameObject.
				GameObject item = (GameObject)Object.Instantiate(resourcesPool.Value);
				m_objectList.Add(item);
			}
		}
		Debug.Log(num);
	}

	public void OnClicResourceUnLoad()
	{
		m_resourcesPool.Clear();
	}

	public void OnClickAddMonster()
	{
		// Incremented before loading, so from the initial value 0 the first press loads
		// MPrefab/Monster/001; the 000 format pads IDs to three digits.
		m_monsterID++;
		GameObject item = (GameObject)Object.Instantiate(GetResource(string.Format("MPrefab/Monster/{0:000}", m_monsterID)), Vector3.zero, Quaternion.identity);
		m_objectList.Add(item);
	}

	public void OnClickCopyMonster()
	{
		GameObject item = (GameObject)Object.Instantiate(GetResource(string.Format("MPrefab/Monster/{0:000}", m_monsterID)), Vector3.zero, Quaternion.identity);
		m_objectList.Add(item);
	}

	public void OnClickNativeAdd()
	{
		GameObject item = (GameObject)Object.Instantiate(GetResource(string.Format("MPrefab/MapSet/Floopy/Object/056")), Vector3.zero, Quaternion.identity);
		m_objectList.Add(item);
	}

	public void OnClickNativeCopy()
	{
		GameObject item = (GameObject)Object.Instantiate(GetResource(string.Format("MPrefab/MapSet/Floopy/Object/056")), Vector3.zero, Quaternion.identity);
		m_objectList.Add(item);
	}

	public void GC()
	{
		Clear();
		Resources.UnloadUnusedAssets();
		// Collects all generations, while GCForce collects only generation 0 in forced mode.
		System.GC.Collect();
	}

	public void GCForce()
	{
		Clear();
		Resources.UnloadUnusedAssets();
		System.GC.Collect(0, GCCollectionMode.Forced);
	}

	public void SmoothMoveClear()
	{
	}

	public void Clear()
	{
		while (m_objectList.Count > 0)
		{
			GameObject gameObject = m_objectList[0];
			m_objectList.RemoveAt(0);
			Object.DestroyImmediate(gameObject);
		}
		m_objectList.Clear();
	}

	public void ReloadScene()
	{
		Application.LoadLevel("MMemoryTest");
	}
}
