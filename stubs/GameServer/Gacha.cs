// Stand-in for the game's server: the capsules of the item shops in the ladder room and before a
// story stage. A purchase (cs_gachashop_buy: sc_gachashop_buy) names the shop type ("ladder",
// "adventure") and the capsule (the active one, else the buff one); the rows of the client's
// in-game gacha table (ingamegacha) for them name the shop row whose price is taken (Shop.Pay)
// and the items that may be drawn, each by its probability. The item drawn is kept for the user
// until it is used, and login carries it (PbUser); a capsule bought again draws afresh.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Fun;
using ixtaro;

namespace GameServer
{
    partial class User
    {
        /// <summary>The item drawn from each capsule and not yet used, by shop type and capsule ("ladder active").</summary>
        public readonly Dictionary<string, PbItemIdCountPair> Drawn = new Dictionary<string, PbItemIdCountPair>();

        /// <summary>The item drawn from the capsule, or none (0).</summary>
        public PbItemIdCountPair DrawnOf(string shopType, bool active)
        {
            PbItemIdCountPair drawn;
            return Drawn.TryGetValue(Gacha.Key(shopType, active), out drawn) ? drawn : new PbItemIdCountPair();
        }

        void DrawnToPb(PbUser pb)
        {
            pb.active_gacha_id = DrawnOf("adventure", true).item_id;
            pb.active_gacha_count = DrawnOf("adventure", true).item_count;
            pb.buff_gacha_id = DrawnOf("adventure", false).item_id;
            pb.buff_gacha_count = DrawnOf("adventure", false).item_count;
            pb.ladder_active_gacha_id = DrawnOf("ladder", true).item_id;
            pb.ladder_active_gacha_count = DrawnOf("ladder", true).item_count;
            pb.ladder_buff_gacha_id = DrawnOf("ladder", false).item_id;
            pb.ladder_buff_gacha_count = DrawnOf("ladder", false).item_count;
        }
    }

    static class Gacha
    {
        static readonly Random random = new Random();

        public static void Register()
        {
            Program.On<CSGachaShopBuy>(MessageType.cs_gachashop_buy, OnBuy);
        }

        public static string Key(string shopType, bool active)
        {
            return shopType + (active ? " active" : " buff");
        }

        static void OnBuy(Request request, CSGachaShopBuy message)
        {
            User user = request.Session.User;
            string kind = message.active ? "active" : "buff";
            List<JsonObject> rows = Masters.Rows("ingamegacha").FindAll(row => (string)row["shop_type"] == message.mode && (string)row["ingamegacha_type"] == kind);
            JsonObject shop = rows.Count > 0 ? Masters.Row("ca_shop", "id", (int)rows[0]["shop_id"]) : null;
            var reply = new SCGachaShopBuy { isactivegacha = message.active ? 1 : 0, gacha_active = message.active };
            long lucci = user.Lucci;
            reply.result = shop == null ? Shop.SHOP_INVALID_VALUE : Shop.Pay(user, (string)shop["price_type"], (int)shop["price"]);
            if (reply.result == Result.OK)
            {
                JsonObject drawn = Draw(rows);
                var item = new PbItemIdCountPair { item_id = (int)drawn["reward_id"], item_count = (int)drawn["reward_count"] };
                user.Drawn[Key(message.mode, message.active)] = item;
                reply.gacha_itemid = item.item_id;
                reply.gacha_itemcount = item.item_count;
                Program.Log("{0}: {1} drew {2} from the {3} capsule", request.Session.Id, user.LoginId, item.item_id, Key(message.mode, message.active));
            }
            reply.lucci = user.Lucci;
            reply.lucci_delta = (int)(user.Lucci - lucci);
            request.Reply(MessageType.sc_gachashop_buy, reply);
        }

        /// <summary>One of the rows, each as likely as its probability.</summary>
        static JsonObject Draw(List<JsonObject> rows)
        {
            int total = 0;
            foreach (JsonObject row in rows)
                total += (int)row["probability"];
            int roll = random.Next(total);
            foreach (JsonObject row in rows)
            {
                roll -= (int)row["probability"];
                if (roll < 0)
                    return row;
            }
            return rows[rows.Count - 1];
        }
    }
}
