/*
 * Reactive mirror of a FriendInfo message, created from one or refreshed in place by Map.
 */
using UniRx;

namespace ixtaro {
    public class ReactiveFriendInfo : MVP.Model, global::IReactiveMapper, global::IReactiveMapper<FriendInfo> {
        /// <summary>
        /// Plain string, so replacing it through Map notifies no subscriber, unlike the
        /// ReactiveProperty fields below.
        /// </summary>
        [Exportable("login_id")]
        public string login_id;

        [Exportable("nickname")]
        public ReactiveProperty<string> nickname = new ReactiveProperty<string>();

        [Exportable("character_id")]
        public ReactiveProperty<uint> character_id = new ReactiveProperty<uint>();

        [Exportable("last_play_time")]
        public ReactiveProperty<long> last_play_time = new ReactiveProperty<long>();

        [Exportable("is_online")]
        public ReactiveProperty<bool> is_online = new ReactiveProperty<bool>();

        [Exportable("can_send_coin")]
        public ReactiveProperty<bool> can_send_coin = new ReactiveProperty<bool>();

        public ReactiveFriendInfo() {
        }

        public ReactiveFriendInfo(FriendInfo mappable) {
            Map(mappable);
        }

        /// <summary>
        /// Copies all six fields; each ReactiveProperty notifies its subscribers only when the new
        /// value differs from the held one.
        /// </summary>
        public void Map(FriendInfo src) {
            login_id = src.login_id;
            nickname.Value = src.nickname;
            character_id.Value = src.character_id;
            last_play_time.Value = src.last_play_time;
            is_online.Value = src.is_online;
            can_send_coin.Value = src.can_send_coin;
        }
    }
}
