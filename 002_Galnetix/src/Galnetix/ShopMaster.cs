/*
 * Shop entry row with reward, price, sort order and a ShopType enum value.
 */
using MVP;
using UnityEngine;
using UniRx;

namespace Galnetix
{
    public class ShopMaster : Model
    {
        public int id;
        public int shop_id;
        public string shop_name;
        public string shop_type;
        public int set_type;

        public ShopType shop_type_enum;

        public int reward_id;
        public int reward_count;
        public string price_type;
        public int price;
        public int order;

        /// <summary>
        /// Members take implicit values 0 to 9 in declaration order (lucci = 0, vip = 9), so
        /// inserting or reordering members shifts the numbers of every member after it.
        /// </summary>
        public enum ShopType
        {
            lucci,
            cash,
            clover,
            treasure_gacha,
            chance,
            egg,
            adventure,
            ladder,
            dungeon,
            vip
        }
    }
}
