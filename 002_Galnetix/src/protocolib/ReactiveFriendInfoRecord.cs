/*
 * Reactive copy of a FriendInfoRecord with login id, nickname, character id, last play time,
 * online flag and coin-sendable flag.
 */
using System;
using UniRx;

namespace protocolib {
    public class ReactiveFriendInfoRecord : MVP.Model, IReactiveMapper, IReactiveMapper<FriendInfoRecord> {
        /// <summary>
        /// Plain field: a changed login_id after Map raises no notification, unlike the properties
        /// below.
        /// </summary>
        [Exportable("login_id")]
        public string login_id;

        [Exportable("nickname")]
        public ReactiveProperty<string> nickname = new ReactiveProperty<string>();

        [Exportable("character_id")]
        public ReactiveProperty<int> character_id = new ReactiveProperty<int>();

        /// <summary>
        /// Holds a DateTime, whereas ReactiveFriendInfo keeps last_play_time as a long.
        /// </summary>
        [Exportable("last_play_time")]
        public ReactiveProperty<DateTime> last_play_time = new ReactiveProperty<DateTime>();

        [Exportable("is_online")]
        public ReactiveProperty<bool> is_online = new ReactiveProperty<bool>();

        [Exportable("is_friendship_coin_sendable")]
        public ReactiveProperty<bool> is_friendship_coin_sendable = new ReactiveProperty<bool>();

        public ReactiveFriendInfoRecord() {
        }

        public ReactiveFriendInfoRecord(FriendInfoRecord mappable) {
            Map(mappable);
        }

        /// <summary>
        /// Both constructors route through this, so construction and a later refresh produce the
        /// same values.
        /// </summary>
        public void Map(FriendInfoRecord src) {
            login_id = src.login_id;
            nickname.Value = src.nickname;
            character_id.Value = src.character_id;
            last_play_time.Value = src.last_play_time;
            is_online.Value = src.is_online;
            is_friendship_coin_sendable.Value = src.is_friendship_coin_sendable;
        }
    }
}
