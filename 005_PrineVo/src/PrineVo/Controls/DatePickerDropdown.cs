using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Popup body of AdaDateTimePicker: one month calendar (dtp) filling the control. The picker
    /// reads and sets the date and listens to dtp.DateChanged itself.
    /// </summary>
    [ToolboxItem(false)]
    public class DatePickerDropdown : UserControl
    {
        public MonthCalendar dtp;

        public DatePickerDropdown()
        {
            dtp = new MonthCalendar
            {
                Name = "dtp",
                Location = new Point(0, 0),
                MaxSelectionCount = 1,
                FirstDayOfWeek = Day.Monday,
                ShowToday = true
            };
            BackColor = Color.White;
            Controls.Add(dtp);
        }

        /// <summary>
        /// Registers the control with the owner's container, so disposing the owner disposes it.
        /// </summary>
        public DatePickerDropdown(IContainer container) : this()
        {
            container?.Add(this);
        }
    }
}
