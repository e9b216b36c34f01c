/// AUTO GENERATED, DO NOT EDIT

using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniLinq;
using MVP;


#if ITEM_ENHANCE_MASTER_KEY_COPIES
namespace Galnetix
{
	public partial class ItemEnhanceRequiredLucciMaster{
		public struct Key {
			public int itemType;
			public int nextEnhancedLevel;
			
			public Key(int a, int b) { itemType = a; nextEnhancedLevel = b; }
		} 
	}
}
#endif


namespace Galnetix
{
    /// <summary>
    /// アイテムの等級 / アイテムの次の段階
    /// </summary>
public static class ItemEnhanceRequiredLucciMasterController
{
	/// <summary>
	/// アイテムの等級で素材を比較する
	/// </summary>
	public static int GetRequiredLucciByGrade(this Dictionary<ItemEnhanceRequiredLucciMaster.Key, ItemEnhanceRequiredLucciMaster> self, int itemGrade, int nextEnhancedLevel) { ItemEnhanceRequiredLucciMaster record;
		if(self.TryGetValue(new ItemEnhanceRequiredLucciMaster.Key(itemGrade, nextEnhancedLevel), out record)) {
			return record.lucci;
		}
		Debug.LogWarning(new IndexOutOfRangeException("itemGrade : " + itemGrade + ", nextLevel : " + nextEnhancedLevel));
		return -1;
	}

	/// <summary>
	/// ItemMasterのItemIDを指定してルッチ必要量を計算する。
	/// </summary>
	public static int GetRequiredLucciByItemId(this Dictionary<ItemEnhanceRequiredLucciMaster.Key, ItemEnhanceRequiredLucciMaster> self, int itemId, int nextEnhancedLevel)
	{
		int itemGrade = Singleton<ModelManager>.Instance.ItemsMaster[itemId].class_id;

		return self.GetRequiredLucciByGrade(itemGrade, nextEnhancedLevel);
	}

    /// <summary>
    /// InventoryRecordsのItemInventoryIndexを指定してルッチ必要量を計算する。
    /// </summary>
    public static int GetRequiredLucciByItemInventoryIndex(this Dictionary<ItemEnhanceRequiredLucciMaster.Key, ItemEnhanceRequiredLucciMaster> self, int itemIdx) {
        var record = Singleton<ModelManager>.Instance.InventoryRecords[itemIdx];
        int itemId = record.item_id;
        var nextEnhancedLevel = record.item_level.Value + 1;

        return self.GetRequiredLucciByItemId(itemId, nextEnhancedLevel);
    }
}

}
