/*
 * A flat character record that gives each equipment slot as both an item id and an inventory
 * index. CharacterStatusRecord reads only the index fields and treats 0 as an empty slot.
 */
namespace protocolib {
  public class SimpleCharacterStatusRecord {
      public byte char_slot;
      public int char_id;
      public int char_exp;
      public int char_level;
      public int char_enhanced_level;
      public int background_item_id;
      public int wing_item_id;
      public int hat_item_id;
      public int bubble_item_id;
      public int sha_item_id;
      public int background_item_idx;
      public int wing_item_idx;
      public int hat_item_idx;
      public int bubble_item_idx;
      public int sha_item_idx;
  }
}
