// Stand-in for the game's server: the match rooms that a player makes and fills with friends. Answers
// cs_create_match (a room of the type and stage asked for, the user its leader in the first seat:
// sc_match_update; or sc_match_join_failure while the user sits in a room that has not started, or
// holds fewer clovers than the stage takes), cs_toggle_match_shopping (the user's shopping flag flips),
// cs_toggle_match_slot (the leader locks or unlocks an empty seat), and the HTTP JSON packets MATCH_INVITATION_REQUEST (the leader invites a friend
// to an empty seat for 30 seconds: the friend, when online, is told by sc_match_invitation; the server's
// own player takes the seat at once) and MATCH_INVITATION_ACCEPT (the invited user takes the seat; each
// answered by its result), and cs_match_invitation_cancel (by the match's id, the invited user denies; by
// the seat, the leader takes the invitation back and the friend is told by sc_match_invitation_cancel).
// Everyone seated hears each change in sc_match_update. The leader starts the match with cs_match_start
// (Ladder.cs), for the stage's clovers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Fun;
using ixtaro;

namespace GameServer
{
    partial class LadderRoom
    {
        /// <summary>The match's id, by which an invitation names it.</summary>
        public readonly string Id = Guid.NewGuid().ToString("N");
        /// <summary>The empty seats that the leader locked.</summary>
        public readonly HashSet<int> Locked = new HashSet<int>();
        public readonly HashSet<User> Shopping = new HashSet<User>();
        /// <summary>The users invited, by the seat they are asked to, with the time (Unix seconds) the invitation lapses.</summary>
        public readonly Dictionary<int, (User user, long deadline)> Invited = new Dictionary<int, (User, long)>();

        /// <summary>The seat's lock, shopping and invitation (with the seconds it has left) in the update.</summary>
        void Describe(int index, MatchSlotInfo slot)
        {
            slot.locked = Locked.Contains(index);
            if (Seats[index] != null)
                slot.shopping = Shopping.Contains(Seats[index]);
            else
            {
                // Sent for each empty seat, 0 with no invitation standing, so that a taken-back or denied one is over.
                bool inviting = Invited.TryGetValue(index, out var invitation) && invitation.deadline > Login.Now;
                slot.inviting = inviting;
                slot.ready_deadline = inviting ? (int)(invitation.deadline - Login.Now) : 0;
            }
        }
    }

    static class Matches
    {
        const int EC_GAME_MATCH_NOT_LEADER = -5019;
        const int ECMATCHINVITATIONNOTFRIEND = -10000;
        const int ECMATCHINVITATIONNOTOINLINE = -10001;
        const int ECMATCHINVITATIONUNAVAILABLESLOT = -10002;
        const int ECMATCHINVITATIONNOMATCH = -10003;
        const int ECMATCHINVITATIONNOINVITATION = -10004;
        /// <summary>How long an invitation stands, as the client keeps it.</summary>
        const int InvitationSeconds = 30;

        public static void Register()
        {
            Program.On<CSCreateMatch>(MessageType.cs_create_match, OnCreate);
            Program.On<CSToggleMatchShopping>(MessageType.cs_toggle_match_shopping, OnToggleShopping);
            Program.On<CSToggleMatchSlot>(MessageType.cs_toggle_match_slot, OnToggleSlot);
            Program.On<CSMatchInvitationCancel>(MessageType.cs_match_invitation_cancel, OnInvitationCancel);
            Program.OnJson("MATCH_INVITATION_REQUEST", OnInvitationRequest);
            Program.OnJson("MATCH_INVITATION_ACCEPT", OnInvitationAccept);
        }

        /// <summary>Tells everyone seated how the room is now, each as it sees it.</summary>
        public static void Update(LadderRoom room)
        {
            foreach (User seated in room.Seats)
                if (seated != null)
                    Ladder.Send(seated, MessageType.sc_match_update, room.ToUpdate(seated));
        }

        /// <summary>The room that the user leads and may still change, or null.</summary>
        static LadderRoom Led(User user)
        {
            LadderRoom room = user.Room;
            return room != null && !room.Started && room.Seats[0] == user ? room : null;
        }

        static void OnCreate(Request request, CSCreateMatch message)
        {
            User user = request.Session.User;
            JsonObject row = Masters.Row("ca_pvp_stage", "id", (int)message.stage_id);
            int clover = row != null ? (int)row["needclover"] : 0;
            int refused = user.Room != null && !user.Room.Started ? Ladder.EC_GAME_MATCH_ALREADY_MATCHED
                : user.Clover < clover ? Story.GAME_START_FAIL_NEEDCLOVER : Result.OK;
            if (refused != Result.OK)
            {
                request.Reply(MessageType.sc_match_join_failure, new SCMatchJoinFailure { error_code = refused });
                return;
            }
            var room = new LadderRoom { Type = message.type, StageId = message.stage_id, Clover = clover, Owner = request };
            room.Seats = new User[Ladder.Seats(message.type)];
            room.Seats[0] = user;
            user.Room = room;
            Program.Log("{0}: {1} made match {2}", request.Session.Id, user.LoginId, room.Id);
            request.Reply(MessageType.sc_match_update, room.ToUpdate(user));
        }

        static void OnToggleShopping(Request request, CSToggleMatchShopping message)
        {
            User user = request.Session.User;
            LadderRoom room = user.Room;
            if (room == null || room.Started)
                return;
            if (!room.Shopping.Remove(user))
                room.Shopping.Add(user);
            Update(room);
        }

        /// <summary>The leader locks an empty seat, or unlocks it and takes back an invitation to it.</summary>
        static void OnToggleSlot(Request request, CSToggleMatchSlot message)
        {
            LadderRoom room = Led(request.Session.User);
            int seat = (int)message.slot;
            if (room == null || seat >= room.Seats.Length || room.Seats[seat] != null)
                return;
            if (room.Locked.Remove(seat))
                TakeBack(room, seat);
            else
                room.Locked.Add(seat);
            Update(room);
        }

        /// <summary>Drops the invitation to the seat, telling the invited user.</summary>
        static void TakeBack(LadderRoom room, int seat)
        {
            if (room.Invited.TryGetValue(seat, out var invitation))
            {
                room.Invited.Remove(seat);
                Ladder.Send(invitation.user, MessageType.sc_match_invitation_cancel, new SCMatchInvitationCancel { match_id = room.Id });
            }
        }

        static void OnInvitationRequest(Request request, JsonObject message)
        {
            User user = request.Session.User;
            LadderRoom room = user.Room;
            User friend;
            State.Users.TryGetValue((string)message["friend_login_id"] ?? "", out friend);
            int seat = (int?)message["slot_index"] ?? -1;
            int result = Result.OK;
            if (room == null || room.Started)
                result = ECMATCHINVITATIONNOMATCH;
            else if (room.Seats[0] != user)
                result = EC_GAME_MATCH_NOT_LEADER;
            else if (friend == null || !user.Friends.Contains(friend))
                result = ECMATCHINVITATIONNOTFRIEND;
            else if (seat < 0 || seat >= room.Seats.Length || room.Seats[seat] != null || room.Seats.Contains(friend))
                result = ECMATCHINVITATIONUNAVAILABLESLOT;
            else if (friend.LoginId != Friends.BuiltInLoginId && friend.Online == null)
                result = ECMATCHINVITATIONNOTOINLINE;
            request.Reply(request.MsgType, new JsonObject { ["result"] = result });
            if (result != Result.OK)
                return;

            TakeBack(room, seat);
            if (friend.LoginId == Friends.BuiltInLoginId)
            {
                // The server's own player says yes at once.
                room.Locked.Remove(seat);
                room.Seats[seat] = friend;
            }
            else
            {
                room.Invited[seat] = (friend, Login.Now + InvitationSeconds);
                Ladder.Send(friend, MessageType.sc_match_invitation, new SCMatchInvitation { match_id = room.Id, from = user.Nickname });
            }
            Update(room);
        }

        /// <summary>The room that invites the user to a seat, and that seat; null when there is none.</summary>
        static LadderRoom InvitingRoom(User user, string matchId, out int seat)
        {
            foreach (User other in State.Users.Values)
            {
                LadderRoom room = other.Room;
                if (room == null || room.Started || (matchId != null && room.Id != matchId))
                    continue;
                foreach (var invitation in room.Invited)
                    if (invitation.Value.user == user && invitation.Value.deadline > Login.Now)
                    {
                        seat = invitation.Key;
                        return room;
                    }
            }
            seat = -1;
            return null;
        }

        static void OnInvitationAccept(Request request, JsonObject message)
        {
            User user = request.Session.User;
            string matchId = (string)message["match_id"] ?? "";
            int seat;
            LadderRoom room = InvitingRoom(user, matchId, out seat);
            int result = room != null ? Result.OK
                : State.Users.Values.Any(other => other.Room != null && other.Room.Id == matchId && !other.Room.Started) ? ECMATCHINVITATIONNOINVITATION
                : ECMATCHINVITATIONNOMATCH;
            request.Reply(request.MsgType, new JsonObject { ["result"] = result });
            if (room == null)
                return;
            room.Invited.Remove(seat);
            room.Locked.Remove(seat);
            room.Seats[seat] = user;
            user.Room = room;
            Program.Log("{0}: {1} joined match {2}", request.Session.Id, user.LoginId, room.Id);
            Update(room);
        }

        /// <summary>The invited user denies (by the match's id), or the leader takes the invitation back (by the seat).</summary>
        static void OnInvitationCancel(Request request, CSMatchInvitationCancel message)
        {
            User user = request.Session.User;
            LadderRoom room;
            if (message.match_idSpecified)
            {
                int seat;
                room = InvitingRoom(user, message.match_id, out seat);
                if (room == null)
                    return;
                room.Invited.Remove(seat);
            }
            else
            {
                room = Led(user);
                if (room == null || !message.slot_indexSpecified)
                    return;
                TakeBack(room, (int)message.slot_index);
            }
            Update(room);
        }
    }
}
