/*
 * Watches for bubbles that appear on the cell one step in m_bubbleDirection. It throws each such
 * bubble the opposite way with a nine-point burst and plays its action. It accepts no further
 * bubble until the animation ends and m_coolTime has passed. The subscription to the bubble
 * manager's event follows enable and disable.
 */
using UnityEngine;
using System.Collections.Generic;
using PririRix;

//056. 폭탄이 자석같이 가는 당근
public class FloopyObject056 : MAnimationObject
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

	public bool IsReady()
	{
		return m_isReady;
	}
	public void ArrivePoints(ref List<Point2D> points)
	{
		// The target is five cells from this object, on the side opposite m_bubbleDirection.
		// GetNinePointFromCenter is then given that target to fill points.
		var targetPoint = m_position + MDirection.GetPoint(MDirection.Inverse(m_bubbleDirection)) * 5;

		Point2D.GetNinePointFromCenter(targetPoint, ref points);
	}
	public Point2D GetActionBubblePoint()
	{
		return m_position + m_bubbleDirection;
	}
	#endregion

	#region Private
	void CheckBubble(MBubble bubble)
	{
		if(!m_isReady)return;

		if(bubble.m_position == m_position + m_bubbleDirection)
		{
			m_isReady = false;
			
			MDirection.Direction dir = MDirection.Inverse(m_bubbleDirection);

			bubble.ForceMoveBubble(dir);

			bubble.SetBurstType(MBubble.BurstType.NinePoint);

			// The bubble is first moved and given its burst type, and only then thrown in the same
			// direction.
			bubble.OnThrow(dir, .4f, true);

			SoundManager.Instance.PlaySound("battle_ef_010");

			PlayAnimation("Action", OnFinishAction);
        }
        
	}

	void OnFinishAction()
	{
		PlayAnimation("Idle");
		Invoke("SetReady", m_coolTime);
	}
	#endregion

	void SetReady()
	{
		m_isReady = true;
	}
}
