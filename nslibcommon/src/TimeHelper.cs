using System;

namespace ns.lib.common
{
    /// <summary>
    /// Unix epoch time stamps (UTC).
    /// </summary>
    public static class TimeHelper
    {
        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Milliseconds since 1970 UTC.
        /// </summary>
        public static long GetNowTimeStampInMs()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Seconds since 1970 UTC.
        /// </summary>
        public static long GetNowTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// Seconds since 1970 UTC; a local or unspecified time is taken as local time.
        /// </summary>
        public static long GetTimeStamp(DateTime t)
        {
            return (long)(t.ToUniversalTime() - Epoch).TotalSeconds;
        }

        /// <summary>
        /// UTC time of a stamp in seconds.
        /// </summary>
        public static DateTime ConvertTimeStampToDateTime(long seconds)
        {
            return Epoch.AddSeconds(seconds);
        }
    }
}
