/*
 * Holds the client's game state in one singleton: master tables read from JSON text resources,
 * runtime records that the rest of the client reads and writes, and helpers that decode packed
 * stage ids. Initialize must run first. It loads every JSONMasterData property through its
 * factory, creates an instance for each null DefaultValue property, then runs Clear and rebuilds
 * the stage statuses from StagesMaster. Most runtime records are UniRx reactive properties,
 * dictionaries and collections, and the Observe methods combine them into streams for the UI.
 * Clear resets each ClearOnReset property in place, so existing subscriptions stay attached. The
 * settings properties go straight to PlayerPrefs.
 */
namespace MVP
{
	#region Headers

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Threading;
	using System.Reflection;

	using UnityEngine;

	using UniLinq;
	using UniRx;
	using UniRx.Diagnostics;

	using protocolib;
	using ixtaro;
    using GalvaTor;
	#endregion

	public class ModelManager : Singleton<ModelManager>
	{
        /// <summary>
        /// These are the PlayerPrefs keys used by the settings properties near the end of the
        /// class. Renaming one makes the game read the default instead of the value a player
        /// already saved.
        /// </summary>
        private const string KeyVolumeBGM = "Volume_BGM";
        private const string KeyVolumeSound = "Volume_Sound";
        private const string KeyGuide = "Setting_GuideArraw";
        private const string KeyVibrate = "Setting_Vibrate";
        private const string KeyAttendance = "Attendance";
        /// <summary>
        /// This is the Resources folder prefix that _loadJsons puts before each JSONMasterData file
        /// name. The whole path is then lower-cased before Resources.Load, so these names must
        /// match the asset paths in lower case.
        /// </summary>
        private const string JSON_PATH = "Data/Table/";

        #region Notice System
        /// <summary>
        /// Keyed by stage id. UpdateAdventureModeStars sums stage_level per mapset from these
        /// entries, UpdateAdventureModeAvailables checks whether a mapset has any entry at all, and
        /// IsStageAvailable looks up the id with its level digit cleared.
        /// </summary>
        [ClearOnReset]
        [DefaultValue]
        public UniRx.ReactiveDictionary<int, ixtaro.ReactivePbStage_Entry> StageProceedRecords { get; private set;}
        [Author("Jordan Lee", "20150722")]
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> LastOpenedProceedingStage { get; private set;}
        #endregion

		#region Stage_Checker
        [Author("Jordan Lee", "20150710")]
        [ClearOnReset]
        [DefaultValue]
        public UniRx.ReactiveDictionary<int, protocolib.ReactiveHiddenStageInfoModel> HiddenAdventureStageRecords { get; private set;}

        /// <summary>
        /// Filled by UpdateAdventureModeStars with one entry for each Map_Mapset except Max.
        /// IsChapterRewardAvailable compares these counts against the reward thresholds.
        /// </summary>
        [Author("Jordan Lee", "20150710")]
        [ClearOnReset]
        [DefaultValue]
        public UniRx.ReactiveDictionary<GalvaTor.Map_Mapset, int> AdventureModeStarCounts { get; private set;}

        [Author("Jordan Lee", "20150718")]
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveDictionary<GalvaTor.Map_Mapset, bool> AdventureModeChapterAvailable { get; private set;}

        [Obsolete("Use StateProceedRecords instead")]
        [DefaultValue]
        [ClearOnReset]
		public UniRx.ReactiveDictionary<int, protocolib.ReactiveStageRecord> StageRecords { get; private set;}

		#region chapter_reward_related
        /// <summary>
        /// Keyed by chapter number, which is the mapset value plus one as in GetChapterNumber. Each
        /// value is a bitmask: bit i set means reward index i of that chapter has already been
        /// received.
        /// </summary>
        [DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveDictionary<int, long> ChapterRewardReceivedRecords { get; private set;}
		#endregion
		//Hidden Stage 정보
		[DefaultValue]
		public Dictionary<int, protocolib.HiddenStageInfoModel> HiddenStageInfo { get; private set;}

		/// <summary>
		/// Rebuilt by _initStageStatuses with one entry per StagesMaster key each time
		/// InitializeRecords runs.
		/// </summary>
		[DefaultValue]
		[ClearOnReset]
        public UniRx.ReactiveDictionary<int, protocolib.ReactiveStageStatusRecord> StageStatusRecords { get; private set;}

        /// <summary>
        /// Adds up the star counts of all mapsets, reading through ModelManager.Instance. An empty
        /// dictionary gives 0.
        /// </summary>
        public int GetTotalAdventureModeStars()
        {
            return ModelManager.Instance.AdventureModeStarCounts.Sum(pair => pair.Value);
        }

        /// <summary>
        /// Builds one ObserveTouchWithCurrent stream per Map_Mapset value, including Max, and
        /// merges them. ThrottleFrame(1) waits until a frame passes with no further change, so
        /// UpdateAdventureModeStars writing many mapsets in a row causes only one recomputation of
        /// the total.
        /// </summary>
        public System.IObservable<int> ObserveTotalAdventureModeStars()
        {
            var mapsets = System.Enum.GetValues(typeof(GalvaTor.Map_Mapset)).Cast<GalvaTor.Map_Mapset>();
            var observables =
                mapsets.Select(key => AdventureModeStarCounts.ObserveTouchWithCurrent(key));

            return Observable.Merge(observables)
                .ThrottleFrame(1)
                .Select(_ => GetTotalAdventureModeStars());
        }

        /// <summary>
        /// For each mapset except Max, sums the stage_level values of the StageProceedRecords
        /// entries whose key decodes to that mapset. A mapset with no records is written as 0, so
        /// afterwards every mapset has a key. For example, key 1030052 gives (1030052 / 10000) %
        /// 100 = 3, so it counts toward mapset 3. The work is mapsets times records.
        /// </summary>
        public void UpdateAdventureModeStars()
        {
            foreach (var mapset in System.Enum.GetValues(typeof(GalvaTor.Map_Mapset))
                .Cast<GalvaTor.Map_Mapset>()
                .Where(mapset => mapset != GalvaTor.Map_Mapset.Max))
            {
                // The predicate decodes the mapset digits of each record key with GetMapset and
                // compares them to the mapset of the current loop pass.
                Func<KeyValuePair<int, ReactivePbStage_Entry>, bool> isInMapset = info => 
                    GetMapset(info.Key) == mapset;

                AdventureModeStarCounts[mapset] = StageProceedRecords
                    .Where(isInMapset)
                    .Sum(info => info.Value.stage_level.Value);
            }
        }

        /// <summary>
        /// Marks a chapter available once StageProceedRecords holds at least one stage of its
        /// mapset. Every mapset except Max gets an explicit true or false.
        /// </summary>
        public void UpdateAdventureModeAvailables()
        {
            foreach (var mapset in System.Enum.GetValues(typeof(GalvaTor.Map_Mapset))
                .Cast<GalvaTor.Map_Mapset>()
                .Where(mapset => mapset != GalvaTor.Map_Mapset.Max))
            {
                Func<KeyValuePair<int, ReactivePbStage_Entry>, bool> isInMapset = info =>
                    GetMapset(info.Key) == mapset;

                AdventureModeChapterAvailable[mapset] = StageProceedRecords
                    .Where(isInMapset)
                    .Any();
            }
        }
        #endregion

		#region Stage_Checker
        /// <summary>
        /// Collects the reward ids of levels 1 to 3 of a stage by replacing its last digit; for
        /// example, 1030052 is looked up as 1030051, 1030052 and 1030053. Levels missing from
        /// StagesMaster are skipped. At least one of the three must exist, because rewards starts
        /// as null and is only assigned on a hit.
        /// </summary>
        public IEnumerable<int> GetRewardItemOfEntireLevelOfStage(int stageId)
        {
            Galnetix.StageMaster stage;
            IEnumerable<int> rewards = null;
            for (int level = 1; level <= 3; ++level)
            {
                if (this.StagesMaster.TryGetValue(this.GetLeveledStageId(stageId, level), out stage))
                {
                    rewards = rewards == null
                        ? Galnetix.StageMasterController.RewardIds(stage)
                        : rewards.Concat(Galnetix.StageMasterController.RewardIds(stage));
                }
            }
            // Distinct removes ids that repeat across levels, and ids equal to 0 are dropped. The
            // result is lazy and is evaluated again each time it is enumerated.
            return rewards.Distinct().Where(id => id != 0);
        }
        /// <summary>
        /// Reward index i needs (i + 1) * 20 stars in the mapset, so index 0 needs 20 and index 2
        /// needs 60. If the chapter has a received bitmask, bit i must also be clear. For example,
        /// flags 0b101 with index 1 and 45 stars gives bit 1 = 0 and 40 &lt;= 45, so the result is
        /// true.
        /// </summary>
        public bool IsChapterRewardAvailable(GalvaTor.Map_Mapset mapset, int index)
        {
            int starCount = 0;
            // A mapset missing from AdventureModeStarCounts leaves starCount at 0 through the out
            // parameter, so no threshold is met.
            this.AdventureModeStarCounts.TryGetValue(mapset, out starCount);
            long reward_flags;

            // The chapter key is mapset + 1, the same numbering as GetChapterNumber. With no
            // bitmask stored, only the star threshold is checked.
            if (this.ChapterRewardReceivedRecords.TryGetValue((int)mapset + 1, out reward_flags))
            {
                return (((reward_flags >> index) & 1) == 0) && ((index + 1) * 20 <= starCount);
            }

            return (index + 1) * 20 <= starCount;
        }

        /// <summary>
        /// Clears the level digit before the lookup, so a stage counts as available if its
        /// unleveled id is in StageProceedRecords, whatever level the caller passes.
        /// </summary>
        public bool IsStageAvailable(int stage_id)
        {
            return StageProceedRecords.ContainsKey(GetUnleveledStageID(stage_id));
		}
        /// <summary>
        /// Reevaluates IsChapterRewardAvailable whenever either the chapter's received bitmask or
        /// the mapset's star count is touched. DistinctUntilChanged lets only real changes of the
        /// answer through.
        /// </summary>
        public System.IObservable<bool> ObserveChapterRewardAvailable(GalvaTor.Map_Mapset mapset, int index)
        {
            return UniRx.Observable.Merge(ChapterRewardReceivedRecords.ObserveTouchWithCurrent((int)mapset + 1).AsUnitObservable(), AdventureModeStarCounts.ObserveTouchWithCurrent(mapset).AsUnitObservable())
                .Select(_ => IsChapterRewardAvailable(mapset, index))
                .DistinctUntilChanged();
        }
		#endregion

		#region characters_growth_related
        /// <summary>
        /// Each JSONMasterData property names a factory type and one or more files under JSON_PATH.
        /// _loadJsons loads the property only when the attribute's CacheOnBootstrap is set, and the
        /// factory result must have exactly the property's declared type or the property stays
        /// unset.
        /// </summary>
        [JSONMasterData(typeof(Galnetix.CharacterPuzzleGrowthMasterFactory), true, "ca_character")]
        public Dictionary<int, Dictionary<int, Galnetix.CharacterPuzzleGrowthMaster>> CharactersPuzzleGrowthsMaster { get; private set; }

		[JSONMasterData(typeof(Galnetix.CharacterLevelGrowthMasterFactory), true, "ca_characterlevel")]
		public Dictionary<int, Galnetix.CharacterLevelGrowthMaster> CharacterLevelGrowthsMaster { get; private set; }

		#region character_description
        [JSONMasterData(typeof(Galnetix.CharacterDescriptionMasterFactory), true, "ca_character_description")]
		public Dictionary<int, Galnetix.CharacterDescriptionMaster> CharacterDescriptionsMaster { get; private set; } 
		#endregion
        #region Level_up
        [JSONMasterData(typeof(Galnetix.CharacterLevelExpMasterFactory), true, "ca_exptable")]
        public Dictionary<int, Galnetix.CharacterLevelExpMaster> CharacterLevelExpMaster { get; private set; } 
        #endregion
        #region ability
		[JSONMasterData(typeof(Galnetix.AbilityMasterFactory), true, "ca_ability")]
        public Dictionary<int, Galnetix.AbilityMaster> AbilitiesMaster { get; private set; }

		#region active_character_(user-selected)

		#region runtime backed-up data

        /// <summary>
        /// Holds the slot index of the chosen character. ObserveCurrentCharacterInfo and
        /// ObserveCurrentCharacterPuzzleCount key off it, and character id = slot + 1 by
        /// GetCharacterIdFromSlotIndex.
        /// </summary>
        [DefaultValue]
        [ClearOnReset]
		public UniRx.ReactiveProperty<int> ActiveCharacterSlot { get; private set; }

		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveProperty<int> ActiveCharacterId { get; private set; }

		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveProperty<ReactivePbCharacter> ActiveCharacter { get; private set; }
		#endregion

		#region Server_Sent_Data

		/// <summary>
		/// Keyed by slot index, not character id. AvailableCharacterIds converts the keys with
		/// GetCharacterIdFromSlotIndex.
		/// </summary>
		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveDictionary<int, ReactivePbCharacter> CharacterStatusRecords { get; private set; }
        #endregion

		/// <summary>
		/// Carries no ClearOnReset, so Clear leaves its value as it is.
		/// </summary>
		[DefaultValue]
		public UniRx.ReactiveProperty<bool> IsLevelUp { get; private set; }

        /// <summary>
        /// Maps each slot key to a character id, so slot 0 becomes id 1. The sequence is lazy and
        /// reflects the dictionary at enumeration time.
        /// </summary>
        public IEnumerable<int> AvailableCharacterIds
        {
            get
            {
                return ModelManager.Instance.CharacterStatusRecords.Keys.Select(key => Singleton<ModelManager>.Instance.GetCharacterIdFromSlotIndex(key));
            }
        }

        /// <summary>
        /// Every id in CharacterDescriptionsMaster that is not among AvailableCharacterIds. Except
        /// also removes duplicates, and the result is recomputed on each enumeration.
        /// </summary>
        public IEnumerable<int> UnavailableCharacterIds
        {
            get
            {
                return ModelManager.Instance.CharacterDescriptionsMaster.Keys.Except(AvailableCharacterIds);
            }
        }

        /// <summary>
        /// These two helpers are inverses: id = slot + 1 and slot = id - 1. They do no range
        /// checks.
        /// </summary>
        public int GetCharacterIdFromSlotIndex(int slot_id) { return slot_id + 1; }
        public int GetSlotIndexFromCharacterId(int character_id) { return character_id - 1; }

        /// <summary>
        /// Looks up the growth entry for the active character id at level 0 in the nested growth
        /// dictionary through the controller helper.
        /// </summary>
        public Galnetix.CharacterPuzzleGrowthMaster CurrentCharacterJSONInfo {
			get
			{
				return Galnetix.CharacterPuzzleGrowthMasterController.Get(this.CharactersPuzzleGrowthsMaster, this.ActiveCharacterId.Value, 0);
			}
		}

		/// <summary>
		/// Emits a new growth entry for the given level each time ActiveCharacterId changes,
		/// starting with the current id, because a UniRx ReactiveProperty pushes its value on
		/// subscribe.
		/// </summary>
		public System.IObservable<Galnetix.CharacterPuzzleGrowthMaster> ObserveCurrentCharacterJSONInfo(int level = 0)
		{
			return (from char_id in this.ActiveCharacterId
					select Galnetix.CharacterPuzzleGrowthMasterController.Get(this.CharactersPuzzleGrowthsMaster, char_id, level));
		}

		/// <summary>
		/// Slots with no entry in CharacterStatusRecords are filtered out, so selecting an unknown
		/// slot emits nothing and subscribers keep the previous character.
		/// </summary>
		public System.IObservable<ReactivePbCharacter> ObserveCurrentCharacterInfo()
		{
            return (from slot in this.ActiveCharacterSlot
                    where this.CharacterStatusRecords.ContainsKey(slot) 
                    select this.CharacterStatusRecords[slot]);
		}

        public System.IObservable<int> ObserveCurrentCharacterPuzzleCount()
        {
            // Puzzle counts are keyed by character id, so the slot is shifted by one here. The
            // current count is emitted first, and switching slots replaces the inner stream.
            return this.ActiveCharacterSlot.Select(slot => ReactivePbUserController.ObservePuzzleCount(this.UserStatusRecord, slot + 1).StartWith(ReactivePbUserController.GetPuzzleCount(this.UserStatusRecord, slot + 1))).Switch();
        }

        /// <summary>
        /// Takes a character id directly, unlike the slot-based version above which adds one. It
        /// emits the current count first and then each change.
        /// </summary>
        public System.IObservable<int> ObserveCharacterPuzzleCount(int character_id)
        {
            return ReactivePbUserController.ObservePuzzleCount(this.UserStatusRecord, character_id).StartWith(ReactivePbUserController.GetPuzzleCount(this.UserStatusRecord, character_id));
        }
        #endregion

        #region chatting
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveCollection<ReactiveChat> ReactiveChat { get; private set; }
        [DefaultValue(false)]
        [ClearOnReset]
        public UniRx.ReactiveProperty<bool> isReactiveADTime { get; private set; }
        #endregion

		#region playtime_related
		[JSONMasterData(typeof(Galnetix.AttendanceRewardMasterFactory), true, "ca_attendance_reward")]
        public Dictionary<int, Galnetix.AttendanceRewardMaster> AttendanceRewardsMaster { get; private set; }
		[JSONMasterData(typeof(Galnetix.BurningTimeRewardMasterFactory), true, "ca_burning_time_reward")]
        public Dictionary<int, Galnetix.BurningTimeRewardMaster> BurningTimeRewardsMaster { get; private set; }
		[JSONMasterData(typeof(Galnetix.ConnectionTimeRewardMasterFactory), true, "ca_connection_time_reward")]
        public Dictionary<int, Galnetix.ConnectionTimeRewardMaster> ConnectionTimeRewardsMaster { get; private set; }
        #endregion
        #region loading_data
        [JSONMasterData(typeof(LoadingTipMasterFactory), true, "loading_tip")]
        public Dictionary<int, Galnetix.LoadingTipMaster> LoadingTipsMaster { get; private set; }
        #endregion
        #region reward_time_description
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> NextPlaytimeRewardID { get; private set; }
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<DateTime> NextPlaytimeRewardTimeRecord { get; private set; } 
        #endregion

        #region example
        /// <summary>
        /// Loads two files through one factory into a dictionary keyed by string. The example
        /// records below show how the reset attributes combine.
        /// </summary>
        [JSONMasterData(typeof(Galnetix.ExampleMasterFactory), true, "example", "example2")]
        public Dictionary<string, Galnetix.ExampleMaster> ExamplesMaster { get; set; }

        /// <summary>
        /// A plain int: _fillDefaultValue skips it because a boxed int is never null, and Clear
        /// writes the DefaultValue attribute's Value into it through the value-type branch.
        /// </summary>
        [DefaultValue(2)]
        [ClearOnReset]
        public int ExampleIntRecord { get; set; }

        /// <summary>
        /// _fillDefaultValue creates the ReactiveProperty, and Clear then writes the attribute's
        /// Value into its Value because int is a value type.
        /// </summary>
        [DefaultValue(3)]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> ExampleReactiveIntRecord { get; set; }

        /// <summary>
        /// A generic Dictionary implements IDictionary, so Clear empties it rather than replacing
        /// it.
        /// </summary>
        [DefaultValue]
        [ClearOnReset]
        public Dictionary<string, int> ExampleDictionaryRecord { get; set; }

        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveDictionary<string, int> ExampleReactiveDictionaryRecord { get; set; } 
        #endregion

        #region friend_related
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveCollection<ReactiveFriendInfo> GameFriends { get; private set;}
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveCollection<ReactivePlatformFriendInfo> SNSFriends { get; private set;}
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveCollection<ReactiveFriendInfo> AcceptableFriends { get;  private set;}
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveCollection<ReactiveFriendInfo> AwaitingAcceptionFriends { get;private set;}
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveCollection<ReactiveFriendInfo> FriendCandidates { get; private set;}

        #region recommend_social_frieds
        /// <summary>
        /// This is a field, not a property. Clear and _fillDefaultValue only scan properties, so
        /// neither one resets it despite its attributes.
        /// </summary>
        [ClearOnReset]
        [DefaultValue(0)]
        public uint FriendRecommendsPage;
        #endregion
        #endregion

		#region stage_selection_info
		/// <summary>
		/// Three stage files are merged by one factory into a single dictionary keyed by full stage
		/// id. The level-1 entries supply open_stage_id to the lookups below, and
		/// _initStageStatuses builds one status per entry.
		/// </summary>
		[JSONMasterData(typeof(Galnetix.StageMasterFactory), true, "ca_story_stage", "ca_hidden_stage", "ca_pvp_stage")]
		public Dictionary<int, Galnetix.StageMaster> StagesMaster { get; private set; }

		[JSONMasterData(typeof(Galnetix.StageDescriptionMasterFactory), true, "ca_stage_description")]
		public Dictionary<int, Galnetix.StageDescriptionMaster> StageDescriptionsMaster { get; private set; }

		[JSONMasterData(typeof(Galnetix.ChapterMasterFactory), true, "ca_chapter")]
		public Dictionary<int, Galnetix.ChapterMaster> ChaptersMaster { get; private set; }

        [JSONMasterData(typeof(Galnetix.BossNameMasterFactory), true, "boss_name")]
        public Dictionary<int, Galnetix.BossNameMaster> BossNamesMaster { get; private set; }

        [JSONMasterData(typeof(Galnetix.MonsterNameMasterFactory), true, "monster_name")]
        public Dictionary<int, Galnetix.MonsterNameMaster> MonsterNamesMaster { get; private set; }

        // it isn't strongly typed, you should handle it carefully..
        [DefaultValue]
        public int LastFocusedStageId { get; set; }
        #endregion

		#region multi_user_game_info
		/// <summary>
		/// Holds the packed id of the stage being played; the current_scene_info properties decode
		/// it. These multi-user properties carry no ClearOnReset, so Clear leaves them as they are.
		/// </summary>
		[DefaultValue]
		public UniRx.ReactiveProperty<int> PlayingGameID { get; private set; }
        [DefaultValue]
        public UniRx.ReactiveProperty<GalvaTor.Map_Mode> PVPUserSelectingMode { get; private set; }
        [DefaultValue]
        public UniRx.ReactiveProperty<ixtaro.MatchType> PVpUserSelectingMatchType { get; private set; }

        [DefaultValue]
		public UniRx.ReactiveProperty<Galnetix.GamingModeType> PlayingGameType { get; private set; }
		[DefaultValue]
		public UniRx.ReactiveProperty<ixtaro.SCGameStart> PlayingAdventureModeInfo { get; private set; }
        [DefaultValue]
        public UniRx.ReactiveProperty<ixtaro.SCGameEndEx> LastAdventureModeLeaveInfo { get; private set; }
        #endregion

        #region buff
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<bool> HasLucciBuff { get; private set; }

        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<bool> HasGinsengBuff { get; private set; }

        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<bool> HasPowerPotion { get; private set; }

        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<bool> HasRevivaBuff { get; private set; }

        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> InGameNeedleCount { get; private set; }

        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> InGameShieldCount { get; private set; }
        #endregion

        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> BossTreasureID { get; private set; }

		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveProperty<int> BuffGachaItemID { get; private set; }

		#region Tutorial
		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveProperty<int> CurrentTutorialID { get; private set; }
        #endregion

        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<ixtaro.PbDropItems> m_dropItems { get; private set; }
        #endregion
        #endregion

        #region current_scene_info
        /// <summary>
        /// The stage number digits of the playing stage id, for example 5 for 1030052.
        /// </summary>
        public int CurrentStageNumber
        {
            get
            {
                return GetStageNumber(this.PlayingGameID.Value);
            }
        }

        /// <summary>
        /// Compares the playing stage and the last opened stage with both level digits set to 0, so
        /// the level is ignored. For example, 1030052 and 1030050 both become 1030050, which gives
        /// true.
        /// </summary>
        public bool IsCurrentStageIsTheFirstTime
        {
            get
            {
                return this.GetLeveledStageId(this.PlayingGameID.Value, 0) == this.GetLeveledStageId(this.LastOpenedProceedingStage.Value, 0);
            }
        }

        /// <summary>
        /// True when the playing stage's number field is 20, as tested by IsLastStageOfTheChapter.
        /// </summary>
        public bool IsCurrentStageIsTheLastStage
        {
            get
            {
                return this.IsLastStageOfTheChapter(this.PlayingGameID.Value);
            }
        }

        public GalvaTor.Map_Mapset CurrentMapset
        {
            get
            {
                return this.GetMapset(this.PlayingGameID.Value);
            }
        }

        public GalvaTor.Map_Mode CurrentMapMode
        {
            get
            {
                return this.GetMapMode(this.PlayingGameID.Value);
            }
        }


        public int CurrentStageLevel
        {
            get
            {
                return this.GetStageLevel(this.PlayingGameID.Value);
            }
        }

        /// <summary>
        /// Story maps to PVE and the five User modes map to PVP. Any other mode decoded from
        /// PlayingGameID gives Undefined.
        /// </summary>
        public InGameSceneType CurrentInGameSceneType
        {
            get
            {
                switch (this.CurrentMapMode)
                {
                    case GalvaTor.Map_Mode.Story:
                        return InGameSceneType.PVE;
                    case GalvaTor.Map_Mode.User:
                    case GalvaTor.Map_Mode.User_Betting:
                    case GalvaTor.Map_Mode.User_Clover:
                    case GalvaTor.Map_Mode.User_Revival:
                    case GalvaTor.Map_Mode.User_Lucci:
                        return InGameSceneType.PVP;
                }
                return InGameSceneType.Undefined;
            }
        }

        /// <summary>
        /// Packs a stage id in decimal fields: random type times 10^8, mode times 10^6, mapset
        /// times 10^4, stage number times 10, plus the level. For example, mode 1, mapset 3, number
        /// 5, level 2 and random 0 give 1000000 + 30000 + 50 + 2 = 1030052. Level must stay 0 to 9
        /// and number 0 to 999, or one field carries into the next.
        /// </summary>
        public int GetStageID(GalvaTor.Map_Mode mode, GalvaTor.Map_Mapset mapset, int stageNumber, int level, Galnetix.RandomMapType random = Galnetix.RandomMapType.UNDEFINED)
        {
            return (int)random * 100000000 + (int)mode * 1000000 + (int)mapset * 10000 + stageNumber * 10 + level;
        }

        /// <summary>
        /// Reads open_stage_id from the level-1 entry of the same stage and returns -1 when that
        /// entry is missing.
        /// </summary>
        public int GetOpenStageIdFromStageId(int stageId)
        {
            int levelOneStageId = this.GetLeveledStageId(stageId, 1);
            Galnetix.StageMaster master; if (this.StagesMaster.TryGetValue(levelOneStageId, out master))
            {
                return master.open_stage_id;
            }
            return -1;
        }

        /// <summary>
        /// Only the three stage-number digits are compared with 20, so any mode, mapset or level
        /// matches.
        /// </summary>
        public bool IsLastStageOfTheChapter(int stageId)
        {
            return this.GetStageNumber(stageId) == 20;
        }

        /// <summary>
        /// Replaces the last digit with level, so level 0 gives the unleveled id. It does the same
        /// as ModifyStageIdLevel and, for level 0, GetUnleveledStageID.
        /// </summary>
        public int GetLeveledStageId(int stageId, int level)
        {
            return (stageId / 10 * 10) + level;
        }

        /// <summary>
        /// Keeps the digits from 10^8 upward and the low six digits, and replaces the two mode
        /// digits. For example, 1030052 with mode 2 gives 0 + 2000000 + 30052 = 2030052.
        /// </summary>
        public int ModifyStageIdMode(int stageId, GalvaTor.Map_Mode mode)
        {
            return ((stageId / 100000000) * 100000000) + ((int)mode * 1000000) + (stageId % 1000000);
        }

        /// <summary>
        /// Keeps everything from 10^6 upward and the low four digits, and swaps the two mapset
        /// digits. For example, 1030052 with mapset 4 gives 1000000 + 40000 + 52 = 1040052.
        /// </summary>
        public int ModifyStageIdMapset(int stageId, GalvaTor.Map_Mapset mapset)
        {
            return ((stageId / 1000000) * 1000000) + ((int)mapset * 10000) + (stageId % 10000);
        }

        /// <summary>
        /// Keeps everything from 10^4 upward and the level digit, and replaces the stage number.
        /// For example, 1030052 with number 7 gives 1030000 + 70 + 2 = 1030072.
        /// </summary>
        public int ModifyStageIdNumber(int stageId, int number)
        {
            return ((stageId / 10000) * 10000) + (number * 10) + (stageId % 10);
        }

        /// <summary>
        /// Replaces the last digit; a level above 9 carries into the stage number.
        /// </summary>
        public int ModifyStageIdLevel(int stageId, int level)
        {
            return ((stageId / 10) * 10) + level;
        }

        /// <summary>
        /// Only Revival, Betting and Clover have their own match mode. Every other mode, including
        /// plain User and Story, falls back to ladder.
        /// </summary>
        public ixtaro.MatchMode GetMatchModeFromMapMode(GalvaTor.Map_Mode mode)
        {
            switch (mode)
            {
                case GalvaTor.Map_Mode.User_Revival:
                    return ixtaro.MatchMode.MM_REVIVAL;
                case GalvaTor.Map_Mode.User_Betting:
                    return ixtaro.MatchMode.MM_BETTING;
                case GalvaTor.Map_Mode.User_Clover:
                    return ixtaro.MatchMode.MM_CLOVER;
            }
            return ixtaro.MatchMode.MM_LADDER;
        }

        /// <summary>
        /// Decodes one digit from 10^8 upward. For 1030052 this gives 0, the cast of 0 to
        /// RandomMapType.
        /// </summary>
        public Galnetix.RandomMapType GetMapRandomType(int stageId)
        {
            return (Galnetix.RandomMapType)((stageId / 100000000) % 10);
        }
        /// <summary>
        /// Two digits from 10^6 upward: 1030052 / 1000000 = 1, and 1 % 100 = 1.
        /// </summary>
        public GalvaTor.Map_Mode GetMapMode(int stageId)
        {
            return (GalvaTor.Map_Mode)((stageId / 1000000) % 100);
        }

        /// <summary>
        /// Two digits from 10^4 upward: 1030052 / 10000 = 103, and 103 % 100 = 3.
        /// </summary>
        public GalvaTor.Map_Mapset GetMapset(int stageId)
        {
            return (GalvaTor.Map_Mapset)((stageId / 10000) % 100);
        }

        /// <summary>
        /// The chapter number is the mapset value plus one. ChapterRewardReceivedRecords keys use
        /// the same numbering.
        /// </summary>
        public int GetChapterNumber(int stageId)
        {
            return ((int)this.GetMapset(stageId)) + 1;
        }

        /// <summary>
        /// Three digits after the level: 1030052 / 10 = 103005, and 103005 % 1000 = 5.
        /// </summary>
        public int GetStageNumber(int stageId)
        {
            return (stageId / 10) % 1000;
        }

        public int GetStageLevel(int stageId)
        {
            return stageId % 10;
        }

        /// <summary>
        /// Drops the level digit, so 1030052 becomes 1030050. IsUnleveldStageID tests for a level
        /// of 0 in the same way.
        /// </summary>
        public int GetUnleveledStageID(int stageId)
        {
            return (stageId / 10) * 10;
        }
        public bool IsUnleveldStageID(int stageId)
        {
            return this.GetStageLevel(stageId) == 0;
        }

        /// <summary>
        /// Rebuilds the level-1 id from mode, mapset and number. The random type falls back to its
        /// UNDEFINED default, so the input's random digit is not carried over. The StagesMaster
        /// indexer throws KeyNotFoundException when that id is missing, whereas
        /// GetOpenStageIdFromStageId returns -1 instead.
        /// </summary>
        public int GetOpenStageUnleveledId(int stageId)
        {
            int firstStageId = this.GetStageID(this.GetMapMode(stageId), this.GetMapset(stageId), this.GetStageNumber(stageId), 1);
            return this.GetUnleveledStageID(StagesMaster[firstStageId].open_stage_id);
        }
        #endregion

        #region item_related

		#region 조합
        [JSONMasterData(typeof(Galnetix.RecipeMasterFactory), true, "ca_recipe")]
        public Dictionary<int, Galnetix.RecipeMaster> RecipesMaster { get; private set; }
		#endregion

		#region 아이템 강화
		/// <summary>
		/// A single object rather than a dictionary. The factory must return exactly
		/// ItemEnhanceStatusMaster for _loadJsons to assign it.
		/// </summary>
		[JSONMasterData(typeof(Galnetix.ItemEnhanceStatusMasterFactory), true, "ca_enhance_status")]
        public Galnetix.ItemEnhanceStatusMaster ItemEnhanceStatusesMaster { get; private set; }

		[JSONMasterData(typeof(Galnetix.ItemEnhanceProbabilityMasterFactory), true, "ca_enhance_probability")]
        public Dictionary<Galnetix.ItemEnhanceProbabilityMaster.Key, Galnetix.ItemEnhanceProbabilityMaster> ItemEnhanceProbabilitiesMaster { get; private set; }

		[JSONMasterData(typeof(Galnetix.ItemEnhanceRequiredLucciMasterFactory), true, "ca_enhance_lucci")]
		public Dictionary<Galnetix.ItemEnhanceRequiredLucciMaster.Key, Galnetix.ItemEnhanceRequiredLucciMaster> ItemEnhanceRequiredLucciesMaster { get; private set; }
		#endregion

        #region 강화 실패시 보너스 확률
		[JSONMasterData(typeof(Galnetix.ItemEnhanceFailingBonusMasterFactory), true, "ca_enhance_bonus")]
        public Dictionary<int, Galnetix.ItemEnhanceFailingBonusMaster> ItemEnhanceFailingBonusMileagesMaster { get; private set; }
        #endregion

		#region 아이템
		[JSONMasterData(typeof(Galnetix.ItemMasterFactory), true, "ca_item")]
        public Dictionary<int, Galnetix.ItemMaster> ItemsMaster { get; private set; }

		[JSONMasterData(typeof(Galnetix.ItemDescMasterFactory), true, "item_desc")]
        public Dictionary<int , Galnetix.ItemDescMaster> ItemDescsMaster { get; private set; }

        [JSONMasterData(typeof(Galnetix.ItemStatMasterFactory), true, "ca_item_stat")]
        public Dictionary<int, Galnetix.ItemStatMaster> ItemStatMaster { get; set; }

        [JSONMasterData(typeof(Galnetix.itemEnhanceExpMasterFactory), true, "ca_item_enhance_exp")]
        public Dictionary<int, Galnetix.ItemEnhanceExpMaster> ItemEnhanceExpMaster { get; set; }

        [JSONMasterData(typeof(Galnetix.ItemEnhanceMasterFactory), true, "ca_item_enhance")]
        public Dictionary<int, Galnetix.ItemEnhanceMaster> ItemEnhanceMaster { get; set; }

        [JSONMasterData(typeof(Galnetix.ItemUpgradeMasterFactory), true, "ca_item_upgrade")]
        public Dictionary<int, Galnetix.ItemUpgradeMaster> ItemUpgradeMaster { get; set; }

        [JSONMasterData(typeof(Galnetix.ItemUpgradeSkillMasterFactory), true, "ca_item_upgrade_skill")]
        public Dictionary<int, Galnetix.ItemUpgradeSkillMaster> ItemUpgradeSkillMaster { get; set; }


        [JSONMasterData(typeof(Galnetix.SkillMasterFactory), true, "ca_skill")]
        public Dictionary<int, Galnetix.SkillMaster> SkillMaster { get; set; }

        [JSONMasterData(typeof(Galnetix.SkillDescMasterFactory), true, "ca_skill_desc")]
        public Dictionary<int, Galnetix.SkillDescMaster> SkillDescMaster { get; set; }

		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveDictionary<int, ReactivePbItem> InventoryRecords { get; private set; }

		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveDictionary<int, int> ItemOwner { get; private set; }
		#endregion

        #region 아이템 강화 마일리지
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> ItemEnhanceMileageBasisPoint { get; private set; }

        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveDictionary<int, int> ItemHolder { get; private set; }

        /// <summary>
        /// Item kinds are split by id range: above 60000 are parts, 10001 to 59999 are materials
        /// and below 10000 are stats. Ids of exactly 10000 and 60000 fall into none of the three.
        /// </summary>
        public bool IsPartsItem(int i_item_id)
        {
            return i_item_id > 60000;
        }

        public bool IsMaterialItem(int i_item_id)
        {
            return i_item_id > 10000 && i_item_id < 60000;
        }

        public bool IsStatsItem(int i_item_id)
        {
            return i_item_id < 10000;
        }
        #endregion
        #endregion

        #region message_box_related
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> MailCountRecord { get; private set; }
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveCollection<protocolib.MailRecord> MailsRecord { get; private set; } 
        #endregion

        #region daily_mission
		[JSONMasterData(typeof(Galnetix.MissionDailyMasterFactory), true, "mission_daily")]
        public Dictionary<int, Galnetix.MissionDailyMaster> DailyMissionsMaster { get; private set; }

		[JSONMasterData(typeof(Galnetix.MissionProgressMasterFactory), true, "mission_progress")]
		public Dictionary<int, Galnetix.MissionProgressMaster> ProgressiveMissionsMaster { get; private set; }

        [JSONMasterData(typeof(Galnetix.MissionDailyRefreshCostMasterFactory), true, "ca_daily_mission_refresh_cost")]
        public Dictionary<int, Galnetix.MissionDailyRefreshCostMaster> DailyMissionRefreshCostsMaster { get; private set; } 

		[JSONMasterData(typeof(Galnetix.MissionPointRewardMasterFactory), true, "missionpoint_reward")]
		public Dictionary<int, Galnetix.MissionPointRewardMaster> MissionPointRewardsMaster { get; private set; }

		[DefaultValue]
		[ClearOnReset]
        public UniRx.ReactiveCollection<ReactivePbProgressMission_Entry> ProgressiveMissionRecords { get; private set; }

		[DefaultValue]
		[ClearOnReset]
        public UniRx.ReactiveCollection<ReactivePbDailyMission> DailyMissionCandidateRecords { get; private set; }

        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<ReactivePbDailyMission> ActiveDailyMissionRecord { get; private set; }

        [DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveProperty<ReactivePbDailyMissionInfo> DailyMissionInfoRecords { get; private set; } 
        #endregion

        #region pvp
        #region ladder
        [JSONMasterData(typeof(Galnetix.LadderGradeMasterFactory), true, "ca_laddergrade")]
        public Dictionary<int, Galnetix.LadderGradeMaster> LadderGradesMaster { get; private set; }

        [JSONMasterData(typeof(Galnetix.LadderSeasonRewardMasterFactory), true, "ca_ladder_season_reward")]
        public Dictionary<int, Galnetix.LadderSeasonRewardMaster> LadderSeasonRewardsMaster { get; private set; }

        [JSONMasterData(typeof(Galnetix.LadderLeagueRewardMasterFactory), true, "ca_ladder_league_reward")]
        public Dictionary<int, Galnetix.LadderLeagueRewardMaster> LadderLeagueRewardsMaster { get; private set; } 
        #endregion

        #region stage_selections
        /// <summary>
        /// All four PVP stage lists share one factory type but read different files.
        /// GetPVPAvailableStagesMaster chooses among them by mode.
        /// </summary>
        [JSONMasterData(typeof(Galnetix.AvailablePVPStageMasterFactory), true, "ca_user_available_stage")]
        public Galnetix.AvailablePVPStageMaster[] NormalPVPAvailableStagesMaster { get; private set; }

        [JSONMasterData(typeof(Galnetix.AvailablePVPStageMasterFactory), true, "ca_clover_available_stage")]
        public Galnetix.AvailablePVPStageMaster[] CloverPVPAvailableStagesMaster { get; private set; }

        [JSONMasterData(typeof(Galnetix.AvailablePVPStageMasterFactory), true, "ca_revival_available_stage")]
        public Galnetix.AvailablePVPStageMaster[] RevivalPVPAvailableStagesMaster { get; private set; }

        [JSONMasterData(typeof(Galnetix.AvailablePVPStageMasterFactory), true, "ca_betting_available_stage")]
        public Galnetix.AvailablePVPStageMaster[] BettingPVPAvailableStagesMaster { get; private set; }

        /// <summary>
        /// Returns null for any mode other than the four User modes, for example Story.
        /// </summary>
        public Galnetix.AvailablePVPStageMaster[] GetPVPAvailableStagesMaster(GalvaTor.Map_Mode mode)
        {
            switch (mode)
            {
                case GalvaTor.Map_Mode.User:
                    return NormalPVPAvailableStagesMaster;
                case GalvaTor.Map_Mode.User_Betting:
                    return BettingPVPAvailableStagesMaster;
                case GalvaTor.Map_Mode.User_Clover:
                    return CloverPVPAvailableStagesMaster;
                case GalvaTor.Map_Mode.User_Revival:
                    return RevivalPVPAvailableStagesMaster;
            }
            return null;
        } 
        #endregion

        /// <summary>
        /// Match mode opens once stage 5 of the Floopy mapset in Story mode, at any level, is in
        /// StageProceedRecords, because IsStageAvailable clears the level digit.
        /// </summary>
        public bool IsMatchModeAvailable
        {
            get
            {
                return Singleton<ModelManager>.Instance.IsStageAvailable(Singleton<ModelManager>.Instance.GetStageID(GalvaTor.Map_Mode.Story, GalvaTor.Map_Mapset.Floopy, 5, 1)); 
            }
        }

        #region ingame_pvp_info
        [DefaultValue]
		public UniRx.ReactiveProperty<ixtaro.SCMatchAvailableModes> PVPMatchSettingInformation { get; private set; }


		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveProperty<float> m_WaitRoomTime	{ get; private set; }

		[DefaultValue(-1)]
		[ClearOnReset]
		public UniRx.ReactiveProperty<float> m_ResultWaitTime { get; private set; }

		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveProperty<float> m_WaitRoomSlotState { get; private set; }

        [DefaultValue]
        [ClearOnReset]
		public UniRx.ReactiveProperty<RoomSlotState> MySlotState { get; private set; }
        #region 대결신청
        [DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveDictionary<string, ixtaro.SCMatchInvitation> PVPFriendInvitations { get; private set; }
		#endregion
        #region 이벤트 매치 랭커
        [DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveProperty<int> PVPMyLadderEntireRank { get; private set; }
		#endregion
        #region room_related

		[DefaultValue]
        [ClearOnReset]
		public UniRx.ReactiveProperty<ReactiveSCMatchUpdate> PVPRoomMatchInfo { get; private set; }

		// By defaulting, will be updated by soon.
		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveDictionary<int, DateTime> PVPSlotDeadlines { get; private set; }

		// By defaulting, will be updated by soon.
		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveDictionary<int, DateTime> PVPSlotCallingFriendTimesDue { get; private set; }

		[DefaultValue]
        [ClearOnReset]
		public UniRx.ReactiveProperty<SCJoinMatch> PVPGameMatchJoin { get; private set; }

		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveProperty<ixtaro.SCMatchStart> PVPGameStartInfo { get; private set; }

		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveProperty<ixtaro.SCQuitMatch> PVPGameEndInfo { get; private set; }
		#endregion
		#region result
		[DefaultValue]
		[ClearOnReset]
        public UniRx.ReactiveProperty<ReactiveSCMatchResult> PVPLastGameResultInfo { get; private set; }
		#endregion
		
		#region room_related_transient_data
		#region invite
		/// <summary>
		/// Maps a login id to the subscription that MarkInvitingUserToPVPRoom keeps alive while an
		/// invitation is pending. ObserveUserIsBeingInvitedToPVPRoom watches these keys.
		/// </summary>
		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveDictionary<string, IDisposable> PVPInvitingFriend { get; private set; }
		#endregion
		#endregion
		#endregion

        #region pvp_play_phase
        [ClearOnReset]
        [DefaultValue]
        public UniRx.ReactiveProperty<Galnetix.PVPGameState> PVPGameState { get; private set; }

        // before game started, let each and every player know what stage will be played
        [ClearOnReset]
        [DefaultValue]
        public UniRx.ReactiveProperty<int> PVPMapSelection { get; private set; }

        /// <summary>
        /// ObservePVPBanTimeDue treats default(DateTime) as no deadline.
        /// </summary>
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<DateTime> PVPDeadline { get; private set; }

        /// <summary>
        /// A value of -1 means the player is not placed in a room. CachePVPMatchingSlotInfos sets
        /// the slot index, and ObserveMyMatchingRoomSlot emits nothing while the index is negative.
        /// </summary>
        [DefaultValue(-1)]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> PVPMyMatchingSlotIndex { get; private set; }

        [DefaultValue(-1)]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> PVPMyResultIndex { get; private set; }
        #endregion

        #region determine_away_state
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<bool> HasQuitTheMatch { get; private set; }

        /// <summary>
        /// A field, so neither _fillDefaultValue nor Clear touches it. The instance created here
        /// lasts as long as the manager, and so do its subscribers.
        /// </summary>
        public UniRx.Subject<int> ObserveUserQuitThePVPRoom = new UniRx.Subject<int>();
        #endregion

        #region pvp_league_and_ranking
        [DefaultValue(0)]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> CurrentLadderLeague { get; private set; }

        [DefaultValue(0)]
        [ClearOnReset]
        public int NextLadderRankingIndex { get; set; }

        [DefaultValue(0)]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> PVPAvailableSeasonReward { get; private set; }

        #region ranking
        [DefaultValue(0)]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> PVPMyGlobalMatchRank { get; private set; }
        [DefaultValue(0)]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> PVPMyRankBetweenFriends { get; private set; }

		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveCollection<SCMatchRanking.Entry> GameFriendsLadderPointRankingListRecord { get; private set; }
		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveCollection<SCMatchRanking.Entry> PlatformFriendsLadderPointRankListRecord { get; private set; }
		[DefaultValue]
		[ClearOnReset]
		public UniRx.ReactiveCollection<SCMatchRanking.Entry> EntireLadderRankingListRecord { get; private set; }

		/// <summary>
		/// Same entries as the ranking list above, indexed by int key for direct lookup.
		/// </summary>
		[DefaultValue]
		[ClearOnReset]
		public Dictionary<int, SCMatchRanking.Entry> EntireLadderRankingListRecordDictionary { get; private set; }
        #endregion

        #endregion
        /// <summary>
        /// Polls every 0.2 seconds and reports the seconds left until PVPDeadline, measured against
        /// local DateTime.Now. The result turns negative once the deadline has passed, and
        /// float.MaxValue stands for no deadline. The stream never completes, so the subscriber
        /// must dispose it.
        /// </summary>
        public System.IObservable<float> ObservePVPBanTimeDue()
		{
			return Observable.Interval(TimeSpan.FromSeconds(0.2)).Select(_ =>
			{
				var date = this.PVPDeadline.Value;

				if (date == default(DateTime))
				{
				    return float.MaxValue;
				}

				return (float)(date - DateTime.Now).TotalSeconds;
			});
		}
		/// <summary>
		/// The outer Switch follows the slot index: a negative index gives an empty stream.
		/// Otherwise the inner stream follows each non-null room, first emitting the slot at that
		/// index, or null if the room has fewer slots, and then each touch of that slot. Each
		/// Switch drops the previous subscription when the index or the room changes.
		/// </summary>
		public System.IObservable<ReactiveMatchSlotInfo> ObserveMyMatchingRoomSlot()
		{
			return this.PVPMyMatchingSlotIndex.Select(index => {
				if (index < 0)
				{
					return Observable.Empty<ReactiveMatchSlotInfo>();
				}

				return this.PVPRoomMatchInfo
					.Where(info => info != null)
					.Select(info => info.slots.ObserveTouch(index)
					    .StartWith(index >= info.slots.Count ? null : info.slots[index]))
					.Switch();
			}).Switch();
		}

		/// <summary>
		/// Uses SelectMany rather than Switch, so each room that is set adds another slot
		/// subscription, and slot streams of earlier rooms stay subscribed alongside the newest
		/// one.
		/// </summary>
		public System.IObservable<ReactiveMatchSlotInfo> ObserveSpecifiedMatchingRoomSlot(int slotIndex)
		{
			return this.PVPRoomMatchInfo
				.Where(match => match != null)
				.SelectMany(info => info.slots.ObserveTouch(slotIndex)
					.StartWith(slotIndex >= info.slots.Count ? null : info.slots[slotIndex]));
		}

		/// <summary>
		/// The first slot whose IsMe is true in the current room, or null when there is no room or
		/// no matching slot.
		/// </summary>
		public ReactiveMatchSlotInfo MyMatchingRoomSlot
		{
			get
			{
				if (this.PVPRoomMatchInfo.Value == null) return null; 

				var mySlot = (from slot in this.PVPRoomMatchInfo.Value.slots
							 where slot.IsMe()
							 select slot);

				if (mySlot.Any()) return mySlot.First();

				return null;
			}
		}
        
		/// <summary>
		/// Checked every frame. A slot counts as occupied when it is unlocked and not available.
		/// Every occupied slot must be ready or be the leader, and there must be at least 2
		/// occupied slots, or 4 when the room's stage id decodes to Betting mode. For example, a
		/// betting room with 3 ready players gives false. DistinctUntilChanged emits only the
		/// flips.
		/// </summary>
		public System.IObservable<bool> ObservePVPReadyToGo()
		{
			return Observable.EveryUpdate().Select(_ =>
			{
				if (this.PVPRoomMatchInfo.Value == null) return false;

				var match = this.PVPRoomMatchInfo.Value;

				var ready = match.slots
					.Where(slot => slot.locked.Value == false && !slot.IsAvailable())
					.Aggregate(true, (merged, slot) => merged && (slot.IsReady() || slot.IsLeader()));

				var minimumSlotRequire = 2;
				if(GetMapMode((int)match.stage_id) == GalvaTor.Map_Mode.User_Betting)
				{
					minimumSlotRequire = 4;
				}
				ready &= match.slots.Where(slot => slot.locked.Value == false && !slot.IsAvailable()).Count() >= minimumSlotRequire;

				return ready;
			}).DistinctUntilChanged();
		}

        public int GetMyPVPMatchingRoomSlotIndex()
        {
            // This needs PVPRoomMatchInfo to be set, or it throws.
            var me = from slot in ModelManager.Instance.PVPRoomMatchInfo.Value.slots where slot.IsMe() select slot;

            if (me.Any())
            {
                return ModelManager.Instance.PVPRoomMatchInfo.Value.slots.IndexOf(me.First());
            }

            return -1;
        }

		/// <summary>
		/// Any earlier pending invite for the same login is disposed and removed first, so Add
		/// cannot hit a duplicate key in the normal case. The new subscription waits for the first
		/// touch of the target slot in the current non-null room, bounded by a 30-second Timeout.
		/// </summary>
		public void MarkInvitingUserToPVPRoom(string loginId, int slotIndex)
		{
			IDisposable invitingFriend;
			if (this.PVPInvitingFriend.TryGetValue(loginId, out invitingFriend))
            {
                invitingFriend.Dispose();
                this.PVPInvitingFriend.Remove(loginId);
            }

			invitingFriend = 
				(from info in this.PVPRoomMatchInfo
				where info != null
				from slot in info.slots.ObserveTouch(slotIndex)
				select slot)
                .First()
                .Timeout(TimeSpan.FromSeconds(30), "Timeout for friend inviting (30sec)")
				.Subscribe(slot =>
			{
			},
			ex =>
			{
				// On error the entry for this login is dropped, so
				// ObserveUserIsBeingInvitedToPVPRoom can turn false.
				Debug.LogError(ex);
				Debug.LogException(ex);
				if (this.PVPInvitingFriend.TryGetValue(loginId, out invitingFriend))
				{
					this.PVPInvitingFriend.Remove(loginId);
				}
			},
			()=>{
				// Completion after the first slot touch removes the entry in the same way as an
				// error does.
				if (this.PVPInvitingFriend.TryGetValue(loginId, out invitingFriend))
				{
					this.PVPInvitingFriend.Remove(loginId);
				}
			});

			this.PVPInvitingFriend.Add(loginId, invitingFriend);
		}

		/// <summary>
		/// Cancels a pending invitation by disposing its subscription and removing it. An unknown
		/// login id does nothing.
		/// </summary>
		public void UnmarkInvitingUserToPVPRoom(string loginId)
		{
			IDisposable invitingFriend;
			if (this.PVPInvitingFriend.TryGetValue(loginId, out invitingFriend))
            {
                invitingFriend.Dispose();
                this.PVPInvitingFriend.Remove(loginId);
            }
		}

        public System.IObservable<bool> ObserveUserIsBeingInvitedToPVPRoom(string loginId)
        {
			// Reports true while the dictionary holds a non-null subscription for this login id.
			return this.PVPInvitingFriend.ObserveTouch(loginId).Select(info => info.Value != null);
        }

        /// <summary>
        /// Reads the match type from the current room, so PVPRoomMatchInfo must be set when this is
        /// called.
        /// </summary>
        public MCharacterAnimation.CharacterColor GetCharacterColorByPVPSlotNumber(int slotNumber)
        {
			var matchType = this.PVPRoomMatchInfo.Value.type.Value;
			return GetCharacterColorByPVPSlotNumber(matchType, slotNumber);
        }

        /// <summary>
        /// Individual matches of 2, 3 or 4 give each slot its own color: slot + 1. Any other match
        /// type pairs the slots into teams: slots 0 and 1 give color 1, and slots 2 and 3 give
        /// color 2.
        /// </summary>
        public MCharacterAnimation.CharacterColor GetCharacterColorByPVPSlotNumber(ixtaro.MatchType matchType, int slotNumber)
        {
            switch (matchType)
            {
                case ixtaro.MatchType.MT_INDIVIDUAL_2:
                case ixtaro.MatchType.MT_INDIVIDUAL_3:
                case ixtaro.MatchType.MT_INDIVIDUAL_4:
                    return (MCharacterAnimation.CharacterColor)(slotNumber + 1);
            }
            return (MCharacterAnimation.CharacterColor)((slotNumber / 2) + 1);
        }

        /// <summary>
        /// Needs PVPRoomMatchInfo to be set. It logs every slot and then caches two indices for the
        /// local player. If no slot is the player, it falls back to UncachePVPMatchingSlotInfos,
        /// which also clears the room.
        /// </summary>
        public void CachePVPMatchingSlotInfos()
        {
            var me = from slot in PVPRoomMatchInfo.Value.slots where slot.IsMe() select slot;

            Debug.Log("=================" + (Application.loadedLevelName) + "=================");
            for(int i = 0,
                    count = PVPRoomMatchInfo.Value.slots.Count; i < count; ++i)
            {
                Debug.Log(i + "_th slot = "+PVPRoomMatchInfo.Value.slots[i].nickname.Value);
                Debug.Log(i + "_th slot Me = "+PVPRoomMatchInfo.Value.slots[i].me.Value);
                Debug.Log(i + "_th slot meSpecified = "+PVPRoomMatchInfo.Value.slots[i].meSpecified.Value);
            }
            Debug.Log("=================SLOT_END=================");

            if (me.Any())
            {
                // The slot index is the count of slots before the first IsMe slot, which equals
                // its position.
                this.PVPMyMatchingSlotIndex.Value = PVPRoomMatchInfo.Value.slots.TakeWhile(slot => !slot.IsMe()).Count();

                // The result index counts only the occupied slots (unlocked and not available)
                // before the player. For example, slots [occupied, locked, me] give a matching
                // index of 2 and a result index of 1.
                this.PVPMyResultIndex.Value = PVPRoomMatchInfo.Value.slots.TakeWhile(slot => !slot.IsMe()).Where(slot => !slot.locked.Value && !slot.IsAvailable()).Count();
            }
            else
            {
                UncachePVPMatchingSlotInfos();
            }
        }

        /// <summary>
        /// Puts both indices back to -1 and clears the room. ObserveMyMatchingRoomSlot then
        /// switches to an empty stream, and ObservePVPReadyToGo reports false.
        /// </summary>
        public void UncachePVPMatchingSlotInfos()
        {
            this.PVPMyMatchingSlotIndex.Value = -1;
            this.PVPMyResultIndex.Value = -1;
            this.PVPRoomMatchInfo.Value = null;
        }
        #endregion

        #region temporary_test_code
        /// <summary>
        /// Reads and writes PlayerPrefs on every access, with a default volume of 0.5. None of
        /// these settings has reset attributes, so Clear leaves them alone.
        /// </summary>
        public float BGMVolume
        {
            get
            {
                return PlayerPrefs.GetFloat(KeyVolumeBGM, 0.5f);
            }
            set
            {
                PlayerPrefs.SetFloat(KeyVolumeBGM, value);
            }
        }

        public float SEVolume
        {
            get
            {
                return PlayerPrefs.GetFloat(KeyVolumeSound, 0.5f);
            }
            set
            {
                PlayerPrefs.SetFloat(KeyVolumeSound, value);
            }
        }

        /// <summary>
        /// Stored as 1 or 0. With no saved value, the guide and vibration settings read as on and
        /// attendance reads as off.
        /// </summary>
        public bool IsRequireGuide
        {
            get
            {
                return PlayerPrefs.GetInt(KeyGuide, 1) != 0;
            }
            set
            {
                PlayerPrefs.SetInt(KeyGuide, value ? 1 : 0);
            }
        }

        public bool IsRequireVibration
        {
            get
            {
                return PlayerPrefs.GetInt(KeyVibrate, 1) != 0;
            }
            set
            {
                PlayerPrefs.SetInt(KeyVibrate, value ? 1 : 0);
            }
        }

        public bool IsAttendance
        {
            get
            {
                return PlayerPrefs.GetInt(KeyAttendance, 0) != 0;
            }
            set
            {
                PlayerPrefs.SetInt(KeyAttendance, value ? 1 : 0);
            }
        }
        #endregion

        #region item_shop_related
        [JSONMasterData(typeof(Galnetix.ShopMasterFactory), true, "ca_shop")]
        public Dictionary<int, Galnetix.ShopMaster> ShopsMaster { get; private set; }

        [JSONMasterData(typeof(Galnetix.InGameGachaMasterFactory), true, "ingamegacha")]
        public Galnetix.InGameGachaMaster[] InGameGachas { get; private set; }

        #region active_item_gachapon
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> ActiveGachaItemID { get; private set; }

        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<int> ActiveGachaItemCount { get; private set; }
        #endregion
        #endregion

        #region player_level_info
        [JSONMasterData(typeof(Galnetix.PlayerLevelMasterFactory), true, "ca_level")]
        public Dictionary<int, Galnetix.PlayerLevelMaster> PlayerLevelsMaster { get; private set; }
        #endregion

        #region server_notice
        [JSONMasterData(typeof(Galnetix.EmoticonMasterFactory), true, "ca_emoticon_list")]
        public Dictionary<int, Galnetix.EmoticonMaster> EmoticonMaster { get; private set; } 

        /// <summary>
        /// A single object rather than a dictionary. GetAnyAutonick asks it for a nickname.
        /// </summary>
        [JSONMasterData(typeof(Galnetix.TencentNicknameCandidateMasterFactory), true, "tencent_nickname_candidates")]
        public Galnetix.TencentNicknameCandidateMaster TencentNicknameCandidatesMaster { get; private set; } 
        #endregion
		
        #region login_info
        #region session_related
        #region reactive
        [DefaultValue]
        [ClearOnReset]
        public UniRx.ReactiveProperty<bool> IsLogin { get; private set; }
        #endregion
        #region managed_by_request
        /// <summary>
        /// Has no attributes, so neither _fillDefaultValue nor Clear sets or resets it.
        /// </summary>
        public string LastLoggedInSessionId { get; set; }
        #endregion
        #endregion

        #region login_failed
        [DefaultValue]
        public UniRx.ReactiveProperty<SCForceQuit> LastForceQuittedReason { get; private set; }

        /// <summary>
        /// _fillDefaultValue creates this subject. It has no ClearOnReset, so its subscribers stay
        /// attached across Clear.
        /// </summary>
        [DefaultValue]
        public UniRx.Subject<SCForceQuit> ObserveUserForceQuitted { get; private set; } 
        #endregion
        
        #region user_state_info
        /// <summary>
        /// ReactivePbUser is not a generic type and not a value type, so Clear's branches skip it
        /// even though it carries ClearOnReset. Its instance comes from _fillDefaultValue. The
        /// puzzle count helpers read from it.
        /// </summary>
        [DefaultValue]
        [ClearOnReset]
        public ReactivePbUser UserStatusRecord { get; private set; }
        #endregion

        #region custom_pseudo_value
        /// <summary>
        /// These two have no attributes and are never set or reset by the initializer.
        /// </summary>
        public int attend_count { get; set; }
        public bool attend_rewarded { get; set; }
        #endregion

        public string GetAnyAutonick()
        {
            return this.TencentNicknameCandidatesMaster.GetAnyNickname();
        }
        #endregion

        #region initializer
        /// <summary>
        /// The order matters. _initStageStatuses iterates StagesMaster, so the JSON must load
        /// first. Clear writes into existing ReactiveProperty containers, so _fillDefaultValue must
        /// create them before Clear runs.
        /// </summary>
        public void Initialize()
        {
            _loadJsons();
            _fillDefaultValue(this);
            InitializeRecords();
		}

        /// <summary>
        /// Can be called again later to reset the runtime records. Clear runs first and the stage
        /// statuses are then rebuilt from the master table.
        /// </summary>
        public void InitializeRecords()
        {
            Clear();

			_initStageStatuses();
		}
       
		/// <summary>
		/// Builds one status per StagesMaster entry under the same key, copying only stage_id and
		/// open_stage_id from the master row. The dictionary is emptied first.
		/// </summary>
		private void _initStageStatuses()
		{
			StageStatusRecords.Clear();

            foreach(var pair in StagesMaster)
			{
				var stageStatus = new protocolib.StageStatusRecord();
				stageStatus.stage_id = pair.Value.id;
				stageStatus.open_stage_id = pair.Value.open_stage_id;
                StageStatusRecords[pair.Key] = new ReactiveStageStatusRecord(stageStatus);
			}
		}
        #endregion

        #region reset_processor
        /// <summary>
        /// Scans the public instance properties with JSONMasterData whose CacheOnBootstrap is set,
        /// reads only the first such attribute, and builds its factory with
        /// Activator.CreateInstance. A factory that is not an IJSONFactory is skipped without a
        /// message.
        /// </summary>
        public void _loadJsons()
		{
			var jsonMasterProps =
				from prop in this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
				let attrs = prop.GetCustomAttributes(typeof(JSONMasterData), true)
				where attrs.Any()
				let attr = attrs[0] as JSONMasterData
				where attr.CacheOnBootstrap
				select prop;

            var trace = DateTime.Now;
			foreach(var prop in jsonMasterProps)
			{
				var attr = prop.GetCustomAttributes(typeof(JSONMasterData), true).First() as JSONMasterData;

				var factory = Activator.CreateInstance(attr.FactoryType) as IJSONFactory;
				if(factory != null)
				{
					var resPaths =
						from filename in attr.FileNames
						select JSON_PATH + filename;

					var jsons = resPaths.Select(path =>
					{
						// Resource paths are lower-cased whole, prefix included. jsons is a lazy
						// query, so this load runs when jsons.ToArray() is called and runs again
						// if jsons is enumerated once more.
						var json = Resources.Load<TextAsset>(path.ToLower());
						if (json == null)
						{
							Debug.LogError("Cannot find resource : " + path);
							// The exception is raised inside the try block and is caught there.
							// The catch block then enumerates jsons again, hits the same missing
							// resource and throws again, so that exception leaves the method and
							// stops the remaining properties from loading.
							throw new InvalidProgramException("Cannot find resource : " + path);
						}
						return json.text;
					});
					try
					{
						// The factory receives all file texts of the attribute at once. The type
						// check is exact equality, so a subclass of the declared type is rejected.
						var obj = factory.Load(jsons.ToArray());
						if (prop.PropertyType != obj.GetType())
							throw new InvalidOperationException("Cannot load json into " + prop.PropertyType.Name + " from " + obj.GetType().Name);
						prop.SetValue(this, obj, null);

						// Joins the paths with commas for the log: the aggregate is empty before
						// the first path, so no leading comma is added.
						Debug.Log("Json Cached : " + resPaths.Aggregate(string.Empty, (agg, path) => agg + (agg == string.Empty ? string.Empty : ",") + path));
					}
					catch
					{
						// Failures from the factory or the type check end here: the paths and the
						// raw JSON texts are logged, and the property keeps its previous value.
						Debug.LogError("Json Caching Failing : " + resPaths.Aggregate(string.Empty, (agg, path) => agg + (agg == string.Empty ? string.Empty : ",") + path));

						foreach(var json in jsons)
						{
							Debug.LogError(json);
						}
					}
				}
			}
            Debug.Log("["+this.GetType().Name+"] " + (DateTime.Now - trace).TotalMilliseconds + " ms elapsed for load jsons");
		}

		/// <summary>
		/// For every public property with DefaultValue whose current value is null, this assigns a
		/// new instance of the declared type. That type needs a public parameterless constructor.
		/// Value-type properties are never null once boxed, so they are skipped.
		/// </summary>
		private void _fillDefaultValue(object target = null)
		{
			if (target == null) return;

            var supplements =
                from prop in target.GetType().GetProperties()
                where prop.GetCustomAttributes(typeof(DefaultValue), true).Any()
                select prop;

            foreach (var propInfo in supplements)
            {
                object value = null;
                value = propInfo.GetValue(target, null);

                if (value == null)
                {
                    propInfo.SetValue(target, Activator.CreateInstance(propInfo.PropertyType), null); 
                }
            }
        }

		/// <summary>
		/// For each ClearOnReset property: a ReactiveProperty gets its Value reset, other generic
		/// containers that implement IDictionary or IList are emptied in place, and non-generic
		/// value-type properties are overwritten. Everything else, including non-generic reference
		/// types, is left as it is. Containers are kept rather than replaced, so existing
		/// subscribers receive the reset.
		/// </summary>
		public void Clear()
		{
            var clearables =
                from prop in this.GetType().GetProperties()
                where prop.GetCustomAttributes(typeof(ClearOnReset), true).Any()
                select prop;

            foreach (var propInfo in clearables)
            {
                // This is ModelManager's runtime type, so the DefaultValue lookup below finds the
                // attribute declared on the property of that name.
                var modelType = this.GetType();
                DefaultValue defaultValueAttr = Attributes<DefaultValue>
                    .LookupFirst(modelType, BindingFlags.Public | BindingFlags.Instance, propInfo.Name);

                // The ReactiveProperty case is tested before the IDictionary and IList cases. A
                // generic container that matches none of the three is left untouched.
                if (propInfo.PropertyType.IsGenericType)
                {
                    var container = propInfo.GetValue(this, null);

                    var propType = propInfo.PropertyType.GetGenericTypeDefinition();

                    if (propType == typeof(ReactiveProperty<>))
                    {
                        // This is the closed generic argument of the property, and IsValueType is
                        // tested on it.
                        var generalType = propInfo.PropertyType.GetGenericArguments()[0];
                        // Value is looked up on the closed generic type, so the setter is called
                        // on the property's own container instance.
                        var valuePropInfo = propInfo.PropertyType.GetProperty("Value"); 
                        // Value types take the attribute's Value when the attribute is found,
                        // otherwise default(T) built by Activator. For reference types the
                        // attribute is ignored and Value becomes null.
                        if (generalType.IsValueType)
                        {
                            valuePropInfo.SetValue(container, defaultValueAttr == null ? System.Activator.CreateInstance(generalType) : defaultValueAttr.Value , null);
                        }
                        else
                        {
                            valuePropInfo.SetValue(container, null, null);
                        }
                    }
                    else if (container is IDictionary)
                    {
                        ((IDictionary)container).Clear();
                    }
                    else if (container is IList)
                    {
                        ((IList)container).Clear();
                    }
                }
                else if (propInfo.PropertyType.IsValueType)
                {
                    // Covers plain value-type properties such as ExampleIntRecord and
                    // NextLadderRankingIndex. Without an attribute they return to default(T).
                    propInfo.SetValue(this, defaultValueAttr == null ? System.Activator.CreateInstance(propInfo.PropertyType) : defaultValueAttr.Value, null);
                }
            }
		}
		#endregion//resetter
	}

}
