/*
 * Pairs a chapter number with a reward value already received for it.
 */
namespace protocolib {
  /// <summary>
  /// Chapter受取済み報酬Record
  /// </summary>
  public class ChapterRewardRecord {
      public int chapter;
		  public int reward;
  }
}
