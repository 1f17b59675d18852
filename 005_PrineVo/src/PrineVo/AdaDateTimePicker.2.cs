/*
 * A date entry editor made of a caption label, a masked text box and a drop-down button. The
 * button opens a month calendar hosted in a popup. The picked date is held in _aaValue and written
 * to the text box in CustomFormat. The typed text is parsed back into the value when the text box
 * is validated. Picking a day in the calendar stamps it with the current time of day, raises
 * aaDateChanged, moves focus to the next control and closes the popup. The form-mode overrides
 * load the value from the bound field and switch the text box and button between editable and
 * read-only through EnableControl. The popup is created only in Setup, which runs from the Load
 * handler.
 */
using PrineVo.Custom.SydaraDropdown;
using PrineVo.Forms;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using PrineVo.Controls;
namespace PrineVo
{
    [ToolboxItem(false)]
    [DefaultEvent("aaDateChanged")]
    public class AdaDateTimePicker : BaseEditor
    {
        private FontAwesome.Sharp.IconButton btnDropDown;

        /// <summary>
        /// The event uses the calendar's own sender and DateRangeEventArgs, passed through
        /// unchanged from dtp_DateSelected.
        /// </summary>
        public delegate void aaDateChangedHandler(object sender, DateRangeEventArgs e);

        private DatePickerDropdown dropdown;
        private DateTime _aaValue;
        private bool _aaVisibleText;
        private PopupEditor popup;
        private Label lblLabel;
        private MaskedTextBox mtxt;
        private IContainer components;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.btnDropDown = new FontAwesome.Sharp.IconButton();
            this.dropdown = new PrineVo.Controls.DatePickerDropdown(components);
            this.lblLabel = new System.Windows.Forms.Label();
            this.mtxt = new System.Windows.Forms.MaskedTextBox();
            this.SuspendLayout();
            // 
            // btnDropDown
            // 
            this.btnDropDown.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnDropDown.BackColor = System.Drawing.Color.Transparent;
            this.btnDropDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnDropDown.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnDropDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDropDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDropDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDropDown.IconChar = FontAwesome.Sharp.IconChar.AngleDown;
            this.btnDropDown.IconColor = System.Drawing.Color.FromArgb(0,122,204);
            this.btnDropDown.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDropDown.IconSize = 22;
            this.btnDropDown.Location = new System.Drawing.Point(252, 0);
            this.btnDropDown.Name = "btnDropDown";
            this.btnDropDown.Size = new System.Drawing.Size(26, 23);
            this.btnDropDown.TabIndex = 0;
            this.btnDropDown.TabStop = false;
            this.btnDropDown.UseVisualStyleBackColor = false;
            this.btnDropDown.Click += new System.EventHandler(this.btnDropDown_Click);
            // 
            // dropdown
            // 
            this.dropdown.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.dropdown.Location = new System.Drawing.Point(0, 0);
            this.dropdown.Name = "dropdown";
            this.dropdown.Size = new System.Drawing.Size(270, 213);
            this.dropdown.TabIndex = 0;
            // 
            // lblLabel
            // 
            this.lblLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLabel.AutoSize = true;
            this.lblLabel.BackColor = System.Drawing.Color.White;
            this.lblLabel.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.lblLabel.Location = new System.Drawing.Point(0, 3);
            this.lblLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblLabel.Size = new System.Drawing.Size(72, 25);
            this.lblLabel.TabIndex = 7;
            this.lblLabel.Text = "Label1";
            this.lblLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mtxt
            // 
            this.mtxt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mtxt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mtxt.Font = new System.Drawing.Font("Arial", 10.5F);
            this.mtxt.Location = new System.Drawing.Point(99, 0);
            this.mtxt.Mask = "00/00/0000";
            this.mtxt.Name = "mtxt";
            this.mtxt.Size = new System.Drawing.Size(153, 28);
            this.mtxt.TabIndex = 1;
            this.mtxt.ValidatingType = typeof(System.DateTime);
            this.mtxt.Click += new System.EventHandler(this.mtxt_Click);
            this.mtxt.GotFocus += new System.EventHandler(this.mtxt_GotFocus);
            this.mtxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.mtxt_KeyUp);
            this.mtxt.LostFocus += new System.EventHandler(this.mtxt_LostFocus);
            this.mtxt.Validated += new System.EventHandler(this.mtxt_Validated);
            // 
            // AdaDateTimePicker
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btnDropDown);
            this.Controls.Add(this.mtxt);
            this.Controls.Add(this.lblLabel);
            this.Name = "AdaDateTimePicker";
            this.Size = new System.Drawing.Size(278, 24);
            this.Load += new System.EventHandler(this.AdaDateTimePicker_Load);
            this.Leave += new System.EventHandler(this.AdaDateTimePicker_Leave);
            this.MouseLeave += new System.EventHandler(this.AdaDateTimePicker_MouseLeave);
            this.Resize += new System.EventHandler(this.AdaDateTimePicker_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Private Member
        /// <summary>
        /// Used for display only; TryParseValue parses the text with the shorter "dd/MM/yyyy"
        /// pattern.
        /// </summary>
        private string CustomFormat = "dd/MM/yyyy HH:mm:ss";
        #endregion

        #region Constructors
        public AdaDateTimePicker()
        {
            InitializeComponent();
            this._aaVisibleText = true;

            dropdown.dtp.DateSelected += dtp_DateSelected;

            this.Font = GetEditorFont();
            lblLabel.Font = GetLabelFont();
            mtxt.Font = GetTextFont();
        }
        #endregion

        #region Properties
        public event aaDateChangedHandler aaDateChanged;
        public override string Text
        {
            get { return Label; }
            set { Label = value; }
        }
        #endregion
        /// <summary>
        /// True only when the direct parent is an AdaGrid; DoNext uses it to hand focus back to the
        /// grid.
        /// </summary>
        private bool IsInGrid => this.Parent != null && this.Parent is AdaGrid;
        /// <summary>
        /// Thuộc tính cho biết có hiển thị hay không hiển thị aaText
        /// </summary>
        public bool aaVisibleText
        {
            get { return this._aaVisibleText; }
            set
            {
                this._aaVisibleText = value;
                this.mtxt.Visible = this._aaVisibleText;
                this.btnDropDown.Enabled = this._aaVisibleText;
            }
        }

        /// <summary>
        /// Thuộc tính mô tả chiều ngang của Label
        /// </summary>
        public override int aaLabelWidth
        {
            get { return base.aaLabelWidth; }
            set
            {
                base.aaLabelWidth = value;
                SetControlLocation();
            }
        }

        /// <summary>
        /// Ngày đang chọn hiện tại
        /// </summary>
        public SelectionRange aaSeSelectionRange
        {
            get { return dropdown.dtp.SelectionRange; }
            set { dropdown.dtp.SelectionRange = value; }
        }



        /// <summary>
        /// Thuộc tính cho biết kiểm soát có rỗng hay không
        /// True : Rỗng
        /// False: Không rỗng
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Any time on 1900-01-01 counts as empty, because only the yyyyMMdd form is
                // compared. For example, 08:30 on that day is treated the same as
                // DateTime.MinValue.
                return ((this._aaValue == DateTime.MinValue) || (this._aaValue == DateTime.MaxValue) || StringUtils.IsEqual("19000101", this._aaValue.ToString("yyyyMMdd")));
            }
        }

        /// <summary>
        /// Giá trị cho Sql
        /// </summary>
        public string SqlValue
        {
            // An empty control yields the SQL form of the current moment rather than a null.
            get { return !this.IsEmpty ? TalriRo.DateUtils.SqlValue(this.Value) : TalriRo.DateUtils.SqlValue(DateTime.Now); }
        }

        /// <summary>
        /// Trả về kiểu dữ liệu thích hợp của value để đặt vào WHERE
        /// </summary>
        public override object GetValue()
        {
            if (this.IsEmpty)
            {
                // Empty dates become DBNull so callers can pass them straight to the database as
                // null.
                return DBNull.Value;
            }

            return this.Value;
        }

        /// <summary>
        /// Định nghĩa cho thuộc tính _Value
        /// Cho biết giá trị đang nhập trên control
        /// </summary>
        public DateTime Value
        {
            get { return this._aaValue; }
            set
            {
                // When set from a worker thread, the assignment is marshalled to the UI thread
                // with a blocking Invoke, because SetValue writes to the text box.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() => SetValue(value)));
                }
                else
                {
                    SetValue(value);
                }
            }
        }
        private void SetValue(DateTime value)
        {
            this._aaValue = value;
            if (this.IsEmpty)
            {
                // An empty value clears the text rather than showing the 1900 or MinValue date.
                this.mtxt.Text = "";
            }
            else
            {
                this.mtxt.Text = this._aaValue.ToString(this.CustomFormat);
            }
        }

        public DateTime aaValue
        {
            get { return this.Value; }
            set { this.Value = value; }
        }



        /// <summary>
        /// Check textbox rỗng hay không: True :mtxt rỗng,false: mtxt có giá trị
        /// </summary>
        private bool IsTextEmpty
        {
            get
            {
                // Ten characters is the length of a fully typed dd/MM/yyyy date, so any shorter
                // text counts as incomplete. Both sides are evaluated because | is used, not ||.
                return mtxt.Text.Length < 10 | StringUtils.IsEqual("01/01/1900", mtxt.Text);
            }
        }
        protected override void OnSetAllowEdit(bool value)
        {
            mtxt.ReadOnly = !value;
            this.Invalidate();
        }

        #region Private Methods
        /// <summary>
        /// "Thiết lập" Thiết lập các thuộc tính của các control
        /// </summary>
        private void Setup()
        {
            this.dropdown.Visible = false;
            this.dropdown.dtp.Font = new Font("Tahoma", (float)13.0, System.Drawing.FontStyle.Regular);
            // The popup wraps the dropdown control. AutoClose is off, so the popup closes only
            // through Hidedtp or the Leave handler.
            this.popup = new Custom.SydaraDropdown.PopupEditor(this.dropdown);
            this.popup.AutoClose = false;
            this.popup.Size = dropdown.Size;
            this.mtxt.BackColor = System.Drawing.Color.White;

            this.Invalidate();
            if (this.mtxt.Text.Length < 10)
            {
                this.mtxt.SelectionStart = 0;
            }
            else
            {
                // With a complete date, the caret is placed one past the current selection length.
                this.mtxt.SelectionStart = (this.mtxt.SelectionLength + 1);
            }
        }


        /// <summary>
        /// Thủ tục lấy ngày được chọn bên trong dtp
        /// </summary>
        private void Showdtp()
        {
            try
            {
                // A non-editable control never opens the calendar.
                if (!this.allowEdit)
                {
                    return;
                }
                // With incomplete text, the calendar starts on today. Otherwise it starts on the
                // stored value.
                if (this.mtxt.Text.Length < 10)
                {
                    this.dropdown.dtp.SetDate(DateTime.Now);
                }
                else
                {
                    this.dropdown.dtp.SetDate(this._aaValue);
                }

                this.dropdown.dtp.ForeColor = System.Drawing.Color.Blue;
                this.dropdown.dtp.TitleBackColor = System.Drawing.Color.FromArgb(255, 128, 128);
                this.dropdown.dtp.TrailingForeColor = System.Drawing.Color.Purple;
                this.dropdown.dtp.ShowToday = true;
                if (this.IsTextEmpty)
                {
                    // An empty entry is reset to the blank mask layout before the calendar opens.
                    this.mtxt.Text = " /  /    ";
                }
                else
                {
                }
                this.dropdown.dtp.Visible = true;
                this.dropdown.dtp.BringToFront();
                this.dropdown.dtp.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left | AnchorStyles.Right)));
                this.dropdown.dtp.Size = new Size(250, 180);
                this.popup.Size = this.dropdown.dtp.Size;
                this.popup.Invalidate();
                // The popup is shown anchored to the text box, so the calendar appears against the
                // typed field.
                this.popup.Show(mtxt);
                this.dropdown.dtp.Invalidate();
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }

        /// <summary>
        /// Ẩn DropDown
        /// </summary>
        private void Hidedtp()
        {
            try
            {
                // Hidedtp can be reached before Load has created the popup, so a missing popup is
                // treated as nothing to hide.
                if (popup == null)
                {
                    return;
                }
                this.popup.Close();
                this.mtxt.Focus();
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }
        #endregion

        #region Event Handlers
        private void btnDropDown_Click(object sender, EventArgs e)
        {
            try
            {
                // The button toggles the calendar: a second click on an open popup closes it.
                if (this.popup.Visible)
                {
                    this.Hidedtp();
                }
                else
                {
                    this.Showdtp();
                }
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }

        private void dtp_DateSelected(object sender, DateRangeEventArgs e)
        {
            try
            {
                this._aaValue = this.dropdown.dtp.SelectionRange.Start;
                // Only the date comes from the calendar; the time is taken from the clock. For
                // example, picking a day at 14:05:30 stores that day at 14:05:30.
                this._aaValue = this._aaValue.AddHours(DateTime.Now.Hour);
                this._aaValue = this._aaValue.AddMinutes(DateTime.Now.Minute);
                this._aaValue = this._aaValue.AddSeconds(DateTime.Now.Second);
                this.mtxt.Text = this._aaValue.ToString(this.CustomFormat);

                if (this.IsTextEmpty)
                {
                    this.mtxt.Text = " /  /    ";
                }
                if (this.aaDateChanged != null)
                {
                    this.aaDateChanged(sender, e);
                }

                // Focus moves on before the popup closes, and Hidedtp then calls Focus on the text
                // box.
                this.DoNext();
                this.Hidedtp();
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }

        private void AdaDateTimePicker_Load(object sender, EventArgs e)
        {
            try
            {
                // The button width is set to 90% of its height, so a 23-pixel-tall button becomes
                // round(20.7) = 21 pixels wide. SetControlLocation then runs on the next line.
                this.btnDropDown.Width = (int)Math.Round((double)(this.btnDropDown.Height / 100d * 90d));
                this.btnDropDown.BringToFront();

                this.SetControlLocation();

                // The text is filled from any value assigned before the control loaded.
                if (this.IsEmpty)
                {
                    this.mtxt.Text = "";
                }
                else
                {
                    this.mtxt.Text = this._aaValue.ToString(this.CustomFormat);
                }

                this.Setup();
            }
            catch (Exception ex)
            {
                this.LogError(ex);
            }
        }

        private void AdaDateTimePicker_Resize(object sender, EventArgs e)
        {
            this.SetControlLocation();
        }

        private void mtxt_Click(object sender, EventArgs e)
        {
            this.Hidedtp();
        }

        private void mtxt_GotFocus(object sender, EventArgs e)
        {
            if (this.mtxt.Text.Length < 10)
            {
                this.mtxt.SelectionStart = 0;
            }
        }

        private void mtxt_KeyUp(object sender, KeyEventArgs e)
        {
            // A read-only text box ignores navigation keys, so it never pushes focus onward.
            if (this.mtxt.ReadOnly)
            {
                return;
            }

            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    DoNext();
                }
                catch (Exception ex)
                {
                    this.LogError(ex);
                }
            }
            else if (((e.KeyCode == Keys.Tab) | (e.KeyCode == Keys.Right && this.mtxt.SelectionStart >= this.mtxt.Text.Length)) | (e.KeyCode == Keys.Left && this.mtxt.SelectionStart == 0))
            {
                this.DoNext();
            }
        }

        private void mtxt_LostFocus(object sender, EventArgs e)
        {
            if (this.mtxt.Mask.Length >= 12)
            {
                this.mtxt.SelectionStart = (this.mtxt.SelectionLength + 1);
            }
        }

        private void mtxt_Validated(object sender, EventArgs e)
        {
            // Parsing runs only after validation succeeds, so the typed text reaches _aaValue when
            // focus leaves the box.
            this.TryParseValue();
        }
        #endregion
        private void DoNext()
        {
            TalriRo.MainUI.SelectNextControl(this);
            if (IsInGrid)
            {
                // Inside a grid, a Tab keystroke is queued and the grid is focused, so the grid's
                // own navigation advances to the next cell.
                SendKeys.Send("{Tab}");
                this.Parent.Focus();
            }
        }
        protected override void OnLabelChanged()
        {
            this.lblLabel.Text = label;

        }
        protected override void SetControlLocation()
        {
            this.lblLabel.Location = new Point(0, 2);
            if (LabelHorizontal)
            {

                // With the label on its own row, the text box takes the height that remains below
                // it. Its width leaves room for the button.
                mtxt.Location = new Point(0, lblLabel.Bottom);
                mtxt.Height = this.Height - this.LabelHeight;
                mtxt.Width = this.Width - mtxt.Height;
                btnDropDown.Location = new Point(mtxt.Right, lblLabel.Bottom);
                btnDropDown.Height = mtxt.Height;
                btnDropDown.Width = 25;
            }
            else
            {
                btnDropDown.Width = 25;
                // Side by side, the text box starts after the label width. For a 278-pixel-wide
                // control with a 99-pixel label, the text box is 278 - 99 - 25 = 154 wide at x 99,
                // and the button sits at 99 + 154 - 1 = 252.
                if (_aaLabelWidth > 0)
                {
                    mtxt.Width = this.Width - this._aaLabelWidth - this.btnDropDown.Width;
                    mtxt.Location = new Point(this._aaLabelWidth, 0);
                }
                else
                {
                    mtxt.Width = this.Width - this.btnDropDown.Width;
                    mtxt.Location = new Point(0, 0);
                }
                // The button starts one pixel inside the text box's right edge, so their borders
                // overlap.
                btnDropDown.Location = new Point(mtxt.Right - 1, 0);
                mtxt.Height = this.Height - 1;
                btnDropDown.Height = mtxt.Height;
            }
            this.Invalidate();
        }

        /// <summary>
        /// Thử value trên text nếu đúng gán vào ngược lại gán value vào text
        /// </summary>
        private void TryParseValue()
        {
            try
            {
                DateTime dtpMtxt = DateTime.MinValue;
                DateTime dtpValue = DateTime.MinValue;


                //Chuyển giá trị trên Mtxt
                if (!DateTime.TryParseExact(mtxt.Text, "dd/MM/yyyy",
                                                null, System.Globalization.DateTimeStyles.AssumeLocal,
                                                out dtpMtxt))
                {
                    // Unparseable text turns the value into DateTime.MinValue, which IsEmpty
                    // reports as empty and GetValue turns into DBNull. The text itself is left as
                    // typed.
                    this._aaValue = DateTime.MinValue;
                    return;
                }
                //Chuyển giá trị trên _Value
                DateTime.TryParseExact(this._aaValue.ToString("dd/MM/yyyy"), "dd/MM/yyyy",
                                                null, System.Globalization.DateTimeStyles.AssumeLocal,
                                                out dtpValue);

                // Only the date parts are compared. Retyping the same day keeps the stored time,
                // while a different day gets the current time of day.
                if (!dtpMtxt.Equals(dtpValue))
                {
                    this._aaValue = dtpMtxt;
                    this._aaValue = this._aaValue.AddHours(DateTime.Now.Hour);
                    this._aaValue = this._aaValue.AddMinutes(DateTime.Now.Minute);
                    this._aaValue = this._aaValue.AddSeconds(DateTime.Now.Second);
                }

            }
            catch
            {
                try
                {
                    // If parsing threw, the text is restored from the stored value in display
                    // format.
                    mtxt.Text = this._aaValue.ToString(CustomFormat);
                }
                catch (Exception ex)
                {
                    this.LogError(ex);
                }
            }
        }
        public override void OnNewItem(FormEntityEventArgs e)
        {
            if (IsEmpty)
                Value = DateTime.Now;
            EnableControl(true);
        }

        public override void OnViewItem(FormEntityEventArgs e)
        {
            if (IsEmpty)
                Value = DateTime.Now;
            EnableControl(false);
            // Whatever the field holds replaces the default set above.
            Value = TalriRo.Fields.ToDateTime(Field.GetValue(e));
        }

        public override void OnAfterSave(FormEntityEventArgs e)
        {
            EnableControl(false);
        }

        public override void OnEditItem(FormEntityEventArgs e)
        {
            if (IsEmpty)
                Value = DateTime.Now;
            EnableControl(true);
            Value = TalriRo.Fields.ToDateTime(Field.GetValue(e));
        }
        private void EnableControl(bool edit)
        {
            // The button stays visible in every mode; only its Enabled state changes.
            btnDropDown.Visible = true;
            if (edit)
            {
                mtxt.ReadOnly = !AllowEdit;
                btnDropDown.Enabled = AllowEdit;
                // Gray text signals a read-only field in edit mode, matching view mode below.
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
            // Leaving the control closes the calendar, because the popup's AutoClose is off.
            popup.Close();
        }

        private void AdaDateTimePicker_MouseLeave(object sender, EventArgs e)
        {
        }
    }
}
