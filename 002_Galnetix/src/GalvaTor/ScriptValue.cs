namespace GalvaTor
{
	/// <summary>
	/// The value a Control condition of the user compares against: 1 when control is on (EventUser
	/// sends 1 for on).
	/// </summary>
	public enum ControlState
	{
		OFF = 0,
		ON = 1,
	}

	/// <summary>
	/// How the user came back to life, the value of a Revive condition.
	/// </summary>
	public enum ReviveType
	{
		FailPopup,
		Ticket,
		Pet,
	}
}
