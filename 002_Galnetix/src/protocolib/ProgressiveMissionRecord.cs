/*
 * Holds the count reached so far for one mission id.
 */
namespace protocolib {
  public class ProgressiveMissionRecord {
    public int id;
    public int count;
  }
}
