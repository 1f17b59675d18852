/*
 * Popup for editing one grid column. On Load it copies the ColView into the inputs. The save
 * button writes the inputs back, stores the column under GridName through GridDefDb.UpdateCol and
 * reports success. If Column is unset at load, a new ColView is used.
 */
using static PrineVo.Views;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrineVo.Controls.Grid
{
   [ToolboxItem(false)]
   public partial class GridEditColumnPopup : UserControl
   {
      public string GridName { get; set; }
      public ColView Column { get; set; }

      public GridEditColumnPopup()
      {
         InitializeComponent();
      }
      private void GridEditColumnPopup_Load(object sender, EventArgs e)
      {
         if (Column == null)
         {
            Column = new ColView();
         }
         txtColName.Text = Column.ColName;
         txtCaption.Text = Column.Title;
         txtFormat.Text = Column.Format;
         txtFormat.Enabled = !MoneyFormat.IsZeroDecimal(Column.ColName);
         // Assigning an out-of-range Value to NumericUpDown throws, so the stored width is clamped
         // into the designed range of 0 to 500. For example, 800 becomes 500.
         numWidth.Value = Math.Max(numWidth.Minimum, Math.Min(numWidth.Maximum, Column.ColSize));
         togVisible.Checked = Column.Visible;
         togAllowEdit.Checked = Column.AllowEdit;
      }

      private void togAllowEdit_CheckedChanged(object sender, EventArgs e)
      {
      }

      private void togVisible_CheckedChanged(object sender, EventArgs e)
      {
      }

      private void btnLuu_Click(object sender, EventArgs e)
      {
         Column.Title = txtCaption.Text;
         Column.Format =txtFormat.Text;
         Column.ColSize = (int)numWidth.Value;
         Column.Visible = togVisible.Checked;
         Column.AllowEdit =togAllowEdit.Checked;
         GridDefDb.UpdateCol(GridName, Column);
         Msg.SaveOk(null);
      }
   }
}
