/*
 * Refresh cost row: an amount of a currency item for a given next_count.
 */
namespace Galnetix {
    public class MissionDailyRefreshCostMaster : MVP.Model {
        public int next_count;
        public int amount;
        public int currency_item_id;
    }
}
