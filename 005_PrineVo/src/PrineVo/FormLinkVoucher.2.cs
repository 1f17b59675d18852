/*
 * A pick-and-link dialog for vouchers. Callers configure it through the chained With/Add/FID
 * methods before it is shown. On Load it fetches or copies the rows, adds a check column and the
 * source-voucher columns, binds and formats the grid, and may auto-pick a single exact match. The
 * apply button writes one S00T_LinkChungTu row per checked grid row, linking the source voucher
 * given to FID to the checked one, and then closes. The close event is raised only when the form
 * is left with Escape.
 */
using System;
using System.Data;
using System.Windows.Forms;
using A = TalriRo.Fields;
using TalriRo;
using NLog;
namespace PrineVo
{
    public partial class FormLinkVoucher : MetroFramework.Forms.MetroForm
    {
        #region form parameters
        private static readonly NLog.Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// When true, Load always refetches through the stored procedure, passing the current
        /// search text under the parameter named by aaParaNameFilter.
        /// </summary>
        public bool aaFilterSync { get; set; }
        public string aaParaNameFilter { get; set; }
        public delegate void aaItemSelectedEventHandler(System.Data.DataRow dr, bool Multi);
        /// <summary>
        /// Raised only from Load, when the initial search text matches exactly one row; Multi
        /// carries the Multiple flag.
        /// </summary>
        public event aaItemSelectedEventHandler aaItemSelected;
        public delegate void aaFormCloseEventHandler();
        /// <summary>
        /// Raised from FormClosing only when flagFormClose is 1, which only the Escape handler
        /// sets.
        /// </summary>
        public event aaFormCloseEventHandler aaFormClose;
        private Action<System.Data.DataTable> FetchTable;
        /// <summary>
        /// Rows shown in the grid, either copied in by WithTable or A_LoadInfo or fetched by
        /// GetSourceSync; Load adds the Chon, FID1, FID2 and FLOAI columns to it.
        /// </summary>
        private System.Data.DataTable dtItem;
        /// <summary>
        /// Buffer of new link rows, created with its schema in Load and saved by the apply button;
        /// its column names must match S00T_LinkChungTu for the update to map them.
        /// </summary>
        private System.Data.DataTable dtLinkChungTu;
        private System.Data.DataRow drItem;
        private string fID1 { get; set; }
        private string fID2 { get; set; }
        private string fLoai { get; set; }
        /// <summary>
        /// True adds the Chon check column and keeps the form open after an auto-pick; false closes
        /// the form after an auto-pick.
        /// </summary>
        public bool Multiple { get; set; } = true;
        private int flagFormClose = 0;
        private SqlParams sqlParams = new SqlParams();
        private string[] colCaptions = new string[0];
        private string[] colWidths = new string[0];
        private string[] FindCols = new string[0];
        public Action<AdaGrid, bool> OnSelect;
        /// <summary>
        /// Optional veto checked by the apply button before anything is saved; returning false
        /// leaves the form open and unchanged.
        /// </summary>
        public Func<AdaGrid, bool> OnCanSelect;
        public FormLinkVoucher()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
            // Replaces the designer's row-range selection and multi-column sorting with single-row
            // selection and no sorting.
            g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
        }
        #endregion
        #region Method Set nhanh
        /// <summary>
        /// Captions and widths are '|'-separated and read by position, so "Mã|Tên" with "100|250"
        /// sets the first two data columns. A null captions or widths string throws on Split.
        /// </summary>
        public FormLinkVoucher WithOption(string title, string captions, string widths, string findCols = "Code|Name")
        {
            colCaptions = captions.Split('|');
            colWidths = widths.Split('|');
            lblTitle.Text = title;
            // A null findCols falls back to the same Code then Name lookup order as the default
            // argument.
            FindCols = findCols == null ? "Code|Name".Split('|') : findCols.Split('|');
            return this;
        }
        public FormLinkVoucher AddStore(string strStoreName)
        {
            // The stored procedure and parameters set here are used only by GetSourceSync, so they
            // take effect only when no table was supplied or aaFilterSync is true.
            sqlParams.StoreName = strStoreName;
            return this;
        }
        public FormLinkVoucher AddParam(string paramName, SqlDbType dbType, object value)
        {
            sqlParams.Add(paramName, dbType, value);
            return this;
        }
        public FormLinkVoucher WithData(Action<System.Data.DataTable> action)
        {
            this.FetchTable = action;
            return this;
        }
        public FormLinkVoucher WithTable(DataTable dt)
        {
            // The table is copied, so the columns and values Load adds do not change the caller's
            // table.
            dtItem = dt.Copy();
            return this;
        }
        /// <summary>
        /// Every row gets these values in its FID1, FID2 and FLOAI columns in Load, and the apply
        /// button copies them into each saved link as the source side.
        /// </summary>
        public FormLinkVoucher FID(string ID1, string ID2 = "", string LoaiCT = "")
        {
            fID1 = ID1;
            fID2 = ID2;
            fLoai = LoaiCT;
            return this;
        }
        public FormLinkVoucher WithFilter(string text)
        {
            txtSearch.Text = text;
            txtSearch.Focus();
            return this;
        }
        /// <summary>
        /// Binds the grid before Load runs, so Load keeps this binding and does not set DataSource
        /// again unless GetSourceSync refetches.
        /// </summary>
        public void A_LoadInfo(System.Data.DataTable dt, String captions, String widths, String title, String strFilter, String findCols)
        {
            WithOption(title, captions, widths, findCols);
            dtItem = dt.Copy();
            g.Redraw = false;
            g.DataSource = dtItem;
            g.Redraw = true;
            txtSearch.Text = strFilter;
            txtSearch.Focus();
        }

        #endregion

        #region Event
        private void FormLinkVoucher_Load(object sender, EventArgs e)
        {
            // Load must run after the chained setup calls: the fetch, the added columns and the
            // auto-pick all read the values those calls stored.
            Controls.FlatGlobalLayout.ApplyThemeColorToControl(this);

            dtLinkChungTu = new DataTable();
            dtLinkChungTu.Columns.Add(new DataColumn("FID1", typeof(string)));
            dtLinkChungTu.Columns.Add(new DataColumn("FID2", typeof(string)));
            dtLinkChungTu.Columns.Add(new DataColumn("TID1", typeof(string)));
            dtLinkChungTu.Columns.Add(new DataColumn("TID2", typeof(string)));
            dtLinkChungTu.Columns.Add(new DataColumn("GhiChu", typeof(string)));
            dtLinkChungTu.Columns.Add(new DataColumn("FLoai", typeof(string)));
            dtLinkChungTu.Columns.Add(new DataColumn("TLoai", typeof(string)));
            dtLinkChungTu.Columns.Add(new DataColumn("NgayHT", typeof(DateTime)));
            dtLinkChungTu.Columns.Add(new DataColumn("Huy", typeof(bool)));
            // Runs before the column changes below, because a refetch replaces dtItem.
            GetSourceSync();
            // A Chon column already in the data is dropped, so the check column is always a fresh
            // bool at position 0, and only in multiple mode.
            if (dtItem.Columns.Contains("Chon"))
            {
                dtItem.Columns.Remove("Chon");
            }
            if (Multiple)
            {
                DataUtil.AddColumn(dtItem, "Chon", typeof(bool)).SetOrdinal(0);
            }
            // The source IDs are stamped on every row so that the checked rows carry them into the
            // link rows on save.
            DataUtil.AddColumn(dtItem, "FID1", typeof(string));
            DataUtil.AddColumn(dtItem, "FID2", typeof(string));
            DataUtil.AddColumn(dtItem, "FLOAI", typeof(string));
            foreach (var d in dtItem.Rows)
            {
                var newRow = ((System.Data.DataRow)d);
                newRow["FID1"] = fID1;
                newRow["FID2"] = fID2;
                newRow["FLOAI"] = fLoai;
            }


            if (g.DataSource == null)
            {
                g.Redraw = false;
                g.DataSource = dtItem;
                g.Redraw = true;
            }
            formatgrid();
            // Applies the current search text to the grid through the search box before the
            // exact-match lookup below.
            this.txtSearch.Search(txtSearch.Text);
            if (g.DataSource != null)
            {
                DataRow[] dr = new DataRow[0];
                // Stops at the first column that gives any match. If Code matches two rows, Name
                // is never tried and nothing is auto-picked.
                foreach (string col in FindCols)
                {
                    // Single quotes are doubled for the DataTable filter syntax, so a search for
                    // O'Neil becomes Code='O''Neil'.
                    dr = dtItem.Select(col + "='" + txtSearch.Text.Replace("'", "''") + "'");
                    if (dr.Length != 0)
                        break;
                }

                if (dr.Length == 1)
                {
                    drItem = dtItem.NewRow();
                    // Value c of the matched row goes to grid column c + 1, which skips the fixed
                    // column 0. This assumes the grid columns follow the table's column order.
                    for (int c = 0; c <= dr[0].ItemArray.Length - 1; c++)
                        drItem[g.Cols[c + 1].Name] = dr[0].ItemArray[c];
                    aaItemSelected?.Invoke(drItem, Multiple);
                    if (!Multiple)
                        this.Close();
                }
            }
            txtSearch.Focus();
        }

        private void FormLinkVoucher_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing by the apply button or by the auto-pick leaves the flag at 0, so aaFormClose
            // fires only after Escape.
            if (flagFormClose != 1)
                return;
            aaFormClose?.Invoke();
        }
        private void formatgrid()
        {
            if (Multiple)
            {
                g.Column("Chon").Caption("Chọn").Width(50).AllowEdit(true);
            }
            // Widths "200|300" sum to 500, which is above 470, so the form becomes 600 wide. A
            // total of 470 or less keeps the designer width.
            var iWidth = 0;
            for (int i = 0; i <= colWidths.Length - 1; i++)
            {
                iWidth += colWidths[i].ToInt(0);
            }

            if (iWidth > 470)
                Width = iWidth + 100;
            // Without captions, the numeric and date formats below are also skipped.
            if (colCaptions.Length == 0)
                return;
            g.Cols[0].Width = 40;
            // In multiple mode, the Chon column right after the fixed column is skipped, so entry
            // 0 of the captions lands on the first data column.
            var c = Multiple ? g.Cols.Fixed + 1 : g.Cols.Fixed;
            var c0 = c;
            while (c <= g.Cols.Count - 1)
            {
                var oC = g.Cols[c];

                // Caption and width index c - c0 so the first data column takes entry 0; colWidths
                // must be at least as long as colCaptions.
                if ((c - c0) < colCaptions.Length && colCaptions[c - c0].Length > 0)
                {
                    oC.Caption = colCaptions[c - c0];
                    oC.Width = colWidths[c - c0].ToInt(0);

                }
                // Number and date formats come from the system parameters; every other column type
                // keeps the grid's default display.
                if (oC.DataType == typeof(double) || oC.DataType == typeof(int) || oC.DataType == typeof(decimal))
                {
                    oC.Format = ThamSoHeThong.FormatNumReport;
                }
                else if (oC.DataType == typeof(DateTime))
                {
                    oC.Format = ThamSoHeThong.FormatDate;
                }
                c += 1;
            }
        }
        private void g_DoubleClick(object sender, EventArgs e)
        {


        }
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {

        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Down and Up wrap around, assuming row 1 is the first data row. With 1 fixed and 4
            // data rows, Down on row 4 goes to row 1 and Up on row 1 goes to row 4.
            if (e.KeyCode == Keys.Down)
            {
                if (g.Rows.Count <= g.Rows.Fixed)
                    return;
                if (g.Row < g.Rows.Count - 1)
                {
                    g.Row += 1;
                }
                else if (g.Row == g.Rows.Count - 1)
                {
                    g.Row = 1;
                }
                return;
            }

            if (e.KeyCode == Keys.Up)
            {
                if (g.Rows.Count <= g.Rows.Fixed)
                    return;
                if (g.Row > 1)
                {
                    g.Row -= 1;
                }
                else if (g.Row == 1)
                {
                    g.Row = g.Rows.Count - 1;
                }
                return;
            }

            // Enter is passed to the double-click handler only when there is at least one data
            // row.
            if (e.KeyCode != Keys.Return || g.Rows.Count <= g.Rows.Fixed)
                return;
            g_DoubleClick(null, null);

        }
        private void FormLinkVoucher_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Escape)
            {
                return;
            }
            // The form sees Escape before its child controls because KeyPreview is set on the
            // form.
            flagFormClose = 1;
            Close();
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
            // Any key pressed in the grid sends focus back to the search box, so typing always
            // reaches the search.
            txtSearch.Focus();
        }
        private void GetSourceSync()
        {
            // Fetches only when a refresh is requested or no table was supplied. Otherwise the
            // copied table is kept as it is.
            if (aaFilterSync || dtItem == null)
            {
                try
                {
                    var args = sqlParams.ToSqlArgs(aaParaNameFilter, txtSearch.Text);
                    g.Redraw = false;
                    dtItem = Db.FetchTable(sqlParams.StoreName, args.ToArray());
                }
                catch (System.Exception ex)
                {
                    // A failed fetch is only logged; dtItem keeps whatever value it had before.
                    log.Error("GetSource sync {0}", ex.Message, ex);
                }
                finally
                {
                    // Runs even after a failure, so the grid is rebound and redrawing is turned
                    // back on.
                    g.DataSource = dtItem;
                    g.Redraw = true;
                }
            }
        }
        #endregion

        private void btnChon_Click(object sender, EventArgs e)
        {

            // An empty grid or a veto from OnCanSelect ends the click without saving, selecting or
            // closing.
            if (g.Rows.Count <= g.Rows.Fixed) return;
            if (OnCanSelect != null) if (!OnCanSelect(g)) return;
            try
            {
                // Links are saved only in multiple mode, where the Chon column exists. In single
                // mode the click goes straight to OnSelect.
                if (g.Cols.Contains("Chon"))
                {
                    var dr = g.Table.Select($"Chon=true");
                    if (dr.Length == 0) return;
                    // Kiểm tra Ref Cũ 
                    string Xref = FormLinkVoucher.GetRefOld(fID1, fLoai, dr[0]["TLoai"].ToString());
                    // The existing-reference check uses the TLoai of the first checked row only,
                    // together with this form's source ID and type.
                    if (!string.IsNullOrEmpty(Xref))
                    {
                        if (Views.Msg.Question($"Chứng từ đã có Ref : {Xref}  bạn có muốn thay đổi Ref?", "") != DialogResult.Yes)
                            return;
                    }
                    // luu Ref
                    foreach (var d in dr)
                    {
                        // Each checked row becomes one link from the stamped source IDs to the
                        // row's own ID1, ID2 and TLoai. A checked row without these columns throws
                        // and ends in the catch below.
                        var drNew = dtLinkChungTu.NewRow();
                        drNew["FID1"] = d["FID1"];
                        drNew["FID2"] = d["FID2"];
                        drNew["FLoai"] = d["FLOAI"];
                        drNew["GhiChu"] = "Link voucher f : " + d["FID1"].ToString() + " - to : " + d["ID1"].ToString();
                        drNew["TID1"] = d["ID1"];
                        drNew["TID2"] = d["ID2"];
                        drNew["TLoai"] = d["TLoai"];
                        // New links are active, so GetRefOld will report them the next time this
                        // source voucher is linked.
                        drNew["Huy"] = 0;
                        drNew["NgayHT"] = DateTime.Now;
                        dtLinkChungTu.Rows.Add(drNew);
                    }

                    // Sends the rows added to the buffer to S00T_LinkChungTu; the query's select
                    // list defines the target columns.
                    Db.QueryUpdateTable("select * from S00T_LinkChungTu", dtLinkChungTu);
                }
                // Runs after a successful save or in single mode, handing the grid to the caller
                // to read the chosen rows.
                OnSelect?.Invoke(g, Multiple);
                Close();
            }
            catch (System.Exception ex)
            {
                log.Error("getsrc sync {0}", ex.Message, ex);
                // Drops the unsaved link rows so that a retry does not add them a second time; the
                // form stays open.
                dtLinkChungTu.RejectChanges();
                Views.Msg.Error(ex.Message);
                return;
            }
            flagFormClose = 0;
            Close();
        }

        /// <summary>
        /// Looks up the ID2 of links that are still active (Huy = 0) from this source ID with the
        /// same source and target types. The apply button treats an empty result as no existing
        /// reference.
        /// </summary>
        public static string GetRefOld(string FID1, string FLoai, string TLoai)
        {
            return DataUtil.QueryValueList(@"SELECT TID2 as ID2 FROM dbo.S00T_LinkChungTu
 WHERE FID1 = @ID1 and FLoai = @FLoai and TLoai = @TLoai
 and Huy = 0 "
, "@ID1", SqlDbType.NVarChar, FID1, "@FLoai", SqlDbType.NVarChar, FLoai, "@TLoai", SqlDbType.NVarChar, TLoai);
        }
    }
}
