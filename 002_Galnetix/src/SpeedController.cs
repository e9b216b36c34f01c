/*
 * Debug panel that steps the owner's normal speed level by whole units and displays the owner's
 * move speed rather than the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedController : MonoBehaviour 
{
	public Text m_scaleText = null;
	
	public int characterSpeed = 1;

    public void OnClickPlus()
    {
        // Starts from this field's initial 1, not from the owner's current level.
        characterSpeed += 1;
        UpdateCharacterSpeed();
    }

    public void OnClickMinus()
    {
        characterSpeed -= 1;
        UpdateCharacterSpeed();
    }

	private void UpdateCharacterSpeed()
	{
        MGameManager.Instance.m_owner.m_normalSpeedLevel = characterSpeed;
	}
	
	void Update()
	{
        if (MGameManager.Instance.m_owner == null)
            return;

        m_scaleText.text = string.Format("{0:F1}", MGameManager.Instance.m_owner.m_moveSpeed);
	}
}
