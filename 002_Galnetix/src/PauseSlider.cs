/*
 * Wraps a Slider with optional step buttons, copying the inspector range and whole-number setting
 * onto it in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
public class PauseSlider : MonoBehaviour {
	public Slider m_slider;
	public Button m_increaseButton;
	public Button m_decreaseButton;


	public bool m_isWholeNumbers;
	public float m_minValue;
	public float m_maxValue;


	void Awake()
	{
		m_slider.maxValue = m_maxValue;
		m_slider.minValue = m_minValue;
		m_slider.wholeNumbers = m_isWholeNumbers;

		if(m_increaseButton != null)
			m_increaseButton.onClick.AddListener(OnClickIncreaseButton);
		
		if(m_decreaseButton != null)
			m_decreaseButton.onClick.AddListener(OnClickDecreaseButton);
	}

	public void OnClickDecreaseButton()
	{
		// Steps by one unit whatever the range; the Slider clamps the result, so with minValue 0 a
		// value of 0.5 drops to 0.
		if(m_slider.value > m_slider.minValue)
			m_slider.value -= 1;
	}

	public void OnClickIncreaseButton()
	{
		if(m_slider.value < m_slider.maxValue)
			m_slider.value += 1;
	}
}
