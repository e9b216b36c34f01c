/*
 * Wraps one request for the full mail list, covering every mail type and mailbox, as an
 * observable. The response is forwarded to OnNext and errors to OnError. First keeps only the
 * first response and completes, and Select boxes it as object to fit the strategy interface.
 */
using protocolib;
using UniRx;
using ixtaro;
using MVP;

public class MailListStrategy : INetworkStrategy
{
    public System.IObservable<object> TryFetch(params object[] args)
    {
        return Observable
            .Create<SCMailList>(ob => 
            {
                // Create needs an IDisposable back, so the handle returned by MailList is what
                // disposing the subscription releases.
                return NetworkManager.Instance.MailList(new CSMailList
                                                        {
                                                            mail_type = ixtaro.MailType.MT_ALL,
                                                            mailbox_type = ixtaro.MailBoxType.MBT_ALL
                                                        }
                                                            , x => ob.OnNext(x), e => ob.OnError(e), true);
            })
            .First()
            .Select(ack => (object)ack);
    }
}
