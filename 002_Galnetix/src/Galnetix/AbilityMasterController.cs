/// AUTO GENERATED, DO NOT EDIT

using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniLinq;
using MVP;


namespace Galnetix
{
public static class AbilityMasterController
{
	public static AbilityMaster Get(this Dictionary<int, AbilityMaster> self, int ability_id) { return self[ability_id]; }

    public static string GetDescription(this Dictionary<int, AbilityMaster> self, int character_id, int character_enhanced_level)
    {
        // 3[会] [毎秒毎に] 1秒回復(*上限50%まで蓄積可能)
        var record = CharacterPuzzleGrowthMasterController.Get(Singleton<ModelManager>.Instance.CharactersPuzzleGrowthsMaster, character_id, character_enhanced_level);
        if (record == null) { return null; } // NOTE : Invalid character will given

        var ability = self.Get(record.ability1);

        string description = null;
        switch(ability.type_enum) {
        case AbilityMaster.AbilityArgumentType.INTEGER:
            description = string.Format(ability.desc, Mathf.FloorToInt((float)record.ability1_power));
            break;
        case AbilityMaster.AbilityArgumentType.SECOND:
            description = string.Format(ability.desc, record.ability1_power);
            break;
        case AbilityMaster.AbilityArgumentType.BASIS_POINT:
            // NOTE : basis point is percentage with 2 floating point precistion. Thereby we need to convert to percentage from basis point with dividing by 100 
            description = string.Format(ability.desc, Mathf.FloorToInt((float)record.ability1_power * 0.01f));
            break;
        }

        return description;
    }
}

}
