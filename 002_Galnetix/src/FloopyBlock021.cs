/*
 * Defines a pushable block that takes m_life water hits, showing the sprite at index remaining
 * life − 1, and the last hit falls through to the base behaviour. With m_life 3 it shows sprites
 * 2, 1 and 0, then uses the base behaviour, and GetExp returns 9.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloopyBlock021 : MBlock
{
    public List<Sprite> m_spriteList;
    public int m_life;
    int m_currentLife;

    public override void Init()
    {
        base.Init();

        m_currentLife = m_life;
        SetSprite( m_spriteList[ m_currentLife - 1 ] );
        SetPush(true);
    }

    public override void OnEnterWater()
    {
        m_currentLife--;
        if (m_currentLife <= 0)
        {
            base.OnEnterWater();
        }
        else
        {
            SetSprite(m_spriteList[m_currentLife - 1]);
            Shake();
        }
    }

    public override int GetExp()
    {
        return m_life * 3;
    }

}
