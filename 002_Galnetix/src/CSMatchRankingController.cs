/*
 * A ranking counts as platform-based whenever its platform field is nonzero.
 */
using ixtaro;

public static class CSMatchRankingController
{
    public static bool IsPlatformBased(this ixtaro.CSMatchRanking self) { return self.platform != 0; }
}
