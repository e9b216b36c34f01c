/*
 * Observable wrapper over HiddenStageInfoModel, with open stage time and id copied through Map,
 * which the source constructor and later refreshes both use.
 */
using System;
using UniRx;

namespace protocolib {
    public class ReactiveHiddenStageInfoModel : MVP.Model, IReactiveMapper, IReactiveMapper<HiddenStageInfoModel> {
        [Exportable("openStageTime")]
        public ReactiveProperty<DateTime> openStageTime = new ReactiveProperty<DateTime>();

        [Exportable("openStageID")]
        public ReactiveProperty<int> openStageID = new ReactiveProperty<int>();

        public ReactiveHiddenStageInfoModel() {
        }

        public ReactiveHiddenStageInfoModel(HiddenStageInfoModel mappable) {
            Map(mappable);
        }

        /// <summary>
        /// Plain value copy; the source object is not kept.
        /// </summary>
        public void Map(HiddenStageInfoModel src) {
            openStageTime.Value = src.openStageTime;
            openStageID.Value = src.openStageID;
        }
    }
}
