/*
 * A cannon that grabs any bubble appearing one step in m_bubbleDirection. It hides the bubble,
 * gives it a nine-point burst, moves it the opposite way and takes it off the bubble map. Half a
 * second later it shows the bubble again and pushes it onward. New bubbles are ignored until the
 * animation ends and the cooldown has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PririRix;

//033. 탱크 회전형 쏘는 대포
public class PatritObject033 : MAnimationObject
{
	public MDirection.Direction
		m_bubbleDirection;

	float m_coolTime = 0;
	bool m_isReady = true;

	#region Public
	void OnEnable()
	{
		if(MBubbleManager.Instance != null)MBubbleManager.Instance.m_initBubbleEvent += CheckBubble;
	}
	void OnDisable()
	{
		if(MBubbleManager.Instance != null)MBubbleManager.Instance.m_initBubbleEvent -= CheckBubble;
	}
	#endregion
	
	#region Private
	void CheckBubble(MBubble bubble)
	{
		if(!m_isReady)return;
		
		if(bubble.m_position == m_position + m_bubbleDirection)
		{
			m_isReady = false;

			StartCoroutine(Shot(bubble, MDirection.Inverse(m_bubbleDirection)));

			SoundManager.Instance.PlaySound("boss_oct_004");
			PlayAnimation("Action", OnFinishAction);
		}
		
	}

	IEnumerator Shot(MBubble bubble, MDirection.Direction direction)
	{
		// The visible level is lowered by one for the wait and raised by one before the push, so
		// the bubble ends at its original level.
		bubble.AddVisibleLevel(-1);
		
		bubble.SetBurstType(MBubble.BurstType.NinePoint);
		bubble.ForceMoveBubble(direction);

		MBubbleManager.Instance.RemoveMap(bubble);
		
		yield return new WaitForSeconds(0.5f);
		
		bubble.AddVisibleLevel(1);

		bubble.OnPush(direction, true, true);
	}

	void OnFinishAction()
	{
		PlayAnimation("Idle");
		// SetReady is called by name string, so renaming it breaks this call without a compile
		// error.
		Invoke("SetReady", m_coolTime);
	}
	#endregion

	void SetReady()
	{
		m_isReady = true;
	}
}
