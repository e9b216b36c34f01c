/*
 * Debug panel that steps the owner's stun distance by 0.05 and shows it to two decimals. Default
 * writes 0, and enabling the panel sets m_isCreshStun.
 */
using UnityEngine;
using UnityEngine.UI;

public class StunDistance : MonoBehaviour 
{
	public Text m_scaleText = null;
	
	public float m_stunDistance = 1f;
	public float m_oneSize = 0.05f;
	
	public void OnEnable()
	{
        MGameManager.Instance.m_owner.m_isCreshStun = true;
	}
	
	public void OnClickPlus()
	{
		m_stunDistance += m_oneSize;
		UpdateStunDistance();
	}
	
	public void OnClickMinus()
	{
		m_stunDistance -= m_oneSize;
		UpdateStunDistance();
	}
	
	public void OnClickDefault()
	{
		m_stunDistance = 0f;
		UpdateStunDistance();
	}
	
	private void UpdateStunDistance()
	{
        MGameManager.Instance.m_owner.m_stunDistance = m_stunDistance;
	}
	
	void Update()
	{
		// The owner is read every frame, so an owner must exist while the panel is active.
		m_scaleText.text = string.Format("{0:F2}", MGameManager.Instance.m_owner.m_stunDistance);
	}
}
