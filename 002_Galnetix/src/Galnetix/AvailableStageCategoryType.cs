namespace Galnetix
{
	/// <summary>
	/// The category of an available PVP stage, as the category_type column holds it (the
	/// AvailablePVPStageMaster *_TYPE constants).
	/// </summary>
	public enum AvailableStageCategoryType
	{
		POPULAR_TYPE = AvailablePVPStageMaster.POPULAR_TYPE,
		THEME_TYPE = AvailablePVPStageMaster.THEME_TYPE,
		RANDOM_TYPE = AvailablePVPStageMaster.RANDOM_TYPE,
	}
}
