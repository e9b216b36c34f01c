/*
 * Applies item grants and uses to a ReactivePbUser's counters and reads or writes per-character
 * puzzle counts. Item ids are cast to BnbItemType and switched on; AddItem and UseItem return
 * false, changing nothing, for ids they do not hold, which is how
 * ReactivePbItemController.UpdateItem tells counted items from inventory items. Puzzle counts live
 * in the character_puzzle collection at index character_id - 1. The enum's smallest and largest
 * character ids are computed on the first SetPuzzleCount or GetPuzzleCount call and cached in
 * static fields for every later call.
 */
using UnityEngine;
using System;
using MVP;
using System.Linq;
using UniRx;
using Galnetix;

namespace ixtaro {
	public static class ReactivePbUserController
	{
		/// <summary>
		/// Null until the first puzzle access; afterwards they hold the BnbCharacterType bounds
		/// used for range checks.
		/// </summary>
		static int? _minCharacterId;
		static int? _maxCharacterId;

		static ReactivePbUserController()
		{
		}

		public static IObservable<int> ObservePuzzleCount(this ReactivePbUser user, int character_id)
		{
			// character_id is 1-based, so id 3 observes index 2; an id above the collection size
			// returns an observable that errors on subscription rather than throwing here.
			if (user.character_puzzle != null && character_id <= user.character_puzzle.Count)
			{
				return user.character_puzzle.ObserveTouchWithCurrent(character_id - 1);
			}
			return Observable.Throw<int>(new IndexOutOfRangeException("character_id(" + character_id + ")"));
		}

		/// <summary>
		/// お金、パズルを加算する
		/// </summary>
		public static bool AddItem(this ReactivePbUser user, int i_item_id, int i_item_count)
		{
			// The cast does not validate; an id outside the cases falls to default and returns
			// false.
			BnbItemType eItemType = (BnbItemType)i_item_id;

			switch (eItemType)
			{
				case BnbItemType.Needle:
					// The count is cast to short first, so values outside the short range wrap:
					// 70000 becomes 4464.
					user.item_needle.Value += (short)i_item_count;
					break;
				case BnbItemType.Shield:
					user.item_shield.Value += (short)i_item_count;
					break;
				case BnbItemType.HealingPotion:
					user.item_healingpotion.Value += (short)i_item_count;
					break;
				case BnbItemType.Scope:
					user.item_scope.Value += (short)i_item_count;
					break;
				case BnbItemType.Spring:
					user.item_spring.Value += (short)i_item_count;
					break;
				case BnbItemType.TimeBomb:
					user.item_timebomb.Value += (short)i_item_count;
					break;
				case BnbItemType.PlasmaBomb:
					user.item_plasmabomb.Value += (short)i_item_count;
					break;
				case BnbItemType.BigBomb:
					user.item_bigbomb.Value += (short)i_item_count;
					break;
				case BnbItemType.BazziPuzzle:
					// Puzzle ids map to fixed positions, Bazzi at 0 through CuteWooney at 7, and
					// add the full int count.
					user.character_puzzle[0] += i_item_count;
					break;
				case BnbItemType.DaoPuzzle:
					user.character_puzzle[1] += i_item_count;
					break;
				case BnbItemType.MaridPuzzle:
					user.character_puzzle[2] += i_item_count;
					break;
				case BnbItemType.WooneyPuzzle:
					user.character_puzzle[3] += i_item_count;
					break;
				case BnbItemType.BeeBazzyPuzzle:
					user.character_puzzle[4] += i_item_count;
					break;
				case BnbItemType.WarriorDaoPuzzle:
					user.character_puzzle[5] += i_item_count;
					break;
				case BnbItemType.IcereamMaridPuzzle:
					user.character_puzzle[6] += i_item_count;
					break;
				case BnbItemType.CuteWooneyPuzzle:
					user.character_puzzle[7] += i_item_count;
					break;
				case BnbItemType.Lucci:
					// Currency counters take the int count without a short cast.
					user.lucci.Value += i_item_count;
					break;
				case BnbItemType.Cash:
					user.cash.Value += i_item_count;
					break;
				case BnbItemType.FriendShipCoin:
					user.friend_coin.Value += i_item_count;
					break;
				case BnbItemType.LadderCoin:
					user.ladder_coin.Value += i_item_count;
					break;
				case BnbItemType.Clover:
					user.clover.Value += i_item_count;
					break;
				case BnbItemType.Ginseng_Buff:
					user.ginseng_buff.Value += (short)i_item_count;
					break;
				case BnbItemType.Revival_Buff:
					user.revival_buff.Value += (short)i_item_count;
					break;
				case BnbItemType.PowerPotion_Buff:
					user.powerpotion_buff.Value += (short)i_item_count;
					break;
				case BnbItemType.LucciBonus_Buff:
					user.luccibonus_buff.Value += (short)i_item_count;
					break;
				case BnbItemType.LadderBonus_Buff:
					user.ladderbonus_buff.Value += (short)i_item_count;
					break;
				case BnbItemType.WinnerSteak_Buff:
					user.winnersteak_buff.Value += (short)i_item_count;
					break;
				case BnbItemType.SuperSave_Buff:
					user.supersave_buff.Value += (short)i_item_count;

					break;
				default:
					// false tells the caller the id is not a counter on the user.
					return false;
			}
			return true;
		}

		public static bool UseItem(this ReactivePbUser user, int i_item_id, int i_item_count)
		{
			// Negating lets each case reuse addition: using 2 needles adds -2. Only buffs and
			// consumables are listed, so currencies and puzzles return false and stay unchanged.
			i_item_count *= -1;

			BnbItemType eItemType = (BnbItemType)i_item_id;

			switch (eItemType)
			{
				case BnbItemType.Ginseng_Buff:
					user.ginseng_buff.Value += (short)i_item_count;
					break;
				case BnbItemType.Revival_Buff:
					user.revival_buff.Value += (short)i_item_count;
					break;
				case BnbItemType.PowerPotion_Buff:
					user.powerpotion_buff.Value += (short)i_item_count;
					break;
				case BnbItemType.LadderBonus_Buff:
					user.ladderbonus_buff.Value += (short)i_item_count;
					break;
				case BnbItemType.LucciBonus_Buff:
					user.luccibonus_buff.Value += (short)i_item_count;
					break;
				case BnbItemType.WinnerSteak_Buff:
					user.winnersteak_buff.Value += (short)i_item_count;
					break;
				case BnbItemType.SuperSave_Buff:
					user.supersave_buff.Value += (short)i_item_count;
					break;
				case BnbItemType.Needle:
					user.item_needle.Value += (short)i_item_count;
					break;
				case BnbItemType.Shield:
					user.item_shield.Value += (short)i_item_count;
					break;
				case BnbItemType.HealingPotion:
					user.item_healingpotion.Value += (short)i_item_count;
					break;
				case BnbItemType.Scope:
					user.item_scope.Value += (short)i_item_count;
					break;
				case BnbItemType.Spring:
					user.item_spring.Value += (short)i_item_count;
					break;
				case BnbItemType.TimeBomb:
					user.item_timebomb.Value += (short)i_item_count;
					break;
				case BnbItemType.PlasmaBomb:
					user.item_plasmabomb.Value += (short)i_item_count;
					break;
				case BnbItemType.BigBomb:
					user.item_bigbomb.Value += (short)i_item_count;
					break;
				default:
					return false;
			}

			return true;
		}

		// special items for the puzzles.
		// actually they are normal items but...
		public static bool SetPuzzleCount(this ReactivePbUser user, int character_id, int i_puzzle_count)
		{
			int index;

			// ?? computes each bound once; later calls reuse the cached value.
			_minCharacterId = _minCharacterId ?? Enum.GetValues(typeof(BnbCharacterType)).Cast<int>().Min();
			_maxCharacterId = _maxCharacterId ?? Enum.GetValues(typeof(BnbCharacterType)).Cast<int>().Max();

			// as we use a collection, we need to subtract 1 to get the correct index for the puzzle.
			index = character_id - 1;

			// Both ends are inclusive: if the enum spans 1 to 8, id 8 writes index 7 and id 9
			// returns false.
			if (_minCharacterId.Value <= character_id && _maxCharacterId is int && character_id <= _maxCharacterId.Value)
			{
				// Set overwrites the count rather than adding to it.
				user.character_puzzle[index] = i_puzzle_count;
				return true;
			}
			else
			{
				return false;
			}
		}

		// special items for the puzzles.
		// actually they are normal items but...
		public static int GetPuzzleCount(this ReactivePbUser user, int character_id)
		{
			int index;

			_minCharacterId = _minCharacterId ?? Enum.GetValues(typeof(BnbCharacterType)).Cast<int>().Min();
			_maxCharacterId = _maxCharacterId ?? Enum.GetValues(typeof(BnbCharacterType)).Cast<int>().Max();

			// as we use a collection, we need to subtract 1 to get the correct index for the puzzle.
			index = character_id - 1;

			if (_minCharacterId.Value <= character_id && _maxCharacterId is int && character_id <= _maxCharacterId.Value)
			{
				return user.character_puzzle[index];
			}

			// Unlike SetPuzzleCount, which returns false, an out-of-range id throws here.
			throw new ArgumentOutOfRangeException("character id is out of range : " + character_id);
		}
	}
}
