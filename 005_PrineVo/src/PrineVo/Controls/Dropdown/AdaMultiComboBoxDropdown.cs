/*
 * A multi-select dropdown panel. A text box filters a grid that is bound to a copy of the caller's
 * table, and each row of that copy gets a boolean "Select" column. Clicks, the Space key and the
 * select-all and clear buttons set that column. Because the DataSoure setter makes every grid
 * column read-only, selection changes only by writing to the underlying DataRow. Up and Down in
 * the text box move the current row, and Enter clicks btnClose. A left-button drag in the strip
 * below the grid resizes the panel, and its PopupEditor parent when there is one.
 */
using TalriRo;
using MetroFramework.Controls;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Controls.Dropdown
{
	[ToolboxItem(false)]
	// panel điều khiển DropDown
	// cho phép nhìu lựa chọn
	public class AdaMultiComboBoxDropdown : UserControl
	{
		protected readonly Logger log = LogManager.GetLogger("MultiComboBoxDropdow");
		/// <summary>
		/// Prefixes the logged message with this control's Name so entries from several dropdowns
		/// can be told apart.
		/// </summary>
		protected void LogError(Exception ex)
		{
			log.Error("[{0}] Error: {1}", this.Name, ex.Message, ex);
		}
		/// <summary>
		/// Set only by a left press below the grid. It is cleared by releasing the left button or
		/// by CheckResetResize once the pointer is no longer below the grid.
		/// </summary>
		private bool bIsResizing;
		/// <summary>
		/// Pointer position and panel size taken at the press; OnMouseMove adds the pointer's
		/// movement since then to this size.
		/// </summary>
		private Point oldPoint;
		private Size oldSize;
		/// <summary>
		/// Names of the bound table's columns other than "Select", built on the first filtering key
		/// release that finds a table bound and reused after that.
		/// </summary>
		private List<string> dtColumns = new List<string>();
		// Properties
		public MetroTextBox txtCode { get; set; }

		// Constructor
		public AdaMultiComboBoxDropdown()
		{
			InitializeComponent();
			SydaraComboDropdown.SetupGrid(g);
			// These settings come after SetupGrid, so they win over anything SetupGrid sets for
			// the same properties.
			g.MultiSelect = false;
			g.AllowUserToAddRows = false;
			g.AllowUserToDeleteRows = false;
			g.RowHeadersVisible = false;
		}

		// Grid Binding
		public System.Data.DataTable DataSoure
		{
			get
			{
				return g.DataSource as System.Data.DataTable;
			}
			set
			{
				// A null value is ignored and the previous binding stays in place.
				if (value == null) return;
				// The copy is what receives the extra column, so the caller's table never gains a
				// "Select" column.
				DataTable dt = value.Copy();
				DataColumn selectColumn = DataUtil.AddColumn(dt, "Select", typeof(bool));
				// Ordinal 0 makes the checkbox column the first column of the grid.
				selectColumn.SetOrdinal(0);
				g.DataSource = dt;
				// With every cell read-only, a click cannot edit the checkbox directly;
				// G_MouseClick flips the value through ToggleSelection instead.
				foreach (DataGridViewColumn column in g.Columns)
				{
					column.ReadOnly = true;
				}
			}
		}

		// Initialization & Configuration
		private void AdaMultiComboBoxDropdown_Load(object sender, EventArgs e)
		{
			Init();
		}
		public void Init()
		{
			// Copies txtCode's text into the filter box and focuses it; with no txtCode set,
			// nothing happens. It runs on Load and can be called again.
			if (txtCode != null)
			{
				txtTimKiem.Text = txtCode.Text;
				txtTimKiem.Focus();
			}
		}
		public void FormatGrid()
		{
			DataGridViewColumn selectColumn = g.Columns["Select"];
			// Does nothing until a table has been bound through DataSoure.
			if (selectColumn != null)
			{
				selectColumn.HeaderText = "Chọn";
				selectColumn.Width = 50;
				selectColumn.ReadOnly = true;
			}
		}

		// Event Handlers
		private void TxtTimKiem_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				DataTable dt = g.DataSource as DataTable;
				if (dt == null) return;
				// Excluding "Select" keeps the boolean column out of the text search; the
				// comparison ignores case.
				if (dtColumns.Count <= 0)
					dtColumns = dt.Columns.Cast<DataColumn>().Select(column => column.ColumnName).Where(columnName => !columnName.Equals("Select", StringComparison.OrdinalIgnoreCase)).ToList();
				FlatRowFilter.Apply(dt.DefaultView, FlatRowFilter.Search(txtTimKiem.Text, dtColumns, dt));
			}
			catch(Exception ex)
			{
				LogError(ex);
			}
		}
		private void G_MouseClick(object sender, MouseEventArgs e)
		{
			DataGridView.HitTestInfo hit = g.HitTest(e.X, e.Y);
			// Clicks on the header or below the last row give a negative RowIndex and are ignored.
			if (hit.RowIndex < 0) return;
			DataGridViewRow row = g.Rows[hit.RowIndex];
			// The DataGridView refuses a hidden cell as CurrentCell, so the first visible cell
			// stands in for the row.
			DataGridViewCell visibleCell = row.Cells.Cast<DataGridViewCell>().FirstOrDefault(item => item.Visible);
			if (visibleCell != null)
			{
				g.CurrentCell = visibleCell;
				row.Selected = true;
				ToggleSelection();
			}
		}
		private void BtnSelectAll_Click(object sender, EventArgs e)
		{
			g.SuspendLayout();
			try
			{
				foreach (DataRow row in DataSoure.Rows)
				{
					row["Select"] = true;
				}
			}
			catch (Exception ex) 
			{
				LogError(ex);
			}
			finally
			{
				g.ResumeLayout();
			}
		}
		private void BtnClearAll_Click(object sender, EventArgs e)
		{
			g.SuspendLayout();
			try
			{
				foreach (DataRow row in DataSoure.Rows)
				{
					row["Select"] = false;
				}
				// Unlike select-all, this also hands FlatRowFilter.Apply a null filter for the
				// bound view.
				FlatRowFilter.Apply(DataSoure.DefaultView, null);
			}
			catch (Exception ex) 
			{
				LogError(ex);
			}
			finally
			{
				g.ResumeLayout();
			}
		}

		// Grid Resize Handling
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				Point posInForm = this.PointToClient(Control.MousePosition);
				// check if mouse is below the DGV => no scrollbar click
				bool isOnForm = posInForm.Y > g.Bottom;
				if (isOnForm)
				{
					// Records the start of a drag; the Size and Location read here are what
					// OnMouseMove measures against.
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
				// Example: with a size of 500×250 and a press at (100,240), moving to (130,260)
				// gives a width of 530 and a height of 270.
				int newHeight = oldSize.Height + (e.Location.Y - oldPoint.Y);
				int newWidht = oldSize.Width + (e.Location.X - oldPoint.X);

				if (newHeight != this.Height)
				{
					this.Height = newHeight;
					// The PopupEditor parent is kept one pixel larger than the panel in each
					// direction.
					if (this.Parent is Custom.SydaraDropdown.PopupEditor)
					{
						this.Parent.Height = newHeight + 1;
					}
				}
				if (newWidht != this.Width)
				{
					this.Width = newWidht;
					if (this.Parent is Custom.SydaraDropdown.PopupEditor)
					{
						this.Parent.Width = newWidht + 1;
					}
				}
				// Checked after each resize step, so a drag ends once the pointer moves up over
				// the grid.
				CheckResetResize();
			}
		}
		private void CheckResetResize()
		{
			Point posInForm = this.PointToClient(Control.MousePosition);
			// check if mouse is below the DGV => no scrollbar click
			bool isOnForm = posInForm.Y > g.Bottom;
			// Uses the same below-the-grid test as OnMouseDown: the drag goes on only while that
			// test still holds.
			if (!isOnForm)
			{
				bIsResizing = false;
				this.Cursor = Cursors.Default;
			}
		}
		private void LblTenDM_DragEnter(object sender, DragEventArgs e)
		{

		}
		// Keyboard Navigation
		private void TxtTimKiem_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// Handled and SuppressKeyPress stop the arrow keys and Space from also acting on
				// the text box's own text and caret.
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
					// Enter closes through btnClose's own Click handlers, so confirming by key and
					// by button run the same code.
					btnClose.PerformClick();
				}
			}
			catch (Exception ex)
			{
				LogError(ex);
			}
		}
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
		private void MoveSelection(int direction)
		{
			if (g.Rows.Count <= 0) return;
			// With no current cell, counting starts at row 0, so a first Down lands on row 1, not
			// row 0.
			int currentIndex = g.CurrentCell == null ? 0 : g.CurrentCell.RowIndex;
			int newIndex = currentIndex + direction;
			// The index is clamped: Up on row 0 stays on 0, and Down on the last of 5 rows stays
			// on row 4.
			if (newIndex < 0) newIndex = 0;
			else if (newIndex >= g.Rows.Count) newIndex = g.Rows.Count - 1;
			DataGridViewRow row = g.Rows[newIndex];
			// The row becomes current through its first visible cell, which is why the Space key
			// and ToggleSelection then act on this row.
			DataGridViewCell visibleCell = row.Cells.Cast<DataGridViewCell>().FirstOrDefault(item => item.Visible);
			if (visibleCell != null)
			{
				g.CurrentCell = visibleCell;
				row.Selected = true;
			}
		}
		private void ToggleSelection()
		{
			// Works only when the current row is bound to a DataRowView, which is the case when
			// the table came through DataSoure.
			if (g.CurrentRow != null && g.CurrentRow.DataBoundItem is DataRowView row)
			{
				// Writes the inverse of the current flag into the DataRow itself, and the grid's
				// checkbox then follows the data.
				row.Row["Select"] = !CoreCols.GetBool("Select", row.Row);
			}
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.txtTimKiem = new MetroFramework.Controls.MetroTextBox();
			this.g = new MetroFramework.Controls.MetroGrid();
			this.btnClearAll = new MetroFramework.Controls.MetroButton();
			this.btnClose = new MetroFramework.Controls.MetroButton();
			this.btnSelectAll = new MetroFramework.Controls.MetroButton();
			this.lblTenDM = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
			this.SuspendLayout();
			// 
			// txtTimKiem
			// 
			this.txtTimKiem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			// 
			// 
			// 
			this.txtTimKiem.CustomButton.Image = null;
			this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(236, 1);
			this.txtTimKiem.CustomButton.Name = "";
			this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
			this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
			this.txtTimKiem.CustomButton.TabIndex = 1;
			this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
			this.txtTimKiem.CustomButton.UseSelectable = true;
			this.txtTimKiem.CustomButton.Visible = false;
			this.txtTimKiem.Lines = new string[0];
			this.txtTimKiem.Location = new System.Drawing.Point(3, 4);
			this.txtTimKiem.MaxLength = 32767;
			this.txtTimKiem.Name = "txtTimKiem";
			this.txtTimKiem.PasswordChar = '\0';
			this.txtTimKiem.PromptText = "Tìm kiếm";
			this.txtTimKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.txtTimKiem.SelectedText = "";
			this.txtTimKiem.SelectionLength = 0;
			this.txtTimKiem.SelectionStart = 0;
			this.txtTimKiem.ShortcutsEnabled = true;
			this.txtTimKiem.Size = new System.Drawing.Size(258, 23);
			this.txtTimKiem.Style = MetroFramework.MetroColorStyle.Blue;
			this.txtTimKiem.TabIndex = 1;
			this.txtTimKiem.UseSelectable = true;
			this.txtTimKiem.UseStyleColors = true;
			this.txtTimKiem.WaterMark = "Tìm kiếm";
			this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
			this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
			this.txtTimKiem.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtTimKiem_KeyDown);
			this.txtTimKiem.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtTimKiem_KeyUp);
			// 
			// g
			// 
			this.g.AllowUserToAddRows = false;
			this.g.AllowUserToDeleteRows = false;
			this.g.AllowUserToOrderColumns = true;
			this.g.AllowUserToResizeRows = false;
			this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.g.BackgroundColor = System.Drawing.Color.White;
			this.g.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.g.Font = new System.Drawing.Font("Arial", 10F);
			this.g.ForeColor = System.Drawing.Color.Black;
			this.g.Location = new System.Drawing.Point(3, 31);
			this.g.MinimumSize = new System.Drawing.Size(494, 182);
			this.g.Name = "g";
			this.g.RowHeadersVisible = false;
			this.g.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.g.Size = new System.Drawing.Size(494, 192);
			this.g.TabIndex = 2;
			this.g.KeyDown += new System.Windows.Forms.KeyEventHandler(this.G_KeyDown);
			this.g.MouseClick += new System.Windows.Forms.MouseEventHandler(this.G_MouseClick);
			// 
			// btnClearAll
			// 
			this.btnClearAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClearAll.Location = new System.Drawing.Point(356, 2);
			this.btnClearAll.Name = "btnClearAll";
			this.btnClearAll.Size = new System.Drawing.Size(74, 26);
			this.btnClearAll.TabIndex = 4;
			this.btnClearAll.Text = "Bỏ chọn";
			this.btnClearAll.UseSelectable = true;
			this.btnClearAll.Click += new System.EventHandler(this.BtnClearAll_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Location = new System.Drawing.Point(438, 2);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(57, 26);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "OK";
			this.btnClose.UseSelectable = true;
			// 
			// btnSelectAll
			// 
			this.btnSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectAll.Location = new System.Drawing.Point(268, 2);
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.Size = new System.Drawing.Size(78, 26);
			this.btnSelectAll.TabIndex = 3;
			this.btnSelectAll.Text = "Chọn tất cả";
			this.btnSelectAll.UseSelectable = true;
			this.btnSelectAll.Click += new System.EventHandler(this.BtnSelectAll_Click);
			// 
			// lblTenDM
			// 
			this.lblTenDM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblTenDM.Font = new System.Drawing.Font("Segoe UI", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
			this.lblTenDM.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
			this.lblTenDM.Location = new System.Drawing.Point(4, 224);
			this.lblTenDM.Name = "lblTenDM";
			this.lblTenDM.Size = new System.Drawing.Size(276, 24);
			this.lblTenDM.TabIndex = 106;
			this.lblTenDM.Text = "Click chuột ở khoảng trống kế bên để mở rộng";
			this.lblTenDM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblTenDM.DragEnter += new System.Windows.Forms.DragEventHandler(this.LblTenDM_DragEnter);
			// 
			// AdaMultiComboBoxDropdown
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.lblTenDM);
			this.Controls.Add(this.btnSelectAll);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnClearAll);
			this.Controls.Add(this.g);
			this.Controls.Add(this.txtTimKiem);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.MinimumSize = new System.Drawing.Size(500, 250);
			this.Name = "AdaMultiComboBoxDropdown";
			this.Size = new System.Drawing.Size(500, 250);
			this.Load += new System.EventHandler(this.AdaMultiComboBoxDropdown_Load);
			((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
			this.ResumeLayout(false);

		}
		private System.ComponentModel.IContainer components = null;
        public MetroTextBox txtTimKiem;
        public MetroGrid g;
        public MetroButton btnClearAll;
        public MetroButton btnClose;
        public MetroButton btnSelectAll;
        private Label lblTenDM;
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
