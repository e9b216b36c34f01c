/*
 * Reactive copy of a DailyMissionInfoRecord where only point and the reward list notify observers;
 * the counts and refresh date are plain fields overwritten by Map.
 */
using System;
using UniRx;

namespace protocolib {
    public class ReactiveDailyMissionInfoRecord : MVP.Model, IReactiveMapper, IReactiveMapper<DailyMissionInfoRecord> {
        [Exportable("point")]
        public ReactiveProperty<int> point = new ReactiveProperty<int>();

        [Exportable("completed_count")]
        public int completed_count;

        [Exportable("refresh_date")]
        public DateTime refresh_date;

        [Exportable("refresh_count")]
        public int refresh_count;

        [Exportable("reward")]
        public ReactiveCollection<bool> reward = new ReactiveCollection<bool>();

        public ReactiveDailyMissionInfoRecord() {
        }

        public ReactiveDailyMissionInfoRecord(DailyMissionInfoRecord mappable) {
            Map(mappable);
        }

        public void Map(DailyMissionInfoRecord src) {
            point.Value = src.point;
            completed_count = src.completed_count;
            refresh_date = src.refresh_date;
            refresh_count = src.refresh_count;
            // The existing reward collection is handed to ReactiveMapperTools.MapList rather than
            // replaced, and a null source list empties it, so observers keep watching one
            // collection.
            if (src.reward != null) {
                ReactiveMapperTools.MapList(src.reward, reward);
            } else {
                reward.Clear();
            }
        }
    }
}
