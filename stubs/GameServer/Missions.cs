// Stand-in for the game's server: missions. Answers the progressive missions (cs_mis_list:
// sc_mis_list, cs_mis_reward: sc_mis_reward), the daily missions (cs_day_mis_list, cs_day_mis_select,
// cs_day_mis_giveup, cs_day_mis_comp, cs_day_mis_refresh: their sc_ kinds) and the rewards for the
// daily mission points (cs_mis_point_reward: sc_mis_point_reward). The missions, their rewards and
// the refresh costs are the client's master tables (002_Galnetix/Resources/data/table), read as the
// server's own copy. A mission counts what the client reports of its play (StageEnded at a story
// stage's end, LadderMatchEnded at a ladder match's end) and what the user's state records. A
// progressive mission of type 1 counts its target stage (leveled id) cleared, at that level or above;
// type 2 its target boss defeated; type 3 the ladder matches won; type 4 the days attended. The
// daily mission chosen counts from its choice: type 1 the story stages cleared, type 2 the ladder
// matches played, type 3 the monsters defeated, up to its mission_count.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Fun;
using ixtaro;

namespace GameServer
{
    /// <summary>The rows of the master tables that the missions read.</summary>
    static class MissionTables
    {
        public static readonly JsonElement[] Progress = Table("mission_progress");
        public static readonly JsonElement[] Daily = Table("mission_daily");
        public static readonly JsonElement[] PointRewards = Table("missionpoint_reward");
        public static readonly JsonElement[] RefreshCosts = Table("ca_daily_mission_refresh_cost");

        /// <summary>A table's rows: a JSON array, or the one array member of a JSON object.</summary>
        static JsonElement[] Table(string name)
        {
            string dir = Environment.GetEnvironmentVariable("GALNETIX_RESOURCES");
            for (var up = new DirectoryInfo(AppContext.BaseDirectory); string.IsNullOrEmpty(dir) && up != null; up = up.Parent)
                if (Directory.Exists(Path.Combine(up.FullName, "002_Galnetix", "Resources")))
                    dir = Path.Combine(up.FullName, "002_Galnetix", "Resources");
            JsonElement root = JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "data", "table", name + ".json"))).RootElement;
            if (root.ValueKind == JsonValueKind.Object)
                root = root.EnumerateObject().First().Value;
            return root.EnumerateArray().ToArray();
        }

        public static JsonElement? Find(JsonElement[] table, string key, int value)
        {
            foreach (JsonElement row in table)
                if (row.GetProperty(key).GetInt32() == value)
                    return row;
            return null;
        }
    }

    partial class User
    {
        /// <summary>The progressive mission now open in each chain, by the chain's first mission; 0 when it is done.</summary>
        public readonly Dictionary<int, int> ProgressMissions = MissionTables.Progress
            .Where(row => row.GetProperty("first_mission").GetInt32() == row.GetProperty("mission_id").GetInt32())
            .ToDictionary(row => row.GetProperty("mission_id").GetInt32(), row => row.GetProperty("mission_id").GetInt32());

        public DateTime DailyDay;
        public readonly List<int> DailyCandidates = new List<int>();
        public int DailySelected;
        /// <summary>What the chosen daily mission has counted since it was chosen.</summary>
        public int DailyCount;
        /// <summary>The bosses defeated in cleared story stages: how many times, by the boss's id.</summary>
        public readonly Dictionary<int, int> BossesDefeated = new Dictionary<int, int>();
        public int LadderWins;
        public int DailyPoint;
        public int DailyCompleted;
        public int DailyRefreshCount;
        public long DailyRefreshDate;
        public readonly bool[] DailyRewarded = new bool[5];
    }

    static class Missions
    {
        const int GAME_INVALID_DAILY_MISSION = -5006;
        const int GAME_DAILY_MISSION_SAME_MISSION = -5009;
        const int GAME_DAILY_MISSION_NOT_DOING = -5011;
        const int GAME_DAILY_MISSION_NOT_COMPLETED = -5012;
        const int GAME_NO_MORE_DAILY_MISSION = -5013;
        const int GAME_MISSIONPOINT_INSUFFICIENT = -5014;
        const int GAME_MISSIONPOINT_REWARD_ALREADY_RECEIVED = -5015;
        const int GAME_NO_PROGRESS_MISSION = -5016;
        const int GAME_PROGRESS_MISSION_NOT_COMPLETED = -5017;
        const int NOT_ENOUGH_CASH = -4003;
        /// <summary>The client's DailyMissionListPresenter.MISSION_DAILY_MAX.</summary>
        const int DailyMax = 10;
        const int CandidateCount = 3;

        public static void Register()
        {
            Program.On<CSMissionList>(MessageType.cs_mis_list, OnMissionList);
            Program.On<CSProgressMissionReward>(MessageType.cs_mis_reward, OnMissionReward);
            Program.On<CSDailyMissionList>(MessageType.cs_day_mis_list, OnDailyList);
            Program.On<CSDailyMissionSelect>(MessageType.cs_day_mis_select, OnDailySelect);
            Program.On<CSDailyMissionGiveup>(MessageType.cs_day_mis_giveup, OnDailyGiveup);
            Program.On<CSDailyMissionComplete>(MessageType.cs_day_mis_comp, OnDailyComplete);
            Program.On<CSDailyMissionRefresh>(MessageType.cs_day_mis_refresh, OnDailyRefresh);
            Program.On<CSMissionPointReward>(MessageType.cs_mis_point_reward, OnPointReward);
        }

        static int Int(JsonElement row, string key)
        {
            return row.GetProperty(key).GetInt32();
        }

        static long Now
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        /// <summary>What the user's state records toward a progressive mission.</summary>
        static int Progress(User user, JsonElement mission)
        {
            int target = Int(mission, "target");
            switch (Int(mission, "type"))
            {
                case 1: return user.Stages.TryGetValue(target / 10 * 10, out int best) && best >= target % 10 ? 1 : 0;
                case 2: return user.BossesDefeated.TryGetValue(target, out int defeated) ? defeated : 0;
                case 3: return user.LadderWins;
                case 4: return user.AttendCount;
                default: return 0;
            }
        }

        /// <summary>
        /// A story stage ended (cs_game_end) with the monsters defeated that the client reports; a
        /// clear counts a stage cleared and, where the stage has a boss, the boss defeated.
        /// </summary>
        public static void StageEnded(User user, bool cleared, int monsters, int bossId)
        {
            Today(user);
            if (cleared)
            {
                CountDaily(user, 1, 1);
                if (bossId != 0)
                    user.BossesDefeated[bossId] = (user.BossesDefeated.TryGetValue(bossId, out int defeated) ? defeated : 0) + 1;
            }
            CountDaily(user, 3, monsters);
        }

        /// <summary>A ladder match that the user played ended, won or not.</summary>
        public static void LadderMatchEnded(User user, bool won)
        {
            Today(user);
            CountDaily(user, 2, 1);
            if (won)
                ++user.LadderWins;
        }

        /// <summary>Adds to the chosen daily mission's count when the mission is of that type, up to its mission_count.</summary>
        static void CountDaily(User user, int type, int count)
        {
            JsonElement? mission = MissionTables.Find(MissionTables.Daily, "mission_id", user.DailySelected);
            if (mission != null && Int(mission.Value, "type") == type)
                user.DailyCount = Math.Min(user.DailyCount + count, Int(mission.Value, "mission_count"));
        }

        static PbItemIdCountPair Reward(User user, int itemId, int count)
        {
            user.GrantItem(itemId, count, 0);
            return new PbItemIdCountPair { item_id = itemId, item_count = count };
        }

        static void OnMissionList(Request request, CSMissionList message)
        {
            User user = request.Session.User;
            var reply = new SCMissionList { result = Result.OK, missions = new PbProgressMission() };
            foreach (int id in user.ProgressMissions.Values.Where(id => id != 0))
                reply.missions.missions.Add(new PbProgressMission.Entry { id = id, count = Progress(user, MissionTables.Find(MissionTables.Progress, "mission_id", id).Value) });
            request.Reply(MessageType.sc_mis_list, reply);
        }

        /// <summary>
        /// Gives the reward of a progressive mission that is open and reached, and opens the next
        /// one of its chain.
        /// </summary>
        static void OnMissionReward(Request request, CSProgressMissionReward message)
        {
            User user = request.Session.User;
            var reply = new SCProgressMissionReward { mission_id = message.mission_id };
            int chain = user.ProgressMissions.FirstOrDefault(open => open.Value == message.mission_id && open.Value != 0).Key;
            JsonElement? mission = MissionTables.Find(MissionTables.Progress, "mission_id", message.mission_id);
            if (chain == 0 || mission == null)
            {
                reply.result = GAME_NO_PROGRESS_MISSION;
            }
            else if (Progress(user, mission.Value) < Int(mission.Value, "mission_count"))
            {
                reply.result = GAME_PROGRESS_MISSION_NOT_COMPLETED;
            }
            else
            {
                reply.result = Result.OK;
                reply.rewarditem = Reward(user, Int(mission.Value, "reward_id"), Int(mission.Value, "reward_count"));
                int next = Int(mission.Value, "next_mission");
                user.ProgressMissions[chain] = next;
                if (next != 0)
                    reply.mission = new SCProgressMissionReward.Mission { id = next, count = Progress(user, MissionTables.Find(MissionTables.Progress, "mission_id", next).Value) };
            }
            request.Reply(MessageType.sc_mis_reward, reply);
        }

        /// <summary>A new day (UTC) starts the daily missions afresh.</summary>
        static void Today(User user)
        {
            DateTime today = DateTime.UtcNow.Date;
            if (user.DailyDay == today)
                return;
            user.DailyDay = today;
            user.DailySelected = 0;
            user.DailyPoint = 0;
            user.DailyCompleted = 0;
            user.DailyRefreshCount = 0;
            user.DailyRefreshDate = 0;
            Array.Clear(user.DailyRewarded, 0, user.DailyRewarded.Length);
            Draw(user);
        }

        /// <summary>New candidates: three daily missions drawn by their probability.</summary>
        static void Draw(User user)
        {
            user.DailyCandidates.Clear();
            var pool = MissionTables.Daily.ToList();
            while (user.DailyCandidates.Count < CandidateCount && pool.Count > 0)
            {
                int roll = Random.Shared.Next(Math.Max(1, pool.Sum(row => Int(row, "probability"))));
                JsonElement drawn = pool.Last();
                foreach (JsonElement row in pool)
                    if ((roll -= Int(row, "probability")) < 0)
                    {
                        drawn = row;
                        break;
                    }
                pool.Remove(drawn);
                user.DailyCandidates.Add(Int(drawn, "mission_id"));
            }
        }

        static PbDailyMission Daily(User user, int id)
        {
            return new PbDailyMission { mission_date = new DateTimeOffset(user.DailyDay).ToUnixTimeSeconds(), id = id, count = id == user.DailySelected ? user.DailyCount : 0 };
        }

        static PbDailyMissionInfo Info(User user)
        {
            var info = new PbDailyMissionInfo { point = user.DailyPoint, completed_count = user.DailyCompleted, refresh_date = user.DailyRefreshDate, refresh_count = user.DailyRefreshCount };
            info.reward.AddRange(user.DailyRewarded);
            if (user.DailySelected != 0)
                info.selected = user.DailySelected;
            return info;
        }

        /// <summary>The mission chosen, or else the candidates to choose from.</summary>
        static PbDailyMissionCandidates Candidates(User user)
        {
            var missions = new PbDailyMissionCandidates();
            if (user.DailySelected != 0)
                missions.current = Daily(user, user.DailySelected);
            else
                missions.candidates.AddRange(user.DailyCandidates.Select(id => Daily(user, id)));
            return missions;
        }

        static void OnDailyList(Request request, CSDailyMissionList message)
        {
            User user = request.Session.User;
            Today(user);
            request.Reply(MessageType.sc_day_mis_list, new SCDailyMissionList { result = Result.OK, info = Info(user), daily_missions = Candidates(user) });
        }

        static void OnDailySelect(Request request, CSDailyMissionSelect message)
        {
            User user = request.Session.User;
            Today(user);
            var reply = new SCDailyMissionSelect();
            if (user.DailySelected != 0)
                reply.result = GAME_DAILY_MISSION_SAME_MISSION;
            else if (user.DailyCompleted >= DailyMax)
                reply.result = GAME_NO_MORE_DAILY_MISSION;
            else if (!user.DailyCandidates.Contains(message.mission_id))
                reply.result = GAME_INVALID_DAILY_MISSION;
            else
            {
                user.DailySelected = message.mission_id;
                user.DailyCount = 0;
                reply.result = Result.OK;
                reply.daily_mission = Daily(user, user.DailySelected);
            }
            request.Reply(MessageType.sc_day_mis_select, reply);
        }

        static void OnDailyGiveup(Request request, CSDailyMissionGiveup message)
        {
            User user = request.Session.User;
            Today(user);
            var reply = new SCDailyMissionGiveup();
            if (user.DailySelected == 0)
                reply.result = GAME_DAILY_MISSION_NOT_DOING;
            else
            {
                user.DailySelected = 0;
                Draw(user);
                reply.result = Result.OK;
                reply.daily_missions = Candidates(user);
            }
            request.Reply(MessageType.sc_day_mis_giveup, reply);
        }

        /// <summary>Gives the reward and the points of the chosen mission once its count is reached.</summary>
        static void OnDailyComplete(Request request, CSDailyMissionComplete message)
        {
            User user = request.Session.User;
            Today(user);
            var reply = new SCDailyMissionComplete();
            JsonElement? mission = MissionTables.Find(MissionTables.Daily, "mission_id", user.DailySelected);
            if (user.DailySelected == 0 || mission == null)
                reply.result = GAME_DAILY_MISSION_NOT_DOING;
            else if (Daily(user, user.DailySelected).count < Int(mission.Value, "mission_count"))
                reply.result = GAME_DAILY_MISSION_NOT_COMPLETED;
            else
            {
                reply.result = Result.OK;
                reply.rewarditem = Reward(user, Int(mission.Value, "reward_id"), Int(mission.Value, "reward_count"));
                user.DailyPoint += Int(mission.Value, "mission_point");
                ++user.DailyCompleted;
                user.DailySelected = 0;
                Draw(user);
                reply.daily_missioninfo = Info(user);
                reply.daily_missions = Candidates(user);
            }
            request.Reply(MessageType.sc_day_mis_comp, reply);
        }

        /// <summary>New candidates for the price of the next refresh; the chosen mission is dropped.</summary>
        static void OnDailyRefresh(Request request, CSDailyMissionRefresh message)
        {
            User user = request.Session.User;
            Today(user);
            var reply = new SCDailyMissionRefresh();
            JsonElement? cost = MissionTables.Find(MissionTables.RefreshCosts, "next_count", user.DailyRefreshCount + 1);
            int amount = cost == null ? 0 : Int(cost.Value, "amount");
            if (user.Cash < amount)
                reply.result = NOT_ENOUGH_CASH;
            else
            {
                user.Cash -= amount;
                ++user.DailyRefreshCount;
                user.DailyRefreshDate = Now;
                user.DailySelected = 0;
                Draw(user);
                reply.result = Result.OK;
                reply.cash = user.Cash;
                reply.daily_missioninfo = Info(user);
                reply.daily_missions = Candidates(user);
            }
            request.Reply(MessageType.sc_day_mis_refresh, reply);
        }

        /// <summary>The reward of a level of the mission point gauge, once the day's points reach it.</summary>
        static void OnPointReward(Request request, CSMissionPointReward message)
        {
            User user = request.Session.User;
            Today(user);
            var reply = new SCMissionPointReward();
            JsonElement? level = MissionTables.Find(MissionTables.PointRewards, "mission_id", message.reward_level);
            if (level == null)
                reply.result = GAME_INVALID_DAILY_MISSION;
            else if (user.DailyRewarded[message.reward_level - 1])
                reply.result = GAME_MISSIONPOINT_REWARD_ALREADY_RECEIVED;
            else if (user.DailyPoint < Int(level.Value, "need_mission_point"))
                reply.result = GAME_MISSIONPOINT_INSUFFICIENT;
            else
            {
                user.DailyRewarded[message.reward_level - 1] = true;
                reply.result = Result.OK;
                foreach (int n in new[] { 1, 2 })
                    if (Int(level.Value, "reward_id_" + n) != 0)
                        reply.rewarditems.Add(Reward(user, Int(level.Value, "reward_id_" + n), Int(level.Value, "reward_count_" + n)));
                reply.rewarditem = reply.rewarditems.FirstOrDefault();
                reply.daily_missioninfo = Info(user);
            }
            request.Reply(MessageType.sc_mis_point_reward, reply);
        }
    }
}
