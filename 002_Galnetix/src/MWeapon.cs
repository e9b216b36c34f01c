/*
 * Pooled weapon object with a grid cell and an attack. SetPosition places it at missile depth, and
 * Recycle hides its visual child and passes the weapon to the registered callback, if there is
 * one.
 */
using UnityEngine;

public class MWeapon : MonoBehaviour {
	public delegate void OnRecycleDelegate(MWeapon weapon);

	private Transform _transform;

	public GameObject m_visualObject;
	[HideInInspector] public Point2D m_position;
	[HideInInspector] public MAttack m_attack;
	public OnRecycleDelegate m_onRecycleDeleagte;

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

	public void SetRecycleDelegate(OnRecycleDelegate onRecycleDelegate)
	{
		m_onRecycleDeleagte = onRecycleDelegate;
	}

	public void SetPosition(Point2D point)
	{
		m_position = point;
		m_transform.position = new Vector3(m_position.X, m_position.Y, 0f);
		SetDepth();
	}

	private void SetDepth()
	{
		Vector3 pos = m_transform.position;
        // z is the missile depth plus ten times y, the same row-based ordering the map objects
        // use.
        pos.z = MSettings.Depth_Missile + (pos.y * 10f);
		m_transform.position = pos;
	}

	public void Recycle()
	{
		m_visualObject.SetActive(false);
		if(m_onRecycleDeleagte != null)
		{
			m_onRecycleDeleagte(this);
		}
	}
}
