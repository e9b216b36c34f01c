// Stand-in for the game's server: the ladder season reward. There is one season, the one running: its reward
// is what the user's standing earns by the client's ladder reward tables: by the user's place on the ladder
// (as the rankings place it), the row of the season table (ca_ladder_season_reward) whose places hold it, with
// its cash and ladder coins; and by the user's league (the highest row of ca_laddergrade whose min_score the
// ladder points reach), the league table's ladder coins (ca_ladder_league_reward). Answers
// cs_season_reward_show (sc_season_reward_show: the reward, its id 0 when there is none or it was taken) and
// cs_season_reward (sc_season_reward: the reward given once, with the cash and ladder coins now).
using System.Text.Json.Nodes;
using Fun;
using ixtaro;

namespace GameServer
{
    partial class User
    {
        /// <summary>Whether the user took the season's reward.</summary>
        public bool SeasonRewardTaken;
    }

    static class Season
    {
        /// <summary>The result of a claim with no reward to take (the client's INVALD_FUNCTION).</summary>
        const int NO_REWARD = -3;

        public static void Register()
        {
            Program.On<CSSeasonRewardShow>(MessageType.cs_season_reward_show, OnShow);
            Program.On<CSSeasonReward>(MessageType.cs_season_reward, OnReward);
        }

        /// <summary>The season row that the user's place earns and its cash and ladder coins, with the league's; id 0 when none.</summary>
        static (int id, int cash, int ladderCoin) RewardOf(User user)
        {
            int place = Rankings.Ladder(State.Users.Values).IndexOf(user) + 1;
            JsonObject season = Masters.Rows("ca_ladder_season_reward").Find(row => (int)row["min"] <= place && place <= (int)row["max"]);
            if (user.SeasonRewardTaken || season == null)
                return (0, 0, 0);
            int grade = Match.Grade(user.LadderScore);
            JsonObject league = grade != 0 ? Masters.Row("ca_ladder_league_reward", "laddergrade_id", grade) : null;
            return ((int)season["id"], (int)season["cash"], (int)season["ladder_coin"] + (league != null ? (int)league["ladder_coin"] : 0));
        }

        static void OnShow(Request request, CSSeasonRewardShow message)
        {
            var (id, cash, ladderCoin) = RewardOf(request.Session.User);
            request.Reply(MessageType.sc_season_reward_show, new SCSeasonRewardShow { result = Result.OK, reward_id = id, cash_delta = cash, ladder_coin_delta = ladderCoin });
        }

        static void OnReward(Request request, CSSeasonReward message)
        {
            User user = request.Session.User;
            var (id, cash, ladderCoin) = RewardOf(user);
            var reply = new SCSeasonReward { result = id == 0 ? NO_REWARD : Result.OK };
            if (id != 0)
            {
                user.SeasonRewardTaken = true;
                user.Cash += cash;
                user.LadderCoin += ladderCoin;
                reply.reward_id = id;
                reply.cash_delta = cash;
                reply.ladder_coin_delta = ladderCoin;
                reply.cash = user.Cash;
                reply.ladder_coin = user.LadderCoin;
                Program.Log("{0}: {1} took season reward {2}", request.Session.Id, user.LoginId, id);
            }
            request.Reply(MessageType.sc_season_reward, reply);
        }
    }
}
