// Stand-in for the game's server: the characters. Answers changing the current character
// (cs_char_change: sc_char_change) and levelling a character up with its puzzle pieces
// (cs_char_levelup: sc_char_levelup): the next level of the character table ("ca_character",
// need_puzzle a level) takes that many pieces; for a character that the user does not have yet,
// level 0 is obtaining it, in the slot before its id.
using System.Text.Json.Nodes;
using Fun;
using ixtaro;

namespace GameServer
{
    static class Characters
    {
        public const int INVALD_PACKET = -2;
        public const int CHAR_NO_EXIST = -2001;
        public const int CHAR_NOT_ENOUGH_PUZZLE = -2003;

        public static void Register()
        {
            Program.On<CSCharChange>(MessageType.cs_char_change, OnCharChange);
            Program.On<CSCharLevelup>(MessageType.cs_char_levelup, OnCharLevelup);
        }

        /// <summary>Makes the user's character in the slot asked for the current one.</summary>
        static void OnCharChange(Request request, CSCharChange message)
        {
            User user = request.Session.User;
            var reply = new SCCharChange();
            Character character = user.Characters.Find(held => held.Slot == message.char_slot);
            if (character == null)
            {
                reply.result = CHAR_NO_EXIST;
            }
            else
            {
                user.CurrentSlot = character.Slot;
                reply.result = Result.OK;
                reply.char_id = character.Id;
                reply.char_slot = character.Slot;
            }
            request.Reply(MessageType.sc_char_change, reply);
        }

        /// <summary>
        /// Raises the character's enhanced level by one, or obtains the character, for the puzzle
        /// pieces that the character table asks; the reply holds the character and the pieces
        /// left.
        /// </summary>
        static void OnCharLevelup(Request request, CSCharLevelup message)
        {
            User user = request.Session.User;
            var reply = new SCCharLevelup();
            int id = message.char_id;
            Character character = user.Characters.Find(held => held.Id == id);
            int level = character != null ? character.EnhancedLevel + 1 : 0;
            JsonObject row = Masters.Rows("ca_character").Find(held => (int)held["character_id"] == id && (int)held["level"] == level);
            if (row == null || id < 1 || id > user.Puzzles.Length)
            {
                reply.result = INVALD_PACKET;
            }
            else if (user.Puzzles[id - 1] < (int)row["need_puzzle"])
            {
                reply.result = CHAR_NOT_ENOUGH_PUZZLE;
            }
            else
            {
                user.Puzzles[id - 1] -= (int)row["need_puzzle"];
                if (character == null)
                    user.Characters.Add(character = new Character { Slot = id - 1, Id = id });
                else
                    character.EnhancedLevel = level;
                reply.result = Result.OK;
                reply.character = character.ToPb(user);
                reply.puzzle_count = user.Puzzles[id - 1];
            }
            request.Reply(MessageType.sc_char_levelup, reply);
        }
    }
}
