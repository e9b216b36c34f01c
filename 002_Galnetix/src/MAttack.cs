/*
 * Serializable bundle of attack numbers with two shared presets that differ only in the max-damage
 * flag.
 */
using System;
using UnityEngine;

[Serializable]
public class MAttack 
{
	/// <summary>
	/// Static shared instances: a change to a field here is seen by every user of the preset.
	/// </summary>
	public static MAttack maxDamage = new MAttack(0,0.0f,0.0f, true);
	public static MAttack normal = new MAttack(0,0.0f,0.0f,false);

    // 변신 시간 동안의 공격 버프 계수
    public float m_damageBuffGage;

	public int m_damage;
	public float m_critical;
	public float m_criticalDamage;
	public  bool m_maxDamage;

	public MAttack() 
	{
		m_damage = 0;
		m_critical = 0.0f;
		m_criticalDamage = 2.0f;
		m_maxDamage = false;
	}
	
	public MAttack(int damage , float critical , float criticalDamage, bool maxDamage) 
	{
		m_damage = damage;
		m_critical = critical;
		m_criticalDamage = criticalDamage;
		m_maxDamage = maxDamage;
	}

    public int GetDemage()
    {
        // The buff is a fraction of base damage, rounded up: damage 10 with buff 0.25 gives 10 +
        // ceil(2.5) = 13. With the default buff of 0 it returns m_damage.
        return m_damage + Mathf.CeilToInt(m_damage * m_damageBuffGage);
    }

	public string ToString()
	{
		return string.Format("m_critical : {0} , m_criticalDamage : {1}",m_critical,m_criticalDamage);
	}
}
