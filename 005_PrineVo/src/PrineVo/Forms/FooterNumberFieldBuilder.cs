/*
 * Builds number controls for footer fields in one of two forms. A LabelNumber is chosen by a
 * LabelNumber-typed property or, when there is no property, by a FooterStyle other than Normal;
 * otherwise a SydaraNumber is built. Both paths obtain the control through
 * FieldRenderContext.FindControl, throw when a reused control has the wrong type, copy the field
 * onto it and attach the cached RowFieldSetting. Styling comes first from shared static fonts and
 * colours and then from the field's colour strings. Width comes from the measured label plus a
 * default value width, unless CustomWidth is set.
 */
using PrineVo.Controls;
using FontAwesome.Sharp;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo.Forms
{
    /// <summary>
    /// Renders numeric footer fields, with blue styling for total rows.
    /// </summary>
    public class FooterNumberFieldBuilder : FieldBuilder
    {
        /// <summary>
        /// Shared by every footer SydaraNumber and by GetLabelWidth, so the label is measured with
        /// the same font it is drawn in.
        /// </summary>
        private static readonly Font FooterFont = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point);

        /// <summary>
        /// Blue accent colours for total rows.
        /// </summary>
        public static readonly Color TotalBackColor = Color.FromArgb(227, 243, 251);
        public static readonly Color TotalValueColor = Color.FromArgb(10, 90, 138);
        public static readonly Color TotalLabelColor = Color.FromArgb(10, 111, 168);
        private static readonly Font TotalLabelFont = new Font("Segoe UI", 10.5f, FontStyle.Bold, GraphicsUnit.Point);
        private static readonly Font TotalValueFont = new Font("Segoe UI", 12.75f, FontStyle.Bold, GraphicsUnit.Point);

        public override Control BuildControl(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            var labelNumber = ShouldBuildLabelNumber(field, property);
            if (labelNumber)
            {
                return BuildLabelNumber(context, field, property);
            }

            // An existing control with this field's name must be a SydaraNumber, or the check
            // below throws.
            var control = context.FindControl(field, property, () => new SydaraNumber());
            if (!(control is SydaraNumber number))
            {
                throw new InvalidOperationException($"Footer field {field.Name} is not an SydaraNumber.");
            }

            number.Field = field;
            if (!string.IsNullOrEmpty(field.Name))
            {
                number.Name = field.Name;
            }

            number.BackColor = Color.Transparent;
            number.Font = FooterFont;
            number.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            number.aaTextAlign = HorizontalAlignment.Right;
            // The label colour falls back to gray when LabelColor is empty or cannot be parsed.
            number.aaForeColor = ParseColor(field.LabelColor, Color.Gray);
            // The value colour changes only when ValueColor is set. An unparseable value keeps the
            // control's current ForeColor.
            if (!string.IsNullOrWhiteSpace(field.ValueColor))
            {
                number.ForeColor = ParseColor(field.ValueColor, number.ForeColor);
            }
            number.aaLabelWidth = GetLabelWidth(field.Label);
            number.Height = 26;
            // CustomWidth wins. Otherwise, a label measuring 60 pixels gives aaLabelWidth 68, and
            // the width is 68 + 130 = 198 with MinWidth 0, or 68 + 150 = 218 with MinWidth 150.
            number.Width = field.CustomWidth > 0
                ? field.CustomWidth
                : number.aaLabelWidth + Math.Max(DefaultValueWidth, field.MinWidth);

            ApplyControlTag(field, number);
            number.Setting = GetSetting(context, field, property);
            return number;
        }

        public const int DefaultValueWidth = 130;

        /// <summary>
        /// Horizontal gap used for spacing: 20 pixels for a LabelNumber, 8 for any other control.
        /// </summary>
        public static int GetFooterGap(FieldItem field, Control control)
        {
            return control is LabelNumber ? 20 : 8;
        }

        /// <summary>
        /// Adds 8 pixels of padding to the measured text. A null or empty label returns 0, leaving
        /// no label area.
        /// </summary>
        public static int GetLabelWidth(string label)
        {
            if (string.IsNullOrEmpty(label))
            {
                return 0;
            }
            var textWidth = TextRenderer.MeasureText(label, FooterFont).Width;
            return textWidth + 8;
        }

        /// <summary>
        /// When a property is given, it alone decides through its type, and FooterStyle is ignored.
        /// </summary>
        private static bool ShouldBuildLabelNumber(FieldItem field, PropertyInfo property)
        {
            if (property != null)
            {
                return typeof(LabelNumber).IsAssignableFrom(property.PropertyType);
            }
            return field.FooterStyle != FooterStyle.Normal;
        }

        private Control BuildLabelNumber(FieldRenderContext context, FieldItem field, PropertyInfo property)
        {
            var control = context.FindControl(field, property, () => new LabelNumber());
            if (!(control is LabelNumber labelNumber))
            {
                throw new InvalidOperationException($"Footer field {field.Name} is not a LabelNumber.");
            }

            labelNumber.Field = field;
            if (!string.IsNullOrEmpty(field.Name))
            {
                labelNumber.Name = field.Name;
            }

            labelNumber.Height = 26;
            // Apply built-in total styling when FooterStyle is Total
            if (field.FooterStyle == FooterStyle.Total)
            {
                labelNumber.Emphasis = true;
                labelNumber.EmphasisBackColor = TotalBackColor;
                labelNumber.LabelForeColor = TotalLabelColor;
                labelNumber.ValueForeColor = TotalValueColor;
                labelNumber.LabelFont = TotalLabelFont;
                labelNumber.ValueFont = TotalValueFont;
            }
            // Apply designer settings (LabelColor / ValueColor are independent)
            if (!string.IsNullOrWhiteSpace(field.LabelColor))
            {
                // This runs after the Total styling, so a designer colour overrides the blue total
                // colour. A string that cannot be parsed keeps the total colour.
                labelNumber.LabelForeColor = ParseColor(field.LabelColor, labelNumber.LabelForeColor);
            }
            if (!string.IsNullOrWhiteSpace(field.ValueColor))
            {
                labelNumber.ValueForeColor = ParseColor(field.ValueColor, labelNumber.ValueForeColor);
            }
            // Emphasis: only applied when BackColor is set.
            if (!string.IsNullOrWhiteSpace(field.BackColor))
            {
                // BackColor turns on emphasis even when the style is not Total. A bad colour
                // string keeps the previous EmphasisBackColor.
                labelNumber.Emphasis = true;
                labelNumber.EmphasisBackColor = ParseColor(field.BackColor, labelNumber.EmphasisBackColor);
            }
            // Fixed width when CustomWidth is set
            if (field.CustomWidth > 0)
            {
                // Without CustomWidth, AutoFitWidth is left as the control already has it.
                labelNumber.AutoFitWidth = false;
                labelNumber.Width = field.CustomWidth;
            }

            ApplyControlTag(field, labelNumber);
            // The setting is created once per field, so building the same field again attaches the
            // same object.
            labelNumber.Setting = GetSetting(context, field, property);

            return labelNumber;
        }

        public FooterNumberFieldBuilder()
        {
        }
    }
}
