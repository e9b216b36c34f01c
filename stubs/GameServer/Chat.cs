// Stand-in for the game's server: the lobby chat. One channel: joining it (cs_chat_join) and
// leaving it (cs_chat_leave) expect no reply (the first join after a login has the server's notices,
// Lobby.cs); a line sent into it (cs_chat_message) is pushed as
// sc_chat_message, from the sender's nickname, to every session in the channel, the sender's own
// among them, on the link that each joined on.
using System.Collections.Generic;
using Fun;
using ixtaro;

namespace GameServer
{
    static class Chat
    {
        /// <summary>The sessions in the channel, each with the request that joined it (its link and encoding).</summary>
        static readonly Dictionary<Session, Request> members = new Dictionary<Session, Request>();

        public static void Register()
        {
            Program.On<CSChatJoin>(MessageType.cs_chat_join, (request, message) => {
                members[request.Session] = request;
                Lobby.Joined(request);
            });
            Program.On<CSChatLeave>(MessageType.cs_chat_leave, (request, message) => members.Remove(request.Session));
            Program.On<CSChatMessage>(MessageType.cs_chat_message, OnChatMessage);
        }

        static void OnChatMessage(Request request, CSChatMessage message)
        {
            User user = request.Session.User;
            if (user == null || !members.ContainsKey(request.Session))
                return;
            var line = new SCChatMessage { chat_type = message.chat_type, from = user.Nickname, msg = message.msg ?? "" };
            foreach (Request member in members.Values)
            {
                try
                {
                    member.Reply(MessageType.sc_chat_message, line);
                }
                catch (System.Exception e) when (e is System.IO.IOException || e is System.ObjectDisposedException)
                {
                    Program.Log("{0}: chat line not delivered: {1}", member.Session.Id, e.Message);
                }
            }
        }
    }
}
