/*
 * Master row of per-character, per-level puzzle growth: the need_puzzle value, min and max ranges
 * for bubble, water and speed, critical, hp, atk and one ability with its power.
 */
using Newtonsoft.Json;
using LMessage = global::ixtaro;
using UnityEngine;

namespace Galnetix {
    public class CharacterPuzzleGrowthMaster : MVP.Model {
        public int character_id;
        public string name;
        public int level;
        public int need_puzzle;
        public int min_bubble;
        public int max_bubble;
        public int min_water;
        public int max_water;
        public int min_speed;
        public int max_speed;
        public float critical;
        public int hp;
        public int atk;
        public int ability1;
        public double ability1_power;
    }
}
