/*
 * Shows one row of the platform friend list, reading the name, icon and last-activity time from
 * the friends-info collection at this row's Index. When the layout opens, a stream of the view
 * mode combined with the index rebuilds the row's subscriptions whenever that combination changes.
 * Each rebuild disposes the previous CompositeDisposable before binding a new one to the layout,
 * and a 0.2-second timer keeps the elapsed-time text current.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using System;
using System.Collections;

using MVP;
using UniRx;
using UniRx.Toolkit;
using UniRx.Triggers;

namespace Galnetix {
	public class FriendQQEntityPresenter : UIPresenterPoolingGridEntityBase {
#region enum members.

		public enum EntityViewMode {
			UNDEFINED,
			HEART_SENDABLE_FORM,
		}
#endregion

#region AttachingUI / BindingWidget

		[TransformPath("UserImageBack/UserImage")] public Image userIconImage; // アイコン画像
		[TransformPath("NameText")] public Text userNameText; // ユーザ名
		[TransformPath("ElapsedTimeFromActiveText")] public Text elapsedTimeFromActiveText; // アクティブ時刻からの経過時間
		[PlayAudioOnClick("ef_001"), TransformPath("HeartButton")] public Button heartButton; // ハート送信ボタン

#endregion

#region member variables.

		public ReactiveProperty<EntityViewMode> mode = new ReactiveProperty<EntityViewMode>();

		CompositeDisposable _modelDisposables;

#endregion

#region UIPresenter implementation.

		/// <summary>
		/// The heart button starts disabled. Mode and index are folded into one int by XOR of their
		/// hash codes, and DistinctUntilChanged drops repeats, so a rebuild runs only when that
		/// value differs from the last one.
		/// </summary>
		public override IEnumerator OnLayoutBeforeOpen(bool asInstant) {
			// [ 初期化処理 ]
			heartButton.interactable = false;

			// [ HeartButton の状態更新ストリームのラインを構築する ]
			mode
				.CombineLatest(_index, (l, r) => l.GetHashCode() ^ r.GetHashCode())
				.DistinctUntilChanged()
				.Subscribe(_ => {
					_onTargetChanged();
				})
				.DisposeLayoutWith(this)
				;

			yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
		}

#endregion

#region Private methods.

		void _onTargetChanged() {
			_unsubscribeModels();
			_subscribeModels();
		}

		/// <summary>
		/// The composite is tied to the layout before the null check, so when there is no friends
		/// collection an empty composite remains for the next unsubscribe to dispose.
		/// </summary>
		void _subscribeModels() {
			(this._modelDisposables = new CompositeDisposable()).DisposeLayoutWith(this);

			// [ ユーザ情報ストリームを構築する ]
			ReactiveCollection<Msdk.PersonInfo> collection = null;
			collection = MonoSingleton<MsdkManager>.Instance.CurrentMyFriendsInfo;
			if(collection == null)
				return;

			// Starts with the current element, or with null when Index is past the end (for
			// example Index 5 with Count 5); nulls are filtered below, so such a row keeps its
			// previous name and icon.
			var userInfoOb
				= collection.ObserveTouch(Index)
					.StartWith(Index >= collection.Count ? null : collection[Index])
					;

			this._modelDisposables.Add
				(userInfoOb
					.Where(info => info != null)
					.Subscribe(info => {
						userNameText.text = info.nickName;
					})
				);
			// SelectMany starts one image fetch per info, so overlapping fetches may finish out of
			// order, and the last one to arrive sets the sprite.
			this._modelDisposables.Add
				(userInfoOb
					.Where(info => info != null)
					.SelectMany(info => MonoSingleton<WWWImageManager>.Instance.GetAsync(info.pictureMiddle))
					.Subscribe(sprite => {
						userIconImage.sprite = sprite;
					})
				);
			this._modelDisposables.Add
				(Observable.Interval(TimeSpan.FromSeconds(0.2f))
					.Where(_ => collection.Count > this.Index)
					.Subscribe(_ => {
						var info = collection[Index];
						if(info.timestamp == 0) {
							this.elapsedTimeFromActiveText.text = I18N.Get("FRIEND:UNAVAILABLE_TIMESTAMP");
						} else {
							// The timestamp is in seconds since 1970-01-01 UTC and is added to that
							// epoch. For example, 5 becomes 1970-01-01 00:00:05 UTC.
							var elapsedTimeSpan = ServerTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(info.timestamp);
							this.elapsedTimeFromActiveText.text = this._formatTheTime(elapsedTimeSpan);
						}
					})
				);
		}

		void _unsubscribeModels() {
			if(_modelDisposables != null) {
				_modelDisposables.CancelDisposeLayoutWith(this);
				_modelDisposables.Dispose();
				_modelDisposables = null;
			}
		}

		/// <summary>
		/// Once a larger unit is shown, every smaller unit is shown too, even at zero: 1 hour 0
		/// minutes 5 seconds gives the hour, minute and second parts followed by the means text. A
		/// zero or negative span shows only the rightNow text.
		/// </summary>
		string _formatTheTime(TimeSpan timeSpan, string means = "ELAPSED", string rightNow = "RIGHTNOW") {
			bool flag = false;
			return 
				((flag = timeSpan.Days > 0)    ? string.Format(I18N.Get("{0}_DAY"), timeSpan.Days) + " " : string.Empty) +
				(flag || (flag = timeSpan.Hours > 0) ? string.Format(I18N.Get("{0}_HOUR"), timeSpan.Hours) + " " : string.Empty) +
				(flag || (flag = timeSpan.Minutes > 0) ? string.Format(I18N.Get("{0}_MINUTE"), timeSpan.Minutes) + " " : string.Empty) +
				(flag || (flag = timeSpan.Seconds > 0) ? string.Format(I18N.Get("{0}_SECOND"), timeSpan.Seconds) + " " : string.Empty) +
				(!flag ? I18N.Get(rightNow) : I18N.Get(means))
				;
		}
#endregion
	} // @end class
} // @end namespace
