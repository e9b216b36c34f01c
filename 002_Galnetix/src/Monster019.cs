/*
 * Runs a charge skill. The monster stops its AI, turns toward its target and chains three attack
 * animations; the second stage pushes it up to m_distance cells along its facing through the
 * PushMove coroutine. While m_isPlaySkill is set, it ignores damage and LoadPosition returns
 * early. The end of the third animation clears the flag, starts the cooldown and restarts the AI.
 */
using UnityEngine;
using System.Collections;

public class Monster019 : Monster018Group
{
	public int m_distance;
	
	public override void Init()
	{
		base.Init();
		m_skill.m_onSkillReady += OnSkillReady;
		m_skill.m_onSkillSuccess += OnSkillSuccess;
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
		
		PririRix.MDirection.Direction _newDirection = GetDirectionFromTarget( m_actionTarget );
		if( _newDirection != PririRix.MDirection.Direction.None )
		{
			m_currentDirection = _newDirection;
		}
		
		PlayAnimation( string.Format( "Attack_{0}_1" , PririRix.MDirection.GetMotionName( m_currentDirection ) ) , OnAttack1Complete );
	}
	
	void OnAttack1Complete()
	{
		PlayAnimation( string.Format( "Attack_{0}_2" , PririRix.MDirection.GetMotionName( m_currentDirection ) ) , OnAttack2Complete );
		// The push runs as a coroutine alongside Attack_..._2, so the movement and the second
		// animation overlap.
		OnPush( m_currentDirection , m_distance );
	}
	
	void OnAttack2Complete()
	{
		PlayAnimation( string.Format( "Attack_{0}_3" , PririRix.MDirection.GetMotionName( m_currentDirection ) ) , OnAttack3Complete );
	}
	
	void OnAttack3Complete()
	{
		m_isPlaySkill = false;
		m_skill.SkillCoolTime();
		
		StartAI();
	}
	
	public override void OnDamage( MAttack attack )
	{
		if( m_isPlaySkill )
			return;
			
		base.OnDamage( attack );
	}
	
	public void OnPush( PririRix.MDirection.Direction direction , int distance )
	{
		StartCoroutine( PushMove( direction , distance ) );
	}
	
	public override void LoadPosition()
	{
		if( m_isPlaySkill )
			return;
			
		base.LoadPosition();
	}
	
	private IEnumerator PushMove( PririRix.MDirection.Direction direction , int distance )
	{
		int currentDistance = 0;
		// The logical cell moves one step ahead first, and the sprite then slides toward it. For
		// example, pushing Right from x 3 with distance 2 sets x 4. Reaching 4 counts 1 and moves
		// the target to 5; reaching 5 counts 2 and stops with x rounded to 5.
		m_position += direction;
		
		Vector2 directionVector = PririRix.MDirection.GetVector( direction );
		while( true )
		{
			// The sprite moves at 10 world units per second along the direction vector, scaled by
			// frame time.
			Vector2 pos = directionVector * 10f * Time.deltaTime;
			
			Vector2 position = m_transform.position;
			Vector2 nextPosition = position + pos;
			if( IsCanCheckArrived( nextPosition , direction ) )
			{
				currentDistance++;
				// The push stops when the unit is dead, when the map blocks the next step, or once
				// the requested number of cells is covered. Otherwise the next cell becomes the
				// target.
				if( IsCheckArrived( direction ) || currentDistance == distance )
				{
					Vector3 finalPos = m_transform.position;
					if( PririRix.MDirection.IsHorizontal( direction ) )
					{
						finalPos.x = Mathf.RoundToInt( finalPos.x );
					}
					else
					{
						finalPos.y = Mathf.RoundToInt( finalPos.y );
					}
					
					m_transform.position = finalPos;
					yield break;
				}
				else
				{
					m_position += direction;
				}
			}
			m_transform.Translate( pos ); 
			yield return null;
		}
	}
	
	bool IsCanCheckArrived( Vector2 nextPosition , PririRix.MDirection.Direction direction )
	{
		// Reports whether this frame's step reaches or passes the target cell on the moving axis.
		// Only the four axis directions are handled; any other direction returns false.
		switch(direction)
		{
			case PririRix.MDirection.Direction.Right:
				if( nextPosition.x >= m_position.X )
					return true;

				break;
				
			case PririRix.MDirection.Direction.Left:
				if( nextPosition.x <= m_position.X )
					return true;

				break;
				
			case PririRix.MDirection.Direction.Up:
				if( nextPosition.y >= m_position.Y )
					return true;
		
				break;
				
			case PririRix.MDirection.Direction.Down:
				if( nextPosition.y <= m_position.Y )
					return true;
		
				break;
		}
		
		return false;
	}
	
	private bool IsCheckArrived( PririRix.MDirection.Direction direction )
	{
		SetDepth();
		
		// 오브젝트를 만나서 밀릴수가 없는놈
		
		if( !m_alive )
			return true;
		
		if( !IsCanMove( direction ) )
		{
			LoadPosition();
			return true;
		}
		
		return false;
	}
	
	public bool IsCanMove( PririRix.MDirection.Direction direction )
	{
		if( !MMapManager.Instance.IsCanMoveDirection( m_position , direction , m_canMoveCollider , m_forceMoveArea ) )
			return false;
		
		return true;
	}
}
