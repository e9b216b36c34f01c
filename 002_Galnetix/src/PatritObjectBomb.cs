/*
 * Runs a scripted air raid over the cells given by SetRange. Action copies them into a queue, and
 * AirBomb waits a second, shows an airplane, then starts one DropAirBomb per cell, spaced m_speed
 * apart. Each drop warns on its cell for a second before a part bombs it with m_attack. The
 * warnings, the airplane and the bombs all take parts from an MPool, which makes new ones when
 * empty, and parts return through RecycleParts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PatritObjectBomb : MObject 
{
	public GameObject m_partsPrefab;
	
	public int m_base_partsCount;
	public MAttack m_attack;
	public float m_dropTime = 1f;
	public bool m_isChangeTile;
	
	private List<Point2D> m_currentTargetPoints = new List<Point2D>();
	private Point2D[] m_bombPoints;
	public bool m_isOneByOne;
	public float m_speed = 0.15f;
	
	private MPool< MBoss003Parts > m_partsPool;
	
	public override void Init()
	{
		MMapManager.Instance.AddSpace( this );
		
		LoadParts();
	}
	
	public void LoadParts()
	{
		m_partsPool = new MPool< MBoss003Parts >( m_base_partsCount );
		for( int i = 0 ; i < m_base_partsCount ; i++ )
		{
			RecycleParts( MakeParts() );
		}
	}
	
	MBoss003Parts MakeParts()
	{
		MBoss003Parts parts = Instantiate( m_partsPrefab, Vector3.zero, Quaternion.identity ).GetComponent<MBoss003Parts>();
		parts.SetRecycleDelegate( RecycleParts );
		return parts;
	}
	
	public void RecycleParts( MWeapon parts )
	{
		m_partsPool.Add( ( MBoss003Parts )parts );
	}
	
	public override void Action()
	{
		// m_bombPoints stays null until SetRange has run, so SetRange must be called before
		// Action.
		SkillAirDropBomb( m_bombPoints );
	}
	
	void OnFinishAction()
	{
		MScriptManager.Instance.ScriptSpaceTeleportComplete( this );
	}
	
	public override void SetRange( List< Point2D > points )
	{
		m_bombPoints = null;
		
		m_bombPoints = points.ToArray();
	}
	
	private void SkillAirDropBomb( Point2D[] points  )
	{
		m_currentTargetPoints.Clear();
		for( int i = 0 ; i < points.Length ; i++ )
		{
			m_currentTargetPoints.Add( points[i] );
		}
		
		StartCoroutine( AirBomb() );
	}
	
	IEnumerator AirBomb()
	{
		if( !m_isOneByOne )
		{
			// Unless m_isOneByOne is set, the whole set is spread over m_dropTime; for example, 1
			// s over 4 cells gives 0.25 s between drops. With no cells, the loop is skipped.
			m_speed = m_dropTime / m_currentTargetPoints.Count;
		}
		
		yield return new WaitForSeconds( 1.0f );
		
		ShowAirplane();
		
		while( m_currentTargetPoints.Count > 0 )
		{
			StartCoroutine( DropAirBomb( m_currentTargetPoints[0] ) );
			m_currentTargetPoints.RemoveAt(0);
			yield return new WaitForSeconds( m_speed );
		}

		// This runs once the last drop has been started, not once it lands, so each drop's own
		// one-second warning may still be pending.
		OnFinishAction();
	}
	
	private IEnumerator DropAirBomb( Point2D point )
	{
		ShowWarning( point , 1f );
		yield return new WaitForSeconds( 1.0f );
		
		MBoss003Parts parts = m_partsPool.Get();
		if( parts == null )
		{
			parts = MakeParts();
		}
		
		parts.OnAirBomb( point , m_attack , m_isChangeTile );
	}
	
	private void ShowWarning( Point2D point , float time )
	{
		if( !MMapManager.Instance.IsInWorld( point ) )
			return;
		
		MBoss003Parts parts = m_partsPool.Get();
		if( parts == null )
		{
			parts = MakeParts();
		}
		
		parts.OnShowWarning( point , time );
	}
	
	private void ShowAirplane()
	{
		MBoss003Parts parts = m_partsPool.Get();
		if( parts == null )
		{
			parts = MakeParts();
		}
		
		parts.OnShowAirplane( MMapManager.Instance.GetMapDirectionPoint( PririRix.MDirection.Direction.None , 0 , 0 , 0 , 0 ));
	}

}
