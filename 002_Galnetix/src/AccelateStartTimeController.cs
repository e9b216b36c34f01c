/*
 * Debug panel that nudges the owner's start acceleration time by m_oneSize per click, resets it to
 * 0.5, and shows the owner's live value to three decimals. Enabling the panel also turns
 * acceleration on.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccelateStartTimeController : MonoBehaviour 
{
	public Text m_scaleText = null;
	
	public float m_time = 0.5f;
	public float m_oneSize = 0.025f;
	
	public void OnEnable()
	{
        MGameManager.Instance.m_owner.m_isAccelate = true;
	}
	
	public void OnClickPlus()
	{
		// Each step starts from this panel's own m_time, not from the owner's value, so the first
		// Plus writes 0.525.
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
		m_time = 0.5f;
		UpdateCharacterSpeed();
	}
	
	private void UpdateCharacterSpeed()
	{
        MGameManager.Instance.m_owner.m_start_accelateTime = m_time;
	}
	
	void Update()
	{
        if (MGameManager.Instance.m_owner == null)
            return;

        m_scaleText.text = string.Format("{0:F3}", MGameManager.Instance.m_owner.m_start_accelateTime);
	}
}
