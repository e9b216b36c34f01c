/*
 * Progress mission row with first_mission and next_mission ids, type, target, count and one reward
 * id and count.
 */
namespace Galnetix {
    public class MissionProgressMaster : MVP.Model {
        public int mission_id;
        public string mission_name;
        public string mission_quest;
        public int first_mission;
        public int next_mission;
        public int type;
        public int target;
        public int mission_count;
        public int reward_id;
        public int reward_count;
    }
}
