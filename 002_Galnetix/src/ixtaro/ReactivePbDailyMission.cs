/*
 * Holds a PbDailyMission's date, id and count as reactive Int64 properties. Map overwrites all
 * three on every call, with no Specified tracking and no partial update.
 */
using System;
using ProtoBuf;
using UniRx;

namespace ixtaro
{
	public class ReactivePbDailyMission : MVP.Model , IReactiveMapper , IReactiveMapper<PbDailyMission>
	{
		[Exportable("mission_date")]
		public ReactiveProperty<Int64> mission_date = new ReactiveProperty<Int64>();

		[Exportable("id")]
		public ReactiveProperty<Int64> id = new ReactiveProperty<Int64>();

		[Exportable("count")]
		public ReactiveProperty<Int64> count = new ReactiveProperty<Int64>();


		public ReactivePbDailyMission()
		{
			// Nothing to do
		}

		public ReactivePbDailyMission(PbDailyMission mappable)
		{
			Map(mappable);
		}


		public void Map(PbDailyMission src)
		{
			mission_date.Value = src.mission_date;
			

			id.Value = src.id;
			

			count.Value = src.count;
			

		}
	}
}
