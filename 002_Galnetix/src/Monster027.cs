/*
 * Runs a charge skill. The monster stops its AI, turns toward its target and plays Attack_ready
 * followed by the directional attack; at the start of that attack, PushMove slides it up to
 * m_distance cells along its facing. While m_isPlaySkill is set, it ignores damage and
 * LoadPosition returns early. The end of the attack clears the flag, starts the cooldown and
 * restarts the AI.
 */
using UnityEngine;
using System.Collections;

public class Monster027 : MonsterHaveSkill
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
		
		PlayAnimation( string.Format( "Attack_ready" , PririRix.MDirection.GetMotionName( m_currentDirection ) ) , OnAttack1Complete );
	}
	
	void OnAttack1Complete()
	{
		PlayAnimation( string.Format( "Attack_{0}" , PririRix.MDirection.GetMotionName( m_currentDirection ) ) , OnAttack2Complete );
		// The push coroutine runs alongside the attack animation, so it may still be moving when
		// that animation completes.
		OnPush( m_currentDirection , m_distance );
	}
	
	void OnAttack2Complete()
	{
		m_isPlaySkill = false;
		m_skill.SkillCoolTime();
		
		StartAI();
	}
	
	void OnAttack3Complete()
	{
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
		// The logical cell steps ahead first, and the sprite slides after it. For example, pushing
		// Left from x 6 with distance 1 sets x 5; when the sprite would reach x 5, the count hits
		// 1 and the push ends.
		m_position += direction;
		
		Vector2 directionVector = PririRix.MDirection.GetVector( direction );
		while( true )
		{
			Vector2 pos = directionVector * 10f * Time.deltaTime;
			
			Vector2 position = m_transform.position;
			Vector2 nextPosition = position + pos;
			if( IsCanCheckArrived( nextPosition , direction ) )
			{
				currentDistance++;
				if( IsCheckArrived( direction ) || currentDistance == distance )
				{
					// Only the moving axis is snapped to a whole number. The final frame's step is
					// not applied, so the sprite is placed by rounding its last position on that
					// axis.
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
		// Refreshes depth for the new cell. The push then ends if the unit has died or if the map
		// refuses the next step from m_position, checked with m_canMoveCollider and
		// m_forceMoveArea.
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
