/*
 * On/off control that swaps two images and reports each change through m_onChangeToggleValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseToggle : MonoBehaviour {
	bool m_value;
	public GameObject m_onImage;
	public GameObject m_offImage;

	public delegate void OnChangeToggleValue(bool value);
	public event OnChangeToggleValue m_onChangeToggleValue;
	public void SetValue(bool value)
	{
		m_value = value;
		m_onImage.SetActive(value);
		m_offImage.SetActive(!value);

		// Fires even when the value is unchanged, so setting the initial state also notifies
		// listeners.
		if(m_onChangeToggleValue != null)
		{
			m_onChangeToggleValue(value);
		}
	}

	public void OnClickToggle()
	{
		SetValue(!m_value);
	}
}
