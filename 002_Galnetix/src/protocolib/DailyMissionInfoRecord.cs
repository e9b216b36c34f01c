using System;

namespace protocolib {
	/// <summary>
	/// サーバ持ちの日次ミッション情報
	/// </summary>
	public class DailyMissionInfoRecord {
		public int point; // ポイント
		public int completed_count; // 完了数
		/// <summary>
		/// Five reward flags, one per reward tier, all false at creation.
		/// </summary>
		public bool[] reward = new bool[5]; // 報酬受取の有無
		public DateTime refresh_date; // 目標値の制定日
		public int refresh_count; // 目標値の変更回数
	}
}
