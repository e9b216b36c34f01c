// Stand-in for the game's server: item manufacture. Answers cs_item_manufacture (sc_item_manufacture)
// by the row of the client's recipe table (ca_recipe) that it names: the recipe's materials (up to
// three, each a count of an item id, taken from the user's stacks of it) and its lucci are taken, and
// its item is made. The reply holds the lucci now and every item that changed, a material used up
// with a count of 0.
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Fun;
using ixtaro;

namespace GameServer
{
    static class Manufacture
    {
        public const int ITEM_INVALID_RECIPE = -3003;
        public const int NOT_ENOUGH_RECIPE = -3004;

        public static void Register()
        {
            Program.On<CSItemManufacture>(MessageType.cs_item_manufacture, OnManufacture);
        }

        /// <summary>The count of the item id that the user holds in all its stacks.</summary>
        static int Held(User user, int itemId)
        {
            int count = 0;
            foreach (Item item in user.Items)
                if (item.Id == itemId)
                    count += item.Count;
            return count;
        }

        static void OnManufacture(Request request, CSItemManufacture message)
        {
            User user = request.Session.User;
            var reply = new SCItemManufacture();
            JsonObject recipe = Masters.Row("ca_recipe", "recipe_no", (int)message.recipe_id);
            var materials = new List<(int id, int count)>();
            for (int i = 1; recipe != null && i <= 3; i++)
                if ((int)recipe["material" + i] != 0)
                    materials.Add(((int)recipe["material" + i], (int)recipe["count" + i]));

            if (recipe == null)
                reply.result = ITEM_INVALID_RECIPE;
            else if (materials.Exists(material => Held(user, material.id) < material.count))
                reply.result = NOT_ENOUGH_RECIPE;
            else if (user.Lucci < (int)recipe["need_lucci"])
                reply.result = Shop.NOT_ENOUGH_LUCCI;
            else
            {
                foreach (var (id, count) in materials)
                {
                    int left = count;
                    foreach (Item item in user.Items.FindAll(held => held.Id == id))
                    {
                        int taken = System.Math.Min(left, item.Count);
                        item.Count -= taken;
                        left -= taken;
                        if (item.Count == 0)
                            user.Items.Remove(item);
                        reply.getitems.Add(item.ToPb());
                        if (left == 0)
                            break;
                    }
                }
                int made = (int)recipe["reward_id"];
                var product = new Item { Id = made, Idx = user.NextItemIdx++, Level = 1, Count = 1, ClassId = Masters.ClassOf(made) };
                user.Items.Add(product);
                reply.getitems.Add(product.ToPb());
                user.Lucci -= (int)recipe["need_lucci"];
                reply.result = Result.OK;
                reply.lucci_delta = -(int)recipe["need_lucci"];
                reply.lucci = user.Lucci;
                Program.Log("{0}: {1} made item {2} by recipe {3}", request.Session.Id, user.LoginId, made, message.recipe_id);
            }
            request.Reply(MessageType.sc_item_manufacture, reply);
        }
    }
}
