/*
 * Builds a scrollable list with one row per column of the attached grid, where each row holds the
 * column code, its title, a visibility toggle and an edit toggle. Rows are built on Load, and
 * layout widths are computed only after every row exists. The header labels are then aligned to
 * the first row. Flipping a toggle writes the change into the ColView, notifies the owning grid,
 * and persists it through GridDefDb. The search box hides rows whose normalized code and title
 * lack any typed keyword.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Controls.Grid
{
    /// <summary>
    /// Popup quản lý hiển thị cột dạng Multi Column. Mỗi dòng là một cột với 2 toggle:
    /// trái = Visible, phải = AllowEdit (đồng bộ ColView.Visible và ColView.AllowEdit).
    /// </summary>
    [ToolboxItem(false)]
    public class GridColumnsPopup : UserControl
    {
        private AdaGrid g;
        private FlatGrid fg;
        private FlowLayoutPanel flpColumns;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.Panel pnlSearch;
        private FlatLabel lblColCode;
        private FlatLabel flatLabel1;
        private FlatLabel flatLabel2;
        private FlatLabel flatLabel3;
        private ModernSearchBox txtSearch;
        /// <summary>
        /// Derived by the constructors; when null or empty, OnColumnChanged still notifies the grid
        /// but skips all persistence.
        /// </summary>
        private string GridName { get; set; }

        /// <summary>
        /// One entry per built row in display order; rows[0] serves as the layout reference for
        /// widths and header alignment.
        /// </summary>
        private readonly List<ColumnRow> rows = new List<ColumnRow>();

        private IContainer components = null;

        public GridColumnsPopup()
        {
            InitializeComponent();
        }

        public GridColumnsPopup(AdaGrid g)
        {
            InitializeComponent();

            if (DesignMode)
                return;

            this.g = g;
            GridName = g.ReduceGridName(g.Options.GridName);
        }

        public GridColumnsPopup(FlatGrid fg)
        {
            InitializeComponent();

            if (DesignMode)
                return;

            this.fg = fg;
            GridName = fg.ReduceGridName(null);
        }

        private void GridColumnsPopup_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;

            // The parameterless constructor sets neither grid, so that popup stays empty.
            if (g != null || fg != null)
                LoadColumms();
        }

        private void LoadColumms()
        {
            // Suspending layout keeps the flow panel from re-laying out after every added row.
            flpColumns.SuspendLayout();
            try { DoAddColumns(); }
            finally { flpColumns.ResumeLayout(false); }
        }

        private void DoAddColumns()
        {
            rows.Clear();
            var tabIndex = 1;

            // When fg is set it takes priority over g.
            IEnumerable<ColView> source = fg != null ? fg.GetCols() : g.Options.GetCols();
            // The STT column is excluded, and visible columns come first, ordered by DisplayIndex.
            // For example, A(visible, 2), B(hidden, 0) and C(visible, 1) are listed as C, A, B.
            var cols = source
                .Where(c => !"STT".Equals(c.ColName))
                .OrderBy(c => c.Visible ? 0 : 1)
                .ThenBy(c => c.DisplayIndex)
                .ToList();

            // The scrollbar width is reserved up front so rows still fit when the list overflows
            // and the vertical scrollbar appears.
            var rowWidth = flpColumns.ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 1;
            var rowHeight = ControlDpi.LogicalToDeviceUnits(this, 30);
            var hPadding = ControlDpi.LogicalToDeviceUnits(this, 6);
            var togGap = ControlDpi.LogicalToDeviceUnits(this, 10);
            var toggleSize = new Size(ControlDpi.LogicalToDeviceUnits(this, 40), ControlDpi.LogicalToDeviceUnits(this, 22));

            foreach (var col in cols)
            {
                var row = new System.Windows.Forms.Panel
                {
                    Margin = new Padding(0),
                    Size = new Size(rowWidth, rowHeight),
                    BackColor = Color.White
                };

                // A hidden column shows its edit toggle off even when AllowEdit is true.
                var togEditable = new MetroFramework.Controls.Toggle
                {
                    Size = toggleSize,
                    TabIndex = tabIndex + 1,
                    UseVisualStyleBackColor = true,
                    Checked = col.Visible && col.AllowEdit,
                };

                var togVisible = new MetroFramework.Controls.Toggle
                {
                    Size = toggleSize,
                    TabIndex = tabIndex,
                    UseVisualStyleBackColor = true,
                    Checked = col.Visible
                };

                // Each row takes two tab stops, so the toggles run 1,2 then 3,4, with the
                // visibility toggle first.
                tabIndex += 2;

                // Toggles are right-aligned and vertically centred. At 96 DPI with rowWidth 500,
                // the edit toggle sits at 500-6-40=454 and the visibility toggle at 454-10-40=404.
                togEditable.Location = new Point(rowWidth - hPadding - togEditable.Width, (rowHeight - togEditable.Height) / 2);
                togVisible.Location = new Point(togEditable.Left - togGap - togVisible.Width, (rowHeight - togVisible.Height) / 2);

                var lblCode = new MetroFramework.Controls.MetroLabel
                {
                    AutoSize = false,
                    Text = col.ColName,
                    TextAlign = ContentAlignment.MiddleLeft
                };

                var lblTitle = new MetroFramework.Controls.MetroLabel
                {
                    AutoSize = false,
                    Text = col.Title,
                    TextAlign = ContentAlignment.MiddleLeft
                };

                togVisible.CheckedChanged += (vo, ve) =>
                {
                    // Hiding a column that GridDefDb reports as not hideable is ignored: the
                    // ColView is not changed and nothing is saved.
                    if (!togVisible.Checked)
                    {
                        if (GridDefDb.IsNotAllowHideCol(GridName, col.ColName))
                            return;
                    }
                    col.Visible = togVisible.Checked;
                    OnColumnChanged(col);
                };
                togEditable.CheckedChanged += (es, ee) =>
                {
                    col.AllowEdit = togEditable.Checked;
                    OnColumnChanged(col);
                };

                row.Controls.Add(lblCode);
                row.Controls.Add(lblTitle);
                row.Controls.Add(togVisible);
                row.Controls.Add(togEditable);
                flpColumns.Controls.Add(row);

                // Code and title are normalized once here, so filtering only does substring
                // checks.
                rows.Add(new ColumnRow
                {
                    SearchText = Normalize(col.ColName + " " + col.Title),
                    Row = row,
                    Code = lblCode,
                    Title = lblTitle,
                    ToggleVisible = togVisible,
                    ToggleEditable = togEditable
                });
            }

            // With no rows, there is nothing to size, and AlignHeaders would fail on rows[0].
            if (rows.Count == 0)
                return;

            // The code width depends on the longest name across all columns, so label bounds can
            // only be set after the loop. The text area ends one gap before the visibility toggle.
            var toggleStart = rows[0].ToggleVisible.Left - togGap;
            var codeWidth = MeasureCodeWidth(cols, rows[0].Code.Font, toggleStart - hPadding);
            foreach (var r in rows)
            {
                r.Code.SetBounds(hPadding, 0, codeWidth, rowHeight);
                // The title takes the space left between the code column and the toggles, clamped
                // at zero.
                r.Title.SetBounds(hPadding + codeWidth, 0, Math.Max(0, toggleStart - hPadding - codeWidth), rowHeight);
            }

            AlignHeaders();
        }

        /// <summary>
        /// Returns the longest column name plus 12 logical pixels, capped at half the text area,
        /// then floored at 60 logical pixels. The floor wins when half the area is smaller. For
        /// example, at 96 DPI, a longest name of 80 with textWidth 392 gives min(92, 196)=92, then
        /// max(60, 92)=92.
        /// </summary>
        private int MeasureCodeWidth(List<ColView> cols, Font font, int textWidth)
        {
            var longest = 0;
            foreach (var c in cols)
            {
                var w = TextRenderer.MeasureText(c.ColName ?? string.Empty, font).Width;
                if (w > longest) longest = w;
            }
            var wanted = longest + ControlDpi.LogicalToDeviceUnits(this, 12);
            return Math.Max(ControlDpi.LogicalToDeviceUnits(this, 60), Math.Min(wanted, textWidth / 2));
        }

        private void AlignHeaders()
        {
            var first = rows[0];
            // Row-local positions are shifted into popup coordinates by adding the offsets of the
            // flow panel and the row.
            var contentLeft = flpColumns.Left + first.Row.Left;

            lblColCode.Left = contentLeft + first.Code.Left;
            flatLabel1.Left = contentLeft + first.Title.Left;
            // The "Xem" and "Sửa" headers are centred over their toggles rather than left-aligned.
            flatLabel2.Left = contentLeft + first.ToggleVisible.Left + (first.ToggleVisible.Width - flatLabel2.Width) / 2;
            flatLabel3.Left = contentLeft + first.ToggleEditable.Left + (first.ToggleEditable.Width - flatLabel3.Width) / 2;

            foreach (Control c in pnlHeader.Controls)
                c.Top = (pnlHeader.Height - c.Height) / 2;
        }

        private static string Normalize(string text)
        {
            // Diacritics are stripped and text is lowercased, so search ignores accents and case.
            // A null input is treated as empty.
            return FlatGrid.RemoveVietnameseSigns(text ?? string.Empty).ToLowerInvariant();
        }

        private void txtSearch_TextChangedEvent(object sender, EventArgs e)
        {
            ApplyFilter();
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape is consumed only when there is text to clear; otherwise the key is left
            // unhandled here.
            if (e.KeyCode == Keys.Escape && !string.IsNullOrEmpty(txtSearch.Text))
            {
                txtSearch.Text = string.Empty;
                ApplyFilter();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void ApplyFilter()
        {
            if (rows.Count == 0)
                return;

            // A row stays visible only if it contains every space-separated keyword. An empty
            // search yields no keywords, and All then returns true, so every row is shown.
            var keywords = Normalize(txtSearch.Text)
                .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            flpColumns.SuspendLayout();
            try
            {
                foreach (var row in rows)
                    row.Row.Visible = keywords.All(t => row.SearchText.Contains(t));
            }
            finally { flpColumns.ResumeLayout(true); }
            // Scrolling returns to the top so the first matches are in view after the list
            // shrinks.
            flpColumns.AutoScrollPosition = new Point(0, 0);
        }

        private void OnColumnChanged(ColView col)
        {
            // The grid is notified before saving, and fg again takes priority over g.
            if (fg != null)
                fg.OnColumnChange(col);
            else if (g != null)
                g.OnColumnChange(col);

            if (string.IsNullOrEmpty(GridName))
                return;

            // If UpdateColumn returns 0, the whole grid format is saved instead.
            if (GridDefDb.UpdateColumn(GridName, col) == 0)
            {
                if (fg != null) fg.SaveFormatGrid(GridName);
                else if (g != null) g.SaveFormatGrid(GridName);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.flpColumns = new FlowLayoutPanel();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.lblColCode = new FlatLabel();
            this.flatLabel1 = new FlatLabel();
            this.flatLabel2 = new FlatLabel();
            this.flatLabel3 = new FlatLabel();
            this.pnlSearch = new System.Windows.Forms.Panel();
            this.txtSearch = new ModernSearchBox();
            this.pnlHeader.SuspendLayout();
            this.pnlSearch.SuspendLayout();
            this.SuspendLayout();
            // 
            // flpColumns
            // 
            this.flpColumns.AutoScroll = true;
            this.flpColumns.Dock = DockStyle.Fill;
            this.flpColumns.FlowDirection = FlowDirection.TopDown;
            this.flpColumns.Location = new Point(0, 67);
            this.flpColumns.Name = "flpColumns";
            this.flpColumns.Size = new Size(529, 375);
            this.flpColumns.TabIndex = 2;
            this.flpColumns.WrapContents = false;
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.lblColCode);
            this.pnlHeader.Controls.Add(this.flatLabel1);
            this.pnlHeader.Controls.Add(this.flatLabel2);
            this.pnlHeader.Controls.Add(this.flatLabel3);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Location = new Point(0, 41);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(529, 26);
            this.pnlHeader.TabIndex = 1;
            // 
            // lblColCode
            // 
            this.lblColCode.AutoSize = true;
            this.lblColCode.Cursor = Cursors.Arrow;
            this.lblColCode.FlatLabelStyle = FlatLabelStyles.Normal;
            this.lblColCode.FlatLinkable = false;
            this.lblColCode.Font = new Font("Verdana", 9.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblColCode.ForeColor = Color.FromArgb(132, 129, 132);
            this.lblColCode.Location = new Point(6, 5);
            this.lblColCode.Name = "lblColCode";
            this.lblColCode.Text = "Mã cột";
            // 
            // flatLabel1
            // 
            this.flatLabel1.AutoSize = true;
            this.flatLabel1.Cursor = Cursors.Arrow;
            this.flatLabel1.FlatLabelStyle = FlatLabelStyles.Normal;
            this.flatLabel1.FlatLinkable = false;
            this.flatLabel1.Font = new Font("Verdana", 9.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.flatLabel1.ForeColor = Color.FromArgb(132, 129, 132);
            this.flatLabel1.Location = new Point(150, 5);
            this.flatLabel1.Name = "flatLabel1";
            this.flatLabel1.Text = "Tên cột";
            // 
            // flatLabel2
            // 
            this.flatLabel2.AutoSize = true;
            this.flatLabel2.Cursor = Cursors.Arrow;
            this.flatLabel2.FlatLabelStyle = FlatLabelStyles.Normal;
            this.flatLabel2.FlatLinkable = false;
            this.flatLabel2.Font = new Font("Verdana", 9.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.flatLabel2.ForeColor = Color.FromArgb(132, 129, 132);
            this.flatLabel2.Location = new Point(420, 5);
            this.flatLabel2.Name = "flatLabel2";
            this.flatLabel2.Text = "Xem";
            // 
            // flatLabel3
            // 
            this.flatLabel3.AutoSize = true;
            this.flatLabel3.Cursor = Cursors.Arrow;
            this.flatLabel3.FlatLabelStyle = FlatLabelStyles.Normal;
            this.flatLabel3.FlatLinkable = false;
            this.flatLabel3.Font = new Font("Verdana", 9.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.flatLabel3.ForeColor = Color.FromArgb(132, 129, 132);
            this.flatLabel3.Location = new Point(470, 5);
            this.flatLabel3.Name = "flatLabel3";
            this.flatLabel3.Text = "Sửa";
            // 
            // pnlSearch
            // 
            this.pnlSearch.Controls.Add(this.txtSearch);
            this.pnlSearch.Dock = DockStyle.Top;
            this.pnlSearch.Location = new Point(0, 0);
            this.pnlSearch.Name = "pnlSearch";
            this.pnlSearch.Padding = new Padding(5, 5, 5, 5);
            this.pnlSearch.Size = new Size(529, 41);
            this.pnlSearch.TabIndex = 0;
            // 
            // txtSearch
            // 
            this.txtSearch.BackColor = Color.White;
            this.txtSearch.BorderRadius = 6;
            this.txtSearch.Dock = DockStyle.Fill;
            this.txtSearch.Location = new Point(5, 5);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Padding = new Padding(10, 6, 30, 4);
            this.txtSearch.PlaceholderText = "Tìm cột...";
            this.txtSearch.Size = new Size(519, 31);
            this.txtSearch.TabIndex = 0;
            this.txtSearch.TextChangedEvent += new EventHandler(this.txtSearch_TextChangedEvent);
            this.txtSearch.KeyDown += new KeyEventHandler(this.txtSearch_KeyDown);
            // 
            // GridColumnsPopup
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.flpColumns);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.pnlSearch);
            this.Name = "GridColumnsPopup";
            this.Size = new Size(529, 442);
            this.Load += new EventHandler(this.GridColumnsPopup_Load);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.pnlSearch.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Keeps each row's controls together with its precomputed search text, so filtering and
        /// layout can reach them without walking the control tree.
        /// </summary>
        private sealed class ColumnRow
        {
            public string SearchText;
            public System.Windows.Forms.Panel Row;
            public Control Code;
            public Control Title;
            public Control ToggleVisible;
            public Control ToggleEditable;
        }
    }
}
