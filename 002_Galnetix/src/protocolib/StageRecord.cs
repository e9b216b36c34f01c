using ProtoBuf;


namespace protocolib {
  /// <summary>
  /// レプリケーション用Status構造体
  /// 
  /// NOTE: Proto.Net で負者から送受信するデータ構造となるため、
  ///       このままの名前と型を変更するとバージョン不整合が発生する
  /// </summary>
  [ProtoContract]
  public class StageRecord {
    /// <summary>
    /// The serializer needs a parameterless constructor.
    /// </summary>
    public StageRecord() {
      // NOP: req for Protobuf-net serializer
    }

		/// <summary>
		/// stage_level holds the number of stars earned.
		/// </summary>
		public StageRecord(int i_stage_server_id, byte i_stage_level) {
      this.stage_server_id = i_stage_server_id;
			this.stage_level = i_stage_level;
		}

		/// <summary>
		/// stage_levelから獲得した星の数を取得する
		/// </summary>
		/// <returns></returns>
		public int GetStar() {
			// Levels 1 to 3 map to that many stars; any other level gives 0.
			if (this.stage_level == 1) return 1;
			if (this.stage_level == 2) return 2;
			if (this.stage_level == 3) return 3;
			return 0;
		}

    /// <summary>
    /// Field numbers 1 and 2 fix the wire format; renumbering them breaks the data exchanged with
    /// the server.
    /// </summary>
    [ProtoMember(1)]
		public int stage_server_id;

    [ProtoMember(2)]
    public byte stage_level;
	}
}
