/*
 * Row of PVP stage availability data, linking a category number and a stage id to a mapset that is
 * looked up through the shared ModelManager.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Galnetix {
    public class AvailablePVPStageMaster : MVP.Model {
        public const int POPULAR_TYPE = 1;
        public const int THEME_TYPE = 2;
        public const int RANDOM_TYPE = 3;

        public int index;
        public int category_type;
        public string group_by;
        public int stage_id;
        public string name;

        public GalvaTor.Map_Mapset GetMapset() {
            return MVP.Singleton<MVP.ModelManager>.Instance.GetMapset(stage_id);
        }

        /// <summary>
        /// Casts without checking, so a number outside the enum's defined values still comes back
        /// as that number.
        /// </summary>
        public AvailableStageCategoryType GetCategory() {
            return (AvailableStageCategoryType)category_type;
        }
    }
}
