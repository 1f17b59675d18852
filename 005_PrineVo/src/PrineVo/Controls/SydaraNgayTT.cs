using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Payment due date editor ("Hạn TT") of the sales vouchers: a day count and the due date side
    /// by side after the label. The due date is NgayLap + SoNgayNo days; editing the count moves the
    /// date and picking a date recomputes the count, so either may be entered. Value is the due
    /// date (it keeps NgayLap's time of day).
    /// </summary>
    [DefaultEvent("ValueChanged")]
    public class SydaraNgayTT : BaseEditor
    {
        private const int DaysWidth = 56;

        private readonly Label lblLabel;
        private readonly NumericUpDown numDays;
        private readonly DateTimePicker datePicker;
        private DateTime ngayLap = DateTime.Today;
        private bool syncing;

        public event EventHandler ValueChanged;

        public SydaraNgayTT()
        {
            lblLabel = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft, Font = GetLabelFont() };
            numDays = new NumericUpDown
            {
                Minimum = 0,
                Maximum = 3650,
                TextAlign = HorizontalAlignment.Right,
                Font = GetTextFont()
            };
            datePicker = new DateTimePicker
            {
                Format = DateTimePickerFormat.Custom,
                CustomFormat = "dd/MM/yyyy",
                MinDate = new DateTime(1900, 1, 1),
                Font = GetTextFont()
            };
            numDays.ValueChanged += (s, e) => { if (!syncing) SoNgayNo = (int)numDays.Value; };
            datePicker.ValueChanged += (s, e) =>
            {
                if (syncing) return;
                int days = Math.Max(0, (datePicker.Value.Date - ngayLap.Date).Days);
                SetDays(days);
            };
            Controls.Add(lblLabel);
            Controls.Add(numDays);
            Controls.Add(datePicker);
            Size = new Size(280, 27);
            UpdateControls();
            SetControlLocation();
        }

        /// <summary>Voucher date the count is added to.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime NgayLap
        {
            get => ngayLap;
            set { ngayLap = value; UpdateControls(); ValueChanged?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>Days of credit (0 = due on the voucher date).</summary>
        [DefaultValue(0)]
        public int SoNgayNo
        {
            get => (int)numDays.Value;
            set => SetDays(value);
        }

        /// <summary>Due date: NgayLap plus SoNgayNo days.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime Value
        {
            get => ngayLap.AddDays(SoNgayNo);
            set => SetDays(Math.Max(0, (value.Date - ngayLap.Date).Days));
        }

        public bool IsEmpty => ngayLap == DateTime.MinValue;

        private void SetDays(int days)
        {
            days = (int)Math.Max(numDays.Minimum, Math.Min(numDays.Maximum, days));
            bool changed = days != (int)numDays.Value;
            syncing = true;
            try { numDays.Value = days; }
            finally { syncing = false; }
            UpdateControls();
            if (changed) ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateControls()
        {
            syncing = true;
            try
            {
                DateTime due = ngayLap.AddDays((int)numDays.Value);
                if (due < datePicker.MinDate) due = datePicker.MinDate;
                if (due > datePicker.MaxDate) due = datePicker.MaxDate;
                datePicker.Value = due;
            }
            finally { syncing = false; }
        }

        public override object GetValue() => Value;

        public override void SetValue(object value)
        {
            if (value is DateTime d) Value = d;
            else if (value is int n) SoNgayNo = n;
            else SoNgayNo = 0;
        }

        protected override void OnLabelChanged()
        {
            lblLabel.Text = label;
        }

        protected override void SetControlLocation()
        {
            if (lblLabel == null) return;
            int top = 0;
            if (LabelHorizontal)
            {
                lblLabel.SetBounds(1, 1, Width, LabelHeight);
                top = lblLabel.Bottom;
            }
            else
            {
                lblLabel.SetBounds(0, 2, _aaLabelWidth, 22);
            }
            int left = LabelHorizontal ? 0 : _aaLabelWidth;
            int rest = Math.Max(20, Width - left);
            numDays.SetBounds(left, top, Math.Min(DaysWidth, rest / 3), 26);
            datePicker.SetBounds(numDays.Right + 2, top, Math.Max(10, Width - numDays.Right - 2), 26);
            lblLabel.Visible = LabelHorizontal || _aaLabelWidth > 0;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SetControlLocation();
        }

        protected override void OnSetAllowEdit(bool value)
        {
            base.OnSetAllowEdit(value);
            numDays.Enabled = value;
            datePicker.Enabled = value;
        }

        public override void OnNewItem(FormEntityEventArgs e)
        {
            numDays.Enabled = datePicker.Enabled = AllowEdit;
            SoNgayNo = 0;
            object v = Field.GetValue(e);
            if (v is DateTime d) Value = d;
        }

        public override void OnViewItem(FormEntityEventArgs e)
        {
            numDays.Enabled = datePicker.Enabled = false;
            LoadFieldValue(e);
        }

        public override void OnEditItem(FormEntityEventArgs e)
        {
            numDays.Enabled = datePicker.Enabled = AllowEdit;
            LoadFieldValue(e);
        }

        public override void OnAfterSave(FormEntityEventArgs e)
        {
            numDays.Enabled = datePicker.Enabled = false;
        }

        /// <summary>A stored due date before the voucher date shows as 0 days.</summary>
        private void LoadFieldValue(FormEntityEventArgs e)
        {
            object v = Field.GetValue(e);
            if (v is DateTime d) Value = d;
            else SoNgayNo = 0;
        }
    }
}
