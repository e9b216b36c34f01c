namespace FunMessage
{
    /// <summary>
    /// What the battle synchronisation messages report about the game in play.
    /// </summary>
    public class GameInfo
    {
        public static readonly GameInfo Instance = new GameInfo();

        public int nTotalTime;
    }
}
