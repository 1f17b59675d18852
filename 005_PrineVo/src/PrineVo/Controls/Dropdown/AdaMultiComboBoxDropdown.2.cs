/*
 * A resizable multi-select dropdown that shows a copy of a DataTable in grid g, with an editable
 * boolean "Select" column in front, and filters the rows as the user types in txtTimKiem. Rows are
 * ticked by mouse click, by Space, or all at once with the select and clear buttons. Focus can
 * stay in the search box while Up and Down move the grid's current row, and Enter presses
 * btnClose. A left-button drag in the strip below the grid resizes the control and any PopupEditor
 * parent; bIsResizing, oldPoint and oldSize carry that drag state from OnMouseDown through
 * OnMouseMove to OnMouseUp.
 */
using TalriRo;
using PrineVo.Controls.Grid;
using PrineVo.Custom.SydaraDropdown;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using static TalriRo.CoreCols;

namespace PrineVo.Controls.Dropdown
{
    [ToolboxItem(false)]
    public partial class AdaMultiComboBoxDropdown : UserControl
    {
        public AdaMultiComboBoxDropdown()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null is ignored and leaves the current grid data unchanged.
        /// </summary>
        public DataTable DataSoure { 
            get => g.Table;
            set { 
                if(value == null) return;
                // The copy keeps the caller's table from gaining the extra "Select" column.
                var dt = value.Copy();
                DataUtil.AddColumn(dt, "Select", typeof(bool)).SetOrdinal(0);
                g.DataSource = dt;
                // Every column except "Select" is made read-only, so ticking is the only edit the
                // grid allows.
                foreach (C1.Win.C1FlexGrid.Column item in g.Cols)
                    item.AllowEditing = item.Name.Equals("Select");
            }
        }

        private void AdaMultiComboBoxDropdown_Load(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// The owner's code text is copied into the search box, but no filter runs until a key is
        /// released there, because only TxtTimKiem_KeyUp applies filters.
        /// </summary>
        public void Init()
        {
            if (txtCode != null) { 
                this.txtTimKiem.Text = txtCode.Text;
                this.txtTimKiem.Focus();
            }
        }
        public void FormatGrid()
        {
            g.Redraw = true;
            g.Column("Select").Caption("Chọn").Width(50);
            g.AfterFormat();
        }

        /// <summary>
        /// Each key release rebuilds the whole row filter from the full search text. Redraw is
        /// switched off while the view changes, and the finally block turns it back on, so an
        /// exception cannot leave the grid frozen.
        /// </summary>
        private void TxtTimKiem_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                var dt = g.DataSource as DataTable;
                if (dt == null)
                    return;
                // The list is filled only while it is empty, so the columns read on the first
                // search are reused for every later one.
                if (dtColumns.Count <= 0)
                    dtColumns = g.DataSourceColumns;
                g.Redraw = false;
                dt.DefaultView.RowFilter = DbFuncs.BuildFilterQuery(txtTimKiem.Text, dtColumns);
                g.AfterFormat();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Any mouse click on the grid flips the Select value through CoreCols, as long as that
        /// column is visible.
        /// </summary>
        private void G_MouseClick(object sender, MouseEventArgs e)
        {
            if (g.Column("Select").IsVisible)
                CoreCols.SetValue("Select", g, !CoreCols.GetBool("Select", g));
        }

        private void BtnSelectAll_Click(object sender, EventArgs e)
        {
            g.Redraw = false;
            try
            {
                foreach (C1.Win.C1FlexGrid.Row row in g.Rows)
                {
                    // Index 0 is skipped, so only rows from index 1 down are ticked.
                    if (row.Index < 1)
                        continue;
                    row["Select"] = true;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private void BtnClearAll_Click(object sender, EventArgs e)
        {
            g.Redraw = false;
            try
            {
                foreach (C1.Win.C1FlexGrid.Row row in g.Rows)
                {
                    if (row.Index < 1)
                        continue;
                    row["Select"] = false;
                }
                // Clearing also removes the row filter so every row shows again. The text in the
                // search box is left as it was.
                g.Table.DefaultView.RowFilter = "";
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// This fires only for presses on the control's own surface, not on its child controls. A
        /// left press below the grid's bottom edge starts a resize and records the pointer position
        /// and the size at that moment.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                var mousePos = PointToClient(Control.MousePosition);
                bool bIsInline = mousePos.Y > g.Bottom;
                if (bIsInline)
                {
                    bIsResizing = true;
                    this.Cursor = Cursors.SizeAll;
                    oldPoint = e.Location;
                    oldSize = this.Size;
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Left)
            {
                // Letting go of the button ends the drag wherever the pointer is.
                bIsResizing = false;
                this.Cursor = Cursors.Default;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (bIsResizing)
            {
                // Size follows the pointer's offset from where the drag began. For example, with
                // oldSize 500×250, a press at (100,240) and the pointer now at (130,260), the new
                // size is 530×270.
                int height = oldSize.Height + (e.Location.Y - oldPoint.Y);
                int width = oldSize.Width + (e.Location.X - oldPoint.X);
                if(height != Height)
                {
                    this.Height = height;
                    // A PopupEditor parent is kept one pixel larger than this control in each
                    // direction.
                    if (this.Parent is PopupEditor)
                        this.Parent.Height = height + 1;
                }
                if (width != this.Width)
                {
                    this.Width = width;
                    if (this.Parent is PopupEditor)
                        this.Parent.Width = width + 1;
                }

                // The drag ends as soon as the pointer moves up over the grid.
                CheckResetResize();
            }
        }

        private void CheckResetResize()
        {
            var mousePos = PointToClient(Control.MousePosition);
            bool bIsInline = mousePos.Y > g.Bottom;
            if (!bIsInline)
            {
                bIsResizing = false;
                this.Cursor = Cursors.Default;
            }
        }

        private void LblTenDM_DragEnter(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Handled and SuppressKeyPress keep these keys out of the text box. Up and Down move the
        /// grid row, Space ticks the current row instead of typing a space, and Enter clicks OK.
        /// </summary>
        private void TxtTimKiem_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Down)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    MoveSelection(1);
                }
                else if (e.KeyCode == Keys.Up)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    MoveSelection(-1);
                }
                else if (e.KeyCode == Keys.Space)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    ToggleSelection();
                }
                else if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    btnClose.PerformClick();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// These are the same Space and Enter actions as in the search box, for when the grid has
        /// focus.
        /// </summary>
        private void G_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Space)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    ToggleSelection();
                }
                else if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    btnClose.PerformClick();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// The new row is clamped to the data rows. For example, with Fixed 1 and Count 5, moving
        /// down from row 4 stays at 4, and moving up from row 1 stays at 1. Nothing happens when
        /// only fixed rows exist.
        /// </summary>
        private void MoveSelection(int direction)
        {
            if (g.Rows.Count > g.Rows.Fixed)
            {
                var newRow = g.Row + direction;
                if (newRow < g.Rows.Fixed)
                    newRow = g.Rows.Fixed;
                else if (newRow >= g.Rows.Count)
                    newRow = g.Rows.Count - 1;
                
                g.Row = newRow;
                g.ShowCell(newRow, g.Col);
            }
        }

        private void ToggleSelection()
        {
            // The toggle happens only when the current row is a data row, not a fixed row.
            if (g.Row >= g.Rows.Fixed && g.Row < g.Rows.Count)
                CoreCols.SetValue("Select", g, !CoreCols.GetBool("Select", g));
        }
    }
}
