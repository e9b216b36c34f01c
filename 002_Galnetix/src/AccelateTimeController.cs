/*
 * Works like the start-time panel but for the owner's base acceleration time, with a default of
 * 0.8 and a step of 0.025. Enabling it turns acceleration on.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccelateTimeController : MonoBehaviour 
{
	public Text m_scaleText = null;
	
	public float m_time = 0.8f;
	public float m_oneSize = 0.025f;
	
	public void OnEnable()
	{
        MGameManager.Instance.m_owner.m_isAccelate = true;
	}
	
	public void OnClickPlus()
	{
		m_time += m_oneSize;
		UpdateCharacterSpeed();
	}
	
	public void OnClickMinus()
	{
		m_time -= m_oneSize;
		UpdateCharacterSpeed();
	}
	
	public void OnClickDefault()
	{
		m_time = 0.8f;
		UpdateCharacterSpeed();
	}
	
	private void UpdateCharacterSpeed()
	{
        MGameManager.Instance.m_owner.m_base_accelateTime = m_time;
	}
	
	void Update()
	{
		// The owner is read every frame, so an owner must exist while this panel is active.
		m_scaleText.text = string.Format("{0:F3}", MGameManager.Instance.m_owner.m_base_accelateTime);
	}
}
