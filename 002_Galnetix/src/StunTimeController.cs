/*
 * Debug panel that steps the owner's base stun time by 0.025 from a default of 0.15 and shows it
 * to three decimals. Enabling it sets m_isCreshStun.
 */
using UnityEngine;
using UnityEngine.UI;

public class StunTimeController : MonoBehaviour 
{

	public Text m_scaleText = null;
	
	public float m_time = 0.15f;
	public float m_oneSize = 0.025f;
	
	public void OnEnable()
	{
        MGameManager.Instance.m_owner.m_isCreshStun = true;
	}
	
	public void OnClickPlus()
	{
		// One Plus from the default writes 0.175.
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
		m_time = 0.15f;
		UpdateCharacterSpeed();
	}
	
	private void UpdateCharacterSpeed()
	{
        MGameManager.Instance.m_owner.m_base_stuneTime = m_time;
	}
	
	void Update()
	{
        if (MGameManager.Instance.m_owner == null)
            return;
        m_scaleText.text = string.Format("{0:F3}", MGameManager.Instance.m_owner.m_base_stuneTime);
	}
}
