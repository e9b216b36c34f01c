namespace Galnetix
{
	/// <summary>
	/// The random-map digit of a stage id (its hundred-millions place); UNDEFINED (0) is a stage
	/// that is not random.
	/// </summary>
	public enum RandomMapType
	{
		UNDEFINED = 0,
	}
}
