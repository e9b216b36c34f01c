using UnityEngine;

namespace protocolib
{
    // 방 생성하기 
    public enum RoomMakeResult
    {
        Success = 0,            // 방만들기 성공
        AreadyHaveRoom = -1,    // 방을 가지고 있음
        DonMakeRoom = -2,       // 방을 만들 수 없다.
        NeedClover = -3         // 클로버부족
    };

    // 방 조인 결과 
    public enum RoomJoinResult
    {
        Success = 0,            // 방입장 성공
        NoRoom = -2,            // 방이 없다.
        /// <summary>
        /// The values are set explicitly, so listing this entry after NoRoom does not change its
        /// value of -1.
        /// </summary>
        AreadyHaveRoom = -1,    // 이미 방에 들어가 있다.
        NeedClover = -3         // 클로버 부족
    };

    // 로딩완료/시작하기 
    public enum RoomLoadingFinishResult
    {
        Success = 0,            // 성공
        NoRoom = -1,            // 방이 없다.
        AreadyStartRoom = -2,   // 이미 한명이 실행했던 방이다.
    };

    // 방 나가기 
    public enum RoomLeaveResult
    {
        Success = 0,            // 방나가기 성공
        NoRoom = -1,            // 방이 없다.
        AreadyLeaveRoom = -2,   // 이미 나가 상태
    };

    // 방 시작하기 
    public enum RoomStartResult
    {
        Success = 0,            // 방 시작하기 성공
        NoRoom = -1,            // 방이 없다.
        MemberNotReady = -2,    // 레디 안된 사람이 있다.
        MemberNotMatch = -3,    // 매칭이 되지 않았습니다.
        NoMember = -4,          // 게임 시작할 유저가 없습니다.
    };

    // 방 슬롯 바꾸기 요청
    public enum RoomChangeSlotResult
    {
        Success = 0,            // 바꾸기 성공
        NoRoom = -1,            // 방이 없다.
        IsNotMaster = -2,       // 방장이 아닙니다.
        NotAuthorized = -3,     // 권한이 없습니다.
        NotEmpty = -4,          // 비어있지 않습니다.
    };


    // 방 슬룻 마스터 상태 체크
    public enum RoomSlotState {
        READY = 0b0001,       // 준비 완료 상태 
        /// <summary>
        /// NOTREADY is 0, so it cannot be tested with &amp;. Check that the READY bit is absent
        /// instead.
        /// </summary>
        NOTREADY =  0b0000,    // 준비 완료 상태가 아님
        MASTER = 0b0001_0001, // 마스터 상태
        CLOSE = 0b0001_0000_0000,   // 슬릇이 사용중이지 않음
        OPEN = 0b0001_0000_0000_0000,    // 슬릇이 사용중임
    };

    // 방 FFA, TEAM
    public enum ROOMMODE
    {
        TEAM_MODE = 0,  // 2:2
        FFA_MODE,       // all free for all
        /// <summary>
        /// MAX_MODE is 2, the count of real modes, and is not a mode itself.
        /// </summary>
        MAX_MODE
    };

    /// <summary>
    /// WIN is bit 0x1 and LOSE is bit 0x10. Both team wins carry the WIN bit: 0x101 = 257 and
    /// 0x1001 = 4097. That makes (r &amp; WIN) != 0 true for them, while r == WIN is false.
    /// </summary>
    public enum GameResult{
        /// <summary>
        /// DRAW is 0, so no bit test can detect it. Compare it with == instead.
        /// </summary>
        DRAW = 0, 
        WIN = 0b0000_0000_0000_0001, 
        LOSE = 0b0000_0000_0001_0000, 
        FIRST_TEAM_WIN = 0b0000_0001_0000_0001, 
        SECOND_TEAM_WIN = 0b0001_0000_0000_0001
    }
}
