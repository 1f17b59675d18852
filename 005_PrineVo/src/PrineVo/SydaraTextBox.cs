/*
 * Wraps a caption label and a Metro text box in a single editor control that takes part in the
 * form's entity modes. Key and text events from the inner box are forwarded to the control's own
 * events. SetControlLocation places the label above or beside the box, and property setters that
 * change size or mode call it again. The new, view, edit and after-save hooks set the box's
 * read-only state, load its text from the bound field and run EnableControls. A number-only mode
 * filters keystrokes and reformats the text when focus leaves.
 */
using TalriRo;
using PrineVo.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PrineVo
{
    [DefaultEvent("aaTextChanged")]
    public partial class SydaraTextBox : BaseEditor
    {
        #region Private Fields

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Read by the Enter and MouseDown handlers to clear the selection; MouseDown always resets
        /// it to false.
        /// </summary>
        private bool _aaEnter;

        /// <summary>
        /// Its only use is being reset to false in the KeyUp handler.
        /// </summary>
        private bool isTextChange;

        /// <summary>
        /// Mirrors the inner box's MaxLength so the getter returns the last value set on this
        /// control.
        /// </summary>
        private int maxLength;
        /// <summary>
        /// Mirrors the inner box's Multiline; SetControlLocation reads it through aaMultiline to
        /// pick heights and scroll bars.
        /// </summary>
        private bool multiline;
        private Label lblLabel;
        private MetroFramework.Controls.MetroTextBox txtText;

        #endregion Private Fields

        #region Constructor

        public SydaraTextBox()
        {
            // Must run first: it creates lblLabel and txtText, which every later line and the Text
            // property use.
            InitializeComponent();
            this.Font = FlatGlobalLayout.DefaultTextFont;
            this.lblLabel.Font = FlatGlobalLayout.DefaultLabelFont;
            this.txtText.Font = FlatGlobalLayout.DefaultTextFont;
            this.txtText.Text = "";
            this.txtText.Padding = new Padding(1, 10, 1, 1);
            // Subscribed after InitializeComponent has added both children, so the handler runs
            // only for controls added later. Each time it runs, it reapplies the fonts and the
            // label colour.
            this.ControlAdded += SydaraTextBox_ControlAdded;
        }

        #endregion Constructor

        #region Public Events

        /// <summary>
        /// This and the three key events below are raised from the inner box's handlers, so
        /// subscribers receive the MetroTextBox as sender, not this control.
        /// </summary>
        public event aaTextChangedEventHandler aaTextChanged;

        public event aaKeyPressHandler aaKeyPress;

        public event aaKeyUpHandler aaKeyUp;

        public event aaKeyDownHandler aaKeyDown;
        #endregion Public Events

        #region Public Properties

        [Category("Behavior"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public char PasswordChar
        {
            get
            {
                return this.txtText.PasswordChar;
            }
            set
            {
                this.txtText.PasswordChar = value;
            }
        }

        [Category("Behavior"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public CharacterCasing CharacterCasing
        {
            get
            {
                return this.txtText.CharacterCasing;
            }
            set
            {
                this.txtText.CharacterCasing = value;
            }
        }

        [Category("Behavior"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int MaxLength
        {
            get { return maxLength; }
            // Sets the backing field and the inner box together, so both hold the same limit.
            set
            {  this.txtText.MaxLength= maxLength = value; }
        }

        [Category("Behavior"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public HorizontalAlignment aaTextAlign
        {
            get
            {
                return (HorizontalAlignment)this.txtText.TextAlign;
            }
            set
            {
                txtText.TextAlign = value;
            }
        }

        [Category("Behavior"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool aaMultiline
        {
            get { return multiline; }
            set
            {
                multiline = value;
                txtText.Multiline = value;
                // Switching between single and multi-line changes the box height and scroll bars,
                // so the layout is redone right away.
                SetControlLocation();
            }
        }

        [Category("Behavior")]
        public override int aaLabelWidth
        {
            get => base.aaLabelWidth;
            set
            {
                base.aaLabelWidth = value;
                // When the label sits above the box, the stored width is replaced by the control's
                // full width, and whatever value was passed in is lost.
                if (LabelHorizontal)
                {
                    base.aaLabelWidth = this.Width;
                }
                else
                {
                    SetControlLocation();
                }
            }
        }

        [Category("Behavior"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color aaForeColor
        {
            get { return this.txtText.ForeColor; }
            set
            {
                this.txtText.ForeColor = value;
            }
        }

        /// <summary>Older name of Label (the caption beside the box).</summary>
        [Browsable(false)]
        public string aaLabel { get { return Label; } set { Label = value; } }

        private bool aaReadOnlyValue;

        /// <summary>Always read-only, whatever the form mode: setting it locks the box.</summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool aaReadOnly
        {
            get { return aaReadOnlyValue; }
            // Setting false only clears the stored flag; it does not switch ReadOnly back off.
            set { aaReadOnlyValue = value; if (value) ReadOnly = true; }
        }

        private bool aaOnlyNumberValue;
        private bool onlyNumberHooked;

        /// <summary>Only a number can be typed (digits, one sign, separators).</summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool aaOnlyNumber
        {
            get { return aaOnlyNumberValue; }
            set
            {
                aaOnlyNumberValue = value;
                // The handlers are attached once at most; turning the flag off later leaves them
                // attached, and each one checks the flag and returns.
                if (value && !onlyNumberHooked && txtText != null)
                {
                    onlyNumberHooked = true;
                    txtText.KeyPress += OnlyNumber_KeyPress;
                    txtText.Leave += OnlyNumber_Leave;
                }
            }
        }

        /// <summary>Number format (e.g. "N0", "#,##0.00") applied to a number box when it is left.</summary>
        [Category("Behavior")]
        [DefaultValue(null)]
        public string aaCustomFormat { get; set; }

        private void OnlyNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as Backspace and all digits pass straight through.
            if (!aaOnlyNumberValue || char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar)) return;
            var culture = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            string ch = e.KeyChar.ToString();
            // Accepts the culture's decimal and group separators, and always '-', '.' and ',', in
            // any count and position. Every other character is swallowed by setting Handled.
            if (ch == culture.NumberDecimalSeparator || ch == culture.NumberGroupSeparator || ch == "-" || ch == "." || ch == ",") return;
            e.Handled = true;
        }

        private void OnlyNumber_Leave(object sender, EventArgs e)
        {
            // Does nothing unless number mode is on, a format is set and the box holds non-blank
            // text.
            if (!aaOnlyNumberValue || string.IsNullOrEmpty(aaCustomFormat) || string.IsNullOrWhiteSpace(txtText.Text)) return;
            // NumberStyles.Any under the current culture accepts signs, separators, currency
            // symbols and exponents. Text that does not parse is left as typed.
            if (double.TryParse(txtText.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out double number))
            {
                // Example under en-US: text 1234.56 with format "#,##0.00" becomes "1,234.56". A
                // format string that throws FormatException leaves the text unchanged.
                try { txtText.Text = number.ToString(aaCustomFormat, System.Globalization.CultureInfo.CurrentCulture); }
                catch (FormatException) { }
            }
        }

        public bool IsEmpty => string.IsNullOrEmpty(this.Text);

        /// <summary>
        /// Get Value
        /// </summary>
        /// <returns>Text</returns>
        public override object GetValue()
        {
            return Text;
        }

        /// <summary>
        /// Set Value
        /// </summary>
        /// <param name="value"></param>
        public override void SetValue(object value)
        {
            // A null value clears the box instead of throwing.
            Text = value == null ? "" : value.ToString();
        }

        public override string Text
        {
            get
            {
                // Mono's Control constructor reads Text (CreateParams) before the inner box exists.
                return txtText != null ? txtText.Text : base.Text;
            }
            set
            {
                // Writes straight to the inner box, which raises its TextChanged and so this
                // control's aaTextChanged.
                txtText.Text = value;
            }
        }

        /// <summary>
        /// True when the box is locked and already holds text.
        /// </summary>
        public bool IsAutoID => this.txtText.ReadOnly && !IsEmpty;

        #endregion Public Properties

        private void SydaraTextBox_ControlAdded(object sender, ControlEventArgs e)
        {
            txtText.Font = GetTextFont();
            lblLabel.Font = GetLabelFont();
            lblLabel.ForeColor = FlatGlobalLayout.PrimaryColor;
        }

        protected override void OnSetAllowEdit(bool value)
        {
            // Editing rights map to the inverse of the inner box's read-only state; Invalidate
            // repaints the control.
            this.txtText.ReadOnly = !value;
            this.Invalidate();
        }


        #region Public Methods

        public int GetExcelRowOffset()
        {
            // Interprets the text either as a single number or as "start:end" and returns end
            // minus start, never below zero.
            var number = Text;
            if (String.IsNullOrEmpty(number))
            {
                return 0;
            }
            try
            {
                if (!number.Contains(":"))
                {
                    // Text without a colon is converted by Fields.ToInt alone and returned without
                    // the clamp.
                    return Fields.ToInt(number);
                }

                // Only the first two parts are read; a text like "5" plus colon with nothing after
                // gives an empty second part.
                var numbers = number.Split(':');
                int prefix = Fields.ToInt(numbers[0]);
                int col;
                // When the converter does not give a positive number, the first run of digits is
                // parsed with invariant digits; for "A5" that is 5.
                if (!(prefix > 0))
                {
                    try
                    {
                        prefix = int.Parse(Regex.Match(numbers[0], @"\d+").Value, NumberFormatInfo.InvariantInfo);
                    }
                    catch (Exception ex)
                    {
                        // A part with no digits makes int.Parse fail on the empty match. The error
                        // is logged and the converter's value is kept.
                        LogError(ex);
                    }
                }
                col = Fields.ToInt(numbers[1]);
                if (!(col > 0))
                {
                    try
                    {
                        col = int.Parse(Regex.Match(numbers[1], @"\d+").Value, NumberFormatInfo.InvariantInfo);
                    }
                    catch (Exception ex)
                    {
                        LogError(ex);
                    }
                }
                int max = col - prefix;
                // Example: start 5 and end 20 give 15. End 5 and start 20 give -15, which is
                // clamped to 0.
                return max <= 0 ? 0 : max;
            }
            catch (Exception ex)
            {
                LogError(ex);
                return 0;
            }
        }

        public bool IsValidNhapMa(ref string msg)
        {
            var value = Text;
            // Empty text is valid exactly when the editor allows null, and msg is left untouched
            // in that case.
            if (String.IsNullOrEmpty(value)) return aaAllowNull;
            // The rule check decides validity and may write its reason into msg through the ref
            // parameter.
            return StringUtils.KiemTraQuyTacNhapMaChuongTrinh(Text, ref msg);
        }
        #endregion Public Methods

        #region Protected Methods

        protected override void SetControlLocation()
        {
            // The label sits above the box at full width, and the box fills the height beneath it.
            if (LabelHorizontal)
            {
                lblLabel.Width = this.Width;
                lblLabel.Height = LabelHeight;
                lblLabel.Location = new Point(1, 1);
                this.txtText.Width = this.Width;
                txtText.Location = new Point(0, lblLabel.Bottom);
                // Example: Height 60 and LabelHeight 20 give a box 39 high; the last pixel is left
                // free.
                this.txtText.Height = this.Height - this.LabelHeight - 1;

                if (aaMultiline)
                {
                    this.txtText.ScrollBars = ScrollBars.Both;
                }
                else
                {
                    this.txtText.ScrollBars = ScrollBars.None;
                }
            }
            else
            {
                lblLabel.Location = new Point(2, 2);
                // The label sits to the left; a positive aaLabelWidth reserves that many pixels
                // before the box, otherwise the box takes the whole width.
                if (aaLabelWidth > 0)
                {
                    txtText.Width = this.Width - aaLabelWidth;
                    txtText.Location = new Point(aaLabelWidth, 0);
                }
                else
                {
                    txtText.Width = this.Width;
                    txtText.Location = new Point(0, 0);
                }

                if (aaMultiline == true)
                {
                    // A multi-line box fills the full height minus one pixel; a single-line box is
                    // fixed at 26 pixels.
                    this.txtText.Height = this.Height - 1;
                    this.txtText.Location = new Point(aaLabelWidth, 0);
                    txtText.ScrollBars = ScrollBars.Both;
                }
                else
                {
                    this.txtText.ScrollBars = ScrollBars.None;
                    this.txtText.Height = 26;
                }
            }
        }

        protected override void OnLabelChanged()
        {
            // Copies the base label text into the visible caption.
            lblLabel.Text = label;
        }
        #endregion Protected Methods

        #region Private Methods

        private void AdaTextBox_Load(object sender, EventArgs e)
        {
            // Layout runs again on Load, once the final size from the designer or parent is known.
            SetControlLocation();
            if (LabelHorizontal)
            {
                this.BackColor = Color.White;
            }
            this.txtText.BackColor = Color.White;
        }

        private void txtText_Enter(object sender, EventArgs e)
        {
            // Only clears the selection when the flag is set; otherwise focus keeps the box's
            // default selection.
            if (!_aaEnter)
            {
            }
            else
                this.txtText.SelectionLength = 0;
        }

        private void txtText_TextChanged(object sender, EventArgs e)
        {
            if (aaTextChanged != null)
            {
                aaTextChanged(sender, e);
            }
        }

        private void txtText_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (aaKeyPress != null)
            {
                aaKeyPress(sender, e);
            }
        }

        private void txtText_MouseDown(object sender, MouseEventArgs e)
        {
            if (_aaEnter)
            {
                this.txtText.SelectionLength = 0;
            }
            _aaEnter = false;
        }

        private void txtText_KeyDown(object sender, KeyEventArgs e)
        {
            if (aaKeyDown != null)
            {
                aaKeyDown(sender, e);
            }
        }

        private void txtText_KeyUp(object sender, KeyEventArgs e)
        {
            if (aaKeyUp != null)
            {
                aaKeyUp(sender, e);
            }
            if (isTextChange)
            {
                isTextChange = false;
            }

            try
            {
                // Return moves focus to the next control only in single-line mode, so a multi-line
                // box keeps Return for new lines.
                if (e.KeyCode == Keys.Return && aaAcceptNextControl && !txtText.Multiline)
                    SetNextControl(this);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private void txtText_Leave(object sender, EventArgs e)
        {
        }

        private void txtText_Validated(object sender, EventArgs e)
        {
        }
        #endregion Private Methods
        public void AddSuggestSource(List<string> sources)
        {
            // Each call replaces any earlier suggestion list with a new collection built from
            // sources.
            this.txtText.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.txtText.AutoCompleteSource = AutoCompleteSource.CustomSource;
            AutoCompleteStringCollection StringCol = new AutoCompleteStringCollection();
            StringCol.AddRange(sources.ToArray());
            this.txtText.AutoCompleteCustomSource = StringCol;
        }

        public override void OnNewItem(FormEntityEventArgs e)
        {
            // A new record is editable only if AllowEdit permits. The control named txtMaCNBP is
            // prefilled from the current user instead of the entity.
            txtText.ReadOnly = !AllowEdit;
            if ("txtMaCNBP".Equals(this.Name))
                Text = CurrentUser.MaCNBP;
            else
                BindValue(e);
            EnableControls(true);
        }

        public override void OnViewItem(FormEntityEventArgs e)
        {
            // View mode locks the box whatever AllowEdit says.
            txtText.ReadOnly = true;
            BindValue(e);
            EnableControls(false);
        }

        public override void OnAfterSave(FormEntityEventArgs e)
        {
            // After saving, the box is locked without rebinding, so the saved text stays on
            // screen.
            txtText.ReadOnly = true;
            EnableControls(false);
        }

        public override void OnEditItem(FormEntityEventArgs e)
        {
            txtText.ReadOnly = !AllowEdit;
            BindValue(e);
            EnableControls(true);
        }

        void BindValue(FormEntityEventArgs e)
        {
            // Text is replaced only when the entity has this field's column; otherwise the
            // previous text remains. A null value becomes an empty string.
            if (Field.HasColumn(e))
            {
                Text = Field.GetValue(e)?.ToString() ?? "";
            }
        }
        /// <summary>
        /// Returns the collected message text. For any control not named txtID2 the result is
        /// always an empty string.
        /// </summary>
        public string ValidateOnSave()
        {
            string msg = "";
            if ("txtID2".Equals(this.Name))
            {
                if (string.IsNullOrEmpty(Text))
                {
                    // The rule check below still runs on the empty text and may append its own
                    // message to msg.
                    msg += "Chưa nhập mã phiếu.\r\n";                    
                }
                if (StringUtils.KiemTraQuyTacNhapMaChuongTrinh(Text, ref msg))
                {
                    return msg;
                }
            }
            return msg;
        }

        void EnableControls(bool edit)
        {
            // This named control is always forced read-only and refilled from the current user
            // when empty, whatever the mode.
            if ("txtMaCNBP".Equals(this.Name))
            {
                AllowEdit = false;
                txtText.ReadOnly = true;
                if (string.IsNullOrEmpty(this.txtText.Text))
                {
                    this.txtText.Text = CurrentUser.MaCNBP;
                }
            }
            if (edit && AllowEdit)
            {
                this.lblLabel.ForeColor = SystemColors.ActiveCaptionText;
            }
            else
            {
                this.lblLabel.ForeColor = SystemColors.ActiveCaptionText;
            }
        }

        #region Component Designer generated code


        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLabel = new System.Windows.Forms.Label();
            this.txtText = new MetroFramework.Controls.MetroTextBox();
            this.SuspendLayout();
            // 
            // lblLabel
            // 
            this.lblLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLabel.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.lblLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblLabel.Location = new System.Drawing.Point(0, 3);
            this.lblLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblLabel.Size = new System.Drawing.Size(88, 18);
            this.lblLabel.TabIndex = 1;
            this.lblLabel.Text = "label1";
            this.lblLabel.EnabledChanged += new System.EventHandler(this.lblDropdown_EnabledChanged);
            // 
            // txtText
            // 
            this.txtText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.txtText.CustomButton.Image = null;
            this.txtText.CustomButton.Location = new System.Drawing.Point(185, 1);
            this.txtText.CustomButton.Name = "";
            this.txtText.CustomButton.Size = new System.Drawing.Size(23, 23);
            this.txtText.CustomButton.Style = MetroFramework.MetroColorStyle.Red;
            this.txtText.CustomButton.TabIndex = 1;
            this.txtText.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtText.CustomButton.UseSelectable = true;
            this.txtText.CustomButton.Visible = false;
            this.txtText.Lines = new string[0];
            this.txtText.Location = new System.Drawing.Point(93, 0);
            this.txtText.Margin = new System.Windows.Forms.Padding(0);
            this.txtText.MaxLength = 32767;
            this.txtText.Name = "txtText";
            this.txtText.PasswordChar = '\0';
            this.txtText.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtText.SelectedText = "";
            this.txtText.SelectionLength = 0;
            this.txtText.SelectionStart = 0;
            this.txtText.ShortcutsEnabled = true;
            this.txtText.Size = new System.Drawing.Size(209, 25);
            this.txtText.TabIndex = 2;
            this.txtText.UseSelectable = true;
            this.txtText.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtText.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtText.TextChanged += new System.EventHandler(this.txtText_TextChanged);
            this.txtText.Enter += new System.EventHandler(this.txtText_Enter);
            this.txtText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtText_KeyDown);
            this.txtText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtText_KeyPress);
            this.txtText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtText_KeyUp);
            this.txtText.Leave += new System.EventHandler(this.txtText_Leave);
            this.txtText.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtText_MouseDown);
            this.txtText.Validated += new System.EventHandler(this.txtText_Validated);
            // 
            // SydaraTextBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblLabel);
            this.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.Name = "SydaraTextBox";
            this.Size = new System.Drawing.Size(301, 25);
            this.Load += new System.EventHandler(this.AdaTextBox_Load);
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code

        private void lblDropdown_EnabledChanged(object sender, EventArgs e)
        {
            // Keeps the label's colour and font unchanged when it is enabled or disabled, instead
            // of taking the disabled look.
            lblLabel.ForeColor = SystemColors.ActiveCaptionText;
            lblLabel.Font = GetLabelFont();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Frees the designer container, when one was created, before the base control releases
            // its own resources.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
