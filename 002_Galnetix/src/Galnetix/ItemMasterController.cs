/// AUTO GENERATED, DO NOT EDIT

using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniLinq;
using MVP;


namespace Galnetix
{
public static class ItemMasterController
{
	public static ItemMaster Get(this Dictionary<int, ItemMaster> self, int item_id) { ItemMaster record;
		 if(self.TryGetValue(item_id, out record)) {
			return record;
		}
		Debug.LogException(new System.ArgumentOutOfRangeException("item_id: " + item_id));
		return null;
	}

    public static string GetPrefabName(this Dictionary<int, ItemMaster> self, int item_id) {
        if(item_id == 0) { return null; }
        var item = self.Get(item_id);
        if(item == null) { return null; }
        return item.prefab_id != 0 ? item.prefab_id.ToString() : item_id.ToString();
    }

    public static int GetEnhancedAttack(this ItemMaster self, int enhanced_level) {
        if (enhanced_level <= 0) {
            return 0;
        }

        switch(self.type_enum) {
        case ItemType.hat:
            return Singleton<ModelManager>.Instance.ItemEnhanceStatusesMaster.hat_atk.Get(enhanced_level - 1, self.class_id - 1);
        case ItemType.bubble:
            return Singleton<ModelManager>.Instance.ItemEnhanceStatusesMaster.bubble_atk.Get(enhanced_level - 1, self.class_id - 1);
        default:
            return 0;
        }
    }

    public static int GetEnhancedHp(this ItemMaster self, int enhanced_level) {
        if (enhanced_level <= 0) {
            return 0;
        }

        switch(self.type_enum) {
        case ItemType.hat:
            return Singleton<ModelManager>.Instance.ItemEnhanceStatusesMaster.hat_hp.Get(enhanced_level - 1, self.class_id - 1);
        case ItemType.wing:
            return Singleton<ModelManager>.Instance.ItemEnhanceStatusesMaster.wing_hp.Get(enhanced_level - 1, self.class_id - 1);
        default:
            return 0;
        }
    }
}

}
