/*
 * Shows the end-of-stage result panel: clear or fail background, stage label and stars, play time,
 * lucci earned, the player's character with an animated level and experience gain, dropped items,
 * and finally the next, retry and exit buttons. The panel is hidden when deployed and revealed by
 * OpenPopup, which runs Process on the main-thread dispatcher. Process reads the last adventure
 * leave result, fills static values, hides every button, subscribes the button handlers, then
 * plays CharacterInfo and ItemView in turn before choosing which buttons to show. CharacterInfo
 * sets _myPlayer, which the button handlers pass to CharacterManager.
 */
using System.Collections;
using System.Collections.Generic;
using MVP;
using GalvaTor;
using TMPro;
using UniRx;
using Galnetix;
using UnityEngine;
using UnityEngine.UI;
using static MCharacterAnimation;
using UnityEngine.Events;
using ixtaro;

namespace Galnetix
{
	/// <summary>
	/// Display values are written by Process, so nothing is shown until OpenPopup runs.
	/// </summary>
	public class StoryResultPresenter : UIPresenter<LadderResultScene>, ILayoutBeforeDeployHandler
	{
		/// <summary>
		/// Hides the panel as soon as the layout deploys, so it stays invisible until OpenPopup
		/// reactivates it.
		/// </summary>
		public System.Collections.IEnumerator OnLayoutBeforeDeploy()
		{
			gameObject.SetActive(false);
			yield break;
		}

		// =================================================================

		[TransformPath(new string[] {"Background_Clear"})] public GameObject m_background_clear;
		[TransformPath(new string[] {"Background_Fail"})]  public GameObject m_background_fail;

		[TransformPath(new string[] {"Button/Next"})]  public Button m_button_next;
		[TransformPath(new string[] {"Button/Exit"})]  public Button m_button_exit;
		[TransformPath(new string[] {"Button/Retry"})] public Button m_button_retry;

		[TransformPath(new string[] {"CharacterInfo/Character"})] public Transform m_character;
		[TransformPath(new string[] {"CharacterInfo/Level/Value"})] public TextMeshProUGUI m_level_value;
		[TransformPath(new string[] {"CharacterInfo/Experience/Value"})] public TextMeshProUGUI m_experience_value;
		[TransformPath(new string[] {"CharacterInfo/Experience/Gauge"})] public RectTransform m_experience_gauge;
		[TransformPath(new string[] {"CharacterInfo/Attack/Value"})] public TextMeshProUGUI m_attack_value;
		[TransformPath(new string[] {"CharacterInfo/Hp/Value"})] public TextMeshProUGUI m_hp_value;
		[TransformPath(new string[] {"CharacterInfo/Effect_LevelUp"})] public Animator m_effect_levelup;

		[TransformPath(new string[] {"StageInfo/Value"})] public TextMeshProUGUI m_stage_value;
		/// <summary>
		/// Star i is shown when the current stage level is greater than i, so level 0 shows none
		/// and level 3 or more shows all three.
		/// </summary>
		[TransformPath(new string[] {"StageInfo/StarLv/StarLv1",
									 "StageInfo/StarLv/StarLv2",
									 "StageInfo/StarLv/StarLv3"})]      public GameObject[] m_star;

		[TransformPath(new string[] {"Time/Value"})] public TextMeshProUGUI m_time_value;
		[TransformPath(new string[] {"Lucci/Value"})] public TextMeshProUGUI m_lucci_value;
		[TransformPath(new string[] {"SoulStone/Value"})] public TextMeshProUGUI m_soulstone_value;

		/// <summary>
		/// Slot objects, icons and counts are parallel arrays: index i in each refers to the i-th
		/// dropped item, so at most six drops can be shown.
		/// </summary>
		[TransformPath(new string[] {"ItemList/Group/Item_1",
									 "ItemList/Group/Item_2",
									 "ItemList/Group/Item_3",
									 "ItemList/Group/Item_4",
									 "ItemList/Group/Item_5",
									 "ItemList/Group/Item_6"})] public GameObject[] m_item;
		[TransformPath(new string[] {"ItemList/Group/Item_1/Icon",
									 "ItemList/Group/Item_2/Icon",
									 "ItemList/Group/Item_3/Icon",
									 "ItemList/Group/Item_4/Icon",
									 "ItemList/Group/Item_5/Icon",
									 "ItemList/Group/Item_6/Icon"})] public Image[] m_item_icon;
		[TransformPath(new string[] {"ItemList/Group/Item_1/Count",
									 "ItemList/Group/Item_2/Count",
									 "ItemList/Group/Item_3/Count",
									 "ItemList/Group/Item_4/Count",
									 "ItemList/Group/Item_5/Count",
									 "ItemList/Group/Item_6/Count"})] public Text[] m_item_count;
									 
		[TransformPath(new string[] {"ItemList/Group/BoxGold"})] public GameObject m_item_boxgold;
		[TransformPath(new string[] {"ItemList/Group/BoxGold/Icon"})] public Image m_item_boxgold_icon;
		[TransformPath(new string[] {"ItemList/Group/BoxGold/Count"})] public Text m_item_boxgold_count;
		
		[TransformPath(new string[] {"ItemList/Group/BoxSilver"})] public GameObject m_item_boxsilver;
		[TransformPath(new string[] {"ItemList/Group/BoxSilver/Icon"})] public Image m_item_boxsilver_icon;
		[TransformPath(new string[] {"ItemList/Group/BoxSilver/Count"})] public Text m_item_boxsilver_count;

		[TransformPath(new string[] {"Button/Next/Nomal/MText_Next"})] public TextMeshProUGUI text_ButtonNext;
		[TransformPath(new string[] {"Button/Exit/Nomal/MText_Exit"})] public TextMeshProUGUI text_ButtonExit;
		[TransformPath(new string[] {"Button/Retry/Nomal/MText_Retry"})] public TextMeshProUGUI text_ButtonRetry;

		[TransformPath(new string[] {"CharacterInfo/Attack/Text"})] public TextMeshProUGUI text_Attack;
		[TransformPath(new string[] {"CharacterInfo/Hp/Text"})] public TextMeshProUGUI text_HP;
		[TransformPath(new string[] {"Time/Text"})] public TextMeshProUGUI text_PlayTime;
		[TransformPath(new string[] {"Lucci/Text"})] public TextMeshProUGUI text_GetLucci;
		[TransformPath(new string[] {"ItemList/Text"})] public TextMeshProUGUI text_GetItem;

		[TransformPath(new string[] {"TitleBar"})] public GameObject obj_TitleBar;

		/// <summary>
		/// Invoked once from Process after the button handlers are subscribed, before the 0.3
		/// second pause and the animations; m_isInitFinished turns true at the same moment.
		/// </summary>
		public UnityAction m_initfinishEvent;
		[HideInInspector] public bool m_isInitFinished;

		// =================================================================
		private MPlayer _myPlayer;
		/// <summary>
		/// Set true while a button handler runs and back to false at its end or on error; each
		/// button stream passes it to PausableReversed together with the scene transition flag.
		/// </summary>
		private ReactiveProperty<bool> isClickingButton = new ReactiveProperty<bool>(false);

		// =================================================================

		public void OpenPopup()
		{
			// Activation comes first because OnLayoutBeforeDeploy hid this object; the Process
			// coroutine is started on MainThreadDispatcher rather than on this component.
			gameObject.SetActive (true);
			MainThreadDispatcher.StartCoroutine (Process ());
		}

		// =================================================================

		private void LocalizingText()
		{
			text_ButtonNext.text = I18N.Get("STORYRESULT:NEXT_STAGE");
			text_ButtonExit.text = I18N.Get("STORYRESULT:EXIT");
			text_ButtonRetry.text = I18N.Get("STORYRESULT:RETRY");
			text_Attack.text = I18N.Get("STORYRESULT:ATTACK");
			text_HP.text = I18N.Get("STORYRESULT:HEALTHPOINT");
			text_PlayTime.text = I18N.Get("STORYRESULT:PLAYTIME");
			text_GetLucci.text = I18N.Get("STORYRESULT:GET_LUCCI");
			text_GetItem.text = I18N.Get("STORYRESULT:GET_ITEM");
		}

		/// <summary>
		/// Each yield on a child coroutine waits for it to finish, so the buttons appear only after
		/// both the experience animation and the item reveal are done.
		/// </summary>
		private IEnumerator Process()
		{
			LocalizingText ();

			// The whole result screen is derived from this one game-end record, which is also
			// passed on to CharacterInfo and ItemView.
			ixtaro.SCGameEndEx result = Singleton<ModelManager>.Instance.LastAdventureModeLeaveInfo.Value;

			m_background_clear.SetActive (result.is_clear);
			m_background_fail.SetActive (!result.is_clear);


			// The mapset is shown one-based: mapset value 0 with stage number 3 gives "1 - 3".
			m_stage_value.text = string.Format ("{0} - {1}",
											(int)Singleton<ModelManager>.Instance.CurrentMapset + 1,
											Singleton<ModelManager>.Instance.CurrentStageNumber);

			Debug.LogWarning (Singleton<ModelManager>.Instance.CurrentStageLevel);
			// Example: stage level 2 activates stars 0 and 1 and hides star 2.
			for (int i = 0; i < 3; i++) 
			{
				if (Singleton<ModelManager>.Instance.CurrentStageLevel > i) 
				{
					m_star [i].SetActive (true);
					Debug.LogWarning (true);
				}
				else
				{
					m_star [i].SetActive (false);
					Debug.LogWarning (false);
				}
			}

			// Only the Minutes and Seconds parts are printed, so 3725 seconds (1 h 2 min 5 s)
			// displays as "02:05".
			System.TimeSpan ts = System.TimeSpan.FromSeconds (GalvaTor.ManagerGame.m_Instance.m_TimeProgressAccrue);
			m_time_value.text = string.Format ("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);

			m_lucci_value.text = result.lucci_delta.ToString();

			// The soul stone count is always shown as 0; the result record is not read for it.
			m_soulstone_value.text = "0";

			//item은 기존
			for(int i = 0; i < m_item.Length; i++)
				m_item[i].SetActive(false);

			//상자는 보물상자 코드 참조
			m_item_boxsilver.SetActive(false);
			m_item_boxgold.SetActive(false);

			//모든 버튼 비활성
			m_button_next.gameObject.SetActive(false);
			// The buttons stay hidden while the animations run and are re-enabled at the end of
			// Process.
			m_button_retry.gameObject.SetActive(false);
			m_button_exit.gameObject.SetActive(false);

			// The treasure window opens only when the result carries a treasure with an item;
			// ShowTreasureItem further skips ids below 1.
			if (result.treasure != null && result.treasure.item != null)
			{
				ShowTreasureItem(result.treasure.item.item_id);
			}
			// Next: hands the displayed character back to CharacterManager if it is not already
			// registered there, then starts the next-stage transition; DisposeLayoutWith releases
			// the subscription together with the layout.
			m_button_next
				.OnClickAsObservable()
				.PausableReversed(SceneManager.Instance.IsInTransition)
				.PausableReversed(isClickingButton)
				.Subscribe(_ =>
				{
					isClickingButton.Value = true;
					if (_myPlayer != null)
					{
						// A character that was already pushed is only logged, never pushed twice.
						if (CharacterManager.Instance.IsPushedCharacter(_myPlayer))
						{
							Debug.LogError("StoryResultPresenter trying push character that already pushed : " + _myPlayer.GetInstanceID());
						}
						else
						{
							CharacterManager.Instance.PushCharacter(_myPlayer);
						}
					}
					SceneTransitionManager.Instance.TransitGameNextRetry();

					SoundManager.Instance.PlaySound("ef_001");
					isClickingButton.Value = false;
				}
				, ex =>
				{
					isClickingButton.Value = false;
				})
				.DisposeLayoutWith(this);

			// Retry follows the same push-then-transit steps as next, but calls the retry
			// transition.
			m_button_retry
				.OnClickAsObservable()
				.PausableReversed(SceneManager.Instance.IsInTransition)
				.PausableReversed(isClickingButton)
				.Subscribe(_ =>
				{
					isClickingButton.Value = true;
					if (_myPlayer != null)
					{
						if (CharacterManager.Instance.IsPushedCharacter(_myPlayer))
						{
							Debug.LogError("StoryResultPresenter trying push character that already pushed : " + _myPlayer.GetInstanceID());
						}
						else
						{
							CharacterManager.Instance.PushCharacter(_myPlayer);
						}
					}
					SceneTransitionManager.Instance.TransitGameRetry();
					SoundManager.Instance.PlaySound("ef_001");
					isClickingButton.Value = false;
				}
				, ex =>
				{
					isClickingButton.Value = false;
				})
				.DisposeLayoutWith(this);

			// Exit pushes _myPlayer and starts the give-up transition.
			m_button_exit
				.OnClickAsObservable()
				.PausableReversed(SceneManager.Instance.IsInTransition)
				.PausableReversed(isClickingButton)
				.Subscribe(_ =>
				{
					isClickingButton.Value = true;
					CharacterManager.Instance.PushCharacter(_myPlayer);
					SceneTransitionManager.Instance.TransitGameGiveUp();
					SoundManager.Instance.PlaySound("ef_001");
					isClickingButton.Value = false;
				}
				, ex =>
				{
					isClickingButton.Value = false;
				})
				.DisposeLayoutWith(this);

			// At this point the handlers are live, but every button is still hidden.
			if (m_initfinishEvent != null)
				m_initfinishEvent.Invoke();
			m_isInitFinished = true;

			yield return new WaitForSeconds (0.3f);
			obj_TitleBar.gameObject.SetActive(true);
			// CharacterInfo runs to completion before any dropped item appears.
			yield return MainThreadDispatcher.StartCoroutine(CharacterInfo(result));
			yield return MainThreadDispatcher.StartCoroutine(ItemView(result));

			//모든 버튼 재활성
			m_button_next.gameObject.SetActive(Singleton<ModelManager>.Instance.IsCurrentStageIsTheFirstTime);
			// Next shows only for a first-time stage; retry and exit show after a fail or on a
			// replay. So a first-time clear shows next alone, a first-time fail shows all three,
			// and a cleared replay shows retry and exit.
			m_button_retry.gameObject.SetActive(!result.is_clear || !Singleton<ModelManager>.Instance.IsCurrentStageIsTheFirstTime);
			m_button_exit.gameObject.SetActive(!result.is_clear || !Singleton<ModelManager>.Instance.IsCurrentStageIsTheFirstTime);
		}

		/// <summary>
		/// Places the owner's character model under m_character and animates level, experience
		/// percentage, gauge width, attack and HP from their pre-stage values to their post-stage
		/// values, one step per frame.
		/// </summary>
		private IEnumerator CharacterInfo(ixtaro.SCGameEndEx result)
		{
			//수치 계산 standing_window_character_info.cs 참고
			int char_slot = result.character.char_slot;
			ReactivePbCharacter char_record = ReactivePbCharacterController.Get(Singleton<ModelManager>.Instance.CharacterStatusRecords, char_slot);

			int char_level_before = result.char_level_before;
			int char_enhanced_level = result.character.char_enhanced_level;
			int char_exp_before = result.char_exp_before;
			// Pre-stage stats use the pre-stage level with the current enhanced level; they are
			// recomputed at each level-up in the loop below.
			int max_attack_before = char_record.GetAttack(char_level_before, char_enhanced_level);
			int max_hp_before = char_record.GetHp(char_level_before, char_enhanced_level);
			// Experience ratios are the filled fraction of the current level's bar, derived from
			// total experience through the level-exp master; they drive both the percentage text
			// and the gauge width.
			float char_before_level_partial_ratio = CharacterLevelExpMasterController.ExpRatio (Singleton<ModelManager>.Instance.CharacterLevelExpMaster, char_exp_before);

			int char_level_after = result.character.char_level;
			int char_exp_after = result.character.char_exp;
			float char_after_level_partial_ratio = CharacterLevelExpMasterController.ExpRatio (Singleton<ModelManager>.Instance.CharacterLevelExpMaster, char_exp_after);

			//캐릭터 모델 초기화
			_myPlayer = MGameManager.Instance.m_owner;

			// The model is reset to the slot origin with unit scale and no rotation, then plays a
			// win motion on clear and a standing motion on fail. With no owner, only the numbers
			// animate.
			if (_myPlayer != null) 
			{
				_myPlayer.UIClear ();
				_myPlayer.m_transform.SetParent (m_character);
				_myPlayer.m_transform.localPosition = Vector3.zero;
				_myPlayer.m_transform.localScale = Vector3.one;
				_myPlayer.m_transform.localEulerAngles = Vector3.zero;

				if(result.is_clear)
					_myPlayer.UIPlayAnimation(BodyMotion.Win, delegate() { });
				else
					_myPlayer.UIPlayAnimation(BodyMotion.Stand, delegate() { });
			}

			//연출 시작
			int char_level = char_level_before;
			float char_exp_ratio = char_before_level_partial_ratio;
			int attack = max_attack_before;
			// Parts and skill bonuses are read once and stay fixed; only the level-based base
			// stats change during the animation.
			int attack_item = char_record.GetPartsAttack();
			int attack_skill = char_record.GetSkillValue(SkillType.ATTACK);
			int hp = max_hp_before;
			int hp_item = char_record.GetPartsHp();
			int hp_skill = char_record.GetSkillValue(SkillType.HP);

			// Makes the first fill take about one second: starting at ratio 0.25 the speed is 0.75
			// per second across the remaining 0.75.
			float fillSpeed = 1 - char_exp_ratio;

			m_level_value.text = string.Format("{0}", char_level);
			m_experience_value.text = string.Format("{0}%", (int)(char_exp_ratio * 100));
			// The gauge is 178 units wide when full and 24 high; ratio 0.5 gives width 89.
			Util.m_Instance.Set_RectTransform_Size (m_experience_gauge, (int)(178 * char_exp_ratio), 24);
			m_attack_value.text = string.Format ("{0}", attack + attack_item + attack_skill);
			m_hp_value.text = string.Format ("{0}", hp + hp_item + hp_skill);

			// Loops until both level and ratio reach the post-stage values. Example: before level
			// 3 at 0.5, after level 4 at 0.2: the bar fills from 0.5 to 1 in about a second, jumps
			// to level 4 at 0, then fills to 0.2 at 0.2 per second and stops.
			while (char_level != char_level_after || char_exp_ratio != char_after_level_partial_ratio)
			{
				if (char_level < char_level_after) 
				{
					if (char_exp_ratio < 1f)
						char_exp_ratio += fillSpeed * Time.deltaTime;
					else
					{
						char_exp_ratio = 0;

						char_level += 1;

						// Intermediate levels fill a whole bar at one per second; the last
						// level-up sets the speed to the target ratio so the final partial fill
						// also takes about a second, and pins the level to the target.
						if (char_level < char_level_after)
							fillSpeed = 1f;
						else
						{
							fillSpeed = char_after_level_partial_ratio;
							char_level = char_level_after;
						}

						// Each level crossing plays the level-up effect and recalculates the base
						// stats for the new level.
						m_effect_levelup.Play("Action");

						attack = char_record.GetAttack(char_level, char_enhanced_level);
						hp     = char_record.GetHp(char_level, char_enhanced_level);
					}
				} 
				else
				{
					if (char_exp_ratio < char_after_level_partial_ratio) 
						char_exp_ratio += fillSpeed * Time.deltaTime;
					else
					{
						// Clamping to the exact target is what lets the loop condition end; at the
						// same level it also snaps down in one frame when the target ratio is
						// below the current one.
						char_exp_ratio = char_after_level_partial_ratio;
						fillSpeed = 0;
					}
				}

				m_level_value.text = string.Format ("{0}", char_level);
				m_experience_value.text = string.Format ("{0}%", (int)(char_exp_ratio * 100));
				Util.m_Instance.Set_RectTransform_Size (m_experience_gauge, (int)(178 * char_exp_ratio), 24);
				m_attack_value.text = string.Format ("{0}", attack + attack_item + attack_skill);
				m_hp_value.text = string.Format ("{0}", hp + hp_item + hp_skill);

				// Waiting one frame lets the next Time.deltaTime advance the fill.
				yield return null;
			}
		}

		/// <summary>
		/// Reveals one dropped item per frame, filling slot i from drop_items[i]; slots past the
		/// drop count stay hidden, and a null drop list shows none.
		/// </summary>
		private IEnumerator ItemView(ixtaro.SCGameEndEx result)
		{
			for (int i = 0; i < m_item.Length; i++)
			{
				if (result.drop_items != null && result.drop_items.Count > i)
				{
					m_item[i].SetActive(true);

			        ItemMaster info;
			        Singleton<ModelManager>.Instance.ItemsMaster.TryGetValue(result.drop_items[i].item_id, out info);

			        // The icon is looked up by the master's prefab id first, falling back to the
			        // item id itself when that yields no sprite.
			        var sprite = MItemSpriteManager.Instance.GetSpriteByItemId(info.prefab_id);
			
			        if (sprite == null)
			            sprite = MItemSpriteManager.Instance.GetSpriteByItemId(info.id);

					m_item_count[i].text = string.Format ("{0}", result.drop_items [i].item_count);
					m_item_icon[i].sprite = sprite;

					yield return null;
				}
			}
		}

		/// <summary>
		/// ItemId로 보물상자 연출 띄우기용
		/// </summary>
		private void ShowTreasureItem(int itemID)
		{
			// Ids below 1 open nothing; a valid id opens the treasure window of type SLIVER_BOX
			// with a single entry of count 1.
			if (itemID < 1) return;

			//treasure_box
			GetItemPopupData[] itemData = new GetItemPopupData[1] {new GetItemPopupData(itemID, 1)};
			UIManager.Instance.GetTreasureWindow(TREASURE_BOX_TYPE.SLIVER_BOX, itemData);
		}

		// =======================================================
	}
}
