/*
 * A plain value pair of an item id and an amount, set by the constructor.
 */
namespace Galnetix
{
    public struct ItemAmountPair {
        public int item_id;
        public int amount;

        public ItemAmountPair(int i_item_id, int i_amount) {
            item_id = i_item_id;
            amount = i_amount;
        }
    }
}
