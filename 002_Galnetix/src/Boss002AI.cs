/*
 * Pairs a boss behaviour kind with one untyped parameter, so a list of these values can describe
 * what the boss does next.
 */
using UnityEngine;


[System.Serializable]
public struct Boss002AI
{
    public enum AIType
    {
        ForceMove,
        LineMove,
        LineMoveStraight,
        FreeMove,
        FreeMoveStraight,
        TargetMove_Area,
        TargetMove_Distance,
        TargetMove_Point,
        Stay,
        Tornado,
        Rain,
        RainPlayer,
        RushDirection,
        RushTarget,
        RushCombo,
        RushPlayer,
        Berserk,
        Patience,
    }

    public enum RushTargetType
    {
        Area,
        Distance,
        Point,
        Target
    }

    public enum TornadoType
    {
        None,
        Normal,
        Diagonal,
        All,
    }

    public AIType m_type;
    /// <summary>
    /// Boxed as object so that any payload fits; nothing here ties its runtime type to m_type, so
    /// readers must cast it to match the kind.
    /// </summary>
    public object m_param;

    public Boss002AI(AIType type, object param)
    {
        m_type = type;
        m_param = param;
    }
}
