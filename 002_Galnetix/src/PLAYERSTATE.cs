/// <summary>
/// Where a player of a ladder match went after the result: back to the waiting room, still on the
/// result screen, or out of the room.
/// </summary>
public enum PLAYERSTATE
{
    PLAYERSTATE_WAITROOM,
    PLAYERSTATE_RESULTROOM,
    PLAYERSTATE_OUTROOM,
}
