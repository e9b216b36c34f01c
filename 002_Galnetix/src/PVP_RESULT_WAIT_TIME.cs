/// <summary>
/// The wait for the players' choice after a ladder result: no wait time from the server yet,
/// counting down, or run out.
/// </summary>
public enum PVP_RESULT_WAIT_TIME
{
    NOT_GET_TIME,
    COUNT_TIME,
    OUT_TIME,
}
