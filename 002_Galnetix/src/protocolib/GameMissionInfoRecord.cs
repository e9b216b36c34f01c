/*
 * Four integer counters, one each for needle, shield, monster and block.
 */
namespace protocolib {
	/// <summary>
	/// ゲームの進行状況を記録。
	/// </summary>
	public class GameMissionInfoRecord {
		public int needle;
		public int shield;
		public int monster;
		public int block;
	}
}
