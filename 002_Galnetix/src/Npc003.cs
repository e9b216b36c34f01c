/*
 * A moving NPC that stays hidden until the game starts, then spawns and walks, choosing a facing
 * move clip when a move begins and the matching stand clip when it ends.
 */
using PririRix;
using UnityEngine;

public class Npc003 : MBoneAniNpc
{
	public override void Init()
	{
		m_moveSpeed = 1f;
		m_canMoveCollider = 0;
		base.Init();
		SetVisible(false);
	}

	public override void OnGameInit()
	{
		SetState(MUnit.State.Init);
	}

	public override void OnGameStart()
	{
		SetVisible(true);
		SetState(MUnit.State.Spawn);
	}

	public override void MotionMoveEnd()
	{
		// Maps each move clip to the stand clip with the same facing; any other motion is logged
		// and replayed unchanged.
		switch (m_currentMotion)
		{
		case MUnit.Motion.Move_back:
			m_currentMotion = MUnit.Motion.Stand_back;
			break;
		case MUnit.Motion.Move_left:
			m_currentMotion = MUnit.Motion.Stand_left;
			break;
		case MUnit.Motion.Move_front:
			m_currentMotion = MUnit.Motion.Stand_front;
			break;
		case MUnit.Motion.Move_right:
			m_currentMotion = MUnit.Motion.Stand_right;
			break;
		default:
			Debug.Log("이동중이 아니었다. : " + m_currentMotion);
			break;
		}
		PlayAnimation(m_currentMotion.ToString(), null);
	}

	public override void MotionMoveStart(Point2D targetPoint)
	{
		base.MotionMoveStart(targetPoint);
		MUnit.Motion motion = m_currentMotion;
		switch (m_currentDirection)
		{
		case MDirection.Direction.Up:
			motion = MUnit.Motion.Move_back;
			break;
		case MDirection.Direction.Down:
			motion = MUnit.Motion.Move_front;
			break;
		case MDirection.Direction.Left:
			motion = MUnit.Motion.Move_left;
			break;
		case MDirection.Direction.Right:
			motion = MUnit.Motion.Move_right;
			break;
		}
		// Replays only when the clip changes, so continuing in the same direction does not restart
		// the move clip.
		if (motion != m_currentMotion)
		{
			m_currentMotion = motion;
			PlayAnimation(m_currentMotion.ToString(), null);
		}
	}
}
