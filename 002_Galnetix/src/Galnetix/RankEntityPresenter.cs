/*
 * One row of a ranking grid. The grid calls OnEntityChanged with a row index whenever the row is
 * bound. The method sets the rank badge and stripe colour, drops the previous binding's click
 * handler and avatar download, picks the platform icon from the login platform, and for match
 * ranking entries fills the nickname, score and avatar. Clicking the avatar opens either the
 * player's own profile or a neighbour profile window.
 */
using MVP;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Galnetix
{
	public class RankEntityPresenter : UIPresenterPoolingGridEntityBase {
		[TransformPath(".")]
		public Image background;
		[TransformPath("Frame")]
		public Image frame;
		[TransformPath("Mask/Image")]
		public Image icon;
		[TransformPath("Mask/Image")]
		public Button button;
		[TransformPath("GameNickname")]
		public Text gameNickname;
		[TransformPath("PlatformNickname")]
		public Text platformNickname;
		[TransformPath("PlatformIcon")]
		public Image platformIcon;
		[TransformPath("LeaguePointText")]
		public TMPro.TextMeshProUGUI leaguePointText;
		[AssetPath("Assets/BnbUI/Presenters/MainMenu/Raw/qq.png")]
		public Sprite qqIconFixture;
		[AssetPath("Assets/BnbUI/Common/Raw/UICommon/wechat.png")]
		public Sprite wxIconFixture;

		private IDisposable _loadingIcon;
		private IDisposable _buttonSubscription;
		[AssetPath("Assets/Resources/Icon/user_prpfile_no.png")]
		public Sprite defaultIconFixture;

		[TransformPath("Ranking/RankingNumber1")]
		public Image firstRankImage;
		[TransformPath("Ranking/RankingNumber2")]
		public Image secondRankImage;
		[TransformPath("Ranking/RankingNumber3")]
		public Image thirdRankImage;
		[TransformPath("Ranking/RankingNumber0")]
		public TMPro.TextMeshProUGUI numberedRankText;
		private Color _oddColor = new Color (1f, 1f, 1f, 0.8f);
		private Color _evenColor = Color.white;

		public override string PauserHandle {
			get {
				return "COMMON";
			}
		}

		/// <summary>
		/// Opens UserProfilePresenter when the row's id equals the logged-in id, and otherwise
		/// opens NeighbourProfilePresenter for that id. Both open on the modal layer without an
		/// intro.
		/// </summary>
		private IEnumerator _onClickButton(string profile_id) {
			if (profile_id == MonoSingleton<NetworkManager>.Instance.loginId) {
				yield return UIPresenter.UI.GetAsync<UserProfilePresenter>(UIManager.UILayer.MODAL_WINDOW, runIntro: false).StartAsCoroutine();
			} else {
				yield return UIPresenter.UI.GetAsync<NeighbourProfilePresenter>(UIManager.UILayer.MODAL_WINDOW, 
					args: new NeighbourProfilePresenterArgs(profile_id),
					runIntro: false).StartAsCoroutine();
			}
		}

		/// <summary>
		/// Only the badge object matching the rank is active. Ranks 1 to 3 use images, and rank 4
		/// or above shows the number as text, so rank 5 shows "5". A rank below 1 shows nothing.
		/// </summary>
		private void _setRank(int rank) {
			firstRankImage.enabled = false;
			firstRankImage.gameObject.SetActive (rank == 1);
			firstRankImage.enabled = true;

			secondRankImage.enabled = false;
			secondRankImage.gameObject.SetActive (rank == 2);
			secondRankImage.enabled = true;

			thirdRankImage.enabled = false;
			thirdRankImage.gameObject.SetActive (rank == 3);
			thirdRankImage.enabled = true;

			numberedRankText.gameObject.SetActive (rank >= 4);
			if (rank >= 4) {
				numberedRankText.text = rank.ToString ();
			}
		}

		public override void OnEntityChanged (int index)
		{
			int rank = index + 1;
			_setRank (rank);
			// Even indexes, which are odd ranks, get the translucent colour. Index 0 (rank 1) is
			// 0.8 alpha, and index 1 (rank 2) is opaque white.
			if (index % 2 == 0) {
				background.color = _oddColor;

			} else {
				background.color = _evenColor;
			}
			// The row is rebound with new data, so the old click handler and the unfinished icon
			// download are cancelled. Otherwise a click could open the previous player, or a late
			// image could overwrite this row's icon.
			if (_buttonSubscription != null) {
				_buttonSubscription.CancelDisposeLayoutWith (this);
				_buttonSubscription.Dispose ();
				_buttonSubscription = null;
			}
			if (_loadingIcon != null) {
				_loadingIcon.CancelDisposeLayoutWith (this);
				_loadingIcon.Dispose ();
				_loadingIcon = null;
			}
			// The platform icon and nickname stay hidden for the entire ladder list. Other lists
			// show a QQ or WeChat icon depending on how the local player logged in.
			if (this.GridController.List == MonoPresenter.Models.EntireLadderRankingListRecord) {
				platformIcon.gameObject.SetActive(false);
				platformNickname.gameObject.SetActive(false);
			} else if (MonoSingleton<MsdkManager>.Instance.IsLoginWithQQ ||
				MonoSingleton<MsdkManager>.Instance.IsLoginWithQQHall) {
				platformIcon.gameObject.SetActive(true);
				platformNickname.gameObject.SetActive(true);
				platformIcon.sprite = qqIconFixture;
			} else if (MonoSingleton<MsdkManager>.Instance.IsLoginWithWX) {
				platformIcon.gameObject.SetActive(true);
				platformNickname.gameObject.SetActive(true);
				platformIcon.sprite = wxIconFixture;
			} else {
				platformIcon.gameObject.SetActive(false);
				platformNickname.gameObject.SetActive(false);
			}

			// Row data is filled only when the bound list holds match ranking entries.
			if (this.GridController.List is ReactiveCollection<ixtaro.SCMatchRanking.Entry>) {
				var record = this.GridController.List [index] as ixtaro.SCMatchRanking.Entry;
				_buttonSubscription = this.AddOnClickCoroutine (button, () => _onClickButton (record.openid));
				if (_loadingIcon != null) {
					_loadingIcon.Dispose ();
				}
				// The default icon shows until the download, if any, delivers a sprite.
				icon.sprite = defaultIconFixture;
				gameNickname.text = record.nickname;
				// The score is floored and formatted with group separators, so 12345.7 becomes
				// "12,345" in a culture that uses commas.
				leaguePointText.text = Mathf.FloorToInt((float)record.score).ToString("N0");
				platformNickname.text = record.platform_nickname;
				if (record != null) {
					if (string.IsNullOrEmpty (record.platform_picture)) {
						icon.sprite = defaultIconFixture;
					} else {
						// A null sprite from a failed download falls back to the default icon. The
						// download subscription is kept in _loadingIcon so the next rebind can
						// cancel it.
						_loadingIcon = MonoSingleton<WWWImageManager>.Instance.Get (record.platform_picture, sprite => {
							icon.sprite = sprite ?? defaultIconFixture;
						}, null).DisposeLayoutWith (this);
					}
				}
			}
		}
	}
}
