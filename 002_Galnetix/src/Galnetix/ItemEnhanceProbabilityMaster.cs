/*
 * Probability row keyed by the grades of a main item and a material item, with a nested Key struct
 * for grade-pair lookups.
 */
using UnityEngine;

namespace Galnetix {
    public class ItemEnhanceProbabilityMaster : MVP.Model {
        public int main_item_grade;
        public int material_item_grade;
        public int probability;

        /// <summary>
        /// 0.0 ~ 1.0
        /// </summary>
        public float ProbabilityRatio {
            // Divides as floats by 10000, so 7500 gives 0.75 and 10000 gives 1.0.
            get { return ((float)probability) / 10000f; }
        }

        /// <summary>
        /// With no Equals override, two keys compare equal by their field values under default
        /// struct equality.
        /// </summary>
        public struct Key {
            public int main_item_grade;
            public int material_item_grade;

            public Key(int i_main_item_grade, int i_material_item_grade) {
                main_item_grade = i_main_item_grade;
                material_item_grade = i_material_item_grade;
            }

            /// <summary>
            /// Key(3, 2) prints as [ItemEnhanceProbabilityMaster.Key(3x2)].
            /// </summary>
            public override string ToString() {
                return string.Format("[ItemEnhanceProbabilityMaster.Key({0}x{1})]", main_item_grade, material_item_grade);
            }
        }
    }
}
