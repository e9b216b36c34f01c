/*
 * An inventory record extended with a treasure flag and its mail id.
 */
namespace protocolib {
  public class MailItemRecord: InventoryRecord {
      public bool is_treasure;
      public long mail_id;
  }

}
