/*
 * A turret that fires bubbles when asked. ReadyBubble turns the delay from milliseconds into
 * seconds and starts Shot. Shot starts PlayActionMotion alongside itself, and once the delay has
 * passed it builds a bubble from the item master's prefab id and throws it in an arc to the
 * target. PlayActionMotion schedules the action animation against the shot time, using m_shotDelay
 * and m_skipShotOffset and whether an action is already playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PririRix;
using MVP;

//100. 포탑
public class FloopyObject100 : MAnimationObject
{
	public int m_bubbleID = 60000;
	public int m_bubblePower = 2;
	enum AniState
	{
		Idle,
		Action,
	}
	AniState m_currentAniState = AniState.Idle;

	public float m_airDelay = 0.5f;
	public float m_airHeight = 5f;
	public float m_shotDelay = 1.2f;
	public float m_skipShotOffset = 1.1f;

	#region Public
	public void ReadyBubble(
		int bubbleID,
		int power,
		int spaceID,
		int delay_ms,
		int targetX,
		int targetY)
	{
		// For example, delay_ms 1500 becomes a 1.5 s delay.
		StartCoroutine(Shot(delay_ms * .001f, bubbleID, power, spaceID, new Point2D(targetX, targetY)));
	}
	#endregion

	#region Private
	IEnumerator PlayActionMotion(float time)
	{
		// For example, with time 2.0 and m_shotDelay 1.2 it waits 0.8 s, so the animation starts
		// 1.2 s before the shot.
		if(time > m_shotDelay)
		{
			time -= m_shotDelay;
			yield return new WaitForSeconds(time);

			switch(m_currentAniState)
			{
				case AniState.Idle:
					PlayAnimation("Action", OnFinishAction);
					m_currentAniState = AniState.Action;
				break;
				case AniState.Action:
					// If an action animation is still playing, it waits m_skipShotOffset more and
					// replays with that offset.
					yield return new WaitForSeconds(m_skipShotOffset);
					PlayAnimation("Action", m_skipShotOffset, OnFinishAction);
					m_currentAniState = AniState.Action;
				break;
			}
		}else
		{
			switch(m_currentAniState)
			{
				case AniState.Idle:
					time = m_shotDelay - time;
					PlayAnimation("Action", time, OnFinishAction);
					m_currentAniState = AniState.Action;
				yield break;
				case AniState.Action:
				break;
				default:
				yield break;
			}
			// For example, with time 1.0, m_shotDelay 1.2 and offset 1.1, time becomes 1.0 - 0.1 =
			// 0.9, so it waits 0.9 s before replaying.
			time -= (m_shotDelay - m_skipShotOffset);
			
			if(time > 0)
			{
				yield return new WaitForSeconds(time);
			}

			PlayAnimation("Action", m_skipShotOffset, OnFinishAction);
			m_currentAniState = AniState.Action;
		}
	}
	IEnumerator Shot(
		float time,
		int bubbleID,
		int power,
		int spaceID,
		Point2D target)
	{
		StartCoroutine(PlayActionMotion(time));

		yield return new WaitForSeconds(time);
		
		var bubbleMaster = MVP.Singleton<MVP.ModelManager>.Instance.ItemsMaster[bubbleID];
		int bubblePrefabID = bubbleMaster.prefab_id;

		MBubble bubble = ObjectManager.Instance.GetBubbleNonPlayer(bubblePrefabID);

		bubble.SetData(bubblePrefabID, 0, 0);
		bubble.SetPosition(m_position);
		bubble.SetAttack(MAttack.normal);
		bubble.SetPower(power);
		bubble.SetTimerItem(false);
		bubble.SetBurstType(MBubble.BurstType.Normal);
		bubble.SetAlpha(1.0f);
		bubble.Init();
		
		bubble.OnThrowCanon(target, m_airDelay, m_airHeight, false);

		// The bubble is handed to the game manager under spaceID only when isReal is set.
		if(MGameManager.Instance.isReal)MGameManager.Instance.AddBubble(bubble, spaceID);
	}
	
	void OnFinishAction()
	{
		PlayAnimation("Idle");
		m_currentAniState = AniState.Idle;
	}
	#endregion
}
