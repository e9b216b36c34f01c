/*
 * Steps a monster through a three-call scripted sequence, driven by Action and reported back to
 * MScriptManager. Once the first step has run, the monster dies differently.
 */
using UnityEngine;

public class Monster018Group : MonsterHaveSkill
{
	private bool m_isCanSpawnBoss = false;
	private bool m_isBossSpawning;
	private int m_actionCount;
	private Point2D m_spawnPosition = new Point2D( 9 , 5 );
	/// <summary>
	/// Each call advances m_actionCount. Call 1 enables the boss-spawn death path and reports done
	/// at once. Call 2 plays Dead_2 and walks to (9, 5), reporting on arrival. Call 3 hides the
	/// object and reports. Later calls do nothing.
	/// </summary>
	public override void Action()
	{
		m_actionCount++;
		if( m_actionCount == 1 )
		{
			m_isCanSpawnBoss = true;
			OnActionComplete();
		}
		else if( m_actionCount == 2 )
		{
			m_isBossSpawning = true;
			PlayAnimation( "Dead_2" );
			MoveSpawnPosition();
		}
		else if( m_actionCount == 3 )
		{
			gameObject.SetActive( false );
			OnActionComplete();
		}
	}
	
	void OnActionComplete()
	{
		MScriptManager.Instance.ScriptSpaceActionComplete( this );
	}

	void MoveSpawnPosition()
	{
		if( m_position == m_spawnPosition )
		{
			OnActionComplete();
		}
		else
		{
			// ForceMove calls back into this method, so the walk repeats until m_position equals
			// m_spawnPosition.
			ForceMove( m_spawnPosition , MoveSpawnPosition );
		}
	}

	public override void MotionMoveEnd()
	{
		if( m_isBossSpawning )
			return;
			
		SetState( State.Stand );
	}
	
	/// <summary>
	/// During the spawn walk, only the facing is updated, so the base move animation does not
	/// replace Dead_2.
	/// </summary>
	public override void MotionMoveStart( Point2D targetPoint )
	{
		if( !m_isBossSpawning )
		{
			base.MotionMoveStart( targetPoint );
		}
		else
		{
			SetDirection( targetPoint );
		}
	}
	
	public override void OnFinishDead()
	{
		if( !m_isCanSpawnBoss )
		{
			base.OnFinishDead();
		}
		else
		{
			MUnitManager.Instance.RemoveUnit( this );
			
			MScriptManager.Instance.ScriptDieComplete( this );
			SetAlive( false );
		}
	}
}
