/*
 * Extension methods over StageMaster records and an id-keyed dictionary of them, for listing
 * rewards and monsters, looking up stages and checking for a boss. The methods share no state, but
 * the map-mode filter asks the model manager singleton for each stage's mode.
 */
namespace Galnetix
{
    using System.Collections.Generic;
    using UniLinq;

    public static class StageMasterController
    {
        /// <summary>
        /// Yields all ten slots in order, zeros included, so callers skip empty ones themselves.
        /// </summary>
        public static IEnumerable<int> RewardIds(this StageMaster self)
        {
            yield return self.rewardid_1;
            yield return self.rewardid_2;
            yield return self.rewardid_3;
            yield return self.rewardid_4;
            yield return self.rewardid_5;
            yield return self.rewardid_6;
            yield return self.rewardid_7;
            yield return self.rewardid_8;
            yield return self.rewardid_9;
            yield return self.rewardid_10;
        }

        /// <summary>
        /// TryGetValue leaves value null on a missing id, so lookups return null instead of
        /// throwing.
        /// </summary>
        public static StageMaster Get(this Dictionary<int, StageMaster> self, int stage_id)
        {
            StageMaster value = null;
            self.TryGetValue(stage_id, out value);
            return value;
        }

        #region MapMode

        public static StageMaster[] Get(this Dictionary<int, StageMaster> self, GalvaTor.Map_Mode mode)
        {
            // The query is lazy, so Any and ToArray each run it, and GetMapMode is called again
            // during ToArray.
            var items = self.Where(pair => MVP.Singleton<MVP.ModelManager>.Instance.GetMapMode(pair.Value.id) == mode);
            if (items.Any())
            {
                return items.Select(pair => pair.Value).ToArray();
            }
            // No matching stage gives null rather than an empty array.
            return null;
        }

        #endregion
        #region MonsterInfos

        public static IEnumerable<StageMaster.StageMonsterInfo> MonsterInfos(this StageMaster self)
        {
            // As this is an iterator, the exception only surfaces when enumeration starts.
            if (self == null)
            {
                throw new System.ArgumentNullException("self");
            }
            // Zero marks an empty slot: ids 5, 0, 7, 0 yield infos for slots 1 and 3.
            if (self.monster_id_1 != 0)
            {
                yield return new StageMaster.StageMonsterInfo(self.monster_id_1, self.monster_level_1);
            }
            if (self.monster_id_2 != 0)
            {
                yield return new StageMaster.StageMonsterInfo(self.monster_id_2, self.monster_level_2);
            }
            if (self.monster_id_3 != 0)
            {
                yield return new StageMaster.StageMonsterInfo(self.monster_id_3, self.monster_level_3);
            }
            if (self.monster_id_4 != 0)
            {
                yield return new StageMaster.StageMonsterInfo(self.monster_id_4, self.monster_level_4);
            }
        }

        #endregion
        #region HasBoss

        public static bool HasBoss(this StageMaster self)
        {
            return self.boss_id != 0;
        }

        #endregion
    }
}
