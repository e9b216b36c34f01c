using System;

namespace Galnetix
{
    /// <summary>
    /// Converts between DateTime and the server's timestamps, whole seconds since the Unix epoch in
    /// UTC.
    /// </summary>
    public static class DateTimeExtension
    {
        static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime FromUtcTimestamp(this long timestamp)
        {
            return UnixEpoch.AddSeconds(timestamp);
        }

        public static DateTime FromUtcTimestamp(this uint timestamp)
        {
            return UnixEpoch.AddSeconds(timestamp);
        }

        public static long ToTimestamp(this DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - UnixEpoch).TotalSeconds;
        }
    }
}
