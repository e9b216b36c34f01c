/*
 * A level-up popup is shown for levels gained since the level last stored in PlayerPrefs for this
 * login id. The check runs once, one second after the scene manager first reports it is not in
 * transition. The new level is stored only after the popup opens.
 */
using UniRx;
using System;
using UnityEngine;
using Galnetix;
using MVP;

[DisallowMultipleComponent]
public class PlayerLevelIncreasementReactor : MonoBehaviour
{
	private const string LAST_UPDATED_PLAYER_LEVEL_PREF_KEY = "last_updated_player_level";

	void Start()
	{
		// delay one second for waiting scene transition to finish
		Singleton<SceneManager>.Instance.IsInTransition.Where(isInTransition => !isInTransition).Delay(TimeSpan.FromSeconds(1.0f)).First().Subscribe(_ =>
        {
			string prefsHandle = LAST_UPDATED_PLAYER_LEVEL_PREF_KEY + "_" + MonoSingleton<NetworkManager>.Instance.loginId;
			int lastUpdatedLevel = PlayerPrefs.GetInt(prefsHandle);
			int currentPlayerLevel = Singleton<ModelManager>.Instance.UserStatusRecord.level.Value;

			// GetInt returns 0 for a missing key, so a first check at level 3 shows 0 to 3. A
			// player at level 1 never sees the popup.
			if (lastUpdatedLevel < currentPlayerLevel && currentPlayerLevel > 1)
			{
				MonoSingleton<UIManager>.Instance.GetAsync<LevelUpPopUpPresenter>(UIManager.UILayer.MODAL_WINDOW)
				                                   .Do(p => p.SetPlayerLevelIncreasement(lastUpdatedLevel, currentPlayerLevel))
				                                   .WaitForOpen()
				                                   .Subscribe(p =>
				                                                  {
					                                                PlayerPrefs.SetInt(prefsHandle, currentPlayerLevel);
				                                                  });
			}
		});
	}
}
