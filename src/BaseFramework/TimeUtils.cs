/*
 * Converts between DateTime and Unix time: ConvertDateTimeInt gives the seconds since
 * 1970-01-01 UTC, GetTime turns such a count (as text) back into a local DateTime, and
 * GetDistanceTimes gives the seconds between two times, whichever comes first.
 */
using System;

namespace BaseFramework
{
    public static class TimeUtils
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static int ConvertDateTimeInt(DateTime time)
        {
            return (int)(time.ToUniversalTime() - Epoch).TotalSeconds;
        }

        public static DateTime GetTime(string seconds)
        {
            return Epoch.AddSeconds(long.Parse(seconds)).ToLocalTime();
        }

        public static double GetDistanceTimes(DateTime from, DateTime to)
        {
            // Callers pass the later time either first (time since the last gift) or second (time
            // left until tomorrow), so the distance has no sign.
            return Math.Abs((to.ToUniversalTime() - from.ToUniversalTime()).TotalSeconds);
        }
    }
}
