/*
 * Base exception for the Fun network errors; it carries only a message.
 */
using System;

namespace Fun
{
	public class FunapiNetworkException : Exception
	{
		public FunapiNetworkException(string message) 
			: base(message)
		{
		}
	}
}
