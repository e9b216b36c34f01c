// Stand-in for the game's server: its state, kept in memory and in the state file (StateFile.cs). The
// users by their login id, each with its characters and items, and the way each goes into the
// protocol's records (PbUser, PbCharacter, PbItem, PbUserProfile).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using ixtaro;

namespace GameServer
{
    class Item
    {
        public int Id;
        /// <summary>The item's own number in its user's inventory.</summary>
        public int Idx;
        public int Level;
        public int Count;
        public int ClassId;

        /// <summary>The item as the protocol holds it, with the skill that the item table gives it (skillID).</summary>
        public PbItem ToPb()
        {
            var pb = new PbItem { item_id = Id, item_idx = Idx, item_level = Level, item_count = Count, class_id = ClassId };
            JsonObject master = Masters.Row("ca_item", "id", Id);
            if (master != null && (int)master["skillID"] != 0)
                pb.skills.Add((int)master["skillID"]);
            return pb;
        }
    }

    partial class Character
    {
        public int Slot;
        /// <summary>The character's kind; the client takes it as its slot plus one.</summary>
        public int Id;
        public int Level = 1;
        public int EnhancedLevel;
        public int Exp;
        /// <summary>The idx of the item worn in each equipment slot.</summary>
        public readonly Dictionary<SlotType, int> Equipped = new Dictionary<SlotType, int>();

        public PbCharacter ToPb(User user)
        {
            return new PbCharacter {
                char_slot = Slot,
                char_id = Id,
                char_level = Level,
                char_enhanced_level = EnhancedLevel,
                char_exp = Exp,
                hat = Worn(user, SlotType.ST_HAT),
                wing = Worn(user, SlotType.ST_WING),
                bubble = Worn(user, SlotType.ST_BUBBLE),
                sha = Worn(user, SlotType.ST_SHA),
                background = Worn(user, SlotType.ST_BACKGROUND),
            };
        }

        PbItem Worn(User user, SlotType slot)
        {
            int idx;
            Item item = Equipped.TryGetValue(slot, out idx) ? user.FindItem(idx) : null;
            return item != null ? item.ToPb() : null;
        }
    }

    partial class User
    {
        public string Uid;
        public string LoginId;
        public string Nickname;
        public int Platform;
        public string DeviceId = "";
        public string DeviceName = "";
        public int Level = 1;
        public long Exp;
        public long Cash = State.StartCash;
        public long Lucci;
        public long FriendCoin;
        public long LadderCoin = State.StartLadderCoin;
        public int Clover = State.MaxClover;
        public int MaxClover = State.MaxClover;
        /// <summary>0 is the client's TUTORIAL_ACCOUNT_CREATED: a new account starts the tutorial.</summary>
        public int TutorialId;
        public int InventoryCapacity = State.InventoryCapacity;
        public int CurrentSlot;
        /// <summary>Puzzle pieces per character kind, 1 to 8 (the client's BnbCharacterType).</summary>
        public readonly int[] Puzzles = new int[8];
        public readonly List<Character> Characters = new List<Character>();
        public readonly List<Item> Items = new List<Item>();
        public int NextItemIdx = 1;
        public int AttendCount;
        public DateTime LastAttendDay;

        public Character Current
        {
            get { return Characters.Find(c => c.Slot == CurrentSlot); }
        }

        public Item FindItem(int idx)
        {
            return Items.Find(item => item.Idx == idx);
        }

        /// <summary>
        /// Counts a day of attendance on the first login of each day (UTC); true when this login
        /// is that one.
        /// </summary>
        public bool Attend()
        {
            DateTime today = DateTime.UtcNow.Date;
            if (LastAttendDay == today)
                return false;
            LastAttendDay = today;
            ++AttendCount;
            return true;
        }

        public PbUser ToPb()
        {
            var pb = new PbUser {
                uid = Uid,
                id = Uid,
                login_id = LoginId,
                nick_name = Nickname,
                level = Level,
                exp = Exp,
                cash = Cash,
                lucci = Lucci,
                friend_coin = FriendCoin,
                ladder_coin = LadderCoin,
                clover = Clover,
                max_clover = MaxClover,
                current_tutorial_id = TutorialId,
                inventory_capacity = InventoryCapacity,
                stages = StagesToPb(),
                hidden_stages = new PbHiddenStage(),
                playtime_reward_id = PlaytimeRewardId,
                playtime_reward_ts_utc = PlaytimeRewardTs,
            };
            DrawnToPb(pb);
            CountersToPb(pb);
            LadderToPb(pb);
            pb.character_puzzle.AddRange(Puzzles);
            foreach (Character character in Characters)
                pb.character.Add(character.ToPb(this));
            Character current = Current;
            if (current != null)
                pb.current_character = current.ToPb(this);
            foreach (Item item in Items)
                pb.inven.Add(item.ToPb());
            return pb;
        }

        public PbUserProfile ToProfile()
        {
            Character current = Current;
            var profile = new PbUserProfile {
                openid = LoginId,
                nickname = Nickname,
                profile_url = "",
                level = Level,
                char_index = current != null ? current.Id : 0,
                char_level = current != null ? current.Level : 0,
                char_enhanced_level = current != null ? current.EnhancedLevel : 0,
            };
            if (current != null)
            {
                PbCharacter worn = current.ToPb(this);
                if (worn.hat != null) profile.hat_id = worn.hat.item_id;
                if (worn.wing != null) profile.wing_id = worn.wing.item_id;
                if (worn.bubble != null) profile.bubble_id = worn.bubble.item_id;
                if (worn.sha != null) profile.sha_id = worn.sha.item_id;
            }
            return profile;
        }
    }

    static class State
    {
        /// <summary>What a new user starts with.</summary>
        public const int MaxClover = 5;
        public const int InventoryCapacity = 50;
        /// <summary>Cash for the first purchases in the shops: the lucci for a set of ten treasure boxes (30,000 for 240) among them.</summary>
        public const long StartCash = 300;
        /// <summary>Ladder coins for the first purchases in the ladder room's item shop.</summary>
        public const long StartLadderCoin = 50;
        /// <summary>Equipment to start with: a Straw Hat and Feather Wings (class 1).</summary>
        static readonly int[] StarterItems = { 20000011, 30000011 };
        /// <summary>Materials to start with: 3 Magic Stones and 2 Iron Ore, what the first recipe of manufacture takes.</summary>
        static readonly (int id, int count)[] StarterMaterials = { (10001, 3), (10002, 2) };
        /// <summary>Bazzy's puzzle pieces to start with: enough for its first enhanced level.</summary>
        public const int StarterPuzzles = 10;

        static int lastUid;

        /// <summary>Takes note of the uids given so far (of the users read from the state file), so that a new user gets a new one.</summary>
        public static void NoteUids()
        {
            foreach (User user in Users.Values)
                lastUid = Math.Max(lastUid, int.TryParse(user.Uid, out int uid) ? uid : 0);
        }

        public static readonly Dictionary<string, User> Users = new Dictionary<string, User>();

        public static User FindByNickname(string nickname)
        {
            foreach (User user in Users.Values)
                if (user.Nickname == nickname)
                    return user;
            return null;
        }

        /// <summary>A new user, with the first two characters (Bazzy in slot 0, the current one, and Dao), Bazzy's
        /// puzzle pieces, the starter items and materials.</summary>
        public static User AddUser(string loginId, string nickname, int platform)
        {
            var user = new User {
                Uid = (++lastUid).ToString(),
                LoginId = loginId,
                Nickname = nickname,
                Platform = platform,
            };
            user.Characters.Add(new Character { Slot = 0, Id = 1 });
            user.Characters.Add(new Character { Slot = 1, Id = 2 });
            user.Puzzles[0] = StarterPuzzles;
            foreach (int starter in StarterItems)
                user.Items.Add(new Item { Id = starter, Idx = user.NextItemIdx++, Count = 1, ClassId = 1 });
            foreach (var (id, count) in StarterMaterials)
                user.Items.Add(new Item { Id = id, Idx = user.NextItemIdx++, Count = count, ClassId = 1 });
            Users[loginId] = user;
            return user;
        }
    }
}
