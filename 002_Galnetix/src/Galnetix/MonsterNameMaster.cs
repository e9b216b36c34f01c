/*
 * Master row pairing a monster id with a name string.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Galnetix {
    public class MonsterNameMaster : MVP.Model {
        public int monster_id;
        public string name;
    }
}
