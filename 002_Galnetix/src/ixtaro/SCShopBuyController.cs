/*
 * Counts purchase results, across both treasures and get_items, whose item has item_idx 0 and an
 * item_id that is not a defined BnbItemType value.
 */
using System.Linq;

namespace ixtaro {
	public static class SCShopBuyController {
		public static int CountUpMailRedirectedItems(this SCShopBuy self) {
			return self.treasures.Count(treasure =>
			                            treasure.item.item_idx == 0 && !System.Enum.IsDefined(typeof(BnbItemType), treasure.item.item_id)
			) + self.get_items.Count(item =>
			                         item.item_idx == 0 && !System.Enum.IsDefined(typeof(BnbItemType), item.item_id)
			);
		}
	}
}
