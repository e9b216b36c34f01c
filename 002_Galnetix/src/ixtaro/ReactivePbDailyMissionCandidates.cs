/*
 * Keeps a reactive collection of daily mission candidates in step with a PbDailyMissionCandidates
 * message. A non-null source list goes through ReactiveMapperTools.MapList, and a null list clears
 * the collection.
 */
using ProtoBuf;
using UniRx;

namespace ixtaro
{
	public class ReactivePbDailyMissionCandidates : MVP.Model , IReactiveMapper , IReactiveMapper<PbDailyMissionCandidates>
	{
		[Exportable("candidates")]
		public ReactiveCollection<ReactivePbDailyMission> candidates = new ReactiveCollection<ReactivePbDailyMission>();


		public ReactivePbDailyMissionCandidates()
		{
			// Nothing to do
		}

		public ReactivePbDailyMissionCandidates(PbDailyMissionCandidates mappable)
		{
			Map(mappable);
		}


		public void Map(PbDailyMissionCandidates src)
		{
			

			if(src.candidates != null)
			{
				global::ReactiveMapperTools.MapList(src.candidates, candidates);
			}
			else
			{
				candidates.Clear();
			}

		}
	}
}
