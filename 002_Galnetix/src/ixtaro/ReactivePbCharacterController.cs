/*
 * Extension methods that read and change a ReactivePbCharacter's equipment and derive its stats,
 * with all shared data taken from ModelManager.Instance (inventory, master tables, active
 * character). Equipment lives in five reactive item properties: EquipItem moves items between them
 * and InventoryRecords, and the Get and Observe helpers read them, with 0 standing for an empty
 * slot. Base stats add a puzzle-growth row chosen by enhanced level to level-growth data. Part
 * stats sum the equipped items, and the experience helpers read the level-exp table for the
 * current level. Each Observe method turns property changes into a fresh call of the matching
 * getter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using ixtaro;
using MVP;
using Galnetix;
using UnityEngine;

namespace ixtaro
{
	/// <summary>
	/// Holds no state of its own; every method reads either its receiver or the
	/// ModelManager.Instance singleton, so results follow whatever that singleton holds at call
	/// time.
	/// </summary>
	public static class ReactivePbCharacterController
	{
        public static int PuzzleCount(this ReactivePbCharacter self)
        {
            // Delegates to the user controller, passing the user status record and this
            // character's char_id.
            return ReactivePbUserController.GetPuzzleCount(ModelManager.Instance.UserStatusRecord, self.char_id.Value);
        }


		// PuzzleGrowthMaster(TsurasaTable) shortcut
		public static CharacterPuzzleGrowthMaster PuzzleGrowthInfo(this ReactivePbCharacter self)
		{
			// The growth row is chosen by both char_id and char_enhanced_level, so it changes when
			// either property changes.
			return CharacterPuzzleGrowthMasterController.Get(ModelManager.Instance.CharactersPuzzleGrowthsMaster, self.char_id.Value, self.char_enhanced_level.Value);
		}


		// LevelGrowthMaster(TsurasaTable) shortcut
		public static CharacterLevelGrowthMaster LevelGrowthInfo(this ReactivePbCharacter self)
		{
			// This row is looked up by char_level alone; char_id is not passed here, unlike the
			// level-growth calls in GetHp and GetAttack.
			return CharacterLevelGrowthMasterController.Get(ModelManager.Instance.CharacterLevelGrowthsMaster, self.char_level.Value);
		}


#region // Change equipments

		/// <summary>
		/// Changes the parts.
		/// </summary>
		/// <param name="self"></param>
		/// <param name="item_index">Item index you equip.</param>
		/// <param name="slot_type">Slot type you change</param>
        public static void EquipItem(this ReactivePbCharacter self, int item_index, SlotType slot_type)
        {
            // Returns null only for slot types outside the five cosmetic slots, including ST_UNEQUIPPED;
            // the call then logs and changes nothing.
            var item = _getItem(self, slot_type);
            if (item == null)
            {
                Debug.LogWarning("Unexpected type has thrown : " + slot_type);
                return;
            }

            // 現在の装備が外れる場合、インベントリに入れ直す
            if (item.Value != null)
            {
            	// The outgoing item goes back into InventoryRecords under its item_idx before the
            	// lookup below. Passing the index of the item already in this slot therefore finds
            	// it there again and equips it again.
            	ModelManager.Instance.InventoryRecords.Add(item.Value.item_idx, item.Value);
            	// Equipping to SlotType.ST_UNEQUIPPED marks the outgoing item as unequipped on this
            	// character slot.
            	ReactivePbItemController.Equip(item.Value, self.char_slot.Value, SlotType.ST_UNEQUIPPED);
            }

            // A null result, for example when item_index is not in InventoryRecords, sends control
            // to the else branch, which leaves the slot empty.
            var new_item = ReactivePbItemController.Get(ModelManager.Instance.InventoryRecords, item_index);

            if (new_item != null)
            {
                // The slot property is set before the inventory removal and the Equip call, so
                // subscribers to this slot see the new item while it is still listed in
                // InventoryRecords.
                item.Value = new_item;
                ModelManager.Instance.InventoryRecords.Remove(item_index);
                // Equip receives this character's char_slot and the target slot type, the same
                // pair that was used above with ST_UNEQUIPPED for the outgoing item.
                ReactivePbItemController.Equip(new_item, self.char_slot.Value, slot_type);
            }
            else
            {
                // An index that is not found acts as an unequip: the old item is already back in
                // inventory, and Get*ItemIndex for this slot now returns 0.
                item.Value = null;
            }
        }

        /// <summary>
        /// Maps a slot type to its reactive field; ST_BACKGROUND is the background field and ST_BUBBLE is the
        /// bubble field.
        /// </summary>
        static IReactiveProperty<ReactivePbItem> _getItem(this ReactivePbCharacter self, SlotType slot_type)
        {
            switch (slot_type)
            {
            case SlotType.ST_BACKGROUND: return self.background;
            case SlotType.ST_BUBBLE: return self.bubble;
            case SlotType.ST_HAT: return self.hat;
            case SlotType.ST_SHA: return self.sha;
            case SlotType.ST_WING: return self.wing;
            // This null is the value EquipItem checks for before it touches the inventory.
            default: return null;
            }
        }


        /// <summary>
        /// Gets the type of current using item.
        /// </summary>
        /// <returns>If 0 returned, it means the item is not being used.</returns>
        public static SlotType GetItemUsage(this ReactivePbCharacter self, int item_index)
        {
            // Checks run in this fixed order and the first match wins; index 0 also matches any
            // empty slot, so 0 returns ST_HAT when no hat is worn.
            if (self.GetHatItemIndex() == item_index) return SlotType.ST_HAT;
            // Wing is checked before background, bubble and sha, so an index present in several
            // slots reports the first of these.
            if (self.GetWingItemIndex() == item_index) return SlotType.ST_WING;
            if (self.GetBackgroundItemIndex() == item_index) return SlotType.ST_BACKGROUND;
            if (self.GetBubbleItemIndex() == item_index) return SlotType.ST_BUBBLE;
            if (self.GetShashashaItemIndex() == item_index) return SlotType.ST_SHA;
            // Returned when no slot holds item_index; it is also the value EquipItem treats as the
            // unequipped marker.
            return SlotType.ST_UNEQUIPPED;
        }


        /// <summary>
        /// An empty slot yields 0, the sentinel that GetItemUsage and GetEquipmentItemIndex compare
        /// against.
        /// </summary>
        public static int GetHatItemIndex(this ReactivePbCharacter self)
        {
            return self.hat.Value != null ? self.hat.Value.item_idx : 0;
        }

        /// <summary>
        /// Returns the hat property's current item, or null when no hat is worn.
        /// </summary>
        public static ReactivePbItem GetHatItem(this ReactivePbCharacter self)
        {
            return self.hat.Value != null ? self.hat.Value : null;
        }

        /// <summary>
        /// Returns item_id, whereas GetHatItemIndex returns item_idx; both fall back to 0 for an
        /// empty slot.
        /// </summary>
        public static int GetHatItemId(this ReactivePbCharacter self)
        {
            return self.hat.Value != null ? self.hat.Value.item_id : 0;
        }

        public static IObservable<int> ObserveHatItemId(this ReactivePbCharacter self)
        {
            // Each emission of hat is mapped by reading hat.Value again through GetHatItemId, so a
            // null hat emits 0 instead of throwing.
            return self.hat.Select(_ => self.GetHatItemId());
        }

        public static IObservable<int> ObserveHatItemIndex(this ReactivePbCharacter self)
        {
            return self.hat.Select(_ => self.GetHatItemIndex());
        }

        public static IObservable<ReactivePbItem> ObserveHatItem(this ReactivePbCharacter self)
        {
            // Exposes the property directly, so subscribers receive null when the slot is emptied.
            return self.hat;
        }

        public static int GetBubbleItemIndex(this ReactivePbCharacter self)
        {
            // The bubble slot follows the same 0-when-empty rule as the hat slot.
            return self.bubble.Value != null ? self.bubble.Value.item_idx : 0;
        }

        public static ReactivePbItem GetBubbleItem(this ReactivePbCharacter self)
        {
            return self.bubble.Value != null ? self.bubble.Value : null;
        }

        public static int GetBubbleItemId(this ReactivePbCharacter self)
        {
            return self.bubble.Value != null ? self.bubble.Value.item_id : 0;
        }

        public static IObservable<int> ObserveBubbleItemId(this ReactivePbCharacter self)
        {
            // Maps each bubble change to the current bubble id, or 0 when the slot is empty.
            return self.bubble.Select(_ => self.GetBubbleItemId());
        }

        public static IObservable<int> ObserveBubbleItemIndex(this ReactivePbCharacter self)
        {
            return self.bubble.Select(_ => self.GetBubbleItemIndex());
        }

        public static IObservable<ReactivePbItem> ObserveBubbleItem(this ReactivePbCharacter self)
        {
            return self.bubble;
        }

        public static int GetWingItemIndex(this ReactivePbCharacter self)
        {
            // The wing slot follows the same 0-when-empty rule as the hat slot.
            return self.wing.Value != null ? self.wing.Value.item_idx : 0;
        }

        public static ReactivePbItem GetWingItem(this ReactivePbCharacter self)
        {
            return self.wing.Value != null ? self.wing.Value : null;
        }

        public static int GetWingItemId(this ReactivePbCharacter self)
        {
            return self.wing.Value != null ? self.wing.Value.item_id : 0;
        }

        public static IObservable<int> ObserveWingItemId(this ReactivePbCharacter self)
        {
            return self.wing.Select(_ => self.GetWingItemId());
        }

        public static IObservable<int> ObserveWingItemIndex(this ReactivePbCharacter self)
        {
            return self.wing.Select(_ => self.GetWingItemIndex());
        }

        public static IObservable<ReactivePbItem> ObserveWingItem(this ReactivePbCharacter self)
        {
            return self.wing;
        }

        public static int GetBackgroundItemIndex(this ReactivePbCharacter self)
        {
            // The background slot follows the same 0-when-empty rule as the hat slot.
            return self.background.Value != null ? self.background.Value.item_idx : 0;
        }

        public static ReactivePbItem GetBackgroundItem(this ReactivePbCharacter self)
        {
            return self.background.Value != null ? self.background.Value : null;
        }

        public static int GetBackgroundItemId(this ReactivePbCharacter self)
        {
            return self.background.Value != null ? self.background.Value.item_id : 0;
        }

        public static IObservable<int> ObserveBackgroundItemId(this ReactivePbCharacter self)
        {
            return self.background.Select(_ => self.GetBackgroundItemId());
        }

        public static IObservable<int> ObserveBackgroundItemIndex(this ReactivePbCharacter self)
        {
            return self.background.Select(_ => self.GetBackgroundItemIndex());
        }

        public static int GetShashashaItemIndex(this ReactivePbCharacter self)
        {
            // Reads the sha property, the slot that EquipItem reaches through ST_SHA.
            return self.sha.Value != null ? self.sha.Value.item_idx : 0;
        }

        public static ReactivePbItem GetShashashaItem(this ReactivePbCharacter self)
        {
            return self.sha.Value != null ? self.sha.Value : null;
        }

        public static int GetShashashaItemId(this ReactivePbCharacter self)
        {
            return self.sha.Value != null ? self.sha.Value.item_id : 0;
        }

        public static IObservable<int> ObserveShashashaItemId(this ReactivePbCharacter self)
        {
            return self.sha.Select(_ => self.GetShashashaItemId());
        }

        public static IObservable<int> ObserveShashashaItemIndex(this ReactivePbCharacter self)
        {
            return self.sha.Select(_ => self.GetShashashaItemIndex());
        }

        public static IObservable<ReactivePbItem> ObserveShashashaItem(this ReactivePbCharacter self)
        {
            return self.sha;
        }



		// for GameKernel.ActiveCharacter
		public static ReactivePbCharacter Current(this ReactiveDictionary<int, ReactivePbCharacter> self)
		{
			// Ignores the receiver dictionary and returns ModelManager's active character, so the
			// result is the same whichever dictionary it is called on.
			return ModelManager.Instance.ActiveCharacter.Value;
		}


		// for GameKernel.ActiveCharacter
		public static IObservable<ReactivePbCharacter> ObserveCurrent(this ReactiveDictionary<int, ReactivePbCharacter> self)
		{
			// Like Current, this ignores the receiver and exposes the active-character property
			// itself.
			return ModelManager.Instance.ActiveCharacter;
		}

        public static bool IsCharacterAvailable(this ReactiveDictionary<int, ReactivePbCharacter> self, int character_id)
        {
            // The dictionary is keyed by slot, so the character id is first converted to a slot
            // index through ModelManager.
            return self.ContainsKey(ModelManager.Instance.GetSlotIndexFromCharacterId(character_id));
        }

        public static ReactivePbCharacter Get(this ReactiveDictionary<int, ReactivePbCharacter> self, int slot_id)
        {
            ReactivePbCharacter ret_chara;
            // A missing slot is not thrown: the exception object is only passed to the warning
            // log, and null is returned.
            if (self.TryGetValue(slot_id, out ret_chara))
            {
                return ret_chara;
            }
            else
            {
                Debug.LogWarning(new System.ArgumentOutOfRangeException("slot_id:" + slot_id));
                return null;
            }
        }

        public static int GetSkillMasterValue(int skill_id, int skill_level = 1)
        {

            // The master id is the decimal digits of skill_id followed by those of skill_level:
            // skill_id 12 at level 3 gives "123", then 123. A concatenation above int.MaxValue,
            // such as 300000000 with level 1, makes int.Parse throw OverflowException.
            var Id = int.Parse(string.Format("{0}{1}", skill_id, skill_level));
            Galnetix.SkillMaster master = ModelManager.Instance.SkillMaster[Id];
            // Returns the value field of the SkillMaster row stored under that combined id.
            return master.value;
        }
		//JupiterXTsurasa
		public static int GetHp(this ReactivePbCharacter self, int level = -1, int enhanced_level = -1)
		{
			// Any negative argument, including the default -1, means "use the character's current
			// value"; 0 is used as given.
			if(level < 0) level = self.char_level.Value;
			if(enhanced_level < 0) enhanced_level = self.char_enhanced_level.Value;

			// HP is the puzzle-growth hp at enhanced_level plus the leveled HP for char_id at
			// level. For example, a row hp of 100 and a leveled HP of 250 give 350.
			return
				CharacterPuzzleGrowthMasterController.Get(ModelManager.Instance.CharactersPuzzleGrowthsMaster,     self.char_id.Value, enhanced_level).hp +
				CharacterLevelGrowthMasterController.GetLeveledHP(ModelManager.Instance.CharacterLevelGrowthsMaster, self.char_id.Value, level);
		}

        //海月スキル用
        public static int GetSkillValue(this ReactivePbCharacter self, int _type)
        {
            // Sums the level-1 master value once for each matching entry in the bubble, hat and
            // wing skill lists; the background and sha slots are not examined. If _type 5 appears
            // twice in the hat and once in the wing, the result is three times the value of master
            // id 51.
            int value = 0;

            var bubble = self.bubble.Value;
            if (bubble != null) {
                int count1 = bubble.skills.Count;
                for (int i = 0; i < count1; i++)
                    if (bubble.skills[i] == _type) value += GetSkillMasterValue(_type);
            }
            var hat = self.hat.Value;
            if (hat != null) {
                int count2 = hat.skills.Count;
                for (int i = 0; i < count2; i++)
                    if (hat.skills[i] == _type)
                        value += GetSkillMasterValue(_type);
            }
            var wing = self.wing.Value;
            if (wing != null) {
                int count3 = wing.skills.Count;
                for (int i = 0; i < count3; i++)
                    if (wing.skills[i] == _type) value += GetSkillMasterValue(_type);
            }
            return value;
        }
        public static int GetSkillValue(this ReactivePbCharacter self, Galnetix.SkillType _type)
        {
            int value = 0;
            // Same summation as the int overload, using the enum's underlying integer as both the
            // skill id to match and the master id prefix.
            int ntype = (int)_type;

            var bubble = self.bubble.Value;
            if (bubble != null) {
                int count1 = bubble.skills.Count;
                for (int i = 0; i < count1; i++)
                    if (bubble.skills[i] == ntype) value += GetSkillMasterValue(ntype);
            }
            var hat = self.hat.Value;
            if (hat != null) {
                int count2 = hat.skills.Count;
                for (int i = 0; i < count2; i++)
                    if (hat.skills[i] == ntype)
                        value += GetSkillMasterValue(ntype);
            }
            var wing = self.wing.Value;
            if (wing != null) {
                int count3 = wing.skills.Count;
                for (int i = 0; i < count3; i++)
                    if (wing.skills[i] == ntype) value += GetSkillMasterValue(ntype);
            }
            return value;
        }

		public static IObservable<int> ObserveHp(this ReactivePbCharacter self)
		{
			// Recomputes whenever either level property emits. The emitted values are discarded,
			// and GetHp runs with its defaults, so it reads both properties again at that moment.
			return Observable.Merge
			(
				self.char_enhanced_level.AsUnitObservable(),
				self.char_level.AsUnitObservable()
			).Select(_ => GetHp(self));
		}


		//JupiterXTsurasa
		public static int GetAttack(this ReactivePbCharacter self, int level = -1, int enhanced_level = -1)
		{
			if(level < 0) level = self.char_level.Value;
			if(enhanced_level < 0) enhanced_level = self.char_enhanced_level.Value;

			// Follows the same sum as GetHp, using the row's atk plus the leveled attack from the
			// level-growth master.
			return
				CharacterPuzzleGrowthMasterController.Get(ModelManager.Instance.CharactersPuzzleGrowthsMaster,     self.char_id.Value, enhanced_level).atk +
				CharacterLevelGrowthMasterController.GetLeveledAttack(ModelManager.Instance.CharacterLevelGrowthsMaster, self.char_id.Value, level);
		}


		public static IObservable<int> ObserveAttack(this ReactivePbCharacter self)
		{
			return Observable.Merge
			(
				self.char_enhanced_level.AsUnitObservable(),
				self.char_level.AsUnitObservable()
			).Select(_ => GetAttack(self));
		}


		//JupiterXTsurasa
		public static int GetMinWaterRange(this ReactivePbCharacter self, int level = -1, int enhanced_level = -1)
		{
			if(level < 0) level = self.char_level.Value;
			if(enhanced_level < 0) enhanced_level = self.char_enhanced_level.Value;

			// Returns min_water from the puzzle-growth row for char_id at enhanced_level.
			return CharacterPuzzleGrowthMasterController.Get(ModelManager.Instance.CharactersPuzzleGrowthsMaster, self.char_id.Value, enhanced_level).min_water;
		}


		/// <summary>
		/// Re-reads the minimum water range whenever either char_enhanced_level or char_level
		/// emits.
		/// </summary>
		public static IObservable<int> ObserveMinWaterRange(this ReactivePbCharacter self)
		{
			return Observable.Merge
			(
				self.char_enhanced_level.AsUnitObservable(),
				self.char_level.AsUnitObservable()
			).Select(_ => GetMinWaterRange(self));
		}


		//JupiterXTsurasa
		public static int GetMaxWaterRange(this ReactivePbCharacter self, int level = -1, int enhanced_level = -1)
		{
			if(level < 0) level = self.char_level.Value;
			if(enhanced_level < 0) enhanced_level = self.char_enhanced_level.Value;
			return CharacterPuzzleGrowthMasterController.Get(ModelManager.Instance.CharactersPuzzleGrowthsMaster, self.char_id.Value, enhanced_level).max_water;
		}


		public static IObservable<int> ObserveMaxWaterRange(this ReactivePbCharacter self)
		{
			return Observable.Merge
			(
				self.char_enhanced_level.AsUnitObservable(),
				self.char_level.AsUnitObservable()
			).Select(_ => GetMaxWaterRange(self));
		}


		//JupiterXTsurasa
		public static int GetMinBubble(this ReactivePbCharacter self, int level = -1, int enhanced_level = -1)
		{
			if(level < 0) level = self.char_level.Value;
			if(enhanced_level < 0) enhanced_level = self.char_enhanced_level.Value;

			// Returns min_bubble from the same puzzle-growth row used by the other range getters.
			return CharacterPuzzleGrowthMasterController.Get(ModelManager.Instance.CharactersPuzzleGrowthsMaster, self.char_id.Value, enhanced_level).min_bubble;
		}


		public static IObservable<int> ObserveMinBubble(this ReactivePbCharacter self)
		{
			return Observable.Merge
			(
				self.char_enhanced_level.AsUnitObservable(),
				self.char_level.AsUnitObservable()
			).Select(_ => GetMinBubble(self));
		}


		//JupiterXTsurasa
		public static int GetMaxBubble(this ReactivePbCharacter self, int level = -1, int enhanced_level = -1)
		{
			if(level < 0) level = self.char_level.Value;
			if(enhanced_level < 0) enhanced_level = self.char_enhanced_level.Value;

			return CharacterPuzzleGrowthMasterController.Get(ModelManager.Instance.CharactersPuzzleGrowthsMaster, self.char_id.Value, enhanced_level).max_bubble;
		}


		public static IObservable<int> ObserveMaxBubble(this ReactivePbCharacter self)
		{
			return Observable.Merge
			(
				self.char_enhanced_level.AsUnitObservable(),
				self.char_level.AsUnitObservable()
			).Select(_ => GetMaxBubble(self));
		}


		//JupiterXTsurasa
		public static int GetMinSpeed(this ReactivePbCharacter self, int level = -1, int enhanced_level = -1)
		{
			if(level < 0) level = self.char_level.Value;
			if(enhanced_level < 0) enhanced_level = self.char_enhanced_level.Value;

			// Returns min_speed from the puzzle-growth row for char_id at enhanced_level.
			return CharacterPuzzleGrowthMasterController.Get(ModelManager.Instance.CharactersPuzzleGrowthsMaster, self.char_id.Value, enhanced_level).min_speed;
		}


		public static IObservable<int> ObserveMinSpeed(this ReactivePbCharacter self)
		{
			return Observable.Merge
			(
				self.char_enhanced_level.AsUnitObservable(),
				self.char_level.AsUnitObservable()
			).Select(_ => GetMinSpeed(self));
		}


		//JupiterXTsurasa
		public static int GetMaxSpeed(this ReactivePbCharacter self, int level = -1, int enhanced_level = -1)
		{
			if(level < 0) level = self.char_level.Value;
			if(enhanced_level < 0) enhanced_level = self.char_enhanced_level.Value;

			return CharacterPuzzleGrowthMasterController.Get(ModelManager.Instance.CharactersPuzzleGrowthsMaster, self.char_id.Value, enhanced_level).max_speed;
		}


		public static IObservable<int> ObserveMaxSpeed(this ReactivePbCharacter self)
		{
			return Observable.Merge
			(
				self.char_enhanced_level.AsUnitObservable(),
				self.char_level.AsUnitObservable()
			).Select(_ => GetMaxSpeed(self));
		}


		//JupiterXTsurasa
		public static float GetCritical(this ReactivePbCharacter self, int level = -1, int enhanced_level = -1)
		{
			if(level < 0) level = self.char_level.Value;
			if(enhanced_level < 0) enhanced_level = self.char_enhanced_level.Value;

			// Unlike the other stat getters this returns float, the type of the row's critical
			// field.
			return CharacterPuzzleGrowthMasterController.Get(ModelManager.Instance.CharactersPuzzleGrowthsMaster, self.char_id.Value, enhanced_level).critical;
		}


		public static IObservable<float> ObserveCritical(this ReactivePbCharacter self)
		{
			return Observable.Merge
			(
				self.char_enhanced_level.AsUnitObservable(),
				self.char_level.AsUnitObservable()
			).Select(_ => GetCritical(self));
		}





		//JupiterXTsurasa
		public static int GetPartsAttack(this ReactivePbCharacter self)
		{
			// Sums over the background, hat, wing and bubble items only; the trailing null from
			// _equipments adds 0. With a hat giving 10 and a wing giving 5, the result is 15.
			return _equipments(self).Sum(item => item != null ? ReactivePbItemController.GetAttack(item) : 0);
		}


		public static IObservable<int> ObservePartsAttack(this ReactivePbCharacter self)
		{
			// Recomputes on any change signalled by ObserveEquipmentChanged, which includes the
			// sha slot.
			return self.ObserveEquipmentChanged().Select(_ => GetPartsAttack(self));
		}


		//JupiterXTsurasa
		public static int GetPartsHp(this ReactivePbCharacter self)
		{
			// Sums item HP the same way as GetPartsAttack, over the same four slots.
			return _equipments(self).Sum(item => item != null ? ReactivePbItemController.GetHp(item) : 0);
		}


		public static IObservable<int> ObservePartsHp(this ReactivePbCharacter self)
		{
			return self.ObserveEquipmentChanged().Select(_ => GetPartsHp(self));
		}


		//JupiterXTsurasa
		public static int GetPartsBubble(this ReactivePbCharacter self)
		{
			return _equipments(self).Sum(item => item != null ? ReactivePbItemController.GetBubble(item) : 0);
		}


		public static IObservable<int> ObservePartsBubble(this ReactivePbCharacter self)
		{
			return self.ObserveEquipmentChanged().Select(_ => GetPartsBubble(self));
		}


		//JupiterXTsurasa
		public static int GetPartsSpeed(this ReactivePbCharacter self)
		{
			return _equipments(self).Sum(item => item != null ? ReactivePbItemController.GetSpeed(item) : 0);
		}


		public static IObservable<int> ObservePartsSpeed(this ReactivePbCharacter self)
		{
			return self.ObserveEquipmentChanged().Select(_ => GetPartsSpeed(self));
		}


		//JupiterXTsurasa
		public static int GetPartsWaterRange(this ReactivePbCharacter self)
		{
			// Sums each item's water range the same way as GetPartsAttack, with empty slots
			// contributing nothing.
			return _equipments(self).Sum(item => item != null ? ReactivePbItemController.GetWaterRange(item) : 0);
		}


		public static IObservable<int> ObservePartsWaterRange(this ReactivePbCharacter self)
		{
			return self.ObserveEquipmentChanged().Select(_ => GetPartsWaterRange(self));
		}


		/// <summary>
		/// Yields the non-null items in the order background, hat, wing, bubble, then one trailing
		/// null. A null character yields nothing, so the callers' Sum returns 0.
		/// </summary>
		static IEnumerable<ReactivePbItem> _equipments(this ReactivePbCharacter self)
		{
			if (self == null) yield break;

			ReactivePbItem inven = null;

			if (null != (inven = self.background.Value)) yield return inven;
			if (null != (inven = self.hat.Value)) yield return inven;
			if (null != (inven = self.wing.Value)) yield return inven;
			if (null != (inven = self.bubble.Value)) yield return inven;

			// This final null is always produced, which is why every Sum lambda above checks for
			// null.
			yield return null;
		}


		/// <summary>
		/// ステータス変更にかかわってくる装備が一つでもあったら通知が飛ぶ
		/// </summary>
		/// <param name="self"></param>
		/// <returns></returns>
		public static IObservable<Unit> ObserveEquipmentChanged(this ReactivePbCharacter self)
		{
			// Emits one Unit for each emission of any of the five index observables; switching a
			// single slot from one item to another produces one notification.
			return Observable.Merge
			(
				self.ObserveHatItemIndex(),
				self.ObserveWingItemIndex(),
				self.ObserveBackgroundItemIndex(),
				self.ObserveBubbleItemIndex(),
				self.ObserveShashashaItemIndex()
			).AsUnitObservable();
		}

		/// <summary>
		/// Takes the slot type as an int. An unknown type returns 0, the same value as an empty
		/// slot, so callers cannot tell the two cases apart.
		/// </summary>
		public static int GetEquipmentItemIndex(this ReactivePbCharacter self, int type)
		{
			switch (type)
			{
			case (int)SlotType.ST_HAT: return self.hat.Value != null ? self.hat.Value.item_idx : 0;
			case (int)SlotType.ST_BUBBLE: return self.bubble.Value != null ? self.bubble.Value.item_idx : 0;
			case (int)SlotType.ST_BACKGROUND: return self.background.Value != null ? self.background.Value.item_idx : 0;
			case (int)SlotType.ST_WING: return self.wing.Value != null ? self.wing.Value.item_idx : 0;
			case (int)SlotType.ST_SHA: return self.sha.Value != null ? self.sha.Value.item_idx : 0;
			default: return 0;
			}
		}

		public static ReactivePbCharacter GetBySlotId(this ReactiveDictionary<int, ReactivePbCharacter> self, int slot_id)
		{
			// Uses the indexer directly, with none of the TryGetValue fallback and warning that
			// Get provides.
			return self[slot_id];
		}


		public static ReactivePbCharacter GetByCharacterId(this ReactiveDictionary<int, ReactivePbCharacter> self, int character_id)
		{
			ReactivePbCharacter chara = null;

			// Converts the character id to a slot index the same way IsCharacterAvailable does; a
			// missing slot logs a warning and returns null.
			var slot_index = ModelManager.Instance.GetSlotIndexFromCharacterId(character_id);
			if (self.TryGetValue(slot_index, out chara))
			{
				return chara;
			}
			else
			{
				Debug.LogWarning("Unable to get info character number of " + character_id);
				return null;
			}
		}


		/// <summary>
		/// Gets the level part exp.
		/// </summary>
		/// <returns>The part exp.</returns>
		public static int GetPartialExp(this ReactivePbCharacter character)
		{
			CharacterLevelExpMaster master;
			// The exp table is keyed by level. Partial exp is total exp minus accureexp_min: at a
			// level whose accureexp_min is 400, a char_exp of 460 gives 60.
			if (ModelManager.Instance.CharacterLevelExpMaster.TryGetValue(character.char_level.Value, out master))
			{
				return character.char_exp.Value - master.accureexp_min;
			}
			else
			{
				Debug.LogWarning("Invalid level range has given to obtaining partial exp");
				return 0;
			}
		}

		public static int GetPartialGoalExp(this ReactivePbCharacter character)
		{
			CharacterLevelExpMaster master;
			if (ModelManager.Instance.CharacterLevelExpMaster.TryGetValue(character.char_level.Value, out master))
			{
				// Returns the row's exp field as the goal for the current level.
				return master.exp;
			}
			else
			{
				Debug.LogWarning("Invalid level range has given to obtaining partial exp to next leveled up");
				return 0;
			}
		}


		public static float GetPartialExpRatio(this ReactivePbCharacter character)
		{
			CharacterLevelExpMaster master;
			if (ModelManager.Instance.CharacterLevelExpMaster.TryGetValue(character.char_level.Value, out master))
			{
				// Divides by accureexp_max minus accureexp_min rather than by master.exp; with min
				// 400, max 600 and partial 60 the ratio is 0.3. Equal min and max give float
				// Infinity, or NaN when partial is 0, rather than an exception.
				return (float)GetPartialExp(character) / (float)(master.accureexp_max - master.accureexp_min);
			}
			else
			{
				// level max
				return 1;
			}

		}


		public static IObservable<int> ObservePartialExp(this ReactivePbCharacter character)
		{
			// Emits only when char_exp changes; a change to char_level alone does not trigger a
			// new value.
			return character.char_exp.Select(_ => GetPartialExp(character));
		}


		public static IObservable<int> ObservePartialGoalExp(this ReactivePbCharacter character)
		{
			return character.char_exp.Select(_ => GetPartialGoalExp(character));
		}


		public static IObservable<float> ObservePartialExpRatio(this ReactivePbCharacter character)
		{
			// Like ObservePartialExp, this re-reads the level row on each char_exp change.
			return character.char_exp.Select(_ => GetPartialExpRatio(character));
		}
	}
}

#endregion
