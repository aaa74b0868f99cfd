/*
 * Converts between Unix-epoch timestamps and DateTime values, reading the clock as UTC
 * milliseconds and turning stored values back into local time.
 */
using System;

namespace FenvaDex.Union {
    public static class TimeUtil {
        public static string GetTimeStamp() {
            return GetTimeStampLong().ToString();
        }

        public static long GetTimeStampLong() {
            // Milliseconds since 1970-01-01 UTC, rounded to a whole number by Convert.ToInt64.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0))
                .TotalMilliseconds); //等同js中的new Date().getTime()
        }
        public static string TimeStampToFormateDate(long timeStamp, string dateFormate) {
            return GetDateTime(timeStamp).ToString(dateFormate);
        }
        
        public static DateTime GetDateTime(long timeStamp) {
            // The input is read as seconds: 86400 adds one day to the epoch, which is first
            // converted to local time.
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            long lTime = timeStamp * TimeSpan.TicksPerSecond;
            TimeSpan toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }
    }
}
