/*
 * Wraps a protocol error: holds an ErrorNum and the acknowledgement object it came from. Without
 * an explicit message, the message is the ErrorNum's name, and the Ack overload reads that number
 * from ack.result.
 */
using System;

using protocolib;

public class BnbNetworkException : Exception
{
    public ErrorNum ErrorNum { get; private set; }
    public object Ack { get; private set; }

    public BnbNetworkException(string message, ErrorNum errorNumber, object ack) : base(message)
    {
        this.ErrorNum = errorNumber;
        this.Ack = ack;
    }

    public BnbNetworkException(Ack ack) : base(string.Format("{0}", ((ErrorNum)ack.result).ToString()))
    {
        this.ErrorNum = (ErrorNum)ack.result;
        this.Ack = ack;
    }

    public BnbNetworkException(ErrorNum errorNumber, object ack) : base(string.Format("{0}", errorNumber.ToString()))
    {
        this.ErrorNum = errorNumber;
        this.Ack = ack;
    }
}
