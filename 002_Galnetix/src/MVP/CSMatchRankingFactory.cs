namespace MVP
{
	/// <summary>
	/// Builds a ranking request for the ranks from start to end; platform friends' rankings are
	/// asked with platform 1, the others with 0.
	/// </summary>
	public class CSMatchRankingFactory
	{
		public ixtaro.CSMatchRanking Create(ixtaro.RankingType rank_type, bool isPlatformBased, int start, int end)
		{
			return new ixtaro.CSMatchRanking {
				rank_type = rank_type,
				start = start,
				end = end,
				platform = isPlatformBased ? 1 : 0,
			};
		}
	}
}
