/*
 * A search hit holding a login id, nickname and last play time, which can be converted into a
 * FriendInfo message.
 */
using System;


namespace protocolib {
  using ixtaro;
  public class UserSearchResultRecord {
      public string login_id;
      public string nickname;
      public DateTime last_play_time;

      public UserSearchResultRecord () {}
      public FriendInfo ToFriendInfo () {
        FriendInfo fi = new FriendInfo ();
        fi.login_id = this.login_id;
        fi.nickname = this.nickname;
        // Only these three fields are set, and the DateTime becomes a timestamp through
        // ToTimestamp.
        fi.last_play_time = Galnetix.DateTimeExtension.ToTimestamp (this.last_play_time);

        return fi;
      }
  }
}
