/*
 * Each Action call advances to the next clip and plays it with a sound, reporting completion when
 * the clip ends; the speech bubble height follows the current clip.
 */
using System;
using UnityEngine;

public class Npc001 : MBoneAniNpc
{
	public enum Clip
	{
		Action,
		Action2,
		Action3,
		Action4,
		Win,
		Max
	}

	public float[] m_speechHeights;

	private Clip m_currentClip;

	public override Vector3 m_speechPosition
	{
		get
		{
			return m_transform.position + new Vector3(0.5f, 1.5f + m_speechHeights[(int)m_currentClip], 0f);
		}
	}

	public override void Action()
	{
		// Advanced before playing, so the first call plays Action2.
		m_currentClip++;
		if (m_currentClip >= Clip.Max)
		{
			return;
		}
		SoundManager.Instance.PlaySound("event_ef_002");
		PlayAnimation(m_currentClip.ToString(), OnFinishAction);
	}

	private void OnFinishAction()
	{
		global::MScriptManager.Instance.ScriptSpaceActionComplete(this);
	}
}
