using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace RalnoDex.Cron
{
    /// <summary>
    /// A parsed cron string of six fields, as CronBuilder writes them: second, minute, hour,
    /// day-of-month, month, day-of-week (0 or 7 = Sunday … 6 = Saturday, or SUN…SAT). A field is
    /// "*" or "?" (any), or a comma list of numbers, ranges "a-b" and steps "*/n" / "a-b/n" /
    /// "a/n". A five-field string (no seconds) is read with second 0. An invalid string throws
    /// FormatException, which CronBuilder.Parse turns into its default.
    /// The First… properties give the smallest value each field allows, which is what the backup
    /// screen shows for a daily, weekly or monthly schedule.
    /// </summary>
    public class CronExpression
    {
        static readonly string[] DayNames = { "SUN", "MON", "TUE", "WED", "THU", "FRI", "SAT" };
        static readonly string[] MonthNames = { "JAN", "FEB", "MAR", "APR", "MAY", "JUN", "JUL", "AUG", "SEP", "OCT", "NOV", "DEC" };

        readonly SortedSet<int> seconds, minutes, hours, daysOfMonth, months, weekDays;

        public CronExpression(string cronExpression)
        {
            if (string.IsNullOrWhiteSpace(cronExpression))
                throw new FormatException("Cron expression is empty.");
            var parts = cronExpression.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 5) parts = new[] { "0" }.Concat(parts).ToArray();
            if (parts.Length != 6)
                throw new FormatException("Cron expression must have 6 fields: " + cronExpression);

            seconds = Field(parts[0], 0, 59, null, "second");
            minutes = Field(parts[1], 0, 59, null, "minute");
            hours = Field(parts[2], 0, 23, null, "hour");
            daysOfMonth = Field(parts[3], 1, 31, null, "day of month");
            months = Field(parts[4], 1, 12, MonthNames, "month");
            weekDays = Field(parts[5], 0, 7, DayNames, "day of week");
            // 7 is another name for Sunday.
            if (weekDays.Remove(7)) weekDays.Add(0);

            CronExpressionString = string.Join(" ", parts);
        }

        /// <summary>The expression as six space-separated fields.</summary>
        public string CronExpressionString { get; }

        public int FirstSecond => seconds.Min;
        public int FirstMinute => minutes.Min;
        public int FirstHour => hours.Min;
        public int FirstDayOfMonth => daysOfMonth.Min;
        public int FirstMonth => months.Min;
        public DayOfWeek FirstDayOfWeek => (DayOfWeek)weekDays.Min;

        /// <summary>The allowed days of the week, as DayOfWeek numbers (Sunday = 0), ascending.</summary>
        public List<int> daysOfWeek => weekDays.ToList();

        public override string ToString() => CronExpressionString;

        static SortedSet<int> Field(string text, int min, int max, string[] names, string what)
        {
            var set = new SortedSet<int>();
            foreach (var item in text.Split(','))
            {
                string part = item.Trim();
                if (part.Length == 0) throw new FormatException("Empty " + what + " in cron expression.");
                int step = 1;
                int slash = part.IndexOf('/');
                if (slash >= 0)
                {
                    step = Number(part.Substring(slash + 1), null, what);
                    if (step <= 0) throw new FormatException("Bad step for " + what + ": " + part);
                    part = part.Substring(0, slash);
                }
                int from, to;
                if (part == "*" || part == "?")
                {
                    from = min;
                    to = max;
                    // "?" and "*" mean any value; for the day of week that is 0..6.
                    if (names == DayNames) to = 6;
                }
                else if (part.Contains("-"))
                {
                    var ends = part.Split('-');
                    if (ends.Length != 2) throw new FormatException("Bad range for " + what + ": " + part);
                    from = Number(ends[0], names, what);
                    to = Number(ends[1], names, what);
                }
                else
                {
                    from = Number(part, names, what);
                    // "a/n" runs from a to the end of the field.
                    to = slash >= 0 ? max : from;
                }
                if (from < min || to > max || from > to)
                    throw new FormatException(string.Format("{0} out of range {1}-{2}: {3}", what, min, max, item));
                for (int v = from; v <= to; v += step) set.Add(v);
            }
            return set;
        }

        static int Number(string text, string[] names, string what)
        {
            text = text.Trim();
            if (names != null)
            {
                int idx = Array.FindIndex(names, n => string.Equals(n, text, StringComparison.OrdinalIgnoreCase));
                if (idx >= 0) return names == MonthNames ? idx + 1 : idx;
            }
            if (int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out int n)) return n;
            throw new FormatException("Bad " + what + " in cron expression: " + text);
        }
    }
}
