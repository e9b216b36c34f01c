namespace Galnetix
{
	/// <summary>
	/// The type of an item master row, parsed from its lower-case type text; the values are the
	/// leading digit of the item stat key (bubble 1 to material 5).
	/// </summary>
	public enum ItemType
	{
		bubble = 1,
		hat = 2,
		wing = 3,
		sha = 4,
		material = 5,
	}
}
