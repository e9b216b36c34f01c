/*
 * Daily mission row with name, quest and content text, level, type, mission_count, one reward, a
 * mission point value and a probability.
 */
namespace Galnetix {
    public class MissionDailyMaster : MVP.Model {
        public int mission_id;
        public string mission_name;
        public string mission_quest;
        public string mission_content;
        public int mission_level;
        public int type;
        public int mission_count;
        public int reward_id;
        public int reward_count;
        public int mission_point;
        public int probability;
    }
}
