/*
 * Turns short period keys into date ranges and fills combo boxes with the matching labels.
 * LoadData binds the list from LoadDatacbTime and selects a key. Calculate maps a selected key to
 * a SelectionRange of start and end dates, using the month and week helpers below. Calculate
 * starts weeks on Monday whatever the current culture, while the one-argument GetFirstDayOfWeek
 * follows the culture's setting.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// Time options for date range selection in Sydara UI forms.
    /// </summary>
    public static class OptionTime
    {
        /// <summary>
        /// The logger records failures that LoadData catches.
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Calculate date range from a time option key (e.g., "DHT", "MHT").
        /// Returns SelectionRange with Start and End DateTime.
        /// </summary>
        public static SelectionRange Calculate(string selValue)
        {
            // An unknown or null key matches no case, and this range is returned with its initial
            // values.
            SelectionRange sel = new SelectionRange();

            switch (selValue)
            {
                case "DHT": // Hôm nay
                    // Today and yesterday keep the current time of day instead of being truncated
                    // to midnight.
                    sel.Start = DateTime.Now;
                    sel.End = DateTime.Now;
                    break;
                case "DTR": // Hôm qua
                    sel.Start = DateTime.Now.AddDays(-1);
                    sel.End = DateTime.Now.AddDays(-1);
                    break;
                case "WHT": // Tuần này
                    // On a Wednesday, Start is the Monday two days earlier and End is the
                    // following Sunday, six days after Start.
                    sel.Start = GetFirstDayOfWeek(DateTime.Now, DayOfWeek.Monday);
                    sel.End = GetFirstDayOfWeek(DateTime.Now, DayOfWeek.Monday).AddDays(6);
                    break;
                case "WTR": // Tuần trước
                    // Last week runs from the Monday seven days before this week's Monday to the
                    // Sunday just before it.
                    sel.Start = GetFirstDayOfWeek(DateTime.Now, DayOfWeek.Monday).AddDays(-7);
                    sel.End = GetFirstDayOfWeek(DateTime.Now, DayOfWeek.Monday).AddDays(-1);
                    break;
                case "MTR": // Tháng trước
                    // In January the previous month is December of the previous year. Otherwise it
                    // is the previous month of the same year.
                    sel.Start = new DateTime(DateTime.Now.Month > 1 ? DateTime.Now.Year : DateTime.Now.Year - 1,
                        DateTime.Now.Month > 1 ? DateTime.Now.Month - 1 : 12, 1);
                    sel.End = LastDayOfMonth(sel.Start);
                    break;
                case "MHT": // Tháng này
                    sel.Start = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    sel.End = LastDayOfMonth(sel.Start);
                    break;
                case "YHT": // Năm này
                    sel.Start = new DateTime(DateTime.Now.Year, 1, 1);
                    sel.End = new DateTime(DateTime.Now.Year, 12, 31);
                    break;
                case "YTR": // Năm trước
                    sel.Start = new DateTime(DateTime.Now.Year - 1, 1, 1);
                    sel.End = new DateTime(DateTime.Now.Year - 1, 12, 31);
                    break;
                // Tháng 1-12
                case "T1":
                case "T2":
                case "T3":
                case "T4":
                case "T5":
                case "T6":
                case "T7":
                case "T8":
                case "T9":
                case "T10":
                case "T11":
                case "T12":
                    // Substring(1) strips the leading T, so "T10" becomes month 10 of the current
                    // year.
                    int t_month = Convert.ToInt32(selValue.Substring(1));
                    sel.Start = new DateTime(DateTime.Now.Year, t_month, 1);
                    sel.End = LastDayOfMonth(sel.Start);
                    break;
                // Quý 1-4
                case "Q1":
                    // Each quarter ends on the last day of its third month, found with
                    // LastDayOfMonth, so Q1 runs from 1 January to 31 March.
                    sel.Start = new DateTime(DateTime.Now.Year, 1, 1);
                    sel.End = LastDayOfMonth(new DateTime(DateTime.Now.Year, 3, 1));
                    break;
                case "Q2":
                    sel.Start = new DateTime(DateTime.Now.Year, 4, 1);
                    sel.End = LastDayOfMonth(new DateTime(DateTime.Now.Year, 6, 1));
                    break;
                case "Q3":
                    sel.Start = new DateTime(DateTime.Now.Year, 7, 1);
                    sel.End = LastDayOfMonth(new DateTime(DateTime.Now.Year, 9, 1));
                    break;
                case "Q4":
                    sel.Start = new DateTime(DateTime.Now.Year, 10, 1);
                    sel.End = LastDayOfMonth(new DateTime(DateTime.Now.Year, 12, 1));
                    break;
            }

            return sel;
        }

        /// <summary>
        /// Load time options into a ComboBox.
        /// </summary>
        public static void LoadData(ComboBox cbTime, string defaultValue = "")
        {
            try
            {
                // An empty or null argument uses DefaultDateRange, which is "MHT" unless it has
                // been changed.
                string _defaultValue = string.IsNullOrEmpty(defaultValue) ? DefaultDateRange : defaultValue;

                cbTime.DataSource = LoadDatacbTime();
                cbTime.ValueMember = "Value";
                cbTime.DisplayMember = "Name";
                // SelectedValue is set after ValueMember so the key is matched against each
                // option's Value.
                cbTime.SelectedValue = _defaultValue;
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, which can leave the combo box only partly
                // bound.
                log.Error("Load data {0}", ex.Message, ex);
            }
        }

        /// <summary>
        /// Load time option list for ComboBox binding.
        /// </summary>
        public static List<TimeOption> LoadDatacbTime()
        {
            // A new list is built on each call, so combo boxes never share option instances. The
            // order here is the display order.
            List<TimeOption> opttime = new List<TimeOption>()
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
                new TimeOption("Năm trước", "YTR"),
            };

            return opttime;
        }

        /// <summary>
        /// Default date range key (e.g., "MHT" = this month, "DHT" = today).
        /// </summary>
        public static string DefaultDateRange { get; set; } = "MHT";

        // ---- Date helpers ----

        public static DateTime FirstDayOfMonth(this DateTime value)
        {
            return new DateTime(value.Year, value.Month, 1);
        }

        public static DateTime LastDayOfMonth(this DateTime value)
        {
            // DaysInMonth accounts for leap years, so February gives 29 in a leap year and 28
            // otherwise.
            int daysInMonth = DateTime.DaysInMonth(value.Year, value.Month);
            return new DateTime(value.Year, value.Month, daysInMonth);
        }

        public static DateTime StartOfWeek(this DateTime dt)
        {
            DateTime today = dt.Date;
            // Weeks start on Monday: a Sunday steps back 6 days, a Wednesday (3) 2 days.
            return GetFirstDayOfWeek(today, DayOfWeek.Monday);
        }

        public static DateTime EndOfWeek(this DateTime dt)
        {
            DateTime start = dt.StartOfWeek().AddDays(6);
            // The end is set to 23:59:59.999 on Sunday, so a less-or-equal comparison includes the
            // whole last day.
            return new DateTime(start.Year, start.Month, start.Day, 23, 59, 59, 999);
        }

        public static DateTime GetFirstDayOfWeek(DateTime dayInWeek)
        {
            // The first weekday comes from the current culture, which may be Sunday or Monday
            // depending on the machine's settings.
            System.Globalization.CultureInfo defaultCultureInfo = System.Globalization.CultureInfo.CurrentCulture;
            return GetFirstDayOfWeek(dayInWeek, defaultCultureInfo);
        }

        public static DateTime GetFirstDayOfWeek(DateTime dayInWeek, System.Globalization.CultureInfo cultureInfo)
        {
            DayOfWeek firstDay = cultureInfo.DateTimeFormat.FirstDayOfWeek;
            DateTime firstDayInWeek = dayInWeek.Date;
            // The loop steps back one day at a time, at most six times, until it reaches the
            // culture's first weekday. The time of day is dropped.
            while (firstDayInWeek.DayOfWeek != firstDay)
            {
                firstDayInWeek = firstDayInWeek.AddDays(-1);
            }
            return firstDayInWeek;
        }

        public static DateTime GetFirstDayOfWeek(DateTime dayInWeek, DayOfWeek dayOfWeek)
        {
            // Calculate uses this overload with Monday. The result is the given date itself when
            // it already falls on that weekday.
            DateTime firstDayInWeek = dayInWeek.Date;

            while (firstDayInWeek.DayOfWeek != dayOfWeek)
            {
                firstDayInWeek = firstDayInWeek.AddDays(-1);
            }
            return firstDayInWeek;
        }
    }

    /// <summary>
    /// Time option item for ComboBox binding.
    /// </summary>
    [Serializable]
    public class TimeOption
    {
        public string Name { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// The constructor leaves TuNgay and DenNgay at DateTime.MinValue.
        /// </summary>
        public DateTime TuNgay { get; set; }
        public DateTime DenNgay { get; set; }

        public TimeOption(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }
    }
}
