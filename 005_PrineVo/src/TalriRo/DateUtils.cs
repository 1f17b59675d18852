using System;
using System.Globalization;

namespace TalriRo
{
    /// <summary>
    /// Date helpers for SQL parameters and file names. SqlValue text is yyyyMMdd, the form SQL
    /// Server reads the same way whatever its DATEFORMAT or language, so the procedures that take
    /// dates as NVarChar can convert it back without ambiguity.
    /// </summary>
    public static class DateUtils
    {
        /// <summary>
        /// Date part only, e.g. 2024-03-07 15:20 gives "20240307".
        /// </summary>
        public static string SqlValue(this DateTime date)
        {
            return date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Date and time to the second, e.g. "20240307 15:20:05".
        /// </summary>
        public static string SqlValueTime(this DateTime date)
        {
            return date.ToString("yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The current local time as a file-name stamp, e.g. "20240307_152005".
        /// </summary>
        public static string BackupFileDateTime
        {
            get { return DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture); }
        }

        public static DateTime GetFirstDayOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        /// <summary>
        /// Midnight of the last day of the date's month.
        /// </summary>
        public static DateTime GetLastDayOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
        }

        public static DateTime GetFirstDayOfYear(int year)
        {
            return new DateTime(year, 1, 1);
        }

        /// <summary>
        /// False for the "no date" markers the editors use: MinValue, MaxValue and anything before
        /// 1900-01-02 (SQL Server's 1900-01-01 default included).
        /// </summary>
        public static bool IsValidDate(DateTime date)
        {
            return date > new DateTime(1900, 1, 1, 23, 59, 59) && date < DateTime.MaxValue.Date;
        }
    }
}
