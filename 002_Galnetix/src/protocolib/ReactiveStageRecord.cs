/*
 * Wraps a StageRecord for observation. Map copies stage_server_id as a plain field and stage_level
 * into a ReactiveProperty, which notifies its subscribers only when the value actually changes.
 */
using MVP;
using protocolib;
using UniRx;

namespace protocolib {

    public class ReactiveStageRecord : Model, IReactiveMapper<StageRecord>
    {
        [Exportable("stage_server_id")]
        public int stage_server_id;
        
        [Exportable("stage_level")]
        public ReactiveProperty<byte> stage_level = new ReactiveProperty<byte>();

        public ReactiveStageRecord() { }

        /// <summary>
        /// Because mapping happens at construction, a new subscriber receives the mapped level
        /// immediately.
        /// </summary>
        public ReactiveStageRecord(StageRecord mappable) : this() { Map(mappable); }

        public void Map(StageRecord src)
        {
            this.stage_server_id = src.stage_server_id;
            this.stage_level.Value = src.stage_level;
        }
    }
}
