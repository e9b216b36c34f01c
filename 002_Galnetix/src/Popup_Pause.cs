/*
 * In-game pause popup with on/off switches for music, sound effects and vibration, plus Exit and
 * Continue buttons. Init sets the labels through I18N and sets each switch from ModelManager. Open
 * subscribes to the three toggle groups, attaches the button handlers and pauses the game through
 * MGameManager. The isReady flag gates the toggle handlers: it is set at the end of Open and
 * cleared on close. Each switch handler saves the choice to ModelManager and applies it to
 * SoundManager or to vibration. Both buttons close the popup and resume the game; Exit also calls
 * PauseDialogGiveUp.
 */
using UnityEngine;
using UniRx;
using MVP;

public class Popup_Pause : GalvaTor.Base_Popup
{
	[TransformPath("AniRoot/InGame/Body/BackgroundMusic/Switch/On")] public UIToggle ingame_bgmOnToggle;
	[TransformPath("AniRoot/InGame/Body/BackgroundMusic/Switch/Off")] public UIToggle ingame_bgmOffToggle;
	[TransformPath("AniRoot/InGame/Body/BackgroundMusic/Switch")] public UIToggleGroup ingame_bgmToggleGroup;
	[TransformPath("AniRoot/InGame/Body/SoundEffect/Switch/On")] public UIToggle ingame_soundEffectOnToggle;
	[TransformPath("AniRoot/InGame/Body/SoundEffect/Switch/Off")] public UIToggle ingame_soundEffectOffToggle;
	[TransformPath("AniRoot/InGame/Body/SoundEffect/Switch")] public UIToggleGroup ingame_soundEffectToggleGroup;
	[TransformPath("AniRoot/InGame/Body/Vibrate/Switch/On")] public UIToggle ingame_vibrateOnToggle;
	[TransformPath("AniRoot/InGame/Body/Vibrate/Switch/Off")] public UIToggle ingame_vibrateOffToggle;
	[TransformPath("AniRoot/InGame/Body/Vibrate/Switch")] public UIToggleGroup ingame_vibrateToggleGroup;
	[TransformPath("AniRoot/InGame/Body/Exit")] public UnityEngine.UI.Button ingame_exitButton;
	[TransformPath("AniRoot/InGame/Body/Continue")] public UnityEngine.UI.Button ingame_continueButton;
	[TransformPath("AniRoot/InGame/Header/Title")] public TMPro.TextMeshProUGUI titleLabel;
	[TransformPath("AniRoot/InGame/Body/BackgroundMusic/Title/Label")] public TMPro.TextMeshProUGUI bgmLabel;
	[TransformPath("AniRoot/InGame/Body/SoundEffect/Title/Label")] public TMPro.TextMeshProUGUI soundEffectLabel;
	[TransformPath("AniRoot/InGame/Body/Vibrate/Title/Label")] public TMPro.TextMeshProUGUI vibrateLabel;
	[TransformPath("AniRoot/InGame/Body/Exit/Nomal/Label")] public TMPro.TextMeshProUGUI exitLabel;
	[TransformPath("AniRoot/InGame/Body/Continue/Nomal/Label")] public TMPro.TextMeshProUGUI continueLabel;
	/// <summary>
	/// Stays false until Open finishes, so the isOn changes made in Init, or while Open is still
	/// running, are not treated as the player's choice.
	/// </summary>
	private bool isReady = false;

	public override void Init(Transform parent)
	{
		base.Init(parent);

		titleLabel.text = Galnetix.I18N.Get("OPTION:TITLE");
		bgmLabel.text = Galnetix.I18N.Get("OPTION:BGM");
		soundEffectLabel.text = Galnetix.I18N.Get("OPTION:SOUNDEFFECT");
		vibrateLabel.text = Galnetix.I18N.Get("OPTION:VIBRATE");
		exitLabel.text = Galnetix.I18N.Get("STORYRESULT:EXIT");
		continueLabel.text = Galnetix.I18N.Get("OPTION:BUTTON_CONTINUE");


		// Puts the popup's pivot on its anchor point with no offset.
		m_RectTransform.anchoredPosition = Vector2.zero;

		// Any volume above 0 counts as on. Both toggles of each pair are set explicitly so the
		// pair agrees with the stored value.
		float bgm = ModelManager.Instance.BGMVolume;
		if(bgm > 0)
		{
			ingame_bgmOnToggle.isOn = true;
			ingame_bgmOffToggle.isOn = false;
		}
		else
		{
			ingame_bgmOnToggle.isOn = false;
			ingame_bgmOffToggle.isOn = true;
		}

		float se = ModelManager.Instance.SEVolume;
		if(se > 0)
		{
			ingame_soundEffectOnToggle.isOn = true;
			ingame_soundEffectOffToggle.isOn = false;
		}
		else
		{
			ingame_soundEffectOnToggle.isOn = false;
			ingame_soundEffectOffToggle.isOn = true;
		}

		// Vibration uses the stored flag directly instead of a volume threshold.
		bool vi = ModelManager.Instance.IsRequireVibration;
		if(vi)
		{
			ingame_vibrateOnToggle.isOn = true;
			ingame_vibrateOffToggle.isOn = false;
		}
		else
		{
			ingame_vibrateOnToggle.isOn = false;
			ingame_vibrateOffToggle.isOn = true;
		}
	}

	public override void Open(Transform parent)
	{
		base.Init(parent);
		// Each subscription drops events until isReady is set, then maps the changed toggle to on
		// or off; a toggle that matches neither is ignored.
		ingame_bgmToggleGroup.ObserveToggleChanged()
			.Subscribe(toggle =>
				{
					if(isReady == false)
						return;
					// The music switch plays ef_002 on every accepted change, while the effect
					// switch plays it only when effects are turned on, inside OnChangeSoundEffect.
					SoundManager.Instance.PlaySound("ef_002");
					if(toggle == ingame_bgmOnToggle)
						OnChangeBGM(true);
					else if(toggle == ingame_bgmOffToggle)
						OnChangeBGM(false);
				})
			.DisposeLayoutWith(this);

		ingame_soundEffectToggleGroup.ObserveToggleChanged()
			.Subscribe(toggle =>
				{
					if(isReady == false)
						return;
					if(toggle == ingame_soundEffectOnToggle)
						OnChangeSoundEffect(true);
					else if(toggle == ingame_soundEffectOffToggle)
						OnChangeSoundEffect(false);
				})
			.DisposeLayoutWith(this);

		ingame_vibrateToggleGroup.ObserveToggleChanged()
			.Subscribe(toggle =>
				{
					if(isReady == false)
						return;
					if(toggle == ingame_vibrateOnToggle)
						OnChangeVibrate(true);
					else if(toggle == ingame_vibrateOffToggle)
						OnChangeVibrate(false);
				})
			.DisposeLayoutWith(this);

		// Open runs at each opening of the one popup: the buttons' listeners are added once.
		ingame_exitButton.onClick.RemoveListener(OnClickExit);
		ingame_exitButton.onClick.AddListener(OnClickExit);
		ingame_continueButton.onClick.RemoveListener(OnClickContinue);
		ingame_continueButton.onClick.AddListener(OnClickContinue);

		// With no MGameManager instance, nothing is paused, just as the button handlers then skip
		// resuming.
		if(MGameManager.Instance != null)
		{
			MGameManager.Instance.GamePause();
		}

		// Set last, so any toggle event raised while subscribing or pausing is ignored.
		isReady = true;
	}

	public override void On_Close()
	{
		base.On_Close();
		// From here until the next Open, toggle events are dropped.
		isReady = false;
	}

	/// <summary>
	/// Exit closes the popup and resumes the game as Continue does, then also calls
	/// PauseDialogGiveUp; without an MGameManager it only closes.
	/// </summary>
	public void OnClickExit()
	{
		SoundManager.Instance.PlaySound("ef_002");
		On_Close();
		if(MGameManager.Instance != null)
		{
			MGameManager.Instance.GameResume();
			MGameManager.Instance.PauseDialogGiveUp();
		}
	}

	public void OnClickContinue()
	{
		SoundManager.Instance.PlaySound("ef_002");
		On_Close();
		if(MGameManager.Instance != null)
		{
			MGameManager.Instance.GameResume();
		}
	}

	/// <summary>
	/// This switch stores only full volume 1 or silence 0, so an earlier partial volume becomes 1
	/// when the switch is turned back on.
	/// </summary>
	private void OnChangeBGM(bool isEnable)
	{
		if(isEnable)
		{
			ModelManager.Instance.BGMVolume = 1f;
			SoundManager.Instance.SetBGMVolume(1f);
		}
		else
		{
			ModelManager.Instance.BGMVolume = 0f;
			SoundManager.Instance.SetBGMVolume(0f);
		}
	}

	private void OnChangeSoundEffect(bool isEnable)
	{
		if(isEnable)
		{
			ModelManager.Instance.SEVolume = 1f;
			SoundManager.Instance.SetSoundVolume(1f);
			// Played after the volume is raised to 1, so the sound can be heard; turning effects
			// off plays nothing.
			SoundManager.Instance.PlaySound("ef_002");
		}
		else
		{
			ModelManager.Instance.SEVolume = 0f;
			SoundManager.Instance.SetSoundVolume(0f);
		}
	}

	private void OnChangeVibrate(bool isEnable)
	{
		// The setting is saved before any feedback, whichever branch runs.
		ModelManager.Instance.IsRequireVibration = isEnable;
		if(isEnable)
		{
			Vibration.Vibrate(20);
		}
		else
		{
			// 원리엔 햅틱을 사용하지만, 평소에 확인을 위해 대체 처리함.
			SoundManager.Instance.PlaySound("ef_002");
		}
	}

}
