/*
 * An item box that takes several hits. Each water hit takes one life, switches to the sprite for
 * the lives left and shakes. The last hit spawns the set item, shows a break effect and removes
 * the box.
 */
using UnityEngine;
using System.Collections.Generic;
using PririRix;

//101. 아이템 상자
public class FloopyObject102 : MObject
{
	MItem.Item m_item;
	public List<Sprite> m_spriteList;

	int m_currentLife;
	public int m_life;
	
	#region MObject
	public override void Init()
	{
		base.Init();
		
		m_isEnemy = true;
		
		m_currentLife = m_life;
		
		// The sprite index is lives minus one, so m_spriteList needs at least m_life entries. For
		// example, with m_life 3 it shows index 2, then 1 and 0 after hits, and the third hit
		// breaks it.
		SetSprite(m_spriteList[m_currentLife - 1]);
	}
	#endregion

	#region Public
	public void SetItem(MItem.Item item)
	{
		m_item = item;
	}
	#endregion

	#region Event
	public override void OnEnterWater()
	{
		m_currentLife --;
		if(m_currentLife <= 0)
		{
			MItem item = (MItem)MScriptManager.Instance.Spawn(ObjectManager.ObjectType.Item, (int)m_item, 0, 0, m_position.X, m_position.Y);
			item.m_onTakeDelegate += OnTakeDelegate;

			ObjectManager.Instance.GetBlockBrokenEffect(m_position);
			
			MObjectManager.Instance.RemoveMap(this);
			gameObject.SetActive(false);
		}else
		{
			SetSprite(m_spriteList[m_currentLife - 1]);
			Shake();
		}
	}
	public override int GetExp()
	{
		// Experience is three per starting life, so a box with 3 lives gives 9.
		return m_life * 3;
	}
	void OnTakeDelegate(MItem item)
	{

	}
	#endregion
}
