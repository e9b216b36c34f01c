// Stand-in for the game's server: the inventory. Answers equipping an item on a character, or
// taking it off (cs_item_equip: sc_item_equip), selling an item for its price in lucci from the
// item table (cs_item_sell: sc_item_sell), and buying a row of bag slots for cash
// (cs_shop_buy_inven_size: sc_shop_buy_inven_size), as the client's slot popup offers it: 10 cash
// a row of 5, up to 300 slots.
using System.Text.Json.Nodes;
using Fun;
using ixtaro;

namespace GameServer
{
    static class Inventory
    {
        public const int CHAR_NO_EXIST = -2001;
        public const int ITEM_INVALID = -3001;
        public const int ITEM_INVALID_SLOT = -3002;
        public const int ITEM_EQUIPPED = -3005;
        public const int EC_INVENTORY_NO_MORE_CAPACITY_TO_BUY = -11000;

        /// <summary>A row of bag slots, its price in cash and the most slots that can be bought to.</summary>
        public const int SlotsARow = 5;
        public const int RowPrice = 10;
        public const int MaxCapacity = 300;

        public static void Register()
        {
            Program.On<CSItemEquip>(MessageType.cs_item_equip, OnItemEquip);
            Program.On<CSItemSell>(MessageType.cs_item_sell, OnItemSell);
            Program.On<CSShopBuyInvenSize>(MessageType.cs_shop_buy_inven_size, OnBuyInvenSize);
        }

        /// <summary>The slot that an item of the item table's type goes in (ST_UNEQUIPPED for a material).</summary>
        static SlotType SlotOf(Item item)
        {
            JsonObject master = Masters.Row("ca_item", "id", item.Id);
            switch (master != null ? (string)master["type"] : "")
            {
                case "hat": return SlotType.ST_HAT;
                case "wing": return SlotType.ST_WING;
                case "bubble": return SlotType.ST_BUBBLE;
                case "sha": return SlotType.ST_SHA;
                default: return SlotType.ST_UNEQUIPPED;
            }
        }

        /// <summary>The character and slot that wear the item, or null.</summary>
        static Character WornBy(User user, Item item, out SlotType slot)
        {
            foreach (Character character in user.Characters)
                foreach (var worn in character.Equipped)
                    if (worn.Value == item.Idx)
                    {
                        slot = worn.Key;
                        return character;
                    }
            slot = SlotType.ST_UNEQUIPPED;
            return null;
        }

        /// <summary>
        /// Puts the item on the character in the slot asked for, in place of what was worn there
        /// (and off any other character), or, with ST_UNEQUIPPED, takes it off. The item must be
        /// the user's and of that slot's kind. The reply holds what the character wears now, and
        /// the item.
        /// </summary>
        static void OnItemEquip(Request request, CSItemEquip message)
        {
            User user = request.Session.User;
            var reply = new SCItemEquip();
            Character character = user.Characters.Find(held => held.Slot == message.char_slot);
            Item item = user.FindItem(message.item_idx);
            SlotType worn = SlotType.ST_UNEQUIPPED;
            Character wearer = item != null ? WornBy(user, item, out worn) : null;
            if (character == null)
                reply.result = CHAR_NO_EXIST;
            else if (item == null)
                reply.result = ITEM_INVALID;
            else if (message.equipslot != SlotType.ST_UNEQUIPPED && message.equipslot != SlotOf(item))
                reply.result = ITEM_INVALID_SLOT;
            else
            {
                if (wearer != null)
                    wearer.Equipped.Remove(worn);
                if (message.equipslot != SlotType.ST_UNEQUIPPED)
                    character.Equipped[message.equipslot] = item.Idx;
                PbCharacter wears = character.ToPb(user);
                reply.result = Result.OK;
                reply.character = wears;
                reply.hat = wears.hat;
                reply.wing = wears.wing;
                reply.bubble = wears.bubble;
                reply.background = wears.background;
                reply.sha = wears.sha;
                reply.inven = item.ToPb();
                reply.inven.item_slot = message.equipslot;
            }
            request.Reply(MessageType.sc_item_equip, reply);
        }

        /// <summary>Sells the item, the whole of its count, unless a character wears it.</summary>
        static void OnItemSell(Request request, CSItemSell message)
        {
            User user = request.Session.User;
            var reply = new SCItemSell();
            Item item = user.FindItem(message.item_idx);
            SlotType worn;
            if (item == null)
                reply.result = ITEM_INVALID;
            else if (WornBy(user, item, out worn) != null)
                reply.result = ITEM_EQUIPPED;
            else
            {
                JsonObject master = Masters.Row("ca_item", "id", item.Id);
                int price = (master != null ? (int)master["selling_price"] : 0) * item.Count;
                user.Items.Remove(item);
                user.Lucci += price;
                reply.result = Result.OK;
                reply.sell_item_idx = item.Idx;
                reply.lucci_delta = price;
                reply.lucci = user.Lucci;
            }
            request.Reply(MessageType.sc_item_sell, reply);
        }

        /// <summary>Adds a row of slots to the user's bag for its price; the reply holds the new capacity and the cash paid.</summary>
        static void OnBuyInvenSize(Request request, CSShopBuyInvenSize message)
        {
            User user = request.Session.User;
            var reply = new SCShopBuyInvenSize();
            if (user.InventoryCapacity >= MaxCapacity)
                reply.result = EC_INVENTORY_NO_MORE_CAPACITY_TO_BUY;
            else if (user.Cash < RowPrice)
                reply.result = Shop.NOT_ENOUGH_CASH;
            else
            {
                user.Cash -= RowPrice;
                user.InventoryCapacity += SlotsARow;
                reply.result = Result.OK;
                reply.capacity = user.InventoryCapacity;
                reply.cash_delta = -RowPrice;
                reply.cash = (int)user.Cash;
            }
            request.Reply(MessageType.sc_shop_buy_inven_size, reply);
        }
    }
}
