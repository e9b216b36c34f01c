/*
 * Mirrors a MatchSlotInfo message into observable properties, so anything subscribed sees each
 * field change as Map copies it. Map copies locked every time. It copies each optional scalar only
 * when the message's Specified flag is set, and then raises the matching local flag. It keeps the
 * four nested item properties in step with the message. The constructor taking a message calls Map
 * once, and later Map calls update the same property objects in place. Map only ever sets
 * Specified flags to true, so once a field has arrived it keeps its last value when later messages
 * omit it.
 */
using System;
using ProtoBuf;
using UniRx;

namespace ixtaro
{
	public class ReactiveMatchSlotInfo : MVP.Model , IReactiveMapper , IReactiveMapper<MatchSlotInfo>
	{
		[Exportable("locked")]
		public ReactiveProperty<Boolean> locked = new ReactiveProperty<Boolean>();

		/// <summary>
		/// Optional values come in pairs with a Specified flag. Both start at their defaults
		/// (false, 0 or null), and Map writes them together.
		/// </summary>
		[Exportable("available")]
		public ReactiveProperty<Boolean> available = new ReactiveProperty<Boolean>();

		[Exportable("availableSpecified")]
		public ReactiveProperty<Boolean> availableSpecified = new ReactiveProperty<Boolean>();

		[Exportable("nickname")]
		public ReactiveProperty<String> nickname = new ReactiveProperty<String>();

		[Exportable("nicknameSpecified")]
		public ReactiveProperty<Boolean> nicknameSpecified = new ReactiveProperty<Boolean>();

		[Exportable("leader")]
		public ReactiveProperty<Boolean> leader = new ReactiveProperty<Boolean>();

		[Exportable("leaderSpecified")]
		public ReactiveProperty<Boolean> leaderSpecified = new ReactiveProperty<Boolean>();

		[Exportable("me")]
		public ReactiveProperty<Boolean> me = new ReactiveProperty<Boolean>();

		[Exportable("meSpecified")]
		public ReactiveProperty<Boolean> meSpecified = new ReactiveProperty<Boolean>();

		[Exportable("ready")]
		public ReactiveProperty<Boolean> ready = new ReactiveProperty<Boolean>();

		[Exportable("readySpecified")]
		public ReactiveProperty<Boolean> readySpecified = new ReactiveProperty<Boolean>();

		[Exportable("ready_deadline")]
		public ReactiveProperty<Int32> ready_deadline = new ReactiveProperty<Int32>();

		[Exportable("ready_deadlineSpecified")]
		public ReactiveProperty<Boolean> ready_deadlineSpecified = new ReactiveProperty<Boolean>();

		[Exportable("shopping")]
		public ReactiveProperty<Boolean> shopping = new ReactiveProperty<Boolean>();

		[Exportable("shoppingSpecified")]
		public ReactiveProperty<Boolean> shoppingSpecified = new ReactiveProperty<Boolean>();

		/// <summary>
		/// The item properties stay null until Map receives a message that carries that item. Each
		/// then holds a ReactiveMatchSlotInfo_ItemInfo, which Map reuses for as long as the message
		/// keeps supplying one.
		/// </summary>
		[Exportable("hat")]
		public ReactiveProperty<ReactiveMatchSlotInfo_ItemInfo> hat = new ReactiveProperty<ReactiveMatchSlotInfo_ItemInfo>();

		[Exportable("wing")]
		public ReactiveProperty<ReactiveMatchSlotInfo_ItemInfo> wing = new ReactiveProperty<ReactiveMatchSlotInfo_ItemInfo>();

		[Exportable("bubble")]
		public ReactiveProperty<ReactiveMatchSlotInfo_ItemInfo> bubble = new ReactiveProperty<ReactiveMatchSlotInfo_ItemInfo>();

		[Exportable("sha")]
		public ReactiveProperty<ReactiveMatchSlotInfo_ItemInfo> sha = new ReactiveProperty<ReactiveMatchSlotInfo_ItemInfo>();

		[Exportable("character_id")]
		public ReactiveProperty<UInt32> character_id = new ReactiveProperty<UInt32>();

		[Exportable("character_idSpecified")]
		public ReactiveProperty<Boolean> character_idSpecified = new ReactiveProperty<Boolean>();

		[Exportable("character_enhanced_level")]
		public ReactiveProperty<UInt32> character_enhanced_level = new ReactiveProperty<UInt32>();

		[Exportable("character_enhanced_levelSpecified")]
		public ReactiveProperty<Boolean> character_enhanced_levelSpecified = new ReactiveProperty<Boolean>();

		[Exportable("inviting")]
		public ReactiveProperty<Boolean> inviting = new ReactiveProperty<Boolean>();

		[Exportable("invitingSpecified")]
		public ReactiveProperty<Boolean> invitingSpecified = new ReactiveProperty<Boolean>();

		[Exportable("team")]
		public ReactiveProperty<Int32> team = new ReactiveProperty<Int32>();

		[Exportable("teamSpecified")]
		public ReactiveProperty<Boolean> teamSpecified = new ReactiveProperty<Boolean>();

		[Exportable("ladder_score")]
		public ReactiveProperty<UInt32> ladder_score = new ReactiveProperty<UInt32>();

		[Exportable("ladder_scoreSpecified")]
		public ReactiveProperty<Boolean> ladder_scoreSpecified = new ReactiveProperty<Boolean>();

		[Exportable("platform_nickname")]
		public ReactiveProperty<String> platform_nickname = new ReactiveProperty<String>();

		[Exportable("platform_nicknameSpecified")]
		public ReactiveProperty<Boolean> platform_nicknameSpecified = new ReactiveProperty<Boolean>();

		[Exportable("platform_picture")]
		public ReactiveProperty<String> platform_picture = new ReactiveProperty<String>();

		[Exportable("platform_pictureSpecified")]
		public ReactiveProperty<Boolean> platform_pictureSpecified = new ReactiveProperty<Boolean>();

		[Exportable("stay")]
		public ReactiveProperty<Boolean> stay = new ReactiveProperty<Boolean>();

		[Exportable("staySpecified")]
		public ReactiveProperty<Boolean> staySpecified = new ReactiveProperty<Boolean>();

		[Exportable("detached")]
		public ReactiveProperty<Boolean> detached = new ReactiveProperty<Boolean>();

		[Exportable("detachedSpecified")]
		public ReactiveProperty<Boolean> detachedSpecified = new ReactiveProperty<Boolean>();


		/// <summary>
		/// Leaves every property at its default and every item null until Map is called.
		/// </summary>
		public ReactiveMatchSlotInfo()
		{
			// Nothing to do
		}

		public ReactiveMatchSlotInfo(MatchSlotInfo mappable)
		{
			// mappable must not be null, because Map reads its members without checking.
			Map(mappable);
		}


		public void Map(MatchSlotInfo src)
		{
			// locked has no Specified pair, so every Map overwrites it with whatever the message
			// holds.
			locked.Value = src.locked;
			

			

			// When the flag is not set, neither property is touched. For example, if one message
			// has available true and the next omits it, available stays true and
			// availableSpecified stays true.
			if(src.availableSpecified)
			{
				available.Value = src.available;
				availableSpecified.Value = true;
			}

			if(src.nicknameSpecified)
			{
				nickname.Value = src.nickname;
				nicknameSpecified.Value = true;
			}

			if(src.leaderSpecified)
			{
				leader.Value = src.leader;
				leaderSpecified.Value = true;
			}

			if(src.meSpecified)
			{
				me.Value = src.me;
				meSpecified.Value = true;
			}

			if(src.readySpecified)
			{
				ready.Value = src.ready;
				readySpecified.Value = true;
			}

			if(src.ready_deadlineSpecified)
			{
				ready_deadline.Value = src.ready_deadline;
				ready_deadlineSpecified.Value = true;
			}

			if(src.shoppingSpecified)
			{
				shopping.Value = src.shopping;
				shoppingSpecified.Value = true;
			}

			if(src.hat != null)
			{
				// An existing item object is remapped in place rather than replaced. Observers of
				// its inner properties stay attached, and hat itself raises no notification. A new
				// object is built only when the slot was empty.
				if(hat.Value == null)
				{
					hat.Value = new ReactiveMatchSlotInfo_ItemInfo(src.hat);
				}
				else
				{
					hat.Value.Map(src.hat);
				}
			}
			else
			{
				// A missing item clears the slot, unlike the scalar fields above, which keep their
				// last value when absent. When the slot held an item, observers of hat are
				// notified of the change to null.
				hat.Value = null; 
			}
			// wing, bubble and sha repeat the hat pattern: create when empty, remap in place when
			// filled, clear when the message has none.
			if(src.wing != null)
			{
				if(wing.Value == null)
				{
					wing.Value = new ReactiveMatchSlotInfo_ItemInfo(src.wing);
				}
				else
				{
					wing.Value.Map(src.wing);
				}
			}
			else
			{
				wing.Value = null; 
			}
			if(src.bubble != null)
			{
				if(bubble.Value == null)
				{
					bubble.Value = new ReactiveMatchSlotInfo_ItemInfo(src.bubble);
				}
				else
				{
					bubble.Value.Map(src.bubble);
				}
			}
			else
			{
				bubble.Value = null; 
			}
			if(src.sha != null)
			{
				if(sha.Value == null)
				{
					sha.Value = new ReactiveMatchSlotInfo_ItemInfo(src.sha);
				}
				else
				{
					sha.Value.Map(src.sha);
				}
			}
			else
			{
				sha.Value = null; 
			}

			// The remaining scalars follow the same rule as available: each is copied with its
			// flag only when specified and otherwise left as it was.
			if(src.character_idSpecified)
			{
				character_id.Value = src.character_id;
				character_idSpecified.Value = true;
			}

			if(src.character_enhanced_levelSpecified)
			{
				character_enhanced_level.Value = src.character_enhanced_level;
				character_enhanced_levelSpecified.Value = true;
			}

			if(src.invitingSpecified)
			{
				inviting.Value = src.inviting;
				invitingSpecified.Value = true;
			}

			if(src.teamSpecified)
			{
				team.Value = src.team;
				teamSpecified.Value = true;
			}

			if(src.ladder_scoreSpecified)
			{
				ladder_score.Value = src.ladder_score;
				ladder_scoreSpecified.Value = true;
			}

			if(src.platform_nicknameSpecified)
			{
				platform_nickname.Value = src.platform_nickname;
				platform_nicknameSpecified.Value = true;
			}

			if(src.platform_pictureSpecified)
			{
				platform_picture.Value = src.platform_picture;
				platform_pictureSpecified.Value = true;
			}

			if(src.staySpecified)
			{
				stay.Value = src.stay;
				staySpecified.Value = true;
			}

			// detached is the last field mapped. Nothing is reset afterwards, so fields absent
			// from this message keep the values from earlier calls.
			if(src.detachedSpecified)
			{
				detached.Value = src.detached;
				detachedSpecified.Value = true;
			}

		}
	}
}
