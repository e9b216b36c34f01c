namespace Galnetix
{
	/// <summary>
	/// The betting type of a stage, read from its betting_money column; the values come from the
	/// stage table.
	/// </summary>
	public enum StageBettingType
	{
	}
}
