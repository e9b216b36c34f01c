/*
 * Debug panel that steps the owner's normal speed level by one and shows the owner's move speed
 * unformatted. Default writes level 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedLevelController : MonoBehaviour 
{
	public Text m_scaleText = null;
	
	public int m_moveSpeed = 3;

    public void OnClickPlus()
    {
        // The first Plus writes 4, because this field starts at 3.
        m_moveSpeed += 1;
        UpdateCharacterSpeed();
    }

    public void OnClickMinus()
    {
        m_moveSpeed -= 1;
        UpdateCharacterSpeed();
    }

    public void OnClickDefault()
    {
        m_moveSpeed = 0;
        UpdateCharacterSpeed();
    }

	private void UpdateCharacterSpeed()
	{
        MGameManager.Instance.m_owner.m_normalSpeedLevel = m_moveSpeed;
	}
	
	void Update()
	{
        if (MGameManager.Instance.m_owner == null)
            return;

        m_scaleText.text = string.Format("{0}", MGameManager.Instance.m_owner.m_moveSpeed);
	}
}
