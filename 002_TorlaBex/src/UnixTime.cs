/*
 * Converts between DateTime and whole seconds counted from the Unix epoch. When a conversion
 * throws, it logs and returns a default instead.
 */
using System;

namespace TorlaBex
{
	public class UnixTime
	{
        /// <summary>
        /// This value has DateTimeKind.Unspecified, and Subtract ignores kinds, so a local time
        /// passed in is counted as if it were UTC.
        /// </summary>
        private static readonly DateTime UNIX_BASE_TIME = new DateTime(1970, 1, 1);
		
        private long mTimestamp;

        public static long DateTimeToTimestamp(DateTime time)
        {
            return TryDateTimeToTimestamp(time,0);
        }

        public static long TryDateTimeToTimestamp(DateTime time,long defaultTime)
        {
            try{
                TimeSpan span = time.Subtract(UNIX_BASE_TIME);

                // Convert.ToInt64 rounds to the nearest whole second, with halves going to the
                // even neighbour. 90.4 seconds gives 90, and 2.5 gives 2.
                return Convert.ToInt64(span.TotalSeconds);
            }
            catch(Exception e){
                DebugLog.Error(e);
            }

            return defaultTime;
        }

		public static DateTime TimestampToDateTime(long timestamp)
		{
            return TryTimestampToDateTime(timestamp, UNIX_BASE_TIME);
		}

        public static DateTime TryTimestampToDateTime(long timestamp,DateTime defaultTime)
        {
            try
            {
                // AddSeconds throws when the result falls outside DateTime's range, and that case
                // returns defaultTime. Through TimestampToDateTime, that default is the epoch
                // itself.
                DateTime time = UNIX_BASE_TIME.AddSeconds(timestamp);
                return time;
            }
            catch (Exception e)
            {
                DebugLog.Error(e);
            }

            return defaultTime;
        }
	}
}
