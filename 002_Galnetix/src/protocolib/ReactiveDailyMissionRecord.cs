/*
 * Reactive copy of a DailyMissionRecord: its date, id and count, each observable and refreshed by
 * Map.
 */
using UniRx;
using System;

namespace protocolib {
    public class ReactiveDailyMissionRecord : MVP.Model, IReactiveMapper, IReactiveMapper<DailyMissionRecord> {
        [Exportable("mission_date")]
        public ReactiveProperty<DateTime> mission_date = new ReactiveProperty<DateTime>();

        [Exportable("id")]
        public ReactiveProperty<int> id = new ReactiveProperty<int>();

        [Exportable("count")]
        public ReactiveProperty<int> count = new ReactiveProperty<int>();

        public ReactiveDailyMissionRecord() {
        }

        public ReactiveDailyMissionRecord(DailyMissionRecord mappable) {
            Map(mappable);
        }

        /// <summary>
        /// Overwrites all three values; a property whose value is unchanged does not notify.
        /// </summary>
        public void Map(DailyMissionRecord src) {
            mission_date.Value = src.mission_date;
            id.Value = src.id;
            count.Value = src.count;
        }
    }
}
