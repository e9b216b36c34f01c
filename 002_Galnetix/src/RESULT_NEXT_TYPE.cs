/// <summary>
/// What the player chose after a ladder result: play again, go back to the waiting room, or quit
/// to the lobby.
/// </summary>
public enum RESULT_NEXT_TYPE
{
    RESTART,
    WAITROOM,
    QUIT,
}
