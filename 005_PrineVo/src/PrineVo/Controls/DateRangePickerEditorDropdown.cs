using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Popup body of DateRangePickerEditor: the period presets of OptionTime on the left and a
    /// month calendar on the right. Picking a preset or dragging a range on the calendar raises
    /// DateChanged with the new range; SelectionMode is the code of the last preset picked.
    /// </summary>
    [ToolboxItem(false)]
    public class DateRangePickerEditorDropdown : UserControl
    {
        private readonly ListBox lstPresets;
        private readonly MonthCalendar calRange;
        private bool updating;
        private string selectionMode = OptionTime.DefaultDateRange;

        public event EventHandler<SelectionRange> DateChanged;

        public DateRangePickerEditorDropdown()
        {
            lstPresets = new ListBox
            {
                Dock = DockStyle.Left,
                Width = 120,
                BorderStyle = BorderStyle.None,
                IntegralHeight = false,
                DisplayMember = "Name",
                ValueMember = "Value"
            };
            lstPresets.DataSource = OptionTime.LoadDatacbTime();
            // Click, not SelectedIndexChanged: binding the list selects its first item by itself.
            lstPresets.Click += LstPresets_Click;
            calRange = new MonthCalendar
            {
                Location = new Point(128, 8),
                MaxSelectionCount = 3660,
                FirstDayOfWeek = Day.Monday,
                ShowToday = true
            };
            calRange.DateSelected += CalRange_DateSelected;
            Controls.Add(calRange);
            Controls.Add(lstPresets);
            BackColor = Color.White;
        }

        /// <summary>
        /// Preset code (OptionTime) the range comes from; "" once a range was picked by hand.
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
            }
        }

        public SelectionRange Range => calRange.SelectionRange;

        /// <summary>
        /// Applies the current SelectionMode and announces its range, so the owner starts from it.
        /// </summary>
        public void Start()
        {
            SelectionMode = string.IsNullOrEmpty(selectionMode) ? OptionTime.DefaultDateRange : selectionMode;
            ApplyMode();
        }

        private void ApplyMode()
        {
            SelectionRange range = OptionTime.Calculate(selectionMode);
            calRange.SelectionRange = new SelectionRange(range.Start.Date, range.End.Date);
            DateChanged?.Invoke(this, range);
        }

        private void LstPresets_Click(object sender, EventArgs e)
        {
            if (updating || lstPresets.SelectedItem == null) return;
            selectionMode = (lstPresets.SelectedItem as TimeOption)?.Value;
            ApplyMode();
        }

        private void CalRange_DateSelected(object sender, DateRangeEventArgs e)
        {
            SelectionMode = "";
            DateChanged?.Invoke(this, new SelectionRange(e.Start, e.End));
        }
    }
}
