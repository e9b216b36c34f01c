/*
 * Message-only FunapiNetworkException subtype; catching it by type singles out this case.
 */
namespace Fun
{
	public class FunapiSessionUnavailableException : FunapiNetworkException
	{
		public FunapiSessionUnavailableException(string message) 
		: base(message)
		{
		}
	}
}
