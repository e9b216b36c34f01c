/*
 * Wraps one platform friend entry as a reactive model. Map copies the eight fields of a
 * PlatformFriendInfo and puts the nickname, character id, last play time, online state, and
 * platform nickname and picture into ReactiveProperty members that views can observe. login_id and
 * platform_id are plain strings that are overwritten without notification.
 */
using UniRx;

namespace ixtaro
{
	public class ReactivePlatformFriendInfo : MVP.Model, IReactiveMapper, IReactiveMapper<PlatformFriendInfo>
	{
		[Exportable("login_id")]
		public string login_id;
		[Exportable("nickname")]
		public ReactiveProperty<string> nickname = new ReactiveProperty<string>();
		[Exportable("character_id")]
		public ReactiveProperty<uint> character_id = new ReactiveProperty<uint>();
		[Exportable("last_play_time")]
		public ReactiveProperty<long> last_play_time = new ReactiveProperty<long>();
		[Exportable("is_online")]
		public ReactiveProperty<bool> is_online = new ReactiveProperty<bool>();
		[Exportable("platform_id")]
		public string platform_id;
		[Exportable("platform_nickname")]
		public ReactiveProperty<string> platform_nickname = new ReactiveProperty<string>();
		[Exportable("platform_picture")]
		public ReactiveProperty<string> platform_picture = new ReactiveProperty<string>();
		public ReactivePlatformFriendInfo()
		{
		}
		/// <summary>
		/// ctor that maps from given mappable data.
		/// </summary>
		/// <param name="mappable">data to map from.</param>
		public ReactivePlatformFriendInfo( PlatformFriendInfo mappable )
		{
			Map( mappable );
		}
		/// <summary>
		/// src must be non-null. Each ReactiveProperty notifies only on a differing value, so
		/// mapping a refreshed entry signals just the fields that changed, such as is_online going
		/// from false to true.
		/// </summary>
		public void Map( PlatformFriendInfo src )
		{
			this.login_id = src.login_id;
			this.nickname.Value = src.nickname;
			this.character_id.Value = src.character_id;
			this.last_play_time.Value = src.last_play_time;
			this.is_online.Value = src.is_online;
			this.platform_id = src.platform_id;
			this.platform_nickname.Value = src.platform_nickname;
			this.platform_picture.Value = src.platform_picture;
		}
	}
}
