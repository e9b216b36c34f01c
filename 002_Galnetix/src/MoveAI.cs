using System;

/// <summary>
/// The move patterns a monster cycles through while it waits to notice a player (the Before
/// phase); MMonster.m_defaultMoveAI lists them in order and PlayDefaultMoveAI plays one per step.
/// </summary>
[Serializable]
public struct MoveAI
{
	public enum DefaultMoveAIType
	{
		TargetMove_Distance,	// 사거리 안의 목표로 이동.
		TargetMove_Area,		// 영역 안의 목표로 이동.
		LineMove,				// 라인 움직임.
		LineMoveStraight,		// 라인 움직임. 방향 전환 불가.
		FreeMove,				// 랜덤 움직임.
		FreeMoveStraight,		// 랜덤 직선 움직임.
		Stay,					// 하는 일 없음.
	}
}
