/*
 * Copies a friend record into a new record whose reactive properties are new and start from the
 * source's current values, so value changes on one record's properties do not reach the other.
 */
using ixtaro;
using System;
using UniLinq;
using UnityEngine;
using UniRx;

namespace protocolib
{
	public static class ReactiveFriendInfoRecordController
	{
		public static ReactiveFriendInfoRecord Clone(this ReactiveFriendInfoRecord self)
		{
			ReactiveFriendInfoRecord reactive_friendinforecord = new ReactiveFriendInfoRecord();
			// login_id is assigned as is, unlike the other fields, which are wrapped in new
			// properties.
			reactive_friendinforecord.login_id				= self.login_id;
			reactive_friendinforecord.last_play_time		= new ReactiveProperty<DateTime>(self.last_play_time.Value);
			reactive_friendinforecord.character_id			= new ReactiveProperty<int>(self.character_id.Value);
			reactive_friendinforecord.is_friendship_coin_sendable = new ReactiveProperty<bool>(self.is_friendship_coin_sendable.Value);
			reactive_friendinforecord.is_online				= new ReactiveProperty<bool>(self.is_online.Value);
			reactive_friendinforecord.nickname				= new ReactiveProperty<string>(self.nickname.Value);
			return reactive_friendinforecord;

		}
	}
}
