// Stand-in for the sign-in service's (MSDK's) result types and codes, as its Unity bridge hands
// them to the game: the results arrive as JSON text, and each type reads its own with ParseJson.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Msdk
{
    /// <summary>The result codes that a sign-in, wakeup or query reports in its flag.</summary>
    public static class EFlag
    {
        public const int Login_Success = 0;
        public const int QQ_NotInstalled = 1004;
        public const int WX_NotInstalled = 2004;
        public const int Login_TokenInvalid = 3001;
        public const int Login_DeviceCodeInvalid = 3002;
        public const int Login_AccountExpired = 3003;
        public const int Login_Passwd_Error = 3004;
        public const int Login_Other = 3005;
        public const int ELOGIN_APPCHANNELUNSUPPORT = 3006;
        public const int Wakeup_Login_Success = 3100;
        public const int Wakeup_NeedSelectAccount = 3101;
        public const int Wakeup_WX_LoginSuccess = 3102;
        public const int Wakeup_QQHall_LoginSuccess = 3103;
    }

    public static class MSDK_ENUM
    {
        /// <summary>The platform an account signs in through, as the results carry it.</summary>
        public enum eAppProtocol
        {
            ePlatform_Weixin = 1,
            ePlatform_QQ = 2,
            ePlatform_QQHall = 3,
        }
    }

    /// <summary>The platform codes that the game's server is told.</summary>
    public enum PLATFORM_ENUM
    {
        MSDK_UNITY_PLATFORM_QQ = 1,
        MSDK_UNITY_PLATFORM_WECHAT = 2,
    }

    public class TokenRet
    {
        public int type;
        public string value;
    }

    public class LoginRet
    {
        public int flag;
        public string desc;
        public int platform;
        public string open_id;
        public List<TokenRet> token = new List<TokenRet>();

        /// <summary>Null when the text is not a result.</summary>
        public static LoginRet ParseJson(string json)
        {
            return Json.Parse<LoginRet>(json);
        }

        public override string ToString()
        {
            return string.Format("LoginRet flag={0} platform={1} open_id={2} desc={3}", flag, platform, open_id, desc);
        }
    }

    public class WakeupRet
    {
        public int flag;
        public int platform;

        public static WakeupRet ParseJson(string json)
        {
            return Json.Parse<WakeupRet>(json);
        }

        public override string ToString()
        {
            return string.Format("WakeupRet flag={0} platform={1}", flag, platform);
        }
    }

    /// <summary>A platform profile: the player's own, or a friend's.</summary>
    public class PersonInfo
    {
        public string openId;
        public string nickName;
        public string pictureLarge;
        public string pictureMiddle;
        public string pictureSmall;
        /// <summary>When the account last signed in, in seconds since 1970 (UTC).</summary>
        public long timestamp;
    }

    /// <summary>The profiles a query found; none when it failed.</summary>
    public class RelationRet
    {
        public List<PersonInfo> persons = new List<PersonInfo>();

        public static RelationRet ParseJson(string json)
        {
            return Json.Parse<RelationRet>(json);
        }
    }

    public class ShareRet
    {
        public int flag;
        public string desc;

        public static ShareRet ParseJson(string json)
        {
            return Json.Parse<ShareRet>(json);
        }
    }

    internal static class Json
    {
        public static T Parse<T>(string json) where T : class
        {
            try
            {
                return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string Write(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
