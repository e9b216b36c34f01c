/*
 * Reward row with start_time and end_time bounds and four reward id and count slots, exposed as
 * one sequence.
 */
using System.Collections.Generic;

namespace Galnetix {
    public class BurningTimeRewardMaster : MVP.Model {
        public int burning_time_reward_id;
        public int start_time;
        public int end_time;
        public int reward_1;
        public int count1;
        public int reward_2;
        public int count2;
        public int reward_3;
        public int count3;
        public int reward_4;
        public int count4;

        /// <summary>
        /// An iterator, so fields are read only when it is enumerated; all four pairs come out in
        /// order, including ones whose id or count is zero.
        /// </summary>
        public IEnumerable<ItemAmountPair> Rewards() {
            yield return new ItemAmountPair(reward_1, count1);
            yield return new ItemAmountPair(reward_2, count2);
            yield return new ItemAmountPair(reward_3, count3);
            yield return new ItemAmountPair(reward_4, count4);
        }
    }
}
