// Stand-in for the game's server: the play of a ladder match, from its start (Ladder.cs) to its result.
// The match is played on the stage's map as the client's stage data holds it (data/map/Map_<mode>_<mapset>_<number>
// of the client's resources): its area, its starts and its blocks, each space numbered from 100 in the file's
// order as the client numbers them, the map set's block states (data/resourcesstate) saying which blocks are pushed.
// Each seated player starts at the start of its seat with its character's bubbles, water length and speed
// (ca_character at its enhanced level), in its slots the Needles, Shields and Springs it holds (the room's shop's) and the item
// drawn from the room's capsule, and the Ginseng it holds working from the start (one taken); the server's own player takes
// part as a plain participant: it stands at its start. The server is the judge of the match, as the client's PVP
// mode expects; it answers, in a started match:
// - cs_match_loading_complete: once every seated player has loaded, sc_match_loading_complete to all; the match's
//   clock (its ts, in milliseconds) starts, play 4 s later, after the client's countdown, for the match's duration;
// - cs_match_move: sc_match_move to all; between two moves the player is followed in its direction at its speed,
//   up to a block, a bubble or the area's edge; a player who walks onto an enemy locked in a bubble pops it
//   (sc_match_dead, a kill), onto a team mate frees it (sc_match_escape_bubble, a save);
// - cs_match_put_bubble: sc_match_put_bubble to all where the player may put one more; 2.5 s later the bubble bursts
//   (sc_match_explode_bubble): its water runs the owner's water length each way, stopped by a block, which breaks,
//   or a bubble, which bursts with it; a player in the water is locked in a bubble, and dies 4 s later unless freed;
// - cs_match_throw_bubble: the bubble under the player flies 3 cells on, to the first free cell (sc_match_throw_bubble);
// - cs_match_push_block: a pushed block moves one cell on when that cell is free (sc_match_push_block);
// - cs_match_use_item: the item of the player's slot, while it has some (sc_match_use_item, not free: the client counts
//   the slot's items as cash items), taken from the user's count, else from the capsule's draw: a needle frees the
//   player from its bubble, a shield keeps the water off for 2.5 s.
// The match ends when one team is left (a player out: dead or gone) or its time is up: sc_match_result to all
// (the team left wins and the others lose; at the time's end those still in draw; in the ranked modes, betting,
// clover and revival, each its place too, 0 for those still in), each user's ladder record kept: wins, losses,
// draws and matches left, its kills, deaths and saves, and its ladder points (LadderScore) changed, 20 more for a win, 10 fewer for a loss or a
// match left (not below 0), its grade (ladder_league) the ca_laddergrade row the points reach; the missions count
// the match (Missions.LadderMatchEnded), and the items drawn from the room's capsules are used. Then the room
// (sc_match_update: the users not yet back in it) counts down its last seconds (sc_chat_message CT_COUNTDOWN) for
// the users to stay in it (cs_stay_in_match: sc_match_update) or leave it (cs_quit_match); once each has chosen, or
// at 0, those who did not stay leave it (sc_quit_match) and the room waits again for those who stayed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Fun;
using ixtaro;
using MatchType = ixtaro.MatchType;

namespace GameServer
{
    partial class User
    {
        public int LadderLosses;
        public int LadderDraws;
        /// <summary>The ladder matches that the user left before their end.</summary>
        public int LadderOuts;
        /// <summary>The id of the highest ca_laddergrade row that the user's points reached.</summary>
        public int LadderHighestGrade;
        /// <summary>The enemies it killed, its deaths and the team mates it saved in its matches.</summary>
        public int PvpKills, PvpDeaths, PvpSaves;
        /// <summary>The ladder matches won in a row, and when (Unix seconds) the streak lapses unless won again.</summary>
        public int LadderStreak;
        public long LadderStreakExpires;

        void LadderToPb(PbUser pb)
        {
            pb.ladder_win = LadderWins;
            pb.ladder_lose = LadderLosses;
            pb.ladder_draw = LadderDraws;
            pb.ladder_out = LadderOuts;
            pb.ladder_count = LadderWins + LadderLosses + LadderDraws + LadderOuts;
            pb.ladder_score = LadderScore;
            pb.ladder_league = Match.Grade(LadderScore);
            pb.ladder_highest_league = Math.Max(LadderHighestGrade, pb.ladder_league);
            pb.pvp_kills = PvpKills;
            pb.pvp_deaths = PvpDeaths;
            pb.pvp_saves = PvpSaves;
            pb.ladder_winnig_streaks = LadderStreakExpires > Login.Now ? LadderStreak : 0;
            pb.winning_streak_expire_ts = LadderStreakExpires;
        }
    }

    partial class LadderRoom
    {
        /// <summary>The match played in the room, from its start to the end of its result's countdown.</summary>
        public MatchPlay Play;
    }

    /// <summary>The stage's map as the match is played on it.</summary>
    class MatchMap
    {
        public int StartX, StartY, EndX, EndY;
        public readonly List<(int X, int Y)> Starts = new List<(int, int)>();
        /// <summary>The blocks by their cell: the space's id and whether it is pushed.</summary>
        public readonly Dictionary<(int X, int Y), (int Id, bool Pushed)> Blocks = new Dictionary<(int, int), (int, bool)>();

        static readonly string[] Modes = { "None", "Monster", "Story", "Hidden", "User_Lucci", "User", "User_Betting", "User_Clover", "User_Revival", "Ai" };
        static readonly string[] Mapsets = { "Floopy", "Cookie", "Patrit", "Baguy" };

        /// <summary>A name's hash as the client's stage data holds it.</summary>
        static int Hash(string name)
        {
            int hash = 0;
            foreach (char c in name)
                hash = unchecked(hash * 31 + c);
            return hash;
        }

        public bool Inside((int X, int Y) cell)
        {
            return cell.X >= StartX && cell.X <= EndX && cell.Y >= StartY && cell.Y <= EndY;
        }

        /// <summary>The map of the stage (its id: mode * 10^6 + mapset * 10^4 + number * 10 + level).</summary>
        public static MatchMap Load(uint stageId)
        {
            string data = Path.GetDirectoryName(Masters.Folder());
            string name = string.Format("{0}_{1}_{2:D4}", Modes[stageId / 1000000 % 100], Mapsets[stageId / 10000 % 100], stageId / 10 % 1000);
            var pushed = new HashSet<string>();
            using (var state = new BinaryReader(File.OpenRead(Path.Combine(data, "resourcesstate", "Resource_" + Mapsets[stageId / 10000 % 100] + ".bytes"))))
            {
                state.ReadInt32();
                for (int tiles = state.ReadInt32(); tiles > 0; tiles--)
                {
                    state.ReadString();
                    state.ReadBoolean();
                    state.ReadString();
                }
                for (int blocks = state.ReadInt32(); blocks > 0; blocks--)
                {
                    string block = state.ReadString();
                    state.ReadBoolean();
                    if (state.ReadBoolean())
                        pushed.Add(block);
                    state.ReadString();
                }
            }
            var map = new MatchMap();
            using (var file = new BinaryReader(File.OpenRead(Path.Combine(data, "map", "Map_" + name + ".bytes")), Encoding.UTF8))
            {
                file.ReadInt32(); // version
                file.ReadInt32(); // map set
                file.ReadInt32(); // columns
                file.ReadInt32(); // rows
                file.ReadInt32(); // cell width
                file.ReadInt32(); // cell height
                map.StartX = file.ReadInt32();
                map.StartY = file.ReadInt32();
                map.EndX = file.ReadInt32();
                map.EndY = file.ReadInt32();
                file.ReadInt32(); // backup version
                int spaces = file.ReadInt32();
                for (int index = 0; index < spaces; index++)
                {
                    int layer = file.ReadInt32();
                    string space = file.ReadString();
                    var cell = (file.ReadInt32(), file.ReadInt32());
                    file.ReadInt32(); // index
                    file.ReadInt32(); // group
                    file.ReadInt32(); // level
                    file.ReadBoolean(); // made at the start
                    if (layer == Hash("Start"))
                        map.Starts.Add(cell);
                    else if (layer == Hash("Block_Tex"))
                        map.Blocks[cell] = (100 + index, pushed.Contains(space));
                }
            }
            return map;
        }
    }

    /// <summary>A seated player in the match.</summary>
    class MatchPlayer
    {
        public User User;
        public int Seat;
        public int Team;
        public bool Loaded;
        /// <summary>Where the player was at its last move, the direction it went from there, and when (the match's ms).</summary>
        public float X, Y;
        public Direction Going = Direction.NONE;
        public long MovedAt;
        /// <summary>Cells a second, its bubbles at once and their water length.</summary>
        public float Speed;
        public int Bubbles;
        public int Water;
        public int Placed;
        /// <summary>The match's ms when the player's bubble kills it; 0 while free; and whose water locked it in.</summary>
        public long LockedUntil;
        public MatchPlayer LockedBy;
        public long ShieldUntil;
        public bool Out;
        public bool Left;
        /// <summary>Chose to stay in the room after the result.</summary>
        public bool Stayed;
        public int Kills, Saves, Deaths;
        /// <summary>The items of its slots by slot: the item and how many.</summary>
        public readonly Dictionary<int, ActiveItem> Items = new Dictionary<int, ActiveItem>();
    }

    class MatchBubble
    {
        public int Id;
        public MatchPlayer Owner;
        public (int X, int Y) Cell;
        public long BurstAt;
    }

    /// <summary>A match being played, and its result's countdown once over.</summary>
    class MatchPlay
    {
        public LadderRoom Room;
        public MatchMap Map;
        public long Duration;
        public readonly List<MatchPlayer> Players = new List<MatchPlayer>();
        public readonly List<MatchBubble> Bubbles = new List<MatchBubble>();
        public int NextBubble = 1;
        /// <summary>Runs from the loading's end; null before.</summary>
        public Stopwatch Clock;
        public bool Over;
        public int ResultLeft;
        public Timer Ticker;

        public long Now
        {
            get { return Clock == null ? 0 : Clock.ElapsedMilliseconds; }
        }

        public MatchPlayer Of(User user)
        {
            return Players.Find(player => player.User == user);
        }

        /// <summary>The player's position now, followed from its last move.</summary>
        public (float X, float Y) Where(MatchPlayer player)
        {
            if (player.Going == Direction.NONE || player.LockedUntil != 0 || player.Out)
                return (player.X, player.Y);
            (int dx, int dy) = Match.Step(player.Going);
            float distance = player.Speed * (Now - player.MovedAt) / 1000f;
            var cell = Match.Cell(player.X, player.Y);
            int free = 0;
            while (free < distance + 1 && Free((cell.X + dx * (free + 1), cell.Y + dy * (free + 1))))
                free++;
            // Up to the last free cell ahead: from the cell's centre (or behind it) to that cell's centre.
            float along = dx != 0 ? player.X - cell.X : player.Y - cell.Y;
            float limit = free - along * (dx + dy);
            distance = Math.Min(distance, Math.Max(limit, 0));
            return (player.X + dx * distance, player.Y + dy * distance);
        }

        public bool Free((int X, int Y) cell)
        {
            return Map.Inside(cell) && !Map.Blocks.ContainsKey(cell) && !Bubbles.Any(bubble => bubble.Cell == cell);
        }

        public bool Enemies(MatchPlayer one, MatchPlayer other)
        {
            return one != other && one.Team != other.Team;
        }
    }

    static class Match
    {
        const int WinPoints = 20;
        const int LosePoints = 10;
        const long CountdownMs = 4000;
        const long FuseMs = 2500;
        const long LockMs = 4000;
        const long ShieldMs = 2500;
        const int ThrowCells = 3;
        const int ResultSeconds = 30;
        /// <summary>How long a winning streak lasts from its last win (the client shows it in minutes and seconds).</summary>
        const int StreakSeconds = 600;
        /// <summary>The client's speeds by speed level, in cells a second.</summary>
        static readonly float[] Speeds = { 0f, 1.5f, 2f, 2.5f, 3f, 3.5f, 4f, 4.5f, 5f, 5.5f, 6f };
        const uint Needle = 3001, Shield = 3002, Ginseng = 2101;
        /// <summary>The slot items that the room's shop sells (Needle, Shield, Spring): the user's counts go into its slots.</summary>
        static readonly int[] RoomItems = { 3001, 3002, 3006 };

        public static void Register()
        {
            Program.On<CSMatchLoadingComplete>(MessageType.cs_match_loading_complete, OnLoaded);
            Program.On<CSMatchMove>(MessageType.cs_match_move, OnMove);
            Program.On<CSMatchPutBubble>(MessageType.cs_match_put_bubble, OnPutBubble);
            Program.On<CSMatchThrowBubble>(MessageType.cs_match_throw_bubble, OnThrowBubble);
            Program.On<CSMatchPushBlock>(MessageType.cs_match_push_block, OnPushBlock);
            Program.On<CSMatchUseItem>(MessageType.cs_match_use_item, OnUseItem);
            Program.On<CSStayInMatch>(MessageType.cs_stay_in_match, OnStay);
        }

        public static (int X, int Y) Cell(float x, float y)
        {
            return ((int)Math.Round(x), (int)Math.Round(y));
        }

        public static (int X, int Y) Step(Direction direction)
        {
            switch (direction)
            {
                case Direction.Up: return (0, 1);
                case Direction.Right: return (1, 0);
                case Direction.Down: return (0, -1);
                case Direction.Left: return (-1, 0);
                default: return (0, 0);
            }
        }

        /// <summary>The id of the ca_laddergrade row that the points reach.</summary>
        public static int Grade(int score)
        {
            JsonObject grade = Masters.Rows("ca_laddergrade").Where(row => (int)row["min_score"] <= score).OrderBy(row => (int)row["min_score"]).LastOrDefault();
            return grade != null ? (int)grade["id"] : 0;
        }

        /// <summary>The seated user's character, worn items and ladder points in its slot of the room.</summary>
        public static void Dress(MatchSlotInfo slot, User user, int seat, MatchType type)
        {
            slot.team = type == MatchType.MT_TEAM_PAIR ? seat / 2 : seat;
            slot.ladder_score = (uint)user.LadderScore;
            if (user.Current == null)
                return;
            PbCharacter worn = user.Current.ToPb(user);
            slot.character_enhanced_level = (uint)worn.char_enhanced_level;
            slot.hat = Worn(worn.hat);
            slot.wing = Worn(worn.wing);
            slot.bubble = Worn(worn.bubble);
            slot.sha = Worn(worn.sha);
        }

        static MatchSlotInfo.ItemInfo Worn(PbItem item)
        {
            if (item == null)
                return null;
            var info = new MatchSlotInfo.ItemInfo { item_id = (uint)item.item_id, class_id = (uint)item.class_id };
            info.skills.AddRange(item.skills.Select(skill => (uint)skill));
            return info;
        }

        /// <summary>The slot (the client's MItem.GetSlotIndex) that an active item is kept in, or -1.</summary>
        static int SlotOf(int itemId)
        {
            switch (itemId)
            {
                case 3001: return 0;
                case 3002: return 1;
                case 3003: case 3006: return 2;
                case 3004: case 3005: return 3;
                default: return -1;
            }
        }

        /// <summary>The item into the player's slot as the client's slot takes it: counts of one item add up, another item takes the slot.</summary>
        static void Hand(MatchPlayer player, MapObjectInfo info, int itemId, int count)
        {
            int slot = SlotOf(itemId);
            if (slot < 0 || count <= 0)
                return;
            ActiveItem held;
            if (!player.Items.TryGetValue(slot, out held) || held.item_id != (uint)itemId)
                player.Items[slot] = held = new ActiveItem { item_id = (uint)itemId };
            held.count += (uint)count;
            info.active_items.Add(new ActiveItem { item_id = (uint)itemId, count = (uint)count });
        }

        /// <summary>The match starts in the room: each seated player at its start, as sc_match_start tells it.</summary>
        public static List<MapObjectInfo> Begin(LadderRoom room, long duration)
        {
            var play = new MatchPlay { Room = room, Map = MatchMap.Load(room.StageId), Duration = duration };
            var objects = new List<MapObjectInfo>();
            for (int seat = 0; seat < room.Seats.Length; seat++)
            {
                User user = room.Seats[seat];
                if (user == null)
                    continue;
                Character current = user.Current;
                JsonObject stats = Masters.Rows("ca_character").Find(row => (int)row["character_id"] == (current != null ? current.Id : 1)
                    && (int)row["level"] == (current != null ? current.EnhancedLevel : 0));
                var start = play.Map.Starts[seat % play.Map.Starts.Count];
                var player = new MatchPlayer {
                    User = user, Seat = seat, Team = room.Type == MatchType.MT_TEAM_PAIR ? seat / 2 : seat,
                    X = start.X, Y = start.Y,
                    Speed = Speeds[Math.Min((int)stats["min_speed"], Speeds.Length - 1)],
                    Bubbles = (int)stats["min_bubble"], Water = (int)stats["min_water"],
                    Loaded = user.LoginId == Friends.BuiltInLoginId,
                };
                var info = new MapObjectInfo { id = (uint)seat, position = new Position { x = (uint)start.X, y = (uint)start.Y }, is_player = true };
                foreach (int held in RoomItems)
                    Hand(player, info, held, user.CounterOf(held));
                PbItemIdCountPair active = user.DrawnOf("ladder", true);
                Hand(player, info, active.item_id, active.item_count);
                // Ginseng bought in the room works from the start: one is taken, as the client takes it.
                if (Items.Take(user, (int)Ginseng))
                {
                    info.buff_items.Add(Ginseng);
                    Program.Log("{0}: {1} takes Ginseng into the match", room.Id, user.LoginId);
                }
                PbItemIdCountPair buff = user.DrawnOf("ladder", false);
                if (buff.item_id != 0)
                    info.buff_items.Add((uint)buff.item_id);
                play.Players.Add(player);
                objects.Add(info);
            }
            room.Play = play;
            return objects;
        }

        /// <summary>A message of the match to each seated user but the server's own.</summary>
        static void Send(MatchPlay play, MessageType kind, object message)
        {
            foreach (MatchPlayer player in play.Players)
                if (!player.Left)
                    Ladder.Send(player.User, kind, message);
        }

        /// <summary>The match that the request's user plays, with the user's player in it; null outside play.</summary>
        static MatchPlay Playing(Request request, out MatchPlayer player)
        {
            LadderRoom room = request.Session.User.Room;
            MatchPlay play = room != null ? room.Play : null;
            player = play != null ? play.Of(request.Session.User) : null;
            return play != null && play.Clock != null && !play.Over && player != null && !player.Out ? play : null;
        }

        static void OnLoaded(Request request, CSMatchLoadingComplete message)
        {
            LadderRoom room = request.Session.User.Room;
            MatchPlay play = room != null ? room.Play : null;
            if (play == null || play.Clock != null)
                return;
            play.Of(request.Session.User).Loaded = true;
            if (!play.Players.All(player => player.Loaded))
                return;
            play.Clock = Stopwatch.StartNew();
            play.Ticker = new Timer(state => Program.Run(() => Tick(play), false), null, 100, 100);
            Send(play, MessageType.sc_match_loading_complete, new SCMatchLoadingComplete { completed = true });
        }

        static void OnMove(Request request, CSMatchMove message)
        {
            MatchPlayer player;
            MatchPlay play = Playing(request, out player);
            if (play == null || player.LockedUntil != 0)
                return;
            player.X = message.move.posX;
            player.Y = message.move.posY;
            player.Going = message.move.dir;
            player.MovedAt = play.Now;
            Send(play, MessageType.sc_match_move, new SCMatchMove { ts = (uint)play.Now, id = (uint)player.Seat, move = message.move });
            Touch(play);
        }

        static void OnPutBubble(Request request, CSMatchPutBubble message)
        {
            MatchPlayer player;
            MatchPlay play = Playing(request, out player);
            var cell = ((int)message.position.x, (int)message.position.y);
            if (play == null || player.LockedUntil != 0 || player.Placed >= player.Bubbles || !play.Map.Inside(cell)
                || play.Bubbles.Any(bubble => bubble.Cell == cell) || play.Map.Blocks.ContainsKey(cell))
                return;
            var put = new MatchBubble { Id = play.NextBubble++, Owner = player, Cell = cell, BurstAt = play.Now + FuseMs };
            play.Bubbles.Add(put);
            player.Placed++;
            Send(play, MessageType.sc_match_put_bubble, new SCMatchPutBubble { ts = (uint)play.Now, owner_id = (uint)player.Seat, bubble_id = (uint)put.Id, position = message.position });
        }

        static void OnThrowBubble(Request request, CSMatchThrowBubble message)
        {
            MatchPlayer player;
            MatchPlay play = Playing(request, out player);
            MatchBubble thrown = play == null ? null : play.Bubbles.Find(bubble => bubble.Cell == ((int)message.position.x, (int)message.position.y));
            if (thrown == null || player.LockedUntil != 0)
                return;
            (int dx, int dy) = Step(message.direction);
            var to = (X: thrown.Cell.X + dx * ThrowCells, Y: thrown.Cell.Y + dy * ThrowCells);
            while (play.Map.Inside(to) && !play.Free(to))
                to = (to.X + dx, to.Y + dy);
            if (!play.Map.Inside(to) || (dx == 0 && dy == 0))
                return;
            thrown.Cell = to;
            Send(play, MessageType.sc_match_throw_bubble, new SCMatchThrowBubble { ts = (uint)play.Now, user_id = (uint)player.Seat, bubble_id = (uint)thrown.Id,
                destination = new Position { x = (uint)to.X, y = (uint)to.Y }, direction = message.direction, secondary = false });
        }

        static void OnPushBlock(Request request, CSMatchPushBlock message)
        {
            MatchPlayer player;
            MatchPlay play = Playing(request, out player);
            if (play == null)
                return;
            var block = play.Map.Blocks.FirstOrDefault(pair => pair.Value.Id == (int)message.object_id);
            (int dx, int dy) = Step(message.direction);
            var to = (block.Key.X + dx, block.Key.Y + dy);
            if (block.Value.Id == 0 || !block.Value.Pushed || (dx == 0 && dy == 0) || !play.Free(to)
                || play.Players.Any(other => !other.Out && Cell(play.Where(other).X, play.Where(other).Y) == to))
                return;
            play.Map.Blocks.Remove(block.Key);
            play.Map.Blocks[to] = block.Value;
            Send(play, MessageType.sc_match_push_block, new SCMatchPushBlock { ts = (uint)play.Now, object_id = message.object_id, direction = message.direction });
        }

        static void OnUseItem(Request request, CSMatchUseItem message)
        {
            MatchPlayer player;
            MatchPlay play = Playing(request, out player);
            ActiveItem item;
            if (play == null || !player.Items.TryGetValue((int)message.slot_index, out item) || item.count == 0)
                return;
            if (item.item_id == Needle && player.LockedUntil == 0)
                return;
            item.count--;
            // The user's own count first, as the client takes it from its record; else the capsule's draw.
            bool own = Items.Take(player.User, (int)item.item_id);
            Program.Log("{0}: {1} uses item {2} in the match ({3}), {4} left in its slot", play.Room.Id, player.User.LoginId, item.item_id, own ? "its own" : "the capsule's", item.count);
            if (item.item_id == Needle)
                Free(play, player);
            if (item.item_id == Shield)
                player.ShieldUntil = play.Now + ShieldMs;
            // Not free: the client loaded the slot's items as cash items, and counts them down so.
            Send(play, MessageType.sc_match_use_item, new SCMatchUseItem { ts = (uint)play.Now, id = (uint)player.Seat, slot_index = message.slot_index, item_id = item.item_id, is_free = false });
        }

        static void Free(MatchPlay play, MatchPlayer player)
        {
            var at = play.Where(player);
            player.LockedUntil = 0;
            player.X = at.X;
            player.Y = at.Y;
            player.Going = Direction.NONE;
            player.MovedAt = play.Now;
        }

        /// <summary>Every 100 ms of play: bubbles burst, locked players die, and the match ends when its time is up.</summary>
        static void Tick(MatchPlay play)
        {
            if (play.Over)
                return;
            foreach (MatchBubble bubble in play.Bubbles.Where(bubble => bubble.BurstAt <= play.Now).ToList())
                if (play.Bubbles.Contains(bubble))
                    Burst(play, bubble);
            foreach (MatchPlayer player in play.Players.Where(player => !player.Out && player.LockedUntil != 0 && player.LockedUntil <= play.Now).ToList())
                Die(play, player, play.Enemies(player.LockedBy, player) ? player.LockedBy : null, false);
            Touch(play);
            if (!play.Over && play.Now >= CountdownMs + play.Duration)
                End(play, true);
        }

        /// <summary>The bubble bursts, with those its water reaches: blocks break and players in the water are locked.</summary>
        static void Burst(MatchPlay play, MatchBubble first)
        {
            var reply = new SCMatchExplodeBubble { ts = (uint)play.Now };
            // The cells the water reaches, each with the player whose bubble's water reached it first.
            var water = new Dictionary<(int X, int Y), MatchPlayer>();
            var bursting = new Queue<MatchBubble>();
            bursting.Enqueue(first);
            play.Bubbles.Remove(first);
            while (bursting.Count > 0)
            {
                MatchBubble bubble = bursting.Dequeue();
                bubble.Owner.Placed--;
                reply.explosions.Add((uint)bubble.Id);
                water.TryAdd(bubble.Cell, bubble.Owner);
                foreach (Direction direction in new[] { Direction.Up, Direction.Right, Direction.Down, Direction.Left })
                {
                    (int dx, int dy) = Step(direction);
                    for (int length = 1; length <= bubble.Owner.Water; length++)
                    {
                        var cell = (X: bubble.Cell.X + dx * length, Y: bubble.Cell.Y + dy * length);
                        if (!play.Map.Inside(cell))
                            break;
                        (int Id, bool Pushed) block;
                        if (play.Map.Blocks.TryGetValue(cell, out block))
                        {
                            if (!reply.destructed.Contains((uint)block.Id))
                                reply.destructed.Add((uint)block.Id);
                            break;
                        }
                        water.TryAdd(cell, bubble.Owner);
                        MatchBubble next = play.Bubbles.Find(other => other.Cell == cell);
                        if (next != null)
                        {
                            play.Bubbles.Remove(next);
                            bursting.Enqueue(next);
                            break;
                        }
                    }
                }
            }
            foreach (var broken in play.Map.Blocks.Where(pair => reply.destructed.Contains((uint)pair.Value.Id)).ToList())
                play.Map.Blocks.Remove(broken.Key);
            foreach (MatchPlayer player in play.Players.Where(player => !player.Out && player.LockedUntil == 0 && player.ShieldUntil <= play.Now))
            {
                var at = play.Where(player);
                MatchPlayer locker;
                if (!water.TryGetValue(Cell(at.X, at.Y), out locker))
                    continue;
                Free(play, player);
                player.LockedUntil = play.Now + LockMs;
                player.LockedBy = locker;
                reply.bubbled.Add(new InBubble { object_id = (uint)player.Seat, x = at.X, y = at.Y });
            }
            Send(play, MessageType.sc_match_explode_bubble, reply);
        }

        /// <summary>A player free to move who stands on a player locked in a bubble pops it (an enemy) or frees it (a team mate).</summary>
        static void Touch(MatchPlay play)
        {
            foreach (MatchPlayer locked in play.Players.Where(player => !player.Out && player.LockedUntil != 0).ToList())
            {
                var at = play.Where(locked);
                MatchPlayer toucher = play.Players.Find(other => other != locked && !other.Out && other.LockedUntil == 0
                    && Cell(play.Where(other).X, play.Where(other).Y) == Cell(at.X, at.Y));
                if (toucher == null)
                    continue;
                if (play.Enemies(toucher, locked))
                {
                    Die(play, locked, toucher, true);
                }
                else
                {
                    Free(play, locked);
                    toucher.Saves++;
                    Send(play, MessageType.sc_match_escape_bubble, new SCMatchEscapeBubble { ts = (uint)play.Now, object_id = (uint)locked.Seat });
                }
            }
        }

        /// <summary>The player dies, a kill of the enemy who locked it in or popped it (touched).</summary>
        static void Die(MatchPlay play, MatchPlayer player, MatchPlayer killer, bool touched)
        {
            if (play.Over || player.Out)
                return;
            player.Out = true;
            player.Deaths++;
            var dead = new SCMatchDead { ts = (uint)play.Now, object_id = (uint)player.Seat };
            if (killer != null)
                killer.Kills++;
            if (touched)
                dead.toucher_id = (uint)killer.Seat;
            Send(play, MessageType.sc_match_dead, dead);
            CheckEnd(play);
        }

        /// <summary>The match ends once the players still in are of one team.</summary>
        static void CheckEnd(MatchPlay play)
        {
            if (!play.Over && play.Players.Where(player => !player.Out).Select(player => player.Team).Distinct().Count() <= 1)
                End(play, false);
        }

        /// <summary>A player leaves the match: before its end it is out, and the others are told.</summary>
        public static void Leave(User user)
        {
            LadderRoom room = user.Room;
            MatchPlay play = room != null ? room.Play : null;
            MatchPlayer player = play != null ? play.Of(user) : null;
            if (player == null)
                return;
            player.Left = true;
            if (play.Over)
            {
                // Gone from the result: out of its seat, and the room waits for the others' choice.
                room.Seats[player.Seat] = null;
                user.Room = null;
                Settle(play, false);
                return;
            }
            if (play.Clock == null)
            {
                // Gone while loading: the match is not played.
                Ladder.Release(room);
                return;
            }
            player.Out = true;
            Send(play, MessageType.sc_match_user_status_update, new SCMatchUserStatusUpdate { ts = (uint)play.Now, user_id = (uint)player.Seat });
            CheckEnd(play);
        }

        /// <summary>The result: each player's, each user's record and points kept, and the room's last countdown.</summary>
        static void End(MatchPlay play, bool timeUp)
        {
            play.Over = true;
            play.Bubbles.Clear();
            MatchMode mode = (MatchMode)(play.Room.StageId / 1000000 % 100);
            var reply = new SCMatchResult { type = play.Room.Type, mode = Enum.IsDefined(typeof(MatchMode), mode) ? mode : MatchMode.MM_LADDER };
            bool ranked = reply.mode != MatchMode.MM_LADDER;
            foreach (MatchPlayer player in play.Players)
            {
                MatchResult.MatchResultType result = player.Left ? MatchResult.MatchResultType.MRT_QUIT
                    : player.Out ? MatchResult.MatchResultType.MRT_LOSE
                    : timeUp ? MatchResult.MatchResultType.MRT_DRAW : MatchResult.MatchResultType.MRT_WIN;
                User user = player.User;
                int before = user.LadderScore;
                switch (result)
                {
                    case MatchResult.MatchResultType.MRT_WIN: user.LadderScore += WinPoints; break;
                    case MatchResult.MatchResultType.MRT_DRAW: user.LadderDraws++; break;
                    case MatchResult.MatchResultType.MRT_LOSE: user.LadderScore -= LosePoints; user.LadderLosses++; break;
                    default: user.LadderScore -= LosePoints; user.LadderOuts++; break;
                }
                user.LadderScore = Math.Max(user.LadderScore, 0);
                user.LadderHighestGrade = Math.Max(user.LadderHighestGrade, Grade(user.LadderScore));
                user.PvpKills += player.Kills;
                user.PvpDeaths += player.Deaths;
                user.PvpSaves += player.Saves;
                Missions.LadderMatchEnded(user, result == MatchResult.MatchResultType.MRT_WIN);
                if (result == MatchResult.MatchResultType.MRT_WIN)
                {
                    user.LadderStreak = (user.LadderStreakExpires > Login.Now ? user.LadderStreak : 0) + 1;
                    user.LadderStreakExpires = Login.Now + StreakSeconds;
                }
                else
                    user.LadderStreak = 0;
                user.Drawn.Remove(Gacha.Key("ladder", true));
                user.Drawn.Remove(Gacha.Key("ladder", false));
                var entry = new MatchResult {
                    nickname = user.Nickname, user_level = user.Level, result = result, object_id = player.Seat,
                    ladder_score = user.LadderScore, ladder_score_delta = user.LadderScore - before,
                    kills = (uint)player.Kills, saves = (uint)player.Saves, deaths = (uint)player.Deaths,
                    winning_streak_count = (uint)user.LadderStreak,
                };
                if (ranked)
                    // The place: 0 for those still in, then by how many were still in when the player went out.
                    entry.grade = (uint)(result == MatchResult.MatchResultType.MRT_WIN || result == MatchResult.MatchResultType.MRT_DRAW ? 0 : 1);
                reply.results.Add(entry);
                Program.Log("{0}: {1} ends the match: {2}, {3} ladder points", play.Room.Id, user.LoginId, result, user.LadderScore);
            }
            // Each user hears the result with the time its own streak lapses.
            foreach (MatchPlayer player in play.Players.Where(player => !player.Left))
            {
                reply.winning_streak_expire_ts = player.User.LadderStreakExpires;
                Ladder.Send(player.User, MessageType.sc_match_result, reply);
            }
            foreach (MatchPlayer player in play.Players.Where(player => !player.Left))
                Ladder.Send(player.User, MessageType.sc_match_update, play.Room.ToUpdate(player.User));
            StateFile.Save();
            play.ResultLeft = ResultSeconds;
            play.Ticker.Dispose();
            play.Ticker = new Timer(state => Program.Run(() => CountResult(play)), null, 1000, 1000);
        }

        /// <summary>Each second after the result: the countdown to the players; at 0 those who did not stay leave the room.</summary>
        static void CountResult(MatchPlay play)
        {
            if (play.Room.Play != play)
            {
                play.Ticker.Dispose();
                return;
            }
            play.ResultLeft--;
            Send(play, MessageType.sc_chat_message, new SCChatMessage { chat_type = ChatType.CT_COUNTDOWN, from = "", msg = play.ResultLeft.ToString() });
            if (play.ResultLeft <= 0)
                Settle(play, true);
        }

        /// <summary>
        /// Once each user has stayed or left, or the countdown is out: those who did not stay leave the room, told so by
        /// sc_quit_match as when they quit; the room waits for its next match with those who stayed, else it is over.
        /// </summary>
        static void Settle(MatchPlay play, bool countedOut)
        {
            List<MatchPlayer> users = play.Players.Where(player => !player.Left && player.User.LoginId != Friends.BuiltInLoginId).ToList();
            if (!countedOut && users.Any(player => !player.Stayed))
                return;
            play.Ticker.Dispose();
            foreach (MatchPlayer player in users.Where(player => !player.Stayed))
            {
                play.Room.Seats[player.Seat] = null;
                player.User.Room = null;
                Program.Log("{0}: {1} did not stay, out of the room", play.Room.Id, player.User.LoginId);
                Ladder.Send(player.User, MessageType.sc_quit_match, new SCQuitMatch());
            }
            if (users.Any(player => player.Stayed))
            {
                Ladder.Reopen(play.Room);
                Matches.Update(play.Room);
            }
            else
                Ladder.Release(play.Room);
        }

        /// <summary>The user stays in the room after the result: the room waits for its next match.</summary>
        static void OnStay(Request request, CSStayInMatch message)
        {
            User user = request.Session.User;
            LadderRoom room = user.Room;
            if (room == null || room.Play == null || !room.Play.Over)
                return;
            MatchPlay play = room.Play;
            play.Of(user).Stayed = true;
            Settle(play, false);
            // Once the room waits again, Settle told everyone seated.
            if (room.Play == play)
                request.Reply(MessageType.sc_match_update, room.ToUpdate(user));
        }
    }
}
