/*
 * Pairs a boss AI action kind with an untyped parameter; whoever reads m_param has to cast it
 * according to m_type, and it may be null.
 */
using UnityEngine;

[System.Serializable]
public struct Boss001AI
{
	public enum AIType
	{
		LineMove,
		LineMoveStraight, 
		FreeMove,
		FreeMoveStraight,
		TargetMove_Area,
		TargetMove_Distance,
		TargetMove_Point,
		Stay,
		Breed,
		AcidSaliva,
		RootAttack,
		AcidBomb,
		Teleport,
	}
	public enum RootAttackType
	{
		Target_Player, 
		Square,
		Direction,
		Square_Wave,
		Direction_Wave
	}

	public AIType m_type;
	public object m_param;
	
	public Boss001AI(AIType type, object param = null)
	{
		this.m_type = type;
		this.m_param = param;
	}
}
