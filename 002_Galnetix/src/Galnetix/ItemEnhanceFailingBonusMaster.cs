/*
 * Enhance row whose integer probability is also exposed as a fraction.
 */
using UnityEngine;

namespace Galnetix {
    public class ItemEnhanceFailingBonusMaster : MVP.Model { 
        public int enhance_probability;
        public int enhance;

        /// <summary>
        /// Casting to float first avoids integer division: 2500 becomes 0.25 instead of 0.
        /// </summary>
        public float EnhanceProbabilityRatio {
            get { return ((float)enhance_probability) / 10000f; }
        }
    }
}
