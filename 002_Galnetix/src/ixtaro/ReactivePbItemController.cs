/*
 * Merges server item updates into the reactive inventory keyed by item_idx, keeps the
 * item-to-character ownership map in ModelManager.ItemOwner, and derives item stats. UpdateItem
 * first offers each update to the user status record, and only updates that are not counted there
 * reach the dictionary. Attack and HP come from ItemStatMaster under a key made by writing a type
 * digit from GetItemTypeValue before class_id; bubble, speed and water range come straight from
 * ItemsMaster. Equip is what fills and clears ItemOwner, so OwnerCharacter finds nothing for an
 * item until Equip has given it a slot.
 */
using System.Collections.Generic;
using System.Linq;
using MVP;
using Galnetix;
using UniRx;
using UnityEngine;

namespace ixtaro {
	public static class ReactivePbItemController {
		public static void UpdateItem(this ReactiveDictionary<int, ReactivePbItem> self, PbItem item)
		{
			// 基本道具かどうか
			if (ReactivePbUserController.AddItem(Singleton<ModelManager>.Instance.UserStatusRecord, item.item_id, item.item_count))
				return;

			ReactivePbItem pb_item;

			// item_idxが登録されていたら
			if (self.TryGetValue(item.item_idx, out pb_item))
			{
				// A zero count means the stack is gone, so the entry is removed instead of mapped.
				if (item.item_count == 0)
				{
					self.Remove(item.item_idx);
				}
				else
				{
					pb_item.Map(item);
				}
			}
			else if (item.item_count > 0)
			{
				// Only a positive count creates an entry; a zero or negative count for an unknown
				// item_idx is ignored.
				self[item.item_idx] = new ReactivePbItem(item);
			}
		}


		/// <summary>
		/// Ownership lives in ItemOwner keyed by item_idx; ST_UNEQUIPPED clears the slot and the ownership
		/// entry together.
		/// </summary>
		public static void Equip(this ReactivePbItem self, int character_slot, SlotType equip_slot)
		{
			if (equip_slot == SlotType.ST_UNEQUIPPED)
			{
				self.item_slot.Value = equip_slot;
				self.item_slotSpecified = false;

				if (Singleton<ModelManager>.Instance.ItemOwner.ContainsKey(self.item_idx))
				{
					Singleton<ModelManager>.Instance.ItemOwner.Remove(self.item_idx);
				}
			}
			else
			{
				self.item_slot.Value = equip_slot;
				self.item_slotSpecified = true;
				// Assigning overwrites any earlier owner, so moving an item to another character
				// needs no unequip first.
				Singleton<ModelManager>.Instance.ItemOwner[self.item_idx] = character_slot;
			}
		}

		public static ReactivePbCharacter OwnerCharacter(this ReactivePbItem self)
		{
			int slot_idx = -1;
			if (Singleton<ModelManager>.Instance.ItemOwner.TryGetValue(self.item_idx, out slot_idx))
			{
				// The stored value is a character slot, resolved against the character records; an
				// item missing from ItemOwner returns null.
				return ReactivePbCharacterController.GetBySlotId(Singleton<ModelManager>.Instance.CharacterStatusRecords, slot_idx);
			}
			return null;
		}

		public static ReactivePbItem Get(this ReactiveDictionary<int, ReactivePbItem> self, int item_index)
		{
			ReactivePbItem ret;
			if (self.TryGetValue(item_index, out ret))
			{
				return ret;
			}
			return null;
		}

		public static ItemMaster GetMaster(this ReactivePbItem self)
		{
			return ItemMasterController.Get(Singleton<ModelManager>.Instance.ItemsMaster, self.item_id);
		}

		public static int GetNormalAttack(this ReactivePbItem self)
		{
			if (self == null) return 0;

			// class_id 0 has no stat row, so 0 is returned before any key is built.
			if (self.class_id == 0) return 0;

			var typevalue = GetItemTypeValue(ItemMasterController.Get(Singleton<ModelManager>.Instance.ItemsMaster, self.item_id).type);
			// The key is the type digit followed by class_id as text: a hat (2) with class_id 15
			// becomes "215", then 215; an unrecognised type gives digit 0, so "015" parses to 15.
			var id = string.Format("{0}{1}", typevalue, self.class_id);
			var atk = Singleton<ModelManager>.Instance.ItemStatMaster[int.Parse(id)].atk;

			return atk;
		}
		
		public static int GetAttack(this ReactivePbItem self)
		{
			if (self == null) return 0;

			if (self.class_id == 0) return 0;

			var typevalue = GetItemTypeValue(ItemMasterController.Get(Singleton<ModelManager>.Instance.ItemsMaster, self.item_id).type);
			var id = string.Format("{0}{1}", typevalue, self.class_id);
			var atk = Singleton<ModelManager>.Instance.ItemStatMaster[int.Parse(id)].atk;

			// Same base lookup as GetNormalAttack, plus the item's atk_bonus.
			return atk + self.atk_bonus.Value;
		}
		
		public static System.IObservable<int> ObserveAttack(this ReactivePbItem self)
		{
			// Recomputes only when item_level emits; a change to atk_bonus alone emits nothing.
			return self.item_level.Select(_ => GetAttack(self));
		}

		public static int GetNormalHp(this ReactivePbItem self)
		{
			if (self == null) return 0;

			if (self.class_id == 0) return 0;

			var typevalue = GetItemTypeValue(ItemMasterController.Get(Singleton<ModelManager>.Instance.ItemsMaster, self.item_id).type);
			var id = string.Format("{0}{1}", typevalue, self.class_id);
			var hp = Singleton<ModelManager>.Instance.ItemStatMaster[int.Parse(id)].hp;

			return hp;
		}

		public static int GetHp(this ReactivePbItem self)
		{
			if (self == null) return 0;

			if (self.class_id == 0) return 0;

			var typevalue = GetItemTypeValue(ItemMasterController.Get(Singleton<ModelManager>.Instance.ItemsMaster, self.item_id).type);
			var id = string.Format("{0}{1}", typevalue, self.class_id);
			var hp = Singleton<ModelManager>.Instance.ItemStatMaster[int.Parse(id)].hp;

			return hp + self.hp_bonus.Value;
		}
		
		public static System.IObservable<int> ObserveHp(this ReactivePbItem self)
		{
			return self.item_level.Select(_ => GetHp(self));
		}
		
		public static int GetBubble(this ReactivePbItem self)
		{
			return ItemMasterController.Get(Singleton<ModelManager>.Instance.ItemsMaster, self.item_id).bubble;
		}
		
		public static int GetSpeed(this ReactivePbItem self)
		{
			return ItemMasterController.Get(Singleton<ModelManager>.Instance.ItemsMaster, self.item_id).speed;
		}

		public static int GetWaterRange(this ReactivePbItem self)
		{
			return ItemMasterController.Get(Singleton<ModelManager>.Instance.ItemsMaster, self.item_id).water;
		}

		public static int GetSellingPrice(this ReactivePbItem self)
		{
			// The row is read with TryGetValue, so any key missing from ItemStatMaster, including
			// ones built from class_id 0, yields 0.
			var typevalue = GetItemTypeValue(self.GetMaster().type);
			var id = string.Format("{0}{1}", typevalue, self.class_id);

			ItemStatMaster result;

			if (Singleton<ModelManager>.Instance.ItemStatMaster.TryGetValue(int.Parse(id), out result))
			{
				return result.selling_price;
			}
			return 0;
		}

		public static bool IsEquipment(this ReactivePbItem self)
		{
			return Singleton<ModelManager>.Instance.IsPartsItem(self.item_id);
		}
		
		public static bool IsMaterial(this ReactivePbItem self)
		{
			return Singleton<ModelManager>.Instance.IsMaterialItem(self.item_id);
		}

		public static bool IsStatsItem(this ReactivePbItem self)
		{
			return Singleton<ModelManager>.Instance.IsStatsItem(self.item_id);
		}

		/// <summary>
		/// Returns the attack gained by swapping this item in for the one in the same slot of the
		/// current character.
		/// </summary>
		public static int GetChangeAttack(ReactivePbItem self)
		{
			if (self.class_id == 0)
				return 0;

			ReactivePbItem item = null;
			if (GetPartIdx(self) != 0)
				item = Singleton<ModelManager>.Instance.InventoryRecords[GetPartIdx(self)];

			// item stays null when GetPartIdx gives 0; GetAttack is an extension that returns 0
			// for null, so the result is then self's full attack, e.g. 30 - 0 = 30.
			int old_atk = item.GetAttack();
			int new_atk = self.GetAttack();
			int changevalue = new_atk - old_atk;

			return changevalue;
		}

		public static int GetChangeHp(ReactivePbItem self)
		{
			if (self.class_id == 0)
				return 0;

			ReactivePbItem item = null;
			if (GetPartIdx(self) != 0)
				item = Singleton<ModelManager>.Instance.InventoryRecords[GetPartIdx(self)];

			// As in GetChangeAttack, a null item counts as 0 HP.
			int old_Hp = item.GetHp();
			int new_Hp = self.GetHp();
			int changevalue = new_Hp - old_Hp;

			return changevalue;
		}

		public static int GetSkillMasterValue(int skill_id, int skill_level = 1)
		{
			// The key concatenates id and level as text: skill 12 at level 1 becomes "121", then
			// 121.
			int skill = int.Parse(string.Format("{0}{1}", skill_id, skill_level));
			int value = Singleton<ModelManager>.Instance.SkillMaster[skill].value;

			return value;
		}

		public static int GetSkillValue(this ReactivePbItem self, SkillType _type)
		{
			int value = 0;
			int skill_type = (int)_type;
			// Every matching entry adds the level-1 value again, so a skill listed twice counts
			// double.
			for (int i = 0, skillCount = self.skills.Count; i < skillCount; i++)
			{
				if (self.skills[i] == skill_type)
				{
					// 1 from skill_level.
					value += GetSkillMasterValue(skill_type, 1);
				}
			}
			return value;
		}

		/// <summary>
		/// Maps a type name to the leading digit of ItemStatMaster keys; names outside the switch
		/// give 0.
		/// </summary>
		static int GetItemTypeValue(string typename)
		{
			int value = 0;

			switch (typename)
			{
				case "bubble":
					value = 1;
					break;
				case "hat":
					value = 2;
					break;
				case "wing":
					value = 3;
					break;
				case "sha":
					value = 4;
					break;
				case "material":
					value = 5;
					break;
				default:
					break;
			}

			return value;
		}

		/// <summary>
		/// Finds the inventory index equipped in the current character's slot of the same type;
		/// material, sha and any other type give 0, which callers read as nothing to compare.
		/// </summary>
		static int GetPartIdx(ReactivePbItem self)
		{
			var typestring = ItemMasterController.Get(Singleton<ModelManager>.Instance.ItemsMaster, self.item_id).type;

			var record = ReactivePbCharacterController.Current(Singleton<ModelManager>.Instance.CharacterStatusRecords);

			int idx = 0;

			switch (typestring)
			{
				case "bubble":
					idx = ReactivePbCharacterController.GetBubbleItemIndex(record);
					break;
				case "hat":
					idx = ReactivePbCharacterController.GetHatItemIndex(record);
					break;
				case "wing":
					idx = ReactivePbCharacterController.GetWingItemIndex(record);
					break;
				case "material":
					idx = 0;
					break;
				default:
					break;
			}

			return idx;
		}
	}
}
