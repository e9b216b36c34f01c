namespace Galnetix
{
	/// <summary>
	/// Where the player stands in the PVP flow, from the lobby through matching and the waiting
	/// room to the game and its end. OUT_OF_GAME is the default, which a reset returns to.
	/// </summary>
	public enum PVPGameState
	{
		OUT_OF_GAME,
		SETTING_ROOM,
		MATCHING_JOIN,
		MATCHING_QUIT,
		WAITING_ROOM,
		WAITING_ROOM_TUTORIAL,
		IN_THE_ROOM,
		IN_THE_GAME,
		GAME_DONE,
	}
}
