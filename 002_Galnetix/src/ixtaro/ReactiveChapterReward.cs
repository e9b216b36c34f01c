/*
 * Reactive view of a PbUser.ChapterReward that can be refilled in place through Map.
 */
using UniRx;

namespace ixtaro {
    public class ReactiveChapterReward : MVP.Model, global::IReactiveMapper, global::IReactiveMapper<PbUser.ChapterReward> {
        [Exportable("chapter")]
        public int chapter;

        [Exportable("reward")]
        public ReactiveProperty<long> reward = new ReactiveProperty<long>();

        public ReactiveChapterReward() {
        }

        public ReactiveChapterReward(PbUser.ChapterReward mappable) {
            Map(mappable);
        }

        /// <summary>
        /// chapter is a plain field and raises no notification; only reward pushes changes to
        /// subscribers.
        /// </summary>
        public void Map(PbUser.ChapterReward src) {
            chapter = src.chapter;
            reward.Value = src.reward;
        }
    }
}
