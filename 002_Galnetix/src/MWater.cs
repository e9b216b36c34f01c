/*
 * Pooled water effect on one grid cell. SetData stores its type, cell, attack, direction and clip,
 * then Init places and rotates it, plays the clip and fires the hit triggers. For 0.5 s it is
 * registered with the water manager, and outside real PVP it also hits units and items on its cell
 * at once. When the clip length reported by the water manager has passed, it marks itself dead and
 * returns to the object pool.
 */
using UnityEngine;
using System.Collections;

public class MWater : MonoBehaviour {
	public enum WaterType
	{
		Basic,
		Fire,
		Dark,
		Sun,
		Rainbow,
	}

	public enum ClipName
	{
		WaterBomb,
		WaterCenter1,
		WaterCenter2,
		WaterCenter3,
		WaterCenter4,
		Water01,
		Water02,
		Water03,
		Water04,
		Water05,
		Water06,
		Water07,
		Water08,
	}
	public delegate void OnCompleteDelegate();

	public Animator m_animator;
	public Transform m_visualObjectTransform;

	private Transform _transform;
	private OnCompleteDelegate m_onCompleteDeleagte;
	private IEnumerator m_lastIEnumerator;

	public WaterType m_waterType;
	public bool m_alive{ get; private set; }
	public Point2D m_position{ get; set; }
	public MAttack m_attack{ get; private set; }
	public PririRix.MDirection.Direction m_direction{ get; set; }
	private ClipName m_clipName;
	public Transform m_transform
	{
		get
		{
			if(_transform == null)
			{
				_transform = transform;
			}
			return _transform;
		}
	}

	/// <summary>
	/// A callback left pending by an interrupted animation is run first, before the new one is
	/// stored and waited on.
	/// </summary>
	IEnumerator AnimationCompleteDelegate(int clipNameHash, OnCompleteDelegate onCompleteDelegate)
	{
		if(m_onCompleteDeleagte != null)
		{
			m_onCompleteDeleagte();
		}
		m_onCompleteDeleagte = onCompleteDelegate;
		yield return new WaitForSeconds(MWaterManager.Instance.GetClipTime(clipNameHash));
		m_onCompleteDeleagte();
		m_onCompleteDeleagte = null;
	}

	public void PlayAnimation(string clipName, OnCompleteDelegate onCompleteDelegate = null)
	{
		int clipNameHash = Animator.StringToHash(clipName);
		// Restarts the state on layer 0 from normalized time 0; any previous completion wait is
		// stopped before a new one starts.
		m_animator.Play(clipNameHash, 0, 0f);
		if(m_lastIEnumerator != null)
		{
			StopCoroutine(m_lastIEnumerator);
		}
		if(onCompleteDelegate == null)
		{
			m_lastIEnumerator = null;
		}
		else
		{
			m_lastIEnumerator = AnimationCompleteDelegate(clipNameHash, onCompleteDelegate);
			StartCoroutine(m_lastIEnumerator);
		}
	}

	void SetDepth()
	{
		Vector3 pos = m_transform.position;
		// Snaps x and y to the stored cell and sets z to the water depth plus ten times y.
		pos.x = m_position.X;
		pos.y = m_position.Y;
        pos.z = MSettings.Depth_Water + (pos.y * 10f);
		m_transform.position = pos;
	}

	public void SetData(WaterType waterType, Point2D point, MAttack attack, PririRix.MDirection.Direction direction, ClipName clipName)
	{
		m_alive = true;
		m_waterType = waterType;
		m_position = point;
		m_attack = attack;
		m_direction = direction;
		m_clipName = clipName;
	}

	public void Init()
	{
		SetDepth();
		SetDirection();
		SetAni();
		OnLiveTrigger();
	}

	void OnLiveTrigger()
	{
		// Registration with the water manager lasts 0.5 s, independent of how long the clip plays.
		StartCoroutine(SetLiveTime(0.5f));
		if(MGameManager.Instance.isReal && MGameManager.Instance.isPVP)
		{//PVP 멀티모드에서는 Trigger를 체크하지 않는다.
			
		}
		else
		{
			MUnitManager.Instance.OnEnterWater(m_position, m_attack, true, true, true);
			MItemManager.Instance.OnEnterWater(m_position);
		}
	}

	IEnumerator SetLiveTime(float time)
	{
		MWaterManager.Instance.AddWater(this);
		yield return new WaitForSeconds(time);
		MWaterManager.Instance.RemoveMap(this);
	}

	void SetDirection()
	{
		if(m_direction == PririRix.MDirection.Direction.Right)
		{
			// Rotation by direction: Up 0°, Left 90°, Down 180°, Right 270°; any other direction
			// leaves the rotation unchanged.
			m_visualObjectTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 270f));
		}
		else if(m_direction == PririRix.MDirection.Direction.Down)
		{
			m_visualObjectTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
		}
		else if(m_direction == PririRix.MDirection.Direction.Left)
		{
			m_visualObjectTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));	
		}
		else if(m_direction == PririRix.MDirection.Direction.Up)
		{
			m_visualObjectTransform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		}
	}

	void SetAni()
	{
		// The enum member name is used as the animator state name, so renaming a ClipName member
		// changes which state is played.
		PlayAnimation(m_clipName.ToString(), OnFinishAnimation);
	}

	void OnFinishAnimation()
	{
		// Cleared before recycling, so anything checking m_alive sees the effect as gone.
		m_alive = false;
		ObjectManager.Instance.RecycleWater(this);
	}
}
