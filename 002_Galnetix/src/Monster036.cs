/*
 * Ignores damage and bursts bubbles: entering a grid position bursts the bubble there, and
 * entering a bubble space bursts that bubble.
 */
using UnityEngine;

public class Monster036 : MonsterNonSkill
{
	public override void Init()
	{
		base.Init();
		m_canMoveCollider = 512;
	}

	public override void OnDamage(MAttack attack)
	{
	}

	public override void OnEnterPosition(Point2D point)
	{
		base.OnEnterPosition(point);
		MBubbleManager.Instance.BurstBubble(m_position);
	}

	public override void OnEnterSpace(MSpace space, Point2D point)
	{
		if (space is MBubble)
		{
			((MBubble)space).Burst();
		}
	}

	public override void PlayStandAnimation()
	{
	}

	public override void CheckBubble(MBubble bubble)
	{
	}
}
