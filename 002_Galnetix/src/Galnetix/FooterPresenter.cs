/*
 * Runs the lobby footer bar: its buttons open the missions window, the shop and the character
 * inventory tabs, and the bar slides in and out horizontally. On deploy, click handlers are
 * registered through the parent LobbyScene. On open, the open and close buttons drive IsVisible,
 * which swaps which of the two is shown and tweens slideRoot. The footer also re-places itself
 * among its siblings when it opens and whenever a sibling layout is deployed.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using MVP;
using UnityEngine.UI;
using TMPro;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Galnetix
{
	public class FooterPresenter : UIPresenter<LobbyScene>, ILayoutSiblingDeployHandler
	{
		[TransformPath("HorizontalGroup")] public RectTransform slideRoot;

		[PlayAudioOnClick("ef_001")] [TransformPath("HorizontalGroup/SlideGroup/Open")] public Button openButton;
		[TransformPath("HorizontalGroup/SlideGroup/Close")] [PlayAudioOnClick("ef_002")] public Button closeButton;
		[I18NFixture("CHARACTER")]
		[TransformPath("HorizontalGroup/Character/Layout/Label")] public TextMeshProUGUI characterButtonLabel;
		[I18NFixture("MY_BAG")]
		[TransformPath("HorizontalGroup/Bag/Layout/Label")]
		public TextMeshProUGUI inventoryButtonLabel;
		[I18NFixture("MYSTERIOUS_HAMMER")]
		[TransformPath("HorizontalGroup/Hammer/Layout/Label")] public TextMeshProUGUI mysteriousHammerButtonLabel;
		[I18NFixture("MAGIC_LABORATORY")]
		[TransformPath("HorizontalGroup/MagicLaboratory/Layout/Label")] public TextMeshProUGUI manufactureButtonLabel;
		[TransformPath("HorizontalGroup/Pet/Layout/Label")] [I18NFixture("PET")] public TextMeshProUGUI petButtonLabel;
		[TransformPath("HorizontalGroup/Mission/Layout/Label")] [I18NFixture("MISSION")] public TextMeshProUGUI missionButtonLabel;
		[I18NFixture("SHOP")]
		[TransformPath("HorizontalGroup/Shop/Layout/Label")] public TextMeshProUGUI shopButtonLabel;
		[TransformPath("HorizontalGroup/Character")] public Button characterButton;
		[TransformPath("HorizontalGroup/Bag")] public Button inventoryButton;
		[PlayAudioOnClick("ef_001")] [TransformPath("HorizontalGroup/Hammer")] public Button mysteriousHammerButton;
		[PlayAudioOnClick("ef_001")] [TransformPath("HorizontalGroup/MagicLaboratory")] public Button manufactureButton;
		[PlayAudioOnClick("ef_001")] [TransformPath("HorizontalGroup/Pet")] public Button petButton;
		[PlayAudioOnClick("ef_001")] [TransformPath("HorizontalGroup/Mission")] public Button missionButton;
		[PlayAudioOnClick("ef_001")] [TransformPath("HorizontalGroup/Shop")] public Button shopButton;

		/// <summary>
		/// Starts true; setting it false slides the bar off to the left.
		/// </summary>
		public BoolReactiveProperty IsVisible = new BoolReactiveProperty(true);

		#region implemented abstract members of UIPresenter

		public override string PauserHandle {
			get {
				return "COMMON";
			}
		}

		public override IEnumerator OnLayoutBeforeDeploy ()
		{
			// Missions opens on the MODAL_WINDOW layer.
			Parent.AddSwitchButton<MissionsPresenter>(missionButton, this, UIManager.UILayer.MODAL_WINDOW);
			Parent.AddShopSwitchButton(shopButton,this,ShopPresenter.ShopViewType.MAIN);
			// The bag and character buttons share one coroutine and differ only in the tab they
			// request.
			this.AddOnClickCoroutine(inventoryButton,() => OpenCharacterInventory (CharacterInvenTabPresenter.ContentType.INVENTORY));
			this.AddOnClickCoroutine(characterButton,() => OpenCharacterInventory (CharacterInvenTabPresenter.ContentType.CHARACTER));
			yield return MainThreadDispatcher.StartCoroutine (base.OnLayoutBeforeDeploy ());
		}


		/// <summary>
		/// Plays ef_001 itself because the bag and character buttons carry no PlayAudioOnClick
		/// attribute; CharacterStandPresenter also calls this for its tap.
		/// </summary>
		public IEnumerator OpenCharacterInventory(CharacterInvenTabPresenter.ContentType type) {
			SoundManager.Instance.PlaySound("ef_001");
			// 遷移用のスクリプトを表示
			yield return MainThreadDispatcher.StartCoroutine (Parent.SwitchLayoutExceptAwait (UIManager.UILayer.MODAL_WINDOW, null, null, (CharacterInvenTabPresenter newLayout) => {
				newLayout.Open(type);
			}));
		}

		public override IEnumerator OnLayoutBeforeOpen (bool asInstant)
		{
			// Slide on/off control
			this.openButton.OnClickAsObservable().Subscribe((UniRx.Unit _) => {
				this.IsVisible.Value = true;
			}).DisposeLayoutWith(this);
			this.closeButton.OnClickAsObservable().Subscribe((UniRx.Unit _) => {
				this.IsVisible.Value = false;
			}).DisposeLayoutWith(this);
			// DistinctUntilChanged keeps repeated clicks that set the same value from restarting
			// the tween.
			this.IsVisible.DistinctUntilChanged().Subscribe((bool isVisible) => {
				this.openButton.gameObject.SetActive(!isVisible);
				this.closeButton.gameObject.SetActive(isVisible);
				if(isVisible) {
					// Visible moves x to 0 over 0.25 s; hidden moves x to minus its own width, so
					// a 600-wide group ends at x = -600. The y position is kept.
					Go.to(this.slideRoot,0.25f,new GoTweenConfig().vector2Prop("anchoredPosition", new Vector2(0, this.slideRoot.anchoredPosition.y),false).setEaseType(GoEaseType.QuintIn));
				}else {
					Go.to(this.slideRoot,0.25f,new GoTweenConfig().vector2Prop("anchoredPosition", new Vector2(-this.slideRoot.sizeDelta.x, this.slideRoot.anchoredPosition.y),false).setEaseType(GoEaseType.QuintIn));
				}
			}).DisposeLayoutWith(this);
			var oldLayer = UIManager.Instance.GetLayer (this);
			// The sibling position is fixed before the base open runs.
			_deployLayoutOnExpected ();
			yield return MainThreadDispatcher.StartCoroutine (base.OnLayoutBeforeOpen (asInstant));
		}

		#endregion

		/// <summary>
		/// Called when a sibling layout deploys, so a newly added layout cannot leave the footer
		/// out of its expected order.
		/// </summary>
		public void OnSiblingDeploy(UnityEngine.MonoBehaviour presenter) {
			_deployLayoutOnExpected ();
		}
		private void _deployLayoutOnExpected () {
			var manager = UIManager.Instance;
			// The manager derives the index from PresenterConfigs.BASIC_PRIORITIZED_LAYOUT_TYPES,
			// passed as the types this footer must be ordered against.
			int newIndex =  manager.GetSiblingIndexFromRoles (this, lowerTypes: PresenterConfigs.BASIC_PRIORITIZED_LAYOUT_TYPES);
			this.transform.SetSiblingIndex (newIndex);
		}
	}
}
