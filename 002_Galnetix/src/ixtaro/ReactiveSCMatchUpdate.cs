/*
 * Keeps the state of a match room update as a reactive model: the stage, the match type, the slot
 * list, and the optional ready deadline and exit permission.
 */
using UniRx;

namespace ixtaro
{
	public class ReactiveSCMatchUpdate : MVP.Model, IReactiveMapper, IReactiveMapper<SCMatchUpdate>
	{
		[Exportable("stage_id")]
		public uint stage_id;
		[Exportable("type")]
		public ReactiveProperty<MatchType> type = new ReactiveProperty<MatchType>();
		[Exportable("slots")]
		public ReactiveCollection<ReactiveMatchSlotInfo> slots = new ReactiveCollection<ReactiveMatchSlotInfo>();
		[Exportable("ready_deadline")]
		public ReactiveProperty<uint> ready_deadline = new ReactiveProperty<uint>();
		[Exportable("ready_deadlineSpecified")]
		public ReactiveProperty<bool> ready_deadlineSpecified = new ReactiveProperty<bool>();
		[Exportable("can_exit")]
		public ReactiveProperty<bool> can_exit = new ReactiveProperty<bool>();
		[Exportable("can_exitSpecified")]
		public ReactiveProperty<bool> can_exitSpecified = new ReactiveProperty<bool>();
		
		/// <summary>
		/// slots are refreshed through ReactiveMapperTools.MapList, or cleared when the message has
		/// none. ready_deadline and can_exit change only when their Specified flag is set, and Map
		/// only ever sets those flags to true. So once a deadline has arrived, the model keeps it
		/// and its flag through later updates that omit it.
		/// </summary>
		public void Map( SCMatchUpdate src )
		{
			this.type.Value = src.type;
			this.stage_id = src.stage_id;
			if( src.slots != null ) ReactiveMapperTools.MapList<MatchSlotInfo, ReactiveMatchSlotInfo>( src.slots, this.slots );
			else this.slots.Clear() ;
			if( src.ready_deadlineSpecified )
			{
				this.ready_deadline.Value = src.ready_deadline;
				this.ready_deadlineSpecified.Value = true;
			}
			if( src.can_exitSpecified )
			{
				this.can_exit.Value = src.can_exit;
				this.can_exitSpecified.Value = true;
			}
		}
		public ReactiveSCMatchUpdate()
		{
		}
		/// <summary>
		/// ctor that maps from given mappable data.
		/// </summary>
		/// <param name="mappable">data to map from.</param>
		public ReactiveSCMatchUpdate( SCMatchUpdate mappable )
		{
			Map( mappable );
		}
	}
}
