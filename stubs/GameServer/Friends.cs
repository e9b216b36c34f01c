// Stand-in for the game's server: friends. Answers the friend list over TCP (cs_friend_list:
// sc_friend_list) and the client's HTTP friend packets in JSON, each answered under its own name
// (protocolib.PacketType): the recommendations (FRIEND_RECOMMEND_LIST), the requests received and
// sent (FRIEND_REQ_RECVD_LIST, FRIEND_REQ_SENT_LIST), a user search by login id or nickname
// (USER_SEARCH), a friend request (FRIEND_REQUEST) and its acceptance, denial and cancelling
// (FRIEND_REQUEST_ACCEPT, FRIEND_REQUEST_DENY, FRIEND_REQUEST_CANCEL), removing a friend
// (FRIEND_REMOVE), and a friendship coin sent to a friend (FRIEND_COIN_SEND), once to each friend,
// which adds one to the friend's FriendCoin. A request stays with both users until the one asked
// accepts or denies it. The platform friends in the friend list are the other users who signed in
// through the same platform (QQ or WeChat), as the sign-in stand-in reports them; a guest has none.
// The server holds one player of its own from the start (BuiltInNickname), whom a new player can
// find and ask.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Fun;
using ixtaro;

namespace GameServer
{
    partial class User
    {
        public readonly List<User> Friends = new List<User>();
        /// <summary>The users that this one asked to be friends, and those who asked this one.</summary>
        public readonly List<User> RequestsSent = new List<User>();
        public readonly List<User> RequestsReceived = new List<User>();
        /// <summary>The friends that this user has sent a friendship coin to.</summary>
        public readonly List<User> CoinsSentTo = new List<User>();
        /// <summary>When the user was last seen asking for anything about friends.</summary>
        public DateTime LastPlay = DateTime.UtcNow;

        /// <summary>Whether this user may send the other a friendship coin: a friend not sent one yet.</summary>
        public bool CanSendCoin(User other)
        {
            return Friends.Contains(other) && !CoinsSentTo.Contains(other);
        }

        /// <summary>This user as the viewer sees it in a friend list.</summary>
        public FriendInfo ToFriendInfo(User viewer)
        {
            Character current = Current;
            return new FriendInfo {
                login_id = LoginId,
                nickname = Nickname,
                character_id = current != null ? (uint)current.Id : 0,
                last_play_time = new DateTimeOffset(LastPlay).ToUnixTimeSeconds(),
                can_send_coin = viewer.CanSendCoin(this),
            };
        }

        /// <summary>This user as a friend on the platform, whose id there is the login id.</summary>
        public PlatformFriendInfo ToPlatformFriendInfo()
        {
            Character current = Current;
            return new PlatformFriendInfo {
                login_id = LoginId,
                nickname = Nickname,
                character_id = current != null ? (uint)current.Id : 0,
                last_play_time = new DateTimeOffset(LastPlay).ToUnixTimeSeconds(),
                platform_id = LoginId,
                platform_nickname = Nickname,
                platform_picture = "",
            };
        }

        /// <summary>The client's protocolib.FriendInfoRecord, as the viewer sees it.</summary>
        public JsonObject ToFriendRecord(User viewer)
        {
            Character current = Current;
            return new JsonObject {
                ["login_id"] = LoginId,
                ["nickname"] = Nickname,
                ["character_id"] = current != null ? current.Id : 0,
                ["last_play_time"] = LastPlay,
                ["is_online"] = false,
                ["is_friendship_coin_sendable"] = viewer.CanSendCoin(this),
            };
        }
    }

    static class Friends
    {
        public const string BuiltInLoginId = "server-player-1";
        public const string BuiltInNickname = "Rico";
        /// <summary>The most friends, and the most requests sent, that a user may have.</summary>
        const int Limit = 30;
        /// <summary>Users in one page of recommendations.</summary>
        const int Page = 5;

        const int EC_FRIEND_LIST_FULL = -8000;
        const int EC_FRIEND_REQ_LIST_FULL = -8001;
        const int EC_FRIEND_OTHER_NO_EXIST = -8002;
        const int EC_FRIEND_NO_REQUEST = -8004;
        const int EC_FRIEND_ALREADY_REQUESTED = -8005;

        public static void Register()
        {
            State.AddUser(BuiltInLoginId, BuiltInNickname, 0);

            Program.On<CSFriendList>(MessageType.cs_friend_list, OnFriendList);
            OnJson("FRIEND_RECOMMEND_LIST", OnRecommendList);
            OnJson("FRIEND_REQ_RECVD_LIST", (request, user, message) => ReplyList(request, user, user.RequestsReceived));
            OnJson("FRIEND_REQ_SENT_LIST", (request, user, message) => ReplyList(request, user, user.RequestsSent));
            OnJson("USER_SEARCH", OnUserSearch);
            OnJson("FRIEND_REQUEST", OnRequest);
            OnJson("FRIEND_REQUEST_ACCEPT", OnAccept);
            OnJson("FRIEND_REQUEST_DENY", (request, user, message) => Drop(request, user, message, other => other.RequestsSent.Remove(user) & user.RequestsReceived.Remove(other)));
            OnJson("FRIEND_REQUEST_CANCEL", (request, user, message) => Drop(request, user, message, other => other.RequestsReceived.Remove(user) & user.RequestsSent.Remove(other)));
            OnJson("FRIEND_REMOVE", (request, user, message) => Drop(request, user, message, other => other.Friends.Remove(user) & user.Friends.Remove(other)));
            OnJson("FRIEND_COIN_SEND", OnCoinSend);
        }

        /// <summary>A JSON kind that needs a logged-in user, who is seen playing now.</summary>
        static void OnJson(string msgType, Action<Request, User, JsonObject> handler)
        {
            Program.OnJson(msgType, (request, message) => {
                User user = request.Session.User;
                if (user == null)
                {
                    request.Reply(msgType, Result(GameServer.Result.USER_NO_EXIST));
                    return;
                }
                user.LastPlay = DateTime.UtcNow;
                handler(request, user, message);
            });
        }

        static JsonObject Result(int result)
        {
            return new JsonObject { ["result"] = result };
        }

        static User Other(JsonObject message)
        {
            User other;
            return State.Users.TryGetValue((string)message["other_login_id"] ?? "", out other) ? other : null;
        }

        static void ReplyList(Request request, User viewer, IEnumerable<User> users)
        {
            var list = new JsonArray();
            foreach (User user in users)
                list.Add(user.ToFriendRecord(viewer));
            JsonObject reply = Result(GameServer.Result.OK);
            reply["list"] = list;
            request.Reply(request.MsgType, reply);
        }

        static void OnFriendList(Request request, CSFriendList message)
        {
            var reply = new SCFriendList();
            User user = request.Session.User;
            if (user != null && message.need_friends)
                foreach (User friend in user.Friends)
                    reply.friends.Add(friend.ToFriendInfo(user));
            if (user != null && message.need_platform_friends)
                foreach (User other in PlatformFriends(user))
                    reply.platform_friends.Add(other.ToPlatformFriendInfo());
            request.Reply(MessageType.sc_friend_list, reply);
        }

        /// <summary>The other users who signed in through the user's platform (none for a guest).</summary>
        public static IEnumerable<User> PlatformFriends(User user)
        {
            return State.Users.Values.Where(other => user.Platform != 0 && other != user && other.Platform == user.Platform);
        }

        /// <summary>
        /// The users that this one may ask: neither the user, nor a friend, nor one with a request
        /// either way. Each refresh shows the next page of them, from the first again after the last.
        /// </summary>
        static void OnRecommendList(Request request, User user, JsonObject message)
        {
            var candidates = new List<User>();
            foreach (User other in State.Users.Values)
                if (other != user && !user.Friends.Contains(other) && !user.RequestsSent.Contains(other) && !user.RequestsReceived.Contains(other))
                    candidates.Add(other);
            int pages = Math.Max(1, (candidates.Count + Page - 1) / Page);
            int page = (Math.Max(1, (int?)message["refresh_count"] ?? 1) - 1) % pages;
            ReplyList(request, user, candidates.GetRange(page * Page, Math.Min(Page, candidates.Count - page * Page)));
        }

        static void OnUserSearch(Request request, User user, JsonObject message)
        {
            string id = (string)message["user_id"] ?? "";
            User found;
            if (!State.Users.TryGetValue(id, out found))
                found = State.FindByNickname(id);
            if (found == null || found == user)
            {
                request.Reply(request.MsgType, Result(GameServer.Result.USER_NO_EXIST));
                return;
            }
            JsonObject reply = Result(GameServer.Result.OK);
            reply["user"] = new JsonObject {
                ["login_id"] = found.LoginId,
                ["nickname"] = found.Nickname,
                ["last_play_time"] = found.LastPlay,
            };
            request.Reply(request.MsgType, reply);
        }

        static void OnRequest(Request request, User user, JsonObject message)
        {
            User other = Other(message);
            int result = GameServer.Result.OK;
            if (other == null || other == user)
                result = EC_FRIEND_OTHER_NO_EXIST;
            else if (user.Friends.Contains(other) || user.RequestsSent.Contains(other) || user.RequestsReceived.Contains(other))
                result = EC_FRIEND_ALREADY_REQUESTED;
            else if (user.Friends.Count >= Limit)
                result = EC_FRIEND_LIST_FULL;
            else if (user.RequestsSent.Count >= Limit || other.RequestsReceived.Count >= Limit)
                result = EC_FRIEND_REQ_LIST_FULL;
            JsonObject reply = Result(result);
            if (result == GameServer.Result.OK)
            {
                user.RequestsSent.Add(other);
                other.RequestsReceived.Add(user);
                reply["friend"] = other.ToFriendRecord(user);
            }
            request.Reply(request.MsgType, reply);
        }

        static void OnAccept(Request request, User user, JsonObject message)
        {
            User other = Other(message);
            int result = GameServer.Result.OK;
            if (other == null)
                result = EC_FRIEND_OTHER_NO_EXIST;
            else if (!user.RequestsReceived.Contains(other))
                result = EC_FRIEND_NO_REQUEST;
            else if (user.Friends.Count >= Limit || other.Friends.Count >= Limit)
                result = EC_FRIEND_LIST_FULL;
            JsonObject reply = Result(result);
            if (result == GameServer.Result.OK)
            {
                user.RequestsReceived.Remove(other);
                other.RequestsSent.Remove(user);
                user.Friends.Add(other);
                other.Friends.Add(user);
                reply["friend"] = other.ToFriendRecord(user);
            }
            request.Reply(request.MsgType, reply);
        }

        /// <summary>A friendship coin to a friend who has not had one from the user: one more FriendCoin for the friend.</summary>
        static void OnCoinSend(Request request, User user, JsonObject message)
        {
            User friend;
            State.Users.TryGetValue((string)message["friend_login_id"] ?? "", out friend);
            int result = GameServer.Result.OK;
            if (friend == null || !user.Friends.Contains(friend))
                result = EC_FRIEND_OTHER_NO_EXIST;
            else if (!user.CanSendCoin(friend))
                result = EC_FRIEND_ALREADY_REQUESTED;
            if (result == GameServer.Result.OK)
            {
                user.CoinsSentTo.Add(friend);
                friend.FriendCoin += 1;
            }
            request.Reply(request.MsgType, Result(result));
        }

        /// <summary>Ends a request or a friendship with the other user; the drop says whether there was one.</summary>
        static void Drop(Request request, User user, JsonObject message, Func<User, bool> drop)
        {
            User other = Other(message);
            int result = other == null ? EC_FRIEND_OTHER_NO_EXIST : drop(other) ? GameServer.Result.OK : EC_FRIEND_NO_REQUEST;
            request.Reply(request.MsgType, Result(result));
        }
    }
}
