/*
 * Helpers over a character status record: checking whether an inventory index is equipped in any
 * of its five slots, and measuring progress within the current level from the level experience
 * table.
 */
using ixtaro;
using protocolib;
using UnityEngine;

namespace protocolib
{
    public static class CharacterStatusRecordController
    {
        public static bool IsEquipItem(this CharacterStatusRecord character, int index)
        {
            return character.hat != null && character.hat.item_idx == index
                   ||
                   character.wing != null && character.wing.item_idx == index
                   ||
                   character.bubble != null && character.bubble.item_idx == index
                   ||
                   character.background != null && character.background.item_idx == index
                   ||
                   character.sha != null && character.sha.item_idx == index;
        }

        /// <summary>
        /// キャラクターの経験値のパーシャル(総キャラクター経験値の)
        /// </summary>
        public static int GetPartialExp(this CharacterStatusRecord character) {
            Galnetix.CharacterLevelExpMaster record;
            if(MVP.Singleton<MVP.ModelManager>.Instance.CharacterLevelExpMaster.TryGetValue(character.char_level, out record)) {
                // Example: accureexp_min 100 and char_exp 150 give 50.
                return character.char_exp - record.accureexp_min;
            }
            // An unknown level logs a warning and counts as zero progress.
            Debug.LogWarning("Invalid character level range has given for getting partial exp : " + character.char_level);
            return 0;
        }

        public static float GetPartialExpRatio(this CharacterStatusRecord character) {
            Galnetix.CharacterLevelExpMaster record;
            if(MVP.Singleton<MVP.ModelManager>.Instance.CharacterLevelExpMaster.TryGetValue(character.char_level, out record)) {
                // Example: min 100, max 300 and char_exp 150 give 50 / 200 = 0.25. An unknown
                // level returns 1.0, not 0.
                return (float)character.GetPartialExp() / (record.accureexp_max - record.accureexp_min);
            }
            return 1.0f;
        }
    }
}
