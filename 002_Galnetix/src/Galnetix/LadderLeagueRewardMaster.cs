/*
 * Row tying a ladder grade id to a ladder coin amount.
 */
namespace Galnetix {
    public class LadderLeagueRewardMaster : MVP.Model {
        public int id;
        public int laddergrade_id;
        public int ladder_coin;
    }
}
