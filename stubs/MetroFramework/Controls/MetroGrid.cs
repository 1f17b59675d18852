// Stand-in for MetroFramework (outside WinForms theming library): the Metro grid, a
// DataGridView that starts with the flat Metro look (accent-coloured headers and selection).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MetroFramework.Components;
using MetroFramework.Drawing;
using MetroFramework.Interfaces;

namespace MetroFramework.Controls
{
    public class MetroGrid : DataGridView, IMetroControl
    {
        private MetroColorStyle style = MetroColorStyle.Blue;
        private MetroThemeStyle theme = MetroThemeStyle.Light;

        public MetroGrid()
        {
            BorderStyle = BorderStyle.None;
            CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            EnableHeadersVisualStyles = false;
            ApplyStyle();
        }

        // The look is applied when the style or theme changes at run time; while the designer code
        // runs (no handle yet) the cell styles it sets are kept.
        public MetroColorStyle Style { get => style; set { style = value; if (IsHandleCreated) ApplyStyle(); } }
        public MetroThemeStyle Theme { get => theme; set { theme = value; if (IsHandleCreated) ApplyStyle(); } }
        [Browsable(false)] public MetroStyleManager StyleManager { get; set; }
        public bool UseCustomBackColor { get; set; }
        public bool UseCustomForeColor { get; set; }
        public bool UseStyleColors { get; set; }

        // Under Mono a column keeps the field it was matched to when it was added: one added while
        // its BindingSource had no list yet stays unbound after the list comes (the lookups'
        // first rows showed blank), and its cells ask for their value. The value is read from the
        // bound row by the column's DataPropertyName, as .NET's grid binds the column then.
        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);
            DataGridViewColumn column = Columns[e.ColumnIndex];
            if (e.Value == null && !column.IsDataBound && !string.IsNullOrEmpty(column.DataPropertyName)
                && e.RowIndex >= 0 && e.RowIndex < Rows.Count && Rows[e.RowIndex].DataBoundItem is object item)
                e.Value = TypeDescriptor.GetProperties(item).Find(column.DataPropertyName, true)?.GetValue(item);
        }

        private void ApplyStyle()
        {
            var t = MetroTheme.Resolve(theme);
            Color accent = MetroPaint.GetStyleColor(style);
            Color back = MetroPaint.BackColor.Form(t), fore = MetroPaint.ForeColor.Label(t);
            if (!UseCustomBackColor) BackgroundColor = back;
            GridColor = ControlPaint.Light(MetroPaint.BorderColor.ComboBox.Normal(t));
            ColumnHeadersDefaultCellStyle.BackColor = accent;
            ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            ColumnHeadersDefaultCellStyle.SelectionBackColor = accent;
            RowHeadersDefaultCellStyle.BackColor = accent;
            RowHeadersDefaultCellStyle.ForeColor = Color.White;
            DefaultCellStyle.BackColor = back;
            if (!UseCustomForeColor) DefaultCellStyle.ForeColor = fore;
            DefaultCellStyle.SelectionBackColor = ControlPaint.Light(accent, 0.5f);
            DefaultCellStyle.SelectionForeColor = fore;
        }
    }
}
