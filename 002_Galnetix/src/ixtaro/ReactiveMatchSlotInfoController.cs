/*
 * Reads each match slot field together with its companion Specified flag, either as a live stream
 * or as a current value. Boolean fields count as true only when both the value and its flag are
 * true. Nickname, character, level, deadline and team give null or 0 while their flag is false,
 * and the stored value otherwise. Each Observe method emits again whenever the field or its flag
 * changes, and its paired Is or Get method applies the same rule to the current values.
 */
using ixtaro;
using System;
using UniLinq;
using UnityEngine;
using UniRx;

namespace ixtaro
{
	public static class ReactiveMatchSlotInfoController
	{
		public static IObservable<bool> ObserveInviting(this ReactiveMatchSlotInfo self)
		{
			// Example: inviting true with invitingSpecified false emits false; only true and true
			// emits true.
			return self.inviting.CombineLatest(self.invitingSpecified, (v, specified) => !v ? false : specified);
		}

		/// <summary>
		/// Snapshot counterpart of ObserveInviting, reading both properties' current values.
		/// </summary>
		public static bool IsInviting(this ReactiveMatchSlotInfo self) { return self.inviting.Value && self.invitingSpecified.Value; }

		public static IObservable<bool> ObserveAvailable(this ReactiveMatchSlotInfo self)
		{
			return self.available.CombineLatest(self.availableSpecified, (v, specified) => !v ? false : specified);
		}

		public static bool IsAvailable(this ReactiveMatchSlotInfo self) { return self.available.Value && self.availableSpecified.Value; }

		public static IObservable<bool> ObserveMe(this ReactiveMatchSlotInfo self)
		{
			return self.me.CombineLatest(self.meSpecified, (v, specified) => !v ? false : specified);
		}

		public static bool IsMe(this ReactiveMatchSlotInfo self) { return self.meSpecified.Value && self.me.Value; }

		public static IObservable<bool> ObserveReady(this ReactiveMatchSlotInfo self)
		{
			return self.ready.CombineLatest(self.readySpecified, (v, specified) => !v ? false : specified);
		}

		public static bool IsReady(this ReactiveMatchSlotInfo self) { return self.readySpecified.Value && self.ready.Value; }

		public static IObservable<bool> ObserveShopping(this ReactiveMatchSlotInfo self)
		{
			return self.shopping.CombineLatest(self.shoppingSpecified, (v, specified) => !v ? false : specified);
		}

		public static bool IsShopping(this ReactiveMatchSlotInfo self) { return self.shoppingSpecified.Value && self.shopping.Value; }

		public static IObservable<bool> ObserveLeader(this ReactiveMatchSlotInfo self)
		{
			return self.leader.CombineLatest(self.leaderSpecified, (v, specified) => !v ? false : specified);
		}

		public static bool IsLeader(this ReactiveMatchSlotInfo self) { return self.leaderSpecified.Value && self.leader.Value; }

		public static IObservable<string> ObserveNickName(this ReactiveMatchSlotInfo self)
		{
			// While nicknameSpecified is false this emits null even when a nickname is stored, so
			// subscribers must handle null.
			return self.nickname.CombineLatest(self.nicknameSpecified, (v, specified) => !specified ? null : v);
		}

		public static string GetNickName(this ReactiveMatchSlotInfo self) { return !self.nicknameSpecified.Value ? null : self.nickname.Value; }

		public static IObservable<uint> ObserveCharacterId(this ReactiveMatchSlotInfo self)
		{
			// An unspecified id maps to 0, so 0 cannot be told apart from a real id of 0.
			return self.character_id.CombineLatest(self.character_idSpecified, (v, specified) => !specified ? 0 : v);
		}

		public static uint GetCharacterId(this ReactiveMatchSlotInfo self) { return !self.character_idSpecified.Value ? 0 : self.character_id.Value; }

		public static IObservable<uint> ObserveCharacterPuzzleEnhancedLevel(this ReactiveMatchSlotInfo self)
		{
			return self.character_enhanced_level.CombineLatest(self.character_enhanced_levelSpecified, (v, specified) => !specified ? 0 : v);
		}

		public static uint GetCharacterPuzzleEnhancedLevel(this ReactiveMatchSlotInfo self) { return !self.character_enhanced_levelSpecified.Value ? 0 : self.character_enhanced_level.Value; }

		public static IObservable<int> ObserveReadyDeadline(this ReactiveMatchSlotInfo self)
		{
			// The deadline is reported as 0 until ready_deadlineSpecified is set.
			return self.ready_deadline.CombineLatest(self.ready_deadlineSpecified, (v, specified) => !specified ? 0 : v);
		}

		public static int GetReadyDeadline(this ReactiveMatchSlotInfo self) { return !self.ready_deadlineSpecified.Value ? 0 : self.ready_deadline.Value; }

		public static IObservable<int> ObserveTeam(this ReactiveMatchSlotInfo self)
		{
			// team falls back to 0 while teamSpecified is false.
			return self.team.CombineLatest(self.teamSpecified, (v, specified) => !specified ? 0 : v);
		}

		public static int GetTeam(this ReactiveMatchSlotInfo self) { return !self.teamSpecified.Value ? 0 : self.team.Value; }

	}
}
