using Galnetix;
using UniLinq;

namespace protocolib {
  /// <summary>
  /// Ladderランキング情報Record
  /// </summary>
  public class LadderRankInfoRecord {
    public int rank;
    public string openid;
    public string nickname;
    public string platform_nickname;
    public string platform_picture;
    public int character_index;
    public double score;
    public int kill;
    /// <summary>
    /// Holds the league once it is computed; a later change to score does not refresh it.
    /// </summary>
    private int? _cachedLeague;
    public int league {
      get {
        if (this._cachedLeague == null) {
          // The bounds are inclusive, so a score equal to a min or max value matches its grade.
          // With min 100 and max 200, scores of 100, 150 and 200 all match.
          var grade = MVP.Singleton<MVP.ModelManager>.Instance.LadderGradesMaster
            .Where(entity => entity.Value.max_score >= this.score && entity.Value.min_score <= this.score);
          if (grade.Any()) {
            this._cachedLeague = grade.First().Value.id;
          } else {
            // x00に該当しない場合は-1のダミー(キーには-1を含まない)が必
            this._cachedLeague = MVP.Singleton<MVP.ModelManager>.Instance.LadderGradesMaster
              .Where(entity => entity.Value.min_score == -1)
              .First().Value.id;
          }
        }
        return this._cachedLeague.Value;
      }
    }
  }
}
