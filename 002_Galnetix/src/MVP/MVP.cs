/*
 * Enums naming model kinds, reactive change events, and the steps of a scene transition listed
 * from loading to warm-up.
 */
namespace MVP
{
	/// <summary>
	/// Values are implicit from 0, so inserting a model kind renumbers every kind after it.
	/// </summary>
	public enum ModelTypes {
		DailyMissions,
		ProgressiveMissions,
		MissionPointRewards,
		BossNames,
		Characters,
		Stages,
		Items,
		Shops,
		Recipes,
		TestModel,
		TestDictionary,
		ShopList,
		RecipeList,
		ContMapShowInfo,
		ContPVPmap,
		ContItemInfo,
		DailyMissionList,
		ContMissionInfo,
		ContDailyMissionInfo,
		User,
		IsLogin,
		ContChar,
		ContInven,
		ContPVPRoomUser,
		ContStage,
		ContMission,
		ContChapterReward,
		DailyMission,
		DailyMissionInfo,
		RoomInfo,
		IsLevelUp,
		IsFirstStageClear,
		IsLucciBuff,
		IsGinsengBuff,
		IsPowerPotion,
		IsRevivaBuff,
		InGameNeedle,
		InGameShield,
		BossTreasureID,
		MySlotState,
		MyRoomSlot,
		ActiveGachaItemID,
		ActiveGachaItemCount,
		BuffGachaItemID,
        ItemHolder,
	}

	/// <summary>
	/// ON_CHANGED is 0, so it is the value an unset field of this type holds.
	/// </summary>
	public enum ReactiveBehaviour {
		ON_CHANGED,
		ON_ADDED,
		ON_RESET,
		ON_REMOVED,
		ON_COUNTCHANGED,
		ON_MOVED,
		ON_REPLACED,
		ON_ERRORED,
	}

	[Author("Alex Kim", "20150531")]
	public enum SceneTransitionProcess {
		LOAD_SCENE,
		LOAD_CLEANUP_SCENE,
		UNLOAD_PREVIOUS_SCENE,
		INITIALIZE,
		WARM_UP,
	}
}
