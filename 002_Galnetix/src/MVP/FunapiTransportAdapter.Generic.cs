/*
 * Wraps a Funapi transport so callers can send messages and get replies as UniRx observables,
 * while a reactive state property tracks the transport's lifecycle. Each send is posted to the
 * main thread. It then waits for the state to become READY with an available session, or fails as
 * soon as the state reaches STOP. A send that expects a reply puts a pending request into a
 * first-in-first-out queue keyed by reply type, guarded by Connection.Lock, and the handler
 * registered for that reply type takes requests off the queue in send order. Derived classes set
 * Transport and Protocol and wire the transport's callbacks to the protected handlers that drive
 * the state; disconnection, failure and disposal fail every queued request.
 */
using System;
using System.Collections.Generic;
using Fun;
using UniRx;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;
using LitJson;

namespace MVP
{
    /// <summary>
    /// TTransport fixes the concrete transport type exposed by Transport; the state, send and
    /// session members here override members of the non-generic base.
    /// </summary>
    public abstract class FunapiTransportAdapter<TTransport> : FunapiTransportAdapter where TTransport : FunapiDecodedTransport
    {
        /// <summary>
        /// Holds the subscription group of each in-flight send; it is replaced with a fresh
        /// container on STOP and disposed together with the adapter.
        /// </summary>
        CompositeDisposable _disposable = new CompositeDisposable();
        /// <summary>
        /// Writable side of State; the protected handlers and the session callbacks below are its
        /// only writers in this class.
        /// </summary>
        ReactiveProperty<FunTransportState> _state;

        // keeping request order
        Dictionary<string, Queue<FunapiConnection.Request>> _requestCallbackQueue = new Dictionary<string, Queue<FunapiConnection.Request>>();
        /// <summary>
        /// Shared connection: its Lock guards the request queues and its Network carries every
        /// send.
        /// </summary>
        public FunapiConnection Connection { get; private set; }

        public TTransport Transport { get; protected set; }
        public TransportProtocol Protocol { get; protected set; }

        public FunapiNetwork Network { get { return Connection.Network; } }

        public string HostName { get { return Connection.HostName; } }

        public bool IsSessionReliable { get { return Connection.IsSessionReliable; } }

        /// <summary>
        /// Read at call time; READY watchers test it only when the state changes, so a session that
        /// becomes available without a state change does not release waiting sends.
        /// </summary>
        public bool IsSessionAvailable { get { return Connection.IsSessionAvailable.Value; } }

        public float Timeout { get { return Connection.Timeout; } }

        public ushort Port { get; private set; }

        public FunEncoding BufferType { get; private set; }
                
        /// <summary>
        /// Broadcasts send and connection failures to ObserveErrors subscribers, on top of the
        /// error each failing send delivers to its own caller.
        /// </summary>
        Subject<Exception> _errorNotifier = new Subject<Exception>();        

        /// <summary>
        /// The derived constructor still has to set Protocol and Transport and attach callbacks;
        /// until a callback moves the state, it stays INSTANTIATED and sends keep waiting.
        /// </summary>
        protected FunapiTransportAdapter(FunapiConnection connection, ushort port, FunEncoding messageType)
        {
            Connection = connection;
            Port = port;
            BufferType = messageType;

            // OnStateChanged is subscribed before any transport callback can run, so a STOP always
            // gives later sends a new container.
            State = new ReadOnlyReactiveProperty<FunTransportState>(_state = new ReactiveProperty<FunTransportState>(FunTransportState.INSTANTIATED));
            State.Subscribe(OnStateChanged);
        }        

        public override ReadOnlyReactiveProperty<FunTransportState> State { get; protected set; }

        public override IObservable<Exception> ObserveErrors()
        {
            // Delivery moves to the main thread regardless of which thread called OnNext.
            return _errorNotifier.ObserveOnMainThread();
        }

        public override IObservable<FunMessageRes> SendMessage(string msgType, object request,
        	string expectReplyMsgType = null, float expectReplyTime = -1)
        {
            // -1 stands for "use the default", which gives a 30-second reply timeout; any other
            // value, including 0, is passed on unchanged.
            if (expectReplyTime == -1f)
                expectReplyTime = 30f;
            // With no explicit reply type, the reply is expected under the request's own message
            // type.
            expectReplyMsgType = expectReplyMsgType ?? msgType;

            // msgRes carries this call's single result or error; reqRes groups the two state
            // watchers so they can be torn down together.
            var msgRes = new Subject<FunMessageRes>();
            var reqRes = new CompositeDisposable();
			// Setup is deferred to the main thread: the returned observable exists at once, but
			// nothing is watched, queued or sent until the posted action runs.
			MainThreadDispatcher.Post(_ =>
            {
                // STOP watcher: because ReactiveProperty replays its current value, a transport
                // already in STOP fails the send at once; a later STOP fails it while it is still
                // pending.
                var dispToken1 = State.Where(state => state == FunTransportState.STOP)
                    .First()
                    .Subscribe(_ =>
                        {
                            var ex = new FunapiNetworkConnectionFailureException(msgType);
                            msgRes.OnError(ex); _errorNotifier.OnNext(ex);
                        },
                        ex => { msgRes.OnError(ex); reqRes.Dispose(); },
                        () => reqRes.Dispose());

                // READY watcher: fires once, either immediately if the current state is already
                // READY with a session, or on the next state push that satisfies both tests.
                var dispToken2 = State.Where(state => state == FunTransportState.READY && IsSessionAvailable)
                    .First()
                    .Subscribe(_ =>
                        {
                            // JSON transports expect a JSON.NET object model, so any other object
                            // is round-tripped through text; for example, an object with Id = 5
                            // becomes a JObject holding "Id": 5.
                            if (!(request is JToken) && BufferType == FunEncoding.kJson)
                            {
                                try
                                {
                                    // Dump an object into Json-Object
                                    request = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(request));
                                }
                                catch
                                {
                                    Debug.LogError("Json conversion failing with JSON.NET (JsonConvert.SerializeObject and JsonConvert.DeserializeObject)");
                                    // The conversion error leaves this callback before any request
                                    // is queued or sent.
                                    throw;
                                }
                            }

                            // The pending request routes the reply or error into msgRes;
                            // generatedTime lets a late reply report how long it took.
                            var pendingRequest = new FunapiConnection.Request();
                            pendingRequest.callback = (resMsgType, resBody) =>
                                msgRes.OnNext(new FunMessageRes { MsgType = resMsgType, Body = resBody });
                            pendingRequest.errorCallback = resEx => msgRes.OnError(resEx);
                            pendingRequest.msgType = msgType;
                            pendingRequest.body = request;
                            pendingRequest.generatedTime = DateTime.UtcNow;

                            // expectReplyMsgType was already defaulted above, so this key is used
                            // both for queueing and for registering the handler.
                            var replyMsgType = expectReplyMsgType ?? msgType;
                            Queue<FunapiConnection.Request> queue;
                            // The queues are shared with _onResponseReceived, OnSessionClosed and
                            // the failure handlers, so every access happens under Connection.Lock.
                            lock (Connection.Lock)
                            {
                                // A handler is registered only when the queue for a reply type is
                                // first created; later sends just enqueue. After
                                // _disposeAllQueuedRequests clears the dictionary, the next send
                                // registers again.
                                if (!_requestCallbackQueue.TryGetValue(replyMsgType, out queue))
                                {
                                    queue = new Queue<FunapiConnection.Request>();
                                    _requestCallbackQueue[replyMsgType] = queue;
                                    Connection.RegisterHandlerWithProtocol(replyMsgType, Protocol,
                                        (resMsgType, resBody) => _onResponseReceived(resMsgType, resBody));
                                }
                                // FIFO order pairs replies with requests: the first reply of this
                                // type completes the earliest request still queued.
                                queue.Enqueue(pendingRequest);
                            }

                            try
                            {
                                // The timeout callback does not dequeue the request. It marks it
                                // instead, so the late reply is consumed and logged by
                                // _onResponseReceived rather than given to the next request, which
                                // keeps later requests lined up with their own replies.
                                Network.SendMessage(msgType, request, Protocol, expectReplyMsgType, expectReplyTime,
                                    errMsgType =>
                                    {
                                        // SendMessage's timeout callback checks IsDisposed before
                                        // raising its own error, so a request already failed
                                        // through _disposeAllQueuedRequests gets no second error.
                                        if (!pendingRequest.IsDisposed)
                                        {
                                            pendingRequest.isTimeoutDiversed = true;
                                            msgRes.OnError(new TimeoutException("[UniMVP:iFunBridge:SendMessage] " + msgType +
                                                " expects reply of " + expectReplyMsgType + "(" + errMsgType +
                                                ") but timed out (" + expectReplyTime + ")"));
                                        }
                                    });
                            }
                            catch (Exception e)
                            {
                                lock (Connection.Lock)
                                {
                                    // Rotates the queue exactly Count times and drops only this
                                    // request, so the others keep their order; for example, [A, P,
                                    // B] becomes [P, B, A], then [B, A], then [A, B].
                                    for (int i = queue.Count; i > 0; i--)
                                    {
                                        var queued = queue.Dequeue();
                                        if (queued != pendingRequest)
                                            queue.Enqueue(queued);
                                    }
                                }
                                Debug.LogError("[UniMVP:iFunBridge:SendMessage] Error Occoured on FunapiNetwork.SendMessage. Assertion handled. refactor these");
                                try
                                {
                                    Debug.LogError("[UniMVP] Failing JSON Sending: " + JsonConvert.SerializeObject(request));
                                }
                                catch
                                {
                                    Debug.LogError("[UniMVP] Unable to dump the request via json serializer!");
                                }

                                Debug.LogException(e);

                                try
                                {
                                    // The type checks are exact: a plain Exception with an empty
                                    // message, or a SocketException, is replaced by a
                                    // request-failure exception naming msgType. Any other
                                    // exception is rethrown as it is, and the catch below routes
                                    // whichever one results.
                                    if (e.GetType() == typeof(Exception) && String.IsNullOrEmpty(e.Message))
                                        throw new FunapiNetworkRequestFailureException(msgType);
                                    if (e.GetType() == typeof(System.Net.Sockets.SocketException))
                                        throw new FunapiNetworkRequestFailureException(msgType);
                                    throw e;
                                }
                                catch (Exception ex)
                                {
                                    // The error is broadcast first; then this caller is failed.
                                    _errorNotifier.OnNext(ex);
                                    // The caller sees the error through the msgRes error path.
                                    msgRes.OnError(ex);
                                }
                            }
                        },
                        ex => { msgRes.OnError(ex); reqRes.Dispose(); },
                        () => reqRes.Dispose());

				// Grouping lets whichever watcher finishes the request dispose both; adding the
				// group to _disposable lets adapter disposal cancel it.
				reqRes.Add(dispToken2);
                reqRes.Add(dispToken1);
                
				// _disposable is read at this moment; after a STOP it is the fresh container
				// created by OnStateChanged.
				_disposable.Add(reqRes);
                
				// message request, reply (if any) received => successfully completed, dispose all
                msgRes.Subscribe(_ => { }, ex => { msgRes.OnError(ex); reqRes.Dispose(); }, () => reqRes.Dispose());
            }, null);
            
            // First() ends after one reply or error, and PublishLast().RefCount() shares that
            // single result with every subscriber; the first subscription connects the chain.
            return msgRes.First().PublishLast().RefCount().ObserveOnMainThread();
        }

        /// <summary>
        /// Same gating as SendMessage, but no queue entry or reply handler is used: the result is
        /// the request object itself (after any JSON conversion), emitted once Network.SendMessage
        /// returns without throwing.
        /// </summary>
        public override IObservable<object> SendMessageWithoutReply(string msgType, object request)
        {
            var msgRes = new Subject<object>();
            var reqRes = new CompositeDisposable();
            MainThreadDispatcher.Post(_ => 
            {
                // Unlike SendMessage, both watchers switch to the main thread before acting.
                var dispToken1 =  State.Where(state => state == FunTransportState.STOP)
                    .First()
                    .ObserveOnMainThread()
                    .Subscribe(_ => 
                        {
                            var ex = new FunapiNetworkConnectionFailureException(msgType);
                            msgRes.OnError(ex); _errorNotifier.OnNext(ex);
                        },
                        ex => { msgRes.OnError(ex); reqRes.Dispose(); },
                        () => reqRes.Dispose());

                var dispToken2 = State.Where(state => state == FunTransportState.READY && IsSessionAvailable)
                    .First()
                    .ObserveOnMainThread()
                    .Subscribe(_ =>
                        {
                            if(!(request is JToken) && BufferType == FunEncoding.kJson)
                            {
                                try
                                {
                                    // Dump an object into Json-Object
                                    request = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(request));
                                }
                                catch
                                {
                                    Debug.LogError("Json conversion failing with JSON.NET (JsonConvert.SerializeObject and JsonConvert.DeserializeObject)");
                                    throw;
                                }
                            }

                            try
                            {
                                // No reply type, a zero timeout and no timeout callback: nothing
                                // waits for a reply.
                                Network.SendMessage(msgType, request, Protocol, null, 0f, null);
                                msgRes.OnNext(request);
                            }
                            
                            catch (Exception e)
                            {
                                Debug.LogError("[UniMVP:SendMessageWithoutReply] Error Occoured on FunapiNetwork.SendMessage. Assertion handled. refactor these");
                                try
                                {
                                    Debug.LogError("[UniMVP] Failing JSON Sending: " + JsonConvert.SerializeObject(request));
                                }
                                catch 
                                {
                                    Debug.LogError("[UniMVP] Unable to dump the request via json serializer!");
                                }

                                Debug.LogException(e);

                                try
                                {
                                    // Unlike SendMessage, a SocketException passes through
                                    // unchanged here; only a plain Exception with an empty message
                                    // is replaced.
                                    if (e.GetType() == typeof(Exception) && String.IsNullOrEmpty(e.Message))
                                        throw new FunapiNetworkRequestFailureException(msgType);
                                    else
                                        throw e;
                                }
                                catch (Exception ex)
                                {
                                    _errorNotifier.OnNext(ex);
                                    msgRes.OnError(ex);
                                }
                            }
                        },
                        ex => { msgRes.OnError(ex); reqRes.Dispose(); },
                        () => reqRes.Dispose());
                
				reqRes.Add(dispToken2);
                reqRes.Add(dispToken1);
                _disposable.Add(reqRes);
                msgRes.Subscribe(_ => { }, ex => { msgRes.OnError(ex); reqRes.Dispose(); }, () => reqRes.Dispose());
            }, null);
            return msgRes.First().PublishLast().RefCount().ObserveOnMainThread();
        }

        /// <summary>
        /// On STOP, a new container is created so that later sends can still register. Each pending
        /// send fails and releases itself through its own STOP watcher, which runs after this handler.
        /// </summary>
        void OnStateChanged(FunTransportState state)
        {
            Debug.Log(GetType() + ": " + state);
            switch (state)
            {
                case FunTransportState.STOP:
                    // The old container is dropped rather than disposed, so the watchers already
                    // in it stay subscribed long enough to react to this same STOP.
                    if (_disposable != null)
                    {
                        _disposable = new CompositeDisposable();
                    }
                    break;
            }
        }

        /// <summary>
        /// START is always pushed first. READY follows at once only if the session is already
        /// available; otherwise OnSessionInitiated promotes the state later. Waiting sends are
        /// released by the READY push.
        /// </summary>
        protected void _onStarted(TransportProtocol protocol)
        {
            _state.Value = FunTransportState.START;
            if (IsSessionAvailable)
                _state.Value = FunTransportState.READY;
        }

        protected void _onStopped(TransportProtocol protocol)
        {
            _state.Value = FunTransportState.STOP;
        }

        /// <summary>
        /// Observers of State see CONNECTION_TIMEOUT and then STOP; only the STOP push fails
        /// pending sends through their STOP watchers.
        /// </summary>
        protected void _onConnectionTimeout(TransportProtocol protocol)
        {
            _state.Value = FunTransportState.CONNECTION_TIMEOUT;
            _state.Value = FunTransportState.STOP;
        }

        /// <summary>
        /// Promotes only from START; in any other state, such as READY or STOP, a new session
        /// leaves the state unchanged.
        /// </summary>
        public override void OnSessionInitiated(string sid)
        {
            if (_state.Value == FunTransportState.START)
                _state.Value = FunTransportState.READY;
        }

        /// <summary>
        /// Under the lock, only the oldest pending request of each reply type gets a
        /// session-unavailable error; it is dequeued but not disposed, and later entries stay
        /// queued. STOP is then pushed while the lock is still held.
        /// </summary>
        public override void OnSessionClosed()
        {
            lock (Connection.Lock)
            {
                foreach (var kv in _requestCallbackQueue)
                {
                    string msg_type = kv.Key;
                    Queue<FunapiConnection.Request> queue;
                    if (_requestCallbackQueue.TryGetValue(msg_type, out queue) && queue.Count > 0)
                    {
                        var request = queue.Dequeue();
                        request.errorCallback(new FunapiSessionUnavailableException("Session unavailable!"));
                    }
                }

                _state.Value = FunTransportState.STOP;
            }
        }

        /// <summary>
        /// Takes the earliest request for this reply type. A timed-out request consumes the reply
        /// and logs the elapsed seconds instead of calling back, so the next reply goes to the next
        /// request. A reply with no queued request is ignored. The callback runs with
        /// Connection.Lock held.
        /// </summary>
        protected void _onResponseReceived(string msg_type, object body)
        {
            lock (Connection.Lock)
            {
                Queue<FunapiConnection.Request> queue;
                if (_requestCallbackQueue.TryGetValue(msg_type, out queue) && queue.Count > 0)
                {
                    var request = queue.Dequeue();

                    //if request is timed out
                    if (request.isTimeoutDiversed)
                    {
                        var totalSeconds = ((DateTime.UtcNow - request.generatedTime).TotalSeconds).ToString();
                        Debug.LogWarning("Timed out message has incomed. " + totalSeconds+" seconds elapsed.");
                    }
                    else
                    {
                        request.callback(msg_type, body);
                    }
                }
            }
        }

        /// <summary>
        /// On the main thread: STOP is pushed first so that pending sends' STOP watchers fire, then
        /// every queued request is failed and disposed, then the error is broadcast.
        /// </summary>
        public override void OnDisconnected()
        {
            MainThreadDispatcher.Post(_ =>
            {
                lock (Connection.Lock)
                {
                    _state.Value = FunTransportState.STOP;
                    var ex = new FunapiNetworkConnectionFailureException("OnDisconnected from iFunEngine TransportProtocol");
                    _disposeAllQueuedRequests(ex);

                    _errorNotifier.OnNext(ex);
                }
            }, null);
        }

        /// <summary>
        /// Same sequence as OnDisconnected, with its own failure message.
        /// </summary>
        public override void OnConnectionFailure()
        {
            MainThreadDispatcher.Post(_ =>
            {
                lock (Connection.Lock)
                {
                    _state.Value = FunTransportState.STOP;
                    var ex = new FunapiNetworkConnectionFailureException("OnConnectionFailure from iFunEngine TransportProtocol");
                    _disposeAllQueuedRequests(ex);
                    _errorNotifier.OnNext(ex);
                }
            }, null);
        }
        /// <summary>
        /// Same sequence as OnConnectionFailure, but with a request-failure exception, and it ends
        /// by disposing the shared Connection while still holding its lock.
        /// </summary>
        protected void _onFailure(TransportProtocol protocol)
        {
            MainThreadDispatcher.Post(_ =>
            {
                Debug.Log("Funapi Network Request failure callbacks called");
                lock (Connection.Lock)
                {
                    _state.Value = FunTransportState.STOP;
                    var ex = new FunapiNetworkRequestFailureException("onFailure from iFunEngine TransportProtocol");
                    _disposeAllQueuedRequests(ex);
                    _errorNotifier.OnNext(ex);

                    Connection.Dispose();
                }
            }, null);
        }

        /// <summary>
        /// Fails and disposes every request in every reply-type queue, then clears the dictionary.
        /// That also forgets which reply types already have a registered handler, so the next send
        /// for each type registers again.
        /// </summary>
        void _disposeAllQueuedRequests(Exception ex=null)
        {
            foreach(var kv in _requestCallbackQueue)
            {
                while (kv.Value.Count > 0)
                {
                    var request = kv.Value.Dequeue();
                    request.errorCallback(ex);
                    request.Dispose();
                }
            }
            _requestCallbackQueue.Clear();
        }

        /// <summary>
        /// Order: base disposal, then queued requests fail with a disposal error, then the
        /// in-flight send groups in the current container are disposed, then the transport is
        /// stopped and released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            _disposeAllQueuedRequests(new System.Exception("Transport has disposed"));

            _disposable.Dispose();

            if (Transport != null)
            {
                Transport.Stop();
                Transport = null;
            }
        }
    }
}
