/*
 * Exception types for MSDK failures; the invalid-auth variant also carries an integer flag, and
 * its ToString shows that flag instead of the message.
 */
using System;

public class MsdkException : Exception {
	public MsdkException( string message ) : base( message )
	{ }
}

public class MsdkInvalidAuthException : MsdkException {
	public MsdkInvalidAuthException( int flag, string message ) : base( message )
	{
		this.Flag = flag;
	}

	public int Flag { get; private set; }

	override
	public string ToString()
	{
		return string.Format ("[MsdkInvalidAuthException: Flag={0}]", _flagToName(this.Flag));
	}

	string _flagToName(int flag)
	{
		return flag.ToString();
	}
}
