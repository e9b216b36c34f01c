using UnityEngine;

namespace protocolib
{
    /// <summary>
    /// Values run 0 to 8 without gaps, and NO_LEAGE (0) stands for having no league at all.
    /// </summary>
    public enum LadderLeague
    {
        NO_LEAGE = 0,
        BRONZE = 1,
        SILVER = 2,
        GOLD = 3,
        PlATINUM = 4,
        CHALLENGER = 5,
        MASTER = 6,
        CHAMPION = 7,
        LEAGEND = 8
    }


    /// <summary>
    /// Codes are negative and grouped in thousands by area, and most groups line up with the
    /// PacketType ranges: 1000s user, 2000s character, 3000s item, 4000s shop, 5000s game, 8000s
    /// friend, 9000s mail, 10000s match invitation. The numbers are shared with the server, so
    /// never renumber an existing entry.
    /// </summary>
    public enum ErrorNum
    {
        /// <summary>
        /// Zero is the only success value. Any negative value is a failure.
        /// </summary>
        OK = 0,
        DBERROR = -1,
        INVALD_PACKET = -2,
        INVALD_FUNCTION = -3,
        VERSION_MISMATCH = -4,
		ECSERVERERROR = -5,
		ROLLBACK = -100, 
		USER_NO_EXIST = -1001,
		NICKNAME_DUPLICATION = -1002,
		USER_DUPLICATION = -1003,
		EC_USER_ALREADY_LOGGED_IN = -1004, 
		EC_USER_AUTH_INVALID_INFO = -1005, 
		EC_USER_AUTH_SERVER_FAIL = -1006,  
		EC_USER_AUTH_NOT_VERIFIED = -1007,  
		EC_USER_AUTH_EXPIRED = -1008,  
		EC_USER_NICKNAME_WRONG = -1009, 
		EC_USER_NICKNAME_RESERVED = -1010, 
		EC_USER_NICKNAME_INVALID_LENGTH = -1011, 
        EC_USER_KICKED_BY_ANOTHER_LOGIN = -1012,
        EC_USER_DEVICE_NOT_MATCH = -1013,
		CHAR_NO_EXIST = -2001,
		CHAR_DUPLICATION = -2002,
		CHAR_NOT_ENOUGH_PUZZLE = -2003,
		ITEM_INVALID = -3001,
		ITEM_INVALID_SLOT = -3002,
		ITEM_INVALID_RECIPE = -3003,
		NOT_ENOUGH_RECIPE = -3004,
		ITEM_EQUIPPED = -3005,
        EC_ITEM_INVENTORY_FULL = -3006,     // 아이템 가질 수 있는 자리가 없습니다
		/// <summary>
		/// PVPShopBuyResult reuses -4000, -4001 and -4002, so an int cast between the two enums
		/// keeps those three meanings.
		/// </summary>
		SHOP_INVALID_VALUE = -4000,
		SHOP_FAIL = -4001,
		NOT_ENOUGH_LUCCI = -4002,
		NOT_ENOUGH_CASH = -4003,
		NOT_ENOUGH_FRIENDCOIN = -4004,
		NOT_ENOUGH_LADDERCOIN = -4005,
		NOT_ENOUGH_KRW = -4006,
        /// <summary>
        /// There is no -4007 entry, so a -4007 from the wire casts to an unnamed ErrorNum.
        /// </summary>
        EC_SHOP_NOT_ENOUGH_SOUL = -4008,     // 소울 부족
		GAME_START_FAIL_NEEDCLOVER = -5000,
		GAME_END_FAIL = -5001,
		GAME_LIMIT_GAME_LEVEL = -5002, 
		GAME_LIMIT_LEVEL = -5003, 
		GAME_INVALID_ITEM = -5004, 
		GAME_INVAILD_STAGE = -5005, 
		GAME_INVALID_DAILY_MISSION = -5006, 
		GAME_DAILY_MISSION_VIP_LEVEL = -5007, 
		GAME_DAILY_MISSION_OLD = -5008, 
		GAME_DAILY_MISSION_SAME_MISSION = -5009,
		GAME_DAILY_MISSION_ALREADY_FINISHED = -5010, 
		GAME_DAILY_MISSION_NOT_DOING = -5011, 
		GAME_DAILY_MISSION_NOT_COMPLETED = -5012, 
		GAME_NO_MORE_DAILY_MISSION = -5013, 
		GAME_MISSIONPOINT_INSUFFICIENT = -5014, 
		GAME_MISSIONPOINT_REWARD_ALREADY_RECEIVED = -5015, 
		GAME_NO_PROGRESS_MISSION = -5016, 
		GAME_PROGRESS_MISSION_NOT_COMPLETED = -5017, 
		EC_GAME_MATCH_NOT_FOUND = -5018, 				// 매치 및 방을 찾지 못햇습니다.
		EC_GAME_MATCH_NOT_LEADER = -5019, 				// 리더가 아니면 요청이 안됩니다.
		EC_GAME_MATCH_NOT_ENOUGH_PARTICIPANTS = -5020, 	// 경기에 참여한 사람들이 충분하지 안습니다.
		EC_GAME_MATCH_PENDING_INIVITATION = -5021, 		// 대기중인 초대가 있습니다.
		EC_GAME_MATCH_NOT_READY = -5022, 				// 준비되지 않았습니다.
		EC_GAME_MATCH_ALREADY_MATCHED = -5023, 			// 이미 매칭에 성공하였습니다.
		EC_GAME_MATCH_ALREADY_REQUESTED = -5024, 		// 이미 매칭 요청을 하였습니다.
		EC_GAME_MATCH_FAIL_MATCHING = -5025, 			// 매칭 상대가 정해지지 않아 게임을 시작하지 못햇습니다.
		EC_GAME_MATCH_CANCELLED = -5026, 				// 매칭이 취소 되었습니다. 타입 캔슬자/취소당한사람
		EC_GAME_MATCH_NOT_REQUESTED = -5027, 			// 매칭을 시작하지 않은 사람.
    	CHAPTER_INVAILD_REWARD = -7000,
		ALREADY_GOT_CHAPTER_REWARD = -7001,
		EC_FRIEND_LIST_FULL = -8000, 				// 내 친구 리스트가 가득 찼습니다.
		EC_FRIEND_REQ_LIST_FULL = -8001, 			// 상대방이 위시리스트에 친구리스트가 가득 찼습니다. 내가 요청한 리스트가 가득 찼습니다.
		EC_FRIEND_OTHER_NO_EXIST = -8002, 			// 친구를 추가하려는 사람이 없는 사람입니다.
		EC_FRIEND_OTHER_FULL = -8003,// 친구 추가 또는 친구 수락이 되지 않습니다. 
		EC_FRIEND_NO_REQUEST = -8004, 				// 친구요청을 한적이 없습니다.
		EC_FRIEND_ALREADY_REQUESTED = -8005, 		// 이미 요청했습니다.
		ECMAILBOXPARTIALLYRECEIVED = -9000, 		// 메일 받기를 실패하였습니다.
        ECMAILBOXNOMAIL = -9001,                     // 메일이 없습니다.(받을 메일 없음)
		/// <summary>
		/// This group starts at -10000, the same magnitude as MATCH_INVITATION_REQUEST in
		/// PacketType.
		/// </summary>
		ECMATCHINVITATIONNOTFRIEND  = -10000, 		// 초대한 사람이 친구가 아닙니다.
		ECMATCHINVITATIONNOTOINLINE = -10001, 		// 초대한 사람/초대받은 사람이 온라인이 아닙니다.
		ECMATCHINVITATIONUNAVAILABLESLOT = -10002, 	// 대국수, 4인 2인 여부가 상이합니다.
		ECMATCHINVITATIONNOMATCH =  -10003, 		// 매치가 없습니다.
		ECMATCHINVITATIONNOINVITATION = -10004,  	// 초대에 성공되지 않았습니다.
        /// <summary>
        /// The inventory-size purchase has this -11000 error, but its packet is SHOP_BUY_INVEN_SIZE
        /// = 20000, so the two ranges do not line up here.
        /// </summary>
        EC_INVENTORY_NO_MORE_CAPACITY_TO_BUY = -11000,  // 더이상 인벤토리 사이즈를 늘릴 수 없습니다.
    }

    /// <summary>
    /// Request ids mostly step by 2 inside each thousand block. FRIEND_RECOMMEND_LIST (8001) is the
    /// one odd value. Ids are shared with the server and must not change.
    /// </summary>
    public enum PacketType
    {
        OK = 0,
        LOGIN = 1000,
        SIGNUP = 1100,
        CHAR_CHANGE = 2000,
        CHAR_LEVELUP = 2002,
        CHAR_OPEN = 2004,
        ITEM_EQUIP = 3000,
        ITEM_MANUFACTURE = 3002,
        ITEM_SELL = 3004,
        ENHANCE_ITEM= 3006,
        ENHANCE_ITEM_MILEAGE= 3008, 
        SHOP_LIST = 4000,
        SHOP_BUY = 4002,
        GACHASHOP_BUY = 4004,
        MATCH_GACHASHOP_BUY = 4006,
        GAME_START = 5000,
        GAME_END = 5002,
        GAME_ITEM_USE = 5004,
        CHAPT_REWARD = 5006,
        DAY_MIS_LIST = 6000,
        DAY_MIS_SELECT = 6002,
        DAY_MIS_GIVEUP = 6004,
        DAY_MIS_COMP = 6006,
        DAY_MIS_REFRESH = 6008,
        MIS_POINT_REWARD = 6010,
        MIS_REWARD = 6012, 
        MIS_LIST = 6014,
        FRIEND_RECOMMEND_LIST = 8001,
		FRIEND_LIST = 8002,
        FRIEND_REQUEST = 8004, 
		FRIEND_REQUEST_ACCEPT = 8006, 
		FRIEND_REQUEST_DENY = 8008, 
		FRIEND_REQUEST_CANCEL = 8010, 
		FRIEND_REMOVE = 8012, 
		FRIEND_REQ_SENT_LIST = 8014, 
		FRIEND_REQ_RECVD_LIST = 8016, 
		FRIEND_COIN_SEND = 8018, 
		USER_SEARCH = 8020,
		USER_PROFILE = 8022,

        MAIL_LIST = 9000,
        MAIL_RECEIVE = 9002,

		MATCH_INVITATION_REQUEST = 10000, // 초대신청
		MATCH_INVITATION_ACCEPT = 10002, // 초대신청의 응답
		MATCH_RANKING = 10004, 
		MATCH_FRIEND_RANKING = 10006, 
        SEASON_REWARD_SHOW = 10008,
        SEASON_REWARD = 10010,

        SHOP_BUY_INVEN_SIZE = 20000
    }

	public enum MailBoxType {
    	/// <summary>
    	/// ALL (0) sits next to the real kinds 1 to 3, so 0 is not a mailbox kind of its own.
    	/// </summary>
    	ALL = 0, 
    	ADMIN = 1, 
    	SYSTEM = 2, 
    	USER = 3
    } 
    //메일박스에 있던 타입? db에 mailbox에 type에 해당하는 애들
    //메일 상자.

    public enum MailType
    {
        ALL = 0,
    }

    /// <summary>
    /// These numbers must stay equal to ErrorNum SHOP_INVALID_VALUE, SHOP_FAIL and
    /// NOT_ENOUGH_LUCCI.
    /// </summary>
    public enum PVPShopBuyResult
    {
        Success = 0,
        InvalidShopID = -4000,
        ShopFail = -4001,
        NeedCost = -4002
    }

    public enum StallType
    {
        sancho = 0,
        vip = 1,
        ladder = 2
    }
}
