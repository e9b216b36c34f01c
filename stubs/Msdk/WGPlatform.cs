// Stand-in for the sign-in service (MSDK's WGPlatform and the QQ / WeChat apps behind it). It signs
// in the account that the player names (PlayerAccount), with an id and a token made from that name
// and the platform, keeps it as the local sign-in for the next start, and answers profile and
// friend queries from the accounts that have signed in through it (kept in PlayerPrefs). As the
// native service does, it answers later, not inside the call: each result goes, as JSON, to the
// GameObject named "Msdk" by SendMessage (OnLoginNotify, OnRelationNotify, OnShareNotify) on the
// next frame. At start (Init) it reports the sign-in kept from the last start.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Msdk
{
    public class WGPlatform
    {
        const string AccountsKey = "Msdk.Accounts";
        const string LocalKey = "Msdk.Local";
        const int AccessTokenType = 1;

        static WGPlatform s_Instance;

        public static WGPlatform Instance
        {
            get { return s_Instance ?? (s_Instance = new WGPlatform()); }
        }

        /// <summary>
        /// The account that the player signs in with on the platform's own sign-in screen; taken
        /// at first from the MSDK_ACCOUNT environment setting. With none named, a sign-in fails.
        /// </summary>
        public string PlayerAccount = Environment.GetEnvironmentVariable("MSDK_ACCOUNT");

        readonly Queue<KeyValuePair<string, string>> _pending = new Queue<KeyValuePair<string, string>>();
        MsdkNotifier _notifier;

        internal class Account
        {
            public int platform;
            public string name;
            public string openId;
            public long lastSignIn;
        }

        /// <summary>
        /// Starts the service. As the native service does at start, it reports the sign-in kept from the last start on
        /// this machine, if any, as a login result.
        /// </summary>
        public void Init()
        {
            Notifier();
            Account local = Local();
            if (local == null)
                return;
            var ret = new LoginRet { flag = EFlag.Login_Success, desc = "signed in", platform = local.platform, open_id = local.openId };
            ret.token.Add(new TokenRet { type = AccessTokenType, value = Hash("token", local.platform, local.name) });
            Send("OnLoginNotify", ret);
        }

        public bool WGIsPlatformInstalled(int platform)
        {
            return platform == (int)MSDK_ENUM.eAppProtocol.ePlatform_QQ || platform == (int)MSDK_ENUM.eAppProtocol.ePlatform_Weixin;
        }

        public void WGLoginQQ()
        {
            SignIn((int)MSDK_ENUM.eAppProtocol.ePlatform_QQ, PlayerAccount);
        }

        public void WGLoginWX()
        {
            SignIn((int)MSDK_ENUM.eAppProtocol.ePlatform_Weixin, PlayerAccount);
        }

        /// <summary>Signs in again the account kept from the last sign-in on this machine.</summary>
        public void WGLoginWithLocalInfo()
        {
            Account local = Local();
            if (local == null)
                Send("OnLoginNotify", new LoginRet { flag = EFlag.Login_TokenInvalid, desc = "no local sign-in" });
            else
                SignIn(local.platform, local.name);
        }

        /// <summary>Takes the account named by the player (true) or the local one (false).</summary>
        public void WGSwitchUser(bool switchToLaunchUser)
        {
            Account local = Local();
            if (!switchToLaunchUser)
                WGLoginWithLocalInfo();
            else
                SignIn(local != null ? local.platform : (int)MSDK_ENUM.eAppProtocol.ePlatform_QQ, PlayerAccount);
        }

        public void WGLogout()
        {
            PlayerPrefs.DeleteKey(LocalKey);
        }

        public void WGQueryMyQQInfo()
        {
            QueryMyInfo((int)MSDK_ENUM.eAppProtocol.ePlatform_QQ);
        }

        public void WGQueryMyWXInfo()
        {
            QueryMyInfo((int)MSDK_ENUM.eAppProtocol.ePlatform_Weixin);
        }

        public void WGQueryQQGameFriendsInfo()
        {
            QueryFriends((int)MSDK_ENUM.eAppProtocol.ePlatform_QQ);
        }

        public void WGQueryWXGameFriendsInfo()
        {
            QueryFriends((int)MSDK_ENUM.eAppProtocol.ePlatform_Weixin);
        }

        public void WGSendToQQ_Qzone(string title, string desc, string url, string imgUrl, int imgUrlLen)
        {
            Account local = Local();
            Send("OnShareNotify", local == null
                ? new ShareRet { flag = EFlag.Login_TokenInvalid, desc = "not signed in" }
                : new ShareRet { flag = EFlag.Login_Success, desc = "shared: " + title });
        }

        void SignIn(int platform, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                Send("OnLoginNotify", new LoginRet { flag = EFlag.Login_Other, platform = platform, desc = "no account named" });
                return;
            }
            List<Account> accounts = Accounts();
            Account account = accounts.FirstOrDefault(a => a.platform == platform && a.name == name);
            if (account == null)
            {
                account = new Account { platform = platform, name = name, openId = Hash("openid", platform, name).Substring(0, 32) };
                accounts.Add(account);
            }
            account.lastSignIn = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            PlayerPrefs.SetString(AccountsKey, Json.Write(accounts));
            PlayerPrefs.SetString(LocalKey, Json.Write(account));

            var ret = new LoginRet { flag = EFlag.Login_Success, desc = "signed in", platform = platform, open_id = account.openId };
            ret.token.Add(new TokenRet { type = AccessTokenType, value = Hash("token", platform, name) });
            Send("OnLoginNotify", ret);
        }

        /// <summary>The signed-in account's own profile; none unless it is on that platform.</summary>
        void QueryMyInfo(int platform)
        {
            Account local = Local();
            var ret = new RelationRet();
            if (local != null && local.platform == platform)
                ret.persons.Add(Person(local));
            Send("OnRelationNotify", ret);
        }

        /// <summary>The other accounts that have signed in through this platform.</summary>
        void QueryFriends(int platform)
        {
            Account local = Local();
            var ret = new RelationRet();
            if (local != null && local.platform == platform)
                ret.persons.AddRange(Accounts().Where(a => a.platform == platform && a.name != local.name).Select(Person));
            Send("OnRelationNotify", ret);
        }

        static PersonInfo Person(Account account)
        {
            return new PersonInfo
            {
                openId = account.openId,
                nickName = account.name,
                pictureLarge = string.Empty,
                pictureMiddle = string.Empty,
                pictureSmall = string.Empty,
                timestamp = account.lastSignIn,
            };
        }

        static List<Account> Accounts()
        {
            string json = PlayerPrefs.GetString(AccountsKey, string.Empty);
            return Json.Parse<List<Account>>(json) ?? new List<Account>();
        }

        static Account Local()
        {
            return Json.Parse<Account>(PlayerPrefs.GetString(LocalKey, string.Empty));
        }

        static string Hash(string kind, int platform, string name)
        {
            using (var sha = SHA256.Create())
            {
                byte[] bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(kind + ":" + platform + ":" + name));
                return BitConverter.ToString(bytes).Replace("-", string.Empty);
            }
        }

        void Send(string method, object result)
        {
            Notifier();
            _pending.Enqueue(new KeyValuePair<string, string>(method, Json.Write(result)));
        }

        void Notifier()
        {
            if (_notifier)
                return;
            var go = new GameObject("WGPlatform");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _notifier = go.AddComponent<MsdkNotifier>();
        }

        internal void Deliver()
        {
            while (_pending.Count > 0)
            {
                var message = _pending.Dequeue();
                GameObject receiver = GameObject.Find("Msdk");
                if (receiver != null)
                    receiver.SendMessage(message.Key, message.Value, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    internal sealed class MsdkNotifier : MonoBehaviour
    {
        void Update()
        {
            WGPlatform.Instance.Deliver();
        }
    }
}
