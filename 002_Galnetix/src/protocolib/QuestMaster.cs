/*
 * A quest row for a stage: a type, a time, and four numbered target id fields with four matching
 * target count fields.
 */
namespace protocolib
{
    public class QuestMaster
    {
        public int stage_id;
        public short type;
        public int time;
        public int target_id_1;
        public int target_id_2;
        public int target_id_3;
        public int target_id_4;
        public int target_count_1;
        public int target_count_2;
        public int target_count_3;
        public int target_count_4;
    }
}
