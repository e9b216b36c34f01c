/*
 * Runs a two-tab panel that switches between a character view and an inventory view, each shown as
 * its own presenter on the modal window layer. Opening the panel saves the lobby header layout and
 * swaps in its own, hides the footer and the lobby and rank presenters, and disables the character
 * stand's button. Closing it reverses each of those steps. Each tab's "On" object marks that tab
 * as open. It is set before or when the tab's presenter opens and cleared by that presenter's
 * close callback. Switching tabs waits on that flag.
 */
using System.Collections;
using UnityEngine;
using MVP;
using UnityEngine.UI;
using UniRx;
using TMPro;

namespace Galnetix
{
	public class CharacterInvenTabPresenter : UIPresenter
	{
		public enum ContentType
		{
			CHARACTER,
			INVENTORY
		}

		[TransformPath("Top/ButtonGroup/CharacterButton/Character/Mask/Label")]
		public TextMeshProUGUI charButtonLabel;

		[TransformPath("Top/ButtonGroup/InvenButton/Inventory/Mask/Label")]
		public TextMeshProUGUI invenButtonLabel;

		[TransformPath("Top/ButtonGroup/CharacterButton")]
		public Button charButton;

		[TransformPath("Top/ButtonGroup/InvenButton")]
		public Button invenButton;

		[TransformPath("Top/ButtonGroup/CharacterButton/Character/Mask/On")]
		public GameObject charOnObject;

		[TransformPath("Top/ButtonGroup/InvenButton/Inventory/Mask/On")]
		public GameObject invenOnObject;

		private bool isFirst = false;
		/// <summary>
		/// Header layout captured on open and reapplied on close; it is only assigned when the
		/// current scene is a LobbyScene.
		/// </summary>
		private HeaderPresenter.HeaderPartsType[] _restoreHeaderConfigureOnClose;
		/// <summary>
		/// Header whose back button the click handlers disable while a tab switch runs; it is only
		/// assigned in the LobbyScene branch of OnLayoutBeforeOpen.
		/// </summary>
		private HeaderPresenter _headerPresenter;

		/// <summary>
		/// The tab's On flag doubles as a guard. Because it is set before the coroutine yields, a
		/// second click during the switch finds it active and does nothing. The back button and the
		/// modal layer stay locked until OpenPresenter has closed the other tab and subscribed to
		/// the new one.
		/// </summary>
		private IEnumerator _onClickCharacter()
		{
			if (!charOnObject.activeSelf)
			{
				_headerPresenter.backButton.interactable = false;
				MonoSingleton<UIManager>.Instance.Lock_UILayer(UIManager.UILayer.MODAL_WINDOW);
				SoundManager.Instance.PlaySound("ef_001");

				charOnObject.SetActive(true);
				yield return MainThreadDispatcher.StartCoroutine(this.OpenPresenter(ContentType.CHARACTER));

				_headerPresenter.backButton.interactable = true;
				MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);
			}
		}

		/// <summary>
		/// Mirrors _onClickCharacter for the inventory tab, with the same guard and the same lock
		/// and unlock around OpenPresenter.
		/// </summary>
		private IEnumerator _onClickInventory()
		{
			if (!invenOnObject.activeSelf)
			{
				_headerPresenter.backButton.interactable = false;
				MonoSingleton<UIManager>.Instance.Lock_UILayer(UIManager.UILayer.MODAL_WINDOW);
				SoundManager.Instance.PlaySound("ef_001");

				invenOnObject.SetActive(true);
				yield return MainThreadDispatcher.StartCoroutine(this.OpenPresenter(ContentType.INVENTORY));

				_headerPresenter.backButton.interactable = true;
				MonoSingleton<UIManager>.Instance.UnLock_UILayer(UIManager.UILayer.MODAL_WINDOW);
			}
		}

		public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
		{
			charButtonLabel.text = I18N.Get("CHARACTER");
			invenButtonLabel.text = I18N.Get("INVENTORY:TITLE");

			var scene = Singleton<SceneManager>.Instance.CurrentScene as LobbyScene;
			if (scene != null)
			{
				// Read before UpdateLayout so the lobby's own header arrangement can be put back
				// in OnLayoutBeforeClose.
				_restoreHeaderConfigureOnClose = scene.headerPresenter.GetCurrentConfigure();
				scene.headerPresenter.UpdateLayout(new HeaderPresenter.HeaderPartsType[]
				{
					HeaderPresenter.HeaderPartsType.BACK_BUTTON,
					HeaderPresenter.HeaderPartsType.SPACING1,
					HeaderPresenter.HeaderPartsType.CLOVER,
					HeaderPresenter.HeaderPartsType.LUCCI,
					HeaderPresenter.HeaderPartsType.CASH
				});
				scene.headerPresenter.SetSpace1Width(350);
				// The back button closes this panel, and AddTo ties that listener's lifetime to
				// this presenter.
				scene.headerPresenter.AddBackButtonEventListener(scene, this.Close).AddTo(this);
				scene.footerPresenter.gameObject.SetActive(false);
				_headerPresenter = scene.headerPresenter;
			}

			LobbyPresenter lobbyPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND);
			if (lobbyPresenter != null)
			{
				lobbyPresenter.gameObject.SetActive(false);
			}

			RankPresenter rankPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<RankPresenter>(UIManager.UILayer.MODAL_WINDOW);
			if (rankPresenter != null)
			{
				rankPresenter.gameObject.SetActive(false);
			}

			// The stand presenter is searched on the ground layer first, then on the modal layer.
			var currentStandPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND) ??
				MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.MODAL_WINDOW);
			currentStandPresenter.characterButton.interactable = false;

			this.AddOnClickCoroutine(charButton, _onClickCharacter);
			this.AddOnClickCoroutine(invenButton, _onClickInventory);

			// The base open runs only after the header, the hidden presenters and the click
			// handlers are all set up.
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
		}

		public override IEnumerator OnLayoutBeforeClose(bool asInstant, bool asDestroyImmediate)
		{
			// Both tab presenters are closed before the base close. Their WaitForClose callbacks
			// then clear the On flags.
			this.ClosePresenter(ContentType.INVENTORY);
			this.ClosePresenter(ContentType.CHARACTER);
			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeClose(asInstant, asDestroyImmediate));

			// The lobby state is restored only after the base close has finished.
			var scene = Singleton<SceneManager>.Instance.CurrentScene as LobbyScene;
			if (scene != null)
			{
				scene.headerPresenter.UpdateLayout(_restoreHeaderConfigureOnClose);
				scene.footerPresenter.gameObject.SetActive(true);
			}

			LobbyPresenter lobbyPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<LobbyPresenter>(UIManager.UILayer.GROUND);
			if (lobbyPresenter != null)
			{
				lobbyPresenter.gameObject.SetActive(true);
			}

			RankPresenter rankPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<RankPresenter>(UIManager.UILayer.MODAL_WINDOW);
			if (rankPresenter != null)
			{
				rankPresenter.gameObject.SetActive(true);
			}

			var currentStandPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND) ??
				MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.MODAL_WINDOW);
			if (currentStandPresenter != null)
			{
				// 캐릭터 인벤을 보고있는 도중 active가 바뀌는 경우 (이벤트 등) 가 있을 수 있으므로 변화를 적용시킴
				if (currentStandPresenter.showCharacterId.Value > 0 &&
					Singleton<ModelManager>.Instance.ActiveCharacterId.Value != currentStandPresenter.showCharacterId.Value)
				{
					currentStandPresenter.showCharacterId.Value = Singleton<ModelManager>.Instance.ActiveCharacterId.Value;
				}
				currentStandPresenter.AsShowCharacter = false;
				currentStandPresenter.characterButton.interactable = true;
			}
		}

		/// <summary>
		/// Closes the floating presenter of the given tab on the modal layer. If none is found, it
		/// does nothing.
		/// </summary>
		public void ClosePresenter(ContentType _type)
		{
			switch (_type)
			{
				case ContentType.CHARACTER:
					var characterPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterPresenter>(UIManager.UILayer.MODAL_WINDOW);
					if (characterPresenter != null)
					{
						characterPresenter.Close();
					}
					break;
				case ContentType.INVENTORY:
					var invenPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<InvenPresenter>(UIManager.UILayer.MODAL_WINDOW);
					if (invenPresenter != null)
					{
						invenPresenter.Close();
					}
					break;
			}
		}

		/// <summary>
		/// Closes the other tab, then subscribes to the requested presenter. The coroutine finishes
		/// once that subscription exists and does not wait for the presenter to close.
		/// </summary>
		private IEnumerator OpenPresenter(ContentType _type)
		{
			if (_type == ContentType.CHARACTER)
			{
				// 다른 Tab 닫기
				this.ClosePresenter(ContentType.INVENTORY);

				// The other tab's On flag is cleared by its presenter's close callback, so polling
				// it holds the new tab back until the old one has actually closed.
				while (invenOnObject.activeSelf)
				{
					yield return new WaitForFixedUpdate();
				}

				// Do marks this tab on when the presenter is delivered. The Subscribe after
				// WaitForClose clears the mark when that presenter closes.
				MonoSingleton<UIManager>.Instance.GetAsync<CharacterPresenter>(UIManager.UILayer.MODAL_WINDOW).Do(_ =>
				{
					charOnObject.SetActive(true);
				}).WaitForClose().Subscribe(_ =>
				{
					// This callback can fire after the panel itself is gone, hence the Unity null
					// check before touching the object.
					if (charOnObject != null)
						charOnObject.SetActive(false);
				});
			}
			else
			{
				// 다른 Tab 닫기
				this.ClosePresenter(ContentType.CHARACTER);

				while (charOnObject.activeSelf)
				{
					yield return new WaitForFixedUpdate();
				}

				MonoSingleton<UIManager>.Instance.GetAsync<InvenPresenter>(UIManager.UILayer.MODAL_WINDOW).Do(_ =>
				{
					invenOnObject.SetActive(true);
				}).WaitForClose().Subscribe(_ =>
				{
					if (invenOnObject != null)
						invenOnObject.SetActive(false);
				});
			}
		}

		/// <summary>
		/// Opens a tab from outside the panel. It is fire-and-forget, and unlike the click handlers
		/// it neither locks the UI nor checks the On flag.
		/// </summary>
		public void Open(ContentType _type)
		{
			MainThreadDispatcher.StartCoroutine(this.OpenAnimation(_type));
		}

		private IEnumerator OpenAnimation(ContentType _type)
		{
			yield return MainThreadDispatcher.StartCoroutine(OpenPresenter(_type));

			var currentStandPresenter = MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.GROUND) ??
				MonoSingleton<UIManager>.Instance.GetFloatingPresenter<CharacterStandPresenter>(UIManager.UILayer.MODAL_WINDOW);
			// Set only after OpenPresenter has returned.
			currentStandPresenter.AsShowCharacter = true;
		}
	}
}
