using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.GridDatePicker
{
    /// <summary>
    /// Calendar shown under a date cell of FlatGrid (inside a PopupEditor). A click on a day,
    /// Enter, "Hôm nay" or "Xóa" raises DatePicked with the date, or null to clear the cell.
    /// FlatGrid.InputMasks.cs drives it through SetDate, HandleKey and DatePicked.
    /// </summary>
    public class FlatGridDatePopup : UserControl
    {
        private readonly MonthCalendar calendar;
        private readonly Button btnToday;
        private readonly Button btnClear;

        public event EventHandler<DateTime?> DatePicked;

        public FlatGridDatePopup()
        {
            BackColor = Color.White;
            Padding = new Padding(4);

            calendar = new MonthCalendar
            {
                MaxSelectionCount = 1,
                ShowTodayCircle = true,
                Location = new Point(4, 4)
            };
            calendar.DateSelected += (s, e) => Pick(e.Start.Date);

            btnToday = new Button { Text = "Hôm nay", FlatStyle = FlatStyle.Flat, AutoSize = true, TabStop = false };
            btnToday.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnToday.Click += (s, e) => Pick(DateTime.Today);

            btnClear = new Button { Text = "Xóa", FlatStyle = FlatStyle.Flat, AutoSize = true, TabStop = false };
            btnClear.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnClear.Click += (s, e) => Pick(null);

            Controls.Add(calendar);
            Controls.Add(btnToday);
            Controls.Add(btnClear);

            Size calendarSize = calendar.GetPreferredSize(Size.Empty);
            if (calendarSize.Width <= 0 || calendarSize.Height <= 0) calendarSize = calendar.Size;
            int buttonsTop = calendar.Top + calendarSize.Height + 4;
            btnToday.Location = new Point(4, buttonsTop);
            btnClear.Location = new Point(btnToday.Right + 6, buttonsTop);
            Size = new Size(calendarSize.Width + 8, buttonsTop + btnToday.PreferredSize.Height + 6);
        }

        /// <summary>The day shown and selected when the popup opens.</summary>
        public void SetDate(DateTime date)
        {
            if (date < calendar.MinDate) date = calendar.MinDate;
            if (date > calendar.MaxDate) date = calendar.MaxDate;
            calendar.SetDate(date.Date);
        }

        /// <summary>
        /// Keys forwarded by the popup: arrows move the day (Page Up/Down the month), Enter picks
        /// it, Delete clears. True when the key was used.
        /// </summary>
        public bool HandleKey(Keys keyData)
        {
            DateTime current = calendar.SelectionStart.Date;
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left: Move(current.AddDays(-1)); return true;
                case Keys.Right: Move(current.AddDays(1)); return true;
                case Keys.Up: Move(current.AddDays(-7)); return true;
                case Keys.Down: Move(current.AddDays(7)); return true;
                case Keys.PageUp: Move(current.AddMonths(-1)); return true;
                case Keys.PageDown: Move(current.AddMonths(1)); return true;
                case Keys.Home: Move(new DateTime(current.Year, current.Month, 1)); return true;
                case Keys.End: Move(new DateTime(current.Year, current.Month, DateTime.DaysInMonth(current.Year, current.Month))); return true;
                case Keys.Enter: Pick(current); return true;
                case Keys.Delete: Pick(null); return true;
                default: return false;
            }
        }

        private void Move(DateTime date)
        {
            SetDate(date);
        }

        private void Pick(DateTime? date)
        {
            DatePicked?.Invoke(this, date);
        }
    }
}
