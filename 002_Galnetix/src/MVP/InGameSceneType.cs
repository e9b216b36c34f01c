namespace MVP
{
	/// <summary>
	/// The kind of game being played, from the map mode of the playing stage.
	/// </summary>
	public enum InGameSceneType
	{
		Undefined,
		PVE,
		PVP,
	}
}
