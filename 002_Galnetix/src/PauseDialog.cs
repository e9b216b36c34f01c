/*
 * Pause menu that stops the game while it is active. OnEnable copies the stored vibration, guide
 * and volume settings into the controls, then pauses the music and the game. OnDisable resumes
 * both and detaches the toggle listeners. Resume, retry and give-up hide the dialog and hand
 * control to MGameManager. The volume handlers write the slider value to both ModelManager and
 * SoundManager.
 */
using UnityEngine;
using MVP;
using UnityEngine.UI;
public class PauseDialog : MonoBehaviour {
	public PauseSlider m_soundSlider;
	public PauseSlider m_bgmSlider;
	public PauseToggle m_vibrationToggle;
	public PauseToggle m_guideToggle;
	public Button m_resumeButton;
	public Button m_retryButton;
	public Button m_giveupButton;
	public Button m_controlOption;

	bool m_enableFrameWork = true;
	void Awake()
	{
		m_resumeButton.onClick.AddListener(OnClickResume);
		m_retryButton.onClick.AddListener(OnClickRetry);
		m_giveupButton.onClick.AddListener(OnClickGiveup);
		m_controlOption.onClick.AddListener(OnClickControlOption);

		// In a control build, retry and give-up are hidden, leaving resume and control options
		// among these four buttons.
		if(MGameManager.Instance.isControlBuild)
		{
			m_retryButton.gameObject.SetActive(false);
			m_giveupButton.gameObject.SetActive(false);
		}
	}
	
	void OnEnable()
	{
		// Listeners are attached before the SetValue calls below, so setting the initial state
		// also passes the stored values back through Set_Vibrate and OnChangeGuideToggle.
		m_vibrationToggle.m_onChangeToggleValue += GameUIManager.Instance.m_Controller.m_Bomb.Set_Vibrate;
		m_guideToggle.m_onChangeToggleValue += OnChangeGuideToggle;
		// The flag stays true while stored values are pushed into the controls, so volume handlers
		// that run during this setup play no feedback sound.
		m_enableFrameWork = true;
		
		m_vibrationToggle.SetValue(GameUIManager.Instance.m_Controller.m_Bomb.Get_Vibrate());
		m_guideToggle.SetValue(ModelManager.Instance.IsRequireGuide);
		m_soundSlider.m_slider.normalizedValue = ModelManager.Instance.SEVolume;

		m_bgmSlider.m_slider.normalizedValue = ModelManager.Instance.BGMVolume;
		m_enableFrameWork = false;

		SoundManager.Instance.PauseBGM();

		MGameManager.Instance.GamePause();
	}

	void OnDisable()
	{
		SoundManager.Instance.ResumeBGM();
		m_vibrationToggle.m_onChangeToggleValue -= GameUIManager.Instance.m_Controller.m_Bomb.Set_Vibrate;
		m_guideToggle.m_onChangeToggleValue -= OnChangeGuideToggle;
		MGameManager.Instance.GameResume();
	}

	public void OnClickResume()
	{
		SoundManager.Instance.PlaySound("ef_001");
		gameObject.SetActive(false);
		MGameManager.Instance.GameResume();
	}

	public void OnClickRetry()
	{
		SoundManager.Instance.PlaySound("ef_002");
		gameObject.SetActive(false);
		MGameManager.Instance.GameRetry();
	}

	public void OnClickGiveup()
	{
		SoundManager.Instance.PlaySound("ef_002");
		gameObject.SetActive(false);
		MGameManager.Instance.PauseDialogGiveUp();
	}

	public void OnClickControlOption()
	{
		SoundManager.Instance.PlaySound("ef_001");
		GameUIManager.Instance.m_Popup.Init_ControllOption();
	}

	public void OnChangeGuideToggle(bool value)
	{
		ModelManager.Instance.IsRequireGuide = value;
	}

	public void OnChangeVolumeBGM()
	{
		// Restarts the BGM that OnEnable paused, so music plays while this slider is adjusted.
		SoundManager.Instance.ResumeBGM();
		float volume = m_bgmSlider.m_slider.normalizedValue;

		if(!m_enableFrameWork)
		{
			// Compares against the stored volume before it is overwritten: with a stored 0.5, a
			// slider value of 0.4 plays ef_002, and an equal or higher value plays ef_001.
			if(ModelManager.Instance.BGMVolume > volume)
				SoundManager.Instance.PlaySound("ef_002");
			else
				SoundManager.Instance.PlaySound("ef_001");
		}

		ModelManager.Instance.BGMVolume = volume;
		SoundManager.Instance.SetBGMVolume(volume);
	}

	public void OnChangeVolumeSound()
	{
		float volume = m_soundSlider.m_slider.normalizedValue;
		
		if(!m_enableFrameWork)
		{
			if(ModelManager.Instance.SEVolume > volume)
				SoundManager.Instance.PlaySound("ef_002");
			else
				SoundManager.Instance.PlaySound("ef_001");
		}
			
		ModelManager.Instance.SEVolume = volume;
		SoundManager.Instance.SetSoundVolume(volume);
	}
}
