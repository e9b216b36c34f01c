/*
 * Tints this object see-through while any unit stands on either of two cells above it, and lets
 * water hits play its action animation a limited number of times. Init subscribes to the map
 * manager's enter and exit events and starts a poll that runs once a second. The events move a
 * hide counter up or down. The poll recounts units on both cells and sets the colour directly, so
 * each second its result replaces whatever the events set. Action is blocked while one is playing
 * and once the hit budget runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PririRix;

//045. 저주당근
public class FloopyObject034 : MAnimationObject
{
	[HideInInspector]
	public int m_hideCount = 0;
	int m_hitCount = 0;
	public int m_canHitCount = 99;
	/// <summary>
	/// Action compares this after incrementing m_hitCount: with 10, the eleventh action is the
	/// first to clear m_isEnemy.
	/// </summary>
	public int m_enemyHitCount = 10;//(OX)어느 타이밍부터 이 몬스터 취급에서 벗어날 것인가?
	
	Color m_hideColor = new Color(1f, 1f, 1f, 0.25f);
	Color m_unHideColor = new Color(1f, 1f, 1f, 1f);
	
	List<MUnit> m_inUnitList = new List<MUnit>();

	public BoxCollider2D m_actionCollider;

	bool isPlayAction = false;

	#region Public
	bool IsCanAction()
	{
		if( m_canHitCount <= 0 )return false;
		if( isPlayAction )return false;
		return true;
	}
	public override void Init()
	{
		base.Init();
		
		m_isEnemy = true;
		
		m_hideCount = 0;
		m_hitCount = 0;

		m_canHitCount = 99;

		// Removing before adding keeps exactly one subscription per handler even when Init runs
		// again on the same object.
		MMapManager.Instance.m_onEnterSpace -= OnEnterSpace;
		MMapManager.Instance.m_onExitSpace -= OnExitSpace;
		MMapManager.Instance.m_onEnterSpace += OnEnterSpace;
		MMapManager.Instance.m_onExitSpace += OnExitSpace;

		StartCoroutine(HideCheck());
	}
	void OnDestroy()
	{
		// If the map manager is already gone, there is nothing to unsubscribe from, so it returns.
		if(MMapManager.Instance == null)return;
		MMapManager.Instance.m_onEnterSpace -= OnEnterSpace;
		MMapManager.Instance.m_onExitSpace -= OnExitSpace;
	}
	IEnumerator HideCheck()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);

			// Units on both cells are summed, skipping cells outside the world. A total above zero
			// means at least one unit is there, which makes the object translucent.
			int unitCount = 0;
			for(int a=0; a < m_hidePoints.Length; a++)
			{
				if(!MMapManager.Instance.IsInWorld(m_hidePoints[a]))continue;
				
				m_inUnitList.Clear();
				MUnitManager.Instance.GetUnit(ref m_inUnitList, m_hidePoints[a]);
				
				unitCount += m_inUnitList.Count;
			}
			
			if(unitCount > 0)
			{
				SetColor(m_hideColor);
			}else
			{
				SetColor(m_unHideColor);
			}
		}
	}

	void Hide()
	{
		m_hideCount ++;
		if(m_hideCount <= 0)return;

		SetColor(m_hideColor);
	}
	void UnHide()
	{
		// Extra exits are clamped at zero, so the counter never goes negative and the next enter
		// hides the object again.
		m_hideCount --;
		if(m_hideCount > 0)return;
		m_hideCount = 0;

		SetColor(m_unHideColor);
	}
	#endregion
	
	#region Private
	Point2D[] _hidePoints;
	/// <summary>
	/// The cells (0,2) and (1,2) from m_position are built on first use and cached, so a later
	/// change of m_position does not move them.
	/// </summary>
	Point2D[] m_hidePoints
	{
		get
		{
			if(_hidePoints == null)
			{
				_hidePoints = new Point2D[]{
					m_position + new Point2D(0, 2),
					m_position + new Point2D(1, 2)
				};
			}
			return _hidePoints;
		}
	}
	#endregion

	#region Event
	public override void OnEnterSpace(MSpace space, Point2D point)
	{
		if(space is MUnit)
		{
			for(int a=0; a < m_hidePoints.Length; a++)
			{
				if(m_hidePoints[a] == point)
				{
					Hide();
					return;
				}
			}
		}
	}
	public override void OnExitSpace(MSpace space, Point2D point)
	{
		if(space is MUnit)
		{
			for(int a=0; a < m_hidePoints.Length; a++)
			{
				if(m_hidePoints[a] == point)
				{
					UnHide();
					return;
				}
			}
		}
	}
	public override void OnEnterWater()
	{
		Action();
	}
	public override void Action()
	{
		if( !IsCanAction() )return;

		isPlayAction = true;
		m_canHitCount --;
		m_hitCount ++;

		if(m_hitCount > m_enemyHitCount)
			m_isEnemy = false;

		PlayAnimation("Action", OnFinishAction);
	}
	void OnFinishAction()
	{
		isPlayAction = false;

		PlayAnimation("Idle");

		MScriptManager.Instance.ScriptSpaceActionComplete(this);
	}
	#endregion
}
