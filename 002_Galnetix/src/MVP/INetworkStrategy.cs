using UniRx;

namespace MVP
{
	/// <summary>
	/// Fetches what a screen needs before it opens; SceneTransitionManager runs it before the swap.
	/// </summary>
	public interface INetworkStrategy
	{
		System.IObservable<object> TryFetch(params object[] args);
	}
}
