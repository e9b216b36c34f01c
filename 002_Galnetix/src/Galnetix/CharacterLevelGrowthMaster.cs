/*
 * Per-character growth rates for hp and attack, with a factory that turns a JSON array of them
 * into a dictionary keyed by character id.
 */
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Galnetix {
    public class CharacterLevelGrowthMaster : MVP.Model {
        public int character_id;
        public double level_hp;
        public double level_att;
    }

    public class CharacterLevelGrowthMasterFactory : IJSONFactory {
        public CharacterLevelGrowthMasterFactory() {}

        /// <summary>
        /// Reads only srcs[0]; ToDictionary throws on a repeated character_id, and the dictionary
        /// is returned as a plain object.
        /// </summary>
        public object Load(params string[] srcs) {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CharacterLevelGrowthMaster[]>(srcs[0]).
                ToDictionary(entity => entity.character_id, entity => entity);
        }
    }
}
