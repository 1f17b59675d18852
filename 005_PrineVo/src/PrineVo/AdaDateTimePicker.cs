/*
 * A date editor built from a masked text box, a drop-down button and a calendar shown in a popup.
 * The current value lives in _aaValue. Assigning Value runs on the UI thread and writes the
 * formatted text. Picking a calendar date or validating typed text updates _aaValue, adding the
 * current time of day whenever the date changes. The Load handler lays out the children and runs
 * Setup, which creates the popup that the button, calendar and Leave handlers rely on. The
 * form-mode overrides load the value from Field and switch between editable and read-only. OnPaint
 * draws the caption and a frame around the date box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using TalriRo;
using PrineVo.Controls;
using PrineVo.Custom.SydaraDropdown;

namespace PrineVo
{
    [ToolboxItem(false), DefaultEvent("aaDateChanged")]
    public class AdaDateTimePicker : BaseEditor
    {
        /// <summary>Older name of Label (the caption beside the editor).</summary>
        [System.ComponentModel.Browsable(false)]
        public string aaLabel { get { return Label; } set { Label = value; } }

        /// <summary>
        /// Signature of aaDateChanged, which is raised with the calendar's own sender and range
        /// arguments after a date is picked.
        /// </summary>
        public delegate void aaDateChangedHandler(object sender, DateRangeEventArgs e);

        public event aaDateChangedHandler aaDateChanged;

        private FontAwesome.Sharp.IconButton btnDropDown;
        private DatePickerDropdown dropdown;
        /// <summary>
        /// Display format used whenever the value is written to the text box. The mask set up for
        /// mtxt is "00/00/0000".
        /// </summary>
        private string CustomFormat = "dd/MM/yyyy HH:mm:ss";
        /// <summary>
        /// Starts as DateTime.MinValue, so a new control reports IsEmpty until a value is assigned.
        /// </summary>
        private DateTime _aaValue;
        private bool _aaVisibleText;
        private static readonly Point LabelLocation = new Point(0, 2);
        private static readonly Color FrameBorderColor = Color.FromArgb(153,153,153);

        public AdaDateTimePicker()
        {
            InitializeComponent();
            _aaVisibleText = true;
            dropdown.dtp.DateSelected += new DateRangeEventHandler(dtp_DateSelected);
            this.Font = GetEditorFont();
            mtxt.Font = GetTextFont();
        }

        public override string Text
        {
            get => Label;
            set => Label = value;
        }

        public bool aaVisibleText
        {
            get => _aaVisibleText;
            set
            {
                _aaVisibleText = value;
                mtxt.Visible = _aaVisibleText;
                // Hiding the text also disables the button, so the calendar cannot be opened.
                btnDropDown.Enabled = _aaVisibleText;                
            }
        }

        public override int aaLabelWidth
        {
            get => base.aaLabelWidth;
            set
            {
                base.aaLabelWidth = value;
                SetControlLocation();
            }
        }

        private Color _aaForeColorLabel = Color.Empty;
        private bool _aaBorderLine = true;

        /// <summary>Colour of the caption; empty keeps the theme colour.</summary>
        public Color aaForeColorLabel
        {
            get => _aaForeColorLabel;
            set { _aaForeColorLabel = value; Invalidate(); }
        }

        /// <summary>Draws the frame around the date box.</summary>
        [DefaultValue(true)]
        public bool aaBorderLine
        {
            get => _aaBorderLine;
            set { _aaBorderLine = value; Invalidate(); }
        }

        public SelectionRange aaSeSelectionRange
        {
            get { return dropdown.dtp.SelectionRange; }
            set { dropdown.dtp.SelectionRange = value; }
        }

        /// <summary>
        /// MinValue, MaxValue, and any time on 1 January 1900 all count as no date. For example,
        /// 1900-01-01 14:30 formats as "19000101" and is empty.
        /// </summary>
        public bool IsEmpty => Value.Equals(DateTime.MinValue) || Value.Equals(DateTime.MaxValue) || StringUtils.IsEqual("19000101", Value.ToString("yyyyMMdd"));

        /// <summary>
        /// An empty value is sent as the current date and time rather than as a null.
        /// </summary>
        public string SqlValue => DateUtils.SqlValue(IsEmpty ? DateTime.Now : Value);

        /// <summary>
        /// Form code receives DBNull for an empty date, and the DateTime otherwise.
        /// </summary>
        public override object GetValue()
        {
            if (IsEmpty) { return DBNull.Value; }
            return Value;
        }

        public DateTime Value
        {
            get { return _aaValue; }
            set
            {
                // The setter writes to mtxt, so calls from another thread are marshalled with
                // Invoke before SetValue runs.
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() => { SetValue(value); }));
                    return;
                }

                SetValue(value);
            }
        }

        private void SetValue(DateTime value)
        {
            _aaValue = value;
            // Empty values clear the text instead of showing 01/01/1900 or MinValue.
            if (IsEmpty) { mtxt.Text = ""; }
            else { mtxt.Text = _aaValue.ToString(CustomFormat); }
        }

        public DateTime aaValue
        {
            get { return Value; }
            set { Value = value; }
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            btnDropDown = new FontAwesome.Sharp.IconButton();
            dropdown = new DatePickerDropdown(components);
            mtxt = new MaskedTextBox();
            this.SuspendLayout();
            // 
            // btnDropDown
            // 
            btnDropDown.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Right)));
            btnDropDown.BackColor = Color.Transparent;
            btnDropDown.BackgroundImageLayout = ImageLayout.Center;
            btnDropDown.FlatAppearance.BorderColor = Color.FromArgb(153, 153, 153);
            btnDropDown.FlatAppearance.MouseDownBackColor = Color.Transparent;
            btnDropDown.FlatAppearance.MouseOverBackColor = Color.Transparent;
            btnDropDown.FlatStyle = FlatStyle.Flat;
            btnDropDown.IconChar = FontAwesome.Sharp.IconChar.AngleDown;
            btnDropDown.IconColor = Color.DeepSkyBlue;
            btnDropDown.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnDropDown.IconSize = 20;
            btnDropDown.Location = new Point(252, 0);
            btnDropDown.Name = "btnDropDown";
            btnDropDown.Size = new Size(26, 23);
            btnDropDown.TabIndex = 0;
            btnDropDown.TabStop = false;
            btnDropDown.UseVisualStyleBackColor = false;
            btnDropDown.Click += new EventHandler(btnDropDown_Click);
            // 
            // dropdown
            // 
            dropdown.Font = new Font("Segoe UI", 11.25F);
            dropdown.Location = new Point(0, 0);
            dropdown.Name = "dropdown";
            dropdown.Size = new Size(270, 213);
            dropdown.TabIndex = 0;
            // 
            // mtxt
            // 
            mtxt.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)));
            mtxt.BorderStyle = BorderStyle.None;

            mtxt.Font = new Font("Arial", 10.5F);
            mtxt.Location = new Point(99, 0);
            mtxt.Mask = "00/00/0000";
            mtxt.Name = "mtxt";
            mtxt.Size = new Size(153, 28);
            mtxt.TabIndex = 1;
            mtxt.ValidatingType = typeof(DateTime);
            mtxt.Click += new EventHandler(mtxt_Click);
            mtxt.GotFocus += new EventHandler(mtxt_GotFocus);
            mtxt.KeyUp += new KeyEventHandler(mtxt_KeyUp);
            mtxt.LostFocus += new EventHandler(mtxt_LostFocus);
            mtxt.Validated += new EventHandler(mtxt_Validated);
            // 
            // AdaDateTimePicker
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(btnDropDown);
            this.Controls.Add(mtxt);
            this.Name = "AdaDateTimePicker";
            this.Size = new Size(278, 24);
            this.Load += new EventHandler(AdaDateTimePicker_Load);
            this.Leave += new EventHandler(AdaDateTimePicker_Leave);
            this.MouseLeave += new EventHandler(AdaDateTimePicker_MouseLeave);
            this.Resize += new EventHandler(AdaDateTimePicker_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private MaskedTextBox mtxt;
        /// <summary>
        /// Stays null until Setup runs from the Load handler. btnDropDown_Click and the Leave
        /// handler use it without a null check.
        /// </summary>
        private PopupEditor popup;
        private IContainer components;

        /// <summary>
        /// Only the text box becomes read-only. The button keeps its own Enabled state, which is
        /// managed by EnableControl and aaVisibleText.
        /// </summary>
        protected override void OnSetAllowEdit(bool value)
        {
            mtxt.ReadOnly = !value;
            Invalidate();
        }

        private void Setup()
        {
            dropdown.Visible = false;
            dropdown.dtp.Font = new Font("Tahoma", 13F, FontStyle.Regular);
            // The calendar panel is wrapped in a popup that does not close by itself and is closed
            // explicitly by Hidedtp or Leave.
            popup = new PopupEditor(dropdown);
            popup.AutoClose = false;
            popup.Size = dropdown.Size;
            mtxt.BackColor = Color.White;
            Invalidate();
            // Text shorter than the 10 characters of a full date puts the caret at the start so
            // typing fills the mask from the left.
            if (mtxt.Text.Length < 10) { mtxt.SelectionStart = 0; }
            else { mtxt.SelectionStart = mtxt.SelectionLength + 1; }
        }

        private bool IsTextEmpty
        {
            get
            {
                // Incomplete text, or the 01/01/1900 placeholder date, counts as no date typed.
                return mtxt.Text.Length < 10 || "01/01/1900".IsEqual(mtxt.Text);
            }
        }

        private void Showdtp()
        {
            try
            {
                if (!allowEdit) { return; }
                // Incomplete text opens the calendar on today; otherwise it opens on the stored
                // value.
                if (mtxt.Text.Length < 10)
                {
                    dropdown.dtp.SetDate(DateTime.Now);
                }
                else
                {
                    dropdown.dtp.SetDate(_aaValue);
                }
                dropdown.dtp.ForeColor = Color.Blue;
                dropdown.dtp.TitleBackColor = Color.FromArgb(255, 128, 128);
                dropdown.dtp.TrailingForeColor = Color.Purple;
                dropdown.dtp.ShowToday = true;
                // An empty box gets the separator-only text of the mask while the calendar is
                // open.
                if (IsTextEmpty) { mtxt.Text = " /  /    "; }
                dropdown.dtp.Visible = true;
                dropdown.dtp.BringToFront();
                dropdown.dtp.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)
                | AnchorStyles.Right)));
                dropdown.dtp.Size = new Size(250, 180);
                // The popup is resized to the calendar's fixed 250×180 each time it opens.
                popup.Size = dropdown.dtp.Size;
                popup.Invalidate();
                popup.Show(mtxt);
                dropdown.dtp.Invalidate();
            }
            catch (Exception ex) { LogError(ex); }
        }

        private void Hidedtp()
        {
            try
            {
                // Before Setup has created the popup, there is nothing to close and focus is not
                // moved.
                if (popup == null) { return; }
                popup.Close();
                mtxt.Focus();
            }
            catch (Exception ex) { LogError(ex); }
        }

        private void btnDropDown_Click(object sender, EventArgs e)
        {
            try
            {
                // The button toggles the popup: it hides it when visible and shows it otherwise.
                if (popup.Visible) { Hidedtp(); } else Showdtp();
            }
            catch (Exception ex) { LogError(ex); }
        }

        private void dtp_DateSelected(object sender, DateRangeEventArgs e)
        {
            try
            {
                // The calendar supplies only a date. The current hour, minute and second are
                // added, so picking 5 March at 14:07:09 stores 5 March 14:07:09.
                _aaValue = dropdown.dtp.SelectionRange.Start;
                _aaValue = _aaValue.AddHours(DateTime.Now.Hour);
                _aaValue = _aaValue.AddMinutes(DateTime.Now.Minute);
                _aaValue = _aaValue.AddSeconds(DateTime.Now.Second);
                mtxt.Text = _aaValue.ToString(CustomFormat);
                if (IsTextEmpty) { mtxt.Text = " /  /    "; }
                // Subscribers are notified after _aaValue and the text are updated, then focus
                // moves on and the popup closes.
                if (aaDateChanged != null) { aaDateChanged(sender, e); }
                DoNext();
                Hidedtp();
            }
            catch (Exception ex) { LogError(ex); }
        }

        private void AdaDateTimePicker_Load(object sender, EventArgs e)
        {
            try
            {
                btnDropDown.Width = (int)Math.Round(btnDropDown.Height / 100.0 * 90);
                btnDropDown.BringToFront();
                SetControlLocation();
                // Shows the value that may have been assigned before the control loaded.
                if (IsEmpty) { mtxt.Text = ""; }
                else
                {
                    mtxt.Text = _aaValue.ToString(CustomFormat);
                }
                Setup();
            }
            catch (Exception ex) { LogError(ex); }
        }

        private void AdaDateTimePicker_Resize(object sender, EventArgs e)
        {
            SetControlLocation();
        }

        private void mtxt_Click(object sender, EventArgs e)
        {
            Hidedtp();
        }

        private void mtxt_GotFocus(object sender, EventArgs e)
        {
            // An incomplete date puts the caret at the start on entry.
            if (mtxt.Text.Length < 10) { mtxt.SelectionStart = 0; }
        }

        private void mtxt_KeyUp(object sender, KeyEventArgs e)
        {
            // Navigation keys do nothing while the text is read-only.
            if (mtxt.ReadOnly) { return; }
            if (e.KeyCode == Keys.Return)
            {
                try { DoNext(); } catch (Exception ex) { LogError(ex); }
                return;
            }
            // Tab, Right at the end of the text, or Left at position 0 all move to the next control.
            // Left does not go back.
            if (e.KeyCode == Keys.Tab || (e.KeyCode == Keys.Right && mtxt.SelectionStart >= mtxt.Text.Length) || (e.KeyCode == Keys.Left && mtxt.SelectionStart == 0)) { DoNext(); }
        }

        private void mtxt_LostFocus(object sender, EventArgs e)
        {
            if (mtxt.Mask.Length < 12) { return; }
            else { mtxt.SelectionStart = mtxt.SelectionLength + 1; }
        }

        private void mtxt_Validated(object sender, EventArgs e)
        {
            // Typed text is committed to _aaValue only when the box is validated.
            TryParseValue();
        }

        private void DoNext()
        {
            MainUI.SelectNextControl(this);
        }

        protected override void OnLabelChanged()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int labelHeight = AutoSizeLabelHeight;
            // A white strip 5 pixels wider than the measured caption is painted behind it before
            // the caption is drawn.
            int labelWidth = TextRenderer.MeasureText(label ?? string.Empty, GetLabelFont()).Width + 5;
            e.Graphics.FillRectangle(Brushes.White, new Rectangle(LabelLocation.X, LabelLocation.Y, labelWidth, labelHeight));
            DrawEditorLabel(e.Graphics, GetAutoSizeLabelBounds(LabelLocation), foreColor: _aaForeColorLabel);

            if (aaVisibleText && _aaBorderLine)
            {
                // When the label sits on its own line, the frame starts below it at x 0. Otherwise
                // it starts after the label width. For example, a 278×24 control with a label
                // width of 99 gets a frame at x 99, 177 wide and 23 high.
                int x = LabelHorizontal ? 0 : _aaLabelWidth > 0 ? _aaLabelWidth : 0;
                int y = LabelHorizontal ? LabelLocation.Y + AutoSizeLabelHeight : 0;
                int width = this.Width - x - 2;
                int height = this.Height - y - 1;
                // The frame is skipped when the control is too small to leave a positive width and
                // height.
                if (width > 0 && height > 0)
                {
                    using (Pen pen = new Pen(FrameBorderColor))
                    {
                        e.Graphics.DrawRectangle(pen, x, y, width, height);
                    }
                }
            }
        }

        protected override void SetControlLocation()
        {
            // Children start below the caption's measured height plus the 2-pixel label offset.
            int top = LabelLocation.Y + AutoSizeLabelHeight;
            if (LabelHorizontal)
            {
                mtxt.Location = new Point(3, top + 3);
                mtxt.Height = this.Height - LabelHeight - 4;
                mtxt.Width = this.Width - mtxt.Height - 5;
                btnDropDown.Location = new Point(this.Width - 25 - 1, top + 1);
                btnDropDown.Height = this.Height - top - 2;
                btnDropDown.Width = 25;
            }
            else
            {
                btnDropDown.Width = 25;
                // For example, with a width of 278 and a label width of 99, the text sits at x 102
                // and is 148 wide, and the 25-pixel button sits at x 252.
                int x = _aaLabelWidth > 0 ? _aaLabelWidth : 0;
                mtxt.Location = new Point(x + 3, 3);
                mtxt.Width = this.Width - x - btnDropDown.Width - 6;
                mtxt.Height = this.Height - 6;
                btnDropDown.Location = new Point(this.Width - btnDropDown.Width - 1, 1);
                btnDropDown.Height = this.Height - 2;
            }
            Invalidate();
        }

        private void TryParseValue()
        {
            try
            {
                DateTime time = DateTime.MinValue;
                DateTime time2 = DateTime.MinValue;
                // Only the date part is parsed. A null provider means the current culture, whose
                // date separator replaces '/' in the format.
                bool parsed = DateTime.TryParseExact(mtxt.Text, "dd/MM/yyyy", null, DateTimeStyles.AssumeLocal, out time);
                // The stored value is cut to its date so the two dates can be compared without
                // their times.
                DateTime.TryParseExact(_aaValue.ToString("dd/MM/yyyy"), "dd/MM/yyyy", null, DateTimeStyles.AssumeLocal, out time2);
                if (!parsed)
                {
                    // Text that does not parse, such as a partly filled mask, clears the value to
                    // MinValue, which IsEmpty treats as no date.
                    _aaValue = DateTime.MinValue;
                }
                else if (!time.Equals(time2))
                {
                    _aaValue = time;
                    _aaValue = _aaValue.AddHours(DateTime.Now.Hour);
                    _aaValue = _aaValue.AddMinutes(DateTime.Now.Minute);
                    _aaValue = _aaValue.AddSeconds(DateTime.Now.Second);
                }
            }
            catch
            {
                // If parsing throws, the text is rewritten from the stored value.
                try { mtxt.Text = _aaValue.ToString(CustomFormat); } catch (Exception ex) { LogError(ex); }
            }
        }

        public override void OnNewItem(FormEntityEventArgs e)
        {
            // An empty value becomes the current time, which is the default for a new record.
            if (IsEmpty) { Value = DateTime.Now; }
            EnableControl(true);
        }

        public override void OnViewItem(FormEntityEventArgs e)
        {
            if (IsEmpty) { Value = DateTime.Now; }
            EnableControl(false);
            // The field value overwrites the temporary current time set just above.
            Value = Fields.ToDateTime(Field.GetValue(e));
        }

        public override void OnAfterSave(FormEntityEventArgs e)
        {
            EnableControl(false);
        }

        public override void OnEditItem(FormEntityEventArgs e)
        {
            if (IsEmpty) { Value = DateTime.Now; }
            EnableControl(true);
            Value = Fields.ToDateTime(Field.GetValue(e));
        }

        private void EnableControl(bool edit)
        {
            // The button stays visible in every mode; only its Enabled state changes.
            btnDropDown.Visible = true;

            if (edit)
            {
                mtxt.ReadOnly = !AllowEdit;
                btnDropDown.Enabled = AllowEdit;
                // Grey text marks a field the user may not edit.
                mtxt.ForeColor = AllowEdit ? Color.Black : Color.Gray;
            }
            else
            {
                mtxt.ReadOnly = true;
                btnDropDown.Enabled = false;
                mtxt.ForeColor = Color.Gray;
            }
        }

        private void AdaDateTimePicker_Leave(object sender, EventArgs e)
        {
            // Leaving the control closes the popup so it is not left open over other controls.
            popup.Close();
        }

        private void AdaDateTimePicker_MouseLeave(object sender, EventArgs e)
        {
        }
    }
}
