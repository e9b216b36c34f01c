// Stand-in for the game's server: the lobby's rewards and notices. At each login (Enter) it counts
// the day's attendance and mails the day's reward (ca_attendance_reward), mails the reward of the
// burning time that the login falls in (ca_burning_time_reward, once a day each), and sets the
// next play-time reward (ca_connection_time_reward) to come its need_time seconds after the
// login; once logged in (Entered), at its first join of the lobby's chat (Joined), it pushes the server's
// notices (sc_notice). It answers the claim
// of the play-time reward (cs_playtime_acquire_reward: sc_playtime_acquire_reward): before its time
// with the time and no reward, from then on with the reward, mailed, and the time of the next one,
// the first of the chain again the next day (UTC) once the chain is done. The rewards come by mail
// from "Galnetix".
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Fun;
using ixtaro;

namespace GameServer
{
    partial class User
    {
        /// <summary>The play-time reward that comes next, 0 when the day's are all taken, and its time (Unix seconds).</summary>
        public int PlaytimeRewardId;
        public long PlaytimeRewardTs;
        /// <summary>The day (local) of the last reward of each burning time, by its id.</summary>
        public readonly Dictionary<int, DateTime> BurningTimeRewarded = new Dictionary<int, DateTime>();
    }

    static class Lobby
    {
        const string From = "Galnetix";

        /// <summary>The notices pushed to each user at login: the text and for how many seconds it shows.</summary>
        static readonly List<SCNotice> Notices = new List<SCNotice> {
            new SCNotice { notice = "Welcome to Galnetix! Log in every day for attendance rewards.", duration = 10 },
        };

        public static void Register()
        {
            Program.On<CSPlaytimeAcquireReward>(MessageType.cs_playtime_acquire_reward, OnPlaytimeAcquireReward);
        }

        /// <summary>
        /// The user logs in: the day's attendance and the burning time's reward, and the play-time reward's time.
        /// True when this login is the day's first, whose attendance reward is mailed.
        /// </summary>
        public static bool Enter(User user)
        {
            user.Online = null;
            bool attended = user.Attend();
            if (attended)
                MailRewards(user, Masters.Row("ca_attendance_reward", "day", user.AttendCount), 2);

            DateTime local = DateTime.Now;
            foreach (JsonObject row in Masters.Rows("ca_burning_time_reward"))
            {
                int id = (int)row["burning_time_reward_id"];
                DateTime day;
                if (local.Hour < (int)row["start_time"] || local.Hour >= (int)row["end_time"]
                    || (user.BurningTimeRewarded.TryGetValue(id, out day) && day == local.Date))
                    continue;
                user.BurningTimeRewarded[id] = local.Date;
                MailRewards(user, row, 4);
            }

            StartPlaytime(user, Login.Now);
            return attended;
        }

        /// <summary>The sessions logged in that have not yet had the notices (see Joined).</summary>
        static readonly HashSet<Session> NoticesDue = new HashSet<Session>();

        /// <summary>The user is logged in on the request's session: what is pushed to it goes there.</summary>
        public static void Entered(Request request)
        {
            request.Session.User.Online = request;
            NoticesDue.Add(request.Session);
        }

        /// <summary>
        /// The session joins the lobby's chat: the notices, once a login, now that the client has handled its login
        /// (which clears its chat) and keeps them in its chat.
        /// </summary>
        public static void Joined(Request request)
        {
            if (NoticesDue.Remove(request.Session))
                foreach (SCNotice notice in Notices)
                    request.Reply(MessageType.sc_notice, notice);
        }

        /// <summary>A mail for each reward of a row (reward_1 and count1, ...), of its count rewards at most.</summary>
        static void MailRewards(User user, JsonObject row, int count)
        {
            if (row == null)
                return;
            for (int i = 1; i <= count; i++)
            {
                int itemId = (int)row["reward_" + i];
                int itemCount = (int)row["count" + i];
                if (itemId != 0 && itemCount != 0)
                    Mailbox.Send(user, MailBoxType.MBT_SYSTEM, MailType.MT_ETC, From, itemId, itemCount);
            }
        }

        /// <summary>
        /// The play-time reward that the user is on comes its need_time after now; the first of the chain once the
        /// chain's day is over.
        /// </summary>
        static void StartPlaytime(User user, long now)
        {
            if (user.PlaytimeRewardId == 0 && now < user.PlaytimeRewardTs)
                return;
            if (user.PlaytimeRewardId == 0)
                user.PlaytimeRewardId = (int)Masters.Rows("ca_connection_time_reward")[0]["connection_time_reward_id"];
            JsonObject row = Masters.Row("ca_connection_time_reward", "connection_time_reward_id", user.PlaytimeRewardId);
            user.PlaytimeRewardTs = now + (int)row["need_time"];
        }

        static void OnPlaytimeAcquireReward(Request request, CSPlaytimeAcquireReward message)
        {
            User user = request.Session.User;
            long now = Login.Now;
            if (user.PlaytimeRewardId == 0 && now >= user.PlaytimeRewardTs)
                StartPlaytime(user, now);
            var reply = new SCPlaytimeAcquireReward { result = Result.OK };
            if (user.PlaytimeRewardId != 0 && now >= user.PlaytimeRewardTs)
            {
                JsonObject row = Masters.Row("ca_connection_time_reward", "connection_time_reward_id", user.PlaytimeRewardId);
                MailRewards(user, row, 2);
                reply.reward_id = user.PlaytimeRewardId;
                user.PlaytimeRewardId = (int)row["next_time_reward_id"];
                if (user.PlaytimeRewardId != 0)
                    StartPlaytime(user, now);
                else
                    user.PlaytimeRewardTs = new DateTimeOffset(DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeSeconds();
            }
            reply.reward_utc_timestamp = (uint)user.PlaytimeRewardTs;
            request.Reply(MessageType.sc_playtime_acquire_reward, reply);
        }
    }
}
