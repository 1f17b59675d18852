using TalriRo;
using PrineVo.Controls;
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using static PrineVo.DataUtil;


namespace PrineVo
{
    /// <summary>
    /// Form sinh ra từ đồng bộ dữ liệu
    /// </summary>
    public partial class FormLinkVoucher : MetroFramework.Forms.MetroForm
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public delegate void aaItemSelectedEventHandler(DataRow dr, bool Multi);
        public delegate void aaFormCloseEventHandler();
        public bool aaFilterSync { get; set; }
        public string aaParaNameFilter { get; set; }
        public event aaItemSelectedEventHandler aaItemSelected;
        public event aaFormCloseEventHandler aaFormClose;
        private Action<DataTable> FetchTable = null;
        private DataTable dtItem;
        private DataTable dtLinkChungTu = null;

        private DataRow drItem;

        /// <summary>
        /// Set to 1 only by Escape, so FormClosing raises aaFormClose only when the user backs out.
        /// </summary>
        private int flagFormClose = 0;
        string fID1 { get; set; }
        string fID2 { get; set; }
        string fLoai { get; set; }
        /// <summary>
        /// Holds the stored procedure name and the parameters filled by AddStore and AddParam,
        /// which GetSourceSync uses when fetching.
        /// </summary>
        SqlParams sqlParams = new SqlParams();

        string[] colCaptions = new string[] { };
        string[] colWidths = new string[] { };
        public bool Multiple { get; set; } = true;
        string[] FindCols = new string[] { };

        /// <summary>
        /// OnCanSelect can veto Apply by returning false; OnSelect receives the grid and the
        /// Multiple flag after any links are saved.
        /// </summary>
        public Action<FlatGrid, bool> OnSelect;
        public Func<FlatGrid, bool> OnCanSelect;

        public FormLinkVoucher()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
            g.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }

        public FormLinkVoucher WithOption(string title, string captions, string widths, string findCols = "Code|Name")
        {
            // Captions and widths are matched to grid columns by position in formatgrid, for
            // example "Mã|Tên" with "100|250".
            colCaptions = captions.Split('|');
            colWidths = widths.Split('|');
            lblTitle.Text = title;

            // A null findCols falls back to the Code and Name columns for the exact-match lookup
            // in Load.
            FindCols = findCols == null ? "Code|Name".Split('|') : findCols.Split('|');

            return this;
        }

        public FormLinkVoucher AddStore(string strStoreName)
        {
            sqlParams.StoreName = strStoreName;
            return this;
        }

        public FormLinkVoucher AddParam(string paramName, SqlDbType dbType, object value)
        {
            sqlParams.Add(paramName, dbType, value);
            return this;
        }
        public FormLinkVoucher WithData(Action<DataTable> action)
        {
            FetchTable = action;
            return this;
        }
        public FormLinkVoucher WithTable(DataTable dt)
        {
            // The table is copied, so columns added on Load and checkbox edits do not touch the
            // caller's table.
            dtItem = dt.Copy();
            return this;
        }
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
        /// Binds the data immediately; Load then skips its own binding, because the grid already
        /// has a DataSource, unless GetSourceSync rebinds it.
        /// </summary>
        public void A_LoadInfo(DataTable dt, string captions, string widths, string title, string strFilter, string findCols)
        {
            WithOption(title, captions, widths, findCols);
            dtItem = dt.Copy();
            g.Redraw = false;
            try
            {
                g.DataSource = dtItem;
            }
            finally
            {
                g.Redraw = true;
            }

            txtSearch.Text = strFilter;
            txtSearch.Focus();
        }

        private void FormLinkVoucher_Load(object sender, EventArgs e)
        {
            FlatGlobalLayout.ApplyThemeColorToControl(this);

            // Empty buffer with the S00T_LinkChungTu column layout; btnChon_Click fills it and
            // pushes it to the database.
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
            // Replaces dtItem with fetched rows when filtering on sync is on or no table was
            // given; after this call dtItem is either fetched or empty.
            GetSourceSync();
            // Any existing Chon column is dropped, so the checkbox column is rebuilt fresh at
            // ordinal 0 and stays absent when Multiple is false.
            if (dtItem.Columns.Contains("Chon"))
            {
                dtItem.Columns.Remove("Chon");
            }


            if (Multiple)
            {
                dtItem.AddColumn("Chon", typeof(bool)).SetOrdinal(0);
            }
            // Each row carries the source voucher IDs and type, so a checked row has everything
            // needed to build a link row.
            dtItem.AddColumn("FID1", typeof(string));
            dtItem.AddColumn("FID2", typeof(string));
            dtItem.AddColumn("FLOAI", typeof(string));
            foreach (DataRow dr in dtItem.Rows)
            {
                dr["FID1"] = fID1;
                dr["FID2"] = fID2;
                dr["FLOAI"] = fLoai;
            }
            // Binds here only when neither A_LoadInfo nor GetSourceSync has already set the grid's
            // DataSource.
            if (g.DataSource == null)
            {
                g.Redraw = false;
                try
                {
                    g.DataSource = dtItem;
                }
                finally
                {
                    g.Redraw = true;
                }
            }

            formatgrid();
            txtSearch.Search(txtSearch.Text);

            if (g.DataSource != null)
            {
                // Tries each find column in order and stops at the first one with any match. The
                // match is exact, not partial, and quotes are doubled, so O'Neil becomes 'O''Neil'
                // in the filter.
                DataRow[] dr = new DataRow[] { };
                foreach (var col in FindCols)
                {
                    dr = dtItem.Select(col + "='" + (txtSearch.Text ?? "").Replace("'", "''") + "'");
                    if (dr.Length != 0) break;
                }
                // Auto-selection happens only for a single match; zero or several matches leave
                // the list open for the user.
                if (dr.Length == 1)
                {
                    // The handler gets a detached copy of the row's values, not the bound row
                    // itself.
                    drItem = dtItem.NewRow();
                    drItem.ItemArray = dr[0].ItemArray;
                    aaItemSelected?.Invoke(drItem, Multiple);
                    if (!Multiple)
                    {
                        Close();
                    }

                }
            }
            txtSearch.Focus();
        }


        private void FormLinkVoucher_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (flagFormClose == 1)
            {
                aaFormClose?.Invoke();
            }
        }

        private void formatgrid()
        {
            if (Multiple)
            {
                g.Column("Chon").Caption("Chọn").Width(50).AllowEdit();
            }
            // Widths add up as integers, with non-numbers counting as 0; for example "100|200|250"
            // gives 550, which is over 470, so the form becomes 650 wide.
            int totWidth = 0;
            int j = 0;
            while (j <= colWidths.Length - 1)
            {
                totWidth += colWidths[j].ToInt(0);
                j++;
            }

            if (totWidth > 470)
            {
                Width = totWidth + 100;
            }


            if (colCaptions.Length == 0) return;
            // Captions start after the fixed columns, plus one more when the Chon column sits
            // first; k is the index into colCaptions.
            int i = Multiple ? g.Cols.Fixed + 1 : g.Cols.Fixed;
            while (i <= g.Cols.Count - 1)
            {
                FlatColInfo col = g.Cols[i];
                int k = i - (Multiple ? g.Cols.Fixed + 1 : g.Cols.Fixed);
                if (k < colCaptions.Length)
                {
                    // An empty caption keeps the column's default caption and width.
                    if (colCaptions[k].Length > 0)
                    {

                        col.Caption = colCaptions[k];
                        if (k < colWidths.Length) col.Width = colWidths[k].ToInt(0);
                    }
                }
                // Number and date formats are applied to every matching column, whether or not it
                // received a caption.
                if (col.DataType == typeof(double) || col.DataType == typeof(int) || col.DataType == typeof(decimal))
                {
                    col.Format = ThamSoHeThong.FormatNumReport;
                }
                else if (col.DataType == typeof(DateTime))
                {
                    col.Format = ThamSoHeThong.FormatDate;
                }
                i++;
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
            // Arrow keys typed in the search box move the grid row and wrap around: Down on the
            // last row goes to row 0, and Up on row 0 goes to the last row.
            if (e.KeyCode == Keys.Down)
            {

                if (g.Rows.Count <= 0) return;

                if (g.Row < g.Rows.Count - 1)
                {
                    g.Row = g.Row + 1;
                }
                else
                {
                    g.Row = 0;
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                if (g.Rows.Count <= 0) return;
                if (g.Row > 0)
                {
                    g.Row = g.Row - 1;
                }
                else
                {
                    g.Row = g.Rows.Count - 1;
                }

            }
            else if (e.KeyCode == Keys.Return)
            {
                // Enter is passed on to the grid's double-click handler when there are rows.
                if (g.Rows.Count <= 0) return;
                g_DoubleClick(null, null);
            }
        }

        private void FormLinkVoucher_KeyDown(object sender, KeyEventArgs e)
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
            // Focus goes back to the search box, so typed keys keep editing the filter.
            txtSearch.Focus();

        }

        private void GetSourceSync()
        {
            if (aaFilterSync || dtItem == null)
            {
                try
                {
                    // The search text is passed as the value of the parameter named by
                    // aaParaNameFilter, together with the parameters added earlier.
                    List<object> args = sqlParams.ToSqlArgs(aaParaNameFilter, txtSearch.Text);
                    g.Redraw = false;
                    dtItem = Db.FetchTable(sqlParams.StoreName, args.ToArray());

                }
                catch (Exception exception)
                {
                    // If the fetch fails, the error is logged and any earlier table is kept, or an
                    // empty table is used; the finally block binds whichever one results and
                    // restores redraw.
                    log.Error("GetSource sync {0}", exception.Message, exception);
                    if (dtItem == null) dtItem = new DataTable();
                }
                finally
                {
                    try
                    {
                        g.DataSource = dtItem;
                    }
                    finally
                    {
                        g.Redraw = true;
                    }

                }
            }

        }

        private void btnChon_Click(object sender, EventArgs e)
        {
            if (g.Rows.Count <= 0) return;
            if (OnCanSelect != null && !OnCanSelect(g)) return;
            try
            {
                // Links are written only when the grid has a Chon column, which is the Multiple
                // mode; otherwise Apply just calls OnSelect.
                if (g.Cols.Contains("Chon"))
                {
                    //Giả thuyết mỗi lần chỉ chọn 1 mã duy nhất => lấy mã đầu tiên
                    DataRow[] foundRows = g.Table.Select("Chon=true");
                    if (foundRows.Length == 0) return;

                    // Only the first checked row's TLoai is checked for an existing link; if one
                    // exists, the user must confirm before any rows are written.
                    string refOld = GetRefOld(fID1, fLoai, foundRows[0]["TLoai"].ToString());
                    if (!string.IsNullOrEmpty(refOld))
                    {
                        if (Views.Msg.Question("Chứng từ đã có Ref : " + refOld + "  bạn có muốn thay đổi Ref?") != DialogResult.Yes) return;
                    }

                    foreach (DataRow ro in foundRows)
                    {

                        // Each link row uses the source from the columns stamped on Load and the
                        // target from the row's own ID1, ID2 and TLoai, and is marked not
                        // cancelled.
                        DataRow drNew = dtLinkChungTu.NewRow();

                        drNew["FID1"] = ro["FID1"];
                        drNew["FID2"] = ro["FID2"];
                        drNew["FLoai"] = ro["FLOAI"];
                        drNew["GhiChu"] = "Link voucher f : " + ro["FID1"].ToString() + " - to : " + ro["ID1"].ToString();
                        drNew["TID1"] = ro["ID1"];
                        drNew["TID2"] = ro["ID2"];
                        drNew["TLoai"] = ro["TLoai"];

                        drNew["Huy"] = 0;
                        drNew["NgayHT"] = DateTime.Now;
                        dtLinkChungTu.Rows.Add(drNew);
                    }

                    // Pushes the added rows in the buffer to S00T_LinkChungTu.
                    Db.QueryUpdateTable("select * from S00T_LinkChungTu", dtLinkChungTu);


                }
                OnSelect?.Invoke(g, Multiple);
                Close();
            }
            catch (Exception exc)
            {
                // After an error the form stays open with nothing applied.
                log.Error("getsrc sync {0}", exc.Message, exc);
                // The unsaved link rows are discarded, so a later Apply does not send them twice.
                dtLinkChungTu.RejectChanges();
                Views.Msg.Error(exc.Message);
                return;
            }
            flagFormClose = 0;
            Close();

        }
        /// <summary>
        /// Looks up the TID2 values of links that are not cancelled for this source ID and both
        /// voucher types; an empty or null result means no link exists yet.
        /// </summary>
        public static string GetRefOld(string FID1, string FLoai, string TLoai)
        {
            return DataUtil.QueryValueList(@"SELECT TID2 as ID2 FROM dbo.S00T_LinkChungTu
 WHERE FID1 = @ID1 and FLoai = @FLoai and TLoai = @TLoai
 and Huy = 0 ", "@ID1", SqlDbType.NVarChar, FID1, "@FLoai", SqlDbType.NVarChar, FLoai, "@TLoai", SqlDbType.NVarChar, TLoai);
        }
    }
}
