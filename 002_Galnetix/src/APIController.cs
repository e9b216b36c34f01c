/*
 * A runtime developer panel, drawn with Unity's immediate-mode GUILayout, that lets a tester send
 * game server requests, cheat commands and platform login calls by hand and then read back the
 * resulting model state. DrawAPITools is the entry point for each GUI pass. It shows a stored
 * exception or a boot wait message when needed; otherwise it shows a retry prompt, a Stop Querying
 * button, or one of three top tabs whose draw methods branch into sub-tabs. Nearly every button
 * posts its request through MainThreadDispatcher to NetworkManager, NetworkCheats or MsdkManager
 * and keeps the returned handle in the shared querying field, which the callbacks clear again.
 * Most results are not shown from the callbacks; the panel redraws from ModelManager, which those
 * managers update. Failed requests reported through PushFailedRequest queue up and are retried one
 * after another from the retry prompt, and Initialize starts the log capture shown at the bottom
 * of the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;
using Newtonsoft.Json;

using protocolib;

using UniRx;
using UniRx.Diagnostics;

using MVP;
using Galnetix;

using Msdk;

using ixtaro;

/// <summary>
/// Holds all panel state as instance fields, so selections, caches and in-flight handles persist
/// between GUI passes. As the retry confirmer it receives failed requests through PushFailedRequest
/// and replays them from the retry prompt that DrawAPITools draws ahead of the tabs.
/// </summary>
public class APIController : MVP.INetworkRetryConfirmer
{
    /// <summary>
    /// PlayerPrefs keys that _drawPvpMaps falls back to when the map id or map type held in this
    /// instance is zero or negative. GetInt returns 0 for a missing key, which sends the code on to
    /// the next fallback in the chain.
    /// </summary>
    const string PVP_MAP_ID_STORE = "_editor_pvp_map_stored";
    const string PVP_MAP_EDITOR_TYPE_STORE = "_editor_pvp_map_type_stored";

	/// <summary>
	/// Filled once from the FriendTabs enum names on the first friend-tab draw. Enum.GetNames
	/// returns names sorted by value, which here is declaration order, so the SelectionGrid index
	/// casts straight back to FriendTabs.
	/// </summary>
	private string[] FriendTabNames;
	/// <summary>
	/// Sub-tabs of the friend view. The values double as SelectionGrid indices, so they must stay
	/// contiguous from 0 in the order the grid shows them.
	/// </summary>
	public enum FriendTabs
	{
		FRIEND_LIST,
		FRIEND_ACCEPTABLE_LIST,
		FRIEND_AWAITABLE_LIST,
		FRIEND_RECOMMENDED_LIST,
	}
	private FriendTabs CurrentFriendTab;
	/// <summary>
	/// Bound to the search text field. The Search lambda reads this field when the posted action
	/// runs, so it sends whatever the field holds at that moment rather than a copy taken at click
	/// time.
	/// </summary>
	private string searchUserId = string.Empty;
	/// <summary>
	/// Grid indices map onto these values by position, so the names must stay in this order with
	/// HOME at 0. _drawOnLoggedIn sends HOME, and any value without its own case, to _onDrawHome.
	/// </summary>
	public enum LogOnTab
	{
		HOME = 0,
		CHARACTER,
		SHOP,
		GAME,
		INVEN,
		MISSION,
		MANUFACTURE,
		PVP,
		FRIEND,
		MAILBOX,
		RANK,
		EXAMPLE,
	}
	/// <summary>
	/// Sub-tabs of the MSDK view; _onDrawMSDK casts the grid index to this enum, so the declaration
	/// order is also the grid order.
	/// </summary>
	public enum MSDKTabType
	{
		QQ = 0,
		Wechat,
		Etc
	}
	public const int foneSize = 10;
	/// <summary>
	/// Layout sizes in pixels. Grid heights are derived as _buttonHeight times the name count
	/// divided by the column count, using integer math: twelve LogOnTab names over five columns
	/// give 40 * 12 / 5 = 96, and four friend tabs over two columns give 80.
	/// </summary>
	const int _buttonWidth = 100;
	const int _buttonHeight = 40;
    private LogOnTab CurrentTab;
    private string[] LogOnTabsNames;
    private EtcTabs _selectingEtcTab;
    private string[] etcTabNames;
    private bool _isSystemLogVisible;
    public bool asShowLogger;
    /// <summary>
    /// Zero means no stage is in progress. _onDrawGame shows stage select at 0 and the end-of-stage
    /// buttons otherwise. A StartGame ack sets it to the server's stage id and an EndGame ack sets
    /// it back to 0, while an error leaves it unchanged.
    /// </summary>
    private int playingStage;
    /// <summary>
    /// Index 0 to 2 into difficultyNames. The stage request adds difficulty + 1 to the listed stage
    /// id, so Easy adds 1 and Hard adds 3.
    /// </summary>
    private int difficulty;
    private string[] difficultyNames = new string[]{ "Easy", "Normal", "Hard" };

    // item acquire temply param
    private int obtainedLucci;
    /// <summary>
    /// Sent as boss_treasure_id after a cast to short. In the default unchecked context only the
    /// low 16 bits survive, so 40000 becomes -25536.
    /// </summary>
    private int obtainedBossTreasureId;
    /// <summary>
    /// Typed in on the Game tab and sent as char_exp by every EndGame request, including the one
    /// chained by the InOut button.
    /// </summary>
    private int obtainingCharacterExp = 30;

    /// <summary>
    /// Kept equal to the length of _noticeTextArray by the Plus and Minus buttons. While it is 0
    /// the array may still be null, and the draw loop never touches it.
    /// </summary>
    private int _noticeTextCount = 0;
    private string[] _noticeTextArray;
    /// <summary>
    /// Holds the previous array only so the resize code can copy its entries into the new one.
    /// </summary>
    private string[] _preNoticeTextArray;
    /// <summary>
    /// Raw text of the notice schedule fields. Nothing is parsed until Send Notice, where each one
    /// goes through int.Parse.
    /// </summary>
    private string _noticeShowTime = string.Empty;
    private string _noticeRepeatTime = string.Empty;
    private string _noticeYear = string.Empty;
    private string _noticeMonth = string.Empty;
    private string _noticeDay = string.Empty;
    private string _noticeHour = string.Empty;
    private string _noticeMinute = string.Empty;

    /// <summary>
    /// 0 means every item is shown. Any other value filters inventory rows by the lowercased
    /// category name and, for Equip, becomes the slot type as slotTypeIndex + 1.
    /// </summary>
    private int slotTypeIndex;
    /// <summary>
    /// Order matters twice here. Index 0 is the no-filter entry, and every other index plus one is
    /// cast to ixtaro.SlotType, so wing at index 2 equips into slot type value 3.
    /// </summary>
    private string[] slotTypeNames = new string[] { "All", "hat", "wing", "bubble", "sha", "material"};
    /// <summary>
    /// Label list for enhance materials. It is built on the first inventory draw and reused
    /// afterwards, because _updateMaterialsToEnhance only builds it while it is null.
    /// materialItemIndices holds the matching inventory keys at the same positions.
    /// </summary>
    private string[] materialNames;
    private int[] materialItemIndices;
    /// <summary>
    /// Maps each item id to its total count summed over all inventory stacks. Null marks it stale:
    /// _refreshItemCounts rebuilds it on the next manufacture draw, and a successful manufacture
    /// sets it back to null so the counts follow the new inventory.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> manufactureItemCountingMap;
    /// <summary>
    /// -1 means no material is chosen. The enhance probability in _onDrawInventory is computed only
    /// when this is 0 or more.
    /// </summary>
    private int selectedMaterialIndexForEnhance = -1;
    /// <summary>
    /// Comma-separated item ids, typed or pasted from the clipboard, that the Cheat item mails
    /// button parses.
    /// </summary>
    private string _cheatMailCandidates = string.Empty;

    private int missionIndex;
    private string[] missionTypes = new string[] { "Daily", "Progressive" };
    /// <summary>
    /// Zero or negative means no map has been chosen yet and triggers the fallbacks in
    /// _drawPvpMaps. Otherwise it holds the stage id sent with Create Match and Join Match.
    /// </summary>
    private int selectingMapId;
    private int selectingMapType;
    /// <summary>
    /// Parallel arrays per map mode: keys[i] is the popup label for ids[i]. Each pair is built once
    /// from its master list, the first time _drawPvpMaps finds the id array null.
    /// </summary>
    private string[] pvpMapListKeys;
    private int[] pvpMapListIds;
    private string[] pvpCloverMapListKeys;
    private int[] pvpCloverMapListIds;
    private string[] pvpBettingMapListKeys;
    private int[] pvpBettingMapListIds;
    private string[] pvpRevivalMapListKeys;
    private int[] pvpRevivalMapListIds;

    /// <summary>
    /// Parallel to pvpMapTypeIds below. IntPopup shows these labels and returns the id at the same
    /// position, so both arrays must keep the same length and order.
    /// </summary>
    private string[] pvpMapTypeKeys = new string[] { "Normal", "Betting", "Clover", "Revival" };
    private int[] pvpMapTypeIds = new int[] { (int)GalvaTor.Map_Mode.User, (int)GalvaTor.Map_Mode.User_Betting, (int)GalvaTor.Map_Mode.User_Clover, (int)GalvaTor.Map_Mode.User_Revival };
    /// <summary>
    /// The SelectionGrid index is cast directly to ixtaro.MatchType through PVPMatchType, so the
    /// label order must match that enum's numeric values.
    /// </summary>
    private int pvpMatchType = 0;
    private string[] pvpMatchTypeKeys = new string[] { "Individual", "Team" };

    /// <summary>
    /// -1 when no invitation is open. Otherwise it holds the room slot index a friend is being
    /// invited to; this switches _drawRoom from the slot list to the friend list, and the value is
    /// sent as slot_index.
    /// </summary>
    private int invitingFriendIndex = -1;

    /// <summary>
    /// Indices into rankingCategory and rankingLookup. _onDrawRanking switches on the category
    /// index with 0 for entire, 1 for game friends and 2 for platform friends, and the friend views
    /// draw rows only for lookup index 0.
    /// </summary>
    private int rankingCategoryViewIndex;
    private int rankingLookupViewIndex;
    private string[] rankingCategory = new string[] { "Entire", "Friends", "Platform Friends" };
    private string[] rankingLookup = new string[] { "Ladder Point" };

    /// <summary>
    /// Index into shopNames and shopNamesEnum, clamped each frame to the valid range.
    /// </summary>
    private int shopIndex = 0;
    /// <summary>
    /// Both caches come from separate Distinct passes over ShopsMaster. shopNames[i] labels
    /// shopNamesEnum[i] only while shop_type and shop_type_enum pair up one to one, because a grid
    /// click on label i selects the enum at position i.
    /// </summary>
    private string[] shopNames;
    private Galnetix.ShopMaster.ShopType[] shopNamesEnum;

    /// <summary>
    /// Lines collected by the log subscription started in _onLoggerStart, oldest first. The
    /// subscription trims the list to its newest 500 entries, and _onDrawSystemLog draws it newest
    /// first.
    /// </summary>
    private List<LogLine> logged = new List<LogLine>();
    /// <summary>
    /// Label styles for Log, Warning and every other log type; _onLoggerStart sets their font sizes
    /// and colors.
    /// </summary>
    public GUIStyle style = new GUIStyle();
    public GUIStyle styleWarning = new GUIStyle();
    public GUIStyle styleError = new GUIStyle();

	/// <summary>
	/// Sub-tabs of the Etc view, cast from the grid index in declaration order.
	/// </summary>
	public enum EtcTabs
	{
		VIBRATION,
        UNIT_TEST,
	}
	/// <summary>
	/// Top tab index cast to TabType, so its values follow the order of _tabNames.
	/// </summary>
	private int _tabSelection;
	private string[] _tabNames;

	/// <summary>
	/// Top tabs of the panel. DrawAPITools casts the grid index to this enum and draws the matching
	/// view.
	/// </summary>
	public enum TabType
	{
		BNBAPI = 0,
		MSDK,
		ETC,
	}


    /// <summary>
    /// Shown at the top of the MSDK tab and emptied on logout.
    /// </summary>
    private string _msdkMessage = string.Empty;
    private string[] MSDKTabNames;
    private MSDKTabType CurrentMSDKTab;

	/// <summary>
	/// Set once Initialize has run, so later calls skip the memory snapshot and do not subscribe to
	/// Unity's log a second time.
	/// </summary>
	private bool _hasInitialized;

    /// <summary>
    /// Requests reported as failed through PushFailedRequest, with the oldest at the head.
    /// _trySingleRetryRequest retries only the head and removes it when that retry answers or
    /// reports an error, so an entry stays listed while its retry is still pending.
    /// </summary>
    public Queue<FailedRequestQueueEntity> _failedRequestQueue = new Queue<FailedRequestQueueEntity>();

	/// <summary>
	/// Payload built for each Unity log message by LogCallbackAsObservable. term and the two memory
	/// deltas start at zero and are filled in by the subscriber in _onLoggerStart.
	/// </summary>
	public class LogCallback
	{
		public string Condition;
		public string StackTrace;
		public UnityEngine.LogType LogType;
		public float term;
		public long wholeMemoryDelta;
		public long monoMemoryDelta;
	}

	/// <summary>
	/// One stored line of the log panel. An error or exception becomes several LogLines: one per
	/// stack trace line plus begin and end markers.
	/// </summary>
	public class LogLine
	{
		public UnityEngine.LogType logType;
		public string text;
		public float term;
		public long wholeMemoryDelta;
		public long monoMemoryDelta;
	}

	/// <summary>
	/// Scroll offset of the panel body. BeginScrollView takes it in and returns the updated value
	/// on each pass.
	/// </summary>
	public Vector2 scrollPosition = Vector2.zero;

	/// <summary>
	/// Memory figures captured once by Initialize and formatted with N0 thousands separators.
	/// DrawAPITools shows each current value next to its startup value.
	/// </summary>
	private string _monoHeapSizeOnStartup = string.Empty;
	private string _totalAllocOnStartup = string.Empty;
	private string _totalReservedOnStartup = string.Empty;
	private string _totalUnusedReservedOnStartup = string.Empty;

    /// <summary>
    /// Handle of the request the panel treats as in flight. While it is non-null, DrawAPITools
    /// replaces the tabs with a Stop Querying button. Callbacks set it back to null, and a new
    /// request started before that overwrites it.
    /// </summary>
    System.IDisposable querying;
    /// <summary>
    /// Handle of the running retry sequence. While it is non-null the retry button ignores clicks,
    /// so only one sequence walks the queue at a time.
    /// </summary>
    System.IDisposable retryQuerying;

    /// <summary>
    /// Shorthand for the ModelManager singleton, read once when the controller is constructed.
    /// </summary>
    MVP.ModelManager Models = MVP.ModelManager.Instance;

    /// <summary>
    /// Set only by the catch in DrawAPITools and never cleared here. After one drawing exception,
    /// every later pass shows that exception's type, message and stack trace instead of the tool.
    /// </summary>
    Exception lastCaughtException = null;

    public APIController()
    {
    }

    /// <summary>
    /// Draws one block per character description. The slot for a character is its character_id
    /// minus one, cast to byte, so id 1 maps to slot 0 while id 0 wraps to 255. Each block shows
    /// level, experience and stats when that slot has a status record. It also has buttons to
    /// select the character, to level it up or obtain it, and to add puzzles by cheat.
    /// </summary>
    void _onDrawCharacter()
    {
        var chara = Models.CurrentCharacterJSONInfo;
        MVP.EditorTools.DrawFieldOnGUI("Current Character JSON Info", chara);

        // charaInfo is reused below as the out target of TryGetValue. After the first loop pass it
        // no longer holds the current character; this first value only feeds the field drawn just
        // after.
        var charaInfo = ReactivePbCharacterController.Current(MVP.ModelManager.Instance.CharacterStatusRecords);

        MVP.EditorTools.DrawFieldOnGUI(
            "Current Character Info",
            charaInfo
        );

        foreach (var pair in MVP.ModelManager.Instance.CharacterDescriptionsMaster)
        {
            string name = pair.Value.name;
            byte characterId = (byte)pair.Value.character_id;
            var charSlot = (byte)(characterId - 1);
            // playerInst stays null when the slot has no status record, which hides the stats and
            // the Select button and switches the level button's label.
            var playerInst = ModelManager.Instance.CharacterStatusRecords.TryGetValue(charSlot, out charaInfo) ? charaInfo : null;

            var exposeExpInfo = string.Empty;
            if (playerInst != null)
            {
                int exp = ReactivePbCharacterController.GetPartialExp(playerInst);
                int nextExp = ReactivePbCharacterController.GetPartialGoalExp(playerInst);
                // The ratio is multiplied by 100 for the percent shown in brackets next to the exp
                // and goal values.
                float ratio = ReactivePbCharacterController.GetPartialExpRatio(playerInst) * 100;
                exposeExpInfo = string.Format(" (Lv.{1}({0}/{2}[{3}%]) / Puzzle Lv.{4})",
                    exp,
                    playerInst.char_level,
                    nextExp,
                    ratio,
                    playerInst.char_enhanced_level
                );
            }

            MVP.EditorTools.DrawFieldOnGUI(
                name + exposeExpInfo,
                pair.Value
            );
            if (playerInst != null)
            {
                GUILayout.BeginHorizontal();

                GUILayout.Label(string.Format(
                    "HP : {0} +{1}",
                    ReactivePbCharacterController.GetHp(playerInst, -1, -1),
                    ReactivePbCharacterController.GetPartsHp(playerInst)
                ));
                GUILayout.Label(string.Format(
                    "Atk : {0} +{1}",
                    ReactivePbCharacterController.GetAttack(playerInst, -1, -1),
                    ReactivePbCharacterController.GetPartsAttack(playerInst)
                ));
                GUILayout.Label(string.Format(
                    "Water : {0}~{1} +{2}",
                    ReactivePbCharacterController.GetMinWaterRange(playerInst, -1, -1),
                    ReactivePbCharacterController.GetMaxWaterRange(playerInst, -1, -1),
                    ReactivePbCharacterController.GetPartsWaterRange(playerInst)
                ));
                GUILayout.Label(string.Format(
                    "Bubble : {0}~{1} +{2}",
                    ReactivePbCharacterController.GetMinBubble(playerInst, -1, -1),
                    ReactivePbCharacterController.GetMaxBubble(playerInst, -1, -1),
                    ReactivePbCharacterController.GetPartsBubble(playerInst)
                ));
                GUILayout.Label(string.Format(
                    "Speed : {0}~{1} +{2}",
                    ReactivePbCharacterController.GetMinSpeed(playerInst, -1, -1),
                    ReactivePbCharacterController.GetMaxSpeed(playerInst, -1, -1),
                    ReactivePbCharacterController.GetPartsSpeed(playerInst)
                ));

                GUILayout.EndHorizontal();
                var selectedPlayer = MVP.ModelManager.Instance.ActiveCharacterSlot.Value;
                // The active slot gets a plain label. Every other owned character gets a Select
                // button that posts a ChangeCharacter request.
                if (selectedPlayer == charSlot)
                {
                    GUILayout.Label("Selected");
                }
                else if (GUILayout.Button("Select(Tcp)", GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight)))
                {
					// Post queues the request on UniRx's main-thread dispatcher instead of sending
					// it inside the GUI pass. The lambda captures this iteration's charSlot, so
					// the click selects the row that was pressed.
					MainThreadDispatcher.Post(_ => {
						querying = NetworkManager.Instance.ChangeCharacter(new CSCharChange{ char_slot = charSlot },
							(ack) =>
							{
								Debug.Log("Done");
								querying = null;
							},
							(Exception ex) =>
							{
								Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
								Debug.LogException(ex);
								querying = null;
							},
							true);
					}, null);
                }
            }
            else
            {
                GUILayout.Label("Character is not exists");
            }

            // Both labels send the same LevelUpCharacter request; the label only reflects whether
            // the slot already has a status record. This call is made directly inside the GUI pass
            // rather than posted.
            if (GUILayout.Button(playerInst != null ? "Try Levelup" : "Obtain Character", GUILayout.Width(130), GUILayout.Height(_buttonHeight)))
            {
				querying = NetworkManager.Instance.LevelUpCharacter(new CSCharLevelup{ char_id = characterId },
					(ack) =>
					{
						Debug.Log("Done");
						querying = null;
					},
					(Exception ex) =>
					{
						Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
						Debug.LogException(ex);
						querying = null;
					},
					true);
            }
            GUILayout.BeginHorizontal();

            GUILayout.Label("Puzzles : " + ReactivePbUserController.GetPuzzleCount(Models.UserStatusRecord, characterId));
            for (int i = 0; i < 3; i++)
            {
                // CeilToInt guards against Pow returning slightly under a whole number, which
                // gives buttons for 1, 10 and 100.
                var amount = Mathf.CeilToInt(Mathf.Pow(10, i));
                if (GUILayout.Button("Add Puzzle " + amount, GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight)))
                {
                    // The cheat adds item id 4000 plus the character id, so character 2 receives
                    // item 4002. onNext only logs; querying is cleared by onCompleted or onError.
                    querying = NetworkCheats.Instance
                        .AddItemCheat(NetworkManager.Instance.loginId, 4000 + characterId, amount)
                        .Subscribe(
                            (ack) => {Debug.Log("Done");},
                            (ex) => {
                                Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                                Debug.LogException(ex);
                                querying = null;
                            },
                            () => {querying = null;}
                        );
                }
            }
            GUILayout.EndHorizontal();

            MVP.EditorTools.DrawSeparator();
        }
    }
    /// <summary>
    /// A single sample button. It requests the daily mission list through
    /// NetworkManager.ExampleDailyMission and only logs the outcome.
    /// </summary>
    void _onDrawExample()
    {
        if (GUILayout.Button("Example Mission Daily List Bring", GUILayout.Height(_buttonHeight)))
        {
			MainThreadDispatcher.Post(_ => {
				querying = NetworkManager
					.Instance.ExampleDailyMission(
						new ixtaro.CSDailyMissionList(),
						(ixtaro.SCDailyMissionList ack) => {
							Debug.Log("Mission List Bring done");
							querying = null;
						},
						(Exception ex) => {
							Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
							Debug.LogException(ex);
							querying = null;
						},
						true
					);
			}, null);
        }
    }

	/// <summary>
	/// Draws the friend sub-tab grid and hands off to one of four list views. Each view has a
	/// button that fetches its list, then draws whatever rows the model currently holds.
	/// </summary>
	void _onDrawFriend()
	{
        FriendTabNames = FriendTabNames ?? Enum.GetNames(typeof(FriendTabs));
		CurrentFriendTab = (FriendTabs)GUILayout.SelectionGrid((int)CurrentFriendTab, FriendTabNames, 2,
			GUILayout.Height(_buttonHeight * FriendTabNames.Length / 2));
        GUILayout.Label(CurrentFriendTab.ToString());
		switch (CurrentFriendTab)
		{
			case FriendTabs.FRIEND_LIST: _drawFriendList();                        break;
			case FriendTabs.FRIEND_ACCEPTABLE_LIST: _drawAcceptableList();         break;
			case FriendTabs.FRIEND_AWAITABLE_LIST: _drawAwaitingList();            break;
			case FriendTabs.FRIEND_RECOMMENDED_LIST: _drawRecommendedList();       break;
		}
	}
	/// <summary>
	/// Draws game friend rows with last-play age, a Remove button, and a Send FriendCoin button
	/// when the friend's can_send_coin flag allows it. The fetch asks for both game and platform
	/// friends, setting each flag together with its Specified companion.
	/// </summary>
	void _drawFriendList()
	{
		if (GUILayout.Button("Bring Friend List", GUILayout.Height(_buttonHeight)))
        {
			MainThreadDispatcher.Post(_ => {
					querying = MVP.MonoSingleton<MVP.NetworkManager>
						.Instance.FriendList(new ixtaro.CSFriendList() {
							need_friends = true, need_friendsSpecified = true,
							need_platform_friends = true, need_platform_friendsSpecified = true,
						}
                        , (ack) => {
                            Debug.Log("Brought friend list");
                            querying = null;
                        }
                        , (ex) => {
                            Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                            Debug.LogException(ex);
                            querying = null;
                        }
                        , true
					);
			}, null);
        }

        foreach (var friend in MVP.ModelManager.Instance.GameFriends)
        {
            GUILayout.BeginHorizontal();

            GUILayout.Label(friend.nickname + "(" + friend.login_id + ")");
            // Last-play age is server now minus the friend's last play timestamp, printed as a
            // TimeSpan. A friend last seen 90 minutes ago shows about 01:30:00 with fractional
            // seconds.
            GUILayout.Label("LastPlay:" + (ServerTime.UtcNow - DateTimeExtension.FromUtcTimestamp(friend.last_play_time.Value)).ToString());
            if (GUILayout.Button("Remove", GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight)))
            {
                var friendLoginId = friend.login_id;

                querying = MVP.MonoSingleton<MVP.NetworkManager>
                    .Instance.RemoveFriend(new protocolib.FriendRemoveReq(friendLoginId)
                    , (ack) => {
                        Debug.Log("Brought acceptable list");
                        querying = null;
                    }
                    , (ex) => {
                        Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                        Debug.LogException(ex);
                        querying = null;
                    }
                    , true
                );
            }
            // can_send_coin.Value decides, per friend, whether the send button or a disabled note
            // is drawn.
            if (friend.can_send_coin.Value)
            {
                if (GUILayout.Button("Send FriendCoin", GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight)))
                {
                    var friendLoginId = friend.login_id;
                    querying = MVP.MonoSingleton<MVP.NetworkManager>
                        .Instance.SendFriendCoin(new protocolib.SendFriendCoinReq(friendLoginId)
                        , (ack) => {
                            Debug.Log("Brought acceptable list");
                            querying = null;
                        }
                        , (ex) => {
                            Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                            Debug.LogException(ex);
                            querying = null;
                        }
                        , true
                    );
                }
            }
            else
            {
                GUILayout.Label("Unable to send FreindCoin", GUILayout.Width(_buttonWidth));
            }
            GUILayout.EndHorizontal();
        }
	}

	/// <summary>
	/// Received friend requests: a fetch button, then Accept or Deny per row. Both row actions copy
	/// the login id into friendId before posting, so the deferred request targets the row that was
	/// clicked.
	/// </summary>
	void _drawAcceptableList()
	{
		if (GUILayout.Button("Bring Acceptable List", GUILayout.Height(_buttonHeight)))
        {
			MainThreadDispatcher.Post(_ => {
				querying = MVP.MonoSingleton<MVP.NetworkManager>
					.Instance.FriendRequestReceivedList(new protocolib.FriendRequestReceivedListReq()
					, (ack) => {
						Debug.Log("Brought acceptable list");
						querying = null;
					}
					, (ex) => {
						Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
						Debug.LogException(ex);
						querying = null;
					}
					, true
				);
			}, null);
		}

		foreach (var friend in MVP.ModelManager.Instance.AcceptableFriends)
		{
			GUILayout.BeginHorizontal();

			GUILayout.Label(friend.nickname + "(" + friend.login_id + ")");
			GUILayout.Label("LastPlay:" + (ServerTime.UtcNow - DateTimeExtension.FromUtcTimestamp(friend.last_play_time.Value)).ToString());

			if (GUILayout.Button("Accept", GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight)))
			{
				string friendId = friend.login_id;
				MainThreadDispatcher.Post(_ => {
					querying = MVP.MonoSingleton<MVP.NetworkManager>
						.Instance.FriendRequestAccept(new protocolib.FriendRequestAcceptReq(friendId)
						, (ack) => {
							Debug.Log("Friend requested : " + friendId);
						}
						, (ex) => {
							Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
							Debug.LogException(ex);
							querying = null;
						}
						, true
					);
				}, null);
			}
			if (GUILayout.Button("Deny", GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight)))
			{
				string friendId = friend.login_id;
				MainThreadDispatcher.Post(_ => {
					querying = MVP.MonoSingleton<MVP.NetworkManager>
						.Instance.FriendRequestDeny(new protocolib.FriendRequestDenyReq(friendId)
						, (ack) => {
							Debug.Log("Friend requested : " + friendId);
							querying = null;
						}
						, (ex) => {
							Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
							Debug.LogException(ex);
							querying = null;
						}
						, true
					);
				}, null);
			}

			GUILayout.EndHorizontal();
		}
	}
	/// <summary>
	/// Friend requests this user has sent that are still waiting; each row can cancel its own
	/// request by the copied login id.
	/// </summary>
	void _drawAwaitingList()
	{
		if (GUILayout.Button("Bring Awaiting List", GUILayout.Height(_buttonHeight)))
        {
			MainThreadDispatcher.Post(_ => {
				querying = MVP.MonoSingleton<MVP.NetworkManager>
					.Instance.FriendRequestSentList(new protocolib.FriendRequestSentListReq()
					, (ack) => {
						Debug.Log("Brought awaiting list");
						querying = null;
					}
					, (ex) => {
						Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
						Debug.LogException(ex);
						querying = null;
					}
					, true
				);
			}, null);
		}

		foreach (var friend in MVP.ModelManager.Instance.AwaitingAcceptionFriends)
		{
			GUILayout.BeginHorizontal();

			GUILayout.Label(friend.nickname + "(" + friend.login_id + ")");
			GUILayout.Label("LastPlay:" +
				(ServerTime.UtcNow - DateTimeExtension.FromUtcTimestamp(friend.last_play_time.Value)).ToString());

			if (GUILayout.Button("Cancel", GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight)))
			{
				string friendId = friend.login_id;
				MainThreadDispatcher.Post(_ => {
					querying = MVP.MonoSingleton<MVP.NetworkManager>
						.Instance.FriendRequestCancel(new protocolib.FriendRequestCancelReq(friendId)
						, (ack) => {
							Debug.Log("Friend requested : " + friendId);
							querying = null;
						}
						, (ex) => {
							Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
							Debug.LogException(ex);
							querying = null;
						}
						, true
					);
				}, null);
			}

			GUILayout.EndHorizontal();
		}
	}
	/// <summary>
	/// Search by user id, page through recommended users, and send a friend request to any
	/// candidate row.
	/// </summary>
	void _drawRecommendedList()
	{
		GUILayout.BeginHorizontal();

		GUILayout.Label("Search User ID: ", GUILayout.Width(_buttonWidth));
		searchUserId = GUILayout.TextField(searchUserId);
		if (GUILayout.Button("Search", GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight)))
        {
			MainThreadDispatcher.Post(_ => {
				querying = MVP.MonoSingleton<MVP.NetworkManager>
					.Instance.SearchUser(new protocolib.UserSearchReq(searchUserId)
					, (ack) => {
						Debug.Log("Search user done");
						querying = null;
					}
					, (ex) => {
						Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
						Debug.LogException(ex);
						querying = null;
					}
					, true
				);
			}, null);
        }

		GUILayout.EndHorizontal();

		if (GUILayout.Button("Bring Recommended List", GUILayout.Height(_buttonHeight)))
        {
			MainThreadDispatcher.Post(_ => {
				// Each press advances the page counter in ModelManager before building the
				// request. Starting from 0, the first press asks for page 1 and the next for page
				// 2. The increment happens when the posted action runs, not at click time.
				querying = MVP.MonoSingleton<MVP.NetworkManager>
					.Instance.FriendRecommendList(new protocolib.FriendRecommendListReq(
						(int)++ MVP.ModelManager.Instance.FriendRecommendsPage
					)
					, (ack) => {
						Debug.Log("Freind recommend list up done");
						querying = null;
					}
					, (ex) => {
						Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
						Debug.LogException(ex);
						querying = null;
					}
					, true
				);
			}, null);
        }

		foreach (var friend in MVP.ModelManager.Instance.FriendCandidates)
		{
			GUILayout.BeginHorizontal();
            GUILayout.Label(friend.nickname + "(" + friend.login_id + ")");
            GUILayout.Label("LastPlay:" +
                (ServerTime.UtcNow - DateTimeExtension.FromUtcTimestamp(friend.last_play_time.Value)).ToString());

			if (GUILayout.Button("Request", GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight)))
			{
				string friendId = friend.login_id;
				MainThreadDispatcher.Post(_ => {
					querying = MVP.MonoSingleton<MVP.NetworkManager>
						.Instance.FriendRequest(new protocolib.FriendRequestReq(friendId)
						, (ack) => {
							Debug.Log("Friend requested : " + friendId);
							querying = null;
						}
						, (ex) => {
							Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
							Debug.LogException(ex);
							querying = null;
						}
						, true
					);
				}, null);
			}

			GUILayout.EndHorizontal();
		}
	}
    /// <summary>
    /// Shows the current character's level and experience, then either the stage list or the
    /// end-of-stage controls, depending on playingStage. The name lookup indexes
    /// CharacterDescriptionsMaster directly, so a char_id missing from it throws
    /// KeyNotFoundException, which DrawAPITools catches.
    /// </summary>
    void _onDrawGame()
    {
        obtainingCharacterExp = MVP.EditorTools.IntField("CharaExp", obtainingCharacterExp);
        var selectingCharacter = ReactivePbCharacterController.Current(ModelManager.Instance.CharacterStatusRecords);
        var sellectingCharacterName = ModelManager.Instance.CharacterDescriptionsMaster[selectingCharacter.char_id.Value].name;
        if (GUILayout.Button("Show Exp Table on console", GUILayout.Height(_buttonHeight))) {
            // Logs every CharacterLevelExpMaster value as one JSON array, in the dictionary's
            // enumeration order.
            Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(MVP.Singleton<MVP.ModelManager>.Instance.CharacterLevelExpMaster.Select(pair => pair.Value).ToArray()));
        }
        GUILayout.Label(
            "Selecting Character : " + sellectingCharacterName
        );
        GUILayout.Label(
            "Character Level : " + selectingCharacter.char_level
        );
        GUILayout.Label(
            "Character Exp : " + selectingCharacter.char_exp
        );
        GUILayout.Label(
            "Character Partial Exp : " + ReactivePbCharacterController.GetPartialExp(selectingCharacter) + "/" + ReactivePbCharacterController.GetPartialGoalExp(selectingCharacter) + " (" + ReactivePbCharacterController.GetPartialExpRatio(selectingCharacter) * 100 + "%)"
        );
        GUILayout.Label(
            "Character Enhanced Level : " + selectingCharacter.char_enhanced_level
        );
        if (playingStage != 0)
        {
            _drawGamePlayingStage();
        }
        else
        {
            _drawGameStageSelect();
        }
    }

    /// <summary>
    /// End-of-stage controls for the stage in playingStage. Success and failure send the same
    /// fields apart from isclear. Only an ack resets playingStage to 0 and returns the view to
    /// stage select, so after an error the buttons stay available to try again.
    /// </summary>
    void _drawGamePlayingStage()
    {
        GUILayout.Label("Playing Chapter : " + playingStage.ToString());
        this.obtainedLucci = MVP.EditorTools.IntField("Obtained Lucci", obtainedLucci);
        this.obtainedBossTreasureId = MVP.EditorTools.IntField("Obtained Boss Treasure ID", obtainedBossTreasureId);
        if (GUILayout.Button("Accomplish Done", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                querying = NetworkManager.Instance.EndGame(
                    new CSGameEnd {
                        stage_id = playingStage,
                        isclear = true,
                        map_lucci = this.obtainedLucci,
                        boss_treasure_id = (short)this.obtainedBossTreasureId,
                        char_exp = this.obtainingCharacterExp
                    },
                    (ack) => {
                        Debug.Log("game finish with success!");
                        querying = null;
                        playingStage = 0;
                    },
                    (ex) => {
                        Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                        Debug.LogException(ex);
                        querying = null;
                    },
                    true
                );
            }, null);
        }
        if (GUILayout.Button("Fail Done", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ => {
                querying = NetworkManager.Instance.EndGame(
                    new CSGameEnd {
                        stage_id = playingStage,
                        isclear = false,
                        map_lucci = this.obtainedLucci,
                        boss_treasure_id = (short)this.obtainedBossTreasureId,
                        char_exp = this.obtainingCharacterExp
                    },
                    (ack) => {
                        Debug.Log("game finish with fails...");
                        querying = null;
                        playingStage = 0;
                    },
                    (ex) => {
                        Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                        Debug.LogException(ex);
                        querying = null;
                    },
                    true
                );
            }, null);
        }
    }

    /// <summary>
    /// Lists every stage id from the stage progress records, followed by every opened hidden
    /// adventure stage, with Start and InOut buttons per row. An id present in both sources is
    /// listed twice.
    /// </summary>
    void _drawGameStageSelect()
    {
        difficulty = GUILayout.SelectionGrid(difficulty, difficultyNames, difficultyNames.Length, GUILayout.Height(_buttonHeight));
        var stages = MVP.ModelManager.Instance.StageProceedRecords.Select(stage => stage.Value.stage_server_id).Concat(MVP.ModelManager.Instance.HiddenAdventureStageRecords.Select(stage => stage.Value.openStageID.Value));
        foreach (var stage in stages)
        {
            var stageId = stage;

            GUILayout.BeginHorizontal();

            GUILayout.Label(stageId.ToString());
            if (GUILayout.Button("Start", GUILayout.Width(70), GUILayout.Height(_buttonHeight)))
            {
				MainThreadDispatcher.Post(_ => {
					querying = NetworkManager
						.Instance.StartGame(
							new CSGameStart{stage_id = stageId + (difficulty + 1)},
							(ack) => {
								Debug.Log("game start");
								// playingStage takes the stage id from the ack, not the one that
								// was sent.
								playingStage = ack.stage.stage_id;
								querying = null;
							},
							(ex) => {
								Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
								Debug.LogException(ex);
								querying = null;
							},
							true
						);
				}, null);
            }
			// InOut starts and immediately ends the stage in one chain. StartGame is wrapped as an
			// observable, First completes it after one ack, Do stores the stage id, and SelectMany
			// then runs an EndGame marked as cleared. The EndGame request is built inside its
			// Create lambda, which runs only after Do, so it reads the stage id just stored. An
			// error from either step reaches the single onError.
			if (GUILayout.Button("InOut", GUILayout.Width(70), GUILayout.Height(_buttonHeight)))
            {
				MainThreadDispatcher.Post(_ => {
					querying = Observable
						.Create<ixtaro.SCGameStart>(
							ob => NetworkManager.Instance.StartGame(
								new CSGameStart {
									stage_id = stageId + (difficulty + 1)
								},
								ob.OnNext,
								ob.OnError,
								true
							)
						)
						.First()
						.Do(ack => {
							playingStage = ack.stage.stage_id;
						})
						.SelectMany(_ => Observable.Create<ixtaro.SCGameEnd>(
							ob => NetworkManager.Instance.EndGame(
								new CSGameEnd()
								{
									stage_id = playingStage,
									isclear = true,
									map_lucci = this.obtainedLucci,
									boss_treasure_id = (short)this.obtainedBossTreasureId,
									char_exp = this.obtainingCharacterExp
								},
								ob.OnNext,
								ob.OnError,
								true
							)
						)
						.First())
						.Subscribe(
							(endack) => {
								playingStage = 0;
							},
							(ex) => {
								Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
								Debug.LogException(ex);
                                querying = null;
							},
                            () => {
                                querying = null;
                            }
						);
				}, null);
            }

			GUILayout.EndHorizontal();
		}
	}

    /// <summary>
    /// Home tab: cheat resets for the tutorial and for retention, three shop purchases with fixed
    /// shop ids, and the notice editor below.
    /// </summary>
    void _onDrawHome()
    {
		if (GUILayout.Button("(Cheat) Reset Tutorial", GUILayout.Height(_buttonHeight)))
		{
			MainThreadDispatcher.Post(_ =>
			{
				Debug.Log("NetworkManager.Instance.loginId : " + NetworkManager.Instance.loginId);
				querying = NetworkCheats
					.Instance.TutorialReset(NetworkManager.Instance.loginId)
					.Subscribe(
						(ack) => {Debug.Log("Done");},
						(ex) => {
							Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
							Debug.LogException(ex);
							querying = null;
						},
						() => {querying = null;}
					);
			}, null);
		}
		if (GUILayout.Button("(Cheat) Reset Retentions", GUILayout.Height(_buttonHeight)))
		{
			MainThreadDispatcher.Post(_ =>
			{
				// Unlike the tutorial reset, this subscription has no onCompleted handler, so
				// querying is cleared in onNext instead.
				querying = NetworkCheats
					.Instance.ResetRetention(NetworkManager.Instance.loginId)
					.Subscribe((ack) => {
							Debug.Log(ack);
							querying = null;
						},
						(ex) => {
							Debug.LogError(ex);
							Debug.LogException(ex);
							querying = null;
						}
					);
			}, null);
		}
		if (GUILayout.Button("Buy Lucci", GUILayout.Height(_buttonHeight)))
		{
			MainThreadDispatcher.Post(_ =>
			{
				// Buys shop entry 23 through the regular ShopBuy request; the next two buttons
				// differ only in the id they send.
				querying = MVP.MonoSingleton<MVP.NetworkManager>
					.Instance.ShopBuy(new ixtaro.CSShopBuy {
						id = 23
					}, (ack) => {
						Debug.Log("Done");
						querying = null;
					}
					, (ex) => {
						Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
						Debug.LogException(ex);
						querying = null;
					}
					, true
				);
			}, null);
		}
		if (GUILayout.Button("Buy Cash", GUILayout.Height(_buttonHeight)))
		{
			MainThreadDispatcher.Post(_ =>
			{
				querying = MVP.MonoSingleton<MVP.NetworkManager>
					.Instance.ShopBuy(new ixtaro.CSShopBuy {
						id = 8,
					}, (ack) => {
						Debug.Log("Done");
						querying = null;
					}
					, (ex) => {
						Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
						Debug.LogException(ex);
						querying = null;
					}
					, true
				);
			}, null);
		}

		if (GUILayout.Button("Buy Clover", GUILayout.Height(_buttonHeight)))
		{
			MainThreadDispatcher.Post(_ =>
			{
				querying = MVP.MonoSingleton<MVP.NetworkManager>
					.Instance.ShopBuy(new ixtaro.CSShopBuy {
						id = 28,
					}, (ack) => {
						Debug.Log("Done");
						querying = null;
					}
					, (ex) => {
						Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
						Debug.LogException(ex);
						querying = null;
					}
					, true
				);
			}, null);
		}

        NoticeEditor();
    }

    /// <summary>
    /// Notice editor with seven schedule text fields and a list of notice text lines that grows and
    /// shrinks by one. Send Notice parses the fields into a UTC timestamp and sends the schedule
    /// with the lines through NetworkCheats.
    /// </summary>
    void NoticeEditor()
    {
        GUILayout.Label("Notice", GUILayout.Height(50));

        GUILayout.BeginHorizontal();
        GUILayout.Label("ShowTime : ", GUILayout.Height(25), GUILayout.Width(100));
        _noticeShowTime = GUILayout.TextField(_noticeShowTime, GUILayout.Height(25));
        GUILayout.Label("RepeatTime : ", GUILayout.Height(25), GUILayout.Width(100));
        _noticeRepeatTime = GUILayout.TextField(_noticeRepeatTime, GUILayout.Height(25));
        GUILayout.Label("Year : ", GUILayout.Height(25), GUILayout.Width(100));
        _noticeYear = GUILayout.TextField(_noticeYear, GUILayout.Height(25));
        GUILayout.Label("Month : ", GUILayout.Height(25), GUILayout.Width(100));
        _noticeMonth = GUILayout.TextField(_noticeMonth, GUILayout.Height(25));
        GUILayout.Label("Day : ", GUILayout.Height(25), GUILayout.Width(100));
        _noticeDay = GUILayout.TextField(_noticeDay, GUILayout.Height(25));
        GUILayout.Label("Hour : ", GUILayout.Height(25), GUILayout.Width(100));
        _noticeHour = GUILayout.TextField(_noticeHour, GUILayout.Height(25));
        GUILayout.Label("Minute : ", GUILayout.Height(25), GUILayout.Width(100));
        _noticeMinute = GUILayout.TextField(_noticeMinute, GUILayout.Height(25));
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Plus Notice Text", GUILayout.Height(_buttonHeight)))
        {
            // Grows the array by one. The count goes up first, the old entries are copied across,
            // and the new last entry starts empty. On the first press the old array is null, but
            // the copy loop runs zero times, so it is never read.
            _noticeTextCount++;
            _preNoticeTextArray = _noticeTextArray;
            _noticeTextArray = new string[_noticeTextCount];

            for(int i=0; i<_noticeTextCount-1; i++)
            {
                _noticeTextArray[i] = _preNoticeTextArray[i];
            }
            _noticeTextArray[_noticeTextCount-1] = string.Empty;
        }
        // The Button call comes first, so the button is always drawn; the count check then ignores
        // a click at 0, so the array never gets a negative size. Removing drops the last line:
        // with three lines, the first two are kept.
        if (GUILayout.Button("Minus Notice Text", GUILayout.Height(_buttonHeight)) && _noticeTextCount > 0)
        {
            _noticeTextCount--;

            _preNoticeTextArray = _noticeTextArray;
            _noticeTextArray = new string[_noticeTextCount];

            for (int i = 0; i < _noticeTextCount; i++)
            {
                _noticeTextArray[i] = _preNoticeTextArray[i];
            }
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginVertical();
        for (int i=0; i<_noticeTextCount; i++)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(string.Format("NoticeText_{0} : ", i+1), GUILayout.Height(25), GUILayout.Width(100));
            // Each text field writes straight back into its array slot, so edits persist in
            // _noticeTextArray between frames.
            _noticeTextArray[i] = GUILayout.TextField(_noticeTextArray[i], GUILayout.Height(25));
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();

        if (GUILayout.Button("Send Notice", GUILayout.Height(_buttonHeight)))
        {
            // This runs synchronously in the GUI pass. A blank or non-numeric field makes
            // int.Parse throw FormatException, and an out-of-range value such as month 13 makes
            // the DateTime constructor throw ArgumentOutOfRangeException. Either exception reaches
            // the catch in DrawAPITools.
            DateTime dt = new DateTime(int.Parse(_noticeYear), int.Parse(_noticeMonth), int.Parse(_noticeDay),
                                       int.Parse(_noticeHour), int.Parse(_noticeMinute), 0);
            // The new DateTime has Kind Unspecified, which ToUniversalTime treats as local time:
            // 12:00 entered on a machine at UTC+9 becomes 03:00 UTC.
            dt = dt.ToUniversalTime();

            double _timeStamp = ConvertToTimestamp(dt);

            MainThreadDispatcher.Post(_ =>
            {
                // The timestamp is truncated to uint. ShowTime and RepeatTime are parsed here,
                // inside the posted action, so a bad value in those two fields throws later,
                // outside the try in DrawAPITools.
                querying = NetworkCheats.Instance
                    .SendNotice((uint)_timeStamp,
                                int.Parse(_noticeShowTime),
                                int.Parse(_noticeRepeatTime),
                                _noticeTextArray)
                    .Subscribe(
                        ack =>
                        {
                            Debug.Log("Done");
                            _timeStamp = 0;
                        },
                        ex =>
                        {
                            Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                            Debug.LogException(ex);
                            querying = null;
                            _timeStamp = 0;
                        },
                        () => {
                            querying = null;
                            _timeStamp = 0;
                        }
                    );
            }, null);
        }
    }

    /// <summary>
    /// Returns seconds since 1970-01-01 as a double. The subtraction ignores DateTime Kind, so
    /// callers must pass a UTC value. 1970-01-02 00:00 gives 86400.
    /// </summary>
    private double ConvertToTimestamp(DateTime value)
    {
        return (value - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
    }

    /// <summary>
    /// Builds the enhance material labels and their inventory keys once. The filtered query is lazy
    /// and enumerated twice, once for labels and once for keys. Both passes walk InventoryRecords
    /// in the same order with nothing in between, so label i and key i refer to the same record.
    /// </summary>
    private void _updateMaterialsToEnhance()
    {
        if (materialNames == null) {
            var materials = MVP.ModelManager.Instance.InventoryRecords.Where(inven => MVP.Singleton<MVP.ModelManager>.Instance.ItemDescsMaster.ContainsKey(inven.Value.item_id));
            materialNames = materials.Select(inven => {
                var item_name = MVP.Singleton<MVP.ModelManager>.Instance.ItemDescsMaster[inven.Value.item_id].item_name;
                var item_id = inven.Value.item_id;
                var item_idx = inven.Value.item_idx;
                var item_level = inven.Value.item_level.Value;
                var enhance_probability = 0;
                return string.Format("{0} (ID:{1},Idx:{2}, Lv.{3}) {4}%", item_id, item_name, item_idx, item_level, enhance_probability);
            }).ToArray();
            materialItemIndices = materials.Select(inven => { return inven.Key; }).ToArray();
        }
    }

    /// <summary>
    /// Inventory tab: extend inventory, a gacha purchase, character switching, a category filter
    /// and the current character's equipped parts. Then one row per inventory item, with Sell and,
    /// for a chosen category, Equip, unless a character already uses the item.
    /// </summary>
    void _onDrawInventory()
    {
        _updateMaterialsToEnhance();

        if (GUILayout.Button("Extend Inventory", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                querying = MVP.MonoSingleton<MVP.NetworkManager>
                    .Instance.InvenSize(
                        new CSShopBuyInvenSize {},
                        (ack) => {
                            Debug.LogWarning("ack : " + ack);
                            querying = null;
                        },
                        ex => {
                            Debug.LogException(ex);
                            querying = null;
                        }
                        , true
                    );
            }, null);
        }

        if (GUILayout.Button("Buy HighGrade Gacha", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                querying = MVP.MonoSingleton<MVP.NetworkManager>
                    .Instance.ShopBuy(new ixtaro.CSShopBuy {
                        id = 33,
                    }, (ack) => {
                        Debug.Log("Done");
                        querying = null;
                    }
                    , ex => {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                        querying = null;
                    }
                    , true
                );
            }, null);
        }

        // The active slot is copied once per pass, so every Equip request posted below sends the
        // character that was active when the row was drawn.
        var currentCharacterSlot = (int)Models.ActiveCharacterSlot.Value;
        var currentCharacterSlotNum = currentCharacterSlot + 1;
        GUILayout.Label("Change Character");
        foreach (var charaPair in MVP.ModelManager.Instance.CharacterStatusRecords)
        {
            // Adding one on both sides leaves this equal to comparing the record key with the
            // active slot. The active character gets a label and the rest get buttons.
            if ((int)charaPair.Key + 1 != currentCharacterSlotNum)
            {
                if (GUILayout.Button(Models.CharacterDescriptionsMaster[charaPair.Value.char_id.Value].name, GUILayout.Height(_buttonHeight)))
                {
					MainThreadDispatcher.Post(_ => {
						querying = NetworkManager.Instance.ChangeCharacter(new CSCharChange { char_slot = (int)charaPair.Key },
							(ack) =>
							{
								Debug.Log("Done");
								querying = null;
							},
							(Exception ex) =>
							{
								Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
								Debug.LogException(ex);
								querying = null;
							},
							true);
					}, null);
                }
            }
            else
            {
                GUILayout.Label(Models.CharacterDescriptionsMaster[charaPair.Value.char_id.Value].name + "(Selected)");
            }
        }

        MVP.EditorTools.DrawSeparator();

        GUILayout.Label("Equip Category");
        // Six names in five columns make two rows squeezed into one _buttonHeight of 40 pixels.
        slotTypeIndex = GUILayout.SelectionGrid(slotTypeIndex, slotTypeNames, 5, GUILayout.Height(_buttonHeight));

        MVP.EditorTools.DrawSeparator();

        var charaInfo = ReactivePbCharacterController.Current(Models.CharacterStatusRecords);
        GUILayout.Label(string.Format("Wing index: id:{0} idx:{1}", ReactivePbCharacterController.GetWingItemId(charaInfo), ReactivePbCharacterController.GetWingItemIndex(charaInfo)));
        GUILayout.Label(string.Format("Hat index: id:{0} idx:{1}", ReactivePbCharacterController.GetHatItemId(charaInfo), ReactivePbCharacterController.GetHatItemIndex(charaInfo)));
        GUILayout.Label(string.Format("Bubble index: id:{0} idx:{1}", ReactivePbCharacterController.GetBubbleItemId(charaInfo), ReactivePbCharacterController.GetBubbleItemIndex(charaInfo)));
        GUILayout.Label(string.Format("Sha index: id:{0} idx:{1}", ReactivePbCharacterController.GetShashashaItemId(charaInfo), ReactivePbCharacterController.GetShashashaItemIndex(charaInfo)));

        // Counts every inventory record, including those the category filter below hides.
        GUILayout.Label("ItemCount : " + MVP.ModelManager.Instance.InventoryRecords.Count);
        foreach (var itemPair in MVP.ModelManager.Instance.InventoryRecords)
        {
            int itemIndex = itemPair.Value.item_idx;
            int itemId = itemPair.Value.item_id;

            var level = itemPair.Value.item_level;

            GUILayout.BeginHorizontal();

            Galnetix.ItemMaster itemMaster;
            if (MVP.ModelManager.Instance.ItemsMaster.TryGetValue(itemId, out itemMaster))
            {
                // Index 0 shows everything. Otherwise the item's type must equal the lowercased
                // category name, so index 1 shows only items of type hat.
                if (this.slotTypeIndex == 0 || itemMaster.type == slotTypeNames[slotTypeIndex].ToLower())
                {
                    MVP.EditorTools.DrawFieldOnGUI(
                        itemMaster.name + "(" + itemMaster.id + ", Lv." + level + " #" + itemIndex + ")x" + itemPair.Value.item_count,
                        itemPair.Value
                    );

                    // Collects every character whose slots hold this inventory index. Only the
                    // first is named, and an item in use gets no Sell or Equip button.
                    var usingCharacters = Models.CharacterStatusRecords.Where(
                        seek =>
                        {
                            return ! (ReactivePbCharacterController.GetItemUsage(seek.Value, itemIndex) == ixtaro.SlotType.ST_UNEQUIPPED);
                        }
                    );
                    if (usingCharacters.Any())
                    {
                        var character = usingCharacters.First();
                        GUILayout.Label("Using by " + Models.CharacterDescriptionsMaster[character.Value.char_id.Value].name, GUILayout.Width(_buttonWidth));
                    }
                    else
                    {
                        // Sell copies the inventory index before posting, so the request carries
                        // this row's item.
                        if (GUILayout.Button("Sell", GUILayout.Width(70), GUILayout.Height(_buttonHeight)))
                        {
                            var itemIndexValue = itemIndex;
                            MainThreadDispatcher.Post(_ =>
                            {
                                querying = NetworkManager.Instance.SellItem(
                                    new CSItemSell {
                                        item_idx = itemIndexValue
                                    },
                                    (ack) =>
                                    {
                                        Debug.Log("Sell done");
                                        querying = null;
                                    },
                                    (Exception ex) =>
                                    {
                                        Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                                        Debug.LogException(ex);
                                        querying = null;
                                    },
                                    true);
                            }, null);
                        }

                        int requiredLucci = 0;
                        int enhanceProbabilityForUI = 0;
                        int weightedMileageBasisPriceForUI = 0;
                        // Errors from the master lookups are logged and the row still draws, with
                        // the values left at 0.
                        try
                        {
                            // UI inform for upgrade
                            if (itemIndex > 0 && selectedMaterialIndexForEnhance >= 0)
                            {
                                if (Models.InventoryRecords.ContainsKey(itemIndex))
                                {
                                    // The ratio is scaled to a whole percent by truncation: 0.375
                                    // becomes 37.
                                    enhanceProbabilityForUI = (int)(Galnetix.ItemEnhanceProbabilityMasterController.GetProbabilityRatioByItemInventoryIndex(MVP.Singleton<MVP.ModelManager>.Instance.ItemEnhanceProbabilitiesMaster, itemIndex, selectedMaterialIndexForEnhance) * 100);
                                }
                            }

                            // Divides by 100. A mileage basis point of
                            // 2500 gives 25.
                            weightedMileageBasisPriceForUI = (ModelManager.Instance.ItemEnhanceMileageBasisPoint.Value / 100);

                            // Items with an index of 0 or less skip the lookup and keep a required
                            // lucci of 0.
                            requiredLucci = (itemIndex <= 0) ? 0 : Galnetix.ItemEnhanceRequiredLucciMasterController.GetRequiredLucciByItemInventoryIndex(MVP.Singleton<MVP.ModelManager>.Instance.ItemEnhanceRequiredLucciesMaster, itemIndex);
                        }
                        catch (Exception ex)
                        {
                            Debug.LogException(ex);
                        }

                        // Shown only for a specific category. slotTypeIndex is read when the
                        // posted action runs, so the slot sent is index + 1 of the category
                        // selected at that moment; the character slot and item index are copied at
                        // click time.
                        if (slotTypeIndex != 0 && GUILayout.Button("Equip", GUILayout.Width(70), GUILayout.Height(_buttonHeight)))
                        {
                            var itemIndexValue = itemIndex;
                            var currentCharacterSlotValue = currentCharacterSlot;
                            MainThreadDispatcher.Post(_ =>
                            {
                                querying = NetworkManager.Instance.EquipItem(
                                    new CSItemEquip {
                                        char_slot = currentCharacterSlotValue,
                                        item_idx = itemIndexValue,
                                        equipslot = (ixtaro.SlotType)(slotTypeIndex + 1),
                                    },
                                    (ack) =>
                                    {
                                        Debug.Log("Equip done");
                                        querying = null;
                                    },
                                    (Exception ex) =>
                                    {
                                        Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                                        Debug.LogException(ex);
                                        querying = null;
                                    },
                                    true);
                            }, null);
                        }
                    }
                }
            }

            GUILayout.EndHorizontal();
        }
    }

    /// <summary>
    /// Mailbox tab: cheat buttons that mail fixed items, random currency amounts or random typed
    /// items to the logged-in user, a free-form id list, and then the mailbox itself.
    /// </summary>
    void _onDrawMailbox()
    {
        if (GUILayout.Button("Cheat HG Treasure box"))
        {
            MainThreadDispatcher.Post(_ => _cheatSpecifyItemByMail(
                5001,
                1, 1
            ), null);
        }
        if (GUILayout.Button("Cheat NG Treasure box"))
        {
            MainThreadDispatcher.Post(_ => _cheatSpecifyItemByMail(
                5003,
                1, 1
            ), null);
        }
        if (GUILayout.Button("Cheat random Lucci Mail"))
        {
            // Random.Range with int bounds excludes the upper one, so the amount is 100 to 9999.
            MainThreadDispatcher.Post(_ => _cheatSpecifyItemByMail(
                (int)BnbItemType.Lucci,
                UnityEngine.Random.Range(100, 10000), 1
            ), null);
        }
        if (GUILayout.Button("Cheat random Clover Mail"))
        {
            MainThreadDispatcher.Post(_ => _cheatSpecifyItemByMail(
                (int)BnbItemType.Clover,
                UnityEngine.Random.Range(100, 10000), 1
            ), null);
        }
        if (GUILayout.Button("Cheat random friendship coin Mail"))
        {
            MainThreadDispatcher.Post(_ => _cheatSpecifyItemByMail(
                (int)BnbItemType.FriendShipCoin,
                UnityEngine.Random.Range(100, 10000), 1
            ), null);
        }
        if (GUILayout.Button("Cheat random cash coin Mail"))
        {
            MainThreadDispatcher.Post(_ => _cheatSpecifyItemByMail(
                (int)BnbItemType.Cash,
                UnityEngine.Random.Range(100, 10000), 1
            ), null);
        }
        if (GUILayout.Button("Cheat random ladder coin Mail"))
        {
            MainThreadDispatcher.Post(_ => _cheatSpecifyItemByMail(
                (int)BnbItemType.LadderCoin,
                UnityEngine.Random.Range(100, 10000), 1
            ), null);
        }
        if (GUILayout.Button("Cheat random bubble Mail"))
        {
            MainThreadDispatcher.Post(_ => _cheatSpecifyTypedItemByMail(
                "bubble", 1, 6, 1
            ), null);
        }
        if (GUILayout.Button("Cheat random hat Mail"))
        {
            MainThreadDispatcher.Post(_ => _cheatSpecifyTypedItemByMail(
                "hat", 1, 6, 1
            ), null);
        }
        if (GUILayout.Button("Cheat random wing Mail"))
        {
            MainThreadDispatcher.Post(_ => _cheatSpecifyTypedItemByMail(
                "wing", 1, 6, 1
            ), null);
        }
        if (GUILayout.Button("Cheat random shashasha Mail"))
        {
            // Base class 0 drops the class filter, so any item of type sha can be picked, and
            // growth class 0 is sent as its class.
            MainThreadDispatcher.Post(_ => _cheatSpecifyTypedItemByMail(
                "sha", 0, 0, 1
            ), null);
        }
        if (GUILayout.Button("Cheat random material Mail"))
        {
            MainThreadDispatcher.Post(_ => _cheatSpecifyTypedItemByMail(
                "material", 1, 6, 1
            ), null);
        }
        // Sends the same arguments as the random bubble button above; the hat, wing and material
        // buttons that follow repeat their earlier counterparts in the same way.
        if (GUILayout.Button("Cheat random 1->6 starred bubble Mail"))
        {
            MainThreadDispatcher.Post(_ => _cheatSpecifyTypedItemByMail(
                "bubble", 1, 6, 1
            ), null);
        }
        if (GUILayout.Button("Cheat random 1->6 starred hat Mail"))
        {
            MainThreadDispatcher.Post(_ => _cheatSpecifyTypedItemByMail(
                "hat", 1, 6, 1
            ), null);
        }
        if (GUILayout.Button("Cheat random 1->6 starred wing Mail"))
        {
            MainThreadDispatcher.Post(_ => _cheatSpecifyTypedItemByMail(
                "wing", 1, 6, 1
            ), null);
        }

        if (GUILayout.Button("Cheat random 1->6 starred material Mail"))
        {
            MainThreadDispatcher.Post(_ => _cheatSpecifyTypedItemByMail(
                "material", 1, 6, 1
            ), null);
        }

        GUILayout.BeginHorizontal();
        // Replaces the text area's contents with the clipboard text.
        if (GUILayout.Button("Paste", GUILayout.Width(50)))
        {
            _cheatMailCandidates = ClipBoard.text;
        }
        _cheatMailCandidates = GUILayout.TextArea(_cheatMailCandidates);
        if (GUILayout.Button("Cheat item mails"))
        {
            MainThreadDispatcher.Post(_ => {
                // Parsing happens in the posted action, where "5001, 5003" becomes {5001, 5003}
                // after Trim. An empty box or any non-numeric entry throws FormatException outside
                // the try in DrawAPITools, so the exception view is not triggered.
                var ids = _cheatMailCandidates.Split(',')
                    .Select(id_string => int.Parse(id_string.Trim()))
                    .ToArray();
                _cheatSpecifiedItemByMail(ids);
            }, null);
        }
        GUILayout.EndHorizontal();

        _drawMailboxList();
    }

    /// <summary>
    /// Mails one item to the current login id with the given amount and class, stamped with the
    /// current UTC time. querying is cleared on the first value or on error.
    /// </summary>
    private void _cheatSpecifyItemByMail(int item_id, int amount = 1, int class_id = 1)
    {
        querying = NetworkCheats
            .Instance.AddMail(
                NetworkManager.Instance.loginId,
                "cheat mail",
                item_id, amount, class_id,
                System.DateTime.UtcNow
            )
            .Subscribe(
                _ => {
                    querying = null;
                },
                ex => {
                    Debug.LogError(ex);
                    Debug.LogException(ex);
                    querying = null;
                }
            );
    }
    /// <summary>
    /// Picks a random item of the given type and sends it by mail, with growth_class_id as its
    /// class. base_class_id is clamped to 0..6, and 0 accepts any class: type bubble with base 1
    /// picks only among bubble items of class 1. With no match it throws InvalidProgramException
    /// naming the type.
    /// </summary>
    private void _cheatSpecifyTypedItemByMail(string type = "bubble", int base_class_id = 1, int growth_class_id = 6, int amount = 1)
    {
        base_class_id = Mathf.Clamp(base_class_id, 0, 6);
        var validItemCandidates =
            ModelManager.Instance.ItemsMaster
            .Where(item => {
                return item.Value.type == type && (base_class_id == 0 || item.Value.class_id == base_class_id);
            })
            .ToArray();
        if (validItemCandidates.Length > 0) {
            var itemMasterCandi = validItemCandidates[UnityEngine.Random.Range(0, validItemCandidates.Length)];
            querying = NetworkCheats.Instance.AddMail(
                NetworkManager.Instance.loginId,
                "cheat mail",
                itemMasterCandi.Value.id, amount, growth_class_id,
                System.DateTime.UtcNow
            ).Subscribe(
                _ => {
                    querying = null;
                },
                ex => {
                    Debug.LogError(ex);
                    Debug.LogException(ex);
                    querying = null;
                }
            );
        } else {
            throw new System.InvalidProgramException("type:" + type);
        }
    }
    /// <summary>
    /// Mails each id that ItemMasterController.Get resolves, with that item's own class and an
    /// amount of 1; ids with no master entry are skipped and collected for a warning.
    /// </summary>
    private void _cheatSpecifiedItemByMail(int[] ids)
    {
        var validItemCandidates = new List<System.IObservable<string>>();
        var ids_in_candidates = new List<int>();
        foreach (var id in ids)
        {
            var masterCandi = Galnetix.ItemMasterController.Get(
                MVP.Singleton<MVP.ModelManager>.Instance.ItemsMaster,
                id
            );
            if (masterCandi == null) {
                continue;
            }
            ids_in_candidates.Add(id);
            validItemCandidates.Add(NetworkCheats.Instance.AddMail(
                NetworkManager.Instance.loginId,
                "cheat mail",
                id, 1, masterCandi.class_id,
                System.DateTime.UtcNow
            ));
        }
        {
            // Except also removes duplicates, so ids {5001, 7, 7} with 7 unknown produce a warning
            // that lists 7 once.
            var invalids = ids.Except(ids_in_candidates);
            if (invalids.Any()) {
                Debug.LogWarning("[UniMVP] these items has been excepted : " + string.Join(",", invalids.Select(id => id.ToString()).ToArray()));
            }
            // Concat subscribes to each AddMail observable only after the one before it completes,
            // so the mails go out in list order.
            querying = UniRx.Observable
                .Concat(validItemCandidates.ToArray())
                .Subscribe(
                    _ => {
                        querying = null;
                    },
                    ex => {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                        querying = null;
                    }
                );
        }
    }

    /// <summary>
    /// Fetches mailbox type 0 of mail type 0 and lists each mail with its sender, the item name
    /// when ItemsMaster knows the id, and the count. Receive and Receive All are sent directly
    /// inside the GUI pass.
    /// </summary>
    void _drawMailboxList()
    {
		if (GUILayout.Button("Bring List (Tcp)", GUILayout.Height(_buttonHeight)))
        {
			MainThreadDispatcher.Post(_ => {
				querying = NetworkManager
					.Instance.MailList(
						new CSMailList{
							mail_type = 0,
							mailbox_type = 0
						}
						, (SCMailList ack) => {
							Debug.Log("Brought mail list");
							querying = null;
						}
						, (Exception ex) => {
							Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
							Debug.LogException(ex);
							querying = null;
						}
						, true
					);
			}, null);
        }

		// When MailsRecord is null the list is skipped and only the buttons are drawn.
		var mails = ModelManager.Instance.MailsRecord;
		if (mails != null)
		{
			foreach (var mail in mails)
			{
				GUILayout.BeginHorizontal();

				if (ModelManager.Instance.ItemsMaster.ContainsKey(mail.item_id))
				{
					GUILayout.Label(
                        mail.from + ": " +
                        ModelManager.Instance.ItemsMaster[mail.item_id].name + "(" + mail.item_count + ")"
					);
				}
				else
				{
					GUILayout.Label(mail.from + ": ? (" + mail.item_count + ")");
				}

				if (GUILayout.Button("Receive (Tcp)", GUILayout.Width(100), GUILayout.Height(_buttonHeight)))
				{
					// A receive request names the mail's own box type and carries a one-element id
					// list.
					var req = new CSMailReceive { mailbox_type = mail.boxType };
					req.mail_id_list.Add(mail.mail_id);
					querying = NetworkManager
						.Instance.ReceiveMail(req, (ack) =>
						{
							Debug.Log("mail received");
							querying = null;
						}
						, (ex) => {
							Debug.LogError(ex);
							Debug.LogException(ex);
							querying = null;
						}
						, true
					);
				}

				GUILayout.EndHorizontal();
			}
		}

        if (GUILayout.Button("Receive All System Mail (Tcp)", GUILayout.Height(_buttonHeight)))
        {
			querying = NetworkManager
				.Instance.ReceiveMailAll(
					ixtaro.MailBoxType.MBT_SYSTEM,
					(SCMailReceive ack) => {
						Debug.Log("all mail received from system");
						querying = null;
					},
					(Exception ex) => {
						Debug.LogError(ex);
						Debug.LogException(ex);
						querying = null;
					}
					, true
				);
        }
    }
    /// <summary>
    /// Sums item_count per item id over all inventory stacks: stacks of item 7 holding 3 and 5 give
    /// 8. The map is rebuilt only when it is null.
    /// </summary>
    void _refreshItemCounts()
    {
        if (manufactureItemCountingMap == null)
        {
            manufactureItemCountingMap = new System.Collections.Generic.Dictionary<int, int>();
            foreach (var pair in Models.InventoryRecords)
            {
                if (manufactureItemCountingMap.ContainsKey(pair.Value.item_id))
                {
                    manufactureItemCountingMap[pair.Value.item_id] += pair.Value.item_count.Value;
                }
                else
                {
                    manufactureItemCountingMap[pair.Value.item_id] = pair.Value.item_count.Value;
                }
            }
        }
    }
    /// <summary>
    /// Draws one row per recipe in RecipesMaster, showing the result's current count, each used
    /// material as owned/needed, and lucci as owned/needed. A recipe whose result or any non-zero
    /// material is missing from ItemsMaster is shown as raw data. A recipe the player cannot afford
    /// is a plain label, and the rest become Make buttons.
    /// </summary>
    void _onDrawManufacture()
    {
        _refreshItemCounts();
		foreach (var recipePair in Models.RecipesMaster)
		{
			Galnetix.ItemMaster result_item;
			Galnetix.ItemMaster material1 = null, material2 = null, material3 = null;
			// A material id of 0 marks an unused slot and skips its lookup, leaving that material
			// null. The label code below checks the id again before touching it.
			if (!( Models.ItemsMaster.TryGetValue(recipePair.Value.reward_id, out result_item)
				&& (recipePair.Value.material1 == 0 || Models.ItemsMaster.TryGetValue(recipePair.Value.material1, out material1))
				&& (recipePair.Value.material2 == 0 || Models.ItemsMaster.TryGetValue(recipePair.Value.material2, out material2))
				&& (recipePair.Value.material3 == 0 || Models.ItemsMaster.TryGetValue(recipePair.Value.material3, out material3)) ))
			{
				MVP.EditorTools.DrawFieldOnGUI("Unavailable Info", recipePair.Value);
				continue;
			}
            int currenttResultItemCount = 0;
			int currentItemCount1 = 0;
			int currentItemCount2 = 0;
			int currentItemCount3 = 0;
            // TryGetValue leaves a count at 0 for items the player does not own, including the
            // unused id 0.
            manufactureItemCountingMap.TryGetValue(recipePair.Value.reward_id, out currenttResultItemCount);
            manufactureItemCountingMap.TryGetValue(recipePair.Value.material1, out currentItemCount1);
            manufactureItemCountingMap.TryGetValue(recipePair.Value.material2, out currentItemCount2);
            manufactureItemCountingMap.TryGetValue(recipePair.Value.material3, out currentItemCount3);
			// For a result owned once, a material held 3 of 5, and 200 lucci against a cost of
			// 100, the label reads Result(1) = (Material(3/5) $200/100).
			string label = result_item.name + "(" + currenttResultItemCount + ") = (";
			if (recipePair.Value.material1 > 0)
				label += material1.name + "(" + currentItemCount1 + "/" + recipePair.Value.count1 + ") ";
			if (recipePair.Value.material2 > 0)
				label += material2.name + "(" + currentItemCount2 + "/" + recipePair.Value.count2 + ") ";
			if (recipePair.Value.material3 > 0)
				label += material3.name + "(" + currentItemCount3 + "/" + recipePair.Value.count3 + ") ";
			label += "$" + Models.UserStatusRecord.lucci.Value + "/" + recipePair.Value.need_lucci;
            label += ")";

			// Any short material or lucci blocks the button: needing 5 of a material while holding
			// 3 shows the label without a Make button.
			if ((recipePair.Value.material1 > 0 && currentItemCount1 < recipePair.Value.count1) ||
				(recipePair.Value.material2 > 0 && currentItemCount2 < recipePair.Value.count2) ||
				(recipePair.Value.material3 > 0 && currentItemCount3 < recipePair.Value.count3) ||
				(Models.UserStatusRecord.lucci.Value < recipePair.Value.need_lucci))
			{
				GUILayout.BeginHorizontal();
				GUILayout.Label(label);
				GUILayout.EndHorizontal();
				continue;
			}

			if (GUILayout.Button("Make " + label, GUILayout.Height(_buttonHeight)))
			{
				// The recipe id is copied before posting, so the request carries this row's
				// recipe.
				var recipeId = recipePair.Key;
				MainThreadDispatcher.Post(_ => {
					querying = NetworkManager.Instance.ManufactureItem(
						new CSItemManufacture {
							recipe_id = recipeId,
						},
						(ack) =>
						{
							Debug.Log("Generated");
							querying = null;
							manufactureItemCountingMap = null;
						},
						(Exception ex) =>
						{
							Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
							Debug.LogException(ex);
							querying = null;
						},
						true);
				}, null);
			}
		}
    }

	void _onDrawMission()
	{
        // Clamp keeps the index inside missionTypes. Index 0 draws daily missions and 1 draws
        // progressive ones, with the point rewards above both.
        missionIndex = Mathf.Clamp(GUILayout.SelectionGrid(missionIndex, missionTypes, missionTypes.Length, GUILayout.Height(_buttonHeight)), 0, missionTypes.Length-1);

        _drawDailyMissionPoints();

        if (missionIndex == 0)
        {
            _drawDailyMission();
        }
        else
        {
            _drawProgressiveMission();
        }
	}

    /// <summary>
    /// Five point tiers at 20, 40, 60, 80 and 100. A tier at or below the current points offers its
    /// reward unless rewards[tier - 1] is already true: with 45 points, the 20 and 40 tiers are
    /// eligible. rewards needs at least five entries.
    /// </summary>
    void _drawDailyMissionPoints()
    {
        if (Models.DailyMissionInfoRecords.Value == null) {
            return;
        }
        var rewards = Models.DailyMissionInfoRecords.Value.reward;
        var currentPoints = Models.DailyMissionInfoRecords.Value.point.Value;
        GUILayout.Label(
            "Mission Point : " + currentPoints
        );
        GUILayout.Label(
            "Mission Point Received " + rewards.Aggregate(string.Empty, (merged, x) => merged + "/" + x.ToString())
        );
        for (int i = 1; i <= 5; ++i)
        {
            var pointForGrade = i * 20;
            bool isInBelow = pointForGrade <= currentPoints;
            if (isInBelow)
            {
                const bool RECEIVE = true;
                if (rewards[i - 1] != RECEIVE)
                {
                    if (GUILayout.Button("Receive Mission Point reward : " + pointForGrade, GUILayout.Height(_buttonHeight)))
                    {
                        // A for loop variable is shared by all iterations, so it is copied here to
                        // give the posted lambda this tier's level; reward_level is 1-based.
                        int iStored = i;
                        MainThreadDispatcher.Post(_ => {
                            querying = NetworkManager.Instance
                                .DailyMissionPointReward(
                                    new ixtaro.CSMissionPointReward{
                                        reward_level = iStored
                                    }
                                    , (ack) => {
                                        Debug.Log("Done");
                                        querying = null;
                                    }
                                    , (ex) => {
                                        Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                                        Debug.LogException(ex);
                                        querying = null;
                                    }
                                    , true
                                );
                        }, null);
                    }
                }
                else
                {
                    GUILayout.Label("Mission point reward has been received : " + pointForGrade);
                }
            }
            else
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label("Insuffcient to receive mission point reward of " + pointForGrade);
                GUILayout.EndHorizontal();
            }
        }
    }

    /// <summary>
    /// With no active daily mission it shows fetch, refresh and one Receive button per candidate to
    /// select it. With one active it shows the name and quest, Complete once the count reaches
    /// mission_count, Giveup, and the master data.
    /// </summary>
    void _drawDailyMission()
    {
        if (MVP.ModelManager.Instance.ActiveDailyMissionRecord.Value == null)
        {
            if (GUILayout.Button("Bring list", GUILayout.Height(_buttonHeight)))
            {
                MainThreadDispatcher.Post(_ => {
                    querying = MVP.MonoSingleton<MVP.NetworkManager>
                        .Instance.DailyMissionList(new CSDailyMissionList(), (ack) =>
                        {
                            Debug.Log("Daily Mission List Bring done");
                            querying = null;
                        }
                        , (ex) => {
                            Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                            Debug.LogException(ex);
                            querying = null;
                        }
                        , true
                    );
                }, null);
            }

			if (GUILayout.Button("Refresh Daily Mission", GUILayout.Height(_buttonHeight)))
			{
				MainThreadDispatcher.Post(_ => {
					querying = MVP.MonoSingleton<MVP.NetworkManager>
						.Instance.DailyMissionRefresh(new CSDailyMissionRefresh(), (ack) =>
						{
							Debug.Log("Mission List Refresh Done");
							querying = null;
						}
						, (ex) => {
							Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
							Debug.LogException(ex);
							querying = null;
						}
						, true
						);
				}, null);
			}

            // Candidates whose id is missing from DailyMissionsMaster get a label instead of a
            // button.
            var availables = ModelManager.Instance.DailyMissionCandidateRecords;
            foreach (var entityPair in availables)
            {
                int missionId = (int)entityPair.id.Value;

                GUILayout.BeginHorizontal();

				Galnetix.MissionDailyMaster mission;
				if (ModelManager.Instance.DailyMissionsMaster.TryGetValue(missionId, out mission))
				{
					GUILayout.Label(mission.mission_name);

					if (GUILayout.Button("Receive", GUILayout.Height(_buttonHeight)))
					{
						MainThreadDispatcher.Post(_ => {
							querying = MVP.MonoSingleton<MVP.NetworkManager>
								.Instance.DailyMissionSelect(new CSDailyMissionSelect { mission_id = missionId }, (ack) =>
								{
									Debug.Log("Done");
									querying = null;
								}
								, (ex) => {
									Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
									Debug.LogException(ex);
									querying = null;
								}
								, true
								);
						}, null);
					}
				}
				else
				{
					GUILayout.Label(missionId + " is Unavailable mission but active");
				}

                GUILayout.EndHorizontal();
            }
        }
        else
        {
            // The active mission's id is looked up in DailyMissionsMaster; a missing id gets a
            // label instead of the controls.
            int missionId = (int)MVP.ModelManager.Instance.ActiveDailyMissionRecord.Value.id.Value;

			Galnetix.MissionDailyMaster mission;
			if (ModelManager.Instance.DailyMissionsMaster.TryGetValue(missionId, out mission))
			{
				GUILayout.Label(mission.mission_name);
				GUILayout.Label(mission.mission_quest);

				// Complete appears once the recorded count reaches mission_count: 5 of 5 shows it,
				// 4 of 5 does not.
				if (MVP.ModelManager.Instance.ActiveDailyMissionRecord.Value.count.Value >= mission.mission_count)
				{
					if (GUILayout.Button("Complete", GUILayout.Height(_buttonHeight)))
					{
						MainThreadDispatcher.Post(_ => {
							querying = MVP.MonoSingleton<MVP.NetworkManager>
								.Instance.DailyMissionComplete(new CSDailyMissionComplete(), (ack) =>
								{
									Debug.Log("Daily Mission complete");
									querying = null;
								}
								, (ex) => {
									Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
									Debug.LogException(ex);
									querying = null;
								}
								, true
							);
						}, null);
					}
				}

				if (GUILayout.Button("Giveup", GUILayout.Height(_buttonHeight)))
				{
					MainThreadDispatcher.Post(_ => {
						querying = MVP.MonoSingleton<MVP.NetworkManager>
							.Instance.DailyMissionGiveUp(new CSDailyMissionGiveup(), (ack) =>
							{
								Debug.Log("Daily Mission gave up");
								querying = null;
							}
							, (ex) => {
								Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
								Debug.LogException(ex);
								querying = null;
							}
							, true
						);
					}, null);
				}

				MVP.EditorTools.DrawFieldOnGUI(mission.mission_name, mission);
			}
			else 
			{
				GUILayout.Label(missionId + " is Unavailable mission but active");
			}
        }
    }

    /// <summary>
    /// Progressive missions: a fetch button, then, for each record found in the master, its id,
    /// count/goal with percent, and a Done button once the count reaches the goal.
    /// </summary>
    void _drawProgressiveMission()
    {
        if (GUILayout.Button("Bring list", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ => {
                querying = MVP.MonoSingleton<MVP.NetworkManager>
                    .Instance.MissionList(
                        new CSMissionList(),
                        (ack) => {
                            Debug.Log("Mission List Bring done");
                            querying = null;
                        }
                        , ex => {
                            Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                            Debug.LogException(ex);
                            querying = null;
                        }
                        , true
                    );
            }, null);
        }

        foreach (var entity in MVP.ModelManager.Instance.ProgressiveMissionRecords)
        {
            int missionId = entity.id.Value;

            Galnetix.MissionProgressMaster mission;
            if (MVP.ModelManager.Instance.ProgressiveMissionsMaster.TryGetValue(missionId, out mission))
            {
                GUILayout.BeginHorizontal();

                // Float division keeps the fraction: 3 of 8 gives 0.375, shown as 38 after
                // CeilToInt.
                var ratio = (float)entity.count.Value / (float)mission.mission_count;
                // Capped at 100%. Counts past the goal still
                // show 100.
                var ratioAsPercentage = Mathf.Clamp(Mathf.CeilToInt(ratio * 100), 0, 100);

                GUILayout.Label(entity.id.ToString(), GUILayout.Width(150));
                GUILayout.Label("(" + entity.count + "/" + mission.mission_count + " : " + ratioAsPercentage + "%)", GUILayout.Width(150));

                if (entity.count.Value >= mission.mission_count)
                {
                    if (GUILayout.Button("Done", GUILayout.Height(_buttonHeight)))
                    {
                        MainThreadDispatcher.Post(_ => {
                            querying = MVP.MonoSingleton<MVP.NetworkManager>
                                .Instance.ProgressiveMissionReward(new CSProgressMissionReward{ mission_id = missionId }, (ack) => {
                                    Debug.Log("Mission Reward Received");
                                    querying = null;
                                }
                                , ex => {
                                    Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                                    Debug.LogException(ex);
                                    querying = null;
                                }
                                , true
                            );
                        }, null);
                    }
                }

                GUILayout.EndHorizontal();
            }
            else
            {
                GUILayout.Label(missionId + " is Unavailable mission but active");
            }
        }
	}

    /// <summary>
    /// Draws lobby, room or in-game controls from PVPGameState. GAME_DONE draws nothing beyond the
    /// state label.
    /// </summary>
    void _onDrawPVP()
    {
        GUILayout.Label(MVP.ModelManager.Instance.PVPGameState.ToString());
        switch(MVP.ModelManager.Instance.PVPGameState.Value)
        {
            case Galnetix.PVPGameState.OUT_OF_GAME: this._drawLobby(); break;
            // A room made or joined is SETTING_ROOM or WAITING_ROOM to the match updates, IN_THE_ROOM
            // after a match.
            case Galnetix.PVPGameState.SETTING_ROOM:
            case Galnetix.PVPGameState.WAITING_ROOM:
            case Galnetix.PVPGameState.IN_THE_ROOM: this._drawRoom(); break;
            case Galnetix.PVPGameState.IN_THE_GAME: this._drawInGame(); break;
            case Galnetix.PVPGameState.GAME_DONE: break;
        }
    }

	/// <summary>
	/// Casts the grid index to the match type sent with Create Match and Join Match.
	/// </summary>
	ixtaro.MatchType PVPMatchType {
		get {
			return (ixtaro.MatchType)pvpMatchType;
		}
	}

	/// <summary>
	/// Draws the match type grid plus the map type and map popups. The map id and the map type each
	/// fall back from the value held here, to the value saved in PlayerPrefs, to a clover default.
	/// The four id and label lists are built on first use, each sorted and without duplicates, and
	/// the map popup offers the list for the chosen type.
	/// </summary>
	void _drawPvpMaps()
	{
        pvpMatchType = GUILayout.SelectionGrid(pvpMatchType, pvpMatchTypeKeys, 2, GUILayout.Height(_buttonHeight));
        // Fallback chain for the map id: a positive value already held wins, then a positive value
        // saved under PVP_MAP_ID_STORE, then the stage id ModelManager.GetStageID builds for
        // User_Clover on the Floopy set.
        if (selectingMapId <= 0) {
            selectingMapId = PlayerPrefs.GetInt(PVP_MAP_ID_STORE);
        }
        if (selectingMapId <= 0)
        {
            selectingMapId = ModelManager.Instance.GetStageID(GalvaTor.Map_Mode.User_Clover, GalvaTor.Map_Mapset.Floopy, 1, 0, Galnetix.RandomMapType.UNDEFINED);
        }
        if (selectingMapType <= 0) {
            selectingMapType = PlayerPrefs.GetInt(PVP_MAP_EDITOR_TYPE_STORE);
        }
        if (selectingMapType <= 0)
        {
            selectingMapType = (int)GalvaTor.Map_Mode.User_Clover;
        }
        if (pvpMapListIds == null) {
            pvpMapListIds = MVP.Singleton<MVP.ModelManager>.Instance.NormalPVPAvailableStagesMaster
                .Select(stuff => stuff.stage_id)
                .Distinct()
                .OrderBy(v => v).ToArray();
            // The label is the name of the first master entry with that id, followed by the id.
            // The id came from the same master, so FirstOrDefault always finds an entry.
            pvpMapListKeys = pvpMapListIds
                .Select(stage_id => MVP.Singleton<MVP.ModelManager>.Instance.NormalPVPAvailableStagesMaster.Where(seek => seek.stage_id == stage_id).FirstOrDefault().name + "(" + stage_id + ")")
                .ToArray();
        }
        if (pvpBettingMapListIds == null)
        {
            pvpBettingMapListIds = MVP.Singleton<MVP.ModelManager>.Instance.BettingPVPAvailableStagesMaster
                .Select(stuff => stuff.stage_id)
                .Distinct()
                .OrderBy(v => v).ToArray();
            pvpBettingMapListKeys = pvpBettingMapListIds
                .Select(stage_id => MVP.Singleton<MVP.ModelManager>.Instance.BettingPVPAvailableStagesMaster.Where(seek => seek.stage_id == stage_id).FirstOrDefault().name + "(" + stage_id + ")")
                .ToArray();
        }
        if (pvpRevivalMapListIds == null)
        {
            pvpRevivalMapListIds = MVP.Singleton<MVP.ModelManager>.Instance.RevivalPVPAvailableStagesMaster
                .Select(stuff => stuff.stage_id)
                .Distinct()
                .OrderBy(v => v).ToArray();
            pvpRevivalMapListKeys = pvpRevivalMapListIds
                .Select(stage_id => MVP.Singleton<MVP.ModelManager>.Instance.RevivalPVPAvailableStagesMaster.Where(seek => seek.stage_id == stage_id).FirstOrDefault().name + "(" + stage_id + ")")
                .ToArray();
        }
        if (pvpCloverMapListIds == null)
        {
            pvpCloverMapListIds = MVP.Singleton<MVP.ModelManager>.Instance.CloverPVPAvailableStagesMaster
                .Select(stuff => stuff.stage_id)
                .Distinct()
                .OrderBy(v => v).ToArray();
            pvpCloverMapListKeys = pvpCloverMapListIds
                .Select(stage_id => MVP.Singleton<MVP.ModelManager>.Instance.CloverPVPAvailableStagesMaster.Where(seek => seek.stage_id == stage_id).FirstOrDefault().name + "(" + stage_id + ")")
                .ToArray();
        }
        // Reached only when the fallbacks above left the id at exactly 0. It then takes the lowest
        // normal map id, which requires that list to be non-empty.
        if (selectingMapId == 0) {
            selectingMapId = pvpMapListIds[0];
        }
        selectingMapType = MVP.EditorTools.IntPopup(
            "Map Type",
            selectingMapType, pvpMapTypeKeys, pvpMapTypeIds
        );
        // User_Clover, User_Betting and User_Revival get their own lists; User and any other value
        // use the normal list.
        switch (selectingMapType) {
			case (int)GalvaTor.Map_Mode.User_Clover:
				selectingMapId = MVP.EditorTools.IntPopup("Map", selectingMapId, pvpCloverMapListKeys, pvpCloverMapListIds);
				break;
			case (int)GalvaTor.Map_Mode.User_Betting:
				selectingMapId = MVP.EditorTools.IntPopup("Map", selectingMapId, pvpBettingMapListKeys, pvpBettingMapListIds);
				break;
			case (int)GalvaTor.Map_Mode.User_Revival:
				selectingMapId = MVP.EditorTools.IntPopup("Map", selectingMapId, pvpRevivalMapListKeys, pvpRevivalMapListIds);
				break;
			default:
				selectingMapId = MVP.EditorTools.IntPopup("Map", selectingMapId, pvpMapListKeys, pvpMapListIds);
				break;
		}
	}

    /// <summary>
    /// Lobby: map and type selection, a refresh of available modes, and create or join a match with
    /// the selected type and map. Create and Join are not stored in querying, so the Stop Querying
    /// screen does not appear for them; the room view appears once PVPGameState changes.
    /// </summary>
    void _drawLobby()
    {
        _drawPvpMaps();
		if (GUILayout.Button("Update Available Mode", GUILayout.Height(_buttonHeight)))
		{
			MainThreadDispatcher.Post(_ =>
			{
				querying = NetworkManager.Instance.MatchAvailableModes(
					new ixtaro.CSMatchAvailableModes {},
					ack => {querying = null;},
					ex => {
						Debug.LogError(ex);
						Debug.LogException(ex);
						querying = null;
					}
					, true
				);
			}, null);
        }


        if (GUILayout.Button("Create Match", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                // Both callbacks are null, so nothing is logged here; the outcome is visible only
                // through the PVP models this tab reads.
                NetworkManager.Instance.PVPCreateMatch(new CSCreateMatch { type = PVPMatchType, stage_id = (uint)selectingMapId },
                    null, null, true);
            }, null);
        }
        if (GUILayout.Button("Join Match", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                ixtaro.CSJoinMatch req = new CSJoinMatch
                {
					type = PVPMatchType, stage_id = (uint)selectingMapId,
					stage_idSpecified = true,
				};
                NetworkManager.Instance.PVPJoinMatch(req,
                    (ack) => { Debug.Log("Request Join Match with " + Newtonsoft.Json.JsonConvert.SerializeObject(req)); },
                    (ex) => { Debug.LogException(ex); Debug.LogError(ex); },
                    true
                );
            }, null);
        }
    }

    /// <summary>
    /// Room view: the match info, ready and shopping toggles, gacha buttons while shopping, the
    /// slot list or the friend invitation list, Start for the leader, and Quit. mySlot is the first
    /// slot flagged as this user and stays null when none is.
    /// </summary>
    void _drawRoom()
    {
        var matchInfo = MVP.ModelManager.Instance.PVPRoomMatchInfo.Value;
        GUILayout.Label("Joining a pvp room");
        GUILayout.Label(matchInfo.type.Value.ToString());
        MVP.EditorTools.DrawFieldOnGUI("Room Info", matchInfo);

        var mySlots = matchInfo.slots.Where(slot => slot.me.Value);
        ReactiveMatchSlotInfo mySlot = null;
        if (! mySlots.Any()) {
            GUILayout.Label("Unable to find self slot.");
        } else {
            mySlot = mySlots.First();
            // The button reads Make Not Ready only when ready is both specified and true;
            // otherwise it reads Ready.
            if (GUILayout.Button(mySlot.ready.Value && mySlot.readySpecified.Value ? "Make Not Ready" : "Ready", GUILayout.Height(_buttonHeight)))
            {
                MainThreadDispatcher.Post(_ =>
                {
                    NetworkManager.Instance.PVPToggleMatchReady(new CSToggleMatchReady { }, null, null, false);
                }, null);
            }
        }
        if (GUILayout.Button(!ReactiveMatchSlotInfoController.IsShopping(mySlot) ? "Enable Shopping" : "Disable Shopping", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                NetworkManager.Instance.PVPToggleMatchShopping(new CSToggleMatchShopping { }, null, null, true);
            }, null);
        }
        if (MVP.ModelManager.Instance.UserStatusRecord != null)
        {
            GUILayout.Label("Current Active Gacha Item : " + MVP.ModelManager.Instance.UserStatusRecord.ladder_active_gacha_id);
            GUILayout.Label("Current Buff Gacha Item : " + MVP.ModelManager.Instance.UserStatusRecord.ladder_buff_gacha_id);
        }
        if (ReactiveMatchSlotInfoController.IsShopping(mySlot))
        {
            if (GUILayout.Button("Gacha Active Item", GUILayout.Height(_buttonHeight)))
            {
				MainThreadDispatcher.Post(_ => {
					querying = MVP.MonoSingleton<MVP.NetworkManager>
						.Instance.GachaShopBuy(new ixtaro.CSGachaShopBuy()
						{
							active = true,
							mode = Galnetix.ShopMaster.ShopType.ladder.ToString(),
						}
						, (ack) => {
							Debug.Log("active gacha done");
							querying = null;
						}
						, (ex) => {
							Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
							Debug.LogException(ex);
							querying = null;
						}
						, true
					);
				}, null);
            }
            if (GUILayout.Button("Gacha Buff Item", GUILayout.Height(_buttonHeight)))
            {
				MainThreadDispatcher.Post(_ => {
					querying = MVP.MonoSingleton<MVP.NetworkManager>
						.Instance.GachaShopBuy(new ixtaro.CSGachaShopBuy()
						{
							active = false,
							mode = Galnetix.ShopMaster.ShopType.ladder.ToString(),
						}
						, (ack) => {
							Debug.Log("pvp buff gacha done");
							querying = null;
						}
						, (ex) => {
							Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
							Debug.LogException(ex);
							querying = null;
						}
						, true
					);
				}, null);
            }
        }
        // invitingFriendIndex is set by an Invite button in _drawBasicRoom once the friend list
        // arrives.
        if (invitingFriendIndex < 0)
        {
            _drawBasicRoom(mySlot, matchInfo);
        }
        else
        {
            _drawFriendInvitation();
        }


        if (ReactiveMatchSlotInfoController.IsLeader(mySlot) &&
            GUILayout.Button("Start", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                NetworkManager.Instance.PVPMatchStart(new CSMatchStart { }, null, null, true);
            }, null);
        }
        if (GUILayout.Button("Quit", GUILayout.Height(_buttonHeight)))
        {
            // Quit is subscribed without handlers and is not stored in querying.
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.PVPQuitMatchAsync().Subscribe();
        }
    }

    /// <summary>
    /// Draws one row per slot with a state label and leader and shopping marks. For the leader, it
    /// adds Invite on locked slots and Lock or Unlock on available ones.
    /// </summary>
    void _drawBasicRoom(ReactiveMatchSlotInfo mySlot, ReactiveSCMatchUpdate matchInfo)
    {
        int _slotIndex = 0;
        foreach (var slot in matchInfo.slots)
        {
            // slotIndex is a fresh copy per row, so the Invite and Lock lambdas capture this row's
            // 0-based index. The label below uses the already-incremented counter, so the first
            // row is labeled Slot1 but toggles slot 0.
            int slotIndex = _slotIndex++;
            GUILayout.BeginHorizontal();
            string stateMessage = null;
            // The first match wins: an available slot reads empty even if flagged ready, then
            // ready, then unavailable when availableSpecified is false, otherwise not ready.
            if (slot.availableSpecified.Value && slot.available.Value)
            {
                stateMessage = " (empty)";
            }
            else if (slot.readySpecified.Value && slot.ready.Value)
            {
                stateMessage = " (ready)";
            }
            else if (! slot.availableSpecified.Value)
            {
                stateMessage = " (unavailable)";
            }
            else // not in ready
            {
                stateMessage = " (not ready)";
            }
            var optionalAddition = string.Empty;
            if (!ReactiveMatchSlotInfoController.IsAvailable(slot))
            {
                optionalAddition = string.Format(" (Name: {0})", slot.nickname.Value);
            }
            string additionalAttributes = string.Empty;
            if (ReactiveMatchSlotInfoController.IsLeader(slot))
            {
                additionalAttributes += " (Leader)";
            }
            if (ReactiveMatchSlotInfoController.IsShopping(slot))
            {
                additionalAttributes += " (Shopping)";
            }
            MVP.EditorTools.DrawFieldOnGUI(
                "Slot" + _slotIndex
                + optionalAddition
                + additionalAttributes
                + (slot.me.Value ? " (Me)" : string.Empty)
                + stateMessage,
                slot
            );

            if (mySlot != null && mySlot.leaderSpecified.Value && mySlot.leader.Value)
            {
                if (slot.locked.Value)
                {
                    // A locked slot with a ready deadline above zero is treated as an open
                    // invitation. Otherwise the leader can fetch friends, and the ack switches the
                    // room into the invitation list for this slot.
                    if (ReactiveMatchSlotInfoController.GetReadyDeadline(slot) > 0)
                    {
                        GUILayout.Label("Inviting");
                    }
                    else if (GUILayout.Button("Invite", GUILayout.Height(_buttonHeight)))
                    {
						querying = MVP.MonoSingleton<MVP.NetworkManager>
							.Instance.FriendList(new ixtaro.CSFriendList() {
								need_friends = true, need_friendsSpecified = true,
								need_platform_friends = true, need_platform_friendsSpecified = true,
							}
							, (ack) => {
								Debug.Log("Brought friend list");
								invitingFriendIndex = slotIndex;
								querying = null;
							}
							, (ex) => {
								Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
								Debug.LogException(ex);
								querying = null;
							}
							, true
						);
                    }
                }
                if (ReactiveMatchSlotInfoController.IsAvailable(slot))
                {
                    if (GUILayout.Button(slot.locked.Value ? "Unlock" : "Lock", GUILayout.Height(_buttonHeight)))
                    {
                        MainThreadDispatcher.Post(_ =>
                        {
                            // The slot is sent as the row's 0-based index; the async call is
                            // subscribed without handlers.
                            NetworkManager.Instance.PVPToggleMatchSlotAsync(new CSToggleMatchSlot { slot = (uint)slotIndex }).Subscribe();
                        }, null);
                    }
                }
            }
            GUILayout.EndHorizontal();
        }
    }

    /// <summary>
    /// Friend list for the slot in invitingFriendIndex, with Close to return to the slot list.
    /// </summary>
    void _drawFriendInvitation()
    {
        MVP.EditorTools.DrawSeparator();
        GUILayout.Label("Invite Friends");
        if (GUILayout.Button("Close", GUILayout.Height(_buttonHeight)))
        {
            invitingFriendIndex = -1;
        }
        foreach (var friend in MVP.ModelManager.Instance.GameFriends)
        {
            GUILayout.BeginHorizontal();

            GUILayout.Label(friend.nickname + "(" + friend.login_id + ")");
            if (GUILayout.Button("Invite", GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight)))
            {
                var friendLoginId = friend.login_id;
                MainThreadDispatcher.Post(_ =>
                {
                    // The request reads invitingFriendIndex before the reset to -1 a few lines
                    // below in the same posted action, so the invitation carries the slot and the
                    // view then returns to the slot list.
                    MVP.MonoSingleton<MVP.NetworkManager>
                        .Instance.PVPMatchInvitationRequest(new protocolib.MatchInvitationRequestReq { friend_login_id = friendLoginId, slot_index = invitingFriendIndex }
                        , (ack) => {
                            Debug.Log("Requesting friend : " + friendLoginId);
                        }
                        , (ex) => {
                            Debug.LogError(ex);
                            Debug.LogException(ex);
                        }
                        , true
                    );
                    invitingFriendIndex = -1;
                }, null);
            }
            GUILayout.Button("Send Heart", GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight));
            GUILayout.EndHorizontal();
        }

        // With no game friends a red hint is drawn; GUI.color is restored afterwards so later
        // controls keep their color.
        if (MVP.ModelManager.Instance.GameFriends.Count == 0) {
            var before = GUI.color;
            GUI.color = Color.red;
            GUILayout.Label("Friends is not exists T-T. \nplease improve your relationship.");
            GUI.color = before;
        }

        MVP.EditorTools.DrawSeparator();
    }

    void _drawInGame()
    {
        if (GUILayout.Button("Quit", GUILayout.Height(_buttonHeight)))
        {
            MVP.MonoSingleton<MVP.NetworkManager>.Instance.PVPQuitMatchAsync().Subscribe();
        }
    }

    /// <summary>
    /// Ranking tab: category and lookup grids, buttons to pull and receive season rewards, then the
    /// ranking view of the chosen category.
    /// </summary>
    void _onDrawRanking()
    {
        rankingCategoryViewIndex = GUILayout.SelectionGrid(rankingCategoryViewIndex, rankingCategory, 3, GUILayout.Height(_buttonHeight));
        rankingLookupViewIndex = GUILayout.SelectionGrid(rankingLookupViewIndex, rankingLookup, 2, GUILayout.Height(_buttonHeight));

        if (GUILayout.Button("Pull Season reward", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                querying = NetworkManager.Instance.ShowSeasonReward(
                    new CSSeasonRewardShow { },
                    (ack) =>
                    {
                        Debug.Log("Season reward brought");
                        querying = null;
                    },
                    (ex) =>
                    {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                        querying = null;
                    }
                    , true
                );
            }, null);
        }

        // Receive is offered only while the model reports a season reward above 0; the && keeps
        // the button from being drawn otherwise.
        if (MVP.ModelManager.Instance.PVPAvailableSeasonReward.Value > 0 && GUILayout.Button("Receive Season reward", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                querying = NetworkManager.Instance.SeasonReward(
                    new CSSeasonReward { },
                    (ack) =>
                    {
                        Debug.Log("Season reward received");
                        querying = null;
                    },
                    (ex) =>
                    {
                        Debug.LogError(ex);
						Debug.LogException(ex);
                        querying = null;
                    }
                    , true
                );
            }, null);
        }
        
        switch(rankingCategoryViewIndex)
        {
            case 0: // entire people
			{
				this._drawEntireRanking();
				break;
			}
			case 1: // game friends
			{
				this._drawFriendRanking();
				break;
			}
			case 2: // platform friends
			{
				this._drawPlatformFriendRanking();
				break;
			}
        }
    }

    /// <summary>
    /// Global ranking. The request comes from CSMatchRankingFactory with RT_GLOBAL and false, and
    /// each row has a profile button and the rank fields.
    /// </summary>
    void _drawEntireRanking()
    {
		if (GUILayout.Button("Pull Entire ranks", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ => {
                var factory = new CSMatchRankingFactory();
                var req = factory.Create(
                    ixtaro.RankingType.RT_GLOBAL, false,
                    0, 19
                );
                querying = MVP.MonoSingleton<MVP.NetworkManager>
                    .Instance.MatchGlobalRankList(req, (ack) => {
                        Debug.Log("update done added : " + ack.total_player_count);
                        querying = null;
                    }, (ex) => {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                        querying = null;
                    }
                    , true);
            }, null);
        }

		foreach (var rank in Models.EntireLadderRankingListRecord)
        {
            GUILayout.BeginHorizontal();
            // Each row gets its own profile button, keyed by the row's openid.
            this._drawUserProfileBringer(rank.openid);
            MVP.EditorTools.DrawFieldOnGUI(
                rank.rank + " : " + rank.nickname,
                rank
            );
            GUILayout.EndHorizontal();
        }
	}

    /// <summary>
    /// Game friend ranking. This view and the platform view send the same RT_FRIENDS request and
    /// differ only in the boolean (false here, true there) and in which model list they draw.
    /// </summary>
    void _drawFriendRanking()
    {
        if (GUILayout.Button("Update game friend ranks", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ => {
                var factory = new CSMatchRankingFactory();
                var req = factory.Create(
                    ixtaro.RankingType.RT_FRIENDS, false,
                    0, 99
                );
                querying = MVP.MonoSingleton<MVP.NetworkManager>
                    .Instance.MatchFriendRankList(req
                    , (ack) => {
                        Debug.Log("friend rank sync done");
                        Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(ack));
                        querying = null;
                    }
                    , (ex) => {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                        querying = null;
                    }
                    , true
                );
            }, null);
        }

        switch (this.rankingLookupViewIndex)
        {
			case 0:
			{
				foreach (var rank in Models.GameFriendsLadderPointRankingListRecord)
                {
                    GUILayout.BeginHorizontal();
                    this._drawUserProfileBringer(rank.openid);
                    MVP.EditorTools.DrawFieldOnGUI(
                        rank.rank + " : " + rank.nickname,
                        rank
                    );
                    GUILayout.EndHorizontal();
                }
				break;
			}
        }

    }

    void _drawPlatformFriendRanking()
    {
        if (GUILayout.Button("Update platform friend ranks", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ => {
                var factory = new CSMatchRankingFactory();
                var req = factory.Create(
                    ixtaro.RankingType.RT_FRIENDS, true,
                    0, 99
                );
                querying = MVP.MonoSingleton<MVP.NetworkManager>
                    .Instance.MatchFriendRankList(req
                    , (ack) => {
                        Debug.Log("friend rank sync done");
                        Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(ack));
                        querying = null;
                    }
                    , (ex) => {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                        querying = null;
                    }
                    , true
                );
            }, null);
        }
        switch (this.rankingLookupViewIndex)
        {
			case 0:
			{
				// Platform friend rows have no profile button and no horizontal group, unlike the
				// other two ranking views.
				foreach (var rank in Models.PlatformFriendsLadderPointRankListRecord)
                {
                    MVP.EditorTools.DrawFieldOnGUI(
                        rank.rank + " : " + rank.nickname,
                        rank
                    );
                }
				break;
			}
        }

    }

    /// <summary>
    /// A button that requests the profile for profile_id and logs it as JSON. The id is captured
    /// per row, and the request is not stored in querying.
    /// </summary>
    void _drawUserProfileBringer(string profile_id)
    {
        if (GUILayout.Button("Bring Profile", GUILayout.Width(150)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                MVP.MonoSingleton<MVP.NetworkManager>.Instance
                    .UserProfile(new ixtaro.CSUserProfile
                    {
                        profile_id = profile_id,
                    }, (ack) =>
                    {
                        Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(ack));
                    }, (ex) =>
                    {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                    }
                    , true
                    );
            }, null);
        }
    }
    /// <summary>
    /// Shop tab: a grid of distinct shop types and a purchase button per shop entry of the chosen
    /// type. If ShopsMaster is null or empty on the first draw, the caches stay null and the grid
    /// line throws, which DrawAPITools catches.
    /// </summary>
    void _onDrawShop()
    {
        if (ModelManager.Instance.ShopsMaster != null && ModelManager.Instance.ShopsMaster.Count > 0)
        {
            // Built once: after the first non-null result, later changes to ShopsMaster do not
            // change the grid.
            this.shopNames = this.shopNames ?? ModelManager.Instance.ShopsMaster.Select(shop => shop.Value.shop_type).Distinct().ToArray();
            this.shopNamesEnum = this.shopNamesEnum ?? ModelManager.Instance.ShopsMaster.Select(shop => shop.Value.shop_type_enum).Distinct().ToArray();
        }
        // Clamp guards the index against a shorter list; with three shop types it stays within
        // 0..2.
        this.shopIndex = Mathf.Clamp(GUILayout.SelectionGrid(this.shopIndex, this.shopNames, this.shopNames.Length, GUILayout.Height(_buttonHeight)), 0, this.shopNames.Length - 1);
        var selectingShop = this.shopNamesEnum[this.shopIndex];
        foreach (var pair in MVP.ModelManager.Instance.ShopsMaster)
        {
            // A copy of the entry for the posted lambda, which reads its id and name when it runs.
            var shopInfo = pair;
            if (shopInfo.Value.shop_type_enum != selectingShop)
                continue;
            if (GUILayout.Button(shopInfo.Value.shop_name, GUILayout.Height(_buttonHeight)))
            {
                MainThreadDispatcher.Post(_ =>
                {
                    querying = MVP.MonoSingleton<MVP.NetworkManager>
                        .Instance.ShopBuy(new CSShopBuy { id = shopInfo.Value.id }, (ack) =>
                        {
                            Debug.Log("Purchase " + shopInfo.Value.shop_name + " Done");
                            querying = null;
                        }
                        , (ex) => {
                            Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
                            Debug.LogException(ex);
                            querying = null;
                        }
                        , true
                    );
                }, null);
            }
        }
    }
    /// <summary>
    /// Draws a network health line, the always-shown invitation block, and then either the
    /// logged-in tabs or the login buttons. Outside play mode nothing is drawn.
    /// </summary>
    public void _onDrawBnbAPI()
    {
		if (! UnityEngine.Application.isPlaying) {
			return;
		}
		if (MonoSingleton<MVP.NetworkManager>.Instance.MainServerConnection != null) {
			// Seconds between the connection's last update and now. A last update at 100.0 with
			// the clock at 103.5 gives 3.5, which is above the 2-second limit, so the line turns
			// red.
			var delta = Mathf.Abs(MonoSingleton<MVP.NetworkManager>.Instance.MainServerConnection.LastUpdateSinceStartup - Time.realtimeSinceStartup);
			var before__ = GUI.color;
			if (delta > 2f) {
				GUI.color = Color.red;
				GUILayout.Label(
					"Update is not running! " + delta + " sec of delta"
				);
			}  else {
				GUI.color = Color.green;
				GUILayout.Label("Network Updator is fine");
			}
			// GUI.color is global GUI state, so the previous color is restored for the controls
			// that follow.
			GUI.color = before__;
		}

        this._drawAlways();

        if (MVP.Singleton<MVP.ModelManager>.Instance.IsLogin.Value)
        {
            this._drawOnLoggedIn();
        }
        else
        {
            this._drawOnUnloggedIn();
        }
    }

    /// <summary>
    /// PVP invitations block, shown on every BnbAPI pass, even before login. It is skipped while
    /// boot is running and drawn when IsBootDone is null. Accept is posted; Deny is sent directly
    /// and only logs its result.
    /// </summary>
    void _drawAlways()
    {
        if (Galnetix.Bootstrap.IsBootDone != null && ! Galnetix.Bootstrap.IsBootDone.Value) {
            return;
        }
        if (ModelManager.Instance.PVPFriendInvitations != null && ModelManager.Instance.PVPFriendInvitations.Count > 0)
        {
            MVP.EditorTools.DrawSeparator();
        }
        foreach (var pair in ModelManager.Instance.PVPFriendInvitations)
        {
            var before_ = GUI.color;
            GUI.color = Color.red;
            GUILayout.Label("PVP Inviting :" + pair.Value.from + " (" + pair.Key + ")");
            GUI.color = before_;

            var matchId = pair.Key;
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Accept", GUILayout.Height(_buttonHeight)))
            {
                MainThreadDispatcher.Post(_ =>
                {
                    NetworkManager.Instance.PVPMatchInvitationAccept(new protocolib.MatchInvitationAcceptReq { match_id = matchId }, null, null, true);
                }, null);
            }
            if (GUILayout.Button("Deny", GUILayout.Height(_buttonHeight)))
            {
                MonoSingleton<MVP.NetworkManager>.Instance.PVPDenyInvitationAsync(pair.Key).Subscribe(
                    _ => {
                        Debug.Log("Deny requested");
                    }
                );
            }
            GUILayout.EndHorizontal();
            MVP.EditorTools.DrawSeparator();
        }
    }

    /// <summary>
    /// The nickname provider handed to the login helpers. GetAnyAutonick runs when this method is
    /// called, and its single value is emitted on the Immediate scheduler, so it arrives
    /// synchronously on subscribe.
    /// </summary>
    System.IObservable<string> _getAnyNick()
    {
        return Observable.Return(ModelManager.Instance.GetAnyAutonick(), Scheduler.Immediate);
    }

	/// <summary>
	/// Login screen: a test echo, signup with an auto nickname, login, and a combined
	/// login-or-signup, all for the loginId held by NetworkManager. Signup and Login pass false as
	/// the last argument, where most requests in this panel pass true.
	/// </summary>
	void _drawOnUnloggedIn()
	{
        if (GUILayout.Button("(test) echo without login"))
        {
            MainThreadDispatcher.Post(_ =>
            {
                MVP.MonoSingleton<MVP.NetworkManager>.Instance.DummyTcpEcho();
            }, null);
        }
		if (GUILayout.Button("Signup (Tcp)", GUILayout.Height(_buttonHeight)))
		{
            MainThreadDispatcher.Post(_ =>
            {
                // A new auto nickname is taken each time the posted action runs.
                var autoNick = MVP.ModelManager.Instance.GetAnyAutonick();
				querying = MVP.MonoSingleton<MVP.NetworkManager>
					.Instance.Signup(new CSSignup {
						login_id = MVP.MonoSingleton<MVP.NetworkManager>.Instance.loginId,
						nickname = autoNick,
					}, (ack) => {
						Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(ack));
						Debug.Log("[TOOL] Signup Done");
					}
					, (ex) => {
						Debug.LogException(ex);
						Debug.LogError(ex);
						querying = null;
					}
					, false
				);
			}, null);
		}
		if (GUILayout.Button("Login (Tcp)", GUILayout.Height(_buttonHeight)))
		{
			MainThreadDispatcher.Post(_ =>
			{
				var builder = new CSLoginFactory();
				// The factory builds the login request from the current loginId, with true as its
				// second argument.
				var req = builder.Create(MVP.MonoSingleton<MVP.NetworkManager>.Instance.loginId, true);
				querying = NetworkManager.Instance.Login(req, (ack) => {
						Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(ack));
						Debug.Log("[TOOL] Login Done");
					},
					(ex) => {
						Debug.LogError(ex.GetType().Name + " (" + ex.Message + ")");
						Debug.LogException(ex);
						querying = null;
					}
					, false
				);
			}, null);
		}
        if (GUILayout.Button("Login Or Signup", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ => {
                // _getAnyNick is passed as a method group, so the helper decides whether and when
                // to call it.
                querying = MVP.MonoSingleton<MVP.NetworkManager>
                    .Instance.LoginOrSignup(
                        MVP.MonoSingleton<MVP.NetworkManager>.Instance.loginId,
                        true,
                        this._getAnyNick
                    ).Subscribe(
                        (ans) => {
							Debug.Log("[TOOL] Login or Signup Done");
                        }
                        , (ex) => {
                            Debug.LogError(ex);
                            Debug.LogException(ex);
                            querying = null;
                        }
                        , () => {
                            querying = null;
                        }
                    );
            }, null);
        }
	}

	/// <summary>
	/// Logged-in header with the user record and currency counters, then the twelve-tab grid, then
	/// the chosen tab. The labels read UserStatusRecord without a null check, so it must be set
	/// whenever IsLogin is true.
	/// </summary>
	void _drawOnLoggedIn()
	{
		MVP.EditorTools.DrawFieldOnGUI("User", ModelManager.Instance.UserStatusRecord);

        LogOnTabsNames = LogOnTabsNames ?? Enum.GetNames(typeof(LogOnTab));
        CurrentTab = (LogOnTab)GUILayout.SelectionGrid((int)CurrentTab, LogOnTabsNames, 5, GUILayout.Height(_buttonHeight * LogOnTabsNames.Length / 5));
		GUILayout.Label("Lucci: " + ModelManager.Instance.UserStatusRecord.lucci.ToString());
		GUILayout.Label("FriendCoin: " + ModelManager.Instance.UserStatusRecord.friend_coin.ToString());
		GUILayout.Label("Cash: " + ModelManager.Instance.UserStatusRecord.cash.ToString());
		GUILayout.Label("Clover: " + ModelManager.Instance.UserStatusRecord.clover.ToString());
		GUILayout.Label("Needle: " + ModelManager.Instance.UserStatusRecord.item_needle.ToString());
		GUILayout.Label("Shield: " + ModelManager.Instance.UserStatusRecord.item_shield.ToString());
		GUILayout.Label("Ginseng: " + ModelManager.Instance.UserStatusRecord.ginseng_buff.ToString());
		GUILayout.Label("Revival: " + ModelManager.Instance.UserStatusRecord.revival_buff.ToString());
		GUILayout.Label("TutorialProgress: " + ModelManager.Instance.CurrentTutorialID.Value);

		MVP.EditorTools.DrawSeparator();

		// HOME has no case of its own and falls to the default branch.
		switch (CurrentTab)
		{
			case LogOnTab.GAME: _onDrawGame(); break;
			case LogOnTab.SHOP: _onDrawShop(); break;
			case LogOnTab.INVEN: _onDrawInventory(); break;
            case LogOnTab.MISSION: _onDrawMission(); break;
			case LogOnTab.MANUFACTURE: _onDrawManufacture(); break;
			case LogOnTab.CHARACTER: _onDrawCharacter(); break;
			case LogOnTab.PVP: _onDrawPVP(); break;
			case LogOnTab.FRIEND: _onDrawFriend(); break;
			case LogOnTab.MAILBOX: _onDrawMailbox(); break;
			case LogOnTab.RANK: _onDrawRanking(); break;
			case LogOnTab.EXAMPLE: _onDrawExample(); break;
			default: _onDrawHome(); break;
		}
	}

    /// <summary>
    /// Etc tab: switches between the vibration and unit test views.
    /// </summary>
    void _onDrawEtc()
    {
        etcTabNames = etcTabNames ?? Enum.GetNames(typeof(EtcTabs));

        _selectingEtcTab = (EtcTabs)GUILayout.SelectionGrid((int)_selectingEtcTab, etcTabNames, 2, GUILayout.Height(_buttonHeight * etcTabNames.Length / 2));
        switch (this._selectingEtcTab)
        {
            case EtcTabs.VIBRATION:
            {
                this._onDrawVibration();
                break;
            }
            case EtcTabs.UNIT_TEST:
            {
                this._onDrawUnitTest();
                break;
            }
        }
    }

    void _onDrawUnitTest()
    {
    }

    /// <summary>
    /// Each button calls the Vibration helper directly in the GUI pass, passing 2000, 4000 or 8000
    /// through as given.
    /// </summary>
    void _onDrawVibration()
    {
        if (GUILayout.Button("Vibrate();", GUILayout.Width(Screen.width), GUILayout.Height(_buttonHeight)))
        {
            Vibration.Vibrate();
        }
        if (GUILayout.Button("Vibrate(2000);", GUILayout.Width(Screen.width), GUILayout.Height(_buttonHeight)))
        {
            Vibration.Vibrate(2000);
        }
        if (GUILayout.Button("Vibrate(4000);", GUILayout.Width(Screen.width), GUILayout.Height(_buttonHeight)))
        {
            Vibration.Vibrate(4000);
        }
        if (GUILayout.Button("Vibrate(8000);", GUILayout.Width(Screen.width), GUILayout.Height(_buttonHeight)))
        {
            Vibration.Vibrate(8000);
        }
        if (GUILayout.Button("Vibration Cancel();", GUILayout.Width(Screen.width), GUILayout.Height(_buttonHeight)))
        {
            Vibration.Cancel();
        }
    }

    /// <summary>
    /// Wraps Application.logMessageReceived as an observable. Each subscription attaches its own
    /// converted handler and removes it on dispose. Each message becomes a new LogCallback with
    /// term and the memory deltas left at 0.
    /// </summary>
    public static System.IObservable<LogCallback> LogCallbackAsObservable()
    {
        return Observable.FromEvent<Application.LogCallback, LogCallback>(
            h => (condition, stackTrace, type) => h(new LogCallback {
                Condition = condition,
                StackTrace = stackTrace,
                LogType = type,
            }),
            h => Application.logMessageReceived += h,
            h => Application.logMessageReceived -= h);
    }

    /// <summary>
    /// Sets the log styles, routes ObservableLogger to Unity's console, and subscribes to every log
    /// message. Each message records the seconds, reserved memory growth and Mono heap growth since
    /// the previous message, then resets the baseline. Messages at 10.00 s and 10.25 s give the
    /// second one a term of 0.25.
    /// </summary>
    private void _onLoggerStart()
    {
        this.style.fontSize = 20;
        this.style.normal.textColor = new Color(0.5f, 0.5f, 0.5f, 0.8f);
        this.styleWarning.fontSize = 21;
        this.styleWarning.normal.textColor = new Color(1f, 0.5f, 0f, 0.8f);
        this.styleError.fontSize = 21;
        this.styleError.normal.textColor = new Color(1f, 0f, 0f, 0.8f);

        // UniRx ObservableLogger output goes to Debug, which raises logMessageReceived, so those
        // lines are captured below as well.
        ObservableLogger.Listener.LogToUnityDebug();

        // The baseline is taken before subscribing, so the first captured message measures from
        // this point.
        float lastUpdated = Time.realtimeSinceStartup;
        long lastUpdatedAllTotalMemory = Profiler.GetTotalReservedMemory();
        long lastUpdatedMonoTotalMemory = Profiler.GetMonoHeapSize();

        LogCallbackAsObservable()
            .Subscribe(x => {
                x.term = Time.realtimeSinceStartup - lastUpdated;
                x.wholeMemoryDelta = Profiler.GetTotalReservedMemory() - lastUpdatedAllTotalMemory;
                x.monoMemoryDelta = Profiler.GetMonoHeapSize() - lastUpdatedMonoTotalMemory;
                lastUpdated = Time.realtimeSinceStartup;
                lastUpdatedAllTotalMemory = Profiler.GetTotalReservedMemory();
                lastUpdatedMonoTotalMemory = Profiler.GetMonoHeapSize();

                // Errors and exceptions expand into a begin marker, one line per stack trace line,
                // and an end marker, so an error with a 20-line trace adds 22 entries. The trace
                // lines carry the term but zero memory deltas.
                if (x.LogType == LogType.Exception || x.LogType == LogType.Error)
                {
                    this.logged.Add(new LogLine { text = "[BEGIN_OF]" + x.Condition, logType = x.LogType, term = x.term, wholeMemoryDelta = x.wholeMemoryDelta, monoMemoryDelta = x.monoMemoryDelta});
                    var stackTraces = x.StackTrace.Split('\n');
                    foreach (var line in stackTraces)
                    {
                        this.logged.Add(new LogLine { text = line, logType = x.LogType, term = x.term });
                    }
                    this.logged.Add(new LogLine { text = "[END_OF]" + x.Condition, logType = x.LogType, term = x.term, wholeMemoryDelta = x.wholeMemoryDelta, monoMemoryDelta = x.monoMemoryDelta});
                }
                else
                {
                    this.logged.Add(new LogLine { text = x.Condition, logType = x.LogType, term = x.term, wholeMemoryDelta = x.wholeMemoryDelta, monoMemoryDelta = x.monoMemoryDelta});
                }

                // 로그버퍼는 500줄
                while (this.logged.Count > 500)
                {
                    // Removing from the front drops the oldest entries first.
                    this.logged.RemoveAt(0);
                }
            });
    }

    /// <summary>
    /// Toggle for the log panel. When shown, entries are drawn newest first, prefixed with type,
    /// term, Mono delta and reserved delta, in gray for Log, orange for Warning and red for every
    /// other type.
    /// </summary>
    void _onDrawSystemLog()
    {
        if (GUILayout.Button(this._isSystemLogVisible ? "Hide Log" : "Show Log", GUILayout.Width(Screen.width), GUILayout.Height(_buttonHeight)))
        {
            this._isSystemLogVisible = ! this._isSystemLogVisible;
        }
        if (this._isSystemLogVisible)
        {
            int offset = 0;
            int height = 12;
            // Counts down from the last index so the newest entry is drawn first.
            for (int i = this.logged.Count - 1; i >= 0; --i, offset += height)
            {
                var line = this.logged[i];

                switch (line.logType)
                {
                    case LogType.Log: GUILayout.Label("[" + line.logType.ToString() + "/TimeΔ:" + line.term + "/MonoΔ:" + line.monoMemoryDelta + "/RamΔ:" + line.wholeMemoryDelta + "] " + line.text, this.style); break;
                    case LogType.Warning: GUILayout.Label("[" + line.logType.ToString() + "/TimeΔ:" + line.term + "/MonoΔ:" + line.monoMemoryDelta + "/RamΔ:" + line.wholeMemoryDelta + "] " + line.text, this.styleWarning); break;
                    default: GUILayout.Label("[" + line.logType.ToString() + "/TimeΔ:" + line.term + "/MonoΔ:" + line.monoMemoryDelta + "/RamΔ:" + line.wholeMemoryDelta + "] " + line.text, this.styleError); break;
                }
            }
        }
    }

    void _onDrawMSDKEtc()
    {
    }

    /// <summary>
    /// QQ tab. While MsdkManager reports no login, it offers a platform-only login and a combined
    /// platform-and-game login; once logged in, it draws the logged-in view.
    /// </summary>
    void _onDrawMSDKQQ()
    {
        if (! MVP.MonoSingleton<MsdkManager>.Instance.IsLogin)
        {
            if (GUILayout.Button("Login To QQ", GUILayout.Height(_buttonHeight)))
            {
                MainThreadDispatcher.Post(_ =>
                {
                    querying = MVP.MonoSingleton<MsdkManager>.Instance.QQLogin(
                        (LoginRet ack) => {
                            Debug.Log(ack);
                            querying = null;
                        }
                        , (ex) => {
                            Debug.LogError(ex);
                            Debug.LogException(ex);
                            querying = null;
                        }
                    );
                }, null);
            }
            if (GUILayout.Button("Login To QQ and the game", GUILayout.Height(_buttonHeight)))
            {
                MainThreadDispatcher.Post(_ =>
                {
                    querying = Observable.ToObservable(
                        qqAndGameLoginRoutine(),
                        throwOnError: false
                    ).Subscribe(
                        (_) => {
                            Debug.Log("logged in");
                            querying = null;
                        }
                        , (ex) => {
                            Debug.LogError(ex);
                            Debug.LogException(ex);
                            querying = null;
                        }
                    );
                }, null);
            }
        }
        else
        {
            _onDrawMSDKQQLoggedIn();
        }
    }

    /// <summary>
    /// Logout posts MsdkManager.Logout and clears the message; the two queries log their result as
    /// JSON.
    /// </summary>
    void _onDrawMSDKQQLoggedIn()
    {
        if (GUILayout.Button("Logout", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                MVP.MonoSingleton<MsdkManager>.Instance.Logout();
                this._msdkMessage = string.Empty;
            }, null);
        }
        if (GUILayout.Button("Query My QQ Info", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                querying = MVP.MonoSingleton<MsdkManager>.Instance.QueryMyQQInfo(
                    (info) => {
                        Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(info));
                        querying = null;
                    }
                    , (ex) => {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                        querying = null;
                    }
                );
            }, null);
        }
        if (GUILayout.Button("Query My QQ Friends Info", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                querying = MVP.MonoSingleton<MsdkManager>.Instance.QueryQQGameFriendsInfo(
                    (info) => {
                        Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(info));
                        querying = null;
                    }
                    , (ex) => {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                        querying = null;
                    }
                );
            }, null);
        }
    }

    /// <summary>
    /// Runs three steps in order: platform login, caching the user's info, then game login or
    /// signup with the platform open_id as loginId and the platform tokens. Each step runs as a
    /// coroutine whose error lands in takenEx. A set takenEx is logged and ends the routine before
    /// the next step.
    /// </summary>
    System.Collections.IEnumerator qqAndGameLoginRoutine()
    {
        Exception takenEx = null;

        // StartAsCoroutine lets the routine wait for the observable. The empty onNext ignores the
        // value, and onError stores the exception for the check below.
        yield return MVP.MonoSingleton<MsdkManager>.Instance.QQLoginAsObservable().StartAsCoroutine(
            (ack) => {}, (ex) => { takenEx = ex; }
        );
        if (takenEx != null) {
            Debug.LogError(takenEx);
            Debug.LogException(takenEx);
            yield break;
        }
        yield return MVP.MonoSingleton<MsdkManager>.Instance.CacheMyQQInfoAsObservable().StartAsCoroutine(
            (ack) => {}, (ex) => { takenEx = ex; }
        );
        if (takenEx != null) {
            Debug.LogError(takenEx);
            Debug.LogException(takenEx);
            yield break;
        }

        // The open id becomes NetworkManager's loginId, which the game login then sends along with
        // the platform notify type and tokens.
        NetworkManager.Instance.loginId = MsdkManager.Instance.CurrentLoginInfo.Value.open_id;
        yield return NetworkManager.Instance.LoginOrSignupWithMsdk(
            NetworkManager.Instance.loginId, true, this._getAnyNick,
            MsdkManager.Instance.LoginPlatformNotifyType,
            _normalizeToken(MsdkManager.Instance.CurrentLoginInfo.Value.token)
        ).StartAsCoroutine((ack) => {}, (ex) => { takenEx = ex; });

        if (takenEx != null) {
            Debug.LogError(takenEx);
            Debug.LogException(takenEx);
            yield break;
        }
    }

    /// <summary>
    /// Maps each TokenRet to an AuthToken with the same type and value, keeping order and count.
    /// </summary>
    AuthToken[] _normalizeToken(System.Collections.Generic.List<TokenRet> tokens)
    {
        return tokens.Select(token => {
            return new AuthToken {
                token_type = token.type,
                token_value = token.value,
            };
        }).ToArray();
    }

    void _onDrawMSDKWechat()
    {
        if (! MVP.MonoSingleton<MsdkManager>.Instance.IsLogin)
        {
            if (GUILayout.Button("Login To Wechat", GUILayout.Height(_buttonHeight)))
            {
                MainThreadDispatcher.Post(_ =>
                {
                    querying = MVP.MonoSingleton<MsdkManager>.Instance.WXLogin(
                        (LoginRet ack) => {
                            Debug.Log(ack);
                            querying = null;
                        }
                        , (ex) => {
                            Debug.LogError(ex);
                            Debug.LogException(ex);
                            querying = null;
                        }
                    );
                }, null);
            }
            if (GUILayout.Button("Login To Wechat and the game", GUILayout.Height(_buttonHeight)))
            {
                MainThreadDispatcher.Post(_ =>
                {
                    querying = Observable.ToObservable(
                        wxAndGameLoginRoutine(),
                        throwOnError: false
                    ).Subscribe(
                        (_) => {
                            Debug.Log("logged in");
                            querying = null;
                        }
                        , (ex) => {
                            Debug.LogError(ex);
                            Debug.LogException(ex);
                            querying = null;
                        }
                    );
                }, null);
            }
        }
        else
        {
            _onDrawMSDKWXLoggedIn();
        }
    }

    void _onDrawMSDKWXLoggedIn()
    {
        if (GUILayout.Button("Logout", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                MVP.MonoSingleton<MsdkManager>.Instance.Logout();
                this._msdkMessage = string.Empty;
            }, null);
        }
        if (GUILayout.Button("Query My Wechat Info", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                querying = MVP.MonoSingleton<MsdkManager>.Instance.QueryMyWXInfo(
                    (info) => {
                        Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(info));
                        querying = null;
                    }
                    , (ex) => {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                        querying = null;
                    }
                );
            }, null);
        }
        if (GUILayout.Button("Query My Wechat Friends Info", GUILayout.Height(_buttonHeight)))
        {
            MainThreadDispatcher.Post(_ =>
            {
                querying = MVP.MonoSingleton<MsdkManager>.Instance.QueryWXGameFriendsInfo(
                    (info) => {
                        Debug.Log(Newtonsoft.Json.JsonConvert.SerializeObject(info));
                        querying = null;
                    }
                    , (ex) => {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                        querying = null;
                    }
                );
            }, null);
        }
    }

    /// <summary>
    /// The same three steps as the QQ routine, using the Wechat calls, with a check first that the
    /// app is installed. Without it, an I18N message is logged and nothing else runs.
    /// </summary>
    System.Collections.IEnumerator wxAndGameLoginRoutine()
    {
        if (! MVP.MonoSingleton<MsdkManager>.Instance.IsWXInstallated()) {
            Debug.LogError(Galnetix.I18N.Get("PLEASE_INSTALL_WECHAT_BEFORE_LOGIN_VIA_WECHAT"));
            yield break;
        }
        Exception takenEx = null;

        yield return MVP.MonoSingleton<MsdkManager>.Instance.WXLoginAsObservable().StartAsCoroutine(
            (ack) => {}, (ex) => { takenEx = ex; }
        );
        if (takenEx != null) {
            Debug.LogError(takenEx);
            Debug.LogException(takenEx);
            yield break;
        }
        yield return MVP.MonoSingleton<MsdkManager>.Instance.CacheMyWXInfoAsObservable().StartAsCoroutine(
            (ack) => {}, (ex) => { takenEx = ex; }
        );
        if (takenEx != null) {
            Debug.LogError(takenEx);
            Debug.LogException(takenEx);
            yield break;
        }

        NetworkManager.Instance.loginId = MsdkManager.Instance.CurrentLoginInfo.Value.open_id;
        yield return NetworkManager.Instance.LoginOrSignupWithMsdk(
            NetworkManager.Instance.loginId, true, this._getAnyNick,
            MsdkManager.Instance.LoginPlatformNotifyType,
            _normalizeToken(MsdkManager.Instance.CurrentLoginInfo.Value.token)
        ).StartAsCoroutine((ack) => {}, (ex) => { takenEx = ex; });

        if (takenEx != null) {
            Debug.LogError(takenEx);
            Debug.LogException(takenEx);
            yield break;
        }
    }

    /// <summary>
    /// MSDK tab: status message, the QQ, Wechat and Etc grid, and the chosen view. Nothing is drawn
    /// outside play mode; the grid height is 40 * 3 / 3 = 40.
    /// </summary>
    void _onDrawMSDK()
    {
		if (! UnityEngine.Application.isPlaying) {
			return;
		}

        GUILayout.Label(this._msdkMessage);

        this.MSDKTabNames = this.MSDKTabNames ?? Enum.GetNames(typeof(MSDKTabType));
        this.CurrentMSDKTab = (MSDKTabType)GUILayout.SelectionGrid((int)this.CurrentMSDKTab, this.MSDKTabNames, 3,
            GUILayout.Height(_buttonHeight * this.MSDKTabNames.Length / 3));
        switch (this.CurrentMSDKTab)
        {
            case MSDKTabType.QQ: _onDrawMSDKQQ(); break;
            case MSDKTabType.Wechat: _onDrawMSDKWechat(); break;
            case MSDKTabType.Etc: _onDrawMSDKEtc(); break;
        }
    }

    /// <summary>
    /// One failed request: the delegate that replays it, its cancellation token, its operation id,
    /// and a summary shown in the retry list.
    /// </summary>
    public class FailedRequestQueueEntity
    {
        public DelegateRetry retryDelegate;
        public System.Threading.CancellationToken canceller;
        public int operationId;
        public string summary;
    }

    /// <summary>
    /// Retries the head of the queue without removing it first. The success and error wrappers
    /// dequeue the head and then forward, so the entry stays queued while the retry is pending. The
    /// third callback is passed through unchanged and leaves the head in place. An empty queue
    /// returns null, which the caller reads as the end of the work.
    /// </summary>
    public System.IDisposable _trySingleRetryRequest(
        System.Collections.Generic.Queue<FailedRequestQueueEntity> queue,
        System.Action<object> onResponse,
        System.Action<System.Exception> onError,
        System.Action<System.Exception> onErrorNotNotified
    )
    {
        if (queue.Count == 0) {
            return null;
        }

        var head = queue.Peek();
        return head.retryDelegate(
            (ack) => {
                // Dequeuing before forwarding means the next round of the sequence already sees
                // the following entry at the head.
                queue.Dequeue();
                if (onResponse != null) {
                    onResponse(ack);
                }
            }, (ex) => {
                queue.Dequeue();
                if (onError != null) {
                    onError(ex);
                }
            },
            onErrorNotNotified
        );
    }

    public System.IDisposable _tryRetryRequestSequently(
        System.Collections.Generic.Queue<FailedRequestQueueEntity> queue,
        System.Action<object> onResponse,
        System.Action<System.Exception> onError,
        System.Action onCompleted
    )
    {
        // Runs the retry coroutine under Observable.FromCoroutine, which supplies the observer and
        // cancellation token, and subscribes the three callbacks.
        return Observable.FromCoroutine<object>(
            (Observer, canceller) => _tryRetryRequenstSequentlyRoutine(Observer, canceller, queue)
        ).Subscribe(onResponse, onError, onCompleted);
    }

    /// <summary>
    /// Retries the queue one head at a time. Each round starts one retry and yields frames until a
    /// callback arrives or cancellation is requested. A response emits OnNext and moves on to the
    /// next head; a reported error emits OnError and stops; the not-notified error or an empty
    /// queue stops with OnCompleted. With three entries where the second fails, the sequence emits
    /// OnNext, then OnError, and the third entry stays queued.
    /// </summary>
    public System.Collections.IEnumerator _tryRetryRequenstSequentlyRoutine(
        System.IObserver<object> observer,
        System.Threading.CancellationToken canceller,
        System.Collections.Generic.Queue<FailedRequestQueueEntity> queue
    )
    {
        bool isDone = false;
        bool isErrorNotified = false;
        bool isInSequence = true;
        System.IDisposable pending = null;
        while (! isDone)
        {
            // Set before the call, so a callback that arrives synchronously inside the call can
            // clear it and the wait loop below is skipped.
            isInSequence = true;
            pending = this._trySingleRetryRequest(
                queue,
                (ack) => {
                    observer.OnNext(ack);
                    isInSequence = false;
                },
                (ex) => {
                    // A reported error stops the sequence. isErrorNotified keeps OnCompleted from
                    // following OnError, which an Rx observer must not receive.
                    observer.OnError(ex);
                    isErrorNotified = true;
                    isInSequence = false;
                    isDone = true;
                },
                (ex) => {
                    // The not-notified path also stops but, with isErrorNotified still false, ends
                    // with OnCompleted.
                    isInSequence = false;
                    isDone = true;
                }
            );
            // A null handle means there was nothing to retry, so the sequence ends here and
            // completes.
            if (pending == null) {
                isDone = true;
                isInSequence = false;
            }

            while (isInSequence)
            {
                // Cancellation ends the coroutine without any notification to the observer.
                if (canceller != null && canceller.IsCancellationRequested) {
                    yield break;
                }
                yield return null;
            }
            if (isDone) {
                if (! isErrorNotified) {
                    observer.OnCompleted();
                }
                yield break;
            }
        }
    }

    /// <summary>
    /// Appends a failed request to the tail of the queue, so retries replay failures in the order
    /// they were pushed; the next draw then shows the retry prompt.
    /// </summary>
    public void PushFailedRequest(
        int operationId,
        System.Threading.CancellationToken cancellationToken,
        MVP.DelegateRetry retryDelegate,
        string summary
    )
    {
        Debug.Log("[BnbAPI:APIController] pushing failed request");
        this._failedRequestQueue.Enqueue(new FailedRequestQueueEntity {
            operationId = operationId,
            retryDelegate = retryDelegate,
            canceller = cancellationToken,
            summary = summary,
        });
    }

    /// <summary>
    /// Returns true while the queue holds entries, which makes DrawAPITools draw this instead of
    /// the tabs. The button starts one retry sequence, and clicks are ignored while retryQuerying
    /// is set. Send runs the action at once when already on the main thread.
    /// </summary>
    public bool _drawRetryUI()
    {
        if (this._failedRequestQueue.Count == 0) {
            return false;
        }

        if (GUILayout.Button(string.Format("Network request failed({0}). relogin and retry?", this._failedRequestQueue.Count)) && this.retryQuerying == null)
        {
            MainThreadDispatcher.Send(_ =>
            {
                // A sequence that ends within the call has already cleared retryQuerying.
                bool ended = false;
                var sequence = this._tryRetryRequestSequently(
                    this._failedRequestQueue,
                    (ack) => {
                        Debug.Log("[BnbAPI:ApiController] ack received : " + Newtonsoft.Json.JsonConvert.SerializeObject(ack));
                    },
                    (ex) => {
                        Debug.LogError(ex);
                        Debug.LogException(ex);
                        ended = true;
                        this.retryQuerying = null;
                    },
                    () => {
                        ended = true;
                        this.retryQuerying = null;
                    }
                );
                if (!ended) this.retryQuerying = sequence;
            }, null);
        }
        // Lists each queued request's summary, numbered from 1 with the head first.
        int i = 1;
        foreach (var request in this._failedRequestQueue) {
            GUILayout.Label("[" + i + "]" + request.summary);
            i++;
        }
        return true;
    }

    /// <summary>
    /// 본질적으로 중복 초기화되어도 상관없지만, API Tool을 골라서 한 번만 Init하는 방식으로 하기 위해 추가
    /// </summary>
    public void Initialize()
    {
        // Snapshots the four memory figures, then starts the log capture; the flag keeps later
        // calls from doing either again.
        if(!this._hasInitialized)
        {
            this._monoHeapSizeOnStartup = UnityEngine.Profiler.GetMonoHeapSize().ToString("N0");
            this._totalAllocOnStartup = UnityEngine.Profiler.GetTotalAllocatedMemory().ToString("N0");
            this._totalReservedOnStartup = UnityEngine.Profiler.GetTotalReservedMemory().ToString("N0");
            this._totalUnusedReservedOnStartup = UnityEngine.Profiler.GetTotalUnusedReservedMemory().ToString("N0");

            this._onLoggerStart();

            this._hasInitialized = true;
        }
    }

    /// <summary>
    /// Draws the panel once per GUI pass. An exception stored earlier, or one from boot, takes over
    /// the whole panel, and while boot is running only a waiting label shows. Otherwise the top
    /// tabs and memory figures come first. Inside the scroll view come the retry prompt, the Stop
    /// Querying button or the chosen tab, in that priority, followed by the log panel.
    /// </summary>
    public void DrawAPITools()
    {
        // An exception caught while drawing takes priority over a boot error.
        Exception bootexception = lastCaughtException ?? Galnetix.Bootstrap.ErrorOnBootup;
        if (bootexception != null) {
            GUILayout.BeginHorizontal();
            GUILayout.Space(10);
            GUILayout.BeginVertical();
            GUILayout.Label(bootexception.GetType().Name);
            GUILayout.Label(bootexception.Message);
            // Height is the screen height minus 100. On
            // a 1920-pixel-high screen the stack trace field is 1820 pixels.
            GUILayout.TextField(bootexception.StackTrace, GUILayout.Height(UnityEngine.Screen.height - 100));
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
            return;
        }
        if (! Galnetix.Bootstrap.IsBootDone.Value) {
            GUILayout.Label("Waiting for Bootstrap complete");
            return;
        }
		try {
			this._tabNames = this._tabNames ?? Enum.GetNames(typeof(TabType));
			this._tabSelection = GUILayout.SelectionGrid(this._tabSelection, this._tabNames, 3, GUILayout.Width(UnityEngine.Screen.width), GUILayout.Height(_buttonHeight));

			GUILayout.Label("Mono Heap : " + UnityEngine.Profiler.GetMonoHeapSize().ToString("N0") + " from " + this._monoHeapSizeOnStartup);
			GUILayout.Label("Total alloc memory : " + UnityEngine.Profiler.GetTotalAllocatedMemory().ToString("N0") + " from " + this._totalAllocOnStartup + " ");
			GUILayout.Label("Total reserved memory : " + UnityEngine.Profiler.GetTotalReservedMemory().ToString("N0") + " from " + this._totalReservedOnStartup + " ");
			GUILayout.Label("Total unused reserved memory : " + UnityEngine.Profiler.GetTotalUnusedReservedMemory().ToString("N0") + " from " + this._totalUnusedReservedOnStartup);

			this.scrollPosition = GUILayout.BeginScrollView(this.scrollPosition);
			GUILayout.BeginVertical(GUILayout.Width(UnityEngine.Screen.width));

            // Retry prompt first, then a pending query, then the tabs: a query in flight hides the
            // tabs until it ends or is stopped.
            if (_drawRetryUI()) {
                GUILayout.Label("retry request is exists");
            }
            else if (querying != null) {
				if (GUILayout.Button("Stop Querying", GUILayout.Width(UnityEngine.Screen.width), GUILayout.Height(_buttonHeight))) {
                    // Disposing the handle and clearing the field brings the tabs back on the next
                    // pass.
                    querying.Dispose();
					querying = null;
				}
			}
			else
			{
				switch ((TabType)this._tabSelection)
				{
					case TabType.BNBAPI: this._onDrawBnbAPI(); break;
					case TabType.MSDK: this._onDrawMSDK(); break;
					case TabType.ETC: this._onDrawEtc(); break;
				}
			}

			GUILayout.EndVertical();

            // The log panel is drawn on every pass, whichever tab or prompt is shown.
            this._onDrawSystemLog();

			GUILayout.EndScrollView();
		} catch (System.Exception ex) {
            // Storing the exception makes every later pass take the exception branch at the top of
            // this method.
            lastCaughtException = ex;
            Debug.LogError(
                "[BnbAPI] APIController has been stopped cause of error on belows"
            );
			Debug.LogError(ex);
			Debug.LogException(ex);
		}
    }
}
