using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using NLog;

namespace PrineVo
{
    /// <summary>
    /// Named date-range presets for report filters; the codes match the Value of each entry from
    /// LoadDatacbTime.
    /// </summary>
    public static class OptionTime
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public static string DefaultDateRange { get; set; } = "MHT";

        /// <summary>
        /// Range for a preset code, from the local clock. An unknown or null code returns the
        /// SelectionRange unchanged. DHT and DTR keep the current time of day; the others are
        /// midnight dates.
        /// </summary>
        public static SelectionRange Calculate(string selValue)
        {
            SelectionRange selectionRange = new SelectionRange();

            switch (selValue)
            {
                case "DHT":

                    selectionRange.Start = DateTime.Now;
                    selectionRange.End = DateTime.Now;
                    break;

                case "DTR":

                    selectionRange.Start = DateTime.Now.AddDays(-1);
                    selectionRange.End = DateTime.Now.AddDays(-1);
                    break;
                case "WHT":

                    // Weeks run Monday to Sunday whatever the culture. Example: on a Wednesday,
                    // Start is two days earlier and End is the following Sunday.
                    selectionRange.Start = GetFirstDayOfWeek(DateTime.Now, DayOfWeek.Monday);
                    selectionRange.End = GetFirstDayOfWeek(DateTime.Now, DayOfWeek.Monday).AddDays(6);
                    break;

                case "WTR":

                    // Previous week: the Monday seven days before this week's Monday through the
                    // Sunday just before it.
                    selectionRange.Start = GetFirstDayOfWeek(DateTime.Now, DayOfWeek.Monday).AddDays(-7);
                    selectionRange.End = GetFirstDayOfWeek(DateTime.Now, DayOfWeek.Monday).AddDays(-1);
                    break;

                case "MTR":

                    // January rolls back to December of the previous year; any other month steps
                    // back one month in the same year.
                    selectionRange.Start = new DateTime(DateTime.Now.Month > 1 ? DateTime.Now.Year : DateTime.Now.Year - 1, DateTime.Now.Month > 1 ? DateTime.Now.Month - 1 : 12, 1);
                    selectionRange.End = selectionRange.Start.LastDayOfMonth();
                    break;

                case "MHT":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    selectionRange.End = selectionRange.Start.LastDayOfMonth();
                    break;

                case "YHT":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 01, 01);
                    selectionRange.End = new DateTime(DateTime.Now.Year, 12, 31);
                    break;

                case "YTR":

                    selectionRange.Start = new DateTime(DateTime.Now.Year - 1, 01, 01);
                    selectionRange.End = new DateTime(DateTime.Now.Year - 1, 12, 31);
                    break;

                // T1 to T12 are always the whole month in the current year, never the previous
                // one.
                case "T1":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 01, 01);
                    selectionRange.End = selectionRange.Start.LastDayOfMonth();
                    break;

                case "T2":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 02, 01);
                    selectionRange.End = selectionRange.Start.LastDayOfMonth();
                    break;

                case "T3":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 03, 01);
                    selectionRange.End = selectionRange.Start.LastDayOfMonth();
                    break;

                case "T4":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 04, 01);
                    selectionRange.End = selectionRange.Start.LastDayOfMonth();
                    break;

                case "T5":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 05, 01);
                    selectionRange.End = selectionRange.Start.LastDayOfMonth();
                    break;

                case "T6":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 06, 01);
                    selectionRange.End = selectionRange.Start.LastDayOfMonth();
                    break;

                case "T7":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 07, 01);
                    selectionRange.End = selectionRange.Start.LastDayOfMonth();
                    break;

                case "T8":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 08, 01);
                    selectionRange.End = selectionRange.Start.LastDayOfMonth();
                    break;

                case "T9":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 09, 01);
                    selectionRange.End = selectionRange.Start.LastDayOfMonth();
                    break;

                case "T10":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 10, 01);
                    selectionRange.End = selectionRange.Start.LastDayOfMonth();
                    break;

                case "T11":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 11, 01);
                    selectionRange.End = selectionRange.Start.LastDayOfMonth();
                    break;

                case "T12":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 12, 01);
                    selectionRange.End = selectionRange.Start.LastDayOfMonth();
                    break;
                // Each quarter ends on the last day of its third month, so Q1 ends on 31 March.
                case "Q1":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 1, 1);
                    selectionRange.End = new DateTime(DateTime.Now.Year, 3, 1).LastDayOfMonth();
                    break;

                case "Q2":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 4, 1);
                    selectionRange.End = new DateTime(DateTime.Now.Year, 6, 1).LastDayOfMonth();
                    break;

                case "Q3":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 7, 1);
                    selectionRange.End = new DateTime(DateTime.Now.Year, 9, 1).LastDayOfMonth();
                    break;

                case "Q4":

                    selectionRange.Start = new DateTime(DateTime.Now.Year, 10, 1);
                    selectionRange.End = new DateTime(DateTime.Now.Year, 12, 1).LastDayOfMonth();
                    break;

            }
            return selectionRange;
        }

        /// <summary>
        /// Binds the presets and selects the given code, or DefaultDateRange when it is empty.
        /// Errors are only logged.
        /// </summary>
        public static void LoadData(ComboBox cbTime, string defaultValue = "")
        {
            try
            {
                var def = string.IsNullOrEmpty(defaultValue) ? DefaultDateRange : defaultValue;
                cbTime.DataSource = LoadDatacbTime();
                cbTime.ValueMember = "Value";
                cbTime.DisplayMember = "Name";
                cbTime.SelectedValue = def;
            }
            catch (Exception e)
            {
                log.Error("Load data {0}", e.Message, e);
            }

        }

        public static DateTime FirstDayOfMonth(this DateTime value)
        {
            return new DateTime(value.Year, value.Month, 1);
        }

        public static DateTime LastDayOfMonth(this DateTime value)
        {
            // DaysInMonth covers leap years, so February gives 29 in a leap year.
            int day = DateTime.DaysInMonth(value.Year, value.Month);
            return new DateTime(value.Year, value.Month, day);
        }

        public static DateTime StartOfWeek(this DateTime dt)
        {
            DateTime today = dt.Date;
            // Maps Sunday (0) to 6 so weeks start on Monday: Sunday steps back 6 days, Monday 0,
            // Wednesday 2.
            return today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
        }

        public static DateTime EndOfWeek(this DateTime dt)
        {
            DateTime endOfWeek = StartOfWeek(dt).AddDays(6);
            // Ends at the last millisecond of Sunday, so an inclusive compare covers the whole
            // day.
            return new DateTime(endOfWeek.Year, endOfWeek.Month, endOfWeek.Day, 23, 59, 59, 999);
        }
        /**********************************************************************************
        * Tính ngày đầu tiên trong tuần
        ***********************************************************************************/
        public static DateTime GetFirstDayOfWeek(DateTime dayInWeek)
        {
            CultureInfo defaultCultureInfo = CultureInfo.CurrentCulture;
            return GetFirstDayOfWeek(dayInWeek, defaultCultureInfo);
        }

        /// <summary>
        /// Steps back one day at a time, at most six steps, to the culture's first weekday; the
        /// time of day is dropped.
        /// </summary>
        public static DateTime GetFirstDayOfWeek(DateTime dayInWeek, CultureInfo cultureInfo)
        {
            DayOfWeek firstDay = cultureInfo.DateTimeFormat.FirstDayOfWeek;
            DateTime firstDayInWeek = dayInWeek.Date;
            while (firstDayInWeek.DayOfWeek != firstDay)
                firstDayInWeek = firstDayInWeek.AddDays(-1);

            return firstDayInWeek;
        }

        /// <summary>
        /// Same walk with a fixed weekday; WHT and WTR call it with Monday.
        /// </summary>
        public static DateTime GetFirstDayOfWeek(DateTime dayInWeek, DayOfWeek dayOfWeek)
        {
            DateTime firstDayInWeek = dayInWeek.Date;
            while (firstDayInWeek.DayOfWeek != dayOfWeek)
                firstDayInWeek = firstDayInWeek.AddDays(-1);

            return firstDayInWeek;
        }


        #region Thời gian
        /// <summary>
        /// Load dữ liệu Tuần/Tháng/Quý/Năm cho ComboBox
        /// </summary>
        public static List<TimeOption> LoadDatacbTime()
        {
            List<TimeOption> options = new List<TimeOption>()
            {
                new TimeOption("Hôm nay","DHT"),
                new TimeOption("Hôm qua","DTR"),
                new TimeOption("Tuần này","WHT"),
                new TimeOption("Tuần trước","WTR"),
                new TimeOption("Tháng này","MHT"),
                new TimeOption("Tháng trước","MTR"),
                new TimeOption("Tháng 1","T1"),
                new TimeOption("Tháng 2","T2"),
                new TimeOption("Tháng 3","T3"),
                new TimeOption("Tháng 4","T4"),
                new TimeOption("Tháng 5","T5"),
                new TimeOption("Tháng 6","T6"),
                new TimeOption("Tháng 7","T7"),
                new TimeOption("Tháng 8","T8"),
                new TimeOption("Tháng 9","T9"),
                new TimeOption("Tháng 10","T10"),
                new TimeOption("Tháng 11","T11"),
                new TimeOption("Tháng 12","T12"),
                new TimeOption("Quý 1","Q1"),
                new TimeOption("Quý 2","Q2"),
                new TimeOption("Quý 3","Q3"),
                new TimeOption("Quý 4","Q4"),
                new TimeOption("Năm nay","YHT"),
                new TimeOption("Năm trước","YTR"),
            };
            return options;
        }

        #endregion
    }

    /// <summary>
    /// Name is the label shown in the combo, Value the preset code passed to Calculate.
    /// </summary>
    [Serializable]
    public class TimeOption
    {

        public String Name { get; set; }
        public String Value { get; set; }
        public DateTime TuNgay { get; set; }
        public DateTime DenNgay { get; set; }

        public TimeOption(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
