// The scheduler's CronExpression, used by CronBuilder, FrmAutoBackup, BackupService and AutoBackupJob.
using System;
using System.Collections.Generic;

namespace RalnoDex.Cron
{
    /// <summary>
    /// A parsed six-field cron expression: second, minute, hour, day-of-month, month, day-of-week.
    /// A field holds numbers, lists (1,5), ranges (1-5), steps (*/2, 0/15), "*" or "?" (any).
    /// Days of week are DayOfWeek numbers (Sunday = 0; 7 is read as Sunday too), as CronBuilder
    /// writes them. An expression that does not parse throws FormatException.
    /// </summary>
    public class CronExpression
    {
        /// <summary>
        /// Each set holds the values its field allows, in ascending order. A parsed set is never
        /// empty, because every part either adds at least one value or throws.
        /// </summary>
        public readonly SortedSet<int> seconds;
        public readonly SortedSet<int> minutes;
        public readonly SortedSet<int> hours;
        public readonly SortedSet<int> daysOfMonth;
        public readonly SortedSet<int> months;
        public readonly SortedSet<int> daysOfWeek;

        public string CronExpressionString { get; private set; }

        /// <summary>
        /// A field count other than six throws, so a five-field expression without seconds is
        /// rejected.
        /// </summary>
        public CronExpression(string cronExpression)
        {
            if (string.IsNullOrWhiteSpace(cronExpression))
                throw new FormatException("Empty cron expression");
            // Runs of spaces or tabs count as one separator, so "0  0 2 * * ?" still gives six
            // fields.
            string[] fields = cronExpression.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length != 6)
                throw new FormatException("A cron expression needs 6 fields: " + cronExpression);

            seconds = ParseField(fields[0], 0, 59);
            minutes = ParseField(fields[1], 0, 59);
            hours = ParseField(fields[2], 0, 23);
            daysOfMonth = ParseField(fields[3], 1, 31);
            months = ParseField(fields[4], 1, 12);
            daysOfWeek = ParseField(fields[5], 0, 7);
            // Day 7 is folded into 0, so the set holds only 0 to 6. A list such as "0,7" leaves a
            // single Sunday.
            if (daysOfWeek.Remove(7)) daysOfWeek.Add(0);
            // The stored text has its fields joined by single spaces, whatever whitespace the
            // input used.
            CronExpressionString = string.Join(" ", fields);
        }

        public int FirstHour => hours.Min;
        public int FirstMinute => minutes.Min;
        public int FirstDayOfMonth => daysOfMonth.Min;
        /// <summary>
        /// The cast is always valid, since the set holds only 0 to 6 after the constructor.
        /// </summary>
        public DayOfWeek FirstDayOfWeek => (DayOfWeek)daysOfWeek.Min;

        public override string ToString() => CronExpressionString;

        /// <summary>
        /// Each comma-separated part becomes a start, an end and a step, and every stepped value is
        /// added; duplicates across parts merge in the set. For example, "10-20/5" in minutes gives
        /// 10, 15 and 20.
        /// </summary>
        private static SortedSet<int> ParseField(string field, int min, int max)
        {
            var values = new SortedSet<int>();
            foreach (string part in field.Split(','))
            {
                int from, to, step = 1;
                string range = part;
                int slash = part.IndexOf('/');
                if (slash >= 0)
                {
                    if (!int.TryParse(part.Substring(slash + 1), out step) || step <= 0)
                        throw new FormatException("Invalid step in cron field: " + field);
                    range = part.Substring(0, slash);
                }

                if (range == "*" || range == "?")
                {
                    from = min;
                    to = max;
                }
                else
                {
                    int dash = range.IndexOf('-');
                    // The dash must come after the first character. A leading minus such as "-5"
                    // therefore parses as a plain number and then fails the range check.
                    if (dash > 0)
                    {
                        if (!int.TryParse(range.Substring(0, dash), out from) || !int.TryParse(range.Substring(dash + 1), out to))
                            throw new FormatException("Invalid range in cron field: " + field);
                    }
                    else
                    {
                        if (!int.TryParse(range, out from))
                            throw new FormatException("Invalid value in cron field: " + field);
                        // "5/15" runs from 5 to the end of the field; a plain "5" is that value only.
                        to = slash >= 0 ? max : from;
                    }
                }

                // A reversed range such as "5-1" throws instead of wrapping around.
                if (from < min || to > max || from > to)
                    throw new FormatException("Cron field out of range: " + field);
                for (int v = from; v <= to; v += step)
                    values.Add(v);
            }
            return values;
        }
    }
}
