/*
 * Holds one player's slot in a match result as a reactive model. Map(MatchResult) copies every
 * field of the message into ReactiveProperty members, values and Specified flags alike. The
 * three-argument Map runs that first and then fills the slot number, whether the slot belongs to
 * the local player, and the team number, none of which are part of the message. The team is looked
 * up from the room match info held by the ModelManager singleton, so that info must already hold
 * the match's slots when the three-argument form runs.
 */
using UniRx;

namespace ixtaro
{
	public class ReactiveResultSlotInfo : MVP.Model, IReactiveMapper, IReactiveMapper<MatchResult>
	{
		[Exportable("cash")]
		public ReactiveProperty<long> cash = new ReactiveProperty<long>();
		/// <summary>
		/// cash_delta and lucci_delta are uint, while ladder_coin_delta and ladder_score_delta
		/// below are int and so can carry negative changes. Each delta has its own Specified flag,
		/// separate from the flag of its total, so a view can tell a missing delta from a zero one.
		/// </summary>
		[Exportable("cash_delta")]
		public ReactiveProperty<uint> cash_delta = new ReactiveProperty<uint>();
		[Exportable("cash_deltaSpecified")]
		public ReactiveProperty<bool> cash_deltaSpecified = new ReactiveProperty<bool>();
		[Exportable("cashSpecified")]
		public ReactiveProperty<bool> cashSpecified = new ReactiveProperty<bool>();
		[Exportable("clovers")]
		public ReactiveProperty<uint> clovers = new ReactiveProperty<uint>();
		[Exportable("cloversSpecified")]
		public ReactiveProperty<bool> cloversSpecified = new ReactiveProperty<bool>();
		[Exportable("deaths")]
		public ReactiveProperty<uint> deaths = new ReactiveProperty<uint>();
		[Exportable("deathsSpecified")]
		public ReactiveProperty<bool> deathsSpecified = new ReactiveProperty<bool>();
		[Exportable("grade")]
		public ReactiveProperty<uint> grade = new ReactiveProperty<uint>();
		[Exportable("gradeSpecified")]
		public ReactiveProperty<bool> gradeSpecified = new ReactiveProperty<bool>();
		[Exportable("kills")]
		public ReactiveProperty<uint> kills = new ReactiveProperty<uint>();
		[Exportable("killsSpecified")]
		public ReactiveProperty<bool> killsSpecified = new ReactiveProperty<bool>();
		[Exportable("ladder_coin")]
		public ReactiveProperty<long> ladder_coin = new ReactiveProperty<long>();
		[Exportable("ladder_coin_delta")]
		public ReactiveProperty<int> ladder_coin_delta = new ReactiveProperty<int>();
		[Exportable("ladder_coin_deltaSpecified")]
		public ReactiveProperty<bool> ladder_coin_deltaSpecified = new ReactiveProperty<bool>();
		[Exportable("ladder_coinSpecified")]
		public ReactiveProperty<bool> ladder_coinSpecified = new ReactiveProperty<bool>();
		[Exportable("ladder_score")]
		public ReactiveProperty<int> ladder_score = new ReactiveProperty<int>();
		[Exportable("ladder_score_delta")]
		public ReactiveProperty<int> ladder_score_delta = new ReactiveProperty<int>();
		[Exportable("ladder_score_deltaSpecified")]
		public ReactiveProperty<bool> ladder_score_deltaSpecified = new ReactiveProperty<bool>();
		[Exportable("ladder_scoreSpecified")]
		public ReactiveProperty<bool> ladder_scoreSpecified = new ReactiveProperty<bool>();
		[Exportable("lucci")]
		public ReactiveProperty<long> lucci = new ReactiveProperty<long>();
		[Exportable("lucci_delta")]
		public ReactiveProperty<uint> lucci_delta = new ReactiveProperty<uint>();
		[Exportable("lucci_deltaSpecified")]
		public ReactiveProperty<bool> lucci_deltaSpecified = new ReactiveProperty<bool>();
		[Exportable("lucciSpecified")]
		public ReactiveProperty<bool> lucciSpecified = new ReactiveProperty<bool>();
		[Exportable("nickname")]
		public ReactiveProperty<string> nickname = new ReactiveProperty<string>();
		[Exportable("object_id")]
		public ReactiveProperty<int> object_id = new ReactiveProperty<int>();
		[Exportable("result")]
		public ReactiveProperty<MatchResult.MatchResultType> result = new ReactiveProperty<MatchResult.MatchResultType>();
		[Exportable("saves")]
		public ReactiveProperty<uint> saves = new ReactiveProperty<uint>();
		[Exportable("savesSpecified")]
		public ReactiveProperty<bool> savesSpecified = new ReactiveProperty<bool>();
		[Exportable("user_level")]
		public ReactiveProperty<int> user_level = new ReactiveProperty<int>();
		[Exportable("winning_streak_count")]
		public ReactiveProperty<uint> winning_streak_count = new ReactiveProperty<uint>();
		[Exportable("winning_streak_countSpecified")]
		public ReactiveProperty<bool> winning_streak_countSpecified = new ReactiveProperty<bool>();
		[Exportable("winning_streak_reward")]
		public ReactiveProperty<MatchResult.WinningStreakReward> winning_streak_reward = new ReactiveProperty<MatchResult.WinningStreakReward>();
		
		/// <summary>
		/// isMe, slotNo and teamNo have no Exportable key and are written only by the
		/// three-argument Map. The one-argument Map leaves them at their defaults (false, 0 and 0)
		/// or at earlier values.
		/// </summary>
		public ReactiveProperty<bool> isMe = new ReactiveProperty<bool>();
		
		public ReactiveProperty<int> slotNo = new ReactiveProperty<int>();
		
		public ReactiveProperty<int> teamNo = new ReactiveProperty<int>();
		
		/// <summary>
		/// Message fields are written first, then the slot data. Example: _slotNo 2 with _mySlotNo
		/// 2 gives slotNo 2 and isMe true, while _slotNo 3 with _mySlotNo 2 gives isMe false. The
		/// code takes result position _slotNo and room slot _slotNo to be the same player.
		/// </summary>
		public void Map( MatchResult src, int _slotNo, int _mySlotNo )
		{
			this.Map( src );
			this.slotNo.Value = _slotNo;
			this.isMe.Value = ( _slotNo == _mySlotNo );
			// Needs PVPRoomMatchInfo.Value to be set and its slots to hold an entry at _slotNo.
			this.teamNo.Value = ReactiveMatchSlotInfoController.GetTeam( MVP.Singleton<MVP.ModelManager>.Instance.PVPRoomMatchInfo.Value.slots[ _slotNo ] );
		}
		public ReactiveResultSlotInfo()
		{
		}
		/// <summary>
		/// ctor that maps from given mappable data.
		/// </summary>
		/// <param name="mappable">data to map from.</param>
		public ReactiveResultSlotInfo( MatchResult mappable )
		{
			Map( mappable );
		}
		/// <summary>
		/// Every Specified flag is copied unconditionally here, unlike in ReactivePbUser. A false
		/// flag in the message therefore also resets the model's flag, and the paired value takes
		/// whatever the message carries.
		/// </summary>
		public void Map( MatchResult src )
		{
			this.cash.Value = src.cash;
			this.cash_delta.Value = src.cash_delta;
			this.cash_deltaSpecified.Value = src.cash_deltaSpecified;
			this.cashSpecified.Value = src.cashSpecified;
			this.clovers.Value = src.clovers;
			this.cloversSpecified.Value = src.cloversSpecified;
			this.deaths.Value = src.deaths;
			this.deathsSpecified.Value = src.deathsSpecified;
			this.grade.Value = src.grade;
			this.gradeSpecified.Value = src.gradeSpecified;
			this.kills.Value = src.kills;
			this.killsSpecified.Value = src.killsSpecified;
			this.ladder_coin.Value = src.ladder_coin;
			this.ladder_coin_delta.Value = src.ladder_coin_delta;
			this.ladder_coin_deltaSpecified.Value = src.ladder_coin_deltaSpecified;
			this.ladder_coinSpecified.Value = src.ladder_coinSpecified;
			this.ladder_score.Value = src.ladder_score;
			this.ladder_score_delta.Value = src.ladder_score_delta;
			this.ladder_score_deltaSpecified.Value = src.ladder_score_deltaSpecified;
			this.ladder_scoreSpecified.Value = src.ladder_scoreSpecified;
			this.lucci.Value = src.lucci;
			this.lucci_delta.Value = src.lucci_delta;
			this.lucci_deltaSpecified.Value = src.lucci_deltaSpecified;
			this.lucciSpecified.Value = src.lucciSpecified;
			this.nickname.Value = src.nickname;
			this.object_id.Value = src.object_id;
			this.result.Value = src.result;
			this.saves.Value = src.saves;
			this.savesSpecified.Value = src.savesSpecified;
			this.user_level.Value = src.user_level;
			this.winning_streak_count.Value = src.winning_streak_count;
			this.winning_streak_countSpecified.Value = src.winning_streak_countSpecified;
			this.winning_streak_reward.Value = src.winning_streak_reward;
		}
	}
}
