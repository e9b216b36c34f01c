/*
 * Reactive copy of an InventoryRecord, used as an equipment entry by
 * ReactiveCharacterStatusRecord. Level, count, slot and skills are observable, while index, id,
 * class, bonuses and ItemEquipSlot are plain fields that change silently on Map.
 */
using UniRx;

using GalvaTor;

namespace protocolib {
    public class ReactiveInventoryRecord : MVP.Model, IReactiveMapper, IReactiveMapper<InventoryRecord> {
        [Exportable("item_idx")]
        public int item_idx;
        
        [Exportable("item_id")]
        public int item_id;
        
        [Exportable("item_level")]
        public ReactiveProperty<short> item_level = new ReactiveProperty<short>();

        [Exportable("item_count")]
        public ReactiveProperty<int> item_count = new ReactiveProperty<int>();
        
        /// <summary>
        /// item_slot and ItemEquipSlot are filled from two separate source fields and are not kept
        /// in step by this class.
        /// </summary>
        [Exportable("item_slot")]
        public ReactiveProperty<ixtaro.SlotType> item_slot = new ReactiveProperty<ixtaro.SlotType>();

        [Exportable("class_id")]
        public int class_id;

        [Exportable("atk_bonus")]
        public int atk_bonus;

        [Exportable("hp_bonus")]
        public int hp_bonus;

        [Exportable("skills")]
        public ReactiveCollection<int> skills = new ReactiveCollection<int>();

        [Exportable("ItemEquipSlot")]
        public ixtaro.SlotType ItemEquipSlot;

        public ReactiveInventoryRecord() {
        }

        public ReactiveInventoryRecord(InventoryRecord mappable) {
            Map(mappable);
        }

        public void Map(InventoryRecord src) {
            item_idx = src.item_idx;
            item_id = src.item_id;
            item_level.Value = src.item_level;
            item_count.Value = src.item_count;
            item_slot.Value = src.item_slot;
            class_id = src.class_id;
            atk_bonus = src.atk_bonus;
            hp_bonus = src.hp_bonus;
            // A null skills list clears the collection; otherwise MapList updates the same
            // ReactiveCollection, so skill subscribers stay attached.
            if (src.skills != null) {
                ReactiveMapperTools.MapList(src.skills, skills);
            } else {
                skills.Clear();
            }
            ItemEquipSlot = src.ItemEquipSlot;
        }
    }
}
