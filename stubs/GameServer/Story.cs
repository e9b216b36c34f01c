// Stand-in for the game's server: story stages. A stage start (cs_game_start: sc_game_start)
// takes the stage row's clovers (needclover of ca_story_stage) and answers with the stage's
// monsters and boss and the materials that drop in this run (each reward id of the row drawn by its
// probability out of 10000, at most reward_count, placed in the map's free blocks in turn) and
// the items and buffs that the user takes into it (Items.StartStage); a
// stage end (cs_game_end: sc_game_end) of a cleared stage gives the row's
// lucci and exp (and the lucci and exp picked up in the map), raises the user's level to the one that the
// exp reaches by ca_level (each row's needexp more than the last) with that row's clover maximum,
// the character's level to the one that its exp reaches by ca_exptable, and keeps the best level
// cleared in the user's stage record, opening the row's open_stage_id, which the login then
// carries (PbUser.stages); the missions count the end (Missions.StageEnded).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Fun;
using ixtaro;

namespace GameServer
{
    partial class User
    {
        /// <summary>The best level cleared of each stage (unleveled id), 0 when opened only.</summary>
        public readonly Dictionary<int, int> Stages = new Dictionary<int, int>();
        /// <summary>The stage started and not yet ended (leveled id), 0 when none.</summary>
        public int PlayingStage;

        /// <summary>The level that the exp reaches by ca_level, and that level's clover maximum.</summary>
        public void LevelByExp()
        {
            long need = 0;
            foreach (JsonObject row in Masters.Rows("ca_level"))
            {
                need += (int)row["needexp"];
                if (Exp < need)
                    break;
                Level = (int)row["level"];
                MaxClover = (int)row["maxclover"];
            }
        }

        public PbStage StagesToPb()
        {
            var pb = new PbStage();
            foreach (var stage in Stages)
                pb.stages.Add(new PbStage.Entry { stage_server_id = stage.Key, stage_level = stage.Value });
            return pb;
        }
    }

    partial class Character
    {
        /// <summary>The level that the character's exp reaches by ca_exptable (the row whose accureexp_min it reaches).</summary>
        public void LevelByExp()
        {
            foreach (JsonObject row in Masters.Rows("ca_exptable"))
                if (Exp >= (int)row["accureexp_min"])
                    Level = (int)row["level"];
        }
    }

    static class Story
    {
        public const int GAME_START_FAIL_NEEDCLOVER = -5000;
        public const int GAME_END_FAIL = -5001;

        public static void Register()
        {
            Program.On<CSGameStart>(MessageType.cs_game_start, OnGameStart);
            Program.On<CSGameEnd>(MessageType.cs_game_end, OnGameEnd);
        }

        static void OnGameStart(Request request, CSGameStart message)
        {
            User user = request.Session.User;
            var reply = new SCGameStart();
            JsonObject row = Masters.Row("ca_story_stage", "id", message.stage_id);
            int need = row != null ? (int)row["needclover"] : 0;
            if (row == null || user.Clover < need)
            {
                reply.result = row == null ? GAME_END_FAIL : GAME_START_FAIL_NEEDCLOVER;
                request.Reply(MessageType.sc_game_start, reply);
                return;
            }
            user.Clover -= need;
            user.PlayingStage = message.stage_id;
            reply.result = Result.OK;
            reply.clover = user.Clover;
            reply.max_clover = user.MaxClover;
            reply.clover_delta = -need;
            reply.level = user.Level;
            reply.current_tutorial_id = user.TutorialId;
            var stage = new SCGameStart.Stage { stage_id = message.stage_id };
            for (int i = 1; i <= 4; i++)
                if ((int)row["monster_id_" + i] != 0)
                {
                    stage.monster_id.Add((int)row["monster_id_" + i]);
                    stage.monster_level.Add((int)row["monster_level_" + i]);
                }
            if ((int)row["boss_id"] != 0)
            {
                stage.boss_id = (int)row["boss_id"];
                stage.boss_level = (int)row["boss_level"];
            }
            reply.stage = stage;
            var drops = new PbDropItems { lucci = new PbDropItems.LucciDrop() };
            for (int i = 1; i <= 10 && drops.rewards.Count < (int)row["reward_count"]; i++)
                if ((int)row["rewardid_" + i] != 0 && Random.Shared.Next(10000) < (int)row["rewardprobability_" + i])
                    drops.rewards.Add((int)row["rewardid_" + i]);
            drops.reward_prob = drops.rewards.Count > 0 ? 10000 : 0;
            reply.drop_items = drops;
            Items.StartStage(user, reply);
            Program.Log("{0}: {1} starts stage {2}, {3} clovers taken, {4} left", request.Session.Id, user.LoginId, message.stage_id, need, user.Clover);
            request.Reply(MessageType.sc_game_start, reply);
        }

        static void OnGameEnd(Request request, CSGameEnd message)
        {
            User user = request.Session.User;
            var reply = new SCGameEnd();
            JsonObject row = Masters.Row("ca_story_stage", "id", message.stage_id);
            Character character = user.Current;
            if (row == null || user.PlayingStage != message.stage_id || character == null)
            {
                reply.result = GAME_END_FAIL;
                request.Reply(MessageType.sc_game_end, reply);
                return;
            }
            user.PlayingStage = 0;
            int stageId = message.stage_id / 10 * 10, level = message.stage_id % 10;
            long lucci = user.Lucci;
            if (message.isclear)
            {
                user.Lucci += (int)row["reward_lucci"] + Math.Max(0, message.map_lucci);
                user.Exp += (int)row["reward_exp"] + Math.Max(0, message.char_exp);
                character.Exp += (int)row["reward_exp"] + Math.Max(0, message.char_exp);
                user.LevelByExp();
                character.LevelByExp();
                int best;
                user.Stages.TryGetValue(stageId, out best);
                user.Stages[stageId] = Math.Max(best, level);
                int open = (int)row["open_stage_id"] / 10 * 10;
                if (open != 0 && !user.Stages.ContainsKey(open))
                    user.Stages[open] = 0;
            }
            Missions.StageEnded(user, message.isclear, message.game_mission != null ? message.game_mission.monster : 0, (int)row["boss_id"]);
            reply.result = Result.OK;
            reply.is_clear = message.isclear;
            reply.character = character.ToPb(user);
            reply.level = user.Level;
            reply.exp = user.Exp;
            reply.lucci = user.Lucci;
            reply.lucci_delta = (int)(user.Lucci - lucci);
            reply.clover = user.Clover;
            reply.max_clover = user.MaxClover;
            reply.stage_server_id = message.stage_id;
            reply.stage_level = level;
            Program.Log("{0}: {1} {2} stage {3}: lucci {4} (+{5}), exp {6}, level {7}, clovers {8}/{9}, character {10} exp {11}, level {12}", request.Session.Id, user.LoginId,
                message.isclear ? "clears" : "fails", message.stage_id, user.Lucci, reply.lucci_delta, user.Exp, user.Level, user.Clover, user.MaxClover,
                character.Id, character.Exp, character.Level);
            request.Reply(MessageType.sc_game_end, reply);
        }
    }
}
