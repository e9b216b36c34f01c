using UniRx;

namespace ixtaro
{
	/// <summary>
	/// Observable copy of one PbUser.ChapterReward entry.
	/// </summary>
	public class ReactivePbUser_ChapterReward : MVP.Model, IReactiveMapper, IReactiveMapper<PbUser.ChapterReward>
	{
		/// <summary>
		/// Plain field; a chapter change raises no notification, while reward is observable.
		/// </summary>
		[Exportable("chapter")]
		public int chapter;
		[Exportable("reward")]
		public ReactiveProperty<long> reward = new ReactiveProperty<long>();
		public ReactivePbUser_ChapterReward()
		{
		}
		/// <summary>
		/// ctor that maps from given mappable data.
		/// </summary>
		/// <param name="mappable">data to map from.</param>
		public ReactivePbUser_ChapterReward( PbUser.ChapterReward mappable )
		{
			Map( mappable );
		}
		/// <summary>
		/// Copies both values on every call. src must not be null.
		/// </summary>
		public void Map( PbUser.ChapterReward src )
		{
			this.chapter = src.chapter;
			this.reward.Value = src.reward;
		}
	}
}
