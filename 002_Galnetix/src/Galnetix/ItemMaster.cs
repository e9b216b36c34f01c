/*
 * Item master row holding the type both as a string and as an ItemType enum, along with stats,
 * selling price, a maximum, a prefab id and one skill id with its value.
 */
using System;

namespace Galnetix {
    public class ItemMaster : MVP.Model {
        public int id;
        public string name;
        public int class_id;
        public string type;
        public ItemType type_enum;
        public int bubble;
        public int water;
        public int speed;
        public int hp;
        public int atk;
        public int status;
        public int selling_price;
        public int maximum;
        public int prefab_id;
        public int skillID;
        public float skillValue;
        [ObsoleteAttribute("remove this if not required!")]
        public int data_index;
    }
}
