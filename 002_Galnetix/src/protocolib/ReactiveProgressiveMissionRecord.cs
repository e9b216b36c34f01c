using UniRx;

namespace protocolib
{
	/// <summary>
	/// Observable copy of one progressive mission record, holding the mission id and its progress
	/// count.
	/// </summary>
	public class ReactiveProgressiveMissionRecord : MVP.Model, IReactiveMapper, IReactiveMapper<ProgressiveMissionRecord>
	{
		[Exportable("id")]
		public ReactiveProperty<int> id = new ReactiveProperty<int>();
		[Exportable("count")]
		public ReactiveProperty<int> count = new ReactiveProperty<int>();
		public ReactiveProgressiveMissionRecord()
		{
		}
		/// <summary>
		/// ctor that maps from given mappable data.
		/// </summary>
		/// <param name="mappable">data to map from.</param>
		public ReactiveProgressiveMissionRecord( ProgressiveMissionRecord mappable )
		{
			Map( mappable );
		}
		/// <summary>
		/// Both properties are reassigned on each call. Subscribers see a change only when a value
		/// differs.
		/// </summary>
		public void Map( ProgressiveMissionRecord src )
		{
			this.id.Value = src.id;
			this.count.Value = src.count;
		}
	}
}
