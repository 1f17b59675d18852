// Stand-in for MetroFramework (outside WinForms theming library): the Metro check box and radio
// button, in the Metro label font; with UseStyleColors on, the text takes the accent colour.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Components;
using MetroFramework.Drawing;
using MetroFramework.Interfaces;

namespace MetroFramework.Controls
{
    public class MetroCheckBox : CheckBox, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private Image signStyle;

        public MetroCheckBox() { base.Font = MetroFonts.Label(MetroLabelSize.Small, MetroLabelWeight.Regular); }

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(); } }
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseSelectable { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
        public bool UseCustomForeColor { get; set; }
        public bool UseStyleColors { get; set; }

        /// <summary>An image drawn over the box as the check sign while checked; null keeps the usual tick.</summary>
        public Image SignStyle { get => signStyle; set { signStyle = value; Invalidate(); } }

        public override Color ForeColor
        {
            get => UseCustomForeColor ? base.ForeColor
                : UseStyleColors ? MetroPaint.GetStyleColor(style) : MetroPaint.ForeColor.Label(MetroTheme.Resolve(theme));
            set => base.ForeColor = value;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting here is left to the standard WinForms check box, unlike MetroFramework,
            // whose MetroCheckBox draws its own flat box and text.
            base.OnPaint(e);
            if (signStyle != null && Checked)
            {
                int box = Font.Height < 13 ? Font.Height : 13;
                var r = MetroTheme.Align(ClientRectangle, new Size(box, box), CheckAlign);
                e.Graphics.DrawImage(signStyle, r);
            }
        }
    }

    /// <summary>
    /// This radio button keeps the standard WinForms look because it has no paint override, unlike
    /// MetroFramework, which draws its own Metro-styled radio button.
    /// </summary>
    public class MetroRadioButton : RadioButton, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;

        public MetroRadioButton() { base.Font = MetroFonts.Label(MetroLabelSize.Small, MetroLabelWeight.Regular); }

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(); } }
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseSelectable { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
        public bool UseCustomForeColor { get; set; }
        public bool UseStyleColors { get; set; }

        public override Color ForeColor
        {
            get => UseCustomForeColor ? base.ForeColor
                : UseStyleColors ? MetroPaint.GetStyleColor(style) : MetroPaint.ForeColor.Label(MetroTheme.Resolve(theme));
            set => base.ForeColor = value;
        }
    }
}
