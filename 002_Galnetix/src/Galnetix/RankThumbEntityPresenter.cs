/*
 * A pooled thumbnail cell for one ranking entry. OnEntityChanged turns the list index into a rank
 * badge, releases the previous entry's click and icon subscriptions, binds a click that expands
 * the owning RankPresenter, and loads the entry's picture.
 */
using System;
using System.Collections;
using MVP;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Galnetix
{
	public class RankThumbEntityPresenter: UIPresenterPoolingGridEntityBase
	{
		[TransformPath("RankIcon")]
		public Image ladderRankIcon;
		[TransformPath("Mask/Image")]
		public Image icon;
		[TransformPath("Mask/Image")]
		public Button button;
		public override string PauserHandle
		{
			get
			{
				return "COMMON";
			}
		}
		[AssetPath("Assets/Resources/Icon/user_prpfile_no.png")]
		public Sprite defaultIconFixture;
		[AssetPath("Assets/BnbUI/Presenters/MainMenu/Raw/Rank_icon_1.png")]
		public Sprite firstRankerIcon;
		[AssetPath("Assets/BnbUI/Presenters/MainMenu/Raw/Rank_icon_2.png")]
		public Sprite secondRankerIcon;
		[AssetPath("Assets/BnbUI/Presenters/MainMenu/Raw/Rank_icon_3.png")]
		public Sprite thirdRankerIcon;

		[TransformPath("LowerRank")]
		public GameObject lowerRank;
		[TransformPath("LowerRank/LowerRankText")]
		public TMPro.TextMeshProUGUI lowerRankText;

		/// <summary>
		/// These hold the per-entry subscriptions so a reused cell can release them when it is
		/// rebound.
		/// </summary>
		private IDisposable _loadingIcon;
		private IDisposable _buttonSubscription;


		/// <summary>
		/// Expands the RankPresenter reached through the RankThumbGridController's presenter field.
		/// Under any other controller type it does nothing.
		/// </summary>
		private IEnumerator _onClickButton(string profile_id)
		{
			RankThumbGridController controller = GridController as RankThumbGridController;
			if(controller != null)
			{
				yield return MainThreadDispatcher.StartCoroutine(controller.presenter.SetExpanded(true, false));
			}

			yield break;
		}

		/// <summary>
		/// Ranks 1 to 3 get a medal sprite; any other value shows the number, so rank 5 shows "5".
		/// </summary>
		private void _setRank(int rank)
		{
			lowerRank.SetActive(false);
			switch (rank)
			{
			case 1:
				ladderRankIcon.gameObject.SetActive(true);
				ladderRankIcon.sprite = firstRankerIcon;
				break;
			case 2:
				ladderRankIcon.gameObject.SetActive(true);
				ladderRankIcon.sprite = secondRankerIcon;
				break;
			case 3:
				ladderRankIcon.gameObject.SetActive(true);
				ladderRankIcon.sprite = thirdRankerIcon;
				break;
			default:
                ladderRankIcon.gameObject.SetActive(false);
				lowerRank.SetActive(true);
				lowerRankText.text = rank.ToString();
				break;
			}
		}

		public override void OnEntityChanged(int index)
		{
			// Indices are zero-based, so index 0 is rank 1.
			int rank = index + 1;
			_setRank(rank);
			// Cells are reused, so the old click handler and pending download are released first.
			// Otherwise a late download could overwrite this entry's icon.
			if (_buttonSubscription != null)
			{
				_buttonSubscription.CancelDisposeLayoutWith(this);
				_buttonSubscription.Dispose();
				_buttonSubscription = null;
			}

			if (_loadingIcon != null)
			{
				_loadingIcon.CancelDisposeLayoutWith(this);
				_loadingIcon.Dispose();
				_loadingIcon = null;
			}

			var list = GridController.List;
			if (list is ReactiveCollection<ixtaro.SCMatchRanking.Entry>)
			{
				var record = list[index] as ixtaro.SCMatchRanking.Entry;
				_buttonSubscription = 
					this.AddOnClickCoroutine(button, () => _onClickButton(record.openid));

				if (_loadingIcon != null)
				{
					_loadingIcon.Dispose();
				}
				// Clears the previous entry's picture at once. It stays when the entry has no
				// platform_picture.
				icon.sprite = defaultIconFixture;

				if (record != null)
				{
					if (String.IsNullOrEmpty(record.platform_picture))
					{
						icon.sprite = defaultIconFixture;
					}
					else
					{
						_loadingIcon = WWWImageManager.Instance.Get(record.platform_picture, (sprite) =>
						                    {
							                    icon.sprite = sprite ?? defaultIconFixture;
						                    }, null)
						.DisposeLayoutWith(this);
					}
				}
			}
		}
	}
}
