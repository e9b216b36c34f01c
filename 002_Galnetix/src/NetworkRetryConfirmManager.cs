using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UniRx;
using MVP;
using Galnetix;

/// <summary>
/// The player's side of the network retry: NetworkManager hands each request that failed on the
/// network here (its RetryConfirmer), and the player is asked once whether to send them again.
/// On yes they are sent again one at a time, in the order they failed; one that fails on the
/// network again stays first and the player is asked again. On no they are dropped and the client
/// goes back to the login screen.
/// </summary>
public class NetworkRetryConfirmManager : MonoSingleton<NetworkRetryConfirmManager>, INetworkRetryConfirmer
{
    class FailedRequest
    {
        public DelegateRetry retry;
        public CancellationToken canceller;
    }

    readonly Queue<FailedRequest> _failedRequests = new Queue<FailedRequest>();
    bool _isConfirming;

    public void PushFailedRequest(int operationId, CancellationToken cancellationToken, DelegateRetry retryDelegate, string summary)
    {
        _failedRequests.Enqueue(new FailedRequest {
            retry = retryDelegate,
            canceller = cancellationToken,
        });

        if (!_isConfirming)
        {
            _isConfirming = true;
            MainThreadDispatcher.Post(_ => _confirm(), null);
        }
    }

    void _confirm()
    {
        MonoSingleton<UIManager>.Instance.ObserveConfirm(I18N.Get("NETWORK_ERROR_HAS_OCCOURED_WOULD_YOU_RETRY?")).Subscribe(isConfirmed => {
            if (isConfirmed)
            {
                StartCoroutine(_retryAll());
                return;
            }

            _failedRequests.Clear();
            _isConfirming = false;
            var quitToLoginScreen = MonoSingleton<NetworkManager>.Instance.QuitToLoginScreenAction;
            if (quitToLoginScreen != null)
            {
                quitToLoginScreen();
            }
        });
    }

    IEnumerator _retryAll()
    {
        while (_failedRequests.Count > 0)
        {
            var request = _failedRequests.Peek();
            if (request.canceller.IsCancellationRequested)
            {
                _failedRequests.Dequeue();
                continue;
            }

            bool isAnswered = false;
            bool isFailedAgain = false;
            request.retry(
                ack => { _failedRequests.Dequeue(); isAnswered = true; },
                ex => { _failedRequests.Dequeue(); isAnswered = true; },
                ex => { isFailedAgain = true; isAnswered = true; });

            while (!isAnswered)
            {
                yield return null;
            }

            if (isFailedAgain)
            {
                _confirm();
                yield break;
            }
        }
        _isConfirming = false;
    }
}
