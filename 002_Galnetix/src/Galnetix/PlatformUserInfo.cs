/*
 * Snapshot of a platform user's profile: the constructor copies an Msdk.PersonInfo, and
 * CreateFromCurrentInfo builds one from MsdkManager's current login state, choosing QQ or WeChat
 * as the platform.
 */
namespace Galnetix
{
    public class PlatformUserInfo
    {
        public  string openid;
        public  string nickname;
        public  string picture_large;
        public  string picture_middle;
        public  string picture_small;
        public  int msdk_platform;

        public PlatformUserInfo(
            int msdkPlatform,
            Msdk.PersonInfo info,
            string openid = null)
        {
            this.msdk_platform = msdkPlatform;
            // An explicit openid wins; passing null falls back to the person info's own openId.
            this.openid = openid ?? info.openId;
            this.nickname = info.nickName;
            this.picture_large = info.pictureLarge;
            this.picture_middle = info.pictureMiddle;
            this.picture_small = info.pictureSmall;
        }

        public static PlatformUserInfo CreateFromCurrentInfo() {
            // Parses as (QQ || QQHall) ? QQ : WeChat, since || binds tighter than ?:, so QQ Hall
            // logins also count as QQ.
            var msdkPlatform = MVP.MonoSingleton<MsdkManager>.Instance.
                IsLoginWithQQ || MVP.MonoSingleton<MsdkManager>.Instance.
                IsLoginWithQQHall ? Msdk.PLATFORM_ENUM.MSDK_UNITY_PLATFORM_QQ : Msdk.PLATFORM_ENUM.MSDK_UNITY_PLATFORM_WECHAT;

            // Passes the login info's open_id, which replaces info.openId unless it is null.
            return new PlatformUserInfo(
                (int)msdkPlatform,
                MVP.MonoSingleton<MsdkManager>.Instance.
                    CurrentMyInfo.Value,
                MVP.MonoSingleton<MsdkManager>.Instance.
                    CurrentLoginInfo.Value.open_id);
        }
    }
}
