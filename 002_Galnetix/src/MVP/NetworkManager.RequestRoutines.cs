/*
 * Sends game requests to the main server, over HTTP with JSON or over TCP with protobuf, and turns
 * each exchange into a UniRx stream; the request methods below then write the replies into the
 * client's reactive models. Each public Simple* method marks the request as pending, runs a
 * private coroutine through Observable.FromCoroutine, and clears the pending mark on the first
 * value or error. Each coroutine resolves the connection and, if asked, the login, then sends and
 * checks a result code read by reflection. On failure it may hand a retry delegate to
 * RetryConfirmer and wait for that retry to report. Login falls back to signup on a USER_NO_EXIST
 * result, and user profiles are cached for 300 seconds of real time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UniRx;
using Fun;

namespace MVP {

public partial class NetworkManager : MonoSingleton<NetworkManager> {
	/// <summary>
	/// Signature for a prompt that receives a message plus close, confirm and cancel labels and
	/// answers with a stream of bool.
	/// </summary>
	public delegate IObservable<bool> ObserveConfirmLabelledDelegate(string message, string closeLabel, string confirmLabel, string cancelLabel);

	/// <summary>
	/// Coroutine behind an HTTP request: it sends req as JSON under the name of packetType and
	/// pushes the decoded TAck to observer, ending with OnError or OnCompleted.
	/// </summary>
	private System.Collections.IEnumerator _simpleHttpRequestRoutine<TReq, TAck>(
		IObserver<TAck> observer,
		System.Threading.CancellationToken canceller,
		protocolib.PacketType packetType,
		TReq req,
		DelegateHTTPRequest<TReq, TAck> retryDelegate,
		bool isMustBeLoggedIn = true,
		bool withRetryOnFailure = true
	) where TReq : protocolib.Req where TAck : protocolib.Ack
	{
		// SolveConnection runs first, and whatever it leaves in MainServerConnection is tested
		// below before any send.
		this.SolveConnection();

		// Errors from the inner streams arrive through onError callbacks and are stored here. C#
		// does not allow yield return inside a try block that has a catch clause, so the routine
		// branches on this value instead.
		Exception takenEx = null;

		if(isMustBeLoggedIn)
		{
			// Waits for SolveLogin to finish; a failure only sets takenEx and does not stop the
			// routine at this point.
			yield return SolveLogin().StartAsCoroutine(
				(Exception ex)=>takenEx = ex
			);
		}

		// A missing connection replaces any login error just stored, so the error passed on names
		// the connection.
		if(this.MainServerConnection == null)
		{
			takenEx = new FunapiNetworkDisconnectedException( "Server connection missing" );
		}

		if(takenEx != null)
		{
			// With retry enabled, the failure may be parked with RetryConfirmer instead of being
			// reported.
			if(withRetryOnFailure)
			{
				// Set by either retry callback so the wait loop below knows the retry has
				// reported.
				bool retryNotified = false;

				Exception takenRetryEx = null;
				// CreateRetryHttpFunc receives retryDelegate with the same req and token, and its
				// callbacks forward the retried result straight to this observer, so the
				// subscriber sees a retried ack just as it would a first-try ack.
				var retry = this.CreateRetryHttpFunc(retryDelegate, req, canceller, 
					(TAck retry_ack)=>{
						observer.OnNext(retry_ack);
						retryNotified = true;
					}, 
					(Exception retry_ex)=>{
						observer.OnError(retry_ex);
						takenRetryEx = retry_ex;
						retryNotified = true;
					}
				);

				string summary = null;
				// Returns null only when the error was pushed to RetryConfirmer; any other error
				// comes back unchanged and is reported at once.
				takenEx = this._enqueueErrorIfRequireRetry<TReq, TAck>(takenEx, canceller, retry, summary);

				if(takenEx != null)
				{
					observer.OnError(takenEx);
					yield break;
				}
				else
				{
					// Polls once per frame until a retry callback fires or the token is cancelled.
					while(!retryNotified && !canceller.IsCancellationRequested)
					{
						yield return null;
					}

					// OnCompleted follows only a successful retry, because after a retry error the
					// observer already got OnError. A cancellation that ends the wait leaves
					// takenRetryEx null and so also reaches OnCompleted.
					if(takenRetryEx == null)
					{
						observer.OnCompleted();
					}

					yield break;
				}
			}
			else
			{
				observer.OnError(takenEx);
				yield break;
			}
		}

		// Sends over kHttp with JSON encoding, using the packet type's name as the message name;
		// the body is mapped into TAck and checked before it reaches the observer.
		yield return MainServerConnection.SendMessage(
			packetType.ToString(),
			req,
			TransportProtocol.kHttp,
			false,
			FunEncoding.kJson
		)
		.Select( 
			(FunMessageRes res)=>MapStaticalJSON<TAck>(res.Body) 
		)
		.Do(
			(TAck ack)=>{
				// A non-OK result code becomes a BnbNetworkException. Do raises it on the stream's
				// error path, so it lands in takenEx below.
				if(ack.result != (int)protocolib.ErrorNum.OK)
				{
					throw new BnbNetworkException(ack);
				}
			}
		)
		.StartAsCoroutine(
			(TAck ack)=>{
				observer.OnNext(ack);
			}, 
			(Exception ex)=>takenEx = ex
		);

		// Send failures go through the same retry decision as login failures.
		if(takenEx != null)
		{
			if(withRetryOnFailure)
			{
				bool retryNotified = false;

				Exception takenRetryEx = null;
				var retry = this.CreateRetryHttpFunc(retryDelegate, req, canceller, 
					(TAck retry_ack)=>{
						observer.OnNext(retry_ack);
						retryNotified = true;
					}, 
					(Exception retry_ex)=>{
						observer.OnError(retry_ex);
						takenRetryEx = retry_ex;
						retryNotified = true;
					}
				);

				string summary = null;
				takenEx = this._enqueueErrorIfRequireRetry<TReq, TAck>(takenEx, canceller, retry, summary);

				if(takenEx != null)
				{
					observer.OnError(takenEx);
					yield break;
				}
				else
				{
					while(!retryNotified && !canceller.IsCancellationRequested)
					{
						yield return null;
					}

					if(takenRetryEx == null)
					{
						observer.OnCompleted();
					}

					yield break;
				}
			}
			else
			{
				observer.OnError(takenEx);
				yield break;
			}
		}

		// Reached only when the send reported no error; OnNext has already delivered the ack.
		observer.OnCompleted();
		yield break;
	}


	/// <summary>
	/// Fire-and-forget TCP send where no reply packet is awaited. onComplete runs when the routine
	/// emits its Unit, not on stream completion, and the pending tag is the message type's name.
	/// </summary>
	public IDisposable SimpleTcpDontExpectPacket<TReq>(
		Fun.MessageType reqMessageType,
		TReq req,
		DelegateTCPRequest<TReq> recursiveCall,
		System.Action onComplete,
		System.Action<System.Exception> onError,
		bool isMustBeLoggedIn = true,
		bool withRetryOnFailure = true
	) where TReq : class, new()
	{
		// Null callbacks become no-ops so the subscriber lambdas can call them without checks.
		onComplete = onComplete ?? delegate { };
		onError = onError ?? delegate { };

		// Must be balanced by FinishNetworkPending with the same tag. Only the value and error
		// handlers below do that, since Subscribe is given no completion handler.
		this.StartNetworkPending(reqMessageType.ToString());

		return Observable.FromCoroutine<Unit>(
			(observer, canceller)=>this._simpleTcpSendDontExpectPacketRoutine<TReq>(
				observer, 
				canceller, 
				reqMessageType, 
				req, 
				recursiveCall,
				isMustBeLoggedIn,
				withRetryOnFailure
			)
		)
		.Subscribe(
			(Unit _)=>{
				this.FinishNetworkPending(reqMessageType.ToString());
				onComplete();
			}, 
			(Exception ex)=>{
				this.FinishNetworkPending(reqMessageType.ToString());
				onError(ex);
			}
		);
	}

	/// <summary>
	/// TCP routine without a reply: it has the same login, connection and retry steps as the HTTP
	/// routine, but uses CreateRetryTcpFunc, whose success callback takes no ack and emits
	/// Unit.Default.
	/// </summary>
	private System.Collections.IEnumerator _simpleTcpSendDontExpectPacketRoutine<TReq>(
		IObserver<Unit> observer,
		System.Threading.CancellationToken canceller,
		Fun.MessageType reqMessageType,
		TReq req,
		DelegateTCPRequest<TReq> retryDelegate,
		bool isMustBeLoggedIn = true,
		bool withRetryOnFailure = true
	) where TReq : class, new()
	{
		this.SolveConnection();

		Exception takenEx = null;

		if(isMustBeLoggedIn)
		{
			yield return SolveLogin().StartAsCoroutine(
				(Exception ex)=>takenEx = ex
			);
		}

		if(this.MainServerConnection == null)
		{
			takenEx = new FunapiNetworkDisconnectedException( "Server connection missing" );
		}

		if(takenEx != null)
		{
			if(withRetryOnFailure)
			{
				bool retryNotified = false;

				Exception takenRetryEx = null;
				var retry = this.CreateRetryTcpFunc(retryDelegate, req, canceller, 
					()=>{
						observer.OnNext(Unit.Default);
						retryNotified = true;
					}, 
					(Exception retry_ex)=>{
						observer.OnError(retry_ex);
						takenRetryEx = retry_ex;
						retryNotified = true;
					}
				);

				string summary = null;
				takenEx = this._enqueueErrorIfRequireRetry<TReq, Unit>(takenEx, canceller, retry, summary);
				if(takenEx != null)
				{
					observer.OnError(takenEx);
					yield break;
				}
				else
				{
					while(!retryNotified && !canceller.IsCancellationRequested)
					{
						yield return null;
					}

					if(takenRetryEx == null)
					{
						observer.OnCompleted();
					}

					yield break;
				}
			}
			else
			{
				observer.OnError(takenEx);
				yield break;
			}
		}

		// Sends req as protobuf over TCP; each Unit from the send is forwarded, so the caller's
		// onComplete fires once the send reports.
		yield return MainServerConnection.SendMessageTcp(
			reqMessageType,
			req,
			FunEncoding.kProtobuf
		)
		.StartAsCoroutine(
			(Unit buffer)=>{
				observer.OnNext(buffer);
			}, 
			(Exception ex)=>takenEx = ex
		);

		if(takenEx != null)
		{
			if(withRetryOnFailure)
			{
				bool retryNotified = false;

				Exception takenRetryEx = null;
				var retry = this.CreateRetryTcpFunc(retryDelegate, req, canceller, 
					()=>{
						observer.OnNext(Unit.Default);
						retryNotified = true;
					}, 
					(Exception retry_ex)=>{
						// In this routine the send-failure path logs both the retry error and the
						// unretried error, while the login-failure path logs neither.
						Debug.LogError(retry_ex);
						observer.OnError(retry_ex);
						takenRetryEx = retry_ex;
						retryNotified = true;
					}
				);

				string summary = null;
				takenEx = this._enqueueErrorIfRequireRetry<TReq, Unit>(takenEx, canceller, retry, summary);
				if(takenEx != null)
				{
					Debug.LogError(takenEx);
					observer.OnError(takenEx);
					yield break;
				}
				else
				{
					while(!retryNotified && !canceller.IsCancellationRequested)
					{
						yield return null;
					}

					if(takenRetryEx == null)
					{
						observer.OnCompleted();
					}

					yield break;
				}
			}
			else
			{
				observer.OnError(takenEx);
				yield break;
			}
		}




		observer.OnCompleted();
		yield break;
	}
	
	/// <summary>
	/// Request and reply over TCP: sends reqMessageType, waits for ackMessageType and delivers the
	/// decoded TAck to onLoad. The pending tag joins both names, for example
	/// cs_shop_buy-&gt;sc_shop_buy for ShopBuy.
	/// </summary>
	public IDisposable SimpleTcpExpectPacketBnb<TReq, TAck>(
		Fun.MessageType reqMessageType,
		Fun.MessageType ackMessageType,
		TReq req, 
		DelegateBnbTCPRequest<TReq, TAck> recursiveCall,
		System.Action<TAck> onLoad,
		System.Action<System.Exception> onError,
		bool isMustBeLoggedIn = true,
		bool withRetryOnFailure = true
	) where TReq : class, new() 
	  where TAck : class, new()
	{
		var tag = string.Format("{0}->{1}", reqMessageType.ToString(), ackMessageType.ToString());

		onLoad = onLoad ?? delegate { };
		onError = onError ?? delegate { };

		this.StartNetworkPending(tag);

		return Observable.FromCoroutine<TAck>(
			(observer, canceller)=>this._simpleTcpRequestRoutine<TReq, TAck>(
				observer, 
				canceller, 
				reqMessageType, 
				ackMessageType,
				req, 
				recursiveCall,
				isMustBeLoggedIn,
				withRetryOnFailure
			)
		)
		.Subscribe(
			(TAck ack)=>{
				this.FinishNetworkPending(tag);
				onLoad(ack);
			}, 
			(Exception ex)=>{
				this.FinishNetworkPending(tag);
				onError(ex);
			}
		);
	}

	/// <summary>
	/// Coroutine for SimpleTcpExpectPacketBnb; the reply must decode as TAck and carry an OK result
	/// read from its public member named result.
	/// </summary>
	private System.Collections.IEnumerator _simpleTcpRequestRoutine<TReq, TAck>(
		IObserver<TAck> observer,
		System.Threading.CancellationToken canceller,
		Fun.MessageType reqMessageType,
		Fun.MessageType ackMessageType,
		TReq req,
		DelegateBnbTCPRequest<TReq, TAck> retryDelegate,
		bool isMustBeLoggedIn = true,
		bool withRetryOnFailure = true
	)
		where TReq : class, new() 
		where TAck : class, new()
	{
		this.SolveConnection();

		Exception takenEx = null;

		if(isMustBeLoggedIn)
		{
			yield return SolveLogin().StartAsCoroutine(
				(Exception ex)=>takenEx = ex
			);
		}

		if(this.MainServerConnection == null)
		{
			takenEx = new FunapiNetworkDisconnectedException( "Server connection missing" );
		}

		if(takenEx != null)
		{
			if(withRetryOnFailure)
			{
				bool retryNotified = false;

				Exception takenRetryEx = null;
				var retry = this.CreateRetryTcpFunc(retryDelegate, req, canceller, 
					(TAck ack)=>{
						observer.OnNext(ack);
						retryNotified = true;
					}, 
					(Exception retry_ex)=>{
						Debug.LogError(retry_ex);
						observer.OnError(retry_ex);
						takenRetryEx = retry_ex;
						retryNotified = true;
					}
				);

				string summary = null;
				
				takenEx = this._enqueueErrorIfRequireRetry<TReq, TAck>(takenEx, canceller, retry, summary);

				if(takenEx != null)
				{
					Debug.LogError(takenEx);
					observer.OnError(takenEx);
					yield break;
				}
				else
				{
					while(!retryNotified && !canceller.IsCancellationRequested)
					{
						yield return null;
					}

					if(takenRetryEx == null)
					{
						observer.OnCompleted();
					}

					yield break;
				}
			}
			else
			{
				observer.OnError(takenEx);
				yield break;
			}
		}

		yield return MainServerConnection.SendMessageWithMessageType(
			reqMessageType,
			req,
			TransportProtocol.kTcp,
			false,
			FunEncoding.kProtobuf,
			ackMessageType,
			30f
		)
		.Select((FunMessageRes res)=>{
			// The reply body must be a FunMessage. GetMessage extracts the ackMessageType payload,
			// and a payload that is not a TAck gives a NotSupportedException naming TAck, which
			// reaches takenEx like a send failure.
			TAck ack = default(TAck);

			if(res.Body is funapi.network.fun_message.FunMessage)
			{
				ack = MainServerConnection.Network.GetMessage((funapi.network.fun_message.FunMessage)(res.Body), ackMessageType) as TAck;
				if(ack == null)
				{
					throw new System.NotSupportedException(typeof(TAck).Name);
				}
			}
			else
			{
				// Any other body type is rejected with its own type name.
				throw new System.NotSupportedException(res.Body.GetType().Name);
			}

			// TAck is only constrained to class, so the result code cannot be read as a typed
			// member and is looked up by reflection instead.
			var result = this._extractResultCodeFromPacket(ack);
			if(result != protocolib.ErrorNum.OK)
			{
				// The exception carries the code's name, the code and the ack, so the caller can
				// inspect the server's reply.
				throw new BnbNetworkException(result.ToString(), result, ack);
			}

			return ack;
		})
		.StartAsCoroutine(
			(TAck buffer)=>{ observer.OnNext(buffer); }, 
			(Exception ex)=>takenEx = ex
		);

		if(takenEx != null)
		{
			if(withRetryOnFailure)
			{
				bool retryNotified = false;
				Exception takenRetryEx = null;
				var retry = this.CreateRetryTcpFunc(retryDelegate, req, canceller, 
					(TAck ack)=>{
						observer.OnNext(ack);
						retryNotified = true;
					}, 
					(Exception retry_ex)=>{
						observer.OnError(retry_ex);
						takenRetryEx = retry_ex;
						retryNotified = true;
					}
				);

				string summary = null;
				
				takenEx = this._enqueueErrorIfRequireRetry<TReq, TAck>(takenEx, canceller, retry, summary);

				if(takenEx != null)
				{
					Debug.LogError(takenEx);
					observer.OnError(takenEx);
					yield break;
				}
				else
				{
					while(!retryNotified && !canceller.IsCancellationRequested)
					{
						yield return null;
					}

					if(takenRetryEx == null)
					{
						observer.OnCompleted();
					}

					yield break;
				}
			}
			else
			{
				observer.OnError(takenEx);
				yield break;
			}
		}

		observer.OnCompleted();
		yield break;
	}
	
	/// <summary>
	/// Like SimpleTcpExpectPacketBnb, but a reply that is not a TAck is decoded as TErrorAck, and
	/// its code, read from resultMemberName, becomes the error. The tag adds the error type after a
	/// slash.
	/// </summary>
	public IDisposable SimpleTcpExpectPacketBnbWithErrorNotify<TReq, TAck, TErrorAck>(
		Fun.MessageType reqMessageType,
		Fun.MessageType ackMessageType,
		Fun.MessageType errorAckMessageType,
		TReq req,
		DelegateBnbTCPRequestWithErrorAck<TReq, TAck, TErrorAck> retryDelegate,
		System.Action<TAck> onLoad,
		System.Action<System.Exception> onError,
		string resultMemberName = "result",
		bool isMustBeLoggedIn = true,
		bool withRetryOnFailure = true
	) where TReq : class, new() 
	  where TAck : class, new()
	  where TErrorAck : class, new()
	{
		var tag = string.Format("{0}->{1}/{2}", reqMessageType.ToString(), ackMessageType.ToString(), errorAckMessageType.ToString());

		onLoad = onLoad ?? delegate { };
		onError = onError ?? delegate { };

		this.StartNetworkPending(tag);

		return Observable.FromCoroutine<TAck>(
			(observer, canceller)=>this._simpleTcpRequestWithErrorNotifyRoutine<TReq, TAck, TErrorAck>(
				observer, 
				canceller, 
				reqMessageType, 
				ackMessageType,
				errorAckMessageType,
				req, 
				retryDelegate,
				resultMemberName,
				isMustBeLoggedIn,
				withRetryOnFailure
			)
		)
		.Subscribe(
			(TAck ack)=>{
				this.FinishNetworkPending(tag);
				onLoad(ack);
			}, 
			(Exception ex)=>{
				this.FinishNetworkPending(tag);
				onError(ex);
			}
		);
	}

	/// <summary>
	/// Coroutine for SimpleTcpExpectPacketBnbWithErrorNotify; resultMemberName applies only to the
	/// error ack, while the normal ack is still read through its member named result.
	/// </summary>
	private IEnumerator _simpleTcpRequestWithErrorNotifyRoutine<TReq, TAck, TErrorAck>(
		IObserver<TAck> observer,
		System.Threading.CancellationToken canceller,
		Fun.MessageType reqMessageType,
		Fun.MessageType ackMessageType,
		Fun.MessageType errorAckMessageType,
		TReq req,
		DelegateBnbTCPRequestWithErrorAck<TReq, TAck, TErrorAck> retryDelegate,
		string resultMemberName = "result",
		bool isMustBeLoggedIn = true,
		bool withRetryOnFailure = true
	)
		where TReq : class, new() 
		where TAck : class, new()
		where TErrorAck : class, new()
	{
		this.SolveConnection();

		Exception takenEx = null;

		if(isMustBeLoggedIn)
		{
			yield return SolveLogin().StartAsCoroutine(
				(Exception ex)=>takenEx = ex
			);
		}

		if(this.MainServerConnection == null)
		{
			takenEx = new FunapiNetworkDisconnectedException( "Server connection missing" );
		}

		if(takenEx != null)
		{
			if(withRetryOnFailure)
			{
				bool retryNotified = false;

				Exception takenRetryEx = null;
				var retry = this.CreateRetryTcpFunc(retryDelegate, req, canceller, 
					(TAck ack)=>{
						observer.OnNext(ack);
						retryNotified = true;
					}, 
					(Exception retry_ex)=>{
						Debug.LogError(retry_ex);
						observer.OnError(retry_ex);
						takenRetryEx = retry_ex;
						retryNotified = true;
					}
				);

				string summary = null;
				
				takenEx = this._enqueueErrorIfRequireRetry<TReq, TAck>(takenEx, canceller, retry, summary);

				if(takenEx != null)
				{
					Debug.LogError(takenEx);
					observer.OnError(takenEx);
					yield break;
				}
				else
				{
					while(!retryNotified && !canceller.IsCancellationRequested)
					{
						yield return null;
					}

					if(takenRetryEx == null)
					{
						observer.OnCompleted();
					}

					yield break;
				}
			}
			else
			{
				observer.OnError(takenEx);
				yield break;
			}
		}

		yield return MainServerConnection.SendMessageWithMessageType(
			reqMessageType,
			req,
			TransportProtocol.kTcp,
			false,
			FunEncoding.kProtobuf,
			ackMessageType,
			30f
		)
		.Select((FunMessageRes res)=>{
			TAck ack = default(TAck);

			// Marks a reply whose payload is not a TAck, so it can be tried as the error ack
			// instead of failing at once.
			bool isUnknownAck = false;
			if(res.Body is funapi.network.fun_message.FunMessage)
			{
				ack = MainServerConnection.Network.GetMessage((funapi.network.fun_message.FunMessage)(res.Body), ackMessageType) as TAck;
				if(ack == null)
				{
					isUnknownAck = true;
				}
			}
			else
			{
				throw new System.NotSupportedException(res.Body.GetType().Name);
			}

			if(!isUnknownAck)
			{
				// Same OK check as the plain TCP routine, for a reply that did decode as TAck.
				var result = this._extractResultCodeFromPacket(ack);
				if(result != protocolib.ErrorNum.OK)
				{
					throw new BnbNetworkException(result.ToString(), result, ack);
				}

				return ack;
			}

			if(isUnknownAck)
			{
				// When the ack is null, _extractResultCodeFromPacket reports OK. In that case the message is
				// parsed as TErrorAck and its result is read through resultMemberName.
				var result = this._extractResultCodeFromPacket(ack);
				if(result == protocolib.ErrorNum.OK)
				{
					// The same FunMessage is decoded again, this time as errorAckMessageType.
					var errorAck = MainServerConnection.Network.GetMessage((funapi.network.fun_message.FunMessage)res.Body, errorAckMessageType) as TErrorAck;
					if(errorAck == null)
					{
						// The message matched neither the expected ack nor the error ack. It is
						// reported with ErrorNum.INVALD_PACKET.
						throw new BnbNetworkException("Not expacted result passed. But cannot understand and miss fatal exception", protocolib.ErrorNum.INVALD_PACKET, null);
					}
					
					// Example: an error ack whose code member holds 7 yields a BnbNetworkException
					// with ErrorNum 7, and its message is the name of the OK result read just
					// above.
					var errorResult = this._extractResultCodeFromPacket(errorAck, resultMemberName);
					throw new BnbNetworkException(result.ToString(), errorResult, errorAck);
				}
				else
				{
					throw new BnbNetworkException(result.ToString(), result, ack);
				}
			}

			throw new System.NotSupportedException("Expected one of them to pass");
		})
		.StartAsCoroutine(
			(TAck buffer)=>observer.OnNext(buffer), 
			(Exception ex)=>takenEx = ex
		);

		if(takenEx != null)
		{
			if(withRetryOnFailure)
			{
				bool retryNotified = false;
				Exception takenRetryEx = null;
				var retry = this.CreateRetryTcpFunc(retryDelegate, req, canceller, 
					(TAck ack)=>{
						observer.OnNext(ack);
						retryNotified = true;
					}, 
					(Exception retry_ex)=>{
						observer.OnError(retry_ex);
						takenRetryEx = retry_ex;
						retryNotified = true;
					}
				);

				string summary = null;
				
				takenEx = this._enqueueErrorIfRequireRetry<TReq, TAck>(takenEx, canceller, retry, summary);

				if(takenEx != null)
				{
					Debug.LogError(takenEx);
					observer.OnError(takenEx);
					yield break;
				}
				else
				{
					while(!retryNotified && !canceller.IsCancellationRequested)
					{
						yield return null;
					}

					if(takenRetryEx == null)
					{
						observer.OnCompleted();
					}

					yield break;
				}
			}
			else
			{
				observer.OnError(takenEx);
				yield break;
			}
		}

		observer.OnCompleted();
		yield break;
	}

	/// <summary>
	/// Reads an ack's result code by reflection. A null ack counts as OK. A public field goes
	/// through Convert.ToInt32, so enum, short or uint fields work, though a uint above
	/// int.MaxValue throws OverflowException. Any member that is neither field nor property logs
	/// and yields -2, and a missing member leaves 0. The int is cast to ErrorNum with no range
	/// check.
	/// </summary>
	private protocolib.ErrorNum _extractResultCodeFromPacket(object resultable_ack, string resultCodeMemberName = "result")
	{
		if(resultable_ack == null)
		{
			return protocolib.ErrorNum.OK;
		}

		// Asks MemberInfos.Lookup for a public instance member of the ack's runtime type with this
		// name; a null answer is handled as no member.
		MemberInfo resultFieldsInfo = MemberInfos.Lookup(resultable_ack.GetType(), BindingFlags.Public | BindingFlags.Instance, resultCodeMemberName);
		int result = 0;
		if(resultFieldsInfo != null)
		{
			if(resultFieldsInfo is FieldInfo)
			{
				result = Convert.ToInt32((resultFieldsInfo as FieldInfo).GetValue(resultable_ack));
			}
			else if(resultFieldsInfo is PropertyInfo)
			{
				PropertyInfo resultPropInfo = resultFieldsInfo as PropertyInfo;
				// Unlike the field branch there is no conversion here, so a property of another
				// numeric type, such as long, makes this cast throw InvalidCastException.
				result = (int)resultPropInfo.GetValue(resultable_ack, null);
			}
			else
			{
				Debug.LogError("Returning tcp packet is not including result field or property");
				result = -2;
			}
		}

		return (protocolib.ErrorNum)result;
	}

	/// <summary>
	/// Decides whether a failure is parked for a user-confirmed retry. Only FunapiNetworkException
	/// and TimeoutException, including subclasses, qualify, and only while RetryConfirmer is set.
	/// In that case the retry is pushed with the hash of loginId, the token and summary, and null
	/// tells the caller to wait for the retry callbacks.
	/// </summary>
	private Exception _enqueueErrorIfRequireRetry<TReq, TAck>(
		Exception ex, 
		System.Threading.CancellationToken canceller, 
		DelegateRetry retryDelegate,
		string summary
	)
	{
		if(ex is Fun.FunapiNetworkException || ex is System.TimeoutException)
		{
			if(this.RetryConfirmer != null)
			{
				this.RetryConfirmer.PushFailedRequest(
					this.loginId.GetHashCode(), 
					canceller, 
					retryDelegate,
					summary
				);

				return null; // Pushed to the RetryConfirmer
			}
		}

		return ex; // Return raw ex
	}

	/// <summary>
	/// For a FunapiNetworkException with ObserveConfirm set, asks the player whether to retry. On
	/// confirm it runs Relogin and then retryRequest(req), whose values become the result. A
	/// declined prompt, another exception type or a missing ObserveConfirm rethrows ex on
	/// Scheduler.Immediate.
	/// </summary>
	public IObservable<TValue> RetryOnException<TValue, TRequest>(System.Exception ex, System.Func<TRequest, IObservable<TValue>> retryRequest, TRequest req)
	{
		if(ex is Fun.FunapiNetworkException)
		{
			if(this.ObserveConfirm != null)
			{
			 	return ObserveConfirm(Galnetix.I18N.Get("NETWORK_ERROR_HAS_OCCOURED_WOULD_YOU_RETRY?"), default, null, null)
            		.SelectMany( 
						(isConfirmed)=>{
							if(isConfirmed)
			             	{
								// Each value from Relogin triggers one resend, and the value
								// itself is discarded.
								return Relogin()
								.Do((object _)=>Debug.Log("Relogged in passed"))
								.SelectMany((object ack)=>retryRequest(req));
			             	}
			             	else
			             	{
			             		return Observable.Throw<TValue>(ex, Scheduler.Immediate);
			             	}
		             	}
		             );
			}
		}
		
		return Observable.Throw<TValue>(ex, Scheduler.Immediate);
	}

	/// <summary>
	/// Buys from a shop and applies the reply to Models before onResponse runs, so the callback
	/// sees the updated state. This method itself is handed over as the retry delegate.
	/// </summary>
	public IDisposable ShopBuy(ixtaro.CSShopBuy req, System.Action<ixtaro.SCShopBuy> onResponse, System.Action<System.Exception> onError, bool withRetryOnFailure = true) {
		return SimpleTcpExpectPacketBnb<ixtaro.CSShopBuy, ixtaro.SCShopBuy>(
			MessageType.cs_shop_buy,
			MessageType.sc_shop_buy,
			req,
			this.ShopBuy,
			(ixtaro.SCShopBuy ack) => {
				// mode is compared with the enum names, so only the exact strings adventure or
				// ladder reach the gacha bookkeeping; any other mode still applies rewards,
				// treasures and currencies.
				if(req.mode == Galnetix.ShopMaster.ShopType.adventure.ToString()) {
					// Adventure: a positive isactivegacha sets both the active gacha id and count;
					// otherwise only the buff id changes and no buff count is written.
					if(ack.isactivegacha > 0) {
						Models.ActiveGachaItemID.Value = ack.gacha_itemid;
						Models.ActiveGachaItemCount.Value = ack.gacha_itemcount;
					} else {
						Models.BuffGachaItemID.Value = ack.gacha_itemid;
					}
				}
				else if(req.mode == Galnetix.ShopMaster.ShopType.ladder.ToString()) {
					if(ack.isactivegacha > 0) {
						// Ladder: a count of 0 clears the slot to id 0 and count 0 whatever id
						// came back, so gacha_itemcount 0 with gacha_itemid 12 stores 0 and 0.
						if(ack.gacha_itemcount == 0) {
							Models.UserStatusRecord.ladder_active_gacha_count.Value = 0;
							Models.UserStatusRecord.ladder_active_gacha_id.Value = 0;
						} else {
							Models.UserStatusRecord.ladder_active_gacha_count.Value = ack.gacha_itemcount;
							Models.UserStatusRecord.ladder_active_gacha_id.Value = ack.gacha_itemid;
						}
					} else {
						if(ack.gacha_itemcount == 0) {
							Models.UserStatusRecord.ladder_buff_gacha_count.Value = 0;
							Models.UserStatusRecord.ladder_buff_gacha_id.Value = 0;
						} else {
							Models.UserStatusRecord.ladder_buff_gacha_count.Value = ack.gacha_itemcount;
							Models.UserStatusRecord.ladder_buff_gacha_id.Value = ack.gacha_itemid;
						}
					}
				}
				// The rewards, the treasures and the cash go to the player's records as the other
				// copy of ShopBuy (NetworkManager.partial.cs) applies them.
				foreach(var reward in ack.reward_items) {
					ixtaro.ReactivePbUserController.AddItem(Models.UserStatusRecord, reward.item_id, reward.item_count);
				}
				foreach(var treasure in ack.treasures) {
					ixtaro.ReactivePbItemController.UpdateItem(Models.InventoryRecords, treasure.item);
				}
				// cash and lucci are written only when the reply marks them present through the
				// Specified flags, so an absent value leaves the stored amount unchanged.
				if(ack.cashSpecified) {
					Models.UserStatusRecord.cash.Value = ack.cash;
				}
				if(ack.lucciSpecified) {
					Models.UserStatusRecord.lucci.Value = ack.lucci;
				}
				// Runs last, after all model updates.
				if(onResponse != null) {
					onResponse(ack);
				}
			},
			onError,
			true,
			withRetryOnFailure
		);
	}

	/// <summary>
	/// Same gacha bookkeeping as ShopBuy for the gacha shop, but apart from the gacha slots the
	/// reply only updates lucci; rewards, treasures and cash are not applied here.
	/// </summary>
	public IDisposable GachaShopBuy(ixtaro.CSGachaShopBuy req, System.Action<ixtaro.SCGachaShopBuy> onResponse, System.Action<System.Exception> onError, bool withRetryOnFailure = true) {
		return SimpleTcpExpectPacketBnb<ixtaro.CSGachaShopBuy, ixtaro.SCGachaShopBuy>(
			MessageType.cs_gachashop_buy,
			MessageType.sc_gachashop_buy,
			req,
			this.GachaShopBuy,
			(ixtaro.SCGachaShopBuy ack) => {
				if(req.mode == Galnetix.ShopMaster.ShopType.adventure.ToString()) {
					if(ack.isactivegacha > 0) {
						Models.ActiveGachaItemID.Value = ack.gacha_itemid;
						Models.ActiveGachaItemCount.Value = ack.gacha_itemcount;
					} else {
						Models.BuffGachaItemID.Value = ack.gacha_itemid;
					}
				}
				else if(req.mode == Galnetix.ShopMaster.ShopType.ladder.ToString()) {
					if(ack.isactivegacha > 0) {
						if(ack.gacha_itemcount == 0) {
							Models.UserStatusRecord.ladder_active_gacha_count.Value = 0;
							Models.UserStatusRecord.ladder_active_gacha_id.Value = 0;
						} else {
							Models.UserStatusRecord.ladder_active_gacha_count.Value = ack.gacha_itemcount;
							Models.UserStatusRecord.ladder_active_gacha_id.Value = ack.gacha_itemid;
						}
					} else {
						if(ack.gacha_itemcount == 0) {
							Models.UserStatusRecord.ladder_buff_gacha_count.Value = 0;
							Models.UserStatusRecord.ladder_buff_gacha_id.Value = 0;
						} else {
							Models.UserStatusRecord.ladder_buff_gacha_count.Value = ack.gacha_itemcount;
							Models.UserStatusRecord.ladder_buff_gacha_id.Value = ack.gacha_itemid;
						}
					}
				}
				if(ack.lucciSpecified) {
					Models.UserStatusRecord.lucci.Value = ack.lucci;
				}
				if(onResponse != null) {
					onResponse(ack);
				}
			},
			onError,
			true,
			withRetryOnFailure
		);
	}
	
    /// <summary>
    /// Readable from anywhere, assignable only inside NetworkManager.
    /// </summary>
    public ixtaro.CSLogin LastLoggedInRequest
    {
    	get;
    	private set;
    }

	/// <summary>
	/// Returns a profile, reusing a cached reply while it is fresh. A null request or empty
	/// profile_id throws at once, before anything is marked pending.
	/// </summary>
	public IDisposable UserProfile(ixtaro.CSUserProfile request, System.Action<ixtaro.SCUserProfile> onResponse, System.Action<System.Exception> onError, bool withRetryOnFailure = true) {
		if(request == null)
		{
			throw new ArgumentNullException("request");
		}

		if(string.IsNullOrEmpty(request.profile_id))
		{
			throw new ArgumentNullException("request.profile_id");
		}

		// 일정 시간 내에 동일 openid 의 요청이 들어왔다면 해당 컨텐츠를 재사용하도록 바꿈!
		CachedUserProfile cached;
		// Fresh means stored no more than 300 s of Time.realtimeSinceStartup ago, so an entry
		// stored at 100 s serves requests until 400 s inclusive. A hit calls onResponse
		// synchronously and returns Disposable.Empty with no pending mark.
		if(this._cachedUserProfiles.TryGetValue(request.profile_id, out cached) && ((cached.unityRealtime + 300f) >= Time.realtimeSinceStartup))
		{
			if(onResponse != null) {
				onResponse(cached.cachedAck);
			}

			return Disposable.Empty;
		}

		return SimpleTcpExpectPacketBnb<ixtaro.CSUserProfile, ixtaro.SCUserProfile>(
			MessageType.cs_user_profile,
			MessageType.sc_user_profile,
			request,
			this.UserProfile,
			(ixtaro.SCUserProfile ack) => {
				// Stored under the reply's openid while lookups use request.profile_id, so a cache
				// hit needs the two strings to match. A newer reply for the same openid replaces
				// the old entry.
				this._cachedUserProfiles[ack.user_profile.openid] = new CachedUserProfile()
				{
					cachedAck = ack,
					unityRealtime = Time.realtimeSinceStartup,
				};

				if(onResponse != null) {
					onResponse(ack);
				}
			},
			onError,
			true,
			withRetryOnFailure
		);
	}

	/// <summary>
	/// Tries login first and signs up when the server answers USER_NO_EXIST. Values are boxed to
	/// object, so the subscriber tells SCLogin from SCSignup by type.
	/// </summary>
	public IObservable<object> LoginOrSignup(string login_id, bool ignore_device_id, System.Func<IObservable<string>> nicknameSelectObservable) {
		return
		Observable.First<ixtaro.SCLogin>( // Fallback to SCSignup from SCLogin when USER_NO_EXIST errorcode of SCLogin
			Observable.Create<ixtaro.SCLogin>(
				(ob) => {
					// The CSLogin is built inside Create, so each subscription builds a fresh
					// request.
					CSLoginFactory loginFactory = new CSLoginFactory();
					ixtaro.CSLogin loginRequest = loginFactory.Create(login_id, ignore_device_id);
					// The IDisposable returned by Login becomes the subscription, so disposing the
					// stream disposes the request; First ends the stream after the first SCLogin.
					return this.Login(
						loginRequest,
						ob.OnNext,
						ob.OnError,
						false
					);
				}
			)
		)
		.Select((ixtaro.SCLogin ack)=>(object)ack)
		.Catch(
			(BnbNetworkException ex)=>{
				// Only USER_NO_EXIST switches to signup, and each nickname the selector emits
				// starts one signup.
				if(ex.ErrorNum == protocolib.ErrorNum.USER_NO_EXIST) {
					// No such user, signup instead
					Debug.LogWarning(ex);
					return
						nicknameSelectObservable()
						.SelectMany( 
							(string nickname)=>{
								return Observable.First(
									Observable.Create<ixtaro.SCSignup>(
										(ob2) => {
											CSSignupFactory signupFactory = new CSSignupFactory();
											ixtaro.CSSignup signupRequest = signupFactory.Create(login_id, nickname);
											return this.Signup(
												signupRequest,
												ob2.OnNext,
												ob2.OnError,
												false
											);
										}
									)
								);
							}
						)
						.Select((ixtaro.SCSignup ack)=>(object)ack);
				}

				// Any other BnbNetworkException goes on as the stream's error; other exception
				// types are not caught by this Catch at all.
				throw ex;
			}
		);
	}
	
	/// <summary>
	/// Login or signup with platform_id and authtokens passed to both requests. Unlike
	/// LoginOrSignup, the CSLogin is built once at call time and reused by every subscription, and
	/// Catch takes any Exception and filters it with a cast.
	/// </summary>
	public IObservable<object> LoginOrSignupWithMsdk(string login_id, bool ignore_device_id, System.Func<IObservable<string>> nicknameSelectObservable, int platform_id, ixtaro.AuthToken[] authtokens) {
		CSLoginFactory loginFactory = new CSLoginFactory();
		var req = loginFactory.Create(login_id, ignore_device_id, platform_id, authtokens);
		return
		Observable.First<ixtaro.SCLogin>( // Fallback to SCSignup from SCLogin when USER_NO_EXIST errorcode of SCLogin
			Observable.Create<ixtaro.SCLogin>(
				(ob) => {
					return this.Login(
						req,
						ob.OnNext,
						ob.OnError,
						false
					);
				}
			)
		)
		.Select((ixtaro.SCLogin ack)=>(object)ack)
		.Catch(
			(Exception ex)=>{
				var nex = ex as BnbNetworkException;
				if(nex != null && nex.ErrorNum == protocolib.ErrorNum.USER_NO_EXIST) {
					// No such user, signup instead
					CSSignupFactory signupFactory = new CSSignupFactory();
					return
						nicknameSelectObservable()
						.SelectMany( 
							(nickname)=>{
								// Each nickname builds its own CSSignup from the shared factory.
								var signupReq = signupFactory.Create(login_id, nickname, platform_id, authtokens);
								return Observable.First(
									Observable.Create<ixtaro.SCSignup>(
										(ob2) => {
											return this.Signup(
												signupReq,
												ob2.OnNext,
												ob2.OnError,
												false
											);
										}
									)
								)
								.Select((ack)=>(object)ack);
							}
						);
				}

				throw ex;
			}
		);
	}

#region Helper Class
#endregion
}

} // namespace MVP
