/*
 * Another message-only FunapiNetworkException subtype, told apart from its siblings only by type.
 */
using Fun;

public class FunapiNetworkConnectionFailureException : FunapiNetworkException
{
	public FunapiNetworkConnectionFailureException(string message) 
        : base(message)
	{
	}
}
