/*
 * Actions cycle the clip through Action, Win and Stand, since the index wraps to 0 past 2, and
 * completion is reported at once without waiting for the clip to end.
 */
using System;
using UnityEngine;

public class Npc007 : MBoneAniNpc
{
	public enum Clip
	{
		Stand,
		Action,
		Win
	}

	private int m_eventIndex;

	private int m_maxEventCount = 2;

	public override void Init()
	{
		base.Init();
		PlayAnimation("Stand", null);
		m_eventIndex = 0;
	}

	public override void Action()
	{
		m_eventIndex++;
		if (m_eventIndex > m_maxEventCount)
		{
			m_eventIndex = 0;
		}
		switch (m_eventIndex)
		{
		case 0:
			PlayAnimation("Stand", null);
			break;
		case 1:
			PlayAnimation("Action", null);
			break;
		case 2:
			PlayAnimation("Win", null);
			break;
		}
		global::MScriptManager.Instance.ScriptSpaceActionComplete(this);
	}
}
