/*
 * Mirrors a PbDailyMissionInfo message. The reward flags list is kept in step through
 * ReactiveMapperTools.MapList, or cleared when it is null. selected is copied only when the
 * message marks it specified. point, completed_count, refresh_date and refresh_count are
 * overwritten on every Map.
 */
using System;
using ProtoBuf;
using UniRx;

namespace ixtaro
{
	public class ReactivePbDailyMissionInfo : MVP.Model , IReactiveMapper , IReactiveMapper<PbDailyMissionInfo>
	{
		[Exportable("reward")]
		public ReactiveCollection<Boolean> reward = new ReactiveCollection<Boolean>();

		[Exportable("selected")]
		public ReactiveProperty<Int32> selected = new ReactiveProperty<Int32>();

		[Exportable("selectedSpecified")]
		public ReactiveProperty<Boolean> selectedSpecified = new ReactiveProperty<Boolean>();

		[Exportable("point")]
		public ReactiveProperty<Int32> point = new ReactiveProperty<Int32>();

		[Exportable("completed_count")]
		public ReactiveProperty<Int32> completed_count = new ReactiveProperty<Int32>();

		[Exportable("refresh_date")]
		public ReactiveProperty<Int64> refresh_date = new ReactiveProperty<Int64>();

		[Exportable("refresh_count")]
		public ReactiveProperty<Int32> refresh_count = new ReactiveProperty<Int32>();


		public ReactivePbDailyMissionInfo()
		{
			// Nothing to do
		}

		public ReactivePbDailyMissionInfo(PbDailyMissionInfo mappable)
		{
			Map(mappable);
		}


		public void Map(PbDailyMissionInfo src)
		{
			if(src.reward != null)
			{
				global::ReactiveMapperTools.MapList(src.reward, reward);
			}
			else
			{
				reward.Clear();
			}

			// When selectedSpecified is false, both selected and selectedSpecified keep their
			// earlier values, so a selection seen once survives later messages that omit it.
			if(src.selectedSpecified)
			{
				selected.Value = src.selected;
				selectedSpecified.Value = true;
			}

			point.Value = src.point;
			

			completed_count.Value = src.completed_count;
			

			refresh_date.Value = src.refresh_date;
			

			refresh_count.Value = src.refresh_count;
			

		}
	}
}
