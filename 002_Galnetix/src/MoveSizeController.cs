/*
 * Debug panel for the owner's movement collider size. Plus and Minus step the size by 0.05, turn
 * on the owner's size override and zero the collider offset. Default restores size 1 and offset
 * (0, -0.1) and turns the override off.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveSizeController : MonoBehaviour 
{

	public Text m_scaleText = null;
	
	public float m_colliderSize = 1f;
	public float m_oneSize = 0.05f;
	
	public void OnClickPlus()
	{
		m_colliderSize += m_oneSize;
		UpdateMoveSize();
	}
	
	public void OnClickMinus()
	{
		m_colliderSize -= m_oneSize;
		UpdateMoveSize();
	}
	
	public void OnClickDefault()
	{
		m_colliderSize = 1f;
        MGameManager.Instance.m_owner.m_moveCollider.offset = new Vector2(0f,-0.1f);
        MGameManager.Instance.m_owner.m_changeColliderSize = false;
        MGameManager.Instance.m_owner.m_colliderSize = m_colliderSize;
	}
	
	private void UpdateMoveSize()
	{
        MGameManager.Instance.m_owner.m_moveCollider.offset = new Vector2(0f, 0f);
        MGameManager.Instance.m_owner.m_changeColliderSize = true;
        MGameManager.Instance.m_owner.m_colliderSize = m_colliderSize;
	}
	
	void Update()
	{
        if (MGameManager.Instance.m_owner == null)
            return;
		m_scaleText.text = string.Format("{0:F3}", MGameManager.Instance.m_owner.m_colliderSize);
	}

}
