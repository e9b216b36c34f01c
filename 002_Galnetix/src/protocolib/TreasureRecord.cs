/*
 * An inventory record tagged with the id of its treasure.
 */
namespace protocolib {
  public class TreasureRecord: InventoryRecord {
      public int treasure_id;
  }

}
