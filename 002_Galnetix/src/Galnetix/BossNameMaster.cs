/*
 * Master row pairing a boss id with a name string.
 */
namespace Galnetix {
    public class BossNameMaster : MVP.Model {
        public int boss_id;
        public string name;
    }
}
