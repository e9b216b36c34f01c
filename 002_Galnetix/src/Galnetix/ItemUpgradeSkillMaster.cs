/*
 * Row of five float values, skills0 to skills4, for one skill id.
 */
namespace Galnetix {
    public class ItemUpgradeSkillMaster : MVP.Model {
        public int skill_id;
        public float skills0; 
        public float skills1;  
        public float skills2;
        public float skills3;
        public float skills4;
    }
} 
