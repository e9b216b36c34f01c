/*
 * Copies nickname, online state, last play time and login id into a new PlatformFriendInfo. Other
 * fields of the result keep their defaults.
 */
using ixtaro;

namespace ixtaro
{
    public static class FriendInfoController
    {
        public static PlatformFriendInfo ToPlatformFriend(this FriendInfo self)
        {
            var platformFriend = new PlatformFriendInfo();
            platformFriend.nickname = self.nickname;
            platformFriend.is_online = self.is_online;
            platformFriend.last_play_time = self.last_play_time;
            platformFriend.login_id = self.login_id;
            return platformFriend;
        }
    }
}
