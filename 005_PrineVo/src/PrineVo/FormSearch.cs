/*
 * A lookup dialog that shows rows in a grid and hands the chosen row back through the
 * aaItemSelected event. Callers set it up with the chained With/Add methods before showing it. On
 * Load, GetSourceSync fetches rows through a stored procedure when no table was given or
 * aaFilterSync is set, then the grid is bound and formatted. If the search text matches exactly
 * one row, that row is picked at once. Otherwise Enter or a double-click copies the current grid
 * row into a new detached row and raises the event; Escape closes the dialog and raises
 * aaFormClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using NLog;

using C1.Win.C1FlexGrid;
using PrineVo.Controls;
using TalriRo;

namespace PrineVo
{
    public partial class FormSearch : MetroFramework.Forms.MetroForm
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Multi carries the Multiple setting: when true the dialog stays open after the event, so
        /// a handler may receive several rows.
        /// </summary>
        public delegate void aaItemSelectedEventHandler(DataRow dr, bool Multi);
        public delegate void aaFormCloseEventHandler();

        private Action<DataTable> FetchTable;
        private DataTable dtItem;
        private DataRow drItem;

        /// <summary>
        /// Empty defaults let Load and formatgrid run when WithOption is never called; with no
        /// FindCols the exact-match pick is skipped.
        /// </summary>
        private String[] colCaptions = Array.Empty<string>();
        private String[] colWidths = Array.Empty<string>();
        private string[] FindCols = Array.Empty<string>();

        /// <summary>
        /// Only the Escape handler sets this to 1, so FormClosing raises aaFormClose for Escape and
        /// not for a selection, a double-click or the close button.
        /// </summary>
        private int flagFormClose;

        public FormSearch()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;

            // These settings run after InitializeComponent, so single-column sorting replaces the
            // designer's multi-column setting.
            g.SelectionMode = SelectionModeEnum.Row;
            g.AllowEditing = false;
            g.AllowSorting = AllowSortingEnum.SingleColumn;
        }

        public FormSearch WithOption(String title, String captions, String widths, String findCols = "Code|Name")
        {
            colCaptions = captions.Split('|');
            colWidths = widths.Split('|');
            lblTitle.Text = title;

            // A null findCols falls back to matching on Code, then Name.
            FindCols = findCols == null ? "Code|Name".Split('|') : findCols.Split('|');

            return this;
        }

        private SqlParams sqlParams = new SqlParams();
        public FormSearch AddStore(String strStoreName)
        {
            sqlParams.StoreName = strStoreName;

            return this;
        }

        public FormSearch AddParam(String paramName, SqlDbType dbType, Object value)
        {
            sqlParams.Add(paramName, dbType, value);

            return this;
        }
        
        public FormSearch WithData(Action<DataTable> action)
        {
            FetchTable = action;

            return this;
        }

        public FormSearch WithTable(DataTable dt)
        {
            // Load may drop or add a "Chon" column on dtItem, so a copy keeps those changes off
            // the caller's table.
            dtItem = dt.Copy();

            return this;
        }

        public FormSearch WithTitle(String title)
        {
            this.Text = title;

            return this;
        }

        public FormSearch WithFilter(String text)
        {
            txtSearch.Text = text;
            txtSearch.Focus();

            return this;
        }

        public string gridName { get; set; }
        public FormSearch WithGrid(String gvname)
        {
            gridName = gvname;
            g.Options.GridName = gvname;
            return this;
        }

        public void A_LoadInfo(DataTable dt, String captions, String widths, String title, string strFilter, string findCols)
        {
            WithOption(title, captions, widths, findCols);
            this.Text = title;
            dtItem = dt.Copy();
            g.Redraw = false;
            // The grid is bound here, so Load sees a non-null DataSource and does not bind it
            // again.
            g.DataSource = dtItem;
            g.Redraw = true;

            txtSearch.Text = strFilter;
            txtSearch.Focus();
        }

        public event aaItemSelectedEventHandler aaItemSelected;
        public event aaFormCloseEventHandler aaFormClose;
        public bool aaFilterSync { get; set; } = false;
        public string aaParaNameFilter { get; set; } = "@tomTat";

        private void FormSearch_Load(object sender, EventArgs e)
        {
            FlatGlobalLayout.ApplyThemeColorToControl(this);
            GetSourceSync();

            // The "Chon" checkbox column is rebuilt so it exists only in multiple mode and always
            // sits at ordinal 0.
            if (dtItem.Columns.Contains("Chon")) dtItem.Columns.Remove("Chon");
            if (Multiple) DataUtil.AddColumn(dtItem, "Chon", typeof(bool)).SetOrdinal(0);

            if (g.DataSource == null)
            {
                g.Redraw = false;
                g.DataSource = dtItem;
                g.Redraw = true;
            }

            txtSearch.Search(txtSearch.Text);
            if (g.DataSource != null)
            {
                DataRow[] drs = new DataRow[0];
                foreach (String st in FindCols)
                {
                    try
                    {
                        // Quotes are doubled to escape the filter literal. A FindCols entry that
                        // names no table column makes Select throw; the catch moves on to the next
                        // entry.
                        drs = dtItem.Select(st + "='" + (txtSearch.Text ?? "").Replace("'", "''") + "'");
                        // The first column with any match wins. If that column matches two rows,
                        // nothing is picked automatically, even when a later column would match
                        // once.
                        if (drs.Length > 0) break;
                    }
                    catch { }
                }

                if (drs.Length == 1)
                {
                    drItem = dtItem.NewRow();
                    // Value i of the table row goes to grid column i + 1, so this relies on one
                    // fixed grid column and on grid columns keeping the table's column order.
                    for (int i = 0, loopTo = drs[0].ItemArray.Length - 1; i <= loopTo; i++)
                        drItem[g.Cols[i + 1].Name] = drs[0].ItemArray[i];


                    if (aaItemSelected != null) aaItemSelected(drItem, Multiple);
                    if (!Multiple) Close();
                }
            }

            txtSearch.Focus();
            formatgrid();
        }

        private void FormSearch_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (flagFormClose != 1) return;
            if (aaFormClose != null) aaFormClose();
        }

        public bool Multiple { get; set; } = false;

        void formatgrid()
        {
            g.Options.GridName = gridName;
            g.SetFormatGrid(gridName);

            if (Multiple)
                g.Column("Chon").Caption("Chọn").Width(50).AllowEdit(true);

            int ww = 0;
            for (int i = 0; i <= colWidths.Length - 1; i++)
                ww += colWidths[i].ToInt();

            // Example: widths "100|200|250" sum to 550, which is over 470, so the form becomes 650
            // wide.
            if (ww > 470)
                Width = ww + 100;

            if (colCaptions.Length == 0) return;
            g.Cols[0].Width = 40;
            // In multiple mode the "Chon" column after the fixed column is skipped, so its caption
            // and width set above stay.
            int rowStart = Multiple ? g.Cols.Fixed + 1 : g.Cols.Fixed;
            int loopTo = g.Cols.Count - 1;
            for (int i = rowStart; i <= loopTo; i++)
            {
                var col = g.Cols[i];
                // Caption and width are read at index i - 1, which assumes one fixed column.
                // colWidths needs at least as many entries as colCaptions, and an empty caption
                // leaves that column unchanged.
                if (i - 1 < colCaptions.Length)
                    if (colCaptions[i - 1].Length > 0)
                    {
                        col.Caption = colCaptions[i - 1];
                        col.Width = colWidths[i - 1].ToInt();
                    }

                if (col.DataType == typeof(double) | col.DataType == typeof(int) | col.DataType == typeof(decimal))
                    col.Format = ThamSoHeThong.FormatNumReport;
                else if (col.DataType == typeof(DateTime))
                    col.Format = ThamSoHeThong.FormatDate;
            }
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            // With only the fixed header row there is no data row to copy.
            if (g.Rows.Count <= g.Rows.Fixed) return;
            drItem = dtItem.NewRow();
            int loopTo1 = g.Cols.Fixed;
            int loopTo = g.Cols.Count - 1;
            // Each non-fixed grid column is copied by name, so every grid column name must also
            // exist in dtItem.
            for (int i = loopTo1; i <= loopTo; i++)
                drItem[g.Cols[i].Name] = g[g.Row, g.Cols[i].Name];

            if (aaItemSelected != null) aaItemSelected(drItem, Multiple);
            if (Multiple) return;
            // Resetting the flag keeps a selection from raising aaFormClose during FormClosing.
            flagFormClose = 0;
            Close();
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
        }


        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                if (g.Rows.Count <= g.Rows.Fixed) return;
                // Moving down from the last row wraps to row 1, the first data row below the
                // single fixed row. Example: with 4 data rows, Down on row 4 goes to row 1.
                if (g.Row < g.Rows.Count - 1)
                    g.Row += 1;
                else if (g.Row == g.Rows.Count - 1)
                    g.Row = 1;
            }
            else if (e.KeyCode == Keys.Up)
            {
                if (g.Rows.Count <= g.Rows.Fixed) return;
                // Moving up from row 1 wraps to the last row.
                if (g.Row > 1)
                    g.Row -= 1;
                else if (g.Row == 1)
                    g.Row = g.Rows.Count - 1;
            }
            else if (e.KeyCode == Keys.Return)
            {
                if (g.Rows.Count <= g.Rows.Fixed) return;
                // Enter in the search box selects the current row in the same way as a
                // double-click.
                g_DoubleClick(null, null);
            }
        }

        private void FormSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                flagFormClose = 1;
                Close();
            }
        }

        private void g_Click(object sender, EventArgs e)
        {
        }

        private void chkMulti_CheckedChanged(object sender, EventArgs e)
        {
            txtSearch.Focus();
        }

        private void g_KeyDown(object sender, KeyEventArgs e)
        {
            // Focus goes back to the search box, so typed keys keep going to the filter while the
            // grid row is moved from there.
            txtSearch.Focus();
        }

        private void GetSourceSync()
        {
            // The try, catch and finally together form the body of this if. When rows were given
            // and aaFilterSync is off, nothing is fetched and the grid is not rebound here.
            if (aaFilterSync || dtItem == null)
                try
                {
                    // The current search text is passed under the parameter named by
                    // aaParaNameFilter, "@tomTat" unless changed.
                    var p = sqlParams.ToSqlArgs(aaParaNameFilter, txtSearch.Text);
                    g.Redraw = false;
                    dtItem = Db.FetchTable(sqlParams.StoreName, p.ToArray());
                }
                catch (Exception ex)
                {
                    log.Error("Getsrc sync {0}", ex.Message, ex);
                    // On failure an earlier table is kept, or an empty one is used, so Load can
                    // still read dtItem.Columns without a null table.
                    if (dtItem == null) dtItem = new DataTable();
                }
                finally
                {
                    // Binding, formatting and turning Redraw back on run on both success and
                    // failure, so the grid never stays frozen.
                    g.DataSource = dtItem;
                    formatgrid();
                    g.Redraw = true;
                }
        }
        private void btnESC_Click(object sender, EventArgs e)
        {
            // Close ends the dialog's modal loop, which gives the screens behind it their input
            // back; under Mono a Dispose inside the loop left them disabled.
            Close();
        }
    }
}
