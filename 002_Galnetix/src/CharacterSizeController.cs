/*
 * Debug panel that scales the owner's visual object in x and y by 0.025 per click, resets it to 1,
 * and displays its current x scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSizeController : MonoBehaviour 
{
	public Text m_scaleText = null;
	
	public float characterSize = 1f;
	public float m_oneSize = 0.025f;
	
	public void OnClickPlus()
	{
		characterSize += m_oneSize;
		UpdateCharacterSize();
	}
	
	public void OnClickMinus()
	{
		characterSize -= m_oneSize;
		UpdateCharacterSize();
	}
	
	public void OnClickDefault()
	{
		characterSize = 1f;
		UpdateCharacterSize();
	}
	
	private void UpdateCharacterSize()
	{
        // Z stays at 1 and x and y share one value, so one Plus from 1 gives (1.025, 1.025, 1).
        MGameManager.Instance.m_owner.m_visualObejctTransform.localScale = new Vector3(characterSize, characterSize, 1f);
	}
	
	void Update()
	{

        if (MGameManager.Instance.m_owner == null)
            return;
		// Two decimals is coarser than the 0.025 step, so the shown values are rounded.
		m_scaleText.text = string.Format("{0:F2}", MGameManager.Instance.m_owner.m_visualObejctTransform.localScale.x);
	}
}
