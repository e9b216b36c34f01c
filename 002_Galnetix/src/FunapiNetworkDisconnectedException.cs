/*
 * Message-only FunapiNetworkException subtype that adds no data beyond the base message.
 */
using Fun;

public class FunapiNetworkDisconnectedException : FunapiNetworkException 
{
	public FunapiNetworkDisconnectedException(string message) 
        : base(message)
	{
	}
}
