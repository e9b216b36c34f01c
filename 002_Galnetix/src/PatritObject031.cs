/*
 * A mine. On action it plays a sound and its animation, and half a second later it hits each point
 * around its cell and pushes nearby blocks outward. For each point, BombDamage stops at a block or
 * object that takes the water hit. Otherwise it bursts any bubble, passes the hit to items and
 * deals maximum damage to units. When the animation ends, the mine leaves the map, reports
 * completion and deactivates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PririRix;

//031. 폭발하는 지뢰
public class PatritObject031 : MAnimationObject
{
	#region Public
	void Update()
	{
		// In debug builds, pressing Tab detonates the mine straight away.
		if(Debug.isDebugBuild && UnityEngine.Input.GetKeyDown(KeyCode.Tab))
		{
			Action();
		}
	}
	public override void Action()
	{
		SoundManager.Instance.PlaySound("event_ef_020");
		PlayAnimation("Action", OnFinishAction);
		StartCoroutine(OnBombDamage());
	}

	IEnumerator OnBombDamage()
	{
		// The damage waits 0.5 s while the animation keeps running, so the hits land partway
		// through the animation.
		yield return new WaitForSeconds(0.5f);
		
		List<Point2D> points = new List<Point2D>();
		
		// Every point GetNinePointFromCenter returns around m_position goes through BombDamage,
		// which skips points outside the world.
		Point2D.GetNinePointFromCenter(m_position, ref points);
		
		for(int a=0; a < points.Count; a++)
		{
			BombDamage(points[a]);
		}
		SidePushBlock();

	}
	void SidePushBlock()
	{
		
		// Each side takes the cell two steps out plus the two cells that are one step out and one
		// diagonal to either side. For Up these are Up+Up, Up+LeftUp and Up+RightUp.
		Point2D[] upPoints = new Point2D[]
		{
			m_position + MDirection.Direction.Up + MDirection.Direction.Up,
			m_position + MDirection.Direction.Up + MDirection.Direction.LeftUp,
			m_position + MDirection.Direction.Up + MDirection.Direction.RightUp
		};

		Point2D[] rightPoints = new Point2D[]
		{
			m_position + MDirection.Direction.Right + MDirection.Direction.Right,
			m_position + MDirection.Direction.Right + MDirection.Direction.RightDown,
			m_position + MDirection.Direction.Right + MDirection.Direction.RightUp
		};
		
		Point2D[] downPoints = new Point2D[]
		{
			m_position + MDirection.Direction.Down + MDirection.Direction.Down,
			m_position + MDirection.Direction.Down + MDirection.Direction.LeftDown,
			m_position + MDirection.Direction.Down + MDirection.Direction.RightDown
		};
		
		Point2D[] leftPoints = new Point2D[]
		{
			m_position + MDirection.Direction.Left + MDirection.Direction.Left,
			m_position + MDirection.Direction.Left + MDirection.Direction.LeftUp,
			m_position + MDirection.Direction.Left + MDirection.Direction.LeftDown
		};
		

		// Each side pushes its blocks in its own direction, and out-of-world cells are skipped
		// before any block lookup.
		for(int a=0; a < leftPoints.Length; a++)
		{
			if(!MMapManager.Instance.IsInWorld(leftPoints[a]))continue;
			
			MBlock block = MBlockManager.Instance.GetBlock(leftPoints[a]);
			if(block != null)block.OnForcePush(MDirection.Direction.Left);
		}

		for(int a=0; a < rightPoints.Length; a++)
		{
			if(!MMapManager.Instance.IsInWorld(rightPoints[a]))continue;

			MBlock block = MBlockManager.Instance.GetBlock(rightPoints[a]);
			if(block != null)block.OnForcePush(MDirection.Direction.Right);
		}
		
		for(int a=0; a < downPoints.Length; a++)
		{
			if(!MMapManager.Instance.IsInWorld(downPoints[a]))continue;

			MBlock block = MBlockManager.Instance.GetBlock(downPoints[a]);
			if(block != null)block.OnForcePush(MDirection.Direction.Down);
		}
		
		for(int a=0; a < upPoints.Length; a++)
		{
			if(!MMapManager.Instance.IsInWorld(upPoints[a]))continue;
			
			MBlock block = MBlockManager.Instance.GetBlock(upPoints[a]);
			if(block != null)block.OnForcePush(MDirection.Direction.Up);
		}
	}
	void BombDamage(Point2D point)
	{
		if(!MMapManager.Instance.IsInWorld(point))return;
		
		// If the block or object manager's OnEnterWater returns true, the bubble, items and units
		// on that cell are not touched.
		if(MBlockManager.Instance.OnEnterWater(point))return;
		if(MObjectManager.Instance.OnEnterWater(point))return;
		
		MBubble bubble = MBubbleManager.Instance.GetBubble(point.X, point.Y);
		if(bubble != null)
		{
			bubble.Burst();
		}
		MItemManager.Instance.OnEnterWater(point);

		MUnitManager.Instance.OnDamage(MAttack.maxDamage, point, true, true, false);
	}
	
	void OnFinishAction()
	{
		// The mine is removed from the map before completion is reported, so whatever the script
		// runs next does not find it there.
		MObjectManager.Instance.RemoveMap(this);
		MScriptManager.Instance.ScriptSpaceActionComplete(this);
		m_gameObject.SetActive(false);

	}
	#endregion
}
