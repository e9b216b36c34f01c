/*
 * Helpers for the match lobby state, a reactive match update that holds a list of reactive slots.
 * Some helpers summarise the slots: readiness, free places, the unlocked count and the local
 * player's slot. Set_SlotReset writes defaults into one slot, and the Observe helpers expose
 * per-frame readiness and a chosen slot as streams. Locked slots are skipped when counting or
 * checking readiness.
 */
using ixtaro;
using System;
using UniLinq;
using UnityEngine;
using UniRx;

namespace ixtaro
{
	public static class ReactivePVPGameStateController
	{	//関数の第一引数の型が拡張したい型になります。
		public static void Set(this ReactiveProperty<Galnetix.PVPGameState> pvpgame_state, Galnetix.PVPGameState state) 
		{ 
			pvpgame_state.Value = state; 
		}

		/// <summary>
		/// The result array is sized from the current slot count, resized when that count changes, and
		/// otherwise reused on every frame, so subscribers share one array that is overwritten each update.
		/// </summary>
		public static IObservable<bool[]> Observe_AllReady(this ReactiveProperty<ReactiveSCMatchUpdate> self)
		{
			bool[] result = new bool[self.Value.slots.Count];
			return UniRx.Observable.EveryUpdate().Select(_ =>
			{
				// The array is replaced only when the slot count changes, so a subscriber holding
				// an earlier array stops seeing updates after a resize.
				if (result.Length != self.Value.slots.Count)
					result = new bool[self.Value.slots.Count];
				for (int i = 0; i < self.Value.slots.Count; i++)
				{
					// Reads the raw ready value without readySpecified, and includes locked slots.
					result[i] = self.Value.slots[i].ready.Value;
				}

				return result;
			});
		}

		public static bool Is_EmptySlot(this ReactiveSCMatchUpdate pvpgame_state)
		{
			var slots = pvpgame_state.slots;
			// Returns true as soon as an unlocked slot has available set; an empty list, or one
			// where every slot is locked, gives false.
			for (int i = 0; i < pvpgame_state.slots.Count; i++)
			{
				if (slots[i].locked.Value)
					continue;

				if (!slots[i].available.Value)
					continue;

				return true;
			}
			return false;
		}

		public static bool Is_AllReady(this ReactiveSCMatchUpdate self)
		{
			bool ready = true;

			for (int i = 0; i < self.slots.Count; i++)
			{
				if (self.slots[i].locked.Value)
					continue;

				// An unlocked slot still marked available counts as not ready; otherwise the
				// slot's ready value decides. Example: slots locked, ready, available end false at
				// the third. If every slot is locked, the initial true is returned.
				ready = self.slots[i].available.Value ? false : self.slots[i].ready.Value;
				if (!ready)
					break;

			}

			return ready;
		}

		public static ReactiveMatchSlotInfo Get_MySlot(this ReactiveProperty<ReactiveSCMatchUpdate> self)
		{
			// When no slot is marked me, Get_MySlotIndex returns 0, so this returns the first slot
			// rather than null; null comes only from an empty list.
			if (self.Value.slots.Count == 0)
				return null;

			return self.Value.slots[self.Get_MySlotIndex()];
		}

		public static int	Get_SlotCount(this ReactiveProperty<ReactiveSCMatchUpdate> self)
		{
			// Counts unlocked slots only; available ones still count.
			int real_slot_count_ = 0;
			for (int i = 0; i < self.Value.slots.Count; i++)
			{
				if (self.Value.slots[i].locked.Value)
					continue;

				real_slot_count_++;
			}
			return real_slot_count_;
		}

		public static int Get_MySlotIndex(this ReactiveProperty<ReactiveSCMatchUpdate> self)
		{
			int index = 0;

			for (int i = 0; i < self.Value.slots.Count; i++)
			{
				if (!self.Value.slots[i].IsMe())
					continue;

				index = i;
				break;
			}

			return index;
		}

		public static void Set_SlotReset(this ReactiveProperty<ReactiveSCMatchUpdate> self, int index)
		{
			// Every Specified flag is set to true so the slot helpers report the defaults written
			// below, for example an empty nickname rather than null. locked and the available
			// value itself stay unchanged.
			self.Value.slots[index].availableSpecified.Value = true;
			self.Value.slots[index].nicknameSpecified.Value = true;
			self.Value.slots[index].leaderSpecified.Value = true;
			self.Value.slots[index].meSpecified.Value = true;
			self.Value.slots[index].readySpecified.Value = true;
			self.Value.slots[index].ready_deadlineSpecified.Value = true;
			self.Value.slots[index].shoppingSpecified.Value = true;
			self.Value.slots[index].character_idSpecified.Value = true;
			self.Value.slots[index].character_enhanced_levelSpecified.Value = true;
			self.Value.slots[index].invitingSpecified.Value = true;
			self.Value.slots[index].teamSpecified.Value = true;
			self.Value.slots[index].staySpecified.Value = true;
			self.Value.slots[index].detachedSpecified.Value = true;

			self.Value.slots[index].nickname.Value = string.Empty;
			self.Value.slots[index].me.Value = false;
			self.Value.slots[index].leader.Value = false;
			self.Value.slots[index].ready.Value = false;
			self.Value.slots[index].ready_deadline.Value = 0;
			self.Value.slots[index].shopping.Value = false;
			self.Value.slots[index].character_id.Value = 0;
			self.Value.slots[index].character_enhanced_level.Value = 0;
			self.Value.slots[index].inviting.Value = false;
			self.Value.slots[index].team.Value = 0;
			self.Value.slots[index].stay.Value = false;
			self.Value.slots[index].detached.Value = false;


			// Each item gets a new object, so subscribers to the previous object's inner
			// properties no longer follow this slot.
			self.Value.slots[index].hat.Value = new ReactiveMatchSlotInfo_ItemInfo();
			self.Value.slots[index].hat.Value.item_id.Value = 0;
			self.Value.slots[index].hat.Value.class_id.Value = 0;
			self.Value.slots[index].hat.Value.skills = new ReactiveCollection<uint>();

			self.Value.slots[index].wing.Value = new ReactiveMatchSlotInfo_ItemInfo();
			self.Value.slots[index].wing.Value.item_id.Value = 0;
			self.Value.slots[index].wing.Value.class_id.Value = 0;
			self.Value.slots[index].wing.Value.skills = new ReactiveCollection<uint>();

			self.Value.slots[index].bubble.Value = new ReactiveMatchSlotInfo_ItemInfo();
			self.Value.slots[index].bubble.Value.item_id.Value = 0;
			self.Value.slots[index].bubble.Value.class_id.Value = 0;
			self.Value.slots[index].bubble.Value.skills = new ReactiveCollection<uint>();
		}


		public static IObservable<ReactiveMatchSlotInfo> Observe_Slot(this ReactiveProperty<ReactiveSCMatchUpdate> self, IntReactiveProperty intreactiveproperty_slotindex)
		{
			// Each new match update replaces the inner subscription through Switch; a null update
			// emits a single null slot.
			return self.Select(info =>
			{
				if (info == null)
				{
					return new ReactiveMatchSlotInfo[1].ToObservable();
				}

				// Within one update, each index change switches to the stream that
				// ObserveTouchWithCurrent gives for that slot index.
				return intreactiveproperty_slotindex.Select(index =>
				{
					return info.slots.ObserveTouchWithCurrent(index);
				}).Switch();
			}).Switch();
		}

	}
}
