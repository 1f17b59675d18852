/*
 * A drop-down panel for picking a date range, either by typing start and end dates or by choosing
 * a preset radio button. Each preset's CheckedChanged handler passes its button to SetDateRange,
 * which turns the button's name into a mode code and asks OptionTime.Calculate for the range. The
 * result goes into the calendar, through Range, and into the two masked text boxes as dd/MM/yyyy
 * text. Range and SelectionMode are the state the panel exposes.
 */
namespace PrineVo.Controls.Dropdown
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class FlatDateRangePickerDropdown : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// InitializeComponent creates the controls and wires every preset's CheckedChanged
        /// handler. The designer checks radMHT before wiring its handler, so construction fills
        /// neither the calendar nor the text boxes.
        /// </summary>
        public FlatDateRangePickerDropdown()
        {
            InitializeComponent();
        }

        public void ShowPopup()
        {
        }

        /// <summary>
        /// The mode code is the control name with "rad" removed, so renaming a button changes the
        /// code sent to OptionTime.Calculate. For example, radQ3 gives "Q3" and radMHT gives "MHT".
        /// </summary>
        private void SetDateRange(FlatRadioButton rad)
        {
            SelectionMode = rad.Name.Replace("rad", "");
            Range = OptionTime.Calculate(SelectionMode);
            calDateRange.SelectionRange = Range;
            // Range reads back from the calendar's SelectionRange, so the boxes show what the
            // calendar holds after the assignment. The format matches the 00/00/0000 mask.
            txtTuNgay.Text = Range.Start.ToString("dd/MM/yyyy");
            txtDenNgay.Text = Range.End.ToString("dd/MM/yyyy");
        }

        /// <summary>
        /// None of the handlers test Checked, and CheckedChanged is raised on unchecking as well. A
        /// button losing its check therefore also rewrites SelectionMode and the range.
        /// </summary>
        private void radDTR_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radDTR);
        }

        private void radDHT_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radDHT);
        }

        private void radWHT_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radWHT);
        }

        private void radWTR_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radWTR);
        }

        private void radMHT_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radMHT);
        }

        private void radMTR_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radMTR);
        }

        private void radT4_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radT4);
        }

        private void radT8_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radT8);
        }

        private void radT3_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radT3);
        }

        private void radT7_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radT7);
        }

        private void radT11_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radT11);
        }

        private void radT12_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radT12);
        }

        private void radT2_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radT2);
        }

        private void radT6_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radT6);
        }

        private void radT10_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radT10);
        }

        private void radT1_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radT1);
        }

        private void radT5_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radT5);
        }

        private void radT9_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radT9);
        }

        private void radQ3_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radQ3);
        }

        private void radQ4_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radQ4);
        }

        private void radQ2_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radQ2);
        }

        private void radYTR_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radYTR);
        }

        private void radQ1_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radQ1);
        }

        private void radYHT_CheckedChanged(object sender, System.EventArgs e)
        {
            SetDateRange(radYHT);
        }
    }
}
