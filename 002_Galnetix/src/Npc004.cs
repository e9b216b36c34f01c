/*
 * An NPC driven by script actions: the first action runs a sonic boom, the second sprays an item
 * one cell to the left and plays Change, then reports completion and plays Dead; later actions do
 * nothing. The boom spreads over the map ring by ring, jumping blocks and killing monsters, with
 * two delayed screen shakes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Npc004 : MBoneAniNpc
{
	public GameObject m_sonicBoomPrefab;

	private GameObject m_sonicBoom;

	private int m_actionCount;

	private int m_maxActionCount = 2;

	private Vector3 _sonicBoomPosition = new Vector3(0.5f, 0.5f, 0f);

	public override void Init()
	{
		base.Init();
		m_sonicBoom = global::UnityEngine.Object.Instantiate(m_sonicBoomPrefab);
		m_sonicBoom.transform.parent = m_visualObject.transform;
		m_sonicBoom.transform.localPosition = new Vector3(0f, 0f, 0f);
	}

	/// <summary>
	/// Places the visual object at a fixed offset of 0.35 right and 0.15 up.
	/// </summary>
	public override void ResetVisualObject()
	{
		m_visualObject.transform.localPosition = new Vector3(0.35f, 0.15f, 0f);
	}

	public override void Action()
	{
		m_actionCount++;
		if (m_actionCount > m_maxActionCount)
		{
			return;
		}
		// The first action returns without reporting completion; only the second reports it,
		// through OnFinishAction.
		if (m_actionCount == 1)
		{
			StartCoroutine(SonicBoom());
		}
		else if (m_actionCount == 2)
		{
			global::MScriptManager.Instance.ItemSpray(3009, 0, 0, m_position.X, m_position.Y, m_position.X - 1, m_position.Y);
			PlayAnimation("Change", OnFinishAction);
		}
	}

	private void OnFinishAction()
	{
		global::MScriptManager.Instance.ScriptSpaceActionComplete(this);
		PlayAnimation("Dead", null);
	}

	/// <summary>
	/// The grid cell plus half a cell right and up, at effect depth.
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
		yield return null;
		SoundManager.Instance.PlaySound("event_ef_003");
		// Runs alongside the spread, shaking at 0.5 and 0.8 seconds after the sound.
		StartCoroutine(SonicBoomShake());
		List<Point2D> points = new List<Point2D>();
		List<MUnit> units = new List<MUnit>();
		bool isFinish = false;
		int distance = 0;
		// One ring per 0.1 seconds, at distances 1, 2, 3 and so on, until GetPointsDistance
		// returns false; the effect is then hidden.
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
			}
			yield return new WaitForSeconds(0.1f);
		}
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
