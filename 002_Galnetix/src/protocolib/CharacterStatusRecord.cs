/*
 * A per-character status record that converts between three forms. The first is a flat
 * SimpleCharacterStatusRecord whose equipment is given as inventory indices. The second is the
 * PbCharacter message with nested PbItem equipment. The third is this record, which keeps each
 * slot as an InventoryRecord. When built from the simple form, each nonzero index is looked up in
 * the model manager's inventory records, and a zero index leaves that slot null. ToPbCharacter
 * writes the fields back into a new PbCharacter.
 */
using Galnetix;
using MVP;
using ixtaro;
using UniLinq;

namespace protocolib {
  /// <summary>
  /// char_items table レプリケイション用のレコード。
  /// チームに入っているキャラクターについて、１キャラクターあたり１レコードが割り当てられている。
  /// </summary>
  public class CharacterStatusRecord {
    /// <summary>
    /// Stored as a byte; PbCharacter's slot is cast down to it, so a value above 255 wraps.
    /// </summary>
    public byte char_slot;
    public int char_id;
    public int char_enhanced_level;
    public int char_exp;
    public int char_level;
    public InventoryRecord hat;
    public InventoryRecord wing;
    public InventoryRecord bubble;
    public InventoryRecord background;
    public InventoryRecord sha;

    public CharacterStatusRecord () {
      // NOP
    }

    public CharacterStatusRecord (SimpleCharacterStatusRecord record) {
      this.char_slot = record.char_slot;
      this.char_level = record.char_level;
      this.char_id = record.char_id;
      this.char_exp = record.char_exp;
      this.char_enhanced_level = record.char_enhanced_level;

      this.sha = null;
      // Zero means no item is equipped in this slot, so the lookup is skipped and the slot stays
      // null.
      if (record.sha_item_idx != 0) {
        // A fresh InventoryRecord is built from the entry found for this index in the shared
        // inventory records.
        var remoteInfo = ReactivePbItemController.Get( Singleton<ModelManager>.Instance.InventoryRecords, record.sha_item_idx );
        this.sha = new InventoryRecord(remoteInfo);
      }

      this.background = null;
      if (record.background_item_idx != 0) {
        var remoteInfo = ReactivePbItemController.Get( Singleton<ModelManager>.Instance.InventoryRecords, record.background_item_idx );
        this.background = new InventoryRecord(remoteInfo);
      }

      // アバター各スロットの情報
      this.hat = null;
      if (record.hat_item_idx != 0) {
        var remoteInfo = ReactivePbItemController.Get( Singleton<ModelManager>.Instance.InventoryRecords, record.hat_item_idx );
        this.hat = new InventoryRecord(remoteInfo);
      }

      this.wing = null;
      if (record.wing_item_idx != 0) {
        var remoteInfo = ReactivePbItemController.Get( Singleton<ModelManager>.Instance.InventoryRecords, record.wing_item_idx );
        this.wing = new InventoryRecord(remoteInfo);
      }
      this.bubble = null;
      if (record.bubble_item_idx != 0) {
        var remoteInfo = ReactivePbItemController.Get( Singleton<ModelManager>.Instance.InventoryRecords, record.bubble_item_idx );
        this.bubble = new InventoryRecord(remoteInfo);
      }
    }

    /// <summary>
    /// Every equipment slot is built with new from the nested PbItem, so none of them is left null
    /// by this constructor.
    /// </summary>
    public CharacterStatusRecord (PbCharacter record) {
      this.char_slot = (byte)record.char_slot;
      this.char_level = record.char_level;
      this.char_id = record.char_id;
      this.char_exp = record.char_exp;
      this.char_enhanced_level = record.char_enhanced_level;
      this.sha = new InventoryRecord(record.sha);
      this.background = new InventoryRecord(record.background);
      this.hat = new InventoryRecord(record.hat);
      this.bubble = new InventoryRecord(record.bubble);
      this.wing = new InventoryRecord(record.wing);
    }

    /// <summary>
    /// Copies the scalar fields and converts each equipment slot through its ToPbItem; char_slot
    /// widens back from byte.
    /// </summary>
    public PbCharacter ToPbCharacter() {
      PbCharacter pb_char = new PbCharacter ();

      pb_char.char_slot = this.char_slot;
      pb_char.char_enhanced_level = this.char_enhanced_level;
      pb_char.char_exp = this.char_exp;
      pb_char.char_id = this.char_id;
      pb_char.char_level = this.char_level;
      pb_char.background = this.background.ToPbItem();
      pb_char.sha = this.sha.ToPbItem();
      pb_char.bubble = this.bubble.ToPbItem();
      pb_char.hat = this.hat.ToPbItem();
      pb_char.wing = this.wing.ToPbItem();
      return pb_char;
    }
  }
}
