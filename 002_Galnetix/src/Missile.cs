/*
 * Directional projectile that moves from a grid cell and damages players. OnPush shows it, plays
 * the move clip, stores the attack, places it and starts the PushMove coroutine. Each frame
 * PushMove checks the area just ahead and either steps forward or switches to Arrive. Arrive plays
 * the arrive clip if one is named, then hides the visual and sets None, which hands the missile to
 * its recycle callback.
 */
using UnityEngine;
using System.Collections;

public class Missile : MBoneAniWeapon
{
	public enum MissileState
	{
		None,
		Move,
		Arrive
	}

	[HideInInspector] public PririRix.MDirection.Direction m_currentDirection;
	[HideInInspector] public float m_size;
	public string moveClipName;
	public string arriveClipName;
	public MissileState m_currentMissileState;
	public float m_moveSpeed = 3f;
	/// <summary>
	/// Local offsets of the visual child inside the cell, chosen by direction in OnPush.
	/// </summary>
	public Vector3 m_rightPosition = new Vector3(1f,1f,0f);
	public Vector3 m_leftPosition = new Vector3(0f,1f,0f);
	public Vector3 m_upPosition = new Vector3(0.5f,1f,0f);
	public Vector3 m_downPosition = new Vector3(0.5f,0f,0f);

	public void SetState(MissileState state)
	{
		m_currentMissileState = state;
		switch(m_currentMissileState)
		{
			case MissileState.None :
				if(m_onRecycleDeleagte != null)
				{
					m_onRecycleDeleagte(this);
				}
				break;
			case MissileState.Move :
				PlayAnimation(moveClipName);
				break;
			case MissileState.Arrive :
				// An empty arrive clip name skips straight to the finish step.
				if(arriveClipName == string.Empty)
				{
					OnFinishiArrive();
				}
				else
				{
					PlayAnimation(arriveClipName, OnFinishiArrive);
				}
				break;
			default :
				break;
		}
	}

	void OnFinishiArrive()
	{
		m_visualObject.SetActive(false);
		SetState(MissileState.None);	
	}

	public void OnPush(Point2D position, PririRix.MDirection.Direction direction, MAttack attack)
	{
		m_visualObject.SetActive(true);
		SetState(MissileState.Move);
		m_attack = attack;
		SetPosition(position);
		m_currentDirection = direction;
		switch(m_currentDirection)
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
		StopCoroutine("PushMove");
		StartCoroutine("PushMove");
	}

	public virtual IEnumerator PushMove()
    {
		Vector2 directionVector = PririRix.MDirection.GetVector(m_currentDirection);
		m_visualObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, PririRix.MDirection.GetAngle(m_currentDirection)));
		while(true)
		{
			Vector2 pos = directionVector * m_moveSpeed * Time.deltaTime; 
			Vector2 start = m_transform.position;
			start += pos;
			// Moving right from (3, 2) at speed 3 with a 0.02 s frame: the step is (0.06, 0), the
			// box is (3.06, 2)–(4.06, 3), the margin narrows y to 2.05–2.95, and the +0.5 leaves x
			// at 3.56–4.06, the leading half of the next cell.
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
			// The 0.05 margin narrows the box across the direction of travel, so colliders in
			// neighbouring rows or columns are not touched.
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
			Collider2D[] colliders = Physics2D.OverlapAreaAll(start, end, MSettings.Shift_Layer_Move | MSettings.Shift_Layer_Character);
			// Any overlap on these layers ends the flight; only Player-tagged colliders take
			// damage, and each one overlapping in that frame does.
			if(colliders.Length > 0)
			{
				string tags = string.Empty;
				foreach(Collider2D col in colliders)
				{
					if(col.CompareTag("Player"))
					{
						col.GetComponentInParent<MPlayer>().OnDamage(m_attack);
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
