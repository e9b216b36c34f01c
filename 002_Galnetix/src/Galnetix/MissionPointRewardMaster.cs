/*
 * Row tying a need_mission_point value to two reward id and count pairs.
 */
namespace Galnetix {
    public class MissionPointRewardMaster : MVP.Model {
        public int mission_id;
        public int need_mission_point;
        public int reward_id_1;
        public int reward_id_2;
        public int reward_count_1;
        public int reward_count_2;
    }
}
