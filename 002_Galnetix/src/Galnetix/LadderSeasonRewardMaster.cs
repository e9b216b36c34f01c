/*
 * Season reward row with a type, a min and max range, and cash and ladder coin amounts.
 */
namespace Galnetix {
    public class LadderSeasonRewardMaster : MVP.Model {
        public int id;
        public int type;
        public int min;
        public int max;
        public int cash;
        public int ladder_coin;
    }
}
