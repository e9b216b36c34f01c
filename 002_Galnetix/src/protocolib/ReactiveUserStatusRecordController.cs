/*
 * Applies item grants and uses to a ReactiveUserStatusRecord and reads or sets its per-character
 * puzzle counts. Each character's count is its own short property, character_puzzle_1 to
 * character_puzzle_8, picked by switching on BnbCharacterType, so no index arithmetic or cached
 * bounds are involved. Item ids are cast to BnbItemType; AddItem and UseItem return false and
 * change nothing for ids they do not hold. An unknown character id makes ObservePuzzleCount return
 * an erroring observable and SetPuzzleCount return false.
 */
using System;
using protocolib;
using UniRx;

namespace protocolib {

	public static class ReactiveUserStatusRecordController {
		/// <summary>
		/// Returns the matching property itself as the stream, so subscribers follow that one
		/// counter.
		/// </summary>
		public static IObservable<short> ObservePuzzleCount(this ReactiveUserStatusRecord user, int character_id) {
			switch (character_id) {
				// Each character id maps to one numbered property, CT_BAZZY to character_puzzle_1
				// through CT_CUTE_WOONEY to character_puzzle_8.
				case (int)BnbCharacterType.CT_BAZZY:
					return user.character_puzzle_1;
				case (int)BnbCharacterType.CT_DAO:
					return user.character_puzzle_2;
				case (int)BnbCharacterType.CT_MARID:
					return user.character_puzzle_3;
				case (int)BnbCharacterType.CT_WOONEY:
					return user.character_puzzle_4;
				case (int)BnbCharacterType.CT_BEE_BAZZY:
					return user.character_puzzle_5;
				case (int)BnbCharacterType.CT_WARRIOR_DAO:
					return user.character_puzzle_6;
				case (int)BnbCharacterType.CT_ICECREAM_MARID:
					return user.character_puzzle_7;
				case (int)BnbCharacterType.CT_CUTE_WOONEY:
					return user.character_puzzle_8;
				default:
					// An unknown id yields an observable that errors when subscribed instead of
					// throwing at the call.
					return Observable.Throw<short>(new IndexOutOfRangeException("character_id(" + character_id + ")"));
			}
		}

		/// <summary>
		/// お金、パズルを加算する
		/// </summary>
		public static bool AddItem(this ReactiveUserStatusRecord user, int i_item_id, int i_item_count)
		{
			// The cast does not validate; ids outside the cases reach default and return false
			// with no counter touched.
			BnbItemType eItemType = (BnbItemType)i_item_id;

			switch (eItemType)
			{
				case BnbItemType.Needle:
					// The count is cast to short before adding, so 70000 wraps to 4464.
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
					// Puzzle counters are shorts here, so puzzle grants are truncated to short as
					// well.
					user.character_puzzle_1.Value += (short)i_item_count;
					break;
				case BnbItemType.DaoPuzzle:
					user.character_puzzle_2.Value += (short)i_item_count;
					break;
				case BnbItemType.MaridPuzzle:
					user.character_puzzle_3.Value += (short)i_item_count;
					break;
				case BnbItemType.WooneyPuzzle:
					user.character_puzzle_4.Value += (short)i_item_count;
					break;
				case BnbItemType.BeeBazzyPuzzle:
					user.character_puzzle_5.Value += (short)i_item_count;
					break;
				case BnbItemType.WarriorDaoPuzzle:
					user.character_puzzle_6.Value += (short)i_item_count;
					break;
				case BnbItemType.IcereamMaridPuzzle:
					user.character_puzzle_7.Value += (short)i_item_count;
					break;
				case BnbItemType.CuteWooneyPuzzle:
					user.character_puzzle_8.Value += (short)i_item_count;
					break;
				case BnbItemType.Lucci:
					// Currencies take the full int count.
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
					// Buff counters are shorts too and take the truncated count.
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
					// false marks ids that are not counters on this record, leaving them to the
					// caller.
					return false;
			}
			return true;
		}

		public static bool UseItem(this ReactiveUserStatusRecord user, int i_item_id, int i_item_count)
		{
			// Negation turns each case into a subtraction: using 3 shields adds -3. Puzzles and
			// currencies have no case, so they return false.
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
		public static bool SetPuzzleCount(this ReactiveUserStatusRecord user, int i_char_id, short i_puzzle_count)
		{
			// Assigns rather than adds, so the call replaces the current count; ids outside the
			// eight characters return false with no write.
			switch ((BnbCharacterType)i_char_id)
			{
				case BnbCharacterType.CT_BAZZY:
					user.character_puzzle_1.Value = i_puzzle_count;
					break;
				case BnbCharacterType.CT_DAO:
					user.character_puzzle_2.Value = i_puzzle_count;
					break;
				case BnbCharacterType.CT_MARID:
					user.character_puzzle_3.Value = i_puzzle_count;
					break;
				case BnbCharacterType.CT_WOONEY:
					user.character_puzzle_4.Value = i_puzzle_count;
					break;
				case BnbCharacterType.CT_BEE_BAZZY:
					user.character_puzzle_5.Value = i_puzzle_count;
					break;
				case BnbCharacterType.CT_WARRIOR_DAO:
					user.character_puzzle_6.Value = i_puzzle_count;
					break;
				case BnbCharacterType.CT_ICECREAM_MARID:
					user.character_puzzle_7.Value = i_puzzle_count;
					break;
				case BnbCharacterType.CT_CUTE_WOONEY:
					user.character_puzzle_8.Value = i_puzzle_count;
					break;
				default:
					return false;
			}

			return true;
		}
	}
} //namespace protocolib
