/// AUTO GENERATED, DO NOT EDIT

using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniLinq;
using MVP;


namespace Galnetix
{
public static class CharacterPuzzleGrowthMasterController
{
	public static CharacterPuzzleGrowthMaster Get(this Dictionary<int, Dictionary<int, CharacterPuzzleGrowthMaster>> self, int characterId, int level) { Dictionary<int, CharacterPuzzleGrowthMaster> levelRows; CharacterPuzzleGrowthMaster record;
		if(self.TryGetValue(characterId, out levelRows)) { if(levelRows.TryGetValue(level, out record)) { return record; } }
		Debug.LogError("Unable to reach character_id : " + characterId + "/ level: " + level);
		return null;
	}

    public static AbilityMaster.AbilityArgumentType GetAbility1PowerType(this CharacterPuzzleGrowthMaster self) {

        AbilityMaster r;
        if (MVP.Singleton<MVP.ModelManager>.Instance.AbilitiesMaster.TryGetValue(self.ability1, out r))
            return r.type_enum;

        return AbilityMaster.AbilityArgumentType.UNDEFINED;
    }

    public static int GetAbility1PowerAsInteger(this CharacterPuzzleGrowthMaster self) {
        AbilityMaster r;
        if(MVP.Singleton<MVP.ModelManager>.Instance.AbilitiesMaster.TryGetValue(self.ability1, out r) &&
            r.type_enum == AbilityMaster.AbilityArgumentType.INTEGER)
        {
            return Mathf.FloorToInt((float)self.ability1_power);
        }
        throw new InvalidOperationException("Invalid character ability power from character id : " + self.character_id);
    }

    public static float GetAbility1PowerAsBasisPointRatio(this CharacterPuzzleGrowthMaster self) {
        AbilityMaster r;
        if(MVP.Singleton<MVP.ModelManager>.Instance.AbilitiesMaster.TryGetValue(self.ability1, out r) &&
            r.type_enum == AbilityMaster.AbilityArgumentType.BASIS_POINT)
        {
            return (float)self.ability1_power * 0.0001f;
        }
        throw new InvalidOperationException("Invalid character ability power from character id : " + self.character_id);
    }

    public static float GetAbility1PowerAsSeconds(this CharacterPuzzleGrowthMaster self) {
        AbilityMaster r;
        if(MVP.Singleton<MVP.ModelManager>.Instance.AbilitiesMaster.TryGetValue(self.ability1, out r) &&
            r.type_enum == AbilityMaster.AbilityArgumentType.SECOND)
        {
            return (float)self.ability1_power;
        }
        throw new InvalidOperationException("Invalid character ability power from character id : " + self.character_id);
    }
}

}
