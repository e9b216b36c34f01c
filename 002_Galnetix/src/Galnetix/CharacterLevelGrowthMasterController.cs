/// AUTO GENERATED, DO NOT EDIT

using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniLinq;
using MVP;


namespace Galnetix
{
public static class CharacterLevelGrowthMasterController
{
	public static CharacterLevelGrowthMaster Get(this Dictionary<int, CharacterLevelGrowthMaster> self, int character_id) { return self[character_id]; }

    public static int GetLeveledHP(this Dictionary<int, CharacterLevelGrowthMaster> self, int character_id, int level) {
        var tableLevel = level - 1 < 0 ? 0 : level - 1;
        return Mathf.RoundToInt((float)(self.Get(character_id).level_hp * tableLevel));
    }

    public static int GetLeveledAttack(this Dictionary<int, CharacterLevelGrowthMaster> self, int character_id, int level) {
        var tableLevel = level - 1 < 0 ? 0 : level - 1;
        return Mathf.RoundToInt((float)(self.Get(character_id).level_att * tableLevel));
    }

}

}
