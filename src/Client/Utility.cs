/*
 * Small helpers; GetTimestamp reads UTC time, so the local time zone doesn't affect it.
 */
using System;

namespace DorraTec.Client
{
    public static class Utility
    {
        /// <summary>Unix time in milliseconds.</summary>
        public static long GetTimestamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
