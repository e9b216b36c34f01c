/*
 * Shows a character standing on the lobby ground with its speech bubble, and opens the character
 * inventory when the character is tapped. When the layout opens it waits for login. It then merges
 * changes of the model's active character id with the local showCharacterId override and rebuilds
 * the character display from the chosen id. Each rebuild disposes the previous character and
 * bubble subscriptions before creating new ones, and every subscription is bound to the layout's
 * lifetime through DisposeLayoutWith.
 */
using System.Collections;
using System;
using MVP;
using UnityEngine.UI;
using UnityEngine;
using UniRx;

namespace Galnetix
{
	public class CharacterStandPresenter : UIPresenter
	{
		[TransformPath(".")] public UnityEngine.Animator groundAnimator;
		[TransformPath("EarthCore_Root/Main_bg/ChaPos")] public Transform characterPosition;
		[TransformPath("EarthCore_Root/Pos_bubble")] public Transform bubblePosition;
		[TransformPath("GrayBack")] public Image grayBack;
		[TransformPath("EarthCore_Root/Main_bg/CharacterButton")] public Button characterButton;
		CompositeDisposable _characterDisposable;
		public IntReactiveProperty showCharacterId = new IntReactiveProperty(0);

		IDisposable _loginDisposable;
		/// <summary>
		/// Reads and writes the "ShowCharacter" bool parameter on the animator at this presenter's
		/// own transform.
		/// </summary>
		public bool AsShowCharacter {
			get{ return groundAnimator.GetBool ("ShowCharacter"); }
			set{ groundAnimator.SetBool ("ShowCharacter", value); }
		}
		public override string PauserHandle {
			get {
				return "COMMON";
			}
		}
		public override IEnumerator OnLayoutBeforeOpen (bool asInstant)
		{
			ModelManager.Instance.IsLogin.Where((bool isLoggedIn) => {
				return isLoggedIn;
			}).Subscribe ((bool _) => {
				_onLoggedIn ();
			}).DisposeLayoutWith (this);
			// The gray backdrop is shown only while this presenter sits on the GROUND layer.
			if( UI.GetLayer(this) == UIManager.UILayer.GROUND ) {
				this.grayBack.gameObject.SetActive(true);
			}else {
				this.grayBack.gameObject.SetActive(false);
			}
			// タッチ部
			this.AddOnClickCoroutine(characterButton, _onClickCharacter);
			yield return MainThreadDispatcher.StartCoroutine (base.OnLayoutBeforeOpen (asInstant));
		}
		public IEnumerator _onClickCharacter() {
			LobbyScene scene = SceneManager.Instance.CurrentScene as LobbyScene;
			if( scene != null ) {
				// Disabling the button blocks further taps while the inventory opens; outside a
				// LobbyScene the tap does nothing.
				characterButton.interactable = false;
				yield return MainThreadDispatcher.StartCoroutine( scene.footerPresenter.OpenCharacterInventory (CharacterInvenTabPresenter.ContentType.CHARACTER) );
			}
		}

		void _onLoggedIn() 
		{
			// Tears down the pipeline from an earlier login so repeated login events do not stack
			// duplicate subscriptions.
			if (_loginDisposable != null) {
				_loginDisposable.CancelDisposeLayoutWith (this);
				_loginDisposable.Dispose ();
				_loginDisposable = null;
			}
			// ThrottleFrame(1) folds changes from both sources in one frame into a single rebuild,
			// and DelayFrame(1) pushes it one frame later. With showCharacterId 0 and active id 5,
			// 5 is shown; with showCharacterId 3, 3 is shown; a result of 0 or less shows nothing.
			_loginDisposable = Observable.Merge (ModelManager.Instance.ActiveCharacterId.AsUnitObservable (), this.showCharacterId.AsUnitObservable ())
                .ThrottleFrame(1)
                .Select((UniRx.Unit _) => {
					return showCharacterId.Value <= 0 ? ModelManager.Instance.ActiveCharacterId.Value : showCharacterId.Value; // showCharacterIdが足りないなら、さっき設定したキャラを表示
				})
                .DelayFrame(1)
                .Where ((int character_id) => {
					return character_id > 0;
				}).Subscribe ((int character_id) => {
					_onCharacterChanged(character_id);
				});
			_loginDisposable.DisposeLayoutWith (this);
		}
		public void Refresh(bool isRequireAnimation = true) {
			// Falls back to the last shown id when there is no positive override.
			_onCharacterChanged(this.showCharacterId.Value > 0 ? this.showCharacterId.Value : _shownCharacterId,isRequireAnimation);
		}
		void _onCharacterChanged(int characterId,bool isRequireAnimation = true) {
			// The id is stored before the record lookup, so it changes even when no record is
			// found.
			_shownCharacterId = characterId;
			// Disposing the old composite ends the old spawn and bubble subscriptions and also
			// returns the current bubble to the manager through the teardown added below.
			if (_characterDisposable != null) {
				_characterDisposable.CancelDisposeLayoutWith (this);
				_characterDisposable.Dispose ();
				_characterDisposable = null;
			}
			(_characterDisposable = new CompositeDisposable ()).DisposeLayoutWith (this);
			var characterRecord = ixtaro.ReactivePbCharacterController.GetByCharacterId (ModelManager.Instance.CharacterStatusRecords, characterId);
			// With no record, the old display is already torn down and the new composite stays
			// empty.
			if (characterRecord == null) {
				return;
			}
			// キャラ表示部の生成
			_characterDisposable.Add (CharacterUIStandProcedure.SpawnCharacterOnSpecifiedTransform (characterId, characterPosition,isRequireAnimation, ixtaro.ReactivePbCharacterController.GetHatItemId (characterRecord), ixtaro.ReactivePbCharacterController.GetWingItemId (characterRecord)).Subscribe ());
			// 吹き出し表示部
			_characterDisposable.Add (  ixtaro.ReactivePbCharacterController.ObserveBubbleItemId(ixtaro.ReactivePbCharacterController.GetByCharacterId(ModelManager.Instance.CharacterStatusRecords,characterId)).SelectMany ((int bubbleId) => {
					return CharacterManager.Instance.GetBubbleAsync(bubbleId);
				} ).Subscribe ((MBubble bubble) => {
					if (bubbleInstance != null) {
						CharacterManager.Instance.PushBubble (bubbleInstance);
						bubbleInstance = null;
					}
					if (bubble != null) {
						bubbleInstance = bubble;
						bubble.transform.SetParent (bubblePosition, false);
					}
				}));
			// 終了時に
			_characterDisposable.Add(Disposable.Create(() => {
				if (bubbleInstance != null) {
					CharacterManager.Instance.PushBubble (bubbleInstance);
					bubbleInstance = null;
				}
			}));
		}

		/// <summary>
		/// Shared by the bubble subscriber and the teardown above.
		/// </summary>
		MBubble bubbleInstance;
		int _shownCharacterId;
	}
}
