/*
 * Defines host-and-port address records, with HTTP and resolved-IP variants, and static assertion
 * and logging helpers over UnityEngine.Debug. Each log line starts with the local time in
 * long-time format in brackets, followed by the message formatted by string.Format with the
 * caller's arguments.
 */
using System;
using System.Diagnostics;
using UnityEngine;


namespace Fun
{
	public class HostAddr
	{
		public string host;
		public ushort port;

		public HostAddr(string host, ushort port)
		{
			this.host = host;
			this.port = port;
		}
	}

	public class HostHttp : HostAddr
	{
		public bool https;

		/// <summary>
		/// The https flag defaults to false, so passing only host and port gives a plain HTTP
		/// address.
		/// </summary>
		public HostHttp(string host, ushort port, bool https = false) : base(host, port)
		{
			this.https = https;
		}
	}

	class HostIP : HostAddr
	{
		public System.Net.IPAddress ip;
		public HostIP(string host, System.Net.IPAddress ip, ushort port) : base(host, port)
		{
			this.ip = ip;
		}
	}
	
	public class DebugUtils
	{
		/// <summary>
		/// Calls to these asserts compile away unless the caller defines DEBUG; a false condition
		/// throws a plain Exception.
		/// </summary>
		[Conditional("DEBUG")]
		public static void Assert(bool condition)
		{
			if (condition == false)
				throw new Exception();
		}

		[Conditional("DEBUG")]
		public static void Assert(bool condition, string message)
		{
			if (condition == false)
				throw new Exception(message);
		}

		public static void Log(string message, params object[] args)
		{
			// The message always goes through string.Format, so braces in it must be valid format
			// syntax even when no args are given.
			UnityEngine.Debug.Log(string.Format("[{0}] {1}", DateTime.Now.ToLongTimeString(), string.Format(message, args)));
		}

		public static void LogWarning(string message, params object[] args)
		{
			UnityEngine.Debug.LogWarning(string.Format("[{0}] {1}", DateTime.Now.ToLongTimeString(), string.Format(message, args)));
		}

		public static void LogError(string message, params object[] args)
		{
			UnityEngine.Debug.LogError(string.Format("[{0}] {1}", DateTime.Now.ToLongTimeString(), string.Format(message, args)));
		}

		/// <summary>
		/// Output matches Log, but call sites compile away unless DEBUG_LOG is defined.
		/// </summary>
		[Conditional("DEBUG_LOG")]
		public static void DebugLog(string message, params object[] args)
		{
			UnityEngine.Debug.Log(string.Format("[{0}] {1}", DateTime.Now.ToLongTimeString(), string.Format(message, args)));
		}

		[Conditional("DEBUG_LOG")]
		public static void DebugLogWarning(string message, params object[] args)
		{
			UnityEngine.Debug.LogWarning(string.Format("[{0}] {1}", DateTime.Now.ToLongTimeString(), string.Format(message, args)));
		}

		[Conditional("DEBUG_LOG")]
		public static void DebugLogError(string message, params object[] args)
		{
			UnityEngine.Debug.LogError(string.Format("[{0}] {1}", DateTime.Now.ToLongTimeString(), string.Format(message, args)));
		}
	}
}
