using System;

namespace TORBENIA.Util
{
    public static class DateTimeHelpers
    {
        private static readonly DateTime JAVASCRIPT_START_DATETIME = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime JavaScriptMillisecondsToDateTime(long msSinceEpoch)
        {
            // One millisecond is 10,000 ticks, so 1,500 ms becomes 15,000,000 ticks after the Unix
            // epoch in UTC.
            return JAVASCRIPT_START_DATETIME + new TimeSpan(msSinceEpoch * TimeSpan.TicksPerMillisecond);
        }

        public static long DateTimeToJavaScriptMilliseconds(DateTime dateTime)
        {
            // A local DateTime is turned into UTC first, and one of any other Kind is taken as UTC;
            // any fraction of a millisecond is dropped.
            return (long)(dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : dateTime).Subtract(JAVASCRIPT_START_DATETIME).TotalMilliseconds;
        }
    }
}
