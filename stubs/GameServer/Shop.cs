// Stand-in for the game's server: the shops. Answers a purchase (cs_shop_buy: sc_shop_buy) by the
// row of the shop table that it names: the price is taken in the row's currency (cash, lucci,
// friendship coins, ladder coins) and the row's reward is given, or a treasure box's items.
// Prices in real money ("krw") go through billing, which this stand-in does not have: they answer
// unpaid (NOT_ENOUGH_KRW). The shop, item and character tables are the client's own master tables
// (Masters, below), read as the server's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using Fun;
using ixtaro;

namespace GameServer
{
    /// <summary>
    /// The master tables that the client ships (002_Galnetix/Resources/data/table, or the
    /// "data/table" folder of GALNETIX_RESOURCES), read once each: a table's rows by name.
    /// </summary>
    static class Masters
    {
        static readonly Dictionary<string, List<JsonObject>> tables = new Dictionary<string, List<JsonObject>>();

        public static string Folder()
        {
            string resources = Environment.GetEnvironmentVariable("GALNETIX_RESOURCES");
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); string.IsNullOrEmpty(resources) && dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "002_Galnetix", "Resources")))
                    resources = Path.Combine(dir.FullName, "002_Galnetix", "Resources");
            return Path.Combine(resources ?? "", "data", "table");
        }

        /// <summary>The rows of the table: the file is a list of rows, or an object that holds one.</summary>
        public static List<JsonObject> Rows(string table)
        {
            List<JsonObject> rows;
            if (tables.TryGetValue(table, out rows))
                return rows;
            JsonNode root = JsonNode.Parse(File.ReadAllText(Path.Combine(Folder(), table + ".json")));
            JsonArray list = root as JsonArray;
            if (list == null)
                foreach (var member in root.AsObject())
                    list = member.Value as JsonArray ?? list;
            rows = new List<JsonObject>();
            foreach (JsonNode row in list)
                rows.Add(row.AsObject());
            return tables[table] = rows;
        }

        /// <summary>The first row whose column holds the value, or null.</summary>
        public static JsonObject Row(string table, string column, int value)
        {
            return Rows(table).Find(row => (int)row[column] == value);
        }

        /// <summary>An item's class, from the item table (0 when the item is not there).</summary>
        public static int ClassOf(int itemId)
        {
            JsonObject item = Row("ca_item", "id", itemId);
            return item != null ? (int)item["class_id"] : 0;
        }
    }

    static class Shop
    {
        public const int SHOP_INVALID_VALUE = -4000;
        public const int SHOP_FAIL = -4001;
        public const int NOT_ENOUGH_LUCCI = -4002;
        public const int NOT_ENOUGH_CASH = -4003;
        public const int NOT_ENOUGH_FRIENDCOIN = -4004;
        public const int NOT_ENOUGH_LADDERCOIN = -4005;
        public const int NOT_ENOUGH_KRW = -4006;

        static readonly Random random = new Random();

        public static void Register()
        {
            Program.On<CSShopBuy>(MessageType.cs_shop_buy, OnShopBuy);
        }

        /// <summary>Takes the price from the user; the result code of the purchase.</summary>
        public static int Pay(User user, string priceType, int price)
        {
            switch (priceType)
            {
                case "cash":
                    if (user.Cash < price) return NOT_ENOUGH_CASH;
                    user.Cash -= price;
                    return Result.OK;
                case "lucci":
                    if (user.Lucci < price) return NOT_ENOUGH_LUCCI;
                    user.Lucci -= price;
                    return Result.OK;
                case "friend_coin":
                    if (user.FriendCoin < price) return NOT_ENOUGH_FRIENDCOIN;
                    user.FriendCoin -= price;
                    return Result.OK;
                case "ladder_coin":
                    if (user.LadderCoin < price) return NOT_ENOUGH_LADDERCOIN;
                    user.LadderCoin -= price;
                    return Result.OK;
                case "krw":
                    return NOT_ENOUGH_KRW;
                default:
                    return SHOP_FAIL;
            }
        }

        /// <summary>
        /// Buys the shop row with the id asked for. A row with a reward gives reward_count of it
        /// (a currency to the user's count, an item to the inventory); a treasure box (no reward)
        /// gives reward_count equipment items drawn from the item table. The reply carries the
        /// currencies as they are now and what was given.
        /// </summary>
        static void OnShopBuy(Request request, CSShopBuy message)
        {
            User user = request.Session.User;
            var reply = new SCShopBuy();
            JsonObject row = Masters.Row("ca_shop", "id", message.id);
            if (row == null)
            {
                reply.result = SHOP_INVALID_VALUE;
                request.Reply(MessageType.sc_shop_buy, reply);
                return;
            }

            long lucci = user.Lucci, cash = user.Cash, friendCoin = user.FriendCoin;
            reply.result = Pay(user, (string)row["price_type"], (int)row["price"]);
            if (reply.result == Result.OK)
            {
                int rewardId = (int)row["reward_id"], count = (int)row["reward_count"];
                if (rewardId != 0)
                {
                    PbItem given = user.GrantItem(rewardId, count, Masters.ClassOf(rewardId));
                    reply.reward_items.Add(new PbItemIdCountPair { item_id = rewardId, item_count = count });
                    if (given.item_idx > 0)
                        reply.get_items.Add(given);
                }
                else
                {
                    // The default bubble (class 0), worn where no bubble is, is no treasure.
                    List<JsonObject> equipment = Masters.Rows("ca_item").FindAll(item => (string)item["type"] != "material" && (int)item["class_id"] != 0);
                    for (int i = 0; i < count; i++)
                    {
                        JsonObject drawn = equipment[random.Next(equipment.Count)];
                        var item = new Item { Id = (int)drawn["id"], Idx = user.NextItemIdx++, Count = 1, ClassId = (int)drawn["class_id"] };
                        user.Items.Add(item);
                        reply.treasures.Add(new PbTreasure { item = item.ToPb() });
                    }
                }
                Program.Log("{0}: {1} bought shop item {2}", request.Session.Id, user.LoginId, message.id);
            }
            reply.lucci = user.Lucci;
            reply.cash = user.Cash;
            reply.friend_coin = (int)user.FriendCoin;
            reply.lucci_delta = (int)(user.Lucci - lucci);
            reply.cash_delta = (int)(user.Cash - cash);
            reply.friend_coin_delta = (int)(user.FriendCoin - friendCoin);
            request.Reply(MessageType.sc_shop_buy, reply);
        }
    }
}
