// Stand-in for MetroFramework (outside WinForms theming library): the Metro label, in the label
// font of FontSize/FontWeight and the theme's (or the accent) text colour.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Components;
using MetroFramework.Drawing;
using MetroFramework.Interfaces;

namespace MetroFramework.Controls
{
    public class MetroLabel : Label, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private MetroLabelSize fontSize = MetroLabelSize.Medium;
        private MetroLabelWeight fontWeight = MetroLabelWeight.Light;

        public MetroLabel() { base.Font = MetroFonts.Label(fontSize, fontWeight); }

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; Invalidate(); } }
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseCustomBackColor { get; set; }
        public bool UseCustomForeColor { get; set; }
        public bool UseStyleColors { get; set; }
        public MetroLabelSize FontSize { get => fontSize; set { fontSize = value; base.Font = MetroFonts.Label(fontSize, fontWeight); } }
        public MetroLabelWeight FontWeight { get => fontWeight; set { fontWeight = value; base.Font = MetroFonts.Label(fontSize, fontWeight); } }

        public override Color ForeColor
        {
            get => UseCustomForeColor ? base.ForeColor
                : UseStyleColors ? MetroPaint.GetStyleColor(style) : MetroPaint.ForeColor.Label(MetroTheme.Resolve(theme));
            set => base.ForeColor = value;
        }
    }
}
