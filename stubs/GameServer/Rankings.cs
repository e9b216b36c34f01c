// Stand-in for the game's server: the ladder rankings. Answers cs_match_ranking: sc_match_ranking
// for each kind the client asks: RT_GLOBAL (every user by ladder points, the places from start to
// end), RT_SELF (the user's own place among them) and RT_FRIENDS (the user and its friends, placed
// among themselves: its platform friends when the request sets platform, as Friends.cs gives them,
// else its game friends). Equal points place the user who signed up first higher.
using System.Collections.Generic;
using System.Linq;
using Fun;
using ixtaro;

namespace GameServer
{
    partial class User
    {
        /// <summary>The ladder points that the rankings order the users by.</summary>
        public int LadderScore;
    }

    static class Rankings
    {
        public static void Register()
        {
            Program.On<CSMatchRanking>(MessageType.cs_match_ranking, OnRanking);
        }

        public static List<User> Ladder(IEnumerable<User> users)
        {
            return users.OrderByDescending(user => user.LadderScore).ThenBy(user => int.Parse(user.Uid)).ToList();
        }

        static SCMatchRanking.Entry Entry(User user, int rank)
        {
            return new SCMatchRanking.Entry { rank = rank, openid = user.LoginId, nickname = user.Nickname, score = user.LadderScore };
        }

        static void OnRanking(Request request, CSMatchRanking message)
        {
            User user = request.Session.User;
            List<User> ladder = Ladder(State.Users.Values);
            var reply = new SCMatchRanking { result = Result.OK, rank_type = message.rank_type, total_player_count = ladder.Count };
            if (message.rank_type == RankingType.RT_SELF)
            {
                reply.ranks.Add(Entry(user, ladder.IndexOf(user) + 1));
            }
            else
            {
                if (message.rank_type == RankingType.RT_FRIENDS)
                    ladder = Ladder((message.platform != 0 ? Friends.PlatformFriends(user) : user.Friends).Append(user));
                for (int place = System.Math.Max(0, message.start); place <= message.end && place < ladder.Count; place++)
                    reply.ranks.Add(Entry(ladder[place], place + 1));
            }
            request.Reply(MessageType.sc_match_ranking, reply);
        }
    }
}
