/*
 * Master row giving, per level, an exp value plus accureexp_min and accureexp_max bounds.
 */
using UnityEngine;

namespace Galnetix {
    public class CharacterLevelExpMaster : MVP.Model {
        public int level;
        public int exp;
        public int accureexp_min;
        public int accureexp_max;
    }
}
