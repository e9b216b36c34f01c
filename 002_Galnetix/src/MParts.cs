/*
 * Caches a part's Transform and BoneAnimation on first use, plays named clips, and sets its local
 * z to -0.001 or 0.001 to layer it; of the four public facing flags, only m_isFrontFront defaults
 * to false.
 */
using UnityEngine;
using SmoothMoves;
public class MParts : MonoBehaviour
{
	private Transform _transform;
	private BoneAnimation _boneAnimation;

	public Transform m_transform { 
		get {
			if (_transform == null)
			{
				_transform = transform;
			}
			return _transform;
		}
	}
	public BoneAnimation m_boneAnimation { 
		get {
			if (_boneAnimation == null)
			{
				_boneAnimation = GetComponent<BoneAnimation>();
			}
			return _boneAnimation;
		}
	}
	public bool m_isFrontFront = false;
	public bool m_isFrontBack = true;
	public bool m_isFrontLeft = true;
	public bool m_isFrontRight = true;

	public void PlayAnimation(string clipName)
	{
		m_boneAnimation.Play(clipName);
	}

	public void SetDepth(bool value)
    {
		if(value)
        {
			// localPosition returns a copy, so z is edited on it and written back.
			var v = m_transform.localPosition;
			v.z = -0.001f;
			m_transform.localPosition = v;
		}
		else
		{
			var v = m_transform.localPosition;
			v.z = 0.001f;
			m_transform.localPosition = v;
		}
	}
}
