/*
 * A WinForms numeric input control that pairs a label with a Metro text box. Values come in
 * through IntValue, NumValue, SetValue, Text or the form-entity callbacks, which all reach Format
 * and so FormatString. Values go out by parsing the box text again. WithSymbols reads the
 * separator settings at runtime Load, and FormatNumber needs them when it runs on Validated.
 * SetControlLocation redoes the layout on Load, Resize, label-width and HideLabel changes. Key and
 * click events from the inner box are raised again as the aa/ad events, and KeyUp can regroup the
 * digits as the user types.
 */
using TalriRo;
using PrineVo.Controls;
using MetroFramework.Controls;
using System.ComponentModel;
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
    [DefaultEvent("aaTextChanged")]
    public partial class SydaraNumber : BaseEditor
    {
        private bool _hideLabel;
        private AdaTxtFormat _FormatType = AdaTxtFormat.SoLuong;
        private bool _aaEnter;
        /// <summary>
        /// Index of the minus sign in the box text, or -1 when there is none; recomputed by KeyUp
        /// and FormatNumber before each use.
        /// </summary>
        private int PosDauTru;
        /// <summary>
        /// Index of the decimal separator string in the box text, or -1; set by FormatNumber.
        /// </summary>
        private int PosThapPhan;
        /// <summary>
        /// Set by every TextChanged and cleared on KeyUp while editing is allowed.
        /// </summary>
        private bool isTextChange;
        /// <summary>
        /// Caret position captured on KeyPress; FormatNumber advances it past digits and inserted
        /// group separators and clamps it to the text length.
        /// </summary>
        private int indexSelectionStart;
        /// <summary>
        /// Last typed character as a string, starting as "0"; FormatNumber compares it with "0" so
        /// that a trailing fractional zero survives.
        /// </summary>
        private string KySo;
        private string defaultCustomFormat = "##,##0.##";
        /// <summary>
        /// Makes SetFormatType infer the format from the control name only once per instance.
        /// </summary>
        private bool HasSetFormatType = false;
        private Label lblLabel;
        private MetroTextBox txtText;
        private IContainer components = null;

        public SydaraNumber()
        {
            InitializeComponent();
            this.PosDauTru = -1;
            this.PosThapPhan = -1;
            this.isTextChange = false;
            this.indexSelectionStart = 0;
            // InitializeComponent has already run, so this replaces the designer's limit of 32767
            // characters.
            this.txtText.MaxLength = 20;
            this.KySo = "0";
            this._aaEnter = false;
            this.txtText.Click += TxtText_Click;
            this.lblLabel.Click += LblDropdown_Click;
            // Subscribed after InitializeComponent has added both children, so it fires only for
            // controls added later.
            this.ControlAdded += SydaraNumber_ControlAdded;
            this.Font = FlatGlobalLayout.DefaultTextFont;
            this.lblLabel.Font = FlatGlobalLayout.DefaultLabelFont;
            this.txtText.Font = FlatGlobalLayout.DefaultTextFont;
        }

        #region "Property"
        private string DauTru
        {
            get { return "-"; }
        }

        /// <summary>
        /// The next four separator members stay null or default until WithSymbols runs at runtime
        /// Load; designer instances never set them.
        /// </summary>
        private string PhanTachPhanNgan { get; set; }

        private string PhanTachPhanThapPhan { get; set; }

        private char CharPhanTachPhanThapPhan { get; set; }

        private char CharPhanTachPhanNgan { get; set; }

        /// <summary>
        /// The setter only stores the value: text already in the box keeps its old formatting until
        /// the next value is assigned through Text, IntValue, NumValue or SetValue.
        /// </summary>
        [DefaultValue(AdaTxtFormat.SoLuong)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public AdaTxtFormat FormatType
        {
            get { return _FormatType; }

            set { _FormatType = value; }
        }

        /// <summary>
        /// Picks the format by type: Tien uses the money setting, SoLuong uses the quantity
        /// setting, and any other type uses CustomFormat if it is non-empty, else "##,##0.##". For
        /// example, 1234.5 under the fallback becomes "1,234.5" in a culture that groups with a
        /// comma and uses a period for decimals.
        /// </summary>
        private string FormatString
        {
            get
            {
                if (FormatType == AdaTxtFormat.Tien)
                {
                    return ThamSoHeThong.FormatNumThanhTien;
                }
                else if (FormatType == AdaTxtFormat.SoLuong)
                {
                    return ThamSoHeThong.FormatNumSoLuong;
                }
                else if (!string.IsNullOrEmpty(CustomFormat))
                {
                    return CustomFormat;
                }
                return defaultCustomFormat;
            }
        }

        /// <summary>
        /// Read only when FormatType is neither Tien nor SoLuong.
        /// </summary>
        [DefaultValue((string)null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string CustomFormat { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public HorizontalAlignment aaTextAlign
        {
            get { return this.txtText.TextAlign; }
            set { this.txtText.TextAlign = value; }
        }

        /// <summary>
        /// The getter parses the current box text; the setter widens the int to double and formats
        /// it with FormatString. If formatting throws, the error is logged and the box shows "0".
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int IntValue
        {
            get
            {
                return this.txtText.Text.ToInt();
            }
            set
            {
                try
                {
                    this.txtText.Text = Format(value);
                }
                catch (Exception exc)
                {
                    this.LogError(exc);
                    this.txtText.Text = "0";
                }
            }
        }

        /// <summary>
        /// The getter goes through GetDouble, so empty text or "0" gives 0 without parsing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public double NumValue
        {
            get
            {
                return GetDouble();
            }
            set
            {
                try
                {
                    this.txtText.Text = Format(value);
                }
                catch (Exception exc)
                {
                    this.LogError(exc);
                    this.txtText.Text = "0";
                }
            }
        }

        protected override void OnSetAllowEdit(bool value)
        {
            this.txtText.ReadOnly = !value;
            this.Invalidate();
        }
        /// <summary>
        /// Reads the inner box through the Text override, so a box showing "0" does not count as
        /// empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(this.Text);
            }
        }

        public override string Text
        {
            get
            {
                try
                {
                    // Mono's Control constructor reads Text (CreateParams) before the inner box
                    // exists.
                    return this.txtText != null ? this.txtText.Text : base.Text;
                }
                catch (Exception exc)
                {
                    this.LogError(exc);
                    return "0";
                }
            }
            // Assigned strings are parsed and reformatted rather than stored as typed, so setting
            // "1234" shows the FormatString form. Null becomes "0".
            set
            {
                if (value == null)
                {
                    this.txtText.Text = "0";
                }
                else
                {
                    try
                    {
                        this.txtText.Text = FormatText(value);
                    }
                    catch (Exception exc)
                    {
                        LogError(exc);
                        this.txtText.Text = "0";
                    }
                }
            }
        }

        public override int aaLabelWidth
        {
            get
            {
                return base.aaLabelWidth;
            }
            // In side-by-side layout, a width below 5 switches the label to hidden, and nothing
            // here switches it back. In stacked (horizontal) layout, the stored width is forced to
            // the control's Width whatever value was passed, and no relayout happens here.
            set
            {
                base.aaLabelWidth = value;
                if (value < 5 && !LabelHorizontal)
                {
                    _hideLabel = true;
                }
                if (LabelHorizontal)
                {
                    base.aaLabelWidth = Width;
                }
                else
                {
                    SetControlLocation();
                }
            }
        }

        [DefaultValue(false)]
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool HideLabel
        {
            get
            {
                return this._hideLabel;
            }
            set
            {
                // Returning on an unchanged value avoids a needless relayout and repaint.
                if (this._hideLabel == value)
                {
                    return;
                }
                this._hideLabel = value;
                SetControlLocation();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Hiding applies only to side-by-side layout; a stacked label stays visible.
        /// </summary>
        private bool EffectiveHideLabel
        {
            get
            {
                return !LabelHorizontal && HideLabel;
            }
        }

        /// <summary>
        /// Horizontal offset of the text box. With aaLabelWidth 90 and no hiding, the box starts at
        /// x=90; when hidden, it starts at 0.
        /// </summary>
        private int VisibleLabelWidth
        {
            get
            {
                return EffectiveHideLabel ? 0 : aaLabelWidth;
            }
        }

        public Color aaForeColor
        {
            get { return this.txtText.ForeColor; }
            set { this.txtText.ForeColor = value; }
        }

        #endregion

        #region "Event"

        public event aaTextChangedEventHandler aaTextChanged;
        public event adClickEventHandler adClick;
        public event aaKeyPressHandler aaKeyPress;
        public event aaKeyUpHandler aaKeyUp;
        public event aaKeyDownHandler aaKeyDown;

        /// <summary>
        /// Reapplies the base-class fonts and the primary label color whenever a child is added
        /// after construction.
        /// </summary>
        private void SydaraNumber_ControlAdded(object sender, ControlEventArgs e)
        {
            this.Font = GetTextFont();
            this.txtText.Font = GetTextFont();
            this.lblLabel.Font = GetLabelFont();
            this.lblLabel.ForeColor = FlatGlobalLayout.PrimaryColor;
        }

        /// <summary>
        /// Forwards clicks only at runtime, with the inner label as sender rather than this
        /// control.
        /// </summary>
        private void LblDropdown_Click(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
            }
            else
                this.adClick?.Invoke(sender, e);
        }

        private void TxtText_Click(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
            }
            else
                this.adClick?.Invoke(sender, e);
        }

        /// <summary>
        /// Separators are loaded only outside the designer, which is why the Validated handler
        /// checks PhanTachPhanThapPhan for null.
        /// </summary>
        private void AdaTextBox_Load(object sender, EventArgs e)
        {
            SetControlLocation();
            if (LabelHorizontal)
            {
                BackColor = Color.White;
            }

            this.txtText.BackColor = Color.White;
            if (this.DesignMode)
            {
            }
            else
                this.WithSymbols();
        }

        /// <summary>
        /// Fluent setter that switches to Custom. WithCustomFormat("0.000") makes a value of 2
        /// display as "2.000".
        /// </summary>
        public SydaraNumber WithCustomFormat(string format)
        {
            FormatType = AdaTxtFormat.Custom;
            CustomFormat = format;
            return this;
        }
        public override object GetValue()
        {
            return GetDouble();
        }
        /// <summary>
        /// Regroups the digits in a tool strip box. Empty text is left alone. Otherwise the text is
        /// converted to decimal and formatted through StringUtils.Format with "#,###0". The caret
        /// moves one place right of where it was. Any conversion or formatting error is swallowed
        /// and the text stays unchanged.
        /// </summary>
        public static void FormatNumber(ToolStripTextBox ctr)
        {
            try
            {
                if (ctr.Text == "")
                {
                    return;
                }

                int selectionStart = ctr.SelectionStart;
                decimal num = Convert.ToDecimal(ctr.Text);
                ctr.Text = StringUtils.Format("{0:#,###0}", new object[1] { num });
                ctr.SelectionStart = selectionStart + 1;
            }
            catch
            {
            }
        }

        public override void SetValue(object value)
        {
            try
            {
                this.txtText.Text = Format(value.ToDouble());
            }
            catch (Exception exc)
            {
                this.LogError(exc);
                this.txtText.Text = "0";
            }
        }

        public double GetDouble()
        {
            // Empty text or a literal "0" returns 0 without calling the parser.
            if (string.IsNullOrEmpty(txtText.Text) || "0".Equals(txtText.Text))
            {
                return 0;
            }

            return txtText.Text.ToDouble();
        }

        public string ToCurrency()
        {
            // Uses a fixed "#,##0" pattern whatever FormatType is.
            return StringUtils.FormatCurrency(GetDouble(), "#,##0");
        }
        /// <summary>
        /// Parses the box text directly, with no empty-text shortcut like the one in GetDouble.
        /// </summary>
        public decimal GetDecimal()
        {
            return this.txtText.Text.ToDecimal();
        }

        public void WithSymbols()
        {
            string ts_phan_tach_phan_ngan = ThamSoHeThong.FormatDinhDangHangNgan;
            string ts_phan_tach_phan_thap_phan = ThamSoHeThong.FormatDinhDangThapPhan;

            this.PhanTachPhanNgan = ts_phan_tach_phan_ngan;
            this.PhanTachPhanThapPhan = ts_phan_tach_phan_thap_phan;
            // char.Parse throws unless the setting is exactly one character, so a null or
            // multi-character setting falls back to '.' for decimals and ',' for thousands. The
            // string forms are still stored unchanged.
            this.CharPhanTachPhanThapPhan = ParseChar(ts_phan_tach_phan_thap_phan, '.');
            this.CharPhanTachPhanNgan = ParseChar(ts_phan_tach_phan_ngan, ',');
        }

        private char ParseChar(string s, char def)
        {
            try
            {
                return char.Parse(s);
            }
            catch
            {
                return def;
            }
        }
        #endregion

        #region "Control event"
        /// <summary>
        /// There are three layouts. The two named instances hide the label and let the box fill the
        /// control. Stacked layout puts a full-width label on top and the box below it, filling the
        /// remaining height. Otherwise the label sits at the left, and the box starts at
        /// VisibleLabelWidth and fills the rest. With Width 301 and a label width of 90, the box is
        /// at x=90 and 211 wide.
        /// </summary>
        protected override void SetControlLocation()
        {
            if (this.Name == "txtTienThue" || this.Name == "txtTienCKMaster")
            {
                this.lblLabel.Visible = false;
                this.txtText.Width = this.Width;
                this.txtText.Location = new Point(0, 0);
                this.txtText.ScrollBars = ScrollBars.None;
                this.txtText.Height = this.Height;
                // The height is pinned to 26 in this branch and the side-by-side one, but not in
                // stacked layout, which sizes the box from the current Height.
                this.Size = new Size(this.Width, 26);
            }
            else if (LabelHorizontal)
            {
                this.lblLabel.Visible = true;
                this.lblLabel.Width = Width;
                this.lblLabel.Height = LabelHeight;
                this.lblLabel.Location = new Point(1, 1);
                this.txtText.Width = Width;
                this.txtText.Location = new Point(0, lblLabel.Bottom);
                this.txtText.Height = Height - lblLabel.Bottom - 1;
                this.txtText.ScrollBars = ScrollBars.None;
            }
            else
            {
                this.lblLabel.Visible = !EffectiveHideLabel && aaLabelWidth > 0;
                this.lblLabel.Location = new Point(2, 2);
                if (VisibleLabelWidth > 0)
                {
                    this.txtText.Width = Width - VisibleLabelWidth;
                    this.txtText.Location = new Point(VisibleLabelWidth, 0);
                }
                else
                {
                    this.txtText.Width = Width;
                    this.txtText.Location = new Point(0, 0);
                }
                this.txtText.ScrollBars = ScrollBars.None;
                this.txtText.Height = Height;
                this.Size = new Size(this.Width, 26);
            }
        }

        /// <summary>
        /// SetControlLocation may set Size again; when the height is already 26 the size does not
        /// change, so relayout does not repeat.
        /// </summary>
        private void AdaTextBox_Resize(object sender, EventArgs e)
        {
            SetControlLocation();
            this.Invalidate();
        }

        /// <summary>
        /// Follows the same visibility rule as SetControlLocation, so the label appears in stacked
        /// layout or when it has a width and is not hidden. The two named instances keep a blank,
        /// hidden label.
        /// </summary>
        protected override void OnLabelChanged()
        {
            if (this.Name == "txtTienThue" || this.Name == "txtTienCKMaster")
            {
                this.lblLabel.Text = "";
                this.lblLabel.Visible = false;
            }
            else
            {
                this.lblLabel.Text = this.label;
                this.lblLabel.Visible = LabelHorizontal || (!EffectiveHideLabel && this.aaLabelWidth > 0);
            }
        }

        private void txtText_Enter(object sender, EventArgs e)
        {
            // Select-all on entry happens only while _aaEnter is set; MouseDown clears it.
            if (!this._aaEnter)
            {
                return;
            }

            this.txtText.SelectAll();
        }
   
        /// <summary>
        /// Exceptions thrown by aaTextChanged subscribers are logged here instead of reaching the
        /// text box.
        /// </summary>
        private void txtText_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.isTextChange = true;
                this.aaTextChanged?.Invoke(sender, e);
            }
            catch (Exception exc)
            {
                this.LogError(exc);
            }
        }

        /// <summary>
        /// Subscribers see the key first; the character and the caret position are recorded either
        /// way, for FormatNumber to use later.
        /// </summary>
        private void txtText_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.aaKeyPress?.Invoke(sender, e);
            this.KySo = Convert.ToString(e.KeyChar);
            this.indexSelectionStart = this.txtText.SelectionStart;
        }
        private void txtText_MouseDown(object sender, MouseEventArgs e)
        {
            if (this._aaEnter)
            {
                this.txtText.SelectAll();
            }

            this._aaEnter = false;
        }

        private void txtText_KeyDown(object sender, KeyEventArgs e)
        {
            this.aaKeyDown?.Invoke(sender, e);
        }

        /// <summary>
        /// After raising aaKeyUp, the handler may regroup the digits and may move focus on Return.
        /// </summary>
        private void txtText_KeyUp(object sender, KeyEventArgs e)
        {
            this.aaKeyUp?.Invoke(sender, e);
            if (AllowEdit)
            {
                if (isTextChange)
                {
                    isTextChange = false;
                }
            }
            try
            {
                // Regrouping happens only when: FormatString has no '.' after position 0; any
                // minus sign is absent or leading; the text has at least two characters; and the
                // thousands setting is ",". For example, "12345" parses to 12345 and is shown as
                // "12,345" with en-US N0, and the caret jumps to the end. The parse uses
                // AllowThousands alone, which accepts no sign, so "-12" throws here and is only
                // logged.
                int num = FormatString.IndexOf(".");
                this.PosDauTru = this.txtText.Text.IndexOf(this.DauTru);
                if (num < 1 && this.PosDauTru < 1 && this.txtText.Text.Length >= 2 && PhanTachPhanNgan.Equals(","))
                {
                    CultureInfo culInfor = new CultureInfo("en-US");
                    double arg = double.Parse(this.txtText.Text, NumberStyles.AllowThousands);
                    this.txtText.Text = string.Format(culInfor, "{0:N0}", arg);
                    this.txtText.Select(this.txtText.Text.Length, 0);
                }
            }
            catch (Exception exc)
            {
                this.LogError("SydaraNumber[{0}] error: {1}", this.Name, exc);
            }

            // Return moves focus on only when aaAcceptNextControl is set.
            if (e.KeyCode == Keys.Return && this.aaAcceptNextControl)
            {
                this.SetNextControl(this);
            }
        }

        /// <summary>
        /// Round-trips the current box text: it is parsed and then formatted with FormatString.
        /// </summary>
        private string FormatText()
        {
            return this.Format(this.txtText.Text.ToDouble());
        }

        private string FormatText(string val)
        {
            return this.Format(val.ToDouble());
        }

        private string Format(double val)
        {
            return val.ToString(FormatString);
        }

        /// <summary>
        /// Reformats the text after validation and moves the caret along. There are four cases,
        /// depending on whether a minus sign and a decimal separator are present. Each case
        /// requires at least two characters, and each clamps indexSelectionStart to the text
        /// length. The block is checked, but the caret increments are marked unchecked.
        /// </summary>
        private void FormatNumber()
        {
            this.PosDauTru = this.txtText.Text.IndexOf(this.DauTru);
            this.PosThapPhan = this.txtText.Text.IndexOf(this.PhanTachPhanThapPhan);
            checked
            {
                // The difference is zero when both indexes are -1, meaning the text has neither a
                // minus sign nor a decimal separator.
                if (this.PosThapPhan - this.PosDauTru == 0)
                {
                    if (this.txtText.Text.Length >= 2)
                    {
                        this.txtText.Text = this.FormatText();
                        this.txtText.SelectionStart = unchecked(this.indexSelectionStart + 1);
                        this.indexSelectionStart = unchecked(this.indexSelectionStart + 1);
                        // A digit count above 3 that is 1 more than a multiple of 3 means a new
                        // group separator has just appeared. For example, "1234" becomes "1,234":
                        // the stripped length is 4, and 4 % 3 == 1, so the caret steps once more
                        // to pass the comma.
                        if (this.txtText.Text.Replace(this.PhanTachPhanNgan, "").Length > 3 & this.txtText.Text.Replace(this.PhanTachPhanNgan, "").Length % 3 == 1)
                        {
                            this.txtText.SelectionStart = unchecked(this.indexSelectionStart + 1);
                            this.indexSelectionStart = unchecked(this.indexSelectionStart + 1);
                        }

                        if (this.indexSelectionStart > txtText.Text.Length)
                        {
                            this.indexSelectionStart = txtText.Text.Length;
                        }
                    }
                }
                else if (!(this.PosDauTru == -1) & this.PosThapPhan == -1)
                {
                    if (this.txtText.Text.Length >= 2)
                    {
                        this.txtText.Text = this.FormatText();
                        if (!"-0".Equals(txtText.Text))
                        {
                            this.txtText.Text = this.FormatText();
                        }
                        this.txtText.SelectionStart = unchecked(this.indexSelectionStart + 1 + 1);
                        this.indexSelectionStart = unchecked(this.indexSelectionStart + 1);
                        if ((this.txtText.Text.Replace(this.PhanTachPhanNgan, "").Length + 1 > 3) &
                            (this.txtText.Text.Replace(this.PhanTachPhanNgan, "").Length + 1 == 1))
                        {
                            this.txtText.SelectionStart = unchecked(this.indexSelectionStart + 1);
                            this.indexSelectionStart = unchecked(this.indexSelectionStart + 1);
                        }

                        if (this.indexSelectionStart > txtText.Text.Length)
                        {
                            this.indexSelectionStart = txtText.Text.Length;
                        }
                    }
                }
                else if (this.PosDauTru == -1 & !(this.PosThapPhan == -1))
                {
                    if (this.txtText.Text.Length >= 2)
                    {
                        if ((this.txtText.Text.IndexOf(this.PhanTachPhanThapPhan) < this.txtText.SelectionStart) & !"0".Equals(this.KySo))
                        {
                            this.txtText.Text = this.FormatText();
                        }
                        else if (this.txtText.Text.IndexOf(this.PhanTachPhanThapPhan) > this.txtText.SelectionStart)
                        {
                            this.txtText.Text = this.FormatText();
                        }
                        this.txtText.SelectionStart = unchecked(this.indexSelectionStart + 1);
                        this.indexSelectionStart = unchecked(this.indexSelectionStart + 1);
                        // The group check counts only the integer digits before the separator.
                        // "1,234.5" gives "1234", length 4, so the caret steps once more.
                        if (this.txtText.Text.IndexOf(this.PhanTachPhanThapPhan) > 0 && this.txtText.Text.Substring(0, this.txtText.Text.IndexOf(this.PhanTachPhanThapPhan)).Replace(this.PhanTachPhanNgan, "").Length > 3 & this.txtText.Text.Substring(0, this.txtText.Text.IndexOf(this.PhanTachPhanThapPhan)).Replace(this.PhanTachPhanNgan, "").Length % 3 == 1)
                        {
                            this.txtText.SelectionStart = unchecked(this.indexSelectionStart + 1);
                            this.indexSelectionStart = unchecked(this.indexSelectionStart + 1);
                        }

                        if (this.indexSelectionStart > this.txtText.Text.Length)
                        {
                            this.indexSelectionStart = this.txtText.Text.Length;
                        }
                    }
                }
                else if (!(this.PosDauTru == -1) & !(this.PosThapPhan == -1) && this.txtText.Text.Length >= 2)
                {
                    if (this.txtText.Text.Split(this.CharPhanTachPhanThapPhan)[1].ToDouble().ToString().Length > 0)
                    {
                        this.txtText.Text = this.FormatText();
                        this.txtText.SelectionStart = unchecked(this.indexSelectionStart + 1 + 1);
                        this.indexSelectionStart = unchecked(this.indexSelectionStart + 1);
                        if (this.txtText.Text.Replace(this.PhanTachPhanNgan, "").Length + 1 > 3 && this.txtText.Text.Replace(this.PhanTachPhanNgan, "").Length + 1 == 1)
                        {
                            this.txtText.SelectionStart = unchecked(this.indexSelectionStart + 1);
                            this.indexSelectionStart = unchecked(this.indexSelectionStart + 1);
                        }

                        if (this.indexSelectionStart > txtText.Text.Length)
                        {
                            this.indexSelectionStart = txtText.Text.Length;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A box left empty shows "0" again, which is the reverse of the clearing done in GotFocus.
        /// </summary>
        private void txtText_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtText.Text))
            {
                txtText.Text = "0";
            }
        }

        /// <summary>
        /// In an editable box a lone "0" is cleared so typing starts fresh, and Leave restores it
        /// if nothing is entered. In a read-only box all text is selected instead.
        /// </summary>
        private void txtText_GotFocus(object sender, EventArgs e)
        {
            this.txtText.SelectionStart = checked(this.txtText.Text.Length + 1);
            if (this.AllowEdit)
            {
                if (this.txtText.Text.Equals("0"))
                    this.txtText.Text = "";
            }
            else
                this.txtText.SelectAll();
        }

        private void txtText_Validated(object sender, EventArgs e)
        {
            // A box never shown has no separators yet (set at Load) and nothing typed; Mono validates it on close.
            if (this.PhanTachPhanThapPhan != null) this.FormatNumber();
        }

        /// <summary>
        /// Only stores the type on each control; text already shown is not reformatted. A null
        /// array is ignored. The name-based inference in SetFormatType can still switch a control
        /// whose name contains "Tien" to Tien on its first form callback.
        /// </summary>
        public static void SetFormatThanhTien(params SydaraNumber[] ctrls)
        {
            if (ctrls == null)
            {
                return;
            }

            foreach (SydaraNumber ctr in ctrls)
            {
                ctr.FormatType = AdaTxtFormat.Tien;
            }
        }

        public static void SetFormatSoLuong(params SydaraNumber[] ctrls)
        {
            if (ctrls == null)
            {
                return;
            }

            foreach (SydaraNumber ctr in ctrls)
            {
                ctr.FormatType = AdaTxtFormat.SoLuong;
            }
        }

        /// <summary>
        /// Runs once per control. Names that contain "Tien" (case-sensitive), or that are exactly
        /// txtNoCu or txtChiPhi, become Tien; every other name keeps its current FormatType.
        /// </summary>
        private void SetFormatType()
        {
            if (this.HasSetFormatType)
            {
                return;
            }

            if (this.Name.Contains("Tien") ||
                "txtNoCu".Equals(this.Name) ||
                "txtChiPhi".Equals(this.Name))
            {
                this.FormatType = AdaTxtFormat.Tien;
            }

            this.HasSetFormatType = true;
        }
        /// <summary>
        /// The format type is settled before binding so that the bound value is formatted with it.
        /// </summary>
        public override void OnNewItem(FormEntityEventArgs e)
        {
            SetFormatType();
            BindValue(e);
            this.txtText.ReadOnly = !AllowEdit;
        }

        /// <summary>
        /// A view is always read-only, whatever AllowEdit is.
        /// </summary>
        public override void OnViewItem(FormEntityEventArgs e)
        {
            SetFormatType();
            this.txtText.ReadOnly = true;
            BindValue(e);
        }

        /// <summary>
        /// Locks the box after a save; a later OnEditItem applies AllowEdit again.
        /// </summary>
        public override void OnAfterSave(FormEntityEventArgs e)
        {
            this.txtText.ReadOnly = true;
        }


        public override void OnEditItem(FormEntityEventArgs e)
        {
            SetFormatType();
            this.txtText.ReadOnly = !AllowEdit;
            BindValue(e);
        }

        /// <summary>
        /// Binds only when the entity has the field's column. A null field value becomes an empty
        /// string, which the Text setter parses and formats, and any failure there ends in "0".
        /// </summary>
        private void BindValue(FormEntityEventArgs e)
        {
            if (Field.HasColumn(e))
            {
                this.Text = Field.GetValue(e)?.ToString() ?? "";
            }
        }
        #endregion

        #region "Designer"
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout and event wiring. The MaxLength of 32767 set here is replaced by
        /// 20 in the constructor, and Load and Resize are attached here to drive
        /// SetControlLocation.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLabel = new Label();
            this.txtText = new MetroTextBox();
            this.SuspendLayout();
            // 
            // lblLabel
            // 
            this.lblLabel.AutoSize = true;
            this.lblLabel.Font = new Font("Segoe UI", 11.25F);
            this.lblLabel.Location = new Point(0, 3);
            this.lblLabel.Margin = new Padding(3, 0, 0, 0);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Padding = new Padding(5, 0, 0, 0);
            this.lblLabel.Size = new Size(55, 20);
            this.lblLabel.TabIndex = 2;
            this.lblLabel.Text = "label1";
            // 
            // txtText
            // 
            this.txtText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtText.CustomButton.Image = null;
            this.txtText.CustomButton.Location = new Point(187, 2);
            this.txtText.CustomButton.Name = "";
            this.txtText.CustomButton.Size = new Size(21, 21);
            this.txtText.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtText.CustomButton.TabIndex = 1;
            this.txtText.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtText.CustomButton.UseSelectable = true;
            this.txtText.CustomButton.Visible = false;
            this.txtText.Lines = new string[0];
            this.txtText.Location = new Point(91, 0);
            this.txtText.Margin = new Padding(0);
            this.txtText.MaxLength = 32767;
            this.txtText.Name = "txtText";
            this.txtText.PasswordChar = '\0';
            this.txtText.ScrollBars = ScrollBars.None;
            this.txtText.SelectedText = "";
            this.txtText.SelectionLength = 0;
            this.txtText.SelectionStart = 0;
            this.txtText.ShortcutsEnabled = true;
            this.txtText.Size = new Size(211, 26);
            this.txtText.TabIndex = 3;
            this.txtText.UseSelectable = true;
            this.txtText.WaterMarkColor = Color.FromArgb(109, 109, 109);
            this.txtText.WaterMarkFont = new Font("Segoe UI", 12F, FontStyle.Italic, GraphicsUnit.Pixel);
            this.txtText.TextChanged += txtText_TextChanged;
            this.txtText.Enter += txtText_Enter;
            this.txtText.GotFocus += txtText_GotFocus;
            this.txtText.KeyDown += txtText_KeyDown;
            this.txtText.KeyPress += txtText_KeyPress;
            this.txtText.KeyUp += txtText_KeyUp;
            this.txtText.Leave += txtText_Leave;
            this.txtText.MouseDown += txtText_MouseDown;
            this.txtText.Validated += txtText_Validated;
            // 
            // SydaraNumber
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.txtText);
            this.Controls.Add(this.lblLabel);
            this.Font = new Font("Segoe UI", 11.25F);
            this.Name = "SydaraNumber";
            this.Size = new Size(301, 25);
            this.Load += AdaTextBox_Load;
            this.Resize += AdaTextBox_Resize;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
