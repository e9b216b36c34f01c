/*
 * The first action walks the NPC one cell down and the second plays Win, each reporting completion
 * when done; further actions are ignored and its stand clip is always Stand2.
 */
using System;
using PririRix;
using UnityEngine;

public class Npc006 : MBoneAniNpc
{
	public enum Clip
	{
		Stand,
		Move_front,
		Stand2,
		Win
	}

	private int m_eventIndex;

	private int m_maxEventCount = 2;

	public override void Init()
	{
		base.Init();
		m_moveSpeed = m_base_moveSpeed;
	}

	public override void Action()
	{
		if (m_eventIndex >= m_maxEventCount)
		{
			return;
		}
		m_eventIndex++;
		switch (m_eventIndex)
		{
		case 1:
		{
			Point2D destination = m_position + MDirection.Direction.Down;
			ForceMove(destination, OnFinishAction);
			break;
		}
		case 2:
			PlayAnimation(Clip.Win.ToString(), OnFinishAction);
			break;
		}
	}

	private void OnFinishAction()
	{
		global::MScriptManager.Instance.ScriptSpaceActionComplete(this);
	}

	public override void PlayStandAnimation()
	{
		PlayAnimation("Stand2", null);
	}
}
