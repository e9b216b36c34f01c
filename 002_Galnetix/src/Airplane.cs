using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The supply plane that crosses the map from left to right. In a server match the items it drops
/// arrive first (AddItem, hidden) and InitServer flies it over, showing each item as the plane
/// passes its column; in a practice game Init flies it over with nothing added.
/// </summary>
public class Airplane : MonoBehaviour
{
	/// <summary>
	/// Cells per second.
	/// </summary>
	public float m_speed = 4f;

	class DropItem
	{
		public MItem m_item;
		public int m_objectID;
		public Point2D m_point;
	}

	List<DropItem> m_dropItems = new List<DropItem>();

	public void Clear()
	{
		m_dropItems.Clear();
	}

	public void AddItem(MItem item, int objectID, Point2D point)
	{
		m_dropItems.Add(new DropItem { m_item = item, m_objectID = objectID, m_point = point });
	}

	public void Init()
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(Fly());
	}

	public void InitServer()
	{
		Init();
	}

	IEnumerator Fly()
	{
		int width = MMapManager.Instance.m_mapWidth;
		float y = MMapManager.Instance.m_mapHeight / 2;
		float x = -2f;

		while (x < width + 2)
		{
			x += m_speed * Time.deltaTime;
			transform.position = new Vector3(x, y, MSettings.Depth_Effect);

			for (int i = m_dropItems.Count - 1; i >= 0; i--)
			{
				DropItem drop = m_dropItems[i];
				if (drop.m_point.X > x)
					continue;

				if (drop.m_item != null)
					drop.m_item.m_gameObject.SetActive(true);
				m_dropItems.RemoveAt(i);
			}
			yield return null;
		}

		// Whatever is left lies off the flight line; it is shown when the plane leaves.
		for (int i = 0; i < m_dropItems.Count; i++)
		{
			if (m_dropItems[i].m_item != null)
				m_dropItems[i].m_item.m_gameObject.SetActive(true);
		}
		m_dropItems.Clear();
		gameObject.SetActive(false);
	}
}
