// Stand-in for the game's server: the PVP ladder match rooms. Answers cs_match_available_modes
// (sc_match_available_modes: the modes a user may pick: the ladder and the clover match, one
// against one), cs_join_match (sc_join_match with the seconds that matching takes; once matched,
// the room in sc_match_update: the matcher seats the user beside the server's own player, so that
// a match can start with one client; but a user who holds fewer clovers than the match's stage
// takes, needclover of ca_pvp_stage, gets sc_match_join_failure with GAME_START_FAIL_NEEDCLOVER
// and then with EC_GAME_MATCH_CANCELLED, the matching ended), cs_cancel_join_match
// (sc_match_join_failure: EC_GAME_MATCH_CANCELLED while matching, EC_GAME_MATCH_ALREADY_MATCHED
// once seated, EC_GAME_MATCH_NOT_REQUESTED with no match asked for), cs_toggle_match_ready (the room again, to
// everyone seated), cs_match_start (the leader starts the match at once) and cs_quit_match (the room as it
// stands without the user in sc_match_update, then sc_quit_match: the user leaves the room, or the match it
// plays, and the items drawn from its capsules go).
// While the room waits its countdown goes to the user each second (sc_chat_message of
// CT_COUNTDOWN, from 30; from 3 once every seat is ready); at 0 the match starts: sc_match_start
// to each seated user, with the match's length in milliseconds and where each player starts, the
// stage's clovers taken from each; the match is played by Match.cs.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Fun;
using ixtaro;

namespace GameServer
{
    partial class User
    {
        /// <summary>The room that the user sits in or waits to be matched into, or null.</summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public LadderRoom Room;
    }

    partial class LadderRoom
    {
        public MatchType Type;
        public uint StageId;
        /// <summary>The clovers that the match takes from the user.</summary>
        public int Clover;
        /// <summary>The join request of the user who asked for the match: the room's messages go back on its link.</summary>
        public Request Owner;
        /// <summary>Seconds until the matcher seats the user; the room's seats are empty until then.</summary>
        public int MatchingLeft;
        /// <summary>The room's countdown in seconds, once seated.</summary>
        public int Countdown;
        /// <summary>The users seated, one a slot; null where a slot is free.</summary>
        public User[] Seats;
        public readonly HashSet<User> Ready = new HashSet<User>();
        public bool Started;

        public bool Seated
        {
            get { return MatchingLeft <= 0; }
        }

        public SCMatchUpdate ToUpdate(User viewer)
        {
            var update = new SCMatchUpdate { type = Type, stage_id = StageId, can_exit = true };
            for (int index = 0; index < Seats.Length; index++)
            {
                User seated = Seats[index];
                var slot = new MatchSlotInfo { locked = false, available = seated == null };
                if (seated != null)
                {
                    slot.nickname = seated.Nickname;
                    slot.leader = index == 0;
                    slot.me = seated == viewer;
                    slot.ready = Ready.Contains(seated);
                    slot.shopping = false;
                    // After a match, a player is back in the room once it stays (the server's own player at once).
                    slot.stay = Play == null || !Play.Over || seated.LoginId == Friends.BuiltInLoginId || Play.Of(seated)?.Stayed == true;
                    slot.character_id = seated.Current != null ? (uint)seated.Current.Id : 0;
                    Match.Dress(slot, seated, index, Type);
                }
                Describe(index, slot);
                update.slots.Add(slot);
            }
            return update;
        }
    }

    static class Ladder
    {
        public const int EC_GAME_MATCH_ALREADY_MATCHED = -5023;
        public const int EC_GAME_MATCH_CANCELLED = -5026;
        public const int EC_GAME_MATCH_NOT_REQUESTED = -5027;

        /// <summary>The stage that a match is played on when the client names none.</summary>
        const uint DefaultStage = 5000010;
        /// <summary>How long a match lasts, in milliseconds as the client takes it.</summary>
        const uint MatchMilliseconds = 180000;
        /// <summary>How long matching takes, and the room's countdown: in full, and once every seat is ready.</summary>
        const int MatchingSeconds = 3;
        const int RoomSeconds = 30;
        const int ReadySeconds = 3;

        /// <summary>The rooms that match or count down, ticked each second.</summary>
        static readonly List<LadderRoom> waiting = new List<LadderRoom>();
        static Timer ticker;

        public static void Register()
        {
            Program.On<CSMatchAvailableModes>(MessageType.cs_match_available_modes, OnAvailableModes);
            Program.On<CSJoinMatch>(MessageType.cs_join_match, OnJoin);
            Program.On<CSCancelJoinMatch>(MessageType.cs_cancel_join_match, OnCancelJoin);
            Program.On<CSQuitMatch>(MessageType.cs_quit_match, OnQuit);
            Program.On<CSToggleMatchReady>(MessageType.cs_toggle_match_ready, OnToggleReady);
            Program.On<CSMatchStart>(MessageType.cs_match_start, (request, message) => {
                if (request.Session.User.Room != null && request.Session.User.Room.Seated) Start(request.Session.User.Room);
            });
            ticker = new Timer(state => Program.Run(Tick), null, 1000, 1000);
        }

        public static int Seats(MatchType type)
        {
            switch (type)
            {
                case MatchType.MT_INDIVIDUAL_3: return 3;
                case MatchType.MT_INDIVIDUAL_4:
                case MatchType.MT_TEAM_PAIR: return 4;
                default: return 2;
            }
        }

        static void OnAvailableModes(Request request, CSMatchAvailableModes message)
        {
            var reply = new SCMatchAvailableModes();
            reply.match_modes.Add(new SCMatchAvailableModes.AvailableMode { level = 1, mode = MatchMode.MM_LADDER, count = 2, is_ffa = true, locked = false });
            reply.match_modes.Add(new SCMatchAvailableModes.AvailableMode { level = 1, mode = MatchMode.MM_CLOVER, count = 2, is_ffa = true, locked = false });
            request.Reply(MessageType.sc_match_available_modes, reply);
        }

        static void OnJoin(Request request, CSJoinMatch message)
        {
            User user = request.Session.User;
            uint stage = message.stage_id != 0 ? message.stage_id : DefaultStage;
            JsonObject row = Masters.Row("ca_pvp_stage", "id", (int)stage);
            int clover = row != null ? (int)row["needclover"] : 0;
            Leave(user);
            var room = new LadderRoom { Type = message.type, StageId = stage, Clover = clover, Owner = request, MatchingLeft = MatchingSeconds };
            room.Seats = new User[Seats(message.type)];
            user.Room = room;
            waiting.Add(room);
            request.Reply(MessageType.sc_join_match, new SCJoinMatch { estimated = MatchingSeconds });
        }

        static void OnCancelJoin(Request request, CSCancelJoinMatch message)
        {
            User user = request.Session.User;
            int code = user.Room == null ? EC_GAME_MATCH_NOT_REQUESTED : user.Room.Seated ? EC_GAME_MATCH_ALREADY_MATCHED : EC_GAME_MATCH_CANCELLED;
            if (code == EC_GAME_MATCH_CANCELLED)
                Leave(user);
            request.Reply(MessageType.sc_match_join_failure, new SCMatchJoinFailure { error_code = code });
        }

        /// <summary>Each second: a room still matching is seated once its time is up; a seated one counts down and starts at 0.</summary>
        static void Tick()
        {
            foreach (LadderRoom room in waiting.ToList())
            {
                if (!room.Seated)
                {
                    if (--room.MatchingLeft > 0) continue;
                    User user = room.Owner.Session.User;
                    if (user.Clover < room.Clover)
                    {
                        // Short of the match's clovers: the user is told so, and its matching is cancelled.
                        Leave(user);
                        Send(room, MessageType.sc_match_join_failure, new SCMatchJoinFailure { error_code = Story.GAME_START_FAIL_NEEDCLOVER });
                        Send(room, MessageType.sc_match_join_failure, new SCMatchJoinFailure { error_code = EC_GAME_MATCH_CANCELLED });
                        continue;
                    }
                    // The next seat goes to the server's own player, ready at once.
                    room.Seats[0] = user;
                    room.Seats[1] = State.Users[Friends.BuiltInLoginId];
                    room.Ready.Add(room.Seats[1]);
                    room.Countdown = RoomSeconds;
                    Send(room, MessageType.sc_match_update, room.ToUpdate(user));
                }
                else if (--room.Countdown <= 0)
                {
                    Start(room);
                    continue;
                }
                Send(room, MessageType.sc_chat_message, new SCChatMessage { chat_type = ChatType.CT_COUNTDOWN, from = "", msg = room.Countdown.ToString() });
            }
        }

        /// <summary>A message of the room to its user, on the link that the user joined on.</summary>
        static void Send(LadderRoom room, MessageType kind, object message)
        {
            try
            {
                room.Owner.Reply(kind, message);
            }
            catch (System.Exception e) when (e is System.IO.IOException || e is System.ObjectDisposedException)
            {
                Program.Log("{0}: the room's message not delivered: {1}", room.Owner.Session.Id, e.Message);
                waiting.Remove(room);
            }
        }

        /// <summary>The user's ready flips; once every seat is taken and ready, the countdown goes to its last seconds.</summary>
        static void OnToggleReady(Request request, CSToggleMatchReady message)
        {
            User user = request.Session.User;
            LadderRoom room = user.Room;
            if (room == null || !room.Seated) return;
            if (!room.Ready.Remove(user)) room.Ready.Add(user);
            Matches.Update(room);
            if (room.Seats.All(seated => seated != null && room.Ready.Contains(seated)))
                room.Countdown = System.Math.Min(room.Countdown, ReadySeconds);
        }

        /// <summary>The match starts (Match.cs): the stage's clovers are taken from each seated user, who is told where each player starts.</summary>
        static void Start(LadderRoom room)
        {
            waiting.Remove(room);
            if (room.Started) return;
            room.Started = true;
            List<MapObjectInfo> objects = Match.Begin(room, MatchMilliseconds);
            foreach (User user in room.Seats.Where(seated => seated != null && seated.LoginId != Friends.BuiltInLoginId))
            {
                user.Clover -= room.Clover;
                Program.Log("{0}: {1} starts a match on stage {2}, {3} clovers taken", room.Id, user.LoginId, room.StageId, room.Clover);
                var reply = new SCMatchStart { duration = MatchMilliseconds, exp = new SCMatchStart.ExpInfo { exp = user.Exp, clover_amount = (uint)user.Clover } };
                reply.objects.AddRange(objects);
                Send(user, MessageType.sc_match_start, reply);
            }
        }

        /// <summary>A message to the user where it is logged in (a room's, an invitation, a mail count); none to the server's own player.</summary>
        public static void Send(User user, MessageType kind, object message)
        {
            if (user.Online == null || user.LoginId == Friends.BuiltInLoginId)
                return;
            try
            {
                user.Online.Reply(kind, message);
            }
            catch (System.Exception e) when (e is System.IO.IOException || e is System.ObjectDisposedException)
            {
                Program.Log("{0}: {1} not delivered: {2}", user.Online.Session.Id, kind, e.Message);
            }
        }

        /// <summary>After a match, the room waits for the next: its players not ready but the server's own, counting down afresh.</summary>
        public static void Reopen(LadderRoom room)
        {
            room.Play = null;
            room.Started = false;
            room.Ready.RemoveWhere(seated => seated.LoginId != Friends.BuiltInLoginId);
            room.Countdown = RoomSeconds;
            waiting.Add(room);
        }

        /// <summary>The room is over: everyone seated leaves it.</summary>
        public static void Release(LadderRoom room)
        {
            waiting.Remove(room);
            room.Play = null;
            foreach (User seated in room.Seats.Where(seated => seated != null && seated.Room == room))
                seated.Room = null;
        }

        /// <summary>The user leaves the room that it sits or waits in (the match that it plays, if any).</summary>
        static void Leave(User user)
        {
            Match.Leave(user);
            if (user.Room != null)
                waiting.Remove(user.Room);
            user.Room = null;
        }

        static void OnQuit(Request request, CSQuitMatch message)
        {
            LadderRoom room = request.Session.User.Room;
            Leave(request.Session.User);
            // The room as it stands without the user, which the client waits for with the reply.
            if (room != null && room.Seated)
            {
                for (int seat = 0; seat < room.Seats.Length; seat++)
                    if (room.Seats[seat] == request.Session.User)
                        room.Seats[seat] = null;
                request.Reply(MessageType.sc_match_update, room.ToUpdate(request.Session.User));
            }
            request.Session.User.Drawn.Remove(Gacha.Key("ladder", true));
            request.Session.User.Drawn.Remove(Gacha.Key("ladder", false));
            request.Reply(MessageType.sc_quit_match, new SCQuitMatch());
        }
    }
}
