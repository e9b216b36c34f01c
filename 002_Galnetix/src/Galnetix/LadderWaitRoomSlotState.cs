namespace Galnetix
{
	/// <summary>
	/// What a slot of the ladder waiting room shows; None is a seated player who is not ready.
	/// </summary>
	public enum LadderWaitRoomSlotState
	{
		None,
		Empty,
		Locked,
		Ready,
		Shopping,
		ResultCheck,
	}
}
