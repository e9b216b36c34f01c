/*
 * Player level row with exp thresholds and caps.
 */
using Newtonsoft.Json;

using GalvaTor;


namespace Galnetix {
    public class PlayerLevelMaster : MVP.Model {
        public int level;
        /// <summary>
        /// The JSON key is class, a C# keyword, so it lands in class_id.
        /// </summary>
        [JsonProperty(PropertyName = "class")]
        public int class_id;
        public int needexp;
        public int accrueexp;
        public int maxclover;
        public int maxexp;
    }
}
