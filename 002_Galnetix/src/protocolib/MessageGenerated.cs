/*
 * Defines the message bodies a game client and its servers exchange: request classes derived from
 * the abstract Req, reply classes derived from Ack, plain record types, and a set of
 * [ProtoContract] types for rooms and PVP play. Req constructors take typed arguments and store
 * them as wire-friendly fields, turning enums into ints or names and single ids into one-element
 * arrays; a few classes offer getters that convert those fields back. Ack replies carry a numeric
 * result read back as an ErrorNum through ErrorResult. The protobuf types rely on their
 * ProtoMember tag numbers, and those with repeated lists clear them in an OnDeserializing hook so
 * received values replace the defaults instead of being appended.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;
using Galnetix;

namespace protocolib
{
	/// <summary>
	/// Reply to a stage start: the player's clover counts, buff counters with byte flags, in-game
	/// item counts, reward ids, the stage id and a nested description of what the stage can drop.
	/// </summary>
	public class GameStartAck : Ack
	{
		/// <summary>
		/// Starts as a new record rather than null, so reading its members never throws a null
		/// reference even when the reply does not fill it.
		/// </summary>
		[ObsoleteAttribute("use stage id and StagesMaster instead")]
		public StageInfoRecord stage = new StageInfoRecord();
		public  Int32  clover ; 
		public  Int32  max_clover ; 
		public  Int32  level ; 
		public  Int32  useclover ; 
		/// <summary>
		/// These counters are Int16 while the clover fields above are Int32, so any value sent here
		/// must fit in -32768..32767.
		/// </summary>
		public  Int16  ginseng_buff ; 
		public  Int16  revival_buff ; 
		public  Int16  powerpotion_buff ; 
		public  Int16  luccibonus_buff ; 
		public  Byte  is_ginseng_buff ; 
		public  Byte  is_revival_buff ; 
		public  Byte  is_powerpotion_buff ; 
		public  Byte  is_luccibonus_buff ; 
		public  Int32  active_gacha_id ; 
		public  Int16  active_gacha_count ; 
		public  Int32  buff_gacha_id ; 
		public  Int16  ingame_needle ; 
		public  Int16  ingame_shield ; 
		public  Int16  ingame_potion ; 
		public  Int16  reward_lucci_id ; 
		public  Int16  reward_treasure_id ; 
		public  Int32  stage_id ; 
		//+<DropItems>
		public class DropItems
		{
			//+<Lucci>
			public class Lucci
			{
				public  Int32  reward_lucci_id ; 
				public  Int32  m_3034 ; 
				public  Int32  m_3033 ; 
				public  Int32  m_3032 ; 
				public  Int32  m_3031 ; 
				public  Int32  m_3030 ; 
				public  Int32  m_3029 ; 
				public  Int32  m_count ; 
				public  Int32  sum ; 
			}
			//-</Lucci>
			public  Int32[]  rewards ; 
			public  Int32  reward_prob ; 
			public  Int32  treasure_id ; 
			public  GameStartAck.DropItems.Lucci  lucci ; 
		}
		//-</DropItems>
		public  GameStartAck.DropItems  drop_items ; 
		public  Int32  current_tutorial_id ; 
	}
	public class MailListAck : Ack
	{
		public  HttpMailRecord[]  system_mails ; 
		public  HttpMailRecord[]  user_mails ; 
	}
	public class MailReceiveAck : Ack
	{
		public  MailItemRecord[]  mail_list ; 
		public  InventoryRecord[]  inventory ; 
	}
	public class MatchFriendRankingAck : Ack
	{
		public  Int32  total_player_count ; 
		public  LadderRankInfoRecord[]  ranking ; 
	}
	public class MatchGachaShopBuyAck : Ack
	{
		public  Int64  uselucci ; 
		public  Int32  gacha_itemid ; 
		public  Int16  gacha_itemcount ; 
		public  Byte  isactivegacha ; 
	}
	public class MatchRankingAck : Ack
	{
		public  Int32  total_player_count ; 
		public  LadderRankInfoRecord[]  ranking ; 
	}
	public class MissionListAck : Ack
	{
		public  ProgressiveMissionRecord[]  missions ; 
	}
	public class MissionRewardAck : Ack
	{
		public  UserItemRecord  rewarditem ; 
		public  Int16  mission_id ; 
		public  ProgressiveMissionRecord  mission ; 
	}
	/// <summary>
	/// Shares its field layout with SeasonRewardShowAck, but the two are separate types with no
	/// common base beyond Ack.
	/// </summary>
	public class SeasonRewardAck : Ack
	{
		/// <summary>
		/// Starts at -1 instead of the Int32 default of 0; the two reward amounts have no
		/// initializer and start at 0.
		/// </summary>
		public  Int32  reward_id = -1 ; 
		public  Int32  reward_cash ; 
		public  Int32  reward_ladder_coin ; 
	}
	public class SeasonRewardShowAck : Ack
	{
		public  Int32  reward_id = -1 ; 
		public  Int32  reward_cash ; 
		public  Int32  reward_ladder_coin ; 
	}
	public class ShopBuyAck : Ack
	{
		public  Byte  vip_level ; 
		public  Int32  vip_exp ; 
		public  Int32  uselucci ; 
		public  Int32  usecash ; 
		public  Int32  usefriend_coin ; 
		public  UserItemRecord[]  rewarditems ; 
		public  InventoryRecord[]  getitems ; 
		public  TreasureRecord[]  treasures ; 
	}
	public class ShopListAck : Ack
	{
		public  ShopRecord[]  shoplist ; 
	}
	public class StallShopMenuAck : Ack
	{
		private  StallProductRecord[]  products ; 
	}
	public class UserProfileAck : Ack
	{
		public  UserProfileRecord  user_profile ; 
	}
	public class UserSearchAck : Ack
	{
		public  UserSearchResultRecord  user ; 
	}
	/// <summary>
	/// Packs a chapter number and a reward number into a single integer field.
	/// </summary>
	public class ChapterRewardReq : Req
	{
		public  Int32  chap_reward_no ; 
		//+<ChapterRewardReq>
		public ChapterRewardReq(Int32 i_chapter, Int32 i_reward_no)
		{
		    // Chapter 3 with reward 2 gives 3 * 10 + 2 = 32. The two parts can be separated again
		    // only while i_reward_no stays in 0..9: for example (1, 12) gives 22, the same as (2,
		    // 2).
		    chap_reward_no = i_chapter * 10 + i_reward_no;
		}
		//-</ChapterRewardReq>
	}
	public class CharacterChangeReq : Req
	{
		public  Byte  char_slot ; 
		//+<CharacterChangeReq>
        public CharacterChangeReq() {}
		public CharacterChangeReq(Byte i_char_slot)
		{
			char_slot = i_char_slot;
		}
		//-</CharacterChangeReq>
	}
	public class CharacterLevelUpReq : Req
	{
		public  Int32  char_id ; 
		//+<CharacterLevelUpReq>
		public CharacterLevelUpReq() {}
		public CharacterLevelUpReq(Int32 i_char_id)
		{
			char_id = i_char_id;
		}
		//-</CharacterLevelUpReq>
	}
	public class DailyMissionCompleteReq : Req
	{
		//+<DailyMissionCompleteReq>
		public DailyMissionCompleteReq() {}
		//-</DailyMissionCompleteReq>
	}
	public class DailyMissionGiveUpReq : Req
	{
		//+<DailyMissionGiveUpReq>
		public DailyMissionGiveUpReq() {}
		//-</DailyMissionGiveUpReq>
	}
	public class DailyMissionListReq : Req
	{
		//+<DailyMissionListReq>
		public DailyMissionListReq() {}
		//-</DailyMissionListReq>
	}
	public class DailyMissionPointRewardReq : Req
	{
		public  Int32  reward_level ; 
		//+<DailyMissionPointRewardReq>
		public DailyMissionPointRewardReq() {}
		public DailyMissionPointRewardReq(Int32 i_reward_level)
		{
		    reward_level = i_reward_level;
		}
		//-</DailyMissionPointRewardReq>
	}
	public class DailyMissionRefreshReq : Req
	{
		//+<DailyMissionRefreshReq>
		public DailyMissionRefreshReq() {}
		//-</DailyMissionRefreshReq>
	}
	public class DailyMissionSelectReq : Req
	{
		public  Int32  mission_id ; 
		//+<DailyMissionSelectReq>
		public DailyMissionSelectReq() {}
		public DailyMissionSelectReq(Int32 i_mission_id)
		{
		    mission_id = i_mission_id;
		}
		//-</DailyMissionSelectReq>
	}
	public class EnhanceItemMileageReq : Req
	{
		//+<EnhanceItemMileageReq>
		public EnhanceItemMileageReq() {}
		//-</EnhanceItemMileageReq>
	}
	public class EnhanceItemReq : Req
	{
		public  Int32  parts_item_idx ; 
		public  Int32  material_item_idx ; 
		//+<EnhanceItemReq>
		public EnhanceItemReq(Int32 i_parts_item_idx, Int32 i_material_item_idx)
		{
		    parts_item_idx = i_parts_item_idx;
		    material_item_idx = i_material_item_idx;
		}
		//-</EnhanceItemReq>
	}
	public class FriendListReq : Req
	{
		//+<FriendListReq>
		public FriendListReq() {}
		//-</FriendListReq>
	}
	/// <summary>
	/// The initializer value 1 is never seen from outside, because the only constructor assigns
	/// refresh_count before returning.
	/// </summary>
	public class FriendRecommendListReq : Req
	{
		public  Int32  refresh_count = 1 ; 
		//+<FriendRecommendListReq>
		public FriendRecommendListReq(Int32 i_refresh_count)
		{
		    refresh_count = i_refresh_count;
		}
		//-</FriendRecommendListReq>
	}
	public class FriendRemoveReq : Req
	{
		public  System.String  other_login_id ; 
		//+<FriendRemoveReq>
		public FriendRemoveReq(string i_other_login_id)
		{
		    other_login_id = i_other_login_id;
		}
		//-</FriendRemoveReq>
	}
	public class FriendRequestAcceptReq : Req
	{
		public  System.String  other_login_id ; 
		//+<FriendRequestAcceptReq>
		public FriendRequestAcceptReq(string i_other_login_id)
		{
		    other_login_id = i_other_login_id;
		}
		//-</FriendRequestAcceptReq>
	}
	public class FriendRequestCancelReq : Req
	{
		public  System.String  other_login_id ; 
		//+<FriendRequestCancelReq>
		public FriendRequestCancelReq(string i_other_login_id)
		{
		    other_login_id = i_other_login_id;
		}
		//-</FriendRequestCancelReq>
	}
	public class FriendRequestDenyReq : Req
	{
		public  System.String  other_login_id ; 
		//+<FriendRequestDenyReq>
		public FriendRequestDenyReq(string i_other_login_id)
		{
		    other_login_id = i_other_login_id;
		}
		//-</FriendRequestDenyReq>
	}
	public class FriendRequestReceivedListReq : Req
	{
		//+<FriendRequestReceivedListReq>
		public FriendRequestReceivedListReq() {}
		//-</FriendRequestReceivedListReq>
	}
	public class FriendRequestReq : Req
	{
		public  System.String  other_login_id ; 
		//+<FriendRequestReq>
		public FriendRequestReq(string i_other_login_id)
		{
		    other_login_id = i_other_login_id;
		}
		//-</FriendRequestReq>
	}
	public class FriendRequestSentListReq : Req
	{
		//+<FriendRequestSentListReq>
		public FriendRequestSentListReq() {}
		//-</FriendRequestSentListReq>
	}
	/// <summary>
	/// Buys from the gacha shop and sends the shop type by name rather than by number.
	/// </summary>
	public class GachaShopBuyReq : Req
	{
		public  System.String  mode ; 
		public  Boolean  active ; 
		//+<GachaShopBuyReq>
		public GachaShopBuyReq (ShopMaster.ShopType i_mode, bool as_active)
		{
			// Only the adventure and ladder shop types are accepted, and the check runs before any
			// field is written. Any other ShopType makes the constructor throw, so no half-filled
			// request can exist.
			if (i_mode != ShopMaster.ShopType.adventure
				&& i_mode != ShopMaster.ShopType.ladder)
			{
				throw new System.ArgumentException("unacceptable i_mode = " + i_mode);
			}
			active = as_active;
			// ToString on an enum gives the member name, for example "ladder", so the receiver has
			// to compare names rather than numbers.
			mode = i_mode.ToString();
		}
		//-</GachaShopBuyReq>
	}
	/// <summary>
	/// Reports the end of a stage: whether it was cleared, what was collected, and which items were
	/// dropped or used along the way.
	/// </summary>
	public class GameEndReq : Req
	{
		/// <summary>
		/// Created up front, so a GameEndReq built by either constructor already carries an empty
		/// mission record.
		/// </summary>
		public GameMissionInfoRecord game_mission = new GameMissionInfoRecord();
		public  Int32  stage_id ; 
		public  Int32  char_exp ; 
		public  Boolean  isclear ; 
		public  Int32  randombox_item_id ; 
		public  Int16  boss_treasure_id ; 
		public  Int32  map_lucci ; 
		/// <summary>
		/// These public arrays are what gets sent. They stay null until the first AddItem or
		/// AddUseItem call, and each call rebuilds them from the private lists below.
		/// </summary>
		public  DropItemRecord[]  drop_items ; 
		public  DropItemRecord[]  use_items ; 
		//+<GameEndReq>
		private List<DropItemRecord>  _drop_items = new List<DropItemRecord>() ; 
		/// <summary>
		/// Backing lists that collect items between calls; the matching public arrays are snapshots
		/// of them.
		/// </summary>
		private List<DropItemRecord>  _use_items = new List<DropItemRecord>() ; 
		public GameEndReq () {}
		/// <summary>
		/// Only the stage id is required. Leaving out the others gives a failed run with 0 map
		/// lucci and boss treasure id 0.
		/// </summary>
		public GameEndReq(int i_stage_id, bool i_is_clear = false, int i_map_lucci = 0, short i_boss_treasure_id = 0)
		{
			stage_id = i_stage_id;
			isclear = i_is_clear;
			map_lucci = i_map_lucci;
			boss_treasure_id = i_boss_treasure_id;
		}
		/// <summary>
		/// After AddItem(7, 2) and then AddItem(9, 1), drop_items holds two records in call order.
		/// The whole list is copied into a new array on every call.
		/// </summary>
		public void AddItem(int i_itemId, int i_itemCount)
		{
			_drop_items.Add( new DropItemRecord(i_itemId, i_itemCount));
			// Replacing the array on every call keeps the public field in step with the list, so
			// the request can be sent after any number of additions.
			drop_items = _drop_items.ToArray();
		}
		/// <summary>
		/// Works like AddItem but fills use_items, which is built from its own list, so dropped and
		/// used items never mix.
		/// </summary>
		public void AddUseItem(int i_itemId, int i_itemCount)
		{
			_use_items.Add( new DropItemRecord(i_itemId, i_itemCount));
			use_items = _use_items.ToArray();
		}
		//-</GameEndReq>
	}
	public class GameInvenSizeReq : Req
	{
		//+<GameInvenSizeReq>
		public GameInvenSizeReq() {}
		//-</GameInvenSizeReq>
	}
	public class GameItemEquipReq : Req
	{
		public  Byte  char_slot ; 
		public  Int32  itemidx ; 
		public  Int32  itemid ; 
		public  Byte  equipslot ; 
		//+<GameItemEquipReq>
        public GameItemEquipReq() {}
        /// <summary>
        /// Takes the slot as an enum and stores it as a byte; an enum value above 255 would be cut
        /// to its low 8 bits by the cast.
        /// </summary>
        public GameItemEquipReq(byte i_char_slot, int i_itemidx, int i_itemid, ixtaro.SlotType i_equpslot) {
			char_slot = i_char_slot;
			itemidx = i_itemidx;
			itemid = i_itemid;
			equipslot = (byte)i_equpslot;
		}
		/// <summary>
		/// Casts the stored byte back to the enum. A byte with no matching member still comes back
		/// as a SlotType value, because the cast does no range check.
		/// </summary>
		public ixtaro.SlotType EquipSlotType
		{
			get
			{
				return (ixtaro.SlotType) equipslot;
			}
		}
		//-</GameItemEquipReq>
	}
	public class GameItemManufactureReq : Req
	{
		public  Int32  recipe_id ; 
		//+<GameItemManufactureReq>
		public GameItemManufactureReq() {}
        public GameItemManufactureReq(int i_recipe_id) {
            recipe_id = i_recipe_id;
        }
		//-</GameItemManufactureReq>
	}
	public class GameItemSellReq : Req
	{
		public  Int32  itemidx ; 
		//+<GameItemSellReq>
        public GameItemSellReq() {}
        public GameItemSellReq(int i_itemidx) {
            itemidx = i_itemidx;
        }
		//-</GameItemSellReq>
	}
	public class GameItemUseReq : Req
	{
		public  Int32  item_id ; 
		//+<GameItemUseReq>
		public GameItemUseReq(int item_id)
		{
			this.item_id = item_id;
		}
		//-</GameItemUseReq>
	}
	/// <summary>
	/// Login request; every constructor sets version to the string "2".
	/// </summary>
	public class GameLoginReq : Req
	{
		public  System.String  version ; 
		public  System.String  login_id ; 
		public  System.Int32  platform ; 
		public  PlatformUserInfo  platform_userinfo ; 
		public  MsdkTokenRecord[]  authtoken ; 
		//+<GameLoginReq>
		public GameLoginReq() { version = 2.ToString(); }
		public GameLoginReq(string i_login_id)
		{
			version = 2.ToString();
			login_id = i_login_id;
			// The id-only form sends one default token record in place of platform tokens, and
			// platform keeps its default of 0.
			authtoken = new MsdkTokenRecord[] { new MsdkTokenRecord() };
		}
		public GameLoginReq(string i_login_id, PlatformUserInfo i_platform_userinfo, MsdkTokenRecord[] i_authtoken)
		{
			version = 2.ToString();
			login_id = i_login_id;
			// platform is copied from the user info, so the caller cannot send a platform number
			// that disagrees with the user info it passes.
			platform = i_platform_userinfo.msdk_platform;
			platform_userinfo = i_platform_userinfo;
			authtoken = i_authtoken;
		}
		//-</GameLoginReq>
	}
	/// <summary>
	/// Sign-up request built like GameLoginReq, except that it has no version field and takes a
	/// nickname.
	/// </summary>
	public class GameSignUpReq : Req
	{
		public  System.String  login_id ; 
		public  System.Int32  platform ; 
		public  System.String  nickname ; 
		public  PlatformUserInfo  platform_userinfo ; 
		public  MsdkTokenRecord[]  authtoken ; 
		//+<GameSignUpReq>
		public GameSignUpReq(string i_login_id, string i_nickname)
		{
			login_id = i_login_id;
			nickname = i_nickname;
			// As with login, the form without platform data sends a single default token and
			// leaves platform at 0.
			authtoken = new MsdkTokenRecord[] { new MsdkTokenRecord() };
		}
		public GameSignUpReq(string i_login_id, string i_nickname, PlatformUserInfo i_platform_userinfo, MsdkTokenRecord[] i_authtoken)
		{
			login_id = i_login_id;
			nickname = i_nickname;
			platform = i_platform_userinfo.msdk_platform;
			platform_userinfo = i_platform_userinfo;
			authtoken = i_authtoken;
		}
		//-</GameSignUpReq>
	}
	public class GameStartReq : Req
	{
		public  Int32  stage_id ; 
		//+<GameStartReq>
		public GameStartReq() {}
		public GameStartReq(Int32 i_stage_id)
		{
			stage_id = i_stage_id;
		}
		//-</GameStartReq>
	}
	/// <summary>
	/// Both enums are stored as their underlying int values; nothing here checks that those values
	/// are defined.
	/// </summary>
	public class MailListReq : Req
	{
		public  Int32  mailbox_type ; 
		public  Int32  mail_type ; 
		//+<MailListReq>
		public MailListReq(MailBoxType i_box_type, MailType i_mail_type)
		{
		    mailbox_type = (int)i_box_type;
		    mail_type = (int)i_mail_type;
		}
		//-</MailListReq>
	}
	public class MailReceiveReq : Req
	{
		public  Int32  mailbox_type ; 
		public  Int64[]  mail_id_list ; 
		//+<MailReceiveReq>
		public MailReceiveReq(MailBoxType i_box_type, Int64 i_mail_id_list)
		{
		    // A single mail id is wrapped in a one-element array, so the receiver always gets a
		    // list, whichever constructor was used.
		    mail_id_list = new long[] { i_mail_id_list };
		    mailbox_type = (int)i_box_type;
		}
		public MailReceiveReq(ixtaro.MailBoxType i_box_type, Int64 i_mail_id_list) {
			// Each member of the other mailbox enum is mapped to the one of the same number. Any value not
			// listed in the switch falls through and is sent as ALL.
			MailBoxType boxType = MailBoxType.ALL;
			switch (i_box_type) {
			case ixtaro.MailBoxType.MBT_ALL:
				boxType = MailBoxType.ALL;
				break;
			case ixtaro.MailBoxType.MBT_OPERATION:
				// MBT_OPERATION is sent as ADMIN; the other three cases map to the member with the
				// matching name.
				boxType = MailBoxType.ADMIN;
				break;
			case ixtaro.MailBoxType.MBT_SYSTEM:
				boxType = MailBoxType.SYSTEM;
				break;
			case ixtaro.MailBoxType.MBT_USER:
				boxType = MailBoxType.USER;
				break;
			}
				
			mail_id_list = new long[] { i_mail_id_list };
			mailbox_type = (int)boxType;
		}
		public MailReceiveReq(MailBoxType i_box_type, Int64[] i_mail_id_list)
		{
		    // The caller's array is stored by reference, not copied, so changes the caller makes
		    // to it before sending also change this request.
		    mail_id_list = i_mail_id_list;
		    mailbox_type = (int)i_box_type;
		}
		/// <summary>
		/// Casts the stored int back to the enum; a value outside the enum still comes back as a
		/// MailBoxType.
		/// </summary>
		public MailBoxType GetBoxType()
		{
			return (MailBoxType) mailbox_type;
		}
		//-</MailReceiveReq>
	}
	public class MatchFriendRankingReq : Req
	{
		public  Int32  platform ; 
		//+<MatchFriendRankingReq>
		public MatchFriendRankingReq(bool i_is_platform_based) {
			// The flag travels as an int: true becomes 1 and false becomes 0.
			platform = i_is_platform_based ? 1 : 0;
		}
		//-</MatchFriendRankingReq>
	}
	public  static  class  MatchFriendRankingReqExtension
	{
		//+<MatchFriendRankingReqExtension>
		public static bool IsPlatformBased(this MatchFriendRankingReq self) {
			// Any nonzero value counts as platform based, so a received platform of 2 also reads
			// as true.
			return (self.platform == 0) ? false : true;
		}
		//-</MatchFriendRankingReqExtension>
	}
	public class MatchGachaShopBuyReq : Req
	{
		public  Boolean  active ; 
		//+<MatchGachaShopBuyReq>
		public MatchGachaShopBuyReq() {}
		public MatchGachaShopBuyReq(bool i_active) {
			active = i_active;
		}
		//-</MatchGachaShopBuyReq>
	}
	public class MatchInvitationAcceptReq : Req
	{
		/// <summary>
		/// There is only a parameterless constructor, so callers must set match_id and the
		/// invitation fields below after construction, or they are sent as null or 0.
		/// </summary>
		public  System.String  match_id ; 
		//+<MatchInvitationAcceptReq>
		public MatchInvitationAcceptReq() {}
		//-</MatchInvitationAcceptReq>
	}
	public class MatchInvitationRequestReq : Req
	{
		public  System.String  friend_login_id ; 
		public  Int32  slot_index ; 
		//+<MatchInvitationRequestReq>
		public MatchInvitationRequestReq() {}
		//-</MatchInvitationRequestReq>
	}
	public class MatchRankingReq : Req
	{
		public  Int32  start ; 
		public  Int32  end ; 
		//+<MatchRankingReq>
        public MatchRankingReq(int i_start, int i_end) {
            // start and end are stored as given; nothing checks their order or sign.
            start = i_start;
            end = i_end;
        }
		//-</MatchRankingReq>
	}
	public class MissionListReq : Req
	{
		//+<MissionListReq>
		public MissionListReq() {}
		//-</MissionListReq>
	}
	public class MissionRewardReq : Req
	{
		/// <summary>
		/// The constructor sets only mission_id, so uid stays null unless the caller assigns it.
		/// </summary>
		public  System.String  uid ; 
		public  Int32  mission_id ; 
		//+<MissionRewardReq>
		public MissionRewardReq(Int32 i_mission_id) {
            mission_id = i_mission_id;
		}
		//-</MissionRewardReq>
	}
	public class SeasonRewardReq : Req
	{
		//+<SeasonRewardReq>
		public SeasonRewardReq() {}
		//-</SeasonRewardReq>
	}
	public class SeasonRewardShowReq : Req
	{
		//+<SeasonRewardShowReq>
		public SeasonRewardShowReq() {}
		//-</SeasonRewardShowReq>
	}
	public class SendFriendCoinReq : Req
	{
		public  System.String  friend_login_id ; 
		//+<SendFriendCoinReq>
		public SendFriendCoinReq(string i_friend_login_id) {
            friend_login_id = i_friend_login_id;
		}
		//-</SendFriendCoinReq>
	}
	public class ShopBuyReq : Req
	{
		public  Int32  id ; 
		//+<ShopBuyReq>
		public ShopBuyReq() {}
		public ShopBuyReq(Int32 i_id) {
            id = i_id;
		}
		//-</ShopBuyReq>
	}

	public class ShopListReq : Req
	{
		//+<ShopListReq>
		public ShopListReq() {}
		//-</ShopListReq>
	}
	public class StallShopMenuReq : Req
	{
		public  System.String  type ; 
		//+<StallShopMenuReq>
		public StallShopMenuReq(StallType stallType)
		{
			// Stores the enum member's name, which GetTypeEnum turns back into the enum.
			type = stallType.ToString();
		}

		public StallType GetTypeEnum
		{
			get
			{
				// Enum.Parse is case-sensitive by default. It throws ArgumentNullException when
				// type is null and ArgumentException when the string names no member. A numeric
				// string is also accepted and gives that number as the enum value.
				return (StallType)Enum.Parse(typeof(StallType), type);
			}
		}
		//-</StallShopMenuReq>
	}
	public class UserProfileReq : Req
	{
		public  System.String  profile_id ; 
		//+<UserProfileReq>
		public UserProfileReq(string i_profile_id) {
            profile_id = i_profile_id;
		}
		//-</UserProfileReq>
	}
	public class UserSearchReq : Req
	{
		public  System.String  user_id ; 
		//+<UserSearchReq>
		public UserSearchReq(string i_user_id) {
            user_id = i_user_id;
		}
		//-</UserSearchReq>
	}
	public class ShopRecord
	{
		public  Int32  shop_id ; 
		public  System.String  shop_name ; 
		public  System.String  shop_type ; 
		public  Int32  reward_id ; 
		public  Int32  reward_count ; 
		public  System.String  price_type ; 
		public  Int32  price ; 
		//+<ShopRecord>
		public ShopRecord() { }

		/// <summary>
		/// The text covers name, reward and price only; shop_id and shop_type are left out.
		/// </summary>
		override public string ToString()
		{
			return string.Format( "[shop_name:{0},reward_id:{1},reward_count:{2},price_type:{3},price:{4}]",
					shop_name,
					reward_id,
					reward_count,
					price_type,
					price);
		}
		//-</ShopRecord>
	}
	/// <summary>
	/// Base for all request bodies. Its protected constructor means only derived classes can be
	/// created.
	/// </summary>
	public abstract class Req
	{
		//+<Req>
		protected Req() {}
		//-</Req>
	}
	/// <summary>
	/// Base for all replies; result holds the numeric outcome code.
	/// </summary>
	public class Ack
	{
		public  Int32  result; 

		//+<Ack>
		public Ack() { }

		/// <summary>
		/// Reinterprets result as an ErrorNum with a plain cast, so a code the enum does not define
		/// comes back as an unnamed ErrorNum value instead of throwing.
		/// </summary>
		public ErrorNum ErrorResult
		{
			get { return (ErrorNum)result; }
		}
		//-</Ack>
	}
	/// <summary>
	/// This class and the other [ProtoContract] types below are protobuf messages. Their
	/// ProtoMember tag numbers, not the field names, identify fields on the wire, so renumbering a
	/// tag breaks compatibility with whatever sends or reads it.
	/// </summary>
	[ProtoContract]
	public  class  PVPGameEnd
	{
		//+<PVPGameEnd>
		public PVPGameEnd() { }
		//-</PVPGameEnd>
	}
	[ProtoContract]
	public  class  PVPGameLoadingFinishAns
	{
		/// <summary>
		/// The outcome of loading, sent as tag 1.
		/// </summary>
		[ProtoMember(1)]
		public RoomLoadingFinishResult result ; 
		//+<PVPGameLoadingFinishAns>
		public PVPGameLoadingFinishAns() { }

		//-</PVPGameLoadingFinishAns>
	}
	[ProtoContract]
	public  class  PVPGameLoadingFinishReq
	{
		//+<PVPGameLoadingFinishReq>
		//-</PVPGameLoadingFinishReq>
	}
	/// <summary>
	/// Carries one UserGameResult per player. The list is not cleared before deserializing, unlike
	/// those in the broadcasting types.
	/// </summary>
	[ProtoContract]
	public  class  PVPGameResult
	{
		[ProtoMember(1)]
		public List<UserGameResult> resultlist = new List<UserGameResult>() ; 
		//+<PVPGameResult>
		public PVPGameResult() { }
		//-</PVPGameResult>
	}
	[ProtoContract]
	public  class  PVPGameStart
	{
		//+<PVPGameStart>
		public PVPGameStart() { }
		//-</PVPGameStart>
	}
	/// <summary>
	/// A general-purpose player event: type selects the event, and the two lists carry its integer
	/// and float arguments in order.
	/// </summary>
	[ProtoContract]
	public  class  PVPGameUserBroadCasting
	{
		[ProtoMember(1)]
		public String uid ; 
		[ProtoMember(2)]
		public Int16  type ; 
		[ProtoMember(3)]
		public List<Int32> intparamlist = new List<Int32>() ; 
		[ProtoMember(4)]
		public List<float> floatparamlist = new List<float>() ; 
		//+<PVPGameUserBroadCasting>
		public PVPGameUserBroadCasting() { }

		/// <summary>
		/// Runs before the deserializer fills the object, after the field initializers have already
		/// created the lists.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing() {
			// repeated filed in protobuf-csharp-port accumulates.
			// http://code.google.com/p/protobuf-csharp-port/issues/detail?id=45
			intparamlist.Clear ();
			floatparamlist.Clear ();
		}
		//-</PVPGameUserBroadCasting>
	}
	/// <summary>
	/// Has the same fields and tags as PVPGameUserBroadCasting but is a separate message type.
	/// </summary>
	[ProtoContract]
	public  class  PVPGameUserBroadCastingExceptMe
	{
		[ProtoMember(1)]
		public String uid ; 
		[ProtoMember(2)]
		public Int16  type ; 
		[ProtoMember(3)]
		public List<Int32> intparamlist = new List<Int32>() ; 
		[ProtoMember(4)]
		public List<float> floatparamlist = new List<float>() ; 
		//+<PVPGameUserBroadCastingExceptMe>
		public PVPGameUserBroadCastingExceptMe() { }

		[OnDeserializing]
		private void OnDeserializing() {
			// repeated filed in protobuf-csharp-port accumulates.
			// http://code.google.com/p/protobuf-csharp-port/issues/detail?id=45
			intparamlist.Clear ();
			floatparamlist.Clear ();
		}
		//-</PVPGameUserBroadCastingExceptMe>
	}
	[ProtoContract]
	public  class  PVPGameUserDie
	{
		[ProtoMember(1)]
		public String uid ; 
		//+<PVPGameUserDie>
		public PVPGameUserDie() { }
		//-</PVPGameUserDie>
	}
	[ProtoContract]
	public  class  PVPGameUserKill
	{
		[ProtoMember(1)]
		public String uid ; 
		[ProtoMember(2)]
		public String killed_uid ; 
		//+<PVPGameUserKill>
		public PVPGameUserKill() { }
		//-</PVPGameUserKill>
	}
	[ProtoContract]
	public  class  PVPGameUserMakeBomb
	{
		[ProtoMember(1)]
		public String uid ; 
		[ProtoMember(2)]
		public float x ; 
		[ProtoMember(3)]
		public float y ; 
		//+<PVPGameUserMakeBomb>
		public PVPGameUserMakeBomb() { }
		//-</PVPGameUserMakeBomb>
	}
	[ProtoContract]
	public  class  PVPGameUserMove
	{
		[ProtoMember(1)]
		public String uid ; 
		[ProtoMember(2)]
		public Byte  motionindx ; 
		[ProtoMember(3)]
		public float x ; 
		[ProtoMember(4)]
		public float y ; 
		//+<PVPGameUserMove>
		public PVPGameUserMove() { }
		//-</PVPGameUserMove>
	}
	[ProtoContract]
	public  class  PVPGameUserSave
	{
		[ProtoMember(1)]
		public String uid ; 
		//+<PVPGameUserSave>
		public PVPGameUserSave() { }
		//-</PVPGameUserSave>
	}
	/// <summary>
	/// Another message with the uid, type and two parameter lists; its lists are cleared before
	/// deserializing in the same way.
	/// </summary>
	[ProtoContract]
	public  class  PVPGameUserToRoomManager
	{
		[ProtoMember(1)]
		public String uid ; 
		[ProtoMember(2)]
		public Int16  type ; 
		[ProtoMember(3)]
		public List<Int32> intparamlist = new List<Int32>() ; 
		[ProtoMember(4)]
		public List<float> floatparamlist = new List<float>() ; 
		//+<PVPGameUserToRoomManager>
		public PVPGameUserToRoomManager() { }

		[OnDeserializing]
		private void OnDeserializing() {
			// repeated filed in protobuf-csharp-port accumulates.
			// http://code.google.com/p/protobuf-csharp-port/issues/detail?id=45
			intparamlist.Clear ();
			floatparamlist.Clear ();
		}
		//-</PVPGameUserToRoomManager>
	}
	/// <summary>
	/// Per-player ladder statistics and match outcome, numbered as protobuf tags 1 to 13.
	/// </summary>
	[ProtoContract]
	public  class  UserGameResult
	{
		[ProtoMember(1)]
		public Int32  ladder_count ; 
		[ProtoMember(2)]
		public Int32  ladder_win ; 
		[ProtoMember(3)]
		public Int32  ladder_lose ; 
		[ProtoMember(4)]
		public Int32  ladder_draw ; 
		[ProtoMember(5)]
		public Int32  ladder_out ; 
		[ProtoMember(6)]
		public Int32  ladder_score ; 
		[ProtoMember(7)]
		public Byte  ladder_current_league ; 
		[ProtoMember(8)]
		public Int64  ladder_coin ; 
		[ProtoMember(9)]
		public Int16  killcount ; 
		[ProtoMember(10)]
		public Int16  savecount ; 
		[ProtoMember(11)]
		public Int16  gameladderscore ; 
		[ProtoMember(12)]
		public String uid ; 
		[ProtoMember(13)]
		public GameResult gameresult ; 
		//+<UserGameResult>
		public UserGameResult() { }
		/// <summary>
		/// Copies each argument into the field of the same name. The draw and out counts take the
		/// l_-prefixed parameters, in the order they are listed.
		/// </summary>
		public UserGameResult(Int32 i_ladder_count, Int32 i_ladder_win, Int32 i_ladder_lose, Int32 l_ladder_draw, Int32 l_ladder_out, 
			Int32 i_ladder_score, Byte i_ladder_current_league, Int64 i_ladder_coin, Int16 i_killcount, Int16 i_savecount, 
			Int16 i_gameladderscore, String i_uid, GameResult i_gameresult)
		{
			ladder_count = i_ladder_count;
			ladder_win = i_ladder_win;
			ladder_lose = i_ladder_lose;
			ladder_draw = l_ladder_draw;
			ladder_out = l_ladder_out;
			ladder_score = i_ladder_score;
			ladder_current_league = i_ladder_current_league;
			ladder_coin = i_ladder_coin;
			killcount = i_killcount; 
			savecount = i_savecount; 
			gameladderscore = i_gameladderscore; 
			uid = i_uid;
			gameresult = i_gameresult;
		}
		override public String ToString()
		{
			// The text shows uid, kill count, save count, game ladder score and game result; the
			// ladder totals are left out.
			return string.Format( "[{0}:killcount{1} savecount{2},gameladderscore:{3}, result{4}]",
					uid, killcount, savecount, gameladderscore, gameresult) ;
				}
		//-</UserGameResult>
	}
	[ProtoContract]
	public  class  RoomChangeSlotAns
	{
		[ProtoMember(1)]
		public RoomChangeSlotResult result ; 
		//+<RoomChangeSlotAns>
		public RoomChangeSlotAns() { }
		//-</RoomChangeSlotAns>
	}
	/// <summary>
	/// The slot states of the whole room, plus a flag telling whether every player is ready.
	/// </summary>
	[ProtoContract]
	public  class  RoomChangeSlotInfo
	{
		[ProtoMember(1)]
		public List<RoomSlotInfo> roomslotinfolist = new List<RoomSlotInfo>() ; 
		[ProtoMember(2)]
		public Boolean  IsAllReady ; 
		//+<RoomChangeSlotInfo>
		public RoomChangeSlotInfo() { }
		//-</RoomChangeSlotInfo>
	}
	[ProtoContract]
	public  class  RoomChangeSlotReq
	{
		[ProtoMember(1)]
		public Byte  room_slot ; 
		[ProtoMember(2)]
		public RoomSlotState slot_state ; 
		//+<RoomChangeSlotReq>
		public RoomChangeSlotReq() { }
		//-</RoomChangeSlotReq>
	}
	[ProtoContract]
	public  class  RoomInfo
	{
		/// <summary>
		/// The room mode is sent as its enum value under tag 1.
		/// </summary>
		[ProtoMember(1)]
		public ROOMMODE mode ; 
		[ProtoMember(2)]
		public Int32  roomid ; 
		[ProtoMember(3)]
		public Int16  mapid ; 
		/// <summary>
		/// A new RoomInfo starts with four slots, of which only the first is true. Before
		/// deserializing, the hook below empties the list, so a received list of four slots stays
		/// at four entries instead of following the defaults to make eight.
		/// </summary>
		[ProtoMember(4)]
		public List<Boolean> roomslot = new List<Boolean>() { true, false, false, false } ; 
		//+<RoomInfo>
		public RoomInfo() { }
		//-</RoomInfo>
		[OnDeserializing]
		private void  OnDeserializing()
		{
			// repeated filed in protobuf-csharp-port accumulates.
			// http://code.google.com/p/protobuf-csharp-port/issues/detail?id=45
			roomslot.Clear ();
		}
	}
	[ProtoContract]
	public  class  RoomJoinAns
	{
		[ProtoMember(1)]
		public RoomJoinResult result ; 
		[ProtoMember(2)]
		public RoomInfo roominfo ; 
		//+<RoomJoinAns>
		public RoomJoinAns() { }

		//-</RoomJoinAns>
	}
	[ProtoContract]
	public class RoomJoinReq
	{
		[ProtoMember(1)]
		public ROOMMODE mode; // any packet must have payload. http://stackoverflow.com/questions/10262469/invalidprotocolbufferexception
								  //+<RoomJoinReq>
		public RoomJoinReq() { }
		//-</RoomJoinReq>
	}
	[ProtoContract]
	public  class  RoomJoinUserInfo
	{
		/// <summary>
		/// Created eagerly, so its constructor runs Clear and a sender that never touches userinfo
		/// still sends a zeroed record.
		/// </summary>
		[ProtoMember(1)]
		public RoomUserInfo userinfo = new RoomUserInfo() ; 
		//+<RoomJoinUserInfo>
		public RoomJoinUserInfo() { }
		//-</RoomJoinUserInfo>
	}
	[ProtoContract]
	public  class  RoomLeaveAns
	{
		[ProtoMember(1)]
		public RoomLeaveResult result ; 
		//+<RoomLeaveAns>
		public RoomLeaveAns() { }
		//-</RoomLeaveAns>
	}
	[ProtoContract]
	public  class  RoomLeaveReq
	{
		//+<RoomLeaveReq>
		public RoomLeaveReq() { }
		//-</RoomLeaveReq>
	}
	[ProtoContract]
	public  class  RoomMakeAns
	{
		[ProtoMember(1)]
		public RoomMakeResult result ; 
		[ProtoMember(2)]
		public RoomInfo roominfo ; 
		//+<RoomMakeAns>
		public RoomMakeAns() { }

		//-</RoomMakeAns>
	}
	[ProtoContract]
	public class RoomMakeReq
	{
		/// <summary>
		/// The default RoomInfo brings the four-slot layout, with only the first slot true, into
		/// every new RoomMakeReq.
		/// </summary>
		[ProtoMember(1)]
		public RoomInfo mapinfo = new RoomInfo();
		//+<RoomMakeReq>
		public RoomMakeReq() { }
		//-</RoomMakeReq>
	}
	/// <summary>
	/// Pairs a slot index with its state. The two-argument constructor fills both, while the
	/// parameterless one is what the deserializer can use.
	/// </summary>
	[ProtoContract]
	public  class  RoomSlotInfo
	{
		[ProtoMember(1)]
		public Byte  room_slot ; 
		[ProtoMember(2)]
		public RoomSlotState slot_state ; 
		//+<RoomSlotInfo>
		public RoomSlotInfo() { }
		//-</RoomSlotInfo>
        public RoomSlotInfo(byte i_slot, RoomSlotState i_slot_state)
        {
        	room_slot = i_slot;
        	slot_state = i_slot_state;
        }
	}
	[ProtoContract]
	public  class  RoomStartAns
	{
		[ProtoMember(1)]
		public RoomStartResult result ; 
		//+<RoomStartAns>
		public RoomStartAns() { }
		//-</RoomStartAns>
	}
	[ProtoContract]
	public class RoomStartReq
	{
		//+<RoomStartReq>
		public RoomStartReq() { }
		//-</RoomStartReq>
	}
	/// <summary>
	/// Describes one player in a room slot: identity, character level, equipped cosmetic item ids
	/// and slot state.
	/// </summary>
	[ProtoContract]
	public  class  RoomUserInfo
	{
		[ProtoMember(1)]
		public Byte  room_slot ; 
		[ProtoMember(2)]
		public String uid ; 
		[ProtoMember(3)]
		public Int32  char_id ; 
		[ProtoMember(4)]
		public String nickname ; 
		[ProtoMember(5)]
		public Int32  char_level ; 
		[ProtoMember(6)]
		public Int32  hat_item_id ; 
		[ProtoMember(7)]
		public Int32  wing_item_id ; 
		[ProtoMember(8)]
		public Int32  bubble_item_id ; 
		[ProtoMember(9)]
		public Int32  background_item_id ; 
		[ProtoMember(10)]
		public RoomSlotState  slotstate ; 
		//+<RoomUserInfo>
		public RoomUserInfo() { Clear(); }
		override public string ToString()
		{
			// The text starts with the slot state, not the slot number, and then shows name, level
			// and three of the item ids.
			return string.Format( "[{0}:Name{1} Level{2},Hat:{3},wing:{4},bubble{5}]",
					 slotstate, nickname, char_level, hat_item_id, wing_item_id, bubble_item_id );
		}

		/// <summary>
		/// Resets only room_slot, char_level and uid. Every other field, such as nickname and the
		/// item ids, keeps its value.
		/// </summary>
		public virtual void Clear()
		{
			// Clear is virtual and is called from the constructor, so an override in a subclass
			// runs before that subclass's constructor body has executed.
			room_slot = 0;
			char_level = 0;
			uid = null;
		}
		//-</RoomUserInfo>
	}
	[ProtoContract]
	public  class  RoomUserInfoAns
	{
		[ProtoMember(1)]
		public List<RoomUserInfo> userlist = new List<RoomUserInfo>() ; 
		//+<RoomUserInfoAns>
		public RoomUserInfoAns() { }
		//-</RoomUserInfoAns>
	}
	[ProtoContract]
	public  class  RoomUserInfoReq
	{
		//+<RoomUserInfoReq>
		//-</RoomUserInfoReq>
	}
	/// <summary>
	/// Reply to a PVP shop purchase, sent under tags 1 to 22: the outcome, the player's updated
	/// currencies and VIP progress, in-game item counts and buff counters.
	/// </summary>
	[ProtoContract]
	public  class  PVPShopBuyAns
	{
		[ProtoMember(1)]
		public PVPShopBuyResult result ; 
		[ProtoMember(2)]
		public Int32  cash ; 
		[ProtoMember(3)]
		public Int64  lucci ; 
		[ProtoMember(4)]
		public Int32  clover ; 
		[ProtoMember(5)]
		public Int32  friend_coin ; 
		[ProtoMember(6)]
		public Byte  vip_level ; 
		[ProtoMember(7)]
		public Int32  vip_exp ; 
		[ProtoMember(8)]
		public Int16  item_needle ; 
		[ProtoMember(9)]
		public Int16  item_shield ; 
		[ProtoMember(10)]
		public Int16  item_healingpotion ; 
		[ProtoMember(11)]
		public Int16  item_scope ; 
		[ProtoMember(12)]
		public Int16  item_spring ; 
		[ProtoMember(13)]
		public Int16  item_timebomb ; 
		[ProtoMember(14)]
		public Int16  item_plasmabomb ; 
		[ProtoMember(15)]
		public Int16  item_bigbomb ; 
		[ProtoMember(16)]
		public Int16  ginseng_buff ; 
		[ProtoMember(17)]
		public Int16  revival_buff ; 
		[ProtoMember(18)]
		public Int16  powerpotion_buff ; 
		[ProtoMember(19)]
		public Int16  ladderbonus_buff ; 
		[ProtoMember(20)]
		public Int16  winnersteak_buff ; 
		[ProtoMember(21)]
		public Int16  luccibonus_buff ; 
		[ProtoMember(22)]
		public Int16  supersave_buff ; 
		//+<PVPShopBuyAns>
		public PVPShopBuyAns() { }
		//-</PVPShopBuyAns>
	}
}
