// Converts the Unix timestamps in which RenneNia.Events.ReportRequest receives its dates.
using System;

namespace TalriRo
{
    public static class UnixDateTimeHelper
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>Seconds since 1970-01-01 UTC, as local time. Out-of-range values throw.</summary>
        public static DateTime FromUnixTime(long unixTime)
        {
            return Epoch.AddSeconds(unixTime).ToLocalTime();
        }
    }
}
