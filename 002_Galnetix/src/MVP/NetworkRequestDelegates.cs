using System;

namespace MVP
{
	/// <summary>
	/// A NetworkManager request method, handed back to the request helpers so that a failed request
	/// can be sent again.
	/// </summary>
	public delegate IDisposable DelegateHTTPRequest<TReq, TAck>(TReq req, Action<TAck> onResponse, Action<Exception> onError, bool withRetryOnFailure);

	public delegate IDisposable DelegateBnbTCPRequest<TReq, TAck>(TReq req, Action<TAck> onResponse, Action<Exception> onError, bool withRetryOnFailure);

	/// <summary>
	/// As DelegateBnbTCPRequest, for requests that the server refuses with a TErrorAck message.
	/// </summary>
	public delegate IDisposable DelegateBnbTCPRequestWithErrorAck<TReq, TAck, TErrorAck>(TReq req, Action<TAck> onResponse, Action<Exception> onError, bool withRetryOnFailure);

	/// <summary>
	/// A request that the server does not answer.
	/// </summary>
	public delegate IDisposable DelegateTCPRequest<TReq>(TReq req, Action onComplete, Action<Exception> onError, bool withRetryOnFailure);

	/// <summary>
	/// Sends a failed request once more. onResponse gets the ack, onError an error that the caller
	/// was told about, onErrorNotNotified a network error that was not passed on.
	/// </summary>
	public delegate IDisposable DelegateRetry(Action<object> onResponse, Action<Exception> onError, Action<Exception> onErrorNotNotified);
}
