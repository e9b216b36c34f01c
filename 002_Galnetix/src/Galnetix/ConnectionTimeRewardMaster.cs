/*
 * Reward row with a need_time, a next_time_reward_id link to another row and two reward id and
 * count slots.
 */
using System.Collections.Generic;

namespace Galnetix {
    public class ConnectionTimeRewardMaster : MVP.Model {
        public int connection_time_reward_id;
        public int need_time;
        public int next_time_reward_id;
        public int reward_1;
        public int count1;
        public int reward_2;
        public int count2;

        /// <summary>
        /// Lazily yields both slots in order without filtering; fields are read when the sequence
        /// is enumerated.
        /// </summary>
        public IEnumerable<ItemAmountPair> Rewards() {
            yield return new ItemAmountPair(reward_1, count1);
            yield return new ItemAmountPair(reward_2, count2);
        }
    }
}
