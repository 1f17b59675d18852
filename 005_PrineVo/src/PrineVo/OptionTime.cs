/*
 * Turns short period codes into date ranges for report filters and fills a ComboBox with those
 * codes and their Vietnamese labels. LoadData binds the list from LoadDatacbTime, with Value
 * holding the code, and selects DefaultDateRange or a given code. Calculate then maps the selected
 * code to a SelectionRange relative to today. The remaining methods are DateTime helpers for month
 * and week bounds; Calculate starts weeks on Monday.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;

namespace PrineVo
{
    public static class OptionTime
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Code that LoadData selects when no defaultValue is passed; it is compared against the
        /// Value codes from LoadDatacbTime.
        /// </summary>
        public static string DefaultDateRange { get; set; } = "MHT";

        /// <summary>
        /// Each case reads DateTime.Now on its own. DHT and DTR keep the current time of day, while
        /// the other cases come from date-only constructors or .Date and sit at midnight. A code
        /// with no case returns the SelectionRange exactly as constructed.
        /// </summary>
        public static SelectionRange Calculate(string selValue)
        {
            SelectionRange range = new SelectionRange();
            switch (selValue)
            {
                case "DHT":
                    range.Start = DateTime.Now;
                    range.End = DateTime.Now;
                    break;
                case "DTR":
                    range.Start = DateTime.Now.AddDays(-1);
                    range.End = DateTime.Now.AddDays(-1);
                    break;
                case "WHT":
                    // The week runs Monday to Sunday whatever the culture. On a Wednesday, Start
                    // steps back two days to Monday and End is six days after that, the Sunday.
                    range.Start = GetFirstDayOfWeek(DateTime.Now, DayOfWeek.Monday);
                    range.End = GetFirstDayOfWeek(DateTime.Now, DayOfWeek.Monday).AddDays(6);
                    break;
                case "WTR":
                    // Previous week: from seven days before this week's Monday to the day before
                    // that Monday, i.e. the previous Sunday.
                    range.Start = GetFirstDayOfWeek(DateTime.Now, DayOfWeek.Monday).AddDays(-7);
                    range.End = GetFirstDayOfWeek(DateTime.Now, DayOfWeek.Monday).AddDays(-1);
                    break;
                case "MTR":
                    // January wraps to December of the previous year; any other month steps back
                    // one month in the same year. In March, for example, Start is 1 February and
                    // End is the 28th or 29th, depending on the leap year.
                    range.Start = new DateTime(DateTime.Now.Month > 1 ? DateTime.Now.Year : DateTime.Now.Year - 1, DateTime.Now.Month > 1 ? DateTime.Now.Month - 1 : 12, 1);
                    range.End = LastDayOfMonth(range.Start);
                    break;
                case "MHT":
                    range.Start = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    range.End = LastDayOfMonth(range.Start);
                    break;
                case "YHT":
                    range.Start = new DateTime(DateTime.Now.Year, 1, 1);
                    range.End = new DateTime(DateTime.Now.Year, 12, 31);
                    break;
                case "YTR":
                    range.Start = new DateTime(DateTime.Now.Year - 1, 1, 1);
                    range.End = new DateTime(DateTime.Now.Year - 1, 12, 31);
                    break;
                case "T1":
                    // Month codes T1 to T12 always use the current year, so T12 picked in March
                    // gives a range later in the same year.
                    range.Start = new DateTime(DateTime.Now.Year, 1, 1);
                    range.End = LastDayOfMonth(range.Start);
                    break;
                case "T2":
                    range.Start = new DateTime(DateTime.Now.Year, 2, 1);
                    range.End = LastDayOfMonth(range.Start);
                    break;
                case "T3":
                    range.Start = new DateTime(DateTime.Now.Year, 3, 1);
                    range.End = LastDayOfMonth(range.Start);
                    break;
                case "T4":
                    range.Start = new DateTime(DateTime.Now.Year, 4, 1);
                    range.End = LastDayOfMonth(range.Start);
                    break;
                case "T5":
                    range.Start = new DateTime(DateTime.Now.Year, 5, 1);
                    range.End = LastDayOfMonth(range.Start);
                    break;
                case "T6":
                    range.Start = new DateTime(DateTime.Now.Year, 6, 1);
                    range.End = LastDayOfMonth(range.Start);
                    break;
                case "T7":
                    range.Start = new DateTime(DateTime.Now.Year, 7, 1);
                    range.End = LastDayOfMonth(range.Start);
                    break;
                case "T8":
                    range.Start = new DateTime(DateTime.Now.Year, 8, 1);
                    range.End = LastDayOfMonth(range.Start);
                    break;
                case "T9":
                    range.Start = new DateTime(DateTime.Now.Year, 9, 1);
                    range.End = LastDayOfMonth(range.Start);
                    break;
                case "T10":
                    range.Start = new DateTime(DateTime.Now.Year, 10, 1);
                    range.End = LastDayOfMonth(range.Start);
                    break;
                case "T11":
                    range.Start = new DateTime(DateTime.Now.Year, 11, 1);
                    range.End = LastDayOfMonth(range.Start);
                    break;
                case "T12":
                    range.Start = new DateTime(DateTime.Now.Year, 12, 1);
                    range.End = LastDayOfMonth(range.Start);
                    break;
                case "Q1":
                    // Quarters end on the last day of their third month through LastDayOfMonth, so
                    // Q1 ends on 31 March and Q3 ends on 30 September.
                    range.Start = new DateTime(DateTime.Now.Year, 1, 1);
                    range.End = LastDayOfMonth(new DateTime(DateTime.Now.Year, 3, 1));
                    break;
                case "Q2":
                    range.Start = new DateTime(DateTime.Now.Year, 4, 1);
                    range.End = LastDayOfMonth(new DateTime(DateTime.Now.Year, 6, 1));
                    break;
                case "Q3":
                    range.Start = new DateTime(DateTime.Now.Year, 7, 1);
                    range.End = LastDayOfMonth(new DateTime(DateTime.Now.Year, 9, 1));
                    break;
                case "Q4":
                    range.Start = new DateTime(DateTime.Now.Year, 10, 1);
                    range.End = LastDayOfMonth(new DateTime(DateTime.Now.Year, 12, 1));
                    break;

            }
            return range;
        }

        public static void LoadData(ComboBox cbTime, string defaultValue = "")
        {
            // DataSource is set first, then the member names, and SelectedValue last, so the
            // selection is matched against the bound Value codes. Any exception is logged and not
            // rethrown.
            try
            {
                var value = string.IsNullOrEmpty(defaultValue) ? DefaultDateRange : defaultValue;
                cbTime.DataSource = LoadDatacbTime();
                cbTime.ValueMember = "Value";
                cbTime.DisplayMember = "Name";
                cbTime.SelectedValue = value;
            }
            catch (Exception ex)
            {
                log.Error("Load data {0}", ex.Message, ex);
            }
        }

        public static DateTime FirstDayOfMonth(this DateTime value)
        {
            return new DateTime(value.Year, value.Month, 1);
        }

        /// <summary>
        /// DaysInMonth accounts for leap years, so February gives day 29 in a leap year and 28
        /// otherwise; the time part is dropped.
        /// </summary>
        public static DateTime LastDayOfMonth(this DateTime value)
        {
            int daysInMonth = DateTime.DaysInMonth(value.Year, value.Month);
            return new DateTime(value.Year, value.Month, daysInMonth);
        }

        public static DateTime StartOfWeek(this DateTime dt)
        {
            return GetFirstDayOfWeek(dt, DayOfWeek.Monday);
        }

        /// <summary>
        /// Ends at 23:59:59.999 on the Sunday of the Monday-based week, so it can serve as an
        /// inclusive upper bound for timestamps.
        /// </summary>
        public static DateTime EndOfWeek(this DateTime dt)
        {
            var endOfWeek = StartOfWeek(dt).AddDays(6);
            return new DateTime(endOfWeek.Year, endOfWeek.Month, endOfWeek.Day, 23, 59, 59, 999);
        }

        /// <summary>
        /// Uses the current culture's first weekday, so unlike StartOfWeek the result may be a
        /// Sunday or a Monday depending on regional settings.
        /// </summary>
        public static DateTime GetFirstDayOfWeek(DateTime dayInWeek)
        {
            CultureInfo defaultCultureInfo = CultureInfo.CurrentCulture;
            return GetFirstDayOfWeek(dayInWeek, defaultCultureInfo);
        }

        public static DateTime GetFirstDayOfWeek(DateTime dayInWeek, CultureInfo cultureInfo)
        {
            DayOfWeek firstDay = cultureInfo.DateTimeFormat.FirstDayOfWeek;
            // Steps back one day at a time from the date part until the weekday matches. It takes
            // at most six steps, and a date already on that weekday is returned as is.
            DateTime firstDayInWeek = dayInWeek.Date;
            while (firstDayInWeek.DayOfWeek != firstDay)
                firstDayInWeek = firstDayInWeek.AddDays(-1);

            return firstDayInWeek;
        }
        public static DateTime GetFirstDayOfWeek(DateTime dayInWeek, DayOfWeek dayOfWeek)
        {
            // Same walk with an explicit weekday; starting from a Sunday and asking for Monday
            // takes six steps back.
            DateTime firstDayInWeek = dayInWeek.Date;
            while (firstDayInWeek.DayOfWeek != dayOfWeek)
                firstDayInWeek = firstDayInWeek.AddDays(-1);

            return firstDayInWeek;
        }

        /// <summary>
        /// The list order is the display order in the ComboBox, and every Value listed here has a
        /// matching case in Calculate.
        /// </summary>
        public static List<TimeOption> LoadDatacbTime()
        {
            List<TimeOption> dataSource = new List<TimeOption>
            {
                new TimeOption("Hôm nay", "DHT"),
                new TimeOption("Hôm qua", "DTR"),
                new TimeOption("Tuần này", "WHT"),
                new TimeOption("Tuần trước", "WTR"),
                new TimeOption("Tháng này", "MHT"),
                new TimeOption("Tháng trước", "MTR"),
                new TimeOption("Tháng 1", "T1"),
                new TimeOption("Tháng 2", "T2"),
                new TimeOption("Tháng 3", "T3"),
                new TimeOption("Tháng 4", "T4"),
                new TimeOption("Tháng 5", "T5"),
                new TimeOption("Tháng 6", "T6"),
                new TimeOption("Tháng 7", "T7"),
                new TimeOption("Tháng 8", "T8"),
                new TimeOption("Tháng 9", "T9"),
                new TimeOption("Tháng 10", "T10"),
                new TimeOption("Tháng 11", "T11"),
                new TimeOption("Tháng 12", "T12"),
                new TimeOption("Quý 1", "Q1"),
                new TimeOption("Quý 2", "Q2"),
                new TimeOption("Quý 3", "Q3"),
                new TimeOption("Quý 4", "Q4"),
                new TimeOption("Năm nay", "YHT"),
                new TimeOption("Năm trước", "YTR")
            };
            return dataSource;
        }
    }

    /// <summary>
    /// Binding item for the period ComboBox: Name is displayed and Value is the code. TuNgay and
    /// DenNgay are not set by the constructor and stay at DateTime.MinValue until assigned.
    /// </summary>
    [System.Serializable]
    public class TimeOption
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public DateTime TuNgay { get; set; }
        public DateTime DenNgay { get; set; }

        public TimeOption(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }
    }
}
