using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Popup body of SydaraDateRangePickerEditor. Left: the OptionTime presets. Right: two tabs,
    /// "Từ ngày" and "Đến ngày", over one calendar; ActiveCalendar says which end a click on a day
    /// sets. Picking the start moves on to the end. Every change raises DateChanged with the
    /// range (start never after end); "Áp dụng" raises ApplyTriggered, then CloseRequested,
    /// and "Đóng" only CloseRequested. Setting Value or SelectionMode raises nothing.
    /// </summary>
    [ToolboxItem(false)]
    public class SydaraDateRangePickerEditorDropdown : UserControl
    {
        private readonly ListBox lstPresets;
        private readonly Button btnStartTab;
        private readonly Button btnEndTab;
        private readonly SydaraCalendarView calendar;
        private readonly Button btnApply;
        private readonly Button btnClose;
        private DateTime start = DateTime.Today;
        private DateTime end = DateTime.Today;
        private DateRangeCalendarFocus activeCalendar;
        private string selectionMode = OptionTime.DefaultDateRange;
        private bool updating;

        public event EventHandler<SelectionRange> DateChanged;

        public event EventHandler CloseRequested;

        public event EventHandler ApplyTriggered;

        public SydaraDateRangePickerEditorDropdown()
        {
            BackColor = Color.White;
            Font = new Font("Segoe UI", 9.5f);
            Size = new Size(440, 360);

            lstPresets = new ListBox
            {
                Location = new Point(8, 8),
                Size = new Size(116, 344),
                BorderStyle = BorderStyle.None,
                IntegralHeight = false,
                DisplayMember = "Name",
                ValueMember = "Value"
            };
            lstPresets.DataSource = OptionTime.LoadDatacbTime();
            // Click, not SelectedIndexChanged: binding the list selects its first item by itself.
            lstPresets.Click += LstPresets_Click;

            btnStartTab = MakeButton(new Rectangle(132, 8, 146, 40));
            btnStartTab.Click += (s, e) => ActiveCalendar = DateRangeCalendarFocus.Start;
            btnEndTab = MakeButton(new Rectangle(284, 8, 146, 40));
            btnEndTab.Click += (s, e) => ActiveCalendar = DateRangeCalendarFocus.End;

            calendar = new SydaraCalendarView
            {
                Location = new Point(132, 54),
                Size = new Size(298, 258),
                IsAccentCalendar = true
            };
            calendar.DateSelected += Calendar_DateSelected;

            btnClose = MakeButton(new Rectangle(266, 320, 80, 32));
            btnClose.Text = "Đóng";
            btnClose.Click += (s, e) => CloseRequested?.Invoke(this, EventArgs.Empty);
            btnApply = MakeButton(new Rectangle(350, 320, 80, 32));
            btnApply.Text = "Áp dụng";
            btnApply.BackColor = FlatGlobalLayout.PrimaryColor;
            btnApply.ForeColor = Color.White;
            btnApply.Click += (s, e) =>
            {
                ApplyTriggered?.Invoke(this, EventArgs.Empty);
                CloseRequested?.Invoke(this, EventArgs.Empty);
            };

            Controls.AddRange(new Control[] { lstPresets, btnStartTab, btnEndTab, calendar, btnClose, btnApply });
            ShowRange();
        }

        private static Button MakeButton(Rectangle bounds)
        {
            var b = new Button { Bounds = bounds, FlatStyle = FlatStyle.Flat, BackColor = Color.White, Cursor = Cursors.Hand };
            b.FlatAppearance.BorderColor = Color.FromArgb(226, 232, 240);
            return b;
        }

        /// <summary>
        /// Preset code of OptionTime; setting it computes its range into Value. "" after a day was
        /// picked by hand.
        /// </summary>
        public string SelectionMode
        {
            get => selectionMode;
            set
            {
                selectionMode = value;
                updating = true;
                try
                {
                    lstPresets.SelectedValue = value ?? "";
                    if (lstPresets.SelectedValue == null) lstPresets.ClearSelected();
                }
                finally
                {
                    updating = false;
                }
                if (!string.IsNullOrEmpty(value))
                {
                    SelectionRange range = OptionTime.Calculate(value);
                    SetRange(range.Start, range.End);
                }
            }
        }

        public SelectionRange Value
        {
            get => new SelectionRange(start, end);
            set
            {
                if (value == null) return;
                SetRange(value.Start, value.End);
            }
        }

        public DateRangeCalendarFocus ActiveCalendar
        {
            get => activeCalendar;
            set
            {
                activeCalendar = value;
                calendar.VisibleMonth = value == DateRangeCalendarFocus.Start ? start : end;
                ShowRange();
            }
        }

        private void SetRange(DateTime from, DateTime to)
        {
            start = from;
            end = to < from ? from : to;
            calendar.VisibleMonth = activeCalendar == DateRangeCalendarFocus.Start ? start : end;
            ShowRange();
        }

        private void ShowRange()
        {
            calendar.SelectionStart = start;
            calendar.SelectionEnd = end;
            btnStartTab.Text = "Từ ngày\n" + start.ToString("dd/MM/yyyy");
            btnEndTab.Text = "Đến ngày\n" + end.ToString("dd/MM/yyyy");
            Color accent = FlatGlobalLayout.PrimaryColor;
            btnStartTab.FlatAppearance.BorderColor = activeCalendar == DateRangeCalendarFocus.Start ? accent : Color.FromArgb(226, 232, 240);
            btnEndTab.FlatAppearance.BorderColor = activeCalendar == DateRangeCalendarFocus.End ? accent : Color.FromArgb(226, 232, 240);
        }

        private void LstPresets_Click(object sender, EventArgs e)
        {
            if (updating || !(lstPresets.SelectedItem is TimeOption option)) return;
            SelectionMode = option.Value;
            DateChanged?.Invoke(this, Value);
        }

        private void Calendar_DateSelected(object sender, EventArgs e)
        {
            if (!calendar.SelectionStart.HasValue) return;
            // The picked day keeps the time of day of the end it replaces.
            DateTime day = calendar.SelectionStart.Value.Date;
            selectionMode = "";
            updating = true;
            try { lstPresets.ClearSelected(); } finally { updating = false; }
            if (activeCalendar == DateRangeCalendarFocus.Start)
            {
                start = day + start.TimeOfDay;
                if (end < start) end = start;
                activeCalendar = DateRangeCalendarFocus.End;
            }
            else
            {
                end = day + end.TimeOfDay;
                if (end < start) start = end;
            }
            ShowRange();
            DateChanged?.Invoke(this, Value);
        }
    }
}
