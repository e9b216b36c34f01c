/*
 * Each action plays the next of Action, Action2, Action3 and Win, with a sound for the first
 * three; when it ends, completion is reported and the stand clip with the new index plays, so
 * after Action comes Stand2, and after Win none.
 */
using System;
using UnityEngine;

public class Npc005 : MBoneAniNpc
{
	public enum StandClip
	{
		Stand,
		Stand2,
		Stand3,
		Stand4
	}

	public enum ActionClip
	{
		Action,
		Action2,
		Action3,
		Win
	}

	private int m_eventIndex;

	private int m_maxEventCount = 4;

	public override void Action()
	{
		if (m_eventIndex >= m_maxEventCount)
		{
			return;
		}
		if (m_eventIndex < 3)
		{
			SoundManager.Instance.PlaySound("event_ef_002");
		}
		PlayAnimation(((ActionClip)m_eventIndex).ToString(), OnFinishAction);
		m_eventIndex++;
	}

	private void OnFinishAction()
	{
		global::MScriptManager.Instance.ScriptSpaceActionComplete(this);
		if (m_eventIndex < m_maxEventCount)
		{
			PlayAnimation(((StandClip)m_eventIndex).ToString(), null);
		}
	}
}
