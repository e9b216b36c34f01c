/*
 * A friend entry that can be seeded from a user search result and converted into the FriendInfo
 * message.
 */
using System;


namespace protocolib {
  using ixtaro;
  public class FriendInfoRecord {
      public string login_id;
      public string nickname;
      public int character_id;
      public DateTime last_play_time;
      public bool is_online;
      public bool is_friendship_coin_sendable;

      public FriendInfoRecord () {}

      /// <summary>
      /// Only the id, nickname and play time come from the search result; character_id stays 0 and
      /// both flags stay false.
      /// </summary>
      public FriendInfoRecord (UserSearchResultRecord i_search_result) {
        this.login_id = i_search_result.login_id;
        this.nickname = i_search_result.nickname;
        this.last_play_time = i_search_result.last_play_time;
      }

      public FriendInfo ToFriendInfo () {
        FriendInfo info = new FriendInfo ();

        info.login_id = this.login_id;
        info.nickname = this.nickname;
        // Cast to uint without a check, so -1 becomes 4294967295.
        info.character_id = (uint) this.character_id;
        info.last_play_time = Galnetix.DateTimeExtension.ToTimestamp (this.last_play_time);
        info.is_online = this.is_online;
        info.can_send_coin = this.is_friendship_coin_sendable;

        return info;
      }
  }
}
