/*
 * Shows one grid column's title next to visibility and editability toggles. On load it copies the
 * bound ColView's values into the controls. Each toggle change writes its flag back to Column,
 * saves it through GridDefDb.UpdateColumn under GridName, and raises OnColumnChanged with the
 * updated column.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrineVo.Controls.Grid
{
    [ToolboxItem(false)]
    public partial class GridColumnLine : UserControl
    {
        /// <summary>
        /// Key passed to GridDefDb.UpdateColumn to pick which grid definition stores this column.
        /// </summary>
        public string GridName { get; set; }
        public ColView Column { get; set; }

        public event EventHandler<ColView> OnColumnChanged;

        public GridColumnLine()
        {
            InitializeComponent();
        }

        private void GridColumnLine_Load(object sender, EventArgs e)
        {
            // Without a Column, the label and toggles keep their designer defaults.
            if (Column != null)
            {
                lblColName.Text = Column.Title;
                togVisible.Checked = Column.Visible;
                togEditable.Checked = Column.AllowEdit;
            }
        }

        /// <summary>
        /// Unlike Load, this handler and the editable one dereference Column without a check, so
        /// Column must be set before either toggle changes.
        /// </summary>
        private void togVisible_CheckedChanged(object sender, EventArgs e)
        {
            Column.Visible = togVisible.Checked;
            GridDefDb.UpdateColumn(GridName, Column);
            OnColumnChanged?.Invoke(this, Column);
        }

        private void togEditable_CheckedChanged(object sender, EventArgs e)
        {
            Column.AllowEdit = togEditable.Checked;
            GridDefDb.UpdateColumn(GridName, Column);
            OnColumnChanged?.Invoke(this, Column);
        }

    }

}
