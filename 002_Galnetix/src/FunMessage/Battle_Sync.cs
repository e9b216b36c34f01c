/*
 * Battle sync messages that add work after the base receive-complete step: the start message
 * copies its time into the shared GameInfo, and the clear message logs its reward count.
 */
using UnityEngine;
using GalvaTor;

namespace FunMessage
{
    // 게임 시작
    public class BattleStartSync : SynchronizationDTO
    {
        protected override void RecvComplete()
        {
            base.RecvComplete();
            GameInfo.Instance.nTotalTime = nTime;
        }
    }

    // 스테이지 클리어 처리
    public class BattleClearSync : SynchronizationDTO
    {
        protected override void RecvComplete()
        {
            base.RecvComplete();

            NaDebug.Log(" nRewardCount : " + nRewardCount);
        }
    }
}
