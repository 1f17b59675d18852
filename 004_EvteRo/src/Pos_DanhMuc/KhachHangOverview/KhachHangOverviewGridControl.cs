/*
 * Shows a titled, read-only grid whose column captions, formats, order and proportional widths
 * come from a list of GridColumn settings, plus an overlay message when no rows are shown.
 * Configure stores the settings, and BindData swaps in a DataTable and reapplies them. Each
 * BindData ends by rerunning the last search text, so a filter carries over to new data.
 * ApplySearch judges from the bound table's DefaultView whether to show the overlay and which
 * message it carries. Once SetAccessDenied has run, every later BindData binds an empty table
 * whatever it is given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using C1.Win.C1FlexGrid;

namespace EvteRo.Pos_DanhMuc.KhachHangOverview
{
    /// <summary>
    /// Settings for one shown column: Property is matched case-insensitively against the grid's
    /// column names when deciding visibility, FillWeight sets its share of the width, and Format
    /// goes to the cell style.
    /// </summary>
    internal sealed class GridColumn
    {
        public GridColumn(
            string property,
            string caption,
            float fillWeight = 100f,
            string format = null,
            DataGridViewContentAlignment alignment =
                DataGridViewContentAlignment.MiddleLeft)
        {
            this.Property = property;
            this.Caption = caption;
            this.FillWeight = fillWeight;
            this.Format = format;
            this.Alignment = alignment;
        }

        public GridColumn(
            string property,
            string caption,
            float fillWeight,
            string format,
            TextAlignEnum alignment)
            : this(
                property,
                caption,
                fillWeight,
                format,
                ConvertAlign(alignment))
        {
        }

        /// <summary>
        /// Maps a C1FlexGrid alignment to a DataGridView one by its horizontal part only, so every
        /// vertical position becomes Middle, and left or any other value falls to MiddleLeft.
        /// </summary>
        private static DataGridViewContentAlignment ConvertAlign(
            TextAlignEnum align)
        {
            switch (align)
            {
                case TextAlignEnum.CenterBottom:
                case TextAlignEnum.CenterCenter:
                case TextAlignEnum.CenterTop:
                    return DataGridViewContentAlignment.MiddleCenter;

                case TextAlignEnum.RightBottom:
                case TextAlignEnum.RightCenter:
                case TextAlignEnum.RightTop:
                    return DataGridViewContentAlignment.MiddleRight;

                default:
                    return DataGridViewContentAlignment.MiddleLeft;
            }
        }

        public string Property { get; private set; }
        public string Caption { get; private set; }
        public float FillWeight { get; private set; }
        public string Format { get; private set; }
        public DataGridViewContentAlignment Alignment { get; private set; }
    }

    internal class KhachHangOverviewGridControl : UserControl
    {
        private Label lblTitle;
        private FlatGrid grid;
        private Label lblEmpty;
        private readonly List<GridColumn> configuredColumns =
            new List<GridColumn>();
        private string searchText = string.Empty;
        private Action<DataRow> drilldownAction;
        private bool accessDenied;
        private System.ComponentModel.IContainer components = null;

        public KhachHangOverviewGridControl()
        {
            InitializeComponent();
        }

        public void Configure(
            string title,
            Color accent,
            params GridColumn[] columns)
        {
            lblTitle.Text = title;
            lblTitle.ForeColor = accent;
            configuredColumns.Clear();
            // A null array leaves the list empty, and with no settings ApplyColumnLayout returns
            // at once, so the grid's columns stay as bound.
            configuredColumns.AddRange(columns ?? new GridColumn[0]);
            ApplyColumnLayout();
        }

        public void SetAccessDenied()
        {
            accessDenied = true;
            BindData(null);
        }

        public void BindData(DataTable data)
        {
            // Redraw stays off while the source and layout change; the finally block turns it back
            // on even if the layout step throws.
            this.grid.Redraw = false;
            try
            {
                this.grid.DataSource = accessDenied ? new DataTable() : data ?? new DataTable();
                ApplyColumnLayout();
            }
            finally
            {
                this.grid.Redraw = true;
            }
            ApplySearch(searchText);
        }

        public void ApplySearch(string text)
        {
            searchText = (text ?? string.Empty).Trim();
            DataTable table = this.grid.DataSource as DataTable;
            if (table != null)
            {
                this.grid.ApplySearch(searchText, null);
            }

            // Amounts to: no DataTable is bound, or its DefaultView holds no rows, so the overlay
            // follows whatever filter the view carries.
            bool showEmpty = table == null ||
                ((this.grid.DataSource as DataTable) != null &&
                    (this.grid.DataSource as DataTable).DefaultView.Count == 0);
            // Denied access takes precedence. The no-match text needs a non-blank search over a
            // table that has rows: 10 rows all hidden by "abc" give it, while an empty table gives
            // the no-data text whatever was typed.
            lblEmpty.Text = accessDenied
                ? "Bạn không có quyền truy cập dữ liệu này."
                : showEmpty && searchText.Length > 0 &&
                    table != null && table.Rows.Count > 0
                        ? "Không tìm thấy dữ liệu phù hợp."
                        : "Không có dữ liệu trong kỳ.";
            lblEmpty.Visible = showEmpty;
            if (showEmpty)
            {
                // The overlay and the grid both fill the same area, so the overlay must be raised
                // above the grid to be seen.
                lblEmpty.BringToFront();
            }
        }

        public void SetDrilldown(Action<DataRow> action)
        {
            drilldownAction = action;
            this.grid.Cursor = action == null ? Cursors.Default : Cursors.Hand;
        }

        private void grid_DoubleClick(object sender, EventArgs e)
        {
            // Nothing happens without a callback, with no current row (Row below 0), or when the
            // grid reports it cannot drill down.
            if (drilldownAction == null || this.grid.Row < 0 || !this.grid.CanDrillDown())
            {
                return;
            }

            DataRow row = this.grid.GetDataRow(this.grid.Row);
            if (row != null)
            {
                drilldownAction(row);
            }
        }

        private void grid_Resize(object sender, EventArgs e)
        {
            ApplyColumnWidths();
        }

        /// <summary>
        /// Hides every grid column not named in the settings. For each setting found in the grid,
        /// it applies caption, format and alignment, and a display position equal to the setting's
        /// place in the list. Settings that name absent columns are skipped.
        /// </summary>
        private void ApplyColumnLayout()
        {
            if (configuredColumns.Count == 0 || this.grid.Columns.Count == 0)
            {
                return;
            }

            HashSet<string> configured = new HashSet<string>(
                configuredColumns.Select(column => column.Property),
                StringComparer.OrdinalIgnoreCase);
            foreach (DataGridViewColumn column in this.grid.Columns)
            {
                column.Visible = configured.Contains(column.Name);
                column.ReadOnly = true;
            }

            for (int index = 0; index < configuredColumns.Count; index++)
            {
                GridColumn setting = configuredColumns[index];
                if (!this.grid.Columns.Contains(setting.Property))
                {
                    continue;
                }

                DataGridViewColumn column = this.grid.Columns[setting.Property];
                column.HeaderText = setting.Caption;
                column.DefaultCellStyle.Format = setting.Format ?? string.Empty;
                column.DefaultCellStyle.Alignment = setting.Alignment;
                column.HeaderCell.Style.Alignment = setting.Alignment;
                column.ReadOnly = true;
                column.Visible = true;
                column.DisplayIndex = index;
            }
            ApplyColumnWidths();
        }

        /// <summary>
        /// Splits the client width less 60 pixels (never below 100) by weight, with each weight
        /// floored at 1 and each column at least 65 pixels. For a client width of 760 the pool is
        /// 700, and weights 100, 200 and 100 give 175, 350 and 175. At a width of 120, three equal
        /// weights give 33 each, raised to 65.
        /// </summary>
        private void ApplyColumnWidths()
        {
            if (configuredColumns.Count == 0 || this.grid.ClientSize.Width <= 0)
            {
                return;
            }

            float total = configuredColumns.Sum(
                column => Math.Max(1f, column.FillWeight));
            int width = Math.Max(100, this.grid.ClientSize.Width - 60);
            foreach (GridColumn setting in configuredColumns)
            {
                if (!this.grid.Columns.Contains(setting.Property))
                {
                    continue;
                }

                this.grid.Columns[setting.Property].Width = Math.Max(
                    65,
                    (int)(width * Math.Max(1f, setting.FillWeight) / total));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls are added as overlay, grid, then title, so the title docks at the top first and
        /// both the grid and the overlay fill the space below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblTitle = new Label();
            this.grid = new FlatGrid();
            this.lblEmpty = new Label();
            this.SuspendLayout();

            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            this.lblTitle.Location = new Point(5, 5);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(710, 30);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "DỮ LIỆU";

            this.grid.AllowEditing = false;
            this.grid.Dock = DockStyle.Fill;
            this.grid.ExtendLastCol = true;
            this.grid.Location = new Point(9, 49);
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            this.grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grid.Size = new Size(700, 189);
            this.grid.TabIndex = 1;
            this.grid.DoubleClick += new EventHandler(grid_DoubleClick);
            this.grid.Resize += new EventHandler(grid_Resize);
            this.lblEmpty.BackColor = Color.White;
            this.lblEmpty.Dock = DockStyle.Fill;
            this.lblEmpty.Font = new Font("Segoe UI", 9F);
            this.lblEmpty.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblEmpty.Location = new Point(5, 35);
            this.lblEmpty.Name = "lblEmpty";
            this.lblEmpty.Size = new Size(710, 210);
            this.lblEmpty.TabIndex = 0;
            this.lblEmpty.Text = "Không có dữ liệu trong kỳ.";
            this.lblEmpty.TextAlign = ContentAlignment.MiddleCenter;
            this.lblEmpty.Visible = false;
            this.BackColor = Color.White;
            this.Controls.Add(this.lblEmpty);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.lblTitle);
            this.Name = "KhachHangOverviewGridControl";
            this.Padding = new Padding(5);
            this.Size = new Size(720, 250);
            this.ResumeLayout(false);
        }
    }
}
