/*
 * Turns a match result message into a reactive model that holds one ReactiveResultSlotInfo per
 * slot, plus the match-wide mode, type and timestamps. The two-argument Map tags each slot with
 * its index and the local player's slot, and it also derives gameMode. The one-argument Map, which
 * the constructor uses, fills only the message fields.
 */
using UniRx;

namespace ixtaro
{
	public class ReactiveSCMatchResult : MVP.Model, IReactiveMapper, IReactiveMapper<SCMatchResult>
	{
		[Exportable("mode")]
		public ReactiveProperty<MatchMode> mode = new ReactiveProperty<MatchMode>();
		[Exportable("results")]
		public ReactiveCollection<ReactiveResultSlotInfo> results = new ReactiveCollection<ReactiveResultSlotInfo>();
		[Exportable("timestamp")]
		public ReactiveProperty<long> timestamp = new ReactiveProperty<long>();
		[Exportable("timestampSpecified")]
		public ReactiveProperty<bool> timestampSpecified = new ReactiveProperty<bool>();
		[Exportable("type")]
		public ReactiveProperty<MatchType> type = new ReactiveProperty<MatchType>();
		[Exportable("winning_streak_expire_ts")]
		public ReactiveProperty<long> winning_streak_expire_ts = new ReactiveProperty<long>();
		[Exportable("winning_streak_expire_tsSpecified")]
		public ReactiveProperty<bool> winning_streak_expire_tsSpecified = new ReactiveProperty<bool>();
		
		public ReactiveProperty<PVP_RESULT_GAME_MODE> gameMode = new ReactiveProperty<PVP_RESULT_GAME_MODE>();
		
		/// <summary>
		/// Values start at 4, so NORMAL is 5, BAT_CASH 6, CLOVER 7 and REVIVAL 8. Map casts
		/// MatchMode numbers straight onto these.
		/// </summary>
		public enum PVP_RESULT_GAME_MODE
		{
			BAT_LUCCI = 4,//掛けルッチ:bat lucci
			NORMAL,
			BAT_CASH,//掛けキャッシュ:bat cash
			CLOVER,//four leaf clover
			REVIVAL,
		}
		
		/// <summary>
		/// Results are appended after any entries already in results, since nothing here clears the
		/// collection. For MM_LADDER the cast gameMode is replaced: the match counts as BAT_CASH if
		/// the first slot's result has cash_deltaSpecified true, and as BAT_LUCCI otherwise. That
		/// lookup needs at least one result. When src.results is null, the ladder check is skipped
		/// and the cast value stays.
		/// </summary>
		public void Map( SCMatchResult src, int _mySlotNo )
		{
			this.mode.Value = src.mode;
			// A mode whose number lies outside 4 to 8 yields an enum value with no name here.
			this.gameMode.Value = (PVP_RESULT_GAME_MODE)src.mode ;// ラダーはあとで変更の可能性あり
			if( src.results != null ) {
				for( var i = 0  ; i < src.results.Count ; ++i ){
					var sri = new ReactiveResultSlotInfo() ;
					sri.Map( src.results[ i ], i,  _mySlotNo ) ;
					this.results.Add( sri ) ;
				}
	            if( this.mode.Value == MatchMode.MM_LADDER ){
					this.gameMode.Value = this.results[0].cash_deltaSpecified.Value ? PVP_RESULT_GAME_MODE.BAT_CASH : PVP_RESULT_GAME_MODE.BAT_LUCCI;
	            }
			}
			this.timestamp.Value = src.timestamp;
			this.timestampSpecified.Value = src.timestampSpecified;
			this.type.Value = src.type;
			this.winning_streak_expire_ts.Value = src.winning_streak_expire_ts;
			this.winning_streak_expire_tsSpecified.Value = src.winning_streak_expire_tsSpecified;
		}
		public ReactiveSCMatchResult()
		{
		}
		/// <summary>
		/// ctor that maps from given mappable data.
		/// </summary>
		/// <param name="mappable">data to map from.</param>
		public ReactiveSCMatchResult( SCMatchResult mappable )
		{
			Map( mappable );
		}
		/// <summary>
		/// Map SCMatchResult to this ReactiveSCMatchResult.
		/// </summary>
		/// <param name="src"></param>
		public void Map( SCMatchResult src )
		{
			// Slots mapped here get no slot number, isMe or team, and gameMode is not set.
			if( src.results != null ) {
				for( var i = 0  ; i < src.results.Count ; ++i ){
					var sri = new ReactiveResultSlotInfo() ;
					sri.Map( src.results[ i ] ) ;
					this.results.Add( sri ) ;
				}
			}
			this.mode.Value = src.mode;
			this.timestamp.Value = src.timestamp;
			this.timestampSpecified.Value = src.timestampSpecified;
			this.type.Value = src.type;
			this.winning_streak_expire_ts.Value = src.winning_streak_expire_ts;
			this.winning_streak_expire_tsSpecified.Value = src.winning_streak_expire_tsSpecified;
		}
	}
}
