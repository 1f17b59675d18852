/*
 * Fills two flow-layout strips on a form with controls declared by attributes on the form's own
 * instance properties. Build reads every public and non-public instance property that carries the
 * attribute, splits them by alignment and sorts each side by the attribute's Order. For each
 * entry, CreateAndConfigure reuses the control already held by the property, or creates one and
 * stores it back. It then applies defaults for that control type, then the attribute's overrides,
 * margin and visibility. AfterAdd runs only once the control sits in its panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.BanHang.BanLeV2;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using FontAwesome.Sharp;

namespace EvteRo.BanHang
{
    /// <summary>
    /// Builds the two FlowLayoutPanel strips on a host form
    /// by scanning its instance properties for <see cref="FieldBarcodeBarAttribute"/>.
    /// </summary>
    public static class BarcodeBarBuilder
    {
        /// <summary>
        /// Default spacing when the attribute's margin is negative: left-aligned items get it on
        /// their right side, right-aligned items on their left.
        /// </summary>
        private const int DefaultGap = 8;

        public static void Build(Form form, Control host, CustomFlowLayoutPanel flpLeft, CustomFlowLayoutPanel flpRight)
        {
            if (form == null) throw new ArgumentNullException(nameof(form));
            if (flpLeft == null) throw new ArgumentNullException(nameof(flpLeft));
            if (flpRight == null) throw new ArgumentNullException(nameof(flpRight));

            // Returns before any reflection, so nothing is created or added while the form is open
            // in the designer.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;

            var declarations = form.GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Select(p => new { Property = p, Attr = p.GetCustomAttribute<FieldBarcodeBarAttribute>(false) })
                .Where(x => x.Attr != null)
                .ToList();

            // A form without any attributed property leaves both panels untouched.
            if (declarations.Count == 0) return;

            // Items whose Align is neither Left nor Right go into neither list. MetadataToken
            // breaks ties when two properties share the same Order, so the sequence stays stable.
            var leftItems = declarations
                .Where(x => x.Attr.Align == BarcodeBarAlign.Left)
                .OrderBy(x => x.Attr.Order)
                .ThenBy(x => x.Property.MetadataToken)
                .ToList();

            var rightItems = declarations
                .Where(x => x.Attr.Align == BarcodeBarAlign.Right)
                .OrderBy(x => x.Attr.Order)
                .ThenBy(x => x.Property.MetadataToken)
                .ToList();

            // This height is used only to centre controls vertically. If the host is null or has
            // zero height, the taller of the two panels stands in.
            int hostHeight = host != null && host.ClientSize.Height > 0
                ? host.ClientSize.Height
                : Math.Max(flpLeft.Height, flpRight.Height);

            // Both panels stay suspended so they do not re-flow after every Add. The finally block
            // resumes them even if a control throws midway, but controls added before the failure
            // remain.
            flpLeft.SuspendLayout();
            flpRight.SuspendLayout();
            try
            {
                // One counter runs across both sides, left first. For example, two left items and
                // one right item get 10000, 10001 and 10002.
                int tabIndex = 10000;

                foreach (var item in leftItems)
                {
                    var ctrl = CreateAndConfigure(form, item.Property, item.Attr, hostHeight, tabIndex++);
                    flpLeft.Controls.Add(ctrl);
                    // The lookup key is assigned only after the control has been added to its
                    // panel.
                    AfterAdd(ctrl, item.Attr);
                }
                foreach (var item in rightItems)
                {
                    var ctrl = CreateAndConfigure(form, item.Property, item.Attr, hostHeight, tabIndex++);
                    flpRight.Controls.Add(ctrl);
                    AfterAdd(ctrl, item.Attr);
                }
            }
            finally
            {
                flpLeft.ResumeLayout(true);
                flpRight.ResumeLayout(true);
            }
        }

        // ---------- Build & configuration ----------

        private static Control CreateAndConfigure(
            Form form, PropertyInfo property, FieldBarcodeBarAttribute attr, int hostHeight, int tabIndex)
        {
            // Throws, and so aborts the rest of Build, when the property type cannot hold a
            // Control.
            if (!typeof(Control).IsAssignableFrom(property.PropertyType))
                throw new InvalidOperationException(
                    "Property " + property.Name + " on " + form.GetType().Name +
                    " must inherit from Control to use [FieldBarcodeBar].");

            var control = property.GetValue(form) as Control;
            if (control == null)
            {
                if (property.PropertyType.GetConstructor(Type.EmptyTypes) == null)
                    throw new InvalidOperationException(
                        "Control type " + property.PropertyType.Name + " for " + property.Name +
                        " requires a parameterless constructor.");
                control = (Control)Activator.CreateInstance(property.PropertyType);
                // Writing the new instance back requires the property to have a setter; otherwise
                // SetValue throws.
                property.SetValue(form, control);
            }

            // Overwrites any existing name with the property name.
            control.Name = property.Name;
            control.TabIndex = tabIndex;

            // Type defaults run first so that the generic Width, Height, colour and Tag overrides
            // below can replace them.
            ApplyTypeSpecificDefaults(control, property, attr);

            // Common overrides after per-type defaults so the attribute always wins.
            if (attr.Width > 0) control.Width = attr.Width;
            if (attr.Height > 0) control.Height = attr.Height;
            // An unparseable colour string keeps the control's current colour.
            if (!string.IsNullOrWhiteSpace(attr.ForeColor)) control.ForeColor = ParseColor(attr.ForeColor, control.ForeColor);
            if (!string.IsNullOrWhiteSpace(attr.BackColor)) control.BackColor = ParseColor(attr.BackColor, control.BackColor);
            if (attr.ControlTag != null) control.Tag = attr.ControlTag;

            // Runs after the height overrides, so centring uses the final height.
            control.Margin = ComputeMargin(control, attr, hostHeight);
            control.Visible = !attr.Hidden;

            return control;
        }

        private static readonly Font DefaultStatusFont = new Font(
            "Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
        private static readonly Color DefaultStatusColor = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));

        private static void ApplyTypeSpecificDefaults(Control control, PropertyInfo property, FieldBarcodeBarAttribute attr)
        {
            // The first matching case wins. The combo case must stay above BaseEditor, because the
            // combo is also passed where a BaseEditor is expected. IconButton must likewise stay
            // above ButtonBase.
            switch (control)
            {
                case PosScanBox scan:
                    scan.BackColor = Color.White;
                    scan.ReadOnly = !attr.Editable;
                    break;

                case StatusLabel lbl:
                    lbl.AutoSize = true;
                    lbl.Font = DefaultStatusFont;
                    lbl.ForeColor = DefaultStatusColor;
                    lbl.ViewStockSetting = true;
                    if (!string.IsNullOrEmpty(attr.Label)) lbl.Text = attr.Label;
                    break;

                case SydaraComboBox combo:
                    combo.BackColor = System.Drawing.Color.White;
                    combo.Font = FlatGlobalLayout.DefaultLabelFont;
                    combo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    combo.LabelHorizontal = false;
                    combo.aaInsertRowNull = true;
                    combo.AllowEdit = attr.Editable;
                    // Falls back to 26 when no positive height is given.
                    combo.Height = attr.Height > 0 ? attr.Height : 26;
                    ApplyEditorField(combo, property, attr);
                    // Measured after Font is set, so the width matches the font the combo actually
                    // uses.
                    combo.aaLabelWidth = ResolveLabelWidth(attr.Label, attr.LabelWidth, combo.Font);
                    break;

                case BaseEditor editor:
                    editor.BackColor = Color.White;
                    editor.LabelHorizontal = false;
                    editor.AllowEdit = attr.Editable;
                    editor.Height = attr.Height > 0 ? attr.Height : 26;
                    ApplyEditorField(editor, property, attr);
                    editor.aaLabelWidth = ResolveLabelWidth(attr.Label, attr.LabelWidth, editor.Font);
                    if (editor is SydaraNumber num)
                    {
                        num.aaTextAlign = HorizontalAlignment.Right;
                        if (!string.IsNullOrWhiteSpace(attr.LabelColor))
                            num.aaForeColor = ParseColor(attr.LabelColor, num.aaForeColor);
                        // Without an explicit width, the number editor is 130 wider than its
                        // label. For example, a label width of 60 gives 190.
                        if (attr.Width <= 0)
                            num.Width = editor.aaLabelWidth + 130;
                    }
                    break;

                case AdaCheckBox chk:
                    chk.BackColor = Color.Transparent;
                    chk.AllowEdit = attr.Editable;
                    if (!string.IsNullOrEmpty(attr.Label)) chk.Label = attr.Label;
                    chk.Field = CreateFieldItem(property, attr);
                    break;

                case IconButton icon:
                    if (!string.IsNullOrEmpty(attr.Label)) icon.Text = attr.Label;
                    icon.TextImageRelation = TextImageRelation.ImageBeforeText;
                    icon.Enabled = attr.Editable;
                    break;

                // Catches the remaining button types that no earlier case matched.
                case ButtonBase btn:
                    if (!string.IsNullOrEmpty(attr.Label)) btn.Text = attr.Label;
                    btn.Enabled = attr.Editable;
                    break;

                case Label lblPlain:
                    lblPlain.AutoSize = true;
                    if (!string.IsNullOrEmpty(attr.Label)) lblPlain.Text = attr.Label;
                    break;

                // Any other control only gets its Text and Enabled state from the attribute.
                default:
                    if (!string.IsNullOrEmpty(attr.Label))
                        control.Text = attr.Label;
                    control.Enabled = attr.Editable;
                    break;
            }
        }

        private static void AfterAdd(Control control, FieldBarcodeBarAttribute attr)
        {
            // Only combos with a non-null LookupType get a key.
            if (control is SydaraComboBox combo && attr.LookupType != null)
                combo.LookupKey = attr.LookupType;
        }

        private static void ApplyEditorField(BaseEditor editor, PropertyInfo property, FieldBarcodeBarAttribute attr)
        {
            editor.Field = CreateFieldItem(property, attr);
        }

        private static FieldItem CreateFieldItem(PropertyInfo property, FieldBarcodeBarAttribute attr)
        {
            return new FieldItem
            {
                Name = property.Name,
                Column = attr.Column,
                Label = attr.Label ?? "",
                Editable = attr.Editable,
                ControlTag = attr.ControlTag,
                Hidden = attr.Hidden,
            };
        }

        private static int ResolveLabelWidth(string label, int configuredWidth, System.Drawing.Font font)
        {
            // Any non-negative configured width, including 0, is used as given; only a negative
            // value triggers measurement. With no label, the result is 0.
            if (configuredWidth >= 0) return configuredWidth;
            if (string.IsNullOrEmpty(label)) return 0;

            var f = font ?? FlatGlobalLayout.DefaultLabelFont;
            // Adds 8 of padding to the measured text. For example, text that measures 52 gives 60.
            return TextRenderer.MeasureText(label, f).Width + 8;
        }

        // ---------- Layout helpers ----------

        private static Padding ComputeMargin(Control control, FieldBarcodeBarAttribute attr, int hostHeight)
        {
            // A negative attribute value means "use the default". For example, a right-aligned
            // item with every margin at -1 gets left 8 and right 0.
            int left = attr.MarginLeft >= 0 ? attr.MarginLeft : (attr.Align == BarcodeBarAlign.Right ? DefaultGap : 0);
            int right = attr.MarginRight >= 0 ? attr.MarginRight : (attr.Align == BarcodeBarAlign.Left ? DefaultGap : 0);
            int top;
            if (attr.MarginTop >= 0)
            {
                top = attr.MarginTop;
            }
            else
            {
                // A control that still reports zero height falls back to its preferred height.
                int controlHeight = control.Height > 0 ? control.Height : control.PreferredSize.Height;
                int lineHeight = Math.Max(controlHeight, hostHeight);
                // Centres the control in the host line. A host of 40 and a control of 26 give top
                // 7. A control taller than the host gives 0. The bottom margin is always 0.
                top = Math.Max(0, (lineHeight - controlHeight) / 2);
            }
            return new Padding(left, top, right, 0);
        }

        private static Color ParseColor(string html, Color fallback)
        {
            if (string.IsNullOrWhiteSpace(html)) return fallback;
            // FromHtml throws on strings it cannot read; any exception returns the fallback
            // instead.
            try { return ColorTranslator.FromHtml(html.Trim()); }
            catch (Exception) { return fallback; }
        }
    }
}
