// Stand-in for MetroFramework (outside WinForms theming library): the Metro combo box, a flat
// ComboBox in the Metro combo font of FontSize.
using System.ComponentModel;
using System.Windows.Forms;
using MetroFramework.Components;
using MetroFramework.Interfaces;

namespace MetroFramework.Controls
{
    public class MetroComboBox : ComboBox, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;
        private MetroComboBoxSize fontSize = MetroComboBoxSize.Medium;

        public MetroComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            FlatStyle = FlatStyle.Flat;
            base.Font = MetroFonts.ComboBox(fontSize);
        }

        public MetroColorStyle Style { get => style; set { style = value; Invalidate(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; BackColor = Drawing.MetroPaint.BackColor.Form(MetroTheme.Resolve(value)); } }
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseSelectable { get => GetStyle(ControlStyles.Selectable); set => SetStyle(ControlStyles.Selectable, value); }
        public bool UseStyleColors { get; set; }
        public MetroComboBoxSize FontSize { get => fontSize; set { fontSize = value; base.Font = MetroFonts.ComboBox(value); } }
    }
}
