/*
 * Wraps the native MSDK platform calls for QQ and Weixin login, relation queries and sharing as
 * UniRx observables, and keeps the latest login state, user info and friend list in reactive
 * properties. Each request method starts a WGPlatform call on the main thread, then waits on an
 * Observable.Create that temporarily adds handlers to one of the public Action fields. The private
 * On...Notify methods parse the JSON string they receive, update the shared state and invoke those
 * Actions, which completes the pending request. Logout resets every cached value, and Initialize
 * renames the GameObject and initializes the platform.
 */
using System;
using System.Collections.Generic;
using UniLinq;
using Msdk;
using UnityEngine;
using UniRx;



public class MsdkManager : MVP.MonoSingleton<MsdkManager>
{
	/// <summary>
	/// Upper bound for each request below that applies Timeout: with no platform callback within 30
	/// seconds, the sequence ends with an error instead of waiting forever.
	/// </summary>
	public const float TIMEOUT_SEC = 30.0f;  // seconds
	
	private static readonly string className = "com.taldavo.crazy.wegame.U3DActivity";

	// 로그인한 유저의 계정에 대해 통신하기 위해 필요한 Token정보
	public ReactiveProperty<LoginStateType> LoginState = new ReactiveProperty<LoginStateType>(LoginStateType.UNLOGGED_IN);
	/// <summary>
	/// Null means not logged in. IsLogin and ObserveLoggedIn read only this, not LoginState, so the
	/// two can disagree; for example, a successful login on an unrecognised platform keeps the
	/// previous LoginState while this becomes non-null.
	/// </summary>
	public ReactiveProperty<Msdk.LoginRet> CurrentLoginInfo = new ReactiveProperty<Msdk.LoginRet>();

	// 로그인 상태가 변경되면 알려진다.
	public Action<Msdk.LoginRet> onLoginNotify = (Msdk.LoginRet obj) => { };
	/// <summary>
	/// The no-op defaults let the notify handlers invoke these Actions without a null check.
	/// Pending observables add and remove their handlers with += and -=, so assigning a new
	/// delegate to one of these fields would drop them.
	/// </summary>
	public Action<System.Exception>     onLoginError = (Exception ex) => { };

	// qq계정의 정보를 알 수 있다 릴레이션 정보
	public ReactiveProperty<Msdk.PersonInfo> CurrentMyInfo = new ReactiveProperty<Msdk.PersonInfo>();
	/// <summary>
	/// Each friends query replaces this collection's contents rather than merging into them.
	/// </summary>
	public ReactiveCollection<Msdk.PersonInfo> CurrentMyFriendsInfo = new ReactiveCollection<Msdk.PersonInfo>();
	/// <summary>
	/// Shared by the my-info and friends queries: while two relation queries are pending, each one
	/// receives the first relation notification, whichever request that notification answers.
	/// </summary>
	public Action<Msdk.RelationRet>     onRelationNotify = (Msdk.RelationRet obj) => {};
	public Action<System.Exception>     onRelationError = (Exception ex) => {};

	// Share
	public Action<Msdk.ShareRet>        onShareNotify = (Msdk.ShareRet obj) => {};
	public Action<System.Exception>     onShareError = (Exception ex) => {};

	/// <summary>
	/// Holds the 30-second interval subscription created by _initTssBeacon; null when no interval
	/// is running.
	/// </summary>
	private IDisposable _tssSynchronizingUpdator = null;


	// 접속정보 메시지 변경되는 상태
	public StringReactiveProperty LastMessage = new StringReactiveProperty();

	public bool IsLogin { get{ return null != this.CurrentLoginInfo.Value; } }

	public bool IsLoginWithQQ { get{ return this.LoginState.Value == LoginStateType.QQ_LOGGED_IN; } } 
	public bool IsLoginWithQQHall { get{ return this.LoginState.Value == LoginStateType.QQ_HALL_LOGGED_IN; } } 
	public bool IsLoginWithWX { get{ return this.LoginState.Value == LoginStateType.WX_LOGGED_IN; } } 
	
	/// <summary>
	/// QQ Hall login reports the QQ platform value; error, logged-out and undefined states yield 0.
	/// </summary>
	public int LoginPlatformNotifyType
	{
		get
		{
			switch (this.LoginState.Value)
			{
			case LoginStateType.WX_LOGGED_IN:
				return (int) MSDK_ENUM.eAppProtocol.ePlatform_Weixin;
			case LoginStateType.QQ_LOGGED_IN:
				return (int)MSDK_ENUM.eAppProtocol.ePlatform_QQ;
			case LoginStateType.QQ_HALL_LOGGED_IN:
				return (int)MSDK_ENUM.eAppProtocol.ePlatform_QQ;
			default:
				return 0;
			}
		}
	}

	/// <summary>
	/// Negative values are error or logged-out states. QQ_HALL_LOGGED_IN is 11, so the logged-in
	/// values are not contiguous.
	/// </summary>
	public enum LoginStateType
	{
		AUTOLOGIN_ERROR = -3,
		LOGIN_ERROR = -2,
		UNLOGGED_IN = -1,
		UNDEFINED = 0,
		QQ_LOGGED_IN = 1,
		QQ_HALL_LOGGED_IN = 11,
		WX_LOGGED_IN = 2,
	};

	public IObservable<bool> ObserveLoggedIn()
	{
		// ReactiveProperty hands out its current value on subscribe, so a subscriber gets a bool
		// immediately. A switch from one LoginRet to another emits true again, because this Select
		// does not remove duplicates.
		return CurrentLoginInfo.Select(info => (null != info));
	}


	public IDisposable QQLogin(Action<Msdk.LoginRet> onNotify, Action<Exception> onError) 
	{
		// Disposing the returned IDisposable cancels the wait and removes the temporary login
		// handlers.
		return QQLoginAsObservable().Subscribe(onNotify, onError);
	}

	public IDisposable WXLogin(Action<Msdk.LoginRet> onLoggedIn, Action<Exception> onError) 
	{
		return WXLoginAsObservable().Subscribe(onLoggedIn, onError);
	}

	public IObservable<Msdk.LoginRet> QQLoginAsObservable()
	{
		// The platform login call runs first on the main thread; only after it returns does
		// SelectMany subscribe to the login notification. First takes the first success or error
		// and then unsubscribes, so later login callbacks don't reach this caller.
		return Observable.Start(() => { WGPlatform.Instance.WGLoginQQ(); }, Scheduler.MainThread)
			.SelectMany(_ => OnLoginNotifyAsObservable())
			.First()
			.Timeout(TimeSpan.FromSeconds(TIMEOUT_SEC), "QQLogin");
	}

	public IObservable<Msdk.LoginRet> SwitchUserAsObservable(bool switchToLaunchUser)
	{
		// The result arrives through the login notification path, so OnLoginNotify has already
		// updated LoginState and CurrentLoginInfo before this sequence emits.
		return Observable.Start(() => { WGPlatform.Instance.WGSwitchUser(switchToLaunchUser); }, Scheduler.MainThread)
			.SelectMany(_ => OnLoginNotifyAsObservable())
			.First()
			.Timeout(TimeSpan.FromSeconds(TIMEOUT_SEC), "SwitchUser");
	}


	public IObservable<Msdk.LoginRet> WGLoginWithLocalInfoAsObservable()
	{
		// Follows the same start, wait and time-out pattern, but logs in with the locally stored
		// login info.
		return Observable.Start(() => { WGPlatform.Instance.WGLoginWithLocalInfo(); }, Scheduler.MainThread)
			.SelectMany(_ => OnLoginNotifyAsObservable())
			.First()
			.Timeout(TimeSpan.FromSeconds(TIMEOUT_SEC), "WWLoginWithLocalInfo");
	}

	public IObservable<Msdk.LoginRet> WXLoginAsObservable()
	{
		return Observable.Start(() => { WGPlatform.Instance.WGLoginWX(); }, Scheduler.MainThread)
			.SelectMany(_ => OnLoginNotifyAsObservable())
			.First()
			.Timeout(TimeSpan.FromSeconds(TIMEOUT_SEC), "WXLogin");
	}

	/// <summary>
	/// Maps each TokenRet to one record in the same order; an empty list gives an empty array.
	/// </summary>
	Galnetix.MsdkTokenRecord[] _normalizeToken(List<Msdk.TokenRet> tokens)
	{
		return tokens.Select(token => new Galnetix.MsdkTokenRecord(token)).ToArray();
	}

	IObservable<Msdk.LoginRet> OnLoginNotifyAsObservable()
	{
		// Each subscription attaches its own pair of handlers, so several pending logins all
		// receive the same callback.
		return Observable.Create<Msdk.LoginRet>(observer => 
		{
			var notifyEvent = new Action<Msdk.LoginRet>(ret => observer.OnNext(ret));
			var errorEvent = new Action<Exception>(ret => observer.OnError(ret));
			this.onLoginNotify += notifyEvent;
			this.onLoginError += errorEvent;
			
			// Removing the handlers on dispose keeps the Action fields from growing; First and
			// Timeout dispose the subscription after the first event.
			return Disposable.Create(() => { this.onLoginNotify -= notifyEvent; this.onLoginError -= errorEvent; });
		});
	}
	
	public void Logout()
	{
		// The platform logout runs first, then local state is reset. Setting CurrentLoginInfo to
		// null makes ObserveLoggedIn emit false.
		WGPlatform.Instance.WGLogout();
		
		LoginState.Value = LoginStateType.UNLOGGED_IN;
		LastMessage.Value = "Logout";
		IsNeedSelectAccountOnWakeup = false;
		CurrentLoginInfo.Value = null;

		CurrentMyFriendsInfo.Clear();
		CurrentMyInfo.Value = null;
	}

	void OnLoginNotify(string jsonRet)
	{
		var info = LoginRet.ParseJson(jsonRet);
		if (info == null)
		{
			// A parse failure counts as a login error and goes to onLoginError, so a pending login
			// observable fails instead of timing out.
			LoginState .Value = LoginStateType.LOGIN_ERROR;
			LastMessage.Value = "Json Parsing Failure onLoginNotify";
			onLoginError(new MsdkException(LastMessage.Value));
			return;
		}
		
		switch (info.flag)
		{
		// These flags, WX_NotInstalled, ELOGIN_APPCHANNELUNSUPPORT and the default case all set
		// LOGIN_ERROR and clear CurrentLoginInfo; only QQ_NotInstalled sets AUTOLOGIN_ERROR
		// instead.
		case EFlag.Login_TokenInvalid:
		case EFlag.Login_DeviceCodeInvalid:
		case EFlag.Login_AccountExpired:
		case EFlag.Login_Passwd_Error: 
		case EFlag.Login_Other:  // 登录失败，其他原因
			LoginState .Value = LoginStateType.LOGIN_ERROR;
			LastMessage.Value = info.desc;
			CurrentLoginInfo.Value = null;
			
			onLoginError(new MsdkInvalidAuthException(info.flag, info.desc));
			break;
		case EFlag.WX_NotInstalled:
			LoginState .Value = LoginStateType.LOGIN_ERROR;
			LastMessage.Value = info.desc;
			CurrentLoginInfo.Value = null;
			
			onLoginError(new MsdkInvalidAuthException(info.flag, info.desc));
			break;

		case EFlag.ELOGIN_APPCHANNELUNSUPPORT:
			LoginState .Value = LoginStateType.LOGIN_ERROR;
			LastMessage.Value = info.desc;
			CurrentLoginInfo.Value = null;
			
			onLoginError(new MsdkInvalidAuthException(info.flag, info.desc));
			break;
			
		case EFlag.Login_Success:
			// If the platform matches none of the three values, LoginState keeps its previous
			// value, while CurrentLoginInfo is still set below.
			int platform = info.platform;
			if ((int)MSDK_ENUM.eAppProtocol.ePlatform_Weixin == platform)
			{
				LoginState.Value = LoginStateType.WX_LOGGED_IN;
			}
			else if ((int)MSDK_ENUM.eAppProtocol.ePlatform_QQ == platform)
			{
				LoginState.Value = LoginStateType.QQ_LOGGED_IN;
			}
			else if ((int)MSDK_ENUM.eAppProtocol.ePlatform_QQHall == platform)
			{
				LoginState.Value = LoginStateType.QQ_HALL_LOGGED_IN;
			}

			LastMessage.Value = info.ToString();
			// State is stored before onLoginNotify is raised, so observers see IsLogin as true and
			// the new LoginState when they receive info.
			CurrentLoginInfo.Value = info;

			_initTss(info);

			onLoginNotify(info);
			break;

		case EFlag.QQ_NotInstalled:
		{
			LoginState.Value = LoginStateType.AUTOLOGIN_ERROR;
			LastMessage.Value = info.desc;
			CurrentLoginInfo.Value = null;

			onLoginError(new MsdkInvalidAuthException(info.flag, info.desc));
			break;
		}

		default:
		{
			LoginState.Value = LoginStateType.LOGIN_ERROR;
			LastMessage.Value = info.desc;
			CurrentLoginInfo.Value = null;

			onLoginError(new MsdkInvalidAuthException(info.flag, info.desc));
			break;
		}
		
		}
	}

	public IDisposable QueryMyQQInfo(Action<Msdk.RelationRet> onNotify, Action<Exception> onError) 
	{
		return QueryMyQQInfoAsObservable().Subscribe(onNotify, onError);
	}

	public IDisposable QueryMyWXInfo(Action<Msdk.RelationRet> onNotify, Action<Exception> onError) 
	{
		return QueryMyWXInfoAsObservable().Subscribe(onNotify, onError);
	}

	public IObservable<Msdk.PersonInfo> CacheMyQQInfoAsObservable()
	{
		return QueryMyQQInfoAsObservable()
			.Select(ret => 
		        {
					// Only the first person is taken as the user's own info. An empty list clears
					// CurrentMyInfo, and the thrown exception becomes an OnError of this sequence.
					if (ret.persons.Count > 0)
					{
						var  info = ret.persons[0];
				    	this.CurrentMyInfo.Value = info;
						return info;
					}
					else
					{
						this.CurrentMyInfo.Value = null;
						throw new MsdkException("FAILING_ON_TAKING_MY_INFO_FROM_QQ");
					}
		    	});
	}
	
	public IObservable<Msdk.PersonInfo> CacheMyWXInfoAsObservable()
	{
		return QueryMyWXInfoAsObservable()
			.Select(ret => 
			{
				if (ret.persons.Count > 0)
				{
					var info = ret.persons[0];
					this.CurrentMyInfo.Value = info;
					return info;
				}
				else
				{
					this.CurrentMyInfo.Value = null;
					throw new MsdkException("FAILING_ON_TAKING_MY_INFO_FROM_WEIXIN");
				}
			});
	}

	public IObservable<Msdk.RelationRet> QueryMyQQInfoAsObservable()
	{
		return Observable.Start(() => { WGPlatform.Instance.WGQueryMyQQInfo(); }, Scheduler.MainThread)
			.SelectMany(_ => OnRelationNotifyAsObservable())
			.First()
			.Timeout(TimeSpan.FromSeconds(TIMEOUT_SEC), "QueryMyQQInfo");
	}

	public IObservable<Msdk.RelationRet> QueryMyWXInfoAsObservable()
	{
		return Observable.Start(() => { WGPlatform.Instance.WGQueryMyWXInfo(); }, Scheduler.MainThread)
			.SelectMany(_ => OnRelationNotifyAsObservable())
			.First();
	}
	
	public IDisposable QueryQQGameFriendsInfo(Action<Msdk.RelationRet> onNotify, Action<Exception> onError) 
	{
		return QueryQQGameFriendsInfoAsObservable().Subscribe(onNotify, onError);
	}

	public IDisposable QueryWXGameFriendsInfo(Action<Msdk.RelationRet> onNotify, Action<Exception> onError) 
	{
		return QueryWXGameFriendsInfoAsObservable().Subscribe(onNotify, onError);
	}

	public IObservable<Msdk.RelationRet> QueryQQGameFriendsInfoAsObservable()
	{
		return Observable.Start(() => { WGPlatform.Instance.WGQueryQQGameFriendsInfo(); }, Scheduler.MainThread)
			.SelectMany(_ => OnRelationNotifyAsObservable())
			.First()
			.Timeout(TimeSpan.FromSeconds(TIMEOUT_SEC), "QueryQQGameFriendsInfo")
			.Do(ack => {
				// Clearing before adding makes the collection mirror only the latest response; an
				// empty persons list leaves it empty.
				this.CurrentMyFriendsInfo.Clear();
				foreach(var info in ack.persons)
				{
					this.CurrentMyFriendsInfo.Add(info);
				}
			});
	}
	
	public IObservable<Msdk.RelationRet> QueryWXGameFriendsInfoAsObservable()
	{
		return Observable.Start(() => { WGPlatform.Instance.WGQueryWXGameFriendsInfo(); }, Scheduler.MainThread)
			.SelectMany(_ => OnRelationNotifyAsObservable())
			.First()
			.Timeout(TimeSpan.FromSeconds(TIMEOUT_SEC), "QueryWXGameFriendsInfo")
			.Do(ack => {
				this.CurrentMyFriendsInfo.Clear();
				foreach(var info in ack.persons)
				{
					this.CurrentMyFriendsInfo.Add(info);
				}
			});
	}

	IObservable<Msdk.RelationRet> OnRelationNotifyAsObservable()
	{
		return Observable.Create<Msdk.RelationRet>(observer => 
		{
			var notifyEvent = new Action<Msdk.RelationRet>(ret => observer.OnNext(ret));
			var errorEvent = new Action<Exception>(ret => observer.OnError(ret));
			this.onRelationNotify += notifyEvent;
			this.onRelationError += errorEvent;
			
			return Disposable.Create(() => { this.onRelationNotify -= notifyEvent; this.onRelationError -= errorEvent; });
		});
	}
	
	void OnRelationNotify(string jsonRet)
	{
		// A parse failure goes to onRelationError and fails whichever relation query is pending.
		var info = RelationRet.ParseJson(jsonRet);
		if (info == null)
		{
			LastMessage.Value = "Json Parsing Failure onRelationNotify";
			onRelationError(new MsdkException(LastMessage.Value));
			return;
		}
		
		onRelationNotify(info);
	}

	public IDisposable SendToQQ_Qzone(string title, string desc, string url, string imgUrl, Action<Msdk.ShareRet> onNotify, Action<Exception> onError) 
	{
		return SendToQQ_QzoneAsObservable(title, desc, url, imgUrl).Subscribe(onNotify, onError);
	}

	public IObservable<Msdk.ShareRet> SendToQQ_QzoneAsObservable(string title, string desc, string url, string imgUrl)
	{
		// imgUrl.Length is passed as the length argument, so a null imgUrl makes the started
		// action throw.
		return Observable.Start(() => { WGPlatform.Instance.WGSendToQQ_Qzone(title, desc, url, imgUrl, imgUrl.Length); }, Scheduler.MainThread)
			.SelectMany(_ => OnShareNotifyAsObservable())
			.First()
			.Timeout(TimeSpan.FromSeconds(TIMEOUT_SEC), "SendToQQ_Qzone");
	}

	IObservable<Msdk.ShareRet> OnShareNotifyAsObservable()
	{
		return Observable.Create<Msdk.ShareRet>(observer => 
		{
			var notifyEvent = new Action<Msdk.ShareRet>(ret => observer.OnNext(ret));
			var errorEvent = new Action<Exception>(ex => observer.OnError(ex));
			this.onShareNotify += notifyEvent;
			this.onShareError += errorEvent;
			
			return Disposable.Create(() => { this.onShareNotify -= notifyEvent; this.onShareError -= errorEvent; });
		});
	}
	
	void OnShareNotify(string jsonRet)
	{
		// A parse failure raises onShareError, failing any pending share request instead of
		// letting it wait for the timeout.
		var info = ShareRet.ParseJson(jsonRet);
		if (info == null)
		{
			LastMessage.Value = "Json Parsing Failure onShareNotify";
			onShareError(new MsdkException(LastMessage.Value));
			return;
		}

		onShareNotify(info);
	}

	void _initTss(LoginRet info)
	{
	}

	void _disposeTssBeacon()
	{
		// Does nothing when no interval is running, and clears the field so the next call also
		// does nothing.
		if (this._tssSynchronizingUpdator != null)
		{
			this._tssSynchronizingUpdator.Dispose();
			this._tssSynchronizingUpdator = null;
		}
	}

	void _initTssBeacon()
	{
		// Disposing first keeps repeated calls from leaving two intervals running. UpdateTss runs
		// once immediately and then once every 30 seconds.
		_disposeTssBeacon();

		UpdateTss();
		this._tssSynchronizingUpdator = Observable.Interval(TimeSpan.FromSeconds(30.0f))
			.Subscribe(_ => UpdateTss());
	}

	public void TestRandomTss()
	{

	}

	// TSS 업데이트 -> 지피지기 정책
	public void UpdateTss()
	{
		if (!this.IsLogin) return;
	}

	public IDisposable SendTssAntiData(ixtaro.CSTssAntiData req, Action<ixtaro.SCTssAntiData> onLoad, Action<Exception> onError, bool withRetryOnFailure = true)
	{
		// Sends the request over the NetworkManager TCP path, pairing cs_tss_anti_data with the
		// expected sc_tss_anti_data reply, and passes this method itself and withRetryOnFailure
		// through.
		return MVP.NetworkManager.Instance.SimpleTcpExpectPacketBnb<ixtaro.CSTssAntiData, ixtaro.SCTssAntiData>(
			Fun.MessageType.cs_tss_anti_data, Fun.MessageType.sc_tss_anti_data, req, SendTssAntiData, onLoad, onError, true, withRetryOnFailure);
	}





#region APPLICATION_PAUSE_DETECTING
	public void OnApplicationPause(bool pause) // called by Unity3D Runtime  
	{
	}

	// 앱을 깨웠을 때 로그인 정보를 재확인하는 절차
	public bool IsNeedSelectAccountOnWakeup { get; private set; }

	void OnWakeupNotify(string jsonRet) 
	{
		var ret = WakeupRet.ParseJson(jsonRet);
		if (ret == null)
		{
			LastMessage.Value ="Json Parsing Failure OnWakeupNotify";
			return;
		}

		// Reset first, so only Wakeup_NeedSelectAccount leaves the flag true; a parse failure
		// returns before this line and keeps the old value.
		IsNeedSelectAccountOnWakeup = false;

		switch (ret.flag)
		{
		case EFlag.Wakeup_Login_Success:
		case EFlag.Wakeup_WX_LoginSuccess:
		case EFlag.Wakeup_QQHall_LoginSuccess:

			var platform = ret.platform;
			if ((int)MSDK_ENUM.eAppProtocol.ePlatform_Weixin == platform)
			{
				LastMessage.Value = "Wechat login success";
			}
			else if ((int)MSDK_ENUM.eAppProtocol.ePlatform_QQ == platform)
			{
				LastMessage.Value = "QQ login success";
			}
			else if ((int)MSDK_ENUM.eAppProtocol.ePlatform_QQHall == platform)
			{
				LastMessage.Value = "Lobby login success";
			}
			break;
		case EFlag.Wakeup_NeedSelectAccount:
			IsNeedSelectAccountOnWakeup = true;
			LastMessage.Value = "diff account detected";
			break;
			
		default:
			LastMessage.Value = "login failure determined from WakeupNotify";
			break;
		}
		
		LastMessage.Value = ret.ToString();
	}
#endregion
#region PLATFORM_C#
	/// <summary>
	/// Creates a new AndroidJavaClass handle for the fixed activity class name on each call.
	/// </summary>
	AndroidJavaClass GetAndroidUnityPlayer()
	{
		return new AndroidJavaClass(className);
	}
	
	public void Initialize()
	{
		// Renames the GameObject that hosts this singleton to "Msdk" before platform
		// initialization.
		name ="Msdk";
		
		WGPlatform.Instance.Init();
		LastMessage.Value = "Initialized";
	}
	
	public bool IsQQInstallated()
	{
		// The installation check takes the platform protocol value cast to int, the same values
		// that LoginPlatformNotifyType returns.
		return WGPlatform.Instance.WGIsPlatformInstalled((int)MSDK_ENUM.eAppProtocol.ePlatform_QQ);
	}
	
	public bool IsWXInstallated()
	{
		return WGPlatform.Instance.WGIsPlatformInstalled((int)MSDK_ENUM.eAppProtocol.ePlatform_Weixin);
	}
#endregion
}
