/*
 * Groups four level-by-grade status tables: bubble attack, wing hp, hat hp and hat attack.
 */
namespace Galnetix {
    public class ItemEnhanceStatusMaster : MVP.Model { 
        public LeveledGradeStatusTable bubble_atk;
        public LeveledGradeStatusTable wing_hp;
        public LeveledGradeStatusTable hat_hp;
        public LeveledGradeStatusTable hat_atk;
    }
}
