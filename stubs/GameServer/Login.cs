// Stand-in for the game's server: boot and login. Answers login (cs_login: sc_login) and signup
// (cs_signup: sc_signup), with the lobby's rewards and notices (Lobby.cs), a user's profile
// (cs_user_profile: sc_user_profile) and resume (cs_app_resume: sc_app_resume), and takes what the
// client sends with no reply expected: logout, the answer to a check-alive and the echo test.
using System;
using Fun;
using ixtaro;

namespace GameServer
{
    static class Login
    {
        public static void Register()
        {
            Program.On<CSLogin>(MessageType.cs_login, OnLogin);
            Program.On<CSSignup>(MessageType.cs_signup, OnSignup);
            Program.On<CSUserProfile>(MessageType.cs_user_profile, OnUserProfile);
            Program.On<CSApplicationResume>(MessageType.cs_app_resume, OnApplicationResume);
            Program.On<CSLogout>(MessageType.cs_logout, OnLogout);
            Program.On<CSCheckAlive>(MessageType.cs_check_alive, (request, message) => { });
            Program.On<CSDummy>(MessageType.cs_dummy, (request, message) => { });
        }

        /// <summary>The time now, in Unix seconds.</summary>
        public static long Now
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        /// <summary>
        /// An account that is not there answers USER_NO_EXIST, and the client signs it up. One
        /// last used on another device answers EC_USER_DEVICE_NOT_MATCH with that device's name,
        /// unless the request ignores the device.
        /// </summary>
        static void OnLogin(Request request, CSLogin message)
        {
            var reply = new SCLogin();
            User user;
            if (!State.Users.TryGetValue(message.login_id ?? "", out user))
            {
                reply.result = Result.USER_NO_EXIST;
            }
            else if (!message.ignore_device_id && user.DeviceId != "" && message.device_id != "" && message.device_id != user.DeviceId)
            {
                reply.result = Result.EC_USER_DEVICE_NOT_MATCH;
                reply.last_device_name = user.DeviceName;
            }
            else
            {
                LogIn(request.Session, user, message.device_id, message.device_name);
                reply.result = Result.OK;
                reply.now_ts = Now;
                reply.attend_rewarded = Lobby.Enter(user);
                reply.attend_count = user.AttendCount;
                reply.system_mail_count = user.Mails.Count;
                reply.user = user.ToPb();
            }
            request.Reply(MessageType.sc_login, reply);
            if (reply.result == Result.OK)
                Lobby.Entered(request);
        }

        /// <summary>Creates the user with the nickname given, and logs it in.</summary>
        static void OnSignup(Request request, CSSignup message)
        {
            var reply = new SCSignup();
            string loginId = message.login_id ?? "";
            string nickname = message.nickname ?? "";
            if (State.Users.ContainsKey(loginId))
            {
                reply.result = Result.USER_DUPLICATION;
            }
            else if (State.FindByNickname(nickname) != null)
            {
                reply.result = Result.NICKNAME_DUPLICATION;
            }
            else
            {
                User user = State.AddUser(loginId, nickname, message.platform);
                LogIn(request.Session, user, message.device_id, message.device_name);
                reply.result = Result.OK;
                reply.now_ts = Now;
                reply.attend_rewarded = Lobby.Enter(user);
                reply.attend_count = user.AttendCount;
                reply.system_mail_count = user.Mails.Count;
                reply.user = user.ToPb();
            }
            request.Reply(MessageType.sc_signup, reply);
            if (reply.result == Result.OK)
                Lobby.Entered(request);
        }

        static void LogIn(Session session, User user, string deviceId, string deviceName)
        {
            session.User = user;
            if (deviceId != "")
            {
                user.DeviceId = deviceId;
                user.DeviceName = deviceName;
            }
            Program.Log("{0}: {1} ({2}) logged in", session.Id, user.LoginId, user.Nickname);
        }

        /// <summary>The profile of the user whose login id (open id) is asked for.</summary>
        static void OnUserProfile(Request request, CSUserProfile message)
        {
            var reply = new SCUserProfile();
            User user;
            if (State.Users.TryGetValue(message.profile_id ?? "", out user))
            {
                reply.result = Result.OK;
                reply.user_profile = user.ToProfile();
            }
            else
            {
                reply.result = Result.USER_NO_EXIST;
            }
            request.Reply(MessageType.sc_user_profile, reply);
        }

        static void OnApplicationResume(Request request, CSApplicationResume message)
        {
            request.Reply(MessageType.sc_app_resume, new SCApplicationResume { now_ts = Now });
        }

        static void OnLogout(Request request, CSLogout message)
        {
            if (request.Session.User != null)
            {
                Program.Log("{0}: {1} logged out", request.Session.Id, request.Session.User.LoginId);
                request.Session.User.Online = null;
            }
            request.Session.User = null;
        }
    }
}
