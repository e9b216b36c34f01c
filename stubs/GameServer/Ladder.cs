// Stand-in for the game's server: the PVP ladder match rooms. Answers cs_match_available_modes
// (sc_match_available_modes: the modes a user may pick), cs_join_match (sc_join_match, then the room
// at once in sc_match_update: the matcher seats the user beside the server's own player, so that a
// match can start with one client), cs_toggle_match_ready (the room again; once every seat is ready
// the match starts: sc_match_start), cs_match_start (the leader starts it at once) and cs_quit_match
// (sc_quit_match: the user leaves the room).
using System.Collections.Generic;
using System.Linq;
using Fun;
using ixtaro;

namespace GameServer
{
    partial class User
    {
        /// <summary>The room that the user sits in, or null.</summary>
        public LadderRoom Room;
    }

    partial class LadderRoom
    {
        public MatchType Type;
        public uint StageId;
        /// <summary>The users seated, one a slot; null where a slot is free.</summary>
        public User[] Seats;
        public readonly HashSet<User> Ready = new HashSet<User>();
        public bool Started;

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
                    slot.character_id = seated.Current != null ? (uint)seated.Current.Id : 0;
                }
                Describe(index, slot);
                update.slots.Add(slot);
            }
            return update;
        }
    }

    static class Ladder
    {
        /// <summary>The stage that a match is played on when the client names none.</summary>
        const uint DefaultStage = 5000010;
        /// <summary>How long a match lasts.</summary>
        const uint MatchSeconds = 180;

        public static void Register()
        {
            Program.On<CSMatchAvailableModes>(MessageType.cs_match_available_modes, OnAvailableModes);
            Program.On<CSJoinMatch>(MessageType.cs_join_match, OnJoin);
            Program.On<CSQuitMatch>(MessageType.cs_quit_match, OnQuit);
            Program.On<CSToggleMatchReady>(MessageType.cs_toggle_match_ready, OnToggleReady);
            Program.On<CSMatchStart>(MessageType.cs_match_start, (request, message) => Start(request));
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
            request.Reply(MessageType.sc_match_available_modes, reply);
        }

        static void OnJoin(Request request, CSJoinMatch message)
        {
            User user = request.Session.User;
            var room = new LadderRoom { Type = message.type, StageId = message.stage_id != 0 ? message.stage_id : DefaultStage };
            room.Seats = new User[Seats(message.type)];
            room.Seats[0] = user;
            // The next seat goes to the server's own player, ready at once.
            room.Seats[1] = State.Users[Friends.BuiltInLoginId];
            room.Ready.Add(room.Seats[1]);
            user.Room = room;
            request.Reply(MessageType.sc_join_match, new SCJoinMatch { estimated = 0 });
            request.Reply(MessageType.sc_match_update, room.ToUpdate(user));
        }

        /// <summary>The user's ready flips; once every seat is taken and ready, the match starts.</summary>
        static void OnToggleReady(Request request, CSToggleMatchReady message)
        {
            User user = request.Session.User;
            LadderRoom room = user.Room;
            if (room == null) return;
            if (!room.Ready.Remove(user)) room.Ready.Add(user);
            request.Reply(MessageType.sc_match_update, room.ToUpdate(user));
            if (room.Seats.All(seated => seated != null && room.Ready.Contains(seated))) Start(request);
        }

        static void Start(Request request)
        {
            User user = request.Session.User;
            if (user.Room == null || user.Room.Started) return;
            user.Room.Started = true;
            var reply = new SCMatchStart { duration = MatchSeconds, exp = new SCMatchStart.ExpInfo { exp = user.Exp, clover_amount = (uint)user.Clover } };
            request.Reply(MessageType.sc_match_start, reply);
        }

        static void OnQuit(Request request, CSQuitMatch message)
        {
            request.Session.User.Room = null;
            request.Reply(MessageType.sc_quit_match, new SCQuitMatch());
        }
    }
}
