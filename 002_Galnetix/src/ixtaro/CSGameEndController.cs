/*
 * Appends id/count pairs to a game-end packet's drop or used item lists. Each call adds a new
 * entry, and an existing entry with the same id is not merged.
 */
using ixtaro;

namespace ixtaro
{
    public static class CSGameEndController
    {
        /// <summary>
        /// Gameドロップアイテムを加算する。
        /// </summary>
        public static void AddItem(this CSGameEnd self, int i_itemId, int i_itemCount)
        {
            self.drop_items.Add(new PbItemIdCountPair() {item_id = i_itemId, item_count = i_itemCount});
        }

        /// <summary>
        /// i_itemId, i_itemCountセットで受け取り使用アイテムを加算する。
        /// </summary>
        public static void AddUseItem(this CSGameEnd self, int i_itemId, int i_itemCount)
        {
            self.use_items.Add(new PbItemIdCountPair() {item_id = i_itemId, item_count = i_itemCount});
        }
    }
}
