using UnityEngine;

/**
 * Fake component which provides MSDK's usual use cases,
 * Auto-login from QQ / WX game hall
 * */
public class MsdkAutologinMocker : MonoBehaviour {
    /**
    *  static enum for `WakeupNotifyDispatcherType` which define type of wakeup cases
    * */
    public enum WakeupNotifyDispatcherType {
        UNDEFINED = 0x00,
        WAKE_UP_WITH_NEED_SELECT_ACCOUNT = 0x01,
        /// <summary>
        /// Low bit 0x01 marks "need select account"; 0x10, 0x20 and 0x40 mark the source, e.g. QQ
        /// with selection is 0x11.
        /// </summary>
        WAKE_UP_WITH_NEED_SELECT_ACCOUNT_FROM_QQ = 0x01 + 0x10,
        WAKE_UP_WITH_NEED_SELECT_ACCOUNT_FROM_WX = 0x01 + 0x20,
        WAKE_UP_WITH_NEED_SELECT_ACCOUNT_FROM_QQHALL = 0x01 + 0x40,
        /// <summary>
        /// Without the 0x01 bit the value is just the source flag, e.g. WX without selection is
        /// 0x20.
        /// </summary>
        WAKE_UP_WITH_NOT_NEED_SELECT_ACCOUNT_FROM_QQ = 0x00 + 0x10,
        WAKE_UP_WITH_NOT_NEED_SELECT_ACCOUNT_FROM_WX = 0x00 + 0x20,
        WAKE_UP_WITH_NOT_NEED_SELECT_ACCOUNT_FROM_QQHALL = 0x00 + 0x40,
    }

    /**
     * static enum for `AutoLoginDispatcherType` which definw type of login typs
     * */
    public enum AutoLoginDispatcherType {
        /// <summary>
        /// Members after UNDEFINED number sequentially from 1 and are not bit flags like the wakeup
        /// type.
        /// </summary>
        UNDEFINED = 0x00,
        AUTO_LOGIN_WITH_QQ,
        AUTO_LOGIN_WITH_WX,
        WAKE_UP_FROM_QQ_HALL,
        WAKE_UP_FROM_WX_HALL,
    }

    /**
     * WakeupNotifyDispathcer parameters
     * */
    public WakeupNotifyDispatcherType wakeupNotifyStartWith;

    /**
     * AutoLoginDispatcher parameters
     * */
    public AutoLoginDispatcherType autoLoginStartWith;
}
