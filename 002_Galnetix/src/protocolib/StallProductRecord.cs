/*
 * Stock and buyable state for one product id.
 */
namespace protocolib {
	/// アイテム購入記録
	public class StallProductRecord {
		public int id;
		public int stock;
		public bool buyable;
	}
}
