using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct MapMoveAI
{
	public enum ForceMoveAIType
	{
		PathMove,		// 경로에 따른 움직임.
		LineMove,		// 라인 움직임(역으로도 가능).
		LineMoveStraight,	// 라인 움직임. 방향 전환 불가.
		FreeMove,		// 랜덤 움직임.
		FreeMoveStraight,	// 랜덤 직선 움직임(한 칸 이동 후 다음 칸에서 방향 변경).
		Stay,			// 하는 일 없음.
	};
	public ForceMoveAIType m_forceType;
	MovePath m_path;

	public MapMoveAI( ForceMoveAIType type, List<Point2D> path = null )
	{
		m_forceType = type;

		// A null path leaves m_path null, and GetPath needs a path, so call it only on pieces
		// built with one.
		if( path != null )
			m_path = new MovePath( path );
		else
			m_path = null;
	}

	public Point2D GetPath( Point2D origin )
	{
		return m_path.GetPath( origin );
	}
}
