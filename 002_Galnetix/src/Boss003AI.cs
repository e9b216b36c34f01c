/*
 * Pairs one of eighteen boss action kinds from AIType with an untyped parameter, in a serializable
 * struct.
 */
using System;

[Serializable]
public struct Boss003AI
{
    public enum AIType
    {
        ForceMove = 0,
        LineMove,
        LineMoveStraight,
        FreeMove,
        FreeMoveStraight,
        TargetMove_Area,
        TargetMove_Distance,
        TargetMove_Point,
        Stay,
        AirDropBomb,
        RushDirection,
        RushPlayer,
        Berserk,
        TankBomb,
        TankBombPlayer,
        BigBomb,
        BigBombPoints,
        BigBombPlayer
    }
    public AIType m_type;
    /// <summary>
    /// The runtime type expected here depends on m_type; nothing checks it, so readers must cast it
    /// themselves.
    /// </summary>
    public object m_param;

    public Boss003AI(AIType type, object param)
    {
        m_type = type;
        m_param = param;
    }
}
