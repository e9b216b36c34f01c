/*
 * Keeps the main server session for NetworkManager: it opens the connection, logs in or signs up,
 * relogs in when needed, logs out, and copies the login reply into the ModelManager records. The
 * connection sits in _mainServerConnection. SolveConnection creates it on first use through
 * ConnectServer, which finds every [PacketBind] method by reflection and binds it to the
 * connection each time a session is initiated or closed. Sends that need a login go through
 * SolveLogin, which replays LastLoggedInRequest when the session looks stale. The file also keeps
 * a nested pending counter and start time for blocking the UI, and it handles application pause,
 * resume and quit.
 */
using UnityEngine;
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using funapi.network.fun_message;
using protocolib;
using funapi.management;
using Galnetix;
using UniRx;
using UniLinq;
using Newtonsoft.Json;
using LitJson;

namespace MVP
{
public partial class NetworkManager
{
	public IDisposable Login(ixtaro.CSLogin req, Action<ixtaro.SCLogin> onResponse, Action<Exception> onError, bool withRetryOnFailure = false)
	{
		return SimpleTcpExpectPacketBnb<ixtaro.CSLogin, ixtaro.SCLogin>(
			Fun.MessageType.cs_login, Fun.MessageType.sc_login, req, Login,
			delegate (ixtaro.SCLogin ack) {
				// Records are reset before _onLoggedInTcp fills them from the reply, so nothing
				// from an earlier session remains.
				ModelManager.Instance.InitializeRecords();
				_onLoggedInTcp(ack);

				// The request is kept so Relogin can send it again. ignore_device_id is set to
				// false and marked as specified, so the replay always sends that field explicitly.
				LastLoggedInRequest = req;
				LastLoggedInRequest.ignore_device_id = false;
				LastLoggedInRequest.ignore_device_idSpecified = true;

				if (onResponse != null) {
					onResponse(ack);
				}
			},
			onError,
			false, false);
	}

	public IDisposable Signup(ixtaro.CSSignup req, Action<ixtaro.SCSignup> onResponse, Action<Exception> onError, bool withRetryOnFailure = false)
	{
		return SimpleTcpExpectPacketBnb<ixtaro.CSSignup, ixtaro.SCSignup>(
			Fun.MessageType.cs_signup, Fun.MessageType.sc_signup, req, Signup,
			delegate (ixtaro.SCSignup ack) {
				ModelManager.Instance.InitializeRecords();
				_onSignedUpTcp(ack);

				// A signup cannot be replayed, so a login request is built from the new login_id
				// for later Relogin calls.
				LastLoggedInRequest = (new CSLoginFactory()).Create(req.login_id, withIgnoreDevice: false);

				if (onResponse != null) {
					onResponse(ack);
				}
			},
			onError,
			false, false);
	}

	public IObservable<object> Relogin()
	{
		// Disconnect and reconnect happen as soon as Relogin is called. Login itself only runs
		// when the returned observable is subscribed. First() ends the stream after the first
		// reply.
		DisconnectMainServer();
		SolveConnection();
		return Observable.Create<object>(
			delegate (IObserver<object> ob) {
				return Login(LastLoggedInRequest, ob.OnNext, ob.OnError);
			}
		).First();
	}

	void _onLoggedInTcp(ixtaro.SCLogin ack)
	{
		// The session ID is stored so SolveLogin can see when the connection has started a new
		// session and a relogin is needed.
		ModelManager.Instance.LastLoggedInSessionId = MainServerConnection.SessionID;
		ModelManager.Instance.MailCountRecord.Value = ack.system_mail_count;

		// attend_rewarded traits over the night not to alert of re-login
		ModelManager.Instance.attend_count = ack.attend_count;
		// Once IsAttendance is true it stays true, and attend_rewarded is forced to true. Example:
		// the first login has attend_rewarded true, so both flags become true; a later relogin
		// that replies false keeps both true.
		if (ModelManager.Instance.IsAttendance) {
			ModelManager.Instance.attend_rewarded = true;
		}
		else {
			ModelManager.Instance.attend_rewarded = ack.attend_rewarded;
			ModelManager.Instance.IsAttendance = ack.attend_rewarded;
		}

		ServerTime.SetCurrentUtcServerTime(DateTimeExtension.FromUtcTimestamp((uint)ack.now_ts));

		_loginUpdatePbUser(ack.user);
		Models.IsLogin.Value = true;
		_postProcessAfterLogin();

		_updateCloverUpdates();
	}
	/// <summary>
	/// Handles the signup reply with the same steps as the login reply.
	/// </summary>
	void _onSignedUpTcp(ixtaro.SCSignup ack)
	{
		ModelManager.Instance.LastLoggedInSessionId = MainServerConnection.SessionID;
		ModelManager.Instance.MailCountRecord.Value = ack.system_mail_count;

		// attend_rewarded traits over the night not to alert of re-login
		ModelManager.Instance.attend_count = ack.attend_count;
		if (ModelManager.Instance.IsAttendance) {
			ModelManager.Instance.attend_rewarded = true;
		}
		else {
			ModelManager.Instance.attend_rewarded = ack.attend_rewarded;
			ModelManager.Instance.IsAttendance = ack.attend_rewarded;
		}

		ServerTime.SetCurrentUtcServerTime(ack.now_ts.FromUtcTimestamp());

		_loginUpdatePbUser(ack.user);
		Models.IsLogin.Value = true;
		_postProcessAfterLogin();

		_updateCloverUpdates();
	}

	void _updateCloverUpdates()
	{
	}

	/// <summary>
	/// Copies the user snapshot from a login or signup reply into the reactive models. Later steps
	/// read records that earlier steps filled, so the order matters.
	/// </summary>
	void _loginUpdatePbUser(ixtaro.PbUser user)
	{
		// Updating synchronous view models.
		Models.UserStatusRecord.Map(user);

		// Refreshing ladder.
		var currentLadder = Galnetix.LadderGradeMasterController.LookupByLadderScore(ModelManager.Instance.LadderGradesMaster,
			ModelManager.Instance.UserStatusRecord.ladder_score.Value);
		// Gets 0 when no ladder grade matches the user's score.
		ModelManager.Instance.CurrentLadderLeague.Value = (currentLadder != null) ? currentLadder.id : 0;

		HashSet<int> usedIndex = new HashSet<int>();
		// Collects the item_idx of every item equipped on any character, so equipped items are
		// left out of the inventory map.
		var equipmentItemIndices = user.character.SelectMany((ixtaro.PbCharacter character) => {
			return PbCharacterController.EachItems(character);
		}).Select((ixtaro.PbItem item) => item.item_idx).ToHashSet();
		var itemsKeyByIndex = user.inven
			.Where((ixtaro.PbItem item) => !(equipmentItemIndices.Contains(item.item_idx))) // Filtering equipments by the server around everywhere composes confusion.
			.Where((ixtaro.PbItem item) => {
				// Keeps only the first item for each item_idx. Without this, a repeated index
				// would make ToDictionary throw on the duplicate key.
				if (!usedIndex.Contains(item.item_idx)) {
					usedIndex.Add(item.item_idx);
					return true;
				}
				else {
					return false;
				}
			}).ToDictionary((ixtaro.PbItem item) => item.item_idx);
		itemsKeyByIndex.MapDictionary(Models.InventoryRecords);

		// Character slots must be unique, because ToDictionary throws on a duplicate key.
		user.character.ToDictionary((ixtaro.PbCharacter chara) => chara.char_slot)
			.MapDictionary(Models.CharacterStatusRecords);

		Models.ActiveGachaItemID.Value = user.active_gacha_id;
		Models.ActiveGachaItemCount.Value = user.active_gacha_count;

		Models.ActiveCharacterSlot.Value = user.current_character.char_slot;
		Models.ActiveCharacterId.Value = user.current_character.char_id;
		// Runs after CharacterStatusRecords is filled, so the lookup by slot sees this reply's
		// characters.
		Models.ActiveCharacter.Value = ixtaro.ReactivePbCharacterController.Get(Models.CharacterStatusRecords, user.current_character.char_slot);

		if (user.stages != null) {
			user.stages.stages
				.ToDictionary((ixtaro.PbStage.Entry stage) => stage.stage_server_id)
				.MapDictionary(Models.StageProceedRecords);

			// The keys are copied to an array because the loop adds entries to the same
			// dictionary. Enumerating Keys directly while adding would throw.
			var stageProceedKeys = Models.StageProceedRecords.Keys.ToArray();
			foreach (var stageId in stageProceedKeys) {
				// Each known stage makes sure its next open stage has an entry at level 0.
				// Example: records hold A, GetOpenStageUnleveledId(A) returns B, and B is missing,
				// so B is added.
				var nextId = Models.GetOpenStageUnleveledId(stageId);
				if (!Models.StageProceedRecords.ContainsKey(nextId)) {
					Models.StageProceedRecords[nextId] = new ixtaro.ReactivePbStage_Entry {
						stage_server_id = nextId,
						stage_level = new ReactiveProperty<int>(0),
					};
				}
			}

			// Temporary treatment of server routines
			if (!(Models.StageProceedRecords.ContainsKey(2000010))) {
				Models.StageProceedRecords[2000010] =
					new ixtaro.ReactivePbStage_Entry {
						stage_server_id = 2000010,
						stage_level = new ReactiveProperty<int>(0),
					};
			}

			// Takes the highest stage key, capped at 2020200. Example: the highest key is 2030100,
			// so the result is 2020200; if the highest key is 2000010, it stays 2000010.
			ModelManager.Instance.LastFocusedStageId = Mathf.Min(2020200,
				ModelManager.Instance.StageProceedRecords.AsSafeEnumerable().Max((KeyValuePair<int, ixtaro.ReactivePbStage_Entry> pair) => pair.Key));
		}
		if (user.chapter_rewards != null) {
			// Maps each chapter number to its reward value.
			user.chapter_rewards.ToDictionary((ixtaro.PbUser.ChapterReward reward) => reward.chapter, (ixtaro.PbUser.ChapterReward reward) => reward.reward)
				.MapDictionary(Models.ChapterRewardReceivedRecords);
		}

		Models.NextPlaytimeRewardID.Value = user.playtime_reward_id;
		Models.NextPlaytimeRewardTimeRecord.Value = DateTimeExtension.FromUtcTimestamp((uint)user.playtime_reward_ts_utc);

		// Star and availability totals are recomputed after the stage records are loaded.
		ModelManager.Instance.UpdateAdventureModeStars();
		ModelManager.Instance.UpdateAdventureModeAvailables();
	}

	void _postProcessAfterLogin()
	{
		// This will be invoked after successful login.
	}

	public IDisposable Logout(ixtaro.CSLogout req, Action onComplete, Action<Exception> onError, bool withRetryOnFailure = true)
	{
		// The connection is disposed on both success and failure, so after a logout attempt the
		// next request always has to reconnect.
		return SimpleTcpDontExpectPacket<ixtaro.CSLogout>(
			Fun.MessageType.cs_logout, req, Logout,
			delegate {
				DisconnectMainServer();
				if (onComplete != null) {
					onComplete();
				}
			}, delegate (Exception ex) {
				DisconnectMainServer();
				if (onError != null) {
					onError(ex);
				}
			},
			true, withRetryOnFailure);
	}

	public IDisposable NotifyApplicationResume(ixtaro.CSApplicationResume req, Action<ixtaro.SCApplicationResume> onResponse,
		Action<Exception> onError, bool withRetryOnFailure = true)
	{
		return SimpleTcpExpectPacketBnb<ixtaro.CSApplicationResume, ixtaro.SCApplicationResume>(
			Fun.MessageType.cs_app_resume, Fun.MessageType.sc_app_resume, req, NotifyApplicationResume,
			delegate (ixtaro.SCApplicationResume ack) {
				// Resyncs the client's server clock from the resume reply before passing the reply
				// on.
				ServerTime.SetCurrentUtcServerTime(ack.now_ts.FromUtcTimestamp());
				if (onResponse != null) {
					onResponse(ack);
				}
			}, onError, false, withRetryOnFailure);
	}

#region Event Handlers Regarded to the "PbMessages"

	/// <summary>
	/// Binds sc_login with an empty body, so the reply is still registered as a handler.
	/// </summary>
	[PacketBind(Fun.MessageType.sc_login, Fun.TransportProtocol.kTcp)]
	public void OnPacketReceived(ixtaro.SCLogin ack) {}

	[PacketBind(Fun.MessageType.sc_check_alive, Fun.TransportProtocol.kTcp)]
	void OnPacketReceived(ixtaro.SCCheckAlive ack)
	{
		// Answers the server's check with the same check_type. Failures are only logged.
		var resp = new ixtaro.CSCheckAlive {
			check_type = ack.check_type,
		};
		CheckAlive(resp, delegate() {
		},
		delegate(Exception ex) {
			Debug.LogError(ex);
			Debug.LogException(ex);
		});
	}

	public IDisposable CheckAlive(ixtaro.CSCheckAlive req, Action onComplete = null, Action<Exception> onError = null, bool withRetryOnFailure = true)
	{
		return SimpleTcpDontExpectPacket<ixtaro.CSCheckAlive>(
			Fun.MessageType.cs_check_alive, req, CheckAlive,
			onComplete, onError, true, withRetryOnFailure);
	}

	[PacketBind(Fun.MessageType.sc_force_quit, Fun.TransportProtocol.kTcp)]
	void OnPacketReceived(ixtaro.SCForceQuit packet)
	{
		// Stores the reason and publishes it to observers before tearing down the SDK login and
		// the connection.
		Models.LastForceQuittedReason.Value = packet;
		Models.ObserveUserForceQuitted.OnNext(packet);
		MsdkManager.Instance.Logout();
		DisconnectMainServer();
		ModelManager.Instance.IsLogin.Value = false;
	}

#endregion /* PbMessages */

	/// <summary>
	/// The same _mainServerConnection field backs ObserveMainServerConnection, so every connection
	/// change goes through this setter.
	/// </summary>
	public FunapiConnection MainServerConnection {
		get { return _mainServerConnection.Value; }
		private set { _mainServerConnection.Value = value; }
	}

	public IObservable<FunapiConnection> ObserveMainServerConnection()
	{
		return _mainServerConnection;
	}

	public TMappedJSON MapStaticalJSON<TMappedJSON>(object unstatical_json_structure_src)
	{
		// Converts any object to TMappedJSON by serializing it to JSON and reading it back with
		// Newtonsoft.
		return JsonConvert.DeserializeObject<TMappedJSON>(JsonConvert.SerializeObject(unstatical_json_structure_src));
	}

	/// <summary>
	/// Copies the address settings. ConnectServer uses host and the ports, so this must run before
	/// the first connection.
	/// </summary>
	public void Initialize()
	{
		host = ServerAddressSetting.Host;
		tcpPort = ServerAddressSetting.TcpPort;
		httpPort = ServerAddressSetting.HttpPort;
	}

	/// <summary>
	/// Returns an error observable when not logged in, and null otherwise, so callers must check
	/// for null before using the result. It also opens a connection if there is none.
	/// </summary>
	public IObservable<T> ThrowOnNotLoggedIn<T>()
	{
		SolveConnection();

		if (!Models.IsLogin.Value) {
			return Observable.Throw<T>(new System.InvalidOperationException("Unable to use this function on not logged in"),
				Scheduler.Immediate);
		}

		return null;
	}

	public IObservable<bool> ObserveTcpConnection()
	{
		// Each connection change becomes that connection's TCP state stream. A null connection, as
		// left by DisconnectMainServer, reports false.
		return ObserveMainServerConnection().SelectMany(delegate (FunapiConnection connection) {
			return (connection == null) ?
				Observable.Return(false, Scheduler.DefaultSchedulers.Iteration) // Don't be irrational not meet the scheduler context regarding "MainThreadDispatcher".
				: connection.ObserveTcpConnection();
		});
	}

	public IObservable<bool> SolveLogin()
	{
		// A relogin happens when the connection says it needs reconnecting, when no login is
		// recorded, or when the stored session ID differs from the current one.
		SolveConnection();
		// Regarding to the possibility of relogin, we need to verify the session ID as well
		if (MainServerConnection.IsRequireReconnect() ||
			!Models.IsLogin.Value ||
			Models.LastLoggedInSessionId != MainServerConnection.SessionID) {
			return Relogin()
				.Catch(delegate (Exception ex) {
					BnbNetworkException bnbEx = null;
					// Only a device mismatch is handled here: a notice is shown, and once it is
					// accepted the app goes back to the login screen. Other errors, and a mismatch
					// with no notification hook set, are rethrown.
					if (ex is BnbNetworkException && (bnbEx = ex as BnbNetworkException).ErrorNum == ErrorNum.EC_USER_DEVICE_NOT_MATCH) {
						// Poping up that this account mentions devId already registered as another one.
						if (ObserveNotificationAccepted != null) {
							ObserveNotificationAccepted(
								I18N.Get("EC_USER_KICKED_BY_ANOTHER_LOGIN"), default, null).Subscribe((_) => {
									if (QuitToLoginScreenAction != null) {
										QuitToLoginScreenAction();
									}
								});
						}
						else {
							throw ex;
						}
						return null;
					}
					throw ex;
				})
				.Select(_ => true);
		}
		// Already logged in on the current session, so it emits true at once without any network
		// call.
		return Observable.Return(true, Scheduler.Immediate);
	}

	// Parse library possibly reassign "null" to message delegation target.
	public IDisposable SendTcpMessage(Fun.MessageType messageType, object request, Action onSent = null, Action<Exception> onError = null,
		bool isMustBeLoggedIn = true, bool withRetryOnFailure = true)
	{
		// Null callbacks are replaced, so a send with no handlers still logs its errors.
		onSent = onSent ?? (() => {});
		onError = onError ?? (delegate(Exception ex) {
			Debug.LogError(ex);
			Debug.LogException(ex);
		});

		SolveConnection();
		if (isMustBeLoggedIn) {
			// The send waits for SolveLogin, so it may first reconnect and relog in before the
			// message goes out.
			return SolveLogin()
				.SelectMany(_ => MainServerConnection.SendMessageTcp(messageType, request, Fun.FunEncoding.kProtobuf))
				.Subscribe((_) => { onSent(); }, onError);
		}
		else {
			return MainServerConnection.SendMessageTcp(messageType, request, Fun.FunEncoding.kProtobuf)
				.Subscribe((_) => { onSent(); }, onError);
		}
	}

	public IObservable<Unit> OverloadOnException<TRequest>(Exception ex, IObservable<Unit> chain)
	{
		// Only Funapi network errors with a confirm hook get a retry prompt. Every other error
		// goes straight back to the caller.
		if (ex is Fun.FunapiNetworkException && ObserveConfirm != null) {
			Debug.LogWarning(ex.ToString());
			Debug.Log("Trying Relogging in : " + MainServerConnection.State);
			return ObserveConfirm(I18N.Get("NETWORK_ERROR_HAS_OCCOURED_WOULD_YOU_RETRY?"), default, null, null).SelectMany(delegate (bool isConfirmed) {
				// If the user declines, the original exception is passed on. If the user accepts,
				// it relogs in and then resubscribes chain when one is given.
				if (!isConfirmed) {
					return Observable.Throw<Unit>(ex, Scheduler.Immediate);
				}
				if (chain != null) {
					// Retrying only relogin bypassed by full chain
					return Relogin().SelectMany((_) => chain);
				}
				else {
					return Relogin().AsUnitObservable();
				}
			});
		}
		else {
			return Observable.Throw<Unit>(ex, Scheduler.Immediate);
		}
	}

	public void SolveConnection()
	{
		// Connects lazily: an existing connection is kept as it is, whatever its state.
		if (MainServerConnection == null) {
			ConnectServer();
		}
	}

	public void DisconnectMainServer()
	{
		// The login flag is cleared even when there is no connection to dispose.
		ModelManager.Instance.IsLogin.Value = false;
		if (MainServerConnection != null) {
			MainServerConnection.Dispose();
			MainServerConnection = null;
		}
	}

	public void ConnectServer()
	{
		ModelManager.Instance.IsLogin.Value = false;
		// The connection gets two transports: protobuf over TCP on tcpPort, and JSON over HTTP on
		// httpPort.
		MainServerConnection = new FunapiConnection(host, false, 3f);
		MainServerConnection.SetTransportIdentity(new FunapiConnection.FunapiTransportIdentity(
			Fun.FunEncoding.kProtobuf, Fun.TransportProtocol.kTcp, false), tcpPort);
		MainServerConnection.SetTransportIdentity(new FunapiConnection.FunapiTransportIdentity(
			Fun.FunEncoding.kJson, Fun.TransportProtocol.kHttp, false), httpPort);

		// Every new or closed session clears IsLogin, so the next login-required send goes through
		// Relogin.
		MainServerConnection.State
			.Where(state => state == Fun.FunNetworkState.SESSION_INITIATED || state == Fun.FunNetworkState.SESSION_CLOSED)
			.Subscribe(_ => {
				ModelManager.Instance.IsLogin.Value = false;
			});

		_registerHandlers(MainServerConnection);
	}

	void _registerHandlers(FunapiConnection connection)
	{
		// Gathers every instance method carrying PacketBind, using the first attribute found. The
		// query is lazy, so the reflection runs again each time the state subscription fires.
		var protocolMessages = GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
			.Select(delegate (MethodInfo method) {
				var attrs = method.GetCustomAttributes(typeof(PacketBind), true).Cast<PacketBind>();
				if (!attrs.Any())
					return null;
				return new { Attr = attrs.First(), Method = method };
			}).Where(info => info != null);
		connection.SolveConnection();
		// Handlers are bound again on every SESSION_INITIATED or SESSION_CLOSED event, UDP
		// bindings first and then TCP.
		connection.State.Where(
			(Fun.FunNetworkState state) => state == Fun.FunNetworkState.SESSION_INITIATED || state == Fun.FunNetworkState.SESSION_CLOSED)
			.Subscribe((_) => {
				foreach (var binding in protocolMessages.Where(info => info.Attr.Protocol == Fun.TransportProtocol.kUdp)) {
					_bindPacketHandler(connection, binding.Attr, binding.Method);
				}
				foreach (var binding in protocolMessages.Where(info => info.Attr.Protocol == Fun.TransportProtocol.kTcp)) {
					_bindPacketHandler(connection, binding.Attr, binding.Method);
				}
			});
	}

	/// <summary>
	/// Calls the [PacketBind] method with each message of its kind that the connection receives,
	/// decoded into the kind's class (a protobuf binding) or as received (a named one).
	/// </summary>
	void _bindPacketHandler(FunapiConnection connection, PacketBind attr, MethodInfo method)
	{
		// For protobuf bindings, the enum is turned into the message name through MessageTable.
		// Named bindings use their string as it is.
		var msgType = attr.IsProtobuf ? Fun.MessageTable.Lookup(attr.ProtobufMessageType) : attr.MsgType;
		connection.RegisterHandlerWithProtocol(msgType, attr.Protocol, delegate (string recvMsgType, object body) {
			var message = attr.IsProtobuf ? connection.Network.GetMessage(body as funapi.network.fun_message.FunMessage, attr.ProtobufMessageType) : body;
			// The handler is called through reflection, so an exception it throws comes back
			// wrapped in TargetInvocationException.
			method.Invoke(this, new object[] { message });
		});
	}

	public IObservable<object> ObserveLoginServerPacket(Fun.MessageType msgType, Fun.TransportProtocol protocol)
	{
		return ObservePacket(MainServerConnection, msgType, protocol);
	}

	/// <summary>
	/// Remembers which connection each handler key was registered on, so a new connection gets its
	/// own registration.
	/// </summary>
	readonly Dictionary<RegisteredPacketHandler, FunapiConnection> _packetHandlerConnections = new Dictionary<RegisteredPacketHandler, FunapiConnection>();

	public IObservable<object> ObservePacket(FunapiConnection connection, Fun.MessageType msgType, Fun.TransportProtocol protocol)
	{
		var handlerKey = new RegisteredPacketHandler(
			Fun.MessageTable.Lookup(msgType), protocol);

		UniRx.Subject<object> subj;
		// One subject is kept per message type and protocol. The server handler is registered once
		// per connection, so later callers share the same stream.
		if (!_packetSubjects.TryGetValue(handlerKey, out subj)) {
			subj = _packetSubjects[handlerKey] = new UniRx.Subject<object>();
		}
		FunapiConnection registeredConnection;
		// Registers again when the key is new or the connection object has changed. The subject
		// stays the same, so existing subscribers keep receiving messages after a reconnect.
		if (!_packetHandlerConnections.TryGetValue(handlerKey, out registeredConnection) || !ReferenceEquals(registeredConnection, connection)) {
			_packetHandlerConnections[handlerKey] = connection;

			connection.RegisterHandlerWithProtocol(Fun.MessageTable.Lookup(msgType), protocol,
				delegate (string recvMsgType, object buffer) {
					Debug.LogWarning("[BnbAPI] calling back from net register handler that able to duplicate messages");
					// Decodes the raw FunMessage into the class for msgType before publishing it.
					buffer = connection.Network.GetMessage(buffer as funapi.network.fun_message.FunMessage, msgType);
					subj.OnNext(buffer);
				});
		}

		return subj;
	}

	public IDisposable RegisterPacketHandler(FunapiConnection connection, Fun.MessageType msgType, Fun.TransportProtocol protocol, Action<object> onLoad, Action<Exception> onError)
	{
		// Disposing the result ends this subscription only. The server handler and the shared
		// subject stay in place.
		return ObservePacket(connection, msgType, protocol).Subscribe(onLoad, onError);
	}

	public IObservable<object> EchoToLoginServer()
	{
		SolveConnection();
		// Sends a JSON ECHO message over TCP and expects no reply.
		return MainServerConnection
			.SendMessageWithoutReply("ECHO", JsonMapper.ToObject("{\"message\":\"Echo!\"}"),
				Fun.TransportProtocol.kTcp, false, Fun.FunEncoding.kJson); // Deprecating JSON
	}

	public IDisposable DummyTcpEcho()
	{
		// Sent without requiring a login, so it only needs a connection.
		return SendTcpMessage(
			Fun.MessageType.cs_dummy,
			new ixtaro.CSDummy(), null, null, false);
	}

	public void SetLongPendingTermToImmediate()
	{
		// turningTermToLongerPending is how many seconds a pending request must last before
		// ObserveRequireNetworkLoadInProgress turns true. Here it is 0, so it turns true at once.
		turningTermToLongerPending = 0;
	}
	public void SetLongPendingTermToDefault()
	{
		SetLongPendingTermToDelayed();
	}
	public void SetLongPendingTermToDelayed(float term = 1f)
	{
		turningTermToLongerPending = term;
	}
	public void SetLongPendingTermToInfinite()
	{
		// Set so large that the load-in-progress state is never reached in practice.
		turningTermToLongerPending = float.MaxValue / 2;
	}
	public IObservable<bool> ObserveRequireBlockingUIControl()
	{
		// True while at least one pending request is open, whatever its duration.
		return _pendingStart.Select((float time) => time != 0);
	}
	public IObservable<bool> ObserveRequireNetworkLoadInProgress()
	{
		// Checked every frame. Example: pending starts at 10.0 s with a 1 s term, so true is
		// emitted from 11.0 s. DistinctUntilChanged sends only the changes.
		return Observable
			.EveryUpdate()
			.Select((long _) => _pendingStart.Value + turningTermToLongerPending <= Time.realtimeSinceStartup && _pendingStart.Value > 0)
			.DistinctUntilChanged();
	}

	public void StartNetworkPending(string tag = null)
	{
		tag = tag ?? "untagged";

		// Only the outermost Start sets the start time, so nested requests measure from the first
		// one.
		if (_pendingStart.Value == 0) {
			_pendingStart.Value = Time.realtimeSinceStartup;
		}
		++_pendingCount;
	}

	public void FinishNetworkPending(string tag = null)
	{
		tag = tag ?? "untagged";

		// The start time is cleared only when the count returns to zero. Example: Start, Start,
		// Finish leaves it pending; the second Finish clears it.
		if (--_pendingCount == 0) {
			_pendingStart.Value = 0f;
		}
	}

	public void OnApplicationQuit()
	{
		// Logs out only when a connection exists. The reply is only logged.
		if (MainServerConnection != null) {
			Logout(new ixtaro.CSLogout(),
				delegate {
					Debug.Log("[BnbAPI] Logout notified to the server");
				}, delegate(Exception ex) {
					Debug.LogError(ex);
					Debug.LogException(ex);
				});
		}
	}
	void OnApplicationPause(bool pauseStatus)
	{
		// On pause, the time and the session ID are saved so the resume step can detect a session
		// change.
		if (pauseStatus) {
			// Saving the last message event of login session.
			lastPausedTime = ServerTime.UtcNow;
			if (MainServerConnection != null) {
				pausedSid = MainServerConnection.SessionID;
			}
		}
		else {
			// Pausing issue
			if (MainServerConnection != null) {
				NotifyApplicationResume(new ixtaro.CSApplicationResume(),
					delegate (ixtaro.SCApplicationResume ack) {
						// The connection may have been dropped before the reply arrives.
						if (MainServerConnection == null) {
							return;
						}
						// If the session ID changed while the app was paused, the connection is
						// dropped so the next request relogs in. Otherwise only the clock is
						// resynced.
						if (!string.IsNullOrEmpty(pausedSid) && pausedSid != MainServerConnection.SessionID) {
							DisconnectMainServer();
						} else {
							ServerTime.SetCurrentUtcServerTime(ack.now_ts.FromUtcTimestamp());
						}
						// Cleared so the next resume does not compare against an old session ID.
						pausedSid = null;
					},
					delegate(Exception ex) {
							Debug.LogError(ex);
							Debug.LogException(ex);
							// Logouts the user and fire UI as unknown.
							DisconnectMainServer();
					}, false);
			}
		}
	}

	public void AddDelegateGetWaitTime(DelegateGetWaitTime callBack)
	{
		// delegateGetWaitTime receives the countdown values that arrive in chat messages.
		delegateGetWaitTime += callBack;
	}

	public void RemoveDelegateGetWaitTime(DelegateGetWaitTime callBack)
	{
		delegateGetWaitTime -= callBack;
	}
	public void RemoveAllDelegateGetWaitTime()
	{
		delegateGetWaitTime = null;
	}

	public IDisposable ChatJoin(ixtaro.CSChatJoin request, Action onSent = null, Action<Exception> onError = null, bool withRetryOnFailure = true)
	{
		// Chat sends require a login, so they may trigger a relogin first.
		return SendTcpMessage(
			Fun.MessageType.cs_chat_join,
			request, onSent, onError,
			true, withRetryOnFailure);
	}

	public IDisposable ChatLeave(ixtaro.CSChatLeave request, Action onSent = null, Action<Exception> onError = null, bool withRetryOnFailure = true)
	{
		return SendTcpMessage(
			Fun.MessageType.cs_chat_leave,
			request, onSent, onError,
			true, withRetryOnFailure);
	}

	public IDisposable SendChatMessage(ixtaro.CSChatMessage request, Action onSent = null, Action<Exception> onError = null, bool withRetryOnFailure = true)
	{
		return SendTcpMessage(
			Fun.MessageType.cs_chat_message,
			request, onSent, onError,
			true, withRetryOnFailure);
	}

	[PacketBind(Fun.MessageType.sc_chat_message, Fun.TransportProtocol.kTcp)]
	public void OnPacketReceived(ixtaro.SCChatMessage ack)
	{
			// The work is posted to the main thread because it changes models and UI. Exceptions
			// are caught and logged so one bad message is contained.
			MainThreadDispatcher.Post(_ => {
				try {
					if( ack.chat_type == ixtaro.ChatType.CT_COUNTDOWN )
					{
						int result = 0;
						// A message that does not parse leaves result at 0. Example: "15" gives a
						// wait time of 15, and "abc" gives 0.
						int.TryParse( ack.msg, out result );
						ModelManager.Instance.m_ResultWaitTime.Value = result;

						if( delegateGetWaitTime != null )
						{
							delegateGetWaitTime( result );
						}
					}
					else
					{
						protocolib.ReactiveChatController.AddGruop( ModelManager.Instance.ReactiveChat, ack );
					}
				}
				catch (Exception ex) {
					Debug.LogException(ex);
					Debug.LogError(ex);
				}
			}, null);
	}

	[PacketBind(Fun.MessageType.sc_notice, Fun.TransportProtocol.kTcp)]
	public void OnPacketReceived(ixtaro.SCNotice ack)
	{
			MainThreadDispatcher.Post(_ => {
				try {
					// Reactive notice
					protocolib.ReactiveChatController.AddGruop( ModelManager.Instance.ReactiveChat, ack );
					// The notice is added to the chat stream and also shown as a popup, with its
					// duration cast to int.
					MonoSingleton<Galnetix.UIManager>.Instance.OpenNoticePopup( ack.notice, (int)ack.duration);
				}
				catch (Exception ex) {
					Debug.LogException(ex);
					Debug.LogError(ex);
				}
			}, null);
	}

	public void TcpSendLoadingComplete()
	{
		// Sends only on an existing connection and does not go through SolveConnection or
		// SolveLogin, so nothing is sent when disconnected.
		if (MainServerConnection != null)
		{
			MainServerConnection.SendMessageTcp(Fun.MessageType.cs_match_loading_complete, new ixtaro.CSMatchLoadingComplete(), Fun.FunEncoding.kProtobuf)
			.Subscribe((Unit sentReq) => {
			});
		}
	}
};

} // namespace MVP
