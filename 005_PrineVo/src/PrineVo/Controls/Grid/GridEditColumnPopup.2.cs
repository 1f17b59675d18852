/*
 * Edits one grid column's caption, format, width, visibility and edit permission. Load copies the
 * ColView into the controls, and the save button copies them back and persists them through
 * GridDefDb.UpdateCol under GridName. If Column is unset at load, a default ColView is edited
 * instead.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrineVo.Controls.Grid {
    [ToolboxItem(false)]
    public partial class GridEditColumnPopup : UserControl {
        public string GridName { get; set; }
        public ColView Column { get; set; }

        public GridEditColumnPopup() {
            InitializeComponent();
        }

        private void GridEditColumnPopup_Load(object sender, EventArgs e) {
            if(Column == null) {
                Column = new ColView();
            }

            txtColName.Text = Column.ColName;
            txtCaption.Text = Column.Title;
            txtFormat.Text = Column.Format;
            // numWidth accepts 0 to 500, so a ColSize outside that range makes this assignment
            // throw.
            numWidth.Value = Column.ColSize;
            togVisible.Checked = Column.Visible;
            togAllowEdit.Checked = Column.AllowEdit;
        }

        private void togAllowEdit_CheckedChanged(object sender, EventArgs e) {
        }

        private void togVisible_CheckedChanged(object sender, EventArgs e) {
        }

        private void btnLuu_Click(object sender, EventArgs e) {
            // The column name box only displays the name; its text is not copied back.
            Column.Title = txtCaption.Text;
            Column.Format = txtFormat.Text;
            Column.ColSize = (int)numWidth.Value;
            Column.Visible = togVisible.Checked;
            Column.AllowEdit = togAllowEdit.Checked;

            GridDefDb.UpdateCol(GridName, Column);
            PrineVo.Views.Msg.SaveOk();
        }
    }
}
