/*
 * A hiding spot. Each object that enters is recorded once and has its visible level lowered by
 * one, and leaving restores it. A water hit shows a break effect, lets every hidden object out,
 * then removes the spot from the map and deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;
using PririRix;

//045. 저주당근
public class FloopyObject060 : MAnimationObject
{
	List<Object> m_hideObjectList = new List<Object>();

	#region Public
	public override void Init()
	{
		m_isCanGetIn = true;

		base.Init();
	}
	public override void OnEnter(Object obj)
	{
		if(m_hideObjectList.Contains(obj))return;
		m_hideObjectList.Add(obj);

		if(obj is MPlayer)
		{
			SoundManager.Instance.PlaySound("battle_ef_004");
		}

		PlayAnimation("Action", OnFinishEnterAction);

		// A dead space is still recorded but its visibility is left alone. OnExit skips the
		// matching restore for dead spaces in the same way.
		MSpace space = (MSpace)obj;
		if(!space.m_alive)return;
		space.AddVisibleLevel(-1);
	}
	public override void OnExit(Object obj)
	{
		if(!m_hideObjectList.Contains(obj))return;
		m_hideObjectList.Remove(obj);

		MSpace space = (MSpace)obj;
		if(!space.m_alive)return;
		space.AddVisibleLevel(1);
	}
	void OnFinishEnterAction()
	{
		PlayAnimation("Idle");
	}
	#endregion

	#region Private
	#endregion
	#region Event
	public override void OnEnterWater()
	{
		ObjectManager.Instance.GetBlockBrokenEffect(m_position);
		
		// The list is copied first because OnExit removes entries from m_hideObjectList, and
		// changing a List while iterating over it throws.
		List<Object> tmpList = new List<Object>();
		foreach(Object o in m_hideObjectList)
		{
			tmpList.Add(o);
		}

		foreach(Object o in tmpList)
		{
			OnExit(o);
		}
		MObjectManager.Instance.RemoveMap(this);
		gameObject.SetActive(false);
	}
	#endregion
}
