/*
 * Gacha entry row linking an ingame gacha id and type to a shop, a reward id and count, and an
 * integer probability.
 */
using Newtonsoft.Json;
using UniRx;

using GalvaTor;

namespace Galnetix {
    public class InGameGachaMaster : MVP.Model {
        public int ingamegacha_id;
        public string ingamegacha_type;
        public int shop_id;
        public string shop_type;
        public int reward_id;
        public int reward_count;
        public int probability;
    }
}
