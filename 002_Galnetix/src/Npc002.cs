/*
 * An NPC that takes hits from water while standing, counting down HP with a screen shake each
 * time; after the last hit it stops being an enemy, plays its change sequence and runs a sonic
 * boom. The boom spreads ring by ring over the map, jumping blocks, killing monsters and
 * collecting empty cells, then sprays items into those cells and a final item two cells to the
 * left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Npc002 : MBoneAniNpc
{
	private enum Npc002Motion
	{
		Stand,
		Shot,
		Change,
		Stand_angry,
		Stand_nomal
	}

	public Vector3[] m_speechHeights;

	public GameObject m_sonicBoomPrefab;

	private GameObject m_sonicBoom;

	private Npc002Motion m_currentNpc002Motion;

	private Vector3 _sonicBoomPosition = new Vector3(1.5f, 0.5f, 0f);

	public override Vector3 m_speechPosition
	{
		get
		{
			return m_transform.position + m_speechHeights[(int)m_currentNpc002Motion];
		}
	}

	public override void Init()
	{
		base.Init();
		m_isEnemy = true;
		m_sonicBoom = global::UnityEngine.Object.Instantiate(m_sonicBoomPrefab);
		m_sonicBoom.transform.parent = m_visualObject.transform;
		m_sonicBoom.transform.localPosition = new Vector3(0f, 0f, 0f);
	}

	public override void OnEnterWater()
	{
		if (m_hp < 0)
		{
			return;
		}
		// Water only counts while the motion is Stand, so hits during a Shot or after the change
		// are ignored.
		if (m_currentNpc002Motion == Npc002Motion.Stand)
		{
			m_hp--;
			if (m_hp > 0)
			{
				global::MScriptManager.Instance.ScreenShake(0.4f, 0.5f);
			}
			else
			{
				// The last hit, which brings HP to zero or below, gets a stronger and longer
				// shake.
				global::MScriptManager.Instance.ScreenShake(0.6f, 2.5f);
			}
			PlayAnimation(Npc002Motion.Shot.ToString(), OnFinishShot);
			m_currentNpc002Motion = Npc002Motion.Shot;
		}
	}

	private void OnFinishShot()
	{
		if (m_hp > 0)
		{
			PlayAnimation(Npc002Motion.Stand.ToString(), null);
			m_currentNpc002Motion = Npc002Motion.Stand;
		}
		else if (m_hp == 0)
		{
			// Reached only when HP is exactly zero; the NPC stops being an enemy before the boom
			// and change clip start.
			m_isEnemy = false;
			StartCoroutine(SonicBoom());
			PlayAnimation(Npc002Motion.Change.ToString(), OnFinishChange);
			m_currentNpc002Motion = Npc002Motion.Change;
		}
	}

	public override void OnFinishChange()
	{
		PlayAnimation(Npc002Motion.Stand_angry.ToString(), OnFinishAngry);
		m_currentNpc002Motion = Npc002Motion.Stand_angry;
	}

	private void OnFinishAngry()
	{
		PlayAnimation(Npc002Motion.Stand_nomal.ToString(), OnFinishNormal);
		m_currentNpc002Motion = Npc002Motion.Stand_nomal;
	}

	private void OnFinishNormal()
	{
	}

	/// <summary>
	/// Boom world position: the grid cell plus an offset of 1.5 right and 0.5 up, at effect depth.
	/// </summary>
	private Vector3 m_sonicBoomPosition
	{
		get
		{
			return new Vector3(_sonicBoomPosition.x + (float)m_position.X, _sonicBoomPosition.y + (float)m_position.Y, MSettings.Depth_Effect);
		}
	}

	private IEnumerator SonicBoom()
	{
		m_sonicBoom.transform.position = m_sonicBoomPosition;
		m_sonicBoom.SetActive(true);
		// Waits one frame after activating the effect before the sound and the spread begin.
		yield return null;
		SoundManager.Instance.PlaySound("event_ef_003");
		List<Point2D> points = new List<Point2D>();
		List<Point2D> itemPoints = new List<Point2D>();
		List<MUnit> units = new List<MUnit>();
		bool isFinish = false;
		int distance = 0;
		// Each pass handles the ring at the next distance, one every 0.1 seconds, until
		// GetPointsDistance reports no more points.
		while (!isFinish)
		{
			distance++;
			points.Clear();
			units.Clear();
			if (!global::MMapManager.Instance.GetPointsDistance(ref points, m_position, distance))
			{
				isFinish = true;
				continue;
			}
			for (int i = 0; i < points.Count; i++)
			{
				Point2D point2D = points[i];
				MBlock block = global::MBlockManager.Instance.GetBlock(point2D);
				if (block != null)
				{
					block.Jump(0.5f);
				}
				if (global::MUnitManager.Instance.GetUnit(ref units, point2D))
				{
					foreach (MUnit item in units)
					{
						if (item is MMonster)
						{
							item.SetState(MUnit.State.Dead);
						}
					}
				}
				// Cells that are free and hold no item are remembered as spray targets.
				if (global::MMapManager.Instance.IsPositionFree(point2D.X, point2D.Y) && global::MItemManager.Instance.GetItem(point2D.X, point2D.Y) == null)
				{
					itemPoints.Add(point2D);
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
		for (int j = 0; j < itemPoints.Count; j++)
		{
			Point2D point2D2 = itemPoints[j];
			// Each collected cell gets a silver Lucci with a 20% chance, otherwise a bronze one.
			float random = MSettings.Random(0f, 1f);
			int itemID = (int)MItem.Item.LucciBronze;
			if (random < 0.2f)
			{
				itemID = (int)MItem.Item.LucciSilver;
			}
			global::MScriptManager.Instance.ItemSpray(itemID, 0, 0, m_position.X, m_position.Y, point2D2.X, point2D2.Y);
		}
		// After a two-second pause, an item already on the cell two to the left gets OnEnterWater
		// before item 3122 is sprayed onto that cell.
		yield return new WaitForSeconds(2f);
		int x = m_position.X - 2;
		int y = m_position.Y;
		MItem beforeItem = global::MItemManager.Instance.GetItem(x, y);
		if (beforeItem != null)
		{
			beforeItem.OnEnterWater();
		}
		global::MScriptManager.Instance.ItemSpray(3122, 0, 0, m_position.X, m_position.Y, m_position.X - 2, m_position.Y);
		m_sonicBoom.SetActive(false);
	}

	private IEnumerator SonicBoomShake()
	{
		yield return new WaitForSeconds(0.5f);
		global::MScriptManager.Instance.ScreenShake(0.5f, 0.3f);
		yield return new WaitForSeconds(0.3f);
		global::MScriptManager.Instance.ScreenShake(0.2f, 1f);
	}
}
