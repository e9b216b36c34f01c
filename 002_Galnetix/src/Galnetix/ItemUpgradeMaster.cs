/*
 * Row pairing a skills value with an addskill probability.
 */
namespace Galnetix {
    public class ItemUpgradeMaster : MVP.Model {
        public int skills;
        public float addskill_probability;
    }
}
