namespace MVP
{
	/// <summary>
	/// Keeps the requests that failed on the network until the player confirms a retry.
	/// NetworkManager pushes each one here when RetryConfirmer is set.
	/// </summary>
	public interface INetworkRetryConfirmer
	{
		void PushFailedRequest(int operationId, System.Threading.CancellationToken cancellationToken, DelegateRetry retryDelegate, string summary);
	}
}
