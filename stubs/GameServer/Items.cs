// Stand-in for the game's server: the consumables and buffs that a player takes into a stage
// (Needle, Shield, Healing Potion, Scope, Timer, Spring, the bombs; Ginseng, the Revival Ticket,
// the Power Potion and the other buffs: the client's BnbItemType 2101-2107 and 3001-3008). They are
// counts of the user's, not items of the bag: the shops add to them (User.GrantItem) and the user
// record carries them (PbUser.item_needle, ..., ginseng_buff, ...). A story stage's start hands the
// stage what the user holds: the counts of the three slot items, the capsules' draws (used up: they
// go with the stage) and the buffs, a buff used at the start being taken then (the Revival Ticket
// only when it revives, as the client reports it). An item used in the stage (cs_game_item_use:
// sc_game_item_use) is taken from the counts, else from the draws that went with the stage; one the
// user does not hold answers GAME_INVALID_ITEM. A stage failed is revived for cash (cs_game_buy_revive:
// sc_game_buy_revive), at the 10 that the client asks a player to hold for the offer.
using System.Collections.Generic;
using Fun;
using ixtaro;

namespace GameServer
{
    partial class User
    {
        /// <summary>The count of each consumable and buff held, by item id.</summary>
        public readonly Dictionary<int, int> Counters = new Dictionary<int, int>();
        /// <summary>The capsules' draws that went with the stage being played, by item id.</summary>
        public readonly Dictionary<int, int> StageDraws = new Dictionary<int, int>();

        public int CounterOf(int itemId)
        {
            int count;
            return Counters.TryGetValue(itemId, out count) ? count : 0;
        }

        void CountersToPb(PbUser pb)
        {
            pb.ginseng_buff = CounterOf(2101);
            pb.revival_buff = CounterOf(2102);
            pb.powerpotion_buff = CounterOf(2103);
            pb.luccibonus_buff = CounterOf(2104);
            pb.ladderbonus_buff = CounterOf(2105);
            pb.winnersteak_buff = CounterOf(2106);
            pb.supersave_buff = CounterOf(2107);
            pb.item_needle = CounterOf(3001);
            pb.item_shield = CounterOf(3002);
            pb.item_healingpotion = CounterOf(3003);
            pb.item_scope = CounterOf(3004);
            pb.item_timebomb = CounterOf(3005);
            pb.item_spring = CounterOf(3006);
            pb.item_plasmabomb = CounterOf(3007);
            pb.item_bigbomb = CounterOf(3008);
        }
    }

    static class Items
    {
        public const int GAME_INVALID_ITEM = -5004;
        /// <summary>The cash that a revive takes.</summary>
        public const int RevivePrice = 10;

        public static void Register()
        {
            Program.On<CSGameItemUse>(MessageType.cs_game_item_use, OnGameItemUse);
            Program.On<CSGameBuyRevive>(MessageType.cs_game_buy_revive, OnBuyRevive);
        }

        /// <summary>A consumable or a buff: an item that the user holds as a count.</summary>
        public static bool IsCounter(int itemId)
        {
            return (itemId >= 2101 && itemId <= 2107) || (itemId >= 3001 && itemId <= 3008);
        }

        /// <summary>
        /// What a story stage's start hands the stage: the slot items' counts, the adventure capsules' draws (kept for
        /// the stage from now on) and the buffs held, Ginseng, the Power Potion and the Lucci Bonus taken as they work
        /// from the start.
        /// </summary>
        public static void StartStage(User user, SCGameStart reply)
        {
            user.StageDraws.Clear();
            reply.ingame_needle = user.CounterOf(3001);
            reply.ingame_shield = user.CounterOf(3002);
            reply.ingame_potion = user.CounterOf(3003);
            PbItemIdCountPair active = user.DrawnOf("adventure", true), buff = user.DrawnOf("adventure", false);
            if (active.item_id != 0)
            {
                reply.active_gacha_id = active.item_id;
                reply.active_gacha_count = active.item_count;
            }
            foreach (PbItemIdCountPair drawn in new[] { active, buff })
                if (drawn.item_id != 0)
                    user.StageDraws[drawn.item_id] = drawn.item_count;
            user.Drawn.Remove(Gacha.Key("adventure", true));
            user.Drawn.Remove(Gacha.Key("adventure", false));

            reply.is_ginseng_buff = Take(user, 2101) ? 1 : 0;
            reply.is_powerpotion_buff = Take(user, 2103) ? 1 : 0;
            reply.is_luccibonus_buff = Take(user, 2104) ? 1 : 0;
            reply.is_revival_buff = user.CounterOf(2102) > 0 ? 1 : 0;
            reply.ginseng_buff = user.CounterOf(2101);
            reply.revival_buff = user.CounterOf(2102);
            reply.powerpotion_buff = user.CounterOf(2103);
            reply.luccibonus_buff = user.CounterOf(2104);
        }

        /// <summary>Takes one of the user's count of the item; false if it holds none.</summary>
        public static bool Take(User user, int itemId)
        {
            int count = user.CounterOf(itemId);
            if (count <= 0)
                return false;
            user.Counters[itemId] = count - 1;
            return true;
        }

        /// <summary>An item used in the stage: one of the user's count, else of the stage's draws.</summary>
        static void OnGameItemUse(Request request, CSGameItemUse message)
        {
            User user = request.Session.User;
            var reply = new SCGameItemUse { item_id = message.item_id, result = Result.OK };
            int drawn;
            if (!Take(user, message.item_id))
            {
                if (user.StageDraws.TryGetValue(message.item_id, out drawn) && drawn > 0)
                    user.StageDraws[message.item_id] = drawn - 1;
                else
                    reply.result = GAME_INVALID_ITEM;
            }
            Program.Log("{0}: {1} used item {2}: {3}", request.Session.Id, user.LoginId, message.item_id, reply.result);
            request.Reply(MessageType.sc_game_item_use, reply);
        }

        /// <summary>A revive bought for cash, or NOT_ENOUGH_CASH.</summary>
        static void OnBuyRevive(Request request, CSGameBuyRevive message)
        {
            User user = request.Session.User;
            var reply = new SCGameBuyRevive { result = Shop.Pay(user, "cash", RevivePrice) };
            if (reply.result == Result.OK)
                reply.cash_delta = -RevivePrice;
            reply.cash = (int)user.Cash;
            request.Reply(MessageType.sc_game_buy_revive, reply);
        }
    }
}
