/*
 * Count held for one item id.
 */
namespace protocolib {
  public class UserItemRecord {
    public int id;
    public int count;
  }

}
