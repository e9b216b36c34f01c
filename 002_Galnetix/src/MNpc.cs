/*
 * Non-enemy unit: Init marks it non-enemy, calls the overridable particle hook and raises
 * visibility by one, and a direction change re-applies the current state.
 */
using UnityEngine;


using PririRix;

//npc
public class MNpc : MUnit
{
    public override void Init()
    {
        base.Init();

        
        m_isEnemy = false;

        MakeGlitterParticle();

        AddVisibleLevel(1);
    }
    public virtual void MakeGlitterParticle()
    {
    }

    public override void Direction(MDirection.Direction direction)
    {
        base.Direction(direction);
        SetState(m_currentState);
    }
}
