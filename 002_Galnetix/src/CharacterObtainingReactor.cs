/*
 * After the first login, this watches the puzzle count of each character the model lists as
 * unavailable. When a count reaches the need_puzzle of that character's growth entry, it waits
 * until the static IsAbleToShow flag is true. It then sends a level-up request for the character,
 * and on acknowledgement opens a CharacterPopup with the character's slot and name. Server errors
 * are logged and shown as a notification, using the exception message as the localization key.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using MVP;
using Galnetix;
using ixtaro;

[DisallowMultipleComponent]
public class CharacterObtainingReactor : MonoBehaviour
{
    #region Statics
    /// <summary>
    /// This flag is static, so every instance of the component shares it. It starts true. Setting
    /// it to false defers the pending level-up requests until it becomes true again.
    /// </summary>
    public static BoolReactiveProperty IsAbleToShow = new BoolReactiveProperty(true);
    #endregion

    #region MonoBehaviour
    void Start()
    {
        // First with a predicate reacts only to the first true value, so _onLoggedIn runs once per
        // component even if the login state changes again. AddTo(this) ends the wait when this
        // GameObject is destroyed.
        Singleton<ModelManager>.Instance.IsLogin
                                  .First(isLoggedIn => isLoggedIn)
                                  .Subscribe(_ => _onLoggedIn())
                                  .AddTo(this);
    }

    void _onLoggedIn()
    {
        // listen to character observe and business logic
        IEnumerable<int> unavailableCharacterIds = Singleton<ModelManager>.Instance.UnavailableCharacterIds;
        CharacterPuzzleGrowthMaster growthMaster;
        foreach (int unavailableCharacterId in unavailableCharacterIds)
        {
            int characterId = unavailableCharacterId;
            int characterSlot = Singleton<ModelManager>.Instance.GetSlotIndexFromCharacterId(characterId);
            // This is the growth entry found with a final argument of 0. Its need_puzzle is the
            // count that unlocks the character.
            growthMaster = CharacterPuzzleGrowthMasterController.Get(Singleton<ModelManager>.Instance.CharactersPuzzleGrowthsMaster, characterId, 0);
            // The slot and name are read now, at login, and captured for the popup shown later.
            CharacterDescriptionMaster characterDesc = Singleton<ModelManager>.Instance.CharacterDescriptionsMaster[characterId];

            int neededPuzzleCountToObtain = growthMaster.need_puzzle;

            // Example: with need_puzzle 30, counts 12, 29 and 30 trigger once, on 30. First then
            // completes the watcher, so the request is sent at most once per character.
            Singleton<ModelManager>.Instance.ObserveCharacterPuzzleCount(characterId)
                                            .First(num => num >= neededPuzzleCountToObtain)
                                            .Subscribe(num =>
                                            {
                                                // BoolReactiveProperty emits its current value on
                                                // subscribe. If the flag is already true, this fires
                                                // immediately. Otherwise it waits for the next true,
                                                // and First takes only that one.
                                                IsAbleToShow.Where(isAbleToShow => isAbleToShow)
                                                            .First()
                                                            .Subscribe(_ =>
                                                            {
                                                                MonoSingleton<NetworkManager>.Instance
                                                                                             .LevelUpCharacter(new CSCharLevelup() { char_id = characterId },
                                                                                                            ack =>
                                                                                                            {
                                                                                                                // The popup is requested only after the server
                                                                                                                // acknowledges the level-up, so it never appears for
                                                                                                                // a failed request.
                                                                                                                MonoSingleton<UIManager>.Instance.GetAsync<CharacterPopup>(UIManager.UILayer.MODAL_WINDOW)
                                                                                                                                                .Do(presenter =>
                                                                                                                                                {
                                                                                                                                                    presenter.Init(characterSlot, characterDesc.name);
                                                                                                                                                })
                                                                                                                                                .StartAsCoroutine();
                                                                                                            },
                                                                                                            ex =>
                                                                                                            {
                                                                                                                Debug.LogError(ex);
                                                                                                                Debug.LogException(ex);

                                                                                                                // The exception message itself is passed to I18N.Get
                                                                                                                // as the lookup key for the notification text.
                                                                                                                MonoSingleton<UIManager>.Instance.ObserveNotificationAccepted(I18N.Get(ex.Message.ToString()))
                                                                                                                                                .Subscribe()
                                                                                                                                                .AddTo(this);
                                                                                                            }, true);
                                                            });

                                            })
                                            .AddTo(this);
        }
    }
    #endregion

}
