/*
 * Displays a label and a formatted number side by side as a read-only WinForms control derived
 * from BaseEditor, with an optional rounded fill behind both. Values come in through NumValue,
 * IntValue, Text, SetValue or the form entity events, which call BindValue. Each of these paths
 * formats the number through SafeFormat and Format, then hands the string to SetText. SetText
 * stores it, resizes the control with FitWidth, repaints it and raises aaTextChanged. Painting
 * uses one of two layouts, chosen by AutoFitWidth, and all text is measured on one static 1-pixel
 * Graphics shared by every instance.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using TalriRo;
using System.Drawing.Drawing2D;
using PrineVo.Controls;


namespace PrineVo
{
    /// <summary>
    /// Label hiển thị số tiền / số lượng, kiểu "Label trái : giá trị phải" trên MỘT dòng
    /// với 2 font tách biệt (label nhỏ thường, value lớn đậm). Có thể bật nền "Emphasis" (pill bo
    /// góc) cho các ô quan trọng như Thành tiền.
    /// </summary>
    [DefaultEvent("aaTextChanged")]
    public class LabelNumber : BaseEditor
    {
        private const int LabelValueGap = 6;
        private const string DefaultCustomFormat = "##,##0.##";

        private string displayText = "";
        private IContainer components = null;

        public LabelNumber()
        {
            // Tự vẽ toàn bộ (kể cả nền pill emphasis), không double-buffer.
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            // SetStyle must run before InitializeComponent, because WinForms rejects a Transparent
            // BackColor unless SupportsTransparentBackColor is already on.
            InitializeComponent();
            label = "";
            // The control only displays a value, so Tab navigation skips it.
            this.TabStop = false;
        }

        public event aaTextChangedEventHandler aaTextChanged;
        adClickEventHandler adClickHandlers;
        /// <summary>
        /// Custom add/remove keeps the cursor in step with the subscribers: it shows a hand while
        /// at least one handler is attached and goes back to the default when the last one is
        /// removed.
        /// </summary>
        public event adClickEventHandler adClick
        {
            add
            {
                adClickHandlers += value;
                Cursor = Cursors.Hand;
            }
            remove
            {
                adClickHandlers -= value;
                Cursor = (adClickHandlers == null) ? Cursors.Default : Cursors.Hand;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Runs after base.OnClick, so ordinary Click handlers fire before adClick handlers.
            adClickHandlers?.Invoke(this, e);
        }

        #region Định dạng số
        AdaTxtFormat formatType = AdaTxtFormat.SoLuong;

        [DefaultValue(AdaTxtFormat.SoLuong)]
        public AdaTxtFormat FormatType
        {
            get { return formatType; }
            set { formatType = value; }
        }

        string customFormat;
        [DefaultValue(null)]
        public string CustomFormat { get => customFormat; set => customFormat = value; }

        /// <summary>
        /// Returns this so it can be chained after construction; it forces the Custom branch of
        /// BaseFormatString.
        /// </summary>
        public LabelNumber WithCustomFormat(string format)
        {
            this.FormatType = AdaTxtFormat.Custom;
            this.CustomFormat = format;
            return this;
        }

        /// <summary>
        /// Tien and SoLuong use the system-wide number formats. Every other format type uses
        /// customFormat, or "##,##0.##" when that is null or empty.
        /// </summary>
        private string BaseFormatString
        {
            get
            {
                switch (formatType)
                {
                    case AdaTxtFormat.Tien:
                        return ThamSoHeThong.FormatNumThanhTien;
                    case AdaTxtFormat.SoLuong:
                        return ThamSoHeThong.FormatNumSoLuong;
                    default:
                        return string.IsNullOrEmpty(customFormat) ? DefaultCustomFormat : customFormat;
                }
            }
        }

        /// <summary>
        /// The format chosen above is passed through MoneyFormat.Resolve together with the
        /// control's Name before it is used.
        /// </summary>
        private string FormatString => MoneyFormat.Resolve(this.Name, BaseFormatString);

        // Định dạng chung; lỗi định dạng được SafeFormat xử lý (fallback "0").
        private string Format(double value) => value.ToString(FormatString);

        /// <summary>Giá trị số (0 nếu chưa gán).</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double NumValue
        {
            get => GetDouble();
            set => SetText(SafeFormat(() => Format(value)));
        }

        /// <summary>Giá trị số nguyên (0 nếu chưa gán).</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int IntValue
        {
            get => Fields.ToInt(displayText, 0);
            set => SetText(SafeFormat(() => Format(value)));
        }

        /// <summary>Text giá trị đang hiển thị.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get => displayText;
            // Setting Text parses the string to a double and reformats it, so the value read back
            // is the formatted form rather than the raw input. A null value shows "0".
            set => SetText(value == null ? "0" : SafeFormat(() => Format(Fields.ToDouble(value, 0d))));
        }

        #endregion
        /// <summary>Chưa có giá trị gán.</summary>
        public bool IsEmpty => string.IsNullOrEmpty(displayText);

        /// <summary>Giải mã text về số.</summary>
        public double GetDouble()
        {
            // Empty text and the literal "0" short-circuit to 0 without parsing.
            if (string.IsNullOrEmpty(displayText) || "0".Equals(displayText)) return 0;
            return Fields.ToDouble(displayText, 0d);
        }

        /// <summary>Giá trị dạng tiền tệ, phân nhóm hàng nghìn.</summary>
        public string ToCurrency() => StringUtils.FormatCurrency(GetDouble(), "#,##0");

        /// <summary>
        /// Định dạng an toàn, KHÔNG làm vỡ cả ứng dụng. ToString(format) ném FormatException
        /// khi format lỗi. Ghi log + về giá trị hợp lệ 0.
        /// </summary>
        private string SafeFormat(Func<string> format)
        {
            try { return format(); }
            catch (Exception ex) { LogError(ex); return "0"; }
        }

        /// <summary>Gán text + đo lại độ rộng + vẽ lại, KHÔNG giải mã.</summary>
        void SetText(string text)
        {
            // An ordinal match with the current text returns early, so an unchanged value causes
            // no resize, no repaint and no aaTextChanged.
            if (string.Equals(text, displayText, StringComparison.Ordinal)) return;
            displayText = text ?? "";
            FitWidth();
            this.Invalidate();
            // Handler exceptions are logged instead of propagated, so a faulty subscriber cannot
            // break the caller that set the value.
            try { aaTextChanged?.Invoke(this, EventArgs.Empty); }
            catch (Exception ex) { LogError(ex); }
        }

        // TextRenderer.MeasureText gọi GDI thường trực. Giữ GDI object hook trên Graphics đang
        // render của form có thể làm cả UI khóa. Đo trên Graphics tạm (1px) tách biệt.
        static readonly Bitmap measureBitmap = new Bitmap(1, 1);
        /// <summary>
        /// These objects are shared by all instances, which is why Measure locks on
        /// measureGraphics.
        /// </summary>
        static readonly Graphics measureGraphics = Graphics.FromImage(measureBitmap);

        public override object GetValue() => GetDouble();

        public override void SetValue(object value)
        {
            SetText(SafeFormat(() => Format(Fields.ToDouble(value, 0d))));
        }

        void SetFormatType()
        {
            // Runs once per control. After the first entity event, later changes to Name no longer
            // affect the format.
            if (hasSetFormatType) return;
            // Only switches to Tien when the name matches, and otherwise keeps the current
            // formatType. A FormatType set in code before the first entity event is therefore
            // overwritten when the name matches, for example a control named "txtTongTien".
            if ((Name ?? "").Contains("Tien") || "txtNoCu".Equals(Name) || "txtChiPhi".Equals(Name))
                formatType = AdaTxtFormat.Tien;
            hasSetFormatType = true;
        }

        public override void OnNewItem(FormEntityEventArgs e)
        {
            SetFormatType();
            BindValue(e);
        }
        public override void OnViewItem(FormEntityEventArgs e)
        {
            SetFormatType();
            BindValue(e);
        }
        public override void OnEditItem(FormEntityEventArgs e)
        {
            SetFormatType();
            BindValue(e);
        }

        void BindValue(FormEntityEventArgs e)
        {
            // When there is no Field, or the entity lacks its column, the previously shown value
            // is left as it is.
            if (Field != null && Field.HasColumn(e))
            {

                // Goes through the Text setter, so the bound value is parsed and reformatted with
                // the current format.
                this.Text = Field.GetValue(e)?.ToString() ?? "";
            }
        }
        bool hasSetFormatType = false;
        protected override void OnSetAllowEdit(bool value)
        {

        }

        protected override void OnLabelChanged()
        {
            // A new label changes the measured width, so the control is refitted before it
            // repaints.
            FitWidth();
            this.Invalidate();
        }

        #region Style/Emphasis
        bool emphasis = false;

        /// <summary>Hiển thị nền pill bo góc nổi bật (dùng cho ô quan trọng như Thành tiền).</summary>
        [DefaultValue(false)]
        [Category("Sydara")]
        public bool Emphasis
        {
            get => emphasis;
            // Emphasis changes HorizontalPad, which FitWidth includes in the width, so the control
            // is refitted and not only repainted.
            set { emphasis = value; FitWidth(); this.Invalidate(); }
        }

        bool autoFitWidth = true;

        [DefaultValue(true)]
        [Category("Sydara")]
        public bool AutoFitWidth
        {
            get => autoFitWidth;
            set { autoFitWidth = value; FitWidth(); this.Invalidate(); }
        }

        HorizontalAlignment valueAlign = HorizontalAlignment.Right;

        [DefaultValue(HorizontalAlignment.Right)]
        [Category("Sydara")]
        public HorizontalAlignment ValueAlign
        {
            get => valueAlign;
            // ValueAlign is read only by PaintFixedLayout, so it has no visible effect while
            // AutoFitWidth is true.
            set { valueAlign = value; this.Invalidate(); }
        }

        public override int aaLabelWidth
        {
            get => base.aaLabelWidth;
            // aaLabelWidth is read only by the side-by-side branch of PaintFixedLayout.
            set { base.aaLabelWidth = value; this.Invalidate(); }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            this.Invalidate();
        }

        Color labelForeColor = Color.FromArgb(91, 103, 114);
        Color valueForeColor = Color.FromArgb(31, 41, 51);
        Color emphasisBackColor = Color.FromArgb(227, 243, 251);
        Font labelFont = new Font("Segoe UI", 10.5f, FontStyle.Regular, GraphicsUnit.Point);
        Font valueFont = new Font("Segoe UI", 10.5f, FontStyle.Bold, GraphicsUnit.Point);

        [Category("Sydara")]
        public Color LabelForeColor
        {
            get => labelForeColor;
            set { labelForeColor = value; this.Invalidate(); }
        }
        [Category("Sydara")]
        public Color ValueForeColor
        {
            get => valueForeColor;
            set { valueForeColor = value; this.Invalidate(); }
        }
        [Category("Sydara")]
        public Color EmphasisBackColor
        {
            get => emphasisBackColor;
            set { emphasisBackColor = value; this.Invalidate(); }
        }

        /// <summary>Font nhỏ cho nhãn (vd "Thành tiền")</summary>
        [Category("Sydara")]
        public Font LabelFont
        {
            get => labelFont;
            set { if (value == null) return; labelFont = value; FitWidth(); this.Invalidate(); }
        }

        /// <summary>Font lớn đậm cho giá trị</summary>
        [Category("Sydara")]
        public Font ValueFont
        {
            get => valueFont;
            set { if (value == null) return; valueFont = value; FitWidth(); this.Invalidate(); }
        }

        /// <summary>
        /// Horizontal padding of 12 px on each side leaves room for the rounded fill.
        /// </summary>
        int HorizontalPad => emphasis ? 12 : 0;

        static Size Measure(string text, Font font)
        {
            // An empty string measures as Size.Empty, so FitWidth and OnPaint can use a zero width
            // to drop the gap when there is no label.
            if (string.IsNullOrEmpty(text)) return Size.Empty;
            lock (measureGraphics)
                return TextRenderer.MeasureText(measureGraphics, text, font, Size.Empty, TextFormatFlags.NoPadding);
        }

        Size MeasureLabel() => Measure(label, labelFont);
        Size MeasureValue() => Measure(displayText ?? "", valueFont);

        /// <summary>
        /// Độ rộng theo nội dung. Gọi khi đổi label/value/style;
        /// không gọi trong OnPaint.
        /// </summary>
        public void FitWidth()
        {
            if (!autoFitWidth || labelFont == null || valueFont == null) return;
            Size ls = MeasureLabel();
            int gap = ls.Width > 0 ? LabelValueGap : 0;
            // For example, with emphasis on, a 70 px label and a 40 px value give 24 + 70 + 6 + 40
            // + 2 = 142. Without a label the gap is 0.
            int width = HorizontalPad * 2 + ls.Width + gap + MeasureValue().Width + 2;
            // Assigns only on change, so refits that find the same width do not trigger another
            // resize and layout.
            if (this.Width != width) this.Width = width;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            if (emphasis)
            {
                // The fill covers the whole client area, inset by 1 px on the right and bottom
                // edges, with corner radius 4.
                using (GraphicsPath path = EditorFrame.CreatePath(new Rectangle(0, 0, this.Width - 1, this.Height - 1), 4))
                using (SolidBrush brush = new SolidBrush(emphasisBackColor))
                {
                    g.FillPath(brush, path);
                }
            }

            if (!autoFitWidth)
            {
                PaintFixedLayout(g);
                return;
            }

            Size labelSize = MeasureLabel();
            Size valueSize = MeasureValue();
            int x = HorizontalPad;
            // Both texts share one bottom line, which centres the taller of the two. With Height
            // 26, a label 19 px high and a value 20 px high, the baseline is 23. The value's top
            // is then 3 and the label's top is 4.
            int baseline = (this.Height + Math.Max(labelSize.Height, valueSize.Height)) / 2;

            if (labelSize.Width > 0)
            {
                // A disabled control paints both texts in GrayText instead of the configured
                // colours.
                Color labelColor = this.Enabled ? labelForeColor : SystemColors.GrayText;
                TextRenderer.DrawText(g, label, labelFont, new Point(x, baseline - labelSize.Height),
                    labelColor, TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
                x += labelSize.Width + LabelValueGap;
            }

            Color valueColor = this.Enabled ? valueForeColor : SystemColors.GrayText;
            TextRenderer.DrawText(g, displayText ?? "", valueFont, new Point(x, baseline - valueSize.Height),
                valueColor, TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
        }

        void PaintFixedLayout(Graphics g)
        {
            // Without emphasis a 2 px inset is still used so that text does not touch the edges.
            int pad = HorizontalPad > 0 ? HorizontalPad : 2;
            Color labelColor = this.Enabled ? labelForeColor : SystemColors.GrayText;
            Color valueColor = this.Enabled ? valueForeColor : SystemColors.GrayText;

            bool hasLabel = !string.IsNullOrEmpty(label);
            Rectangle labelRect;
            Rectangle valueRect;
            // When LabelHorizontal is true, the label takes a strip at the top whose height is its
            // own text height plus 2, and the value fills the rest below it.
            if (this.LabelHorizontal)
            {
                int labelHeight = hasLabel ? MeasureLabel().Height + 2 : 0;
                labelRect = new Rectangle(pad, 0, Math.Max(0, this.Width - 2 * pad), labelHeight);
                valueRect = new Rectangle(pad, labelHeight, Math.Max(0, this.Width - 2 * pad), Math.Max(0, this.Height - labelHeight));
            }
            else
            {
                // The label column is aaLabelWidth wide, clamped to the control's width, and
                // starts at least 5 px from the left. For example, Width 160, aaLabelWidth 80 and
                // pad 2 give a label at x 5 with width 75, and a value at x 82 with width 76. With
                // no label, splitX is 0 and the value spans the full width.
                int splitX = hasLabel ? Math.Min(this.aaLabelWidth, this.Width) : 0;
                int leftPad = Math.Max(pad, 5);
                // Math.Max(0, …) keeps the widths from going negative when the control is narrower
                // than the padding and the split.
                labelRect = new Rectangle(leftPad, 0, Math.Max(0, splitX - leftPad), this.Height);
                valueRect = new Rectangle(splitX + pad, 0, Math.Max(0, this.Width - splitX - 2 * pad), this.Height);
            }

            if (hasLabel)
                TextRenderer.DrawText(g, label, labelFont, labelRect, labelColor,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);

            // Maps ValueAlign to TextFormatFlags. Any value other than Right or Center aligns to
            // the left.
            TextFormatFlags flags = (valueAlign == HorizontalAlignment.Right ? TextFormatFlags.Right
                : (valueAlign == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left));
            TextRenderer.DrawText(g, displayText ?? "", valueFont, valueRect, valueColor,
                TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter
                  | TextFormatFlags.NoPadding | flags);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.Name = "LabelNumber";
            this.Size = new Size(160, 26);
            this.ResumeLayout(false);
        }
    }
}
