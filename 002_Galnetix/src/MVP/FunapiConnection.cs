/*
 * Wraps a Funapi network object and its per-protocol transports behind UniRx observables, so
 * callers send messages and watch connection state as streams. Ports registered with
 * SetTransportIdentity decide which transport adapters Connect builds. Each send first runs
 * SolveConnection, which calls Connect when the state requires it, then picks the adapter whose
 * identity matches the requested encoding, protocol and HTTPS flag. Funapi callbacks move the
 * shared state property and fan out to every adapter in Transports. Handlers for one message type
 * are kept in a list so that several of them can share the single Funapi registration.
 */
using System;
using System.Collections.Generic;
using Fun;
using UniRx;
using funapi.network.fun_message;

namespace MVP
{

#region Interface

/// <summary>
/// Fun to UniRx interface bridge.
/// iFun:Transportなどの内部処理は、既存のコードを尊重してこれまで通りとする
/// </summary>
public class FunapiConnection : DisposableBase
{
    /// <summary>
    /// Writable backing for State; only this class assigns it, and outside code sees it through the
    /// read-only State wrapper.
    /// </summary>
    private UniRx.ReactiveProperty<FunNetworkState> _state;

    /// <summary>通信経路ごとのアダプタ、Dictionaryの型は仮</summary>
    public System.Collections.Generic.Dictionary<FunapiConnection.FunapiTransportIdentity, FunapiTransportAdapter> Transports = new System.Collections.Generic.Dictionary<FunapiConnection.FunapiTransportIdentity,FunapiTransportAdapter>();
    /// <summary>
    /// Key for both Transports and _transportPorts; as a struct it compares by its three field
    /// values.
    /// </summary>
    public struct FunapiTransportIdentity{
        public FunEncoding type;
        public TransportProtocol protocol;
        public bool isHttps;
        public FunapiTransportIdentity(FunEncoding type, TransportProtocol protocol, bool isHttps){
            this.type = type;
            this.protocol = protocol;
            // HTTPS is kept only for HTTP, so (kJson, kTcp, true) equals (kJson, kTcp, false) and
            // finds the same adapter.
            this.isHttps = isHttps && (protocol == TransportProtocol.kHttp);
        }
    }

    /// <summary>
    /// 以下通信で送信されるデータクラス
    /// </summary>
    public class Request : DisposableBase
    {
        public FunapiNetwork.MessageEventHandler callback;
        public System.Action<System.Exception> errorCallback;
        public string msgType;
        public object body;
        public bool isTimeoutDiversed;
        public System.DateTime generatedTime;
    }
    /// <summary>
    /// Receives errors pushed in through NotifyAPINetworkError.
    /// </summary>
    private UniRx.Subject<System.Exception> _errorNotifier = new UniRx.Subject<System.Exception>();

    /// <summary>
    /// Merges the error stream of each adapter in Transports with the manually reported errors;
    /// only the manually reported errors are moved to the main thread here.
    /// </summary>
    public System.IObservable<System.Exception> ObserveErrors()
    {
        return UniRx.Observable.Merge(
            UniLinq.Enumerable.Select(Transports, t =>
            {
                return t.Value.ObserveErrors();
            })
        ).Merge(
            _errorNotifier.ObserveOnMainThread()
        );
    }
    /// <summary>
    /// Emits true while the protobuf, non-HTTPS TCP adapter is READY and false for any other
    /// transport state.
    /// </summary>
    public System.IObservable<bool> ObserveTcpConnection()
    {
        FunapiTransportAdapter tcp_adapter = null;
        if (Transports.TryGetValue(new FunapiTransportIdentity(FunEncoding.kProtobuf, TransportProtocol.kTcp, false), out tcp_adapter))
        {
            // DistinctUntilChanged works on the raw states, so two different non-READY states in a
            // row each produce a false.
            return tcp_adapter.State
                .DistinctUntilChanged()
                .Select(state =>
            {
                switch (state)
                {
                    case FunTransportState.READY:
                        return true;
                }
                return false;
            });
        }
        else
        {
            // With no such adapter (no port registered for it, or Connect not yet run), the stream
            // emits one false and completes.
            return UniRx.Observable.Return(false, UniRx.Scheduler.DefaultSchedulers.Iteration);
        }
    }

    public void NotifyAPINetworkError(System.Exception ex)
    {
        _errorNotifier.OnNext(ex);
    }

    public readonly object Lock = new object();

    /// <summary>
    /// Identities registered here decide which adapters Connect builds; the table survives
    /// reconnects and Dispose.
    /// </summary>
    private Dictionary<FunapiTransportIdentity, ushort> _transportPorts = new Dictionary<FunapiTransportIdentity, ushort>();
    /// <summary>
    /// One handler list per message type; the first registration for a type installs a Funapi
    /// delegate that walks this list.
    /// </summary>
    private Dictionary<string, List<FunapiNetwork.MessageEventHandler>> _messageHandlers = new Dictionary<string, List<FunapiNetwork.MessageEventHandler>>();
    private Dictionary<string, TransportProtocol> _messageProtocols = new Dictionary<string, TransportProtocol>();

    public string HostName { get; private set; }
    public bool IsSessionReliable { get; private set; }
    public UniRx.ReactiveProperty<bool> IsSessionAvailable { get; private set; }
    public float Timeout { get; private set; }
    public float LastUpdateSinceStartup { get; private set; }
    public TransportProtocol DefaultProtocol { get; private set; }
    public string SessionID { get; private set; }
    public UniRx.ReadOnlyReactiveProperty<FunNetworkState> State { get; private set; }
    public FunapiNetwork Network { get; private set; }
    
    /// <summary>
    /// Network stays null until Connect runs, so the handler registration methods, which call
    /// Network, need Connect to have run first.
    /// </summary>
    public FunapiConnection(string hostName, bool isSessionReliable, float timeout = 3.0f)
    {
        HostName = hostName;
        IsSessionReliable = isSessionReliable;
        IsSessionAvailable = new UniRx.ReactiveProperty<bool>(false);
        Timeout = timeout;
        // Passed to each new FunapiNetwork in Connect as its default protocol.
        DefaultProtocol = TransportProtocol.kHttp;

        this.State = new UniRx.ReadOnlyReactiveProperty<FunNetworkState>(_state = new UniRx.ReactiveProperty<FunNetworkState>(FunNetworkState.INSTANTIATED));
        // The reactive property pushes its current value on subscribe, so OnStateChanged runs here
        // with INSTANTIATED. The field initializer has already created _disposable, so that
        // container is disposed and replaced at once.
        this.State.Subscribe(OnStateChanged);
    }
    
    private UniRx.CompositeDisposable _disposable = new UniRx.CompositeDisposable();

    /// <summary>
    /// True for states whose numeric value is below zero, except INITIALIZING, which counts as a
    /// connect still in progress.
    /// </summary>
    public bool IsRequireReconnect()
    {
        var r = State.Value;
        return ((int)r < 0) && r != FunNetworkState.INITIALIZING;
    }

    /// <summary>
    /// A return to INSTANTIATED releases the adapters and the update loop held in _disposable and
    /// starts an empty container.
    /// </summary>
    private void OnStateChanged(FunNetworkState state)
    {
        UnityEngine.Debug.Log("[UniMVP:iFunBridge]FunapiConnection State : " + state);
        switch (state)
        {
            case FunNetworkState.INSTANTIATED:
                if (_disposable != null)
                {
                    _disposable.Dispose();
                    _disposable = new UniRx.CompositeDisposable();
                }
                break;
        }
    }

    /// <summary>
    /// 通信前にかならず呼び出す、 Attach if not yet connected
    /// </summary>
    public System.IObservable<UniRx.Unit> SolveConnection()
    {
        // Runs on the main-thread scheduler and emits one Unit. States that are connecting or
        // connected pass through. INSTANTIATED and the failure states call Connect synchronously
        // before emitting.
        return UniRx.Observable.Start<UniRx.Unit>(() =>
        {
            try
            {
                var r = this.State.Value;
                switch (r)
                {
                    case FunNetworkState.INITIALIZING:
                    case FunNetworkState.SESSION_INITIATED:
                    case FunNetworkState.READY:
                        return UniRx.Unit.Default;
                    case FunNetworkState.INSTANTIATED:
                    case FunNetworkState.ERRORED:
                    case FunNetworkState.CONNECTION_TIMEOUT:
                    case FunNetworkState.SESSION_CLOSED:
                        Connect();
                        return UniRx.Unit.Default;
                    default:
                        return UniRx.Unit.Default;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from Connect marks the state ERRORED first. A socket exception is
                // rethrown as FunapiNetworkConnectionFailureException carrying only its message;
                // other exceptions are rethrown unchanged.
                _state.Value = FunNetworkState.ERRORED;
                if (ex is System.Net.Sockets.SocketException)
                {
                    throw new FunapiNetworkConnectionFailureException(ex.Message);
                }
                throw;
            }
        }, UniRx.Scheduler.MainThread);
    }

    /// <summary>
    /// ポートはProtocol+isHttpsの組み合わせに対して登録する必要が有る
    /// Transport毎の差異、Bufferの差異、トランスポート層のRecyclingを考慮
    /// </summary>
    public void SetTransportIdentity(FunapiTransportIdentity identity, ushort port)
    {
        // Overwrites any port already set for the same identity; the change takes effect at the
        // next Connect.
        _transportPorts[identity] = port;
    }
    public void RegisterHandler(string type, FunapiNetwork.MessageEventHandler handler)
    {
        //Fun.FunapiNetworkは単一ハンドラしか登録出来ないので、なるべくここで管理しなくてはならない
        List<FunapiNetwork.MessageEventHandler> storedHandlers;
        if (!_messageHandlers.TryGetValue(type, out storedHandlers))
        {
            _messageHandlers[type] = storedHandlers = new List<FunapiNetwork.MessageEventHandler>(); ;
            // The lambda captures the list object itself, so handlers added later are called
            // without registering with Funapi again.
            this.Network.RegisterHandler(type, (msg_type, body) =>
            {
                foreach (var hanlder_item in storedHandlers)
                {
                    hanlder_item(msg_type, body);
                }
            });
        }
        // Each handler is wrapped so that its exception is logged and the handlers after it in the
        // list still run, in the order they were added.
        storedHandlers.Add((string msg_type, object body) =>
        {
            try
            {
                handler(msg_type, body);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
            }
        });
    }
    public void RegisterHandlerWithProtocol(string type, TransportProtocol protocol, FunapiNetwork.MessageEventHandler handler)
    {
        //Fun.FunapiNetworkは単一ハンドラしか登録出来ないので、なるべくここで管理しなくてはならない
        List<FunapiNetwork.MessageEventHandler> storedHandlers;
        bool hasHandlerList = false;
        bool hasProtocolEntry = false;
        TransportProtocol registeredProtocol;
        // Short-circuit evaluation matters: when no handler list exists, hasProtocolEntry is never assigned
        // and stays false, so the protocol-bound delegate is registered. Nothing in this class
        // writes _messageProtocols, so that lookup never succeeds and the Funapi registration is
        // repeated on every call.
        if ((!(hasHandlerList = _messageHandlers.TryGetValue(type, out storedHandlers))) || (!(hasProtocolEntry = _messageProtocols.TryGetValue(type, out registeredProtocol))))
        {
            // Creates the list only when none exists; an existing list for the type is reused.
            if (!hasHandlerList)
            {
                _messageHandlers[type] = storedHandlers = new List<FunapiNetwork.MessageEventHandler>(); ;
            }
            if (!hasProtocolEntry)
            {
                this.Network.RegisterHandlerWithProtocol(type, protocol, (msg_type, body) =>
                {
                    foreach (var hanlder_item in storedHandlers)
                    {
                        hanlder_item(msg_type, body);
                    }
                });
            }
        }
        // Wrapped the same way as in RegisterHandler, so one failing handler doesn't stop the
        // rest.
        storedHandlers.Add((string msg_type, object body) =>
        {
            try
            {
                handler(msg_type, body);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogException(ex);
            }
        });
    }

    /// <summary>
    /// Start from here
    /// </summary>
    public void Connect()
    {
        // Tears down the previous update loop and adapters before building new ones.
        if (_disposable != null)
        {
            _disposable.Dispose();
            _disposable = new UniRx.CompositeDisposable();
        }
        foreach (var element in Transports)
        {
            // Adapters are disposed before the dictionary is cleared, so none is left running
            // after Transports loses its reference.
            element.Value.Dispose();
        }
        Transports.Clear();

        // Setting INITIALIZING makes SolveConnection pass through instead of calling Connect again
        // while this attempt runs.
        _state.Value = FunNetworkState.INITIALIZING;
        this.IsSessionAvailable.Value = false;

        // A new FunapiNetwork is made on every call, and its callbacks are attached before Start
        // runs.
        this.Network = new FunapiNetwork(IsSessionReliable);
        this.Network.SetDefaultProtocol(this.DefaultProtocol);
        this.Network.TransportConnectFailedCallback += _onTransportConnectFailed;
        this.Network.TransportDisconnectedCallback += _onTransportDisconnectedCallback;
        this.Network.OnSessionInitiated += _onSessionInitiated;
        this.Network.OnSessionClosed += _onSessionClosed;
        this.Network.MaintenanceCallback += _inMaintanance;
        
        // One adapter is built per registered identity. Each adapter's constructor attaches its
        // transport to Network, so Network has to be assigned before this loop.
        foreach (var element in _transportPorts)
        {
            var t = _generateTransportAdapter(element.Key);
            Transports[element.Key] = t;
            // Putting adapters into _disposable lets the next Connect, an INSTANTIATED state or
            // Dispose release them.
            _disposable.Add(t);
        }

        // Posted to the main-thread dispatcher, so the update loop starts later. The IsDisposed
        // check skips the start if the container was disposed in between.
        UniRx.MainThreadDispatcher.Post(_ =>
        {
            if (!this._disposable.IsDisposed) //possibly reset called because of exception
            {
                // Pumps Network.Update on every FixedUpdate. Exceptions are logged inside the Do
                // step, so a failing update does not end the subscription.
                var s = UniRx.Observable.EveryFixedUpdate().Do(_ =>
                {
                    if (this.Network != null)
                    {
                        try
                        {
                            this.Network.Update();
                        }
                        catch (System.Exception ex)
                        {
                            UnityEngine.Debug.LogError("An error occoured on iFun FunapiNetwork.Update();");
                            UnityEngine.Debug.LogException(ex);
                        }
                    }
                    // Updated on every tick, even when Network is null.
                    this.LastUpdateSinceStartup = UnityEngine.Time.realtimeSinceStartup;
                }).Subscribe();
                this._disposable.Add(s);
            }
        }, null);
        this.Network.Start();
    }
    
    /// <summary>
    /// Reads the port registered for the identity and builds the matching adapter; a protocol other
    /// than HTTP, TCP or UDP throws.
    /// </summary>
    FunapiTransportAdapter _generateTransportAdapter(FunapiTransportIdentity identity)
    {
        var port = _transportPorts[identity];
        switch (identity.protocol)
        {
            case TransportProtocol.kHttp:
                return new FunapiHttpTransportAdapter(this, port, identity.type, identity.isHttps);
            case TransportProtocol.kTcp:
                return new FunapiTcpTransportAdapter(this, port, identity.type);
            case TransportProtocol.kUdp:
                return new FunapiUdpTransportAdapter(this, port, identity.type);
            default:
                throw new System.InvalidProgramException("unacceptable protocol");
        }
    }

    /// <summary>
    /// A null request throws at call time rather than inside the returned observable. The enum
    /// types are turned into strings with MessageTable and the request is wrapped with
    /// CreateFunMessage. The call then goes to the string SendMessage, which runs SolveConnection
    /// again.
    /// </summary>
    public System.IObservable<FunMessageRes> SendMessageWithMessageType(MessageType msgType, object request,
            TransportProtocol protocol = TransportProtocol.kHttp, bool isHttps = false,
            FunEncoding bufferType = FunEncoding.kJson, MessageType expectReplyMsgType = MessageType.cs_match_ranking, float expectReplyTime = 30.0f)
    {
        if (request == null)
            throw new System.ArgumentNullException("request");

        return this.SolveConnection().SelectMany(_ =>
        {
            if (this.Network == null) //Networkが無い場合は切断時に以下の例外が飛ぶことがあるため対応(引数の有効性を調べる処理だが発生直前に結果が変わる可能性は有るので対処している)
            {                          //System.ArgumentException: このコレクションに新規キーを追加することはできません。
                _state.Value = FunNetworkState.ERRORED;//Transportのハンドリング機構が行うが先回りして例外状態にする
                throw new FunapiNetworkConnectionFailureException(string.Format("Network seems disposed of {0}", msgType));
            }
            funapi.network.fun_message.FunMessage fun_message = this.Network.CreateFunMessage(request, msgType);
            string requestTypeString = MessageTable.Lookup(msgType);
            string expectReplyMsgString = MessageTable.Lookup(expectReplyMsgType);
            return this.SendMessage(requestTypeString, fun_message, protocol, isHttps, bufferType, expectReplyMsgString, expectReplyTime);
        });
    }
    /// <summary>
    /// Sends through the adapter that matches (bufferType, protocol, isHttps) and yields only the
    /// first reply.
    /// </summary>
    public System.IObservable<FunMessageRes> SendMessage(string msgType, object request,
            TransportProtocol protocol = TransportProtocol.kHttp, bool isHttps = false,
            FunEncoding bufferType = FunEncoding.kJson, string expectReplyMsgType = null, float expectReplyTime = -1.0f)
    {
        if (request == null)
            throw new System.ArgumentNullException("request");

        // -1 is the default marker: a call that leaves the default waits 30 seconds, while any
        // other value, 0 included, passes through unchanged.
        if(expectReplyTime == -1.0f)
        {
            expectReplyTime = 30.0f;
        }

        // First ends the stream after one reply; if the adapter completes without a value, First
        // reports an error instead.
        return this.SolveConnection().SelectMany(_ =>
        {
            if (this.Transports == null) //Networkが無い場合は切断時に以下の例外が飛ぶことがあるため対応(引数の有効性を調べる処理だが発生直前に結果が変わる可能性は有るので対処している)
            {                          //System.ArgumentException: このコレクションに新規キーを追加することはできません。
                _state.Value = FunNetworkState.ERRORED;//Transportのハンドリング機構が行うが先回りして例外状態にする
                throw new FunapiNetworkConnectionFailureException(string.Format("Network seems disposed of {0}", msgType));
            }
            FunapiTransportIdentity identity = new FunapiTransportIdentity(bufferType, protocol, isHttps);
            FunapiTransportAdapter transport;
            // No adapter exists for an identity whose port was never registered before Connect,
            // and that case becomes an error in the stream.
            if (this.Transports.TryGetValue(identity, out transport))
            {
                return transport.SendMessage(msgType, request, expectReplyMsgType, expectReplyTime);
            }
            else
            {
                return UniRx.Observable.Throw<FunMessageRes>(new System.InvalidProgramException("Unexpected transport has requested : " + identity), UniRx.Scheduler.Immediate);
            }
        }).First();
    }

    /// <summary>
    /// TCP shortcut with protobuf as the default encoding; whatever the send yields is mapped to
    /// Unit.
    /// </summary>
    public System.IObservable<UniRx.Unit> SendMessageTcp(MessageType msgType, object request, FunEncoding bufferType = FunEncoding.kProtobuf)
    {
        return this.SendMessageWithoutReply(msgType, request, TransportProtocol.kTcp, false, bufferType).AsUnitObservable();
    }
    /// <summary>
    /// UDP counterpart of SendMessageTcp, also mapped to Unit.
    /// </summary>
    public System.IObservable<UniRx.Unit> SendMessageUdp(MessageType msgType, object request, FunEncoding bufferType = FunEncoding.kProtobuf)
    {
        return this.SendMessageWithoutReply(msgType, request, TransportProtocol.kUdp, false, bufferType).AsUnitObservable();
    }

    /// <summary>
    /// 直接sendWithoutReplyする場合はこちらを使用する
    /// </summary>
    public System.IObservable<object> SendMessageWithoutReply(MessageType msgType, object request,
            TransportProtocol protocol = TransportProtocol.kHttp, bool isHttps = false,
            FunEncoding bufferType = FunEncoding.kJson)
    {
        // Checked before the observable is built, so a null request throws at once.
        if (request == null)
            throw new System.ArgumentNullException("request");

        return this.SolveConnection().SelectMany(_ =>
        {
            if (this.Network == null) //Networkが無い場合は切断時に以下の例外が飛ぶことがあるため対応(引数の有効性を調べる処理だが発生直前に結果が変わる可能性は有るので対処している)
            {                          //System.ArgumentException: このコレクションに新規キーを追加することはできません。
                _state.Value = FunNetworkState.ERRORED;//Transportのハンドリング機構が行うが先回りして例外状態にする
                throw new FunapiNetworkConnectionFailureException(string.Format("Network seems disposed of {0}", msgType));
            }
            funapi.network.fun_message.FunMessage fun_message = this.Network.CreateFunMessage(request, msgType);
            string msgTypeString = MessageTable.Lookup(msgType);
            return this.SendMessageWithoutReply(msgTypeString, fun_message, protocol, isHttps, bufferType);
        });
    }
    /// <summary>
    /// For send message with string msgType
    /// </summary>
    public System.IObservable<object> SendMessageWithoutReply(string msgType, object request,
            TransportProtocol protocol = TransportProtocol.kHttp, bool isHttps = false,
            FunEncoding bufferType = FunEncoding.kJson)
    {
        // Unlike the enum overload, this checks neither request nor Network; it only looks up the
        // adapter by identity and takes its first emission.
        return this.SolveConnection().SelectMany(_ =>
        {
            FunapiTransportIdentity identity = new FunapiTransportIdentity(bufferType, protocol, isHttps);
            FunapiTransportAdapter transport;
            if (this.Transports.TryGetValue(identity, out transport))
            {
                return transport.SendMessageWithoutReply(msgType, request);
            }
            else
            {
                return UniRx.Observable.Throw<object>(new System.InvalidProgramException("Unexpected transport has requested : " + identity));
            }
        }).First();
    }

    /// <summary>
    /// Only disposes; the State value is left as it was.
    /// </summary>
    public void Disconnect()
    {
        Dispose();
    }
    
    void _inMaintanance(string msg_type, object body)
    {
        // Set by the Funapi maintenance callback; SolveConnection passes through in this state
        // without calling Connect.
        _state.Value = FunNetworkState.MAINTANANCE;
    }

    /// <summary>
    /// Every adapter is notified, whichever protocol failed; ERRORED then makes the next send
    /// reconnect.
    /// </summary>
    void _onTransportConnectFailed(TransportProtocol protocol) //iFun Callback on main thread already.
    {
        foreach(var element in this.Transports)
        {
            element.Value.OnConnectionFailure();
        }
        _state.Value = FunNetworkState.ERRORED;
    }
    /// <summary>
    /// Handled like a connect failure: all adapters are told, then the state becomes ERRORED.
    /// </summary>
    void _onTransportDisconnectedCallback(TransportProtocol protocol)
    {
        foreach(var element in this.Transports)
        {
            element.Value.OnDisconnected();
        }
        _state.Value = FunNetworkState.ERRORED;
    }
    /// <summary>
    /// The session ID is stored and availability raised before the state changes. SESSION_INITIATED
    /// and then READY are emitted in turn, so subscribers see both, and adapters learn of the
    /// session after READY.
    /// </summary>
    void _onSessionInitiated(string sid)
    {
        SessionID = sid;
        this.IsSessionAvailable.Value = true;
        _state.Value = FunNetworkState.SESSION_INITIATED;
        _state.Value = FunNetworkState.READY;
        foreach(var element in this.Transports)
        {
            element.Value.OnSessionInitiated(sid);
        }
    }
    /// <summary>
    /// Session state and availability are changed before the adapters are told.
    /// </summary>
    void _onSessionClosed()
    {
        _state.Value = FunNetworkState.SESSION_CLOSED;
        this.IsSessionAvailable.Value = false;
        foreach (var element in this.Transports)
        {
            element.Value.OnSessionClosed();
        }
    }

    /// <summary>
    /// Releases the adapters and update loop, stops and drops Network, and clears both handler
    /// tables; _transportPorts is kept.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        _disposable.Dispose();
        if(this.Network != null)
        {
            this.Network.Stop(true);
            this.Network = null;
        }
        _messageHandlers.Clear();
        _messageProtocols.Clear();
    }
}

#endregion

/// <summary>
/// Builds an HTTP or HTTPS Funapi transport for the given port and encoding, wires its lifecycle
/// callbacks to the base adapter's handlers and attaches it to Network.
/// </summary>
public class FunapiHttpTransportAdapter : FunapiTransportAdapter<Fun.FunapiHttpTransport>
{
    public bool IsHttps { get; private set; }

    public FunapiHttpTransportAdapter(FunapiConnection connection, ushort port, FunEncoding messageType, bool isHttps)
        : base(connection, port, messageType)
    {
        this.IsHttps = isHttps;
        this.Protocol = TransportProtocol.kHttp;
        this.Transport = new FunapiHttpTransport(this.HostName, this.Port, this.IsHttps, messageType);
        if (messageType == FunEncoding.kJson)
        {
            // Only JSON encodings get the shared JsonDotNetAccessor instance as their JSON helper.
            this.Transport.JsonHelper = Singleton<JsonDotNetAccessor>.Instance;
        }
        this.Transport.StartedCallback += this._onStarted;
        this.Transport.StoppedCallback += this._onStopped;
        this.Transport.ConnectTimeoutCallback += this._onConnectionTimeout;
        this.Transport.FailureCallback += this._onFailure;
        // Attaching happens last, after all callbacks are hooked up.
        this.Network.AttachTransport(this.Transport);
    }
}

/// <summary>
/// Same setup as the HTTP adapter but with a TCP transport that also has ping enabled.
/// </summary>
public class FunapiTcpTransportAdapter : FunapiTransportAdapter<Fun.FunapiTcpTransport>
{
    public FunapiTcpTransportAdapter(FunapiConnection connection, ushort port, FunEncoding messageType)
        : base(connection, port, messageType)
    {
        this.Protocol = TransportProtocol.kTcp;
        this.Transport = new FunapiTcpTransport(this.HostName, this.Port, messageType);
        if (messageType == FunEncoding.kJson)
        {
            this.Transport.JsonHelper = Singleton<JsonDotNetAccessor>.Instance;
        }
        this.Transport.StartedCallback += this._onStarted;
        this.Transport.StoppedCallback += this._onStopped;
        this.Transport.ConnectTimeoutCallback += this._onConnectionTimeout;
        this.Transport.FailureCallback += this._onFailure;
        // Ping is turned on for this adapter only; the HTTP adapter does not set it.
        this.Transport.EnablePing = true;
        this.Network.AttachTransport(this.Transport);
    }
}

/// <summary>
/// iFun:FunapiTransport to Rx interface = Adapter : Use DisposeBase for managing adapter lifecycle.
/// </summary>
public abstract class FunapiTransportAdapter : DisposableBase
{
#region interface

    /// <summary>
    /// ObserveTcpConnection watches this property on the protobuf TCP adapter.
    /// </summary>
    public abstract UniRx.ReadOnlyReactiveProperty<FunTransportState> State { get; protected set; }
    /// <summary>
    /// Expected to yield the reply FunapiConnection.SendMessage takes with First; expectReplyTime
    /// arrives already resolved from -1 to 30.
    /// </summary>
    public abstract System.IObservable<FunMessageRes> SendMessage(string msgType, object request,
        string expectReplyMsgType, float expectReplyTime);

    /// <summary>
    /// Called by the string SendMessageWithoutReply, which also takes only the first emission.
    /// </summary>
    public abstract System.IObservable<object> SendMessageWithoutReply(string msgType, object request);

    /// <summary>
    /// Called by FunapiConnection after its state has reached READY, with the new session ID.
    /// </summary>
    public abstract void OnSessionInitiated(string sid);
    /// <summary>
    /// Called after the connection's state is SESSION_CLOSED and IsSessionAvailable is false.
    /// </summary>
    public abstract void OnSessionClosed();
    /// <summary>
    /// Called on each adapter when Funapi reports a disconnected transport, before the state
    /// becomes ERRORED.
    /// </summary>
    public abstract void OnDisconnected();
    /// <summary>
    /// Any connection problem (HTTP, HTTPS are supported)
    /// </summary>
    public abstract void OnConnectionFailure();

    /// <summary>
    /// Rx hot observable fail when connecting or calling. TCP UDP connection are also supported.
    /// </summary>
    public abstract System.IObservable<System.Exception> ObserveErrors();
#endregion
}
}
