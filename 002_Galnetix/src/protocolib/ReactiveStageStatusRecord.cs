/*
 * Wraps a StageStatusRecord for observation: the ids stay plain fields, while IsVisible and
 * stage_level are ReactiveProperty values that Map updates in place.
 */
using MVP;
using protocolib;
using UniRx;

namespace protocolib {

    public class ReactiveStageStatusRecord : Model, IReactiveMapper<StageStatusRecord>
    {
        [Exportable("stage_id")]
        public int stage_id;

        [Exportable("open_stage_id")]
        public int open_stage_id;

        [Exportable("IsVisible")]
        public ReactiveProperty<bool> IsVisible = new ReactiveProperty<bool>();

        [Exportable("stage_level")]
        public ReactiveProperty<short> stage_level = new ReactiveProperty<short>();

        public ReactiveStageStatusRecord() { }

        public ReactiveStageStatusRecord(StageStatusRecord mappable) : this() { Map(mappable); }

        /// <summary>
        /// To refresh, call Map again on the same instance; a new instance would leave existing
        /// subscribers attached to the old properties.
        /// </summary>
        public void Map(StageStatusRecord src)
        {
            this.stage_id = src.stage_id;
            this.open_stage_id = src.open_stage_id;
            this.IsVisible.Value = src.IsVisible;
            this.stage_level.Value = src.stage_level;
        }
    }
}
