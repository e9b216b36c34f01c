/*
 * FunapiNetworkException subtype with only a message; callers tell it apart by type.
 */
using Fun;

public class FunapiNetworkRequestFailureException : FunapiNetworkException 
{
	public FunapiNetworkRequestFailureException(string message) 
        : base(message)
	{
	}
}
