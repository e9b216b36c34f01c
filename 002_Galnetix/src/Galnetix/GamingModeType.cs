namespace Galnetix
{
	/// <summary>
	/// The kind of game being played: set to ADVENTURE_MODE when a story stage starts and to
	/// PVP_MODE when a ladder match starts.
	/// </summary>
	public enum GamingModeType
	{
		ADVENTURE_MODE,
		PVP_MODE,
	}
}
