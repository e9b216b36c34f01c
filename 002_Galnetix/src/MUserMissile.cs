/*
 * Player-side variant of Missile: it starts from a world position instead of a grid cell, and its
 * per-frame sweep checks the movement and monster layers. Blocks it touches get OnEnterWater and
 * monsters get OnDamage with the stored attack, after which it switches to Arrive.
 */
using UnityEngine;
using System.Collections;

public class MUserMissile : Missile
{
	private void SetPosition(Vector3 pos)
	{
		// Keeps x and y as given and derives z from the missile depth plus ten times y; m_position
		// is not changed.
		pos.z = MSettings.Depth_Missile + (pos.y * 10f);
        m_transform.position = pos;
	}

	public void OnPush(Vector3 position, PririRix.MDirection.Direction direction, MAttack attack)
	{
		m_visualObject.SetActive(true);
		SetState(MissileState.Move);
		m_attack = attack;
		SetPosition(position);
		m_currentDirection = direction;
		switch (m_currentDirection)
		{
			case PririRix.MDirection.Direction.Right :
				m_visualObject.transform.localPosition = m_rightPosition;
				break;
			case PririRix.MDirection.Direction.Left :
				m_visualObject.transform.localPosition = m_leftPosition;
				break;
			case PririRix.MDirection.Direction.Up :
				m_visualObject.transform.localPosition = m_upPosition;
				break;
			case PririRix.MDirection.Direction.Down :
				m_visualObject.transform.localPosition = m_downPosition;
				break;
		}
		// Stopping by name before starting keeps a single sweep running when a pooled missile is
		// pushed again.
		StopCoroutine("PushMove");
		StartCoroutine("PushMove");
	}

	override public IEnumerator PushMove()
    {
		Vector2 directionVector = PririRix.MDirection.GetVector(m_currentDirection);
		m_visualObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, PririRix.MDirection.GetAngle(m_currentDirection)));
		while(true)
		{
			Vector2 pos = directionVector * m_moveSpeed * Time.deltaTime; 
			Vector2 start = m_transform.position;
			start += pos;
			Vector2 end = start + Vector2.one;
			Vector2 margin = Vector2.zero;
			float gab = 0.05f;
			if(PririRix.MDirection.IsHorizontal(m_currentDirection))
			{
				margin = new Vector2(0f, gab);
			}
			else if(PririRix.MDirection.IsVertical(m_currentDirection))
			{
				margin = new Vector2(gab, 0f);
			}
			start += margin;
			end -= margin;
			if(directionVector.x > 0f)
			{
				start.x += 0.5f;
			}
			else if(directionVector.x < 0f)
			{
				end.x -= 0.5f;
			}
			else if(directionVector.y > 0f)
			{
				start.y += 0.5f;
			}
			else if(directionVector.y < 0f)
			{
				end.y -= 0.5f;
			}
			Collider2D[] colliders = Physics2D.OverlapAreaAll(start, end, MSettings.Shift_Layer_Move | MSettings.Shift_Layer_Monster);
			if(colliders.Length > 0)
			{
				string tags = string.Empty;
				foreach(Collider2D col in colliders)
				{
					// Any collider on the two layers stops the missile, but only Block and Monster
					// tags get a reaction, and every such collider overlapping in that frame is
					// handled.
					if(col.CompareTag("Block"))
					{
						col.GetComponentInParent<MBlock>().OnEnterWater();
					}
					if(col.CompareTag("Monster"))
					{
						col.GetComponentInParent<MMonster>().OnDamage(m_attack);
					}
					tags = tags + " " +col.tag;
				}
				SetState(MissileState.Arrive);
				yield break;
			}
			m_transform.Translate(pos);
			yield return null;
		}
	}
}
