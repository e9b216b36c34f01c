/*
 * Runs an area attack. On skill success the monster stops its AI, and the Attack coroutine marks
 * the nine cells around the owner's current cell with warnings, waits a second and rains a part
 * onto them. It then ends the skill and restarts the AI. Parts come from an MPool that Init fills
 * with m_base_partsCount instances. When the pool is empty a new part is made, and each part hands
 * itself back through RecycleParts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Monster020 : Monster018Group 
{
	public GameObject m_partsPrefab;
	
	private int m_base_partsCount = 2;
	
	public MPool< MBoss002Parts > m_partsPool;
	
	void LoadParts()
	{
		m_partsPool = new MPool< MBoss002Parts >( m_base_partsCount );
		for( int i = 0 ; i < m_base_partsCount ; i++ )
		{
			RecycleParts( MakeParts() );
		}
	}
	
	public void RecycleParts( MWeapon parts )
	{
		m_partsPool.Add( ( MBoss002Parts )parts );
	}
	
	MBoss002Parts MakeParts()
	{
		MBoss002Parts parts = ((GameObject)( Instantiate( m_partsPrefab, Vector3.zero, Quaternion.identity ) )).GetComponent< MBoss002Parts >();
		parts.SetRecycleDelegate( RecycleParts );
		return parts;
	}
	
	private void ShowWarning( List< List< Point2D > > points , float time )
	{
		for( int i = 0 ; i < points.Count ; i++ )
		{
			ShowWarning( points[i] , time );
		}
	}
	
	private void ShowWarning( List<Point2D> points , float time)
	{
		for( int i = 0 ; i < points.Count ; i++ )
		{
			Point2D point = points[i];
			// Cells outside the world get no warning part.
			if( !MMapManager.Instance.IsInWorld( point ) )
				continue;
			
			MBoss002Parts parts = m_partsPool.Get();
			if( parts == null )
			{
				parts = MakeParts();
			}
			
			parts.OnShowWarning( points[i] , time );
		}
	}
	
	public override void Init()
	{
		base.Init();
		m_skill.m_onSkillReady += OnSkillReady;
		m_skill.m_onSkillSuccess += OnSkillSuccess;
		
		LoadParts();
	}

	void OnSkillReady()
	{
		if( m_actionTarget != null )
		{
			m_skill.SkillAction();
		}
	}
	
	void OnSkillSuccess()
	{
		StopAI();
		
		m_isPlaySkill = true;
		
		PlayAnimation( Motion.Attack_front.ToString() );
		StartCoroutine( Attack( 1 ) );
	}
	
	IEnumerator Attack( int count )
	{
		while( count > 0 )
		{
			count--;
			
			// The target cell is read before the one-second warning, so the rain lands where the
			// owner stood when warned, even if it has moved since.
			Point2D point = MGameManager.Instance.m_owner.m_position;
			
			List< Point2D > points = new List<Point2D >();
			Point2D.GetNinePointFromCenter( point , ref points );
			ShowWarning( points , 1.0f );
			
			yield return new WaitForSeconds( 1.0f );
			
			MBoss002Parts parts = m_partsPool.Get();
			if( parts == null )
			{
				parts = MakeParts();
			}
			
			parts.OnRain( point , points.ToArray() , m_attack );
		}
		
		OnFinishAttack();
	}
	
	void OnAttackMotionComplete()
	{
		PlayAnimation( Motion.Stand_front.ToString() );
	}
	
	void OnFinishAttack()
	{
		
		m_isPlaySkill = false;
		m_skill.SkillCoolTime();
		
		StartAI();
	}
}
