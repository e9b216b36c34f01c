/*
 * A common item record that can be built from another InventoryRecord, a PbItem message, a
 * ReactivePbItem or a ReactiveInventoryRecord, and turned back into a PbItem. Each constructor
 * copies the same eight scalar fields, reading .Value where the source wraps a field in a reactive
 * property. Skills are copied into a new array only when the source has them. Adding a field means
 * adding it to each of the four copying constructors and to ToPbItem.
 */
using System.Collections.Generic;
using System.Linq;

using Galnetix;
using ixtaro;
namespace protocolib {
  /// <summary>
  /// プレイヤーアイテム共通レコード
  /// 拡張時には必ずナルコピーコンストラクタを正しく拡張する事
  /// </summary>
  public class InventoryRecord {
	/// <summary>
	/// Leaves skills null and every number zero.
	/// </summary>
	public InventoryRecord() {}
    public InventoryRecord (InventoryRecord i_inven) {
      this.item_idx = i_inven.item_idx;
      this.item_id = i_inven.item_id;
      this.item_level = i_inven.item_level;
      this.item_count = i_inven.item_count;
      this.item_slot = i_inven.item_slot;
      this.class_id = i_inven.class_id;
      this.atk_bonus = i_inven.atk_bonus;
      this.hp_bonus = i_inven.hp_bonus;
      if (i_inven.skills != null) {
        // ToArray gives this record its own array, so editing it does not change the source's
        // skills.
        this.skills = i_inven.skills.ToArray ();
      }
    }

    public InventoryRecord (PbItem i_inven) {
      this.item_idx = i_inven.item_idx;
      this.item_id = (int) i_inven.item_id;
      // Narrowed to short without a check, so a level above 32767 wraps to a negative value.
      this.item_level = (short) i_inven.item_level;
      this.item_count = i_inven.item_count;
      this.item_slot = i_inven.item_slot;
      this.class_id = (int) i_inven.class_id;
      this.atk_bonus = i_inven.atk_bonus;
      this.hp_bonus = i_inven.hp_bonus;

      if (i_inven.skills != null) {
        this.skills = i_inven.skills.ToArray ();
      }
    }

    public InventoryRecord (ReactivePbItem i_inven) {
      this.item_idx = i_inven.item_idx;
      this.item_id = (int) i_inven.item_id;
      // Reactive sources are read through .Value, so this record holds a snapshot taken at
      // construction time.
      this.item_level = (short) i_inven.item_level.Value;
      this.item_count = i_inven.item_count.Value;
      this.item_slot = i_inven.item_slot.Value;
      this.class_id = (int) i_inven.class_id;
      this.atk_bonus = i_inven.atk_bonus.Value;
      this.hp_bonus = i_inven.hp_bonus.Value;

      if (i_inven.skills != null) {
        this.skills = i_inven.skills.ToArray ();
      }
    }

    public InventoryRecord (ReactiveInventoryRecord i_inven) {
      this.item_idx = (int) i_inven.item_idx;
      this.item_id = (int) i_inven.item_id;
      this.item_level = i_inven.item_level.Value;
      this.item_count = i_inven.item_count.Value;
      this.item_slot = i_inven.item_slot.Value;
      this.class_id = (int) i_inven.class_id;
      this.atk_bonus = i_inven.atk_bonus;
      this.hp_bonus = i_inven.hp_bonus;

      if (i_inven.skills != null) {
        this.skills = i_inven.skills.ToArray ();
      }
    }

    public int item_idx;
    public int item_id;
    public short item_level;
    public int item_count;
    public SlotType item_slot;
    public int class_id;

    public int atk_bonus;
    public int hp_bonus;
    public int[] skills;
    public SlotType ItemEquipSlot { get { return this.item_slot; } }

    public PbItem ToPbItem () {
      PbItem pbItem = new PbItem {
        item_id = item_id,
        item_idx = item_idx,
        item_count = item_count,
        item_level = item_level,
        item_slot = item_slot,
        item_slotSpecified = (int) item_slot > 0,
        hp_bonus = hp_bonus,
        hp_bonusSpecified = true,
        atk_bonus = atk_bonus,
        atk_bonusSpecified = true,
        class_id = class_id,
      };

      if (skills != null) {
        pbItem.skills.AddRange(skills);
      }
      return pbItem;
    }
  }
}
