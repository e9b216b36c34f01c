/// AUTO GENERATED, DO NOT EDIT

using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UniLinq;
using MVP;
using ixtaro;


#if ITEM_ENHANCE_MASTER_KEY_COPIES
namespace Galnetix
{
	public partial class ItemEnhanceProbabilityMaster{
		public struct Key {
			public int baseItemType;
			public int materialItemType;
			
			public Key(int a, int b) { baseItemType = a; materialItemType = b; }
		} 
	}
}
#endif


namespace Galnetix
{
    /// <summary>
    /// 基準とするアイテムの等級 / 素材アイテムの等級
    /// </summary>
public static class ItemEnhanceProbabilityMasterController
{
	/// <summary>
	/// アイテムの等級で素材を比較する
	/// </summary>
	public static float GetProbabilityRatioByGrade(this Dictionary<ItemEnhanceProbabilityMaster.Key, ItemEnhanceProbabilityMaster> self, int baseItemGrade, int materialItemGrade) { ItemEnhanceProbabilityMaster record;
		if(self.TryGetValue(new ItemEnhanceProbabilityMaster.Key(baseItemGrade, materialItemGrade), out record)) {
			return record.ProbabilityRatio;
		}
		Debug.LogException(new System.IndexOutOfRangeException("baseItemGrade : " + baseItemGrade + ", materialItemGrade : " + materialItemGrade));
		return 0;
	}

	/// <summary>
	/// ItemMasterのItemIDを指定して等級比較する
	/// </summary>
	public static float GetProbabiltyRatioByItemId(this Dictionary<ItemEnhanceProbabilityMaster.Key, ItemEnhanceProbabilityMaster> self, int baseItemId, int materialItemId)
	{
		var baseItemGrade = 0;
		ItemMaster iBaseItemMasterRecord;
		if(MVP.Singleton<MVP.ModelManager>.Instance.ItemsMaster.TryGetValue(baseItemId, out iBaseItemMasterRecord)) {
			baseItemGrade = iBaseItemMasterRecord.class_id;
		}
		else {
			Debug.LogException(new System.IndexOutOfRangeException("baseItemId : " + baseItemId));
			return 0;
		}

		var materialItemGrade = 0;
		ItemMaster iMatItemMasterRecord;
		if(MVP.Singleton<MVP.ModelManager>.Instance.ItemsMaster.TryGetValue(materialItemId, out iMatItemMasterRecord)) {
			materialItemGrade = iMatItemMasterRecord.class_id;
		}
		else { 
			Debug.LogException(new System.IndexOutOfRangeException("materialItemId : " + materialItemId));
			return 0;
		}

		return self.GetProbabilityRatioByGrade(baseItemGrade , materialItemGrade);
	}

	/// <summary>
	/// ItemRecordのItemInventoryIndexを指定して等級比較する
	/// </summary>
	public static float GetProbabilityRatioByItemInventoryIndex(this Dictionary<ItemEnhanceProbabilityMaster.Key, ItemEnhanceProbabilityMaster> self, int baseItemIdx, int materialItemIdx) {
		int baseItemId = 0;
		var itemRecord = Singleton<ModelManager>.Instance.InventoryRecords.Get(baseItemIdx);
		if(itemRecord != null) {
			baseItemId = itemRecord.item_id;
		}
		else { 
			return 0;
		}

		int materialItemId = 0;
		var matItemRecord = Singleton<ModelManager>.Instance.InventoryRecords.Get(materialItemIdx);
		if(matItemRecord != null) {
			materialItemId = matItemRecord.item_id;
		}
		else { 
			return 0;
		}

		return self.GetProbabiltyRatioByItemId(baseItemId, materialItemId);
	}
}

}
