/*
 * Shows and edits one price list: an info row in S00T_DMGiaBan_Info plus item rows in
 * S00T_DMGiaBan_Item, each with a Gia1 price per item and unit, of type Le, Si or Mua. The
 * constructor picks add or read-only mode from the code, and for Le it opens the default list.
 * Entity.LoadInfoAction fills dtInfo and Entity.dtItem, and BindData puts the items into the grid
 * g. In edit or add mode, a Gia1 cell edit is written to the database at once by g_AfterEdit,
 * while Save writes all pending info and item changes and keeps the default flag consistent.
 * strID1, LoaiBG and isUpdatingBulk are shared by these steps.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.FormExtensions;
using PrineVo.Sync;
using static PrineVo.Views;
using ValvaTix;
using EvteRo.Lookup.Handlers;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

namespace EvteRo.Pos_DanhMuc
{
    public class S00F_BangGia : SydaraFormEdit, IFormAddTap
    {
        #region Constructor
        /// <summary>
        /// Price-list type. It drives the title, the lookup used by cboMaBGOld, the delete and
        /// default rules, and the LoaiBG column written on save; NewMode2 can replace it with the
        /// type of a copied list.
        /// </summary>
        LoaiBangGia LoaiBG;
        /// <summary>
        /// Set only while btnDieuChinh_Click applies a bulk change, so g_AfterEdit skips its
        /// per-cell database write; the finally block there resets it.
        /// </summary>
        private bool isUpdatingBulk = false;
        /// <summary>
        ///     Edit bảng giá lẻ
        /// </summary>
        public static S00F_BangGia EditBGLe(string maBG = "")
        {
            // Each factory only fixes the type; an empty code opens the form in add mode.
            return new S00F_BangGia(LoaiBangGia.Le, maBG);
        }

        /// <summary>
        /// For Si the given code is kept as passed; only the Le constructor path may swap it for
        /// the default list.
        /// </summary>
        public static S00F_BangGia EditBGSi(string maBG = "")
        {
            return new S00F_BangGia(LoaiBangGia.Si, maBG);
        }

        /// <summary>
        ///     Edit bang giá mua
        /// </summary>
        public static S00F_BangGia EditBGMua(string maBG = "")
        {
            return new S00F_BangGia(LoaiBangGia.Mua, maBG);
        }

        /// <summary>
        ///     Entry point
        /// </summary>
        /// <param name="loaiBg">Loại bảng giá: Lẻ/Sĩ/Mua</param>
        /// <param name="maBangGia"></param>
        public S00F_BangGia(LoaiBangGia loaiBg, string maBangGia = "")
        {
            //Mot trong nhung diem yeu cua my framework 
            Entity.Counter = ModCounter.BangGia;
            // Entity.Counter supplies the auto codes read in GetCongTo and advanced in Save after
            // a new list's info is written.
            Entity.EntityType = EntityTableType.S00T_DMGiaBan_Info;

            InitializeComponent();
            // Init tiep nhung gia tri KHONG the anh huong den Lookup(Setupform())
            this.LoaiBG = loaiBg;
            // strID1 is the code used by the load action, FetchIdAction and Save; it is set before
            // Mode so the mode choice below can read it.
            this.strID1 = maBangGia;

            // Example: EditBGSi("") opens a blank list in ADD_NEW, while EditBGSi("BG01") opens
            // BG01 read-only.
            this.Mode = string.IsNullOrEmpty(this.strID1) ? Status_Form.ADD_NEW : Status_Form.READ_ONLY;

            //tự động tìm bảng giá lẻ mặc định
            if (LoaiBangGia.Le == LoaiBG)
            {
                // For Le the query takes the first active, not cancelled list of that type that
                // carries MaBGMacDinh = 1. When one is found it overrides any code passed in and
                // forces read-only mode. When none is found, the passed code and the mode chosen
                // above stand.
                var number = Db.QueryScalar("Select top 1 MaBG from S00T_DMGiaBan_Info\r\n                where LoaiBG = @LoaiBG and SuDung = 1 and isnull(Huy,0) = 0 and isnull(MaBGMacDinh,0) = 1",
                               "@LoaiBG", SqlDbType.NVarChar, 1);
                var maBanLeDefault = Fields.ToText(number, "");
                if (!string.IsNullOrEmpty(maBanLeDefault))
                {
                    this.strID1 = maBanLeDefault;
                    this.Mode = Status_Form.READ_ONLY;
                }
            }

            ShowTitle();
            tabMain.SelectedTab = pageBangGia;

            // Both tables are keyed by strID1 at the time the action runs. The item query joins
            // goods on MaHangPrimary and falls back to MaHang when MaHangPrimary is null, so a row
            // with no primary code takes TenHang from its own MaHang.
            Entity.LoadInfoAction = () =>
            {
                dtInfo = Db.FetchTable("select * from dbo.S00T_DMGiaBan_Info where MaBG=@MaBG", "@MaBG", SqlDbType.NVarChar, strID1);
                string sql =
                    @"SELECT TenHang=b.TenHang_V,a.*
FROM [S00T_DMGiaBan_Item] a
left outer join dbo.S00T_HangHoa b on isnull(a.MaHangPrimary,a.MaHang)=b.MaHang
WHERE MaBG=@MaBG";
                Entity.dtItem = Db.FetchTable(sql, "@MaBG", SqlDbType.NVarChar, strID1, "@lang", SqlDbType.NVarChar, lg);
            };
            // Item rows are already fetched by LoadInfoAction above, so this action has nothing to
            // do.
            Entity.LoadItemAction = () =>
            {
            };
        }
        /// <summary>
        /// Only in new mode, this replaces strID1 with the first counter code not yet used by any
        /// list. A non-empty result sets IsAutoID, which NewMode and NewMode2 use to lock txtMaBG.
        /// NewMode2 also calls this directly.
        /// </summary>
        protected override Action<DbExecutor> FetchIdAction =>
        db =>
        {
            if (Entity.IsNewMode)
            {
                strID1 = GetCongTo(db);
                if (!string.IsNullOrEmpty(strID1))
                {
                    Entity.IsAutoID = true;
                }
            }
        };
        private void ShowTitle()
        {
            switch (LoaiBG)
            {
                case LoaiBangGia.Mua:
                    lblTenBangGia.Text = "Bảng giá mua";
                    break;
                case LoaiBangGia.Le:
                    lblTenBangGia.Text = "Bảng giá lẻ";
                    break;
                case LoaiBangGia.Si:
                    lblTenBangGia.Text = "Bảng giá sỉ";
                    break;
            }
            // In new mode the window title gets the suffix "- thêm mới"; otherwise it gets the
            // code, e.g. "Bảng giá sỉ BG01".
            if (Entity.IsNewMode)
            {
                Text = lblTenBangGia.Text + " - thêm mới";
            }
            else
            {
                Text = lblTenBangGia.Text + " " + Entity.ID1;
            }
        }
        #endregion
        #region Khu vuc event
        /// <summary>
        /// g.aaDeleteRowNull runs before validation, so the checks see the grid as it stands after
        /// that call. Any non-empty message list shows one warning and stops the save.
        /// </summary>
        protected override bool BeforeSave()
        {
            g.aaDeleteRowNull();
            string err = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(err))
            {
                Msg.Warning(err);
                return false;
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// Wired to radGiamPT.CheckedChanged, so it runs when that button becomes checked or
        /// unchecked. Example: with a percent option selected and 150 entered, the value is reset
        /// to 0, because a percent above 100 is rejected.
        /// </summary>
        private void radGiamPT_Click(object sender, EventArgs e)
        {
            if( ( radTangPT.Checked || radGiamPT.Checked ) && 
                Fields.ToDouble(txtGiaTri.Text, 0) > 100 )
            {
                txtGiaTri.Text = "0";
            }
        }
        private void S00F_BangGia_New_FormClosing(object sender, FormClosingEventArgs e)
        {                 
        }

        /// <summary>
        /// For a cancelled list (Huy set), the user is offered a restore. Accepting it sets Huy to
        /// 0 and SuDung to 1 on the info row and sets Huy to 0 on every item row, in memory only; a
        /// later Save writes these changes. Then goods missing from the list are inserted into the
        /// database.
        /// </summary>
        protected override bool PreEdit()
        {
            if(dtInfo != null && dtInfo.Rows != null && dtInfo.Rows.Count > 0)
            {
                if (CoreCols.GetBool("Huy", dtInfo.Rows[0], false))
                {
                    if(Msg.Question("Bạn có muốn khôi phục bảng giá này không?") ==  DialogResult.Yes)
                    {
                        dtInfo.Rows[0]["Huy"] = 0;
                        dtInfo.Rows[0]["SuDung"] = 1;

                        foreach (DataRow dr in Entity.dtItem.Rows)
                        {
                            dr["Huy"] = 0;
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(txtMaBG.Text))
            {
                try
                {
                    // INSERT ... EXEC needs the temp table's columns to match the procedure's
                    // result set in count and order. Only MaBG, MaHang, MaDVT and MaHangPrimary
                    // are copied, with Gia1 = 0 and Huy = 0. This insert runs on its own, separate
                    // from Save.
                    string sqlInsertMissing = @"
                        CREATE TABLE #TempMissing (
                            MaBG NVARCHAR(50),
                            MaHang NVARCHAR(50),
                            TenHang NVARCHAR(250),
                            MaDVT NVARCHAR(50),
                            Gia1 DECIMAL(18,4),
                            Gia2 DECIMAL(18,4),
                            Gia3 DECIMAL(18,4),
                            Gia4 DECIMAL(18,4),
                            Gia5 DECIMAL(18,4),
                            Huy BIT,
                            MaHangPrimary NVARCHAR(50)
                        );

                        INSERT INTO #TempMissing
                        EXEC dbo.S00S_LayDSHH_KhongTrongBG @MaBG, @lang;

                        INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaDVT, Gia1, Huy, MaHangPrimary)
                        SELECT MaBG, MaHang, MaDVT, 0, 0, MaHangPrimary
                        FROM #TempMissing;

                        DROP TABLE #TempMissing;";
                    
                    Db.ExecNonQuery(sqlInsertMissing, 
                        "@MaBG", SqlDbType.NVarChar, txtMaBG.Text, 
                        "@lang", SqlDbType.NVarChar, lg);
                }
                catch (Exception ex)
                {
                    // A failure is only logged, and editing continues with base.PreEdit.
                    log.Error("PreEdit insert missing error: " + ex.Message, ex);
                }
            }

            return base.PreEdit();
        }
        /// <summary>
        /// Le lists cannot be deleted from this form. After the confirmation, Delete applies its
        /// own rule, and the form closes once Delete returns.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (LoaiBangGia.Le == LoaiBG)
            {
                Msg.Warning("Không được phép xóa bảng giá bán lẻ.");
                return;
            }
            if (Msg.ConfirmDelete(txtMaBG.Text) == DialogResult.No) { return; }
            Delete();
            Close();
        }

        private void btnF8_Click(object sender, EventArgs e)
        {
            // Copy() gives a separate table, so renaming Gia1 to GiaBan for the export leaves the
            // bound item table and its column name untouched.
            var ex = new XlsxExporter("DanhMucBanHang.xlsx");
            var dtNew = Entity.dtItem.Copy();
            dtNew.Columns["Gia1"].ColumnName = "GiaBan";
            ex.ExportItems(dtNew);
            ex.Save();
        }
        private void S00F_BK_BangGia_New_Load(object sender, EventArgs e)
        {
            tabMain.SelectedTab = pageBangGia;
        }
        #endregion
        /// <summary>
        /// F8 exports, Ctrl+D runs the price adjustment and Ctrl+N copies from an existing list.
        /// Each shortcut fires only when its button is enabled and visible, so it follows the same
        /// rules as the buttons. Handled stops further key processing.
        /// </summary>
        private void S00F_BangGia_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.F8 && this.btnF8.Enabled && this.btnF8.Visible)
            {
                e.Handled = true;
                this.btnF8_Click(null, null);
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.D && e.Control && this.btnDieuChinh.Enabled && this.btnDieuChinh.Visible)
            {
                e.Handled = true;
                this.btnDieuChinh_Click(null, null);
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.N && e.Control && this.btnTaoMoi.Enabled && this.btnTaoMoi.Visible)
            {
                e.Handled = true;
                this.btnTaoMoi_Click(null, null);
            }
        }

        /// <summary>
        /// The source-list lookup uses LookupBangGiaMua for Mua and LookupBangGiaSi for both Le and
        /// Si.
        /// </summary>
        protected override void Setupform()
        {
            cboMaBGOld.aaInsertRowNull = true;
            if (LoaiBG == LoaiBangGia.Mua)
            {
                cboMaBGOld.LookupKey = typeof(LookupBangGiaMua);
            }
            else
            {
                cboMaBGOld.LookupKey = typeof(LookupBangGiaSi);
            }

            // lblInfo is created here rather than in InitializeComponent. It stays hidden until a
            // cell save or Save writes progress into it.
            lblInfo = new Label();
            lblInfo.AutoSize = true;
            lblInfo.MaximumSize = new System.Drawing.Size(264, 0);
            lblInfo.Font = new System.Drawing.Font("Segoe UI", 9.25F, System.Drawing.FontStyle.Bold);
            lblInfo.ForeColor = System.Drawing.Color.Green;
            lblInfo.Location = new System.Drawing.Point(3, 355);
            lblInfo.Name = "lblInfo";
            lblInfo.Size = new System.Drawing.Size(0, 17);
            lblInfo.Text = "";
            lblInfo.Visible = false;
            pageBangGia.Controls.Add(lblInfo);

            // This is the only subscription of g_AfterEdit, so cell-level saving depends on
            // Setupform having run.
            g.AfterEdit += g_AfterEdit;
        }

        /// <summary>
        /// Saves a Gia1 change at once, without Save. The update matches MaBG, MaHang and MaDVT, so
        /// for a row not yet inserted (e.g. in ADD_NEW) it changes nothing in the database, and
        /// Save later inserts the row.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            if (isUpdatingBulk) return;
            if (this.Mode != Status_Form.EDIT && this.Mode != Status_Form.ADD_NEW) return;

            string colName = g.Cols[e.Col].Name;
            if (colName == "Gia1")
            {
                string maBG = txtMaBG.Text;
                string maHang = Convert.ToString(g[e.Row, "MaHang"]);
                string maDVT = Convert.ToString(g[e.Row, "MaDVT"]);
                double gia1 = Fields.ToDouble(g[e.Row, "Gia1"]);

                // The update key needs both a list code and an item code; without either, nothing
                // is written.
                if (string.IsNullOrEmpty(maBG) || string.IsNullOrEmpty(maHang)) return;

                try
                {
                    lblInfo.Text = "Đang lưu " + maHang + "...";
                    lblInfo.ForeColor = Color.Blue;
                    lblInfo.Visible = true;
                    // Refresh paints the "saving" text before the blocking database call starts.
                    lblInfo.Refresh();

                    Db.ExecNonQuery(
                        "update S00T_DMGiaBan_Item set Gia1 = @Gia1 where MaBG = @MaBG and MaHang = @MaHang and MaDVT = @MaDVT",
                        "@Gia1", SqlDbType.Decimal, gia1,
                        "@MaBG", SqlDbType.NVarChar, maBG,
                        "@MaHang", SqlDbType.NVarChar, maHang,
                        "@MaDVT", SqlDbType.NVarChar, maDVT);

                    // When sync is on, the item's sync_S00T_HangHoa row is touched and an item
                    // sync is queued, as Save does for a batch.
                    if (SyncManager.AllowSyncAdapter)
                    {
                        Db.ExecNonQuery("update sync_S00T_HangHoa set LastUpdated=getdate() where PID in (@PID)", "@PID", SqlDbType.NVarChar, maHang);
                        SyncManager.Processor.AddSync(EntityTableType.S00T_DMGiaBan_Item);
                    }

                    var rowView = g.Rows[e.Row].DataSource as DataRowView;
                    if (rowView != null)
                    {
                        // The audit Item is GetChanges of the whole table, so it can include other
                        // pending rows besides the edited one.
                        PrineVo.AuditLog.AuditLogs.Instance.AddAuditEvent(new PrineVo.AuditLog.AuditTable
                        {
                            EntityType = EntityTableType.S00T_DMGiaBan_Item,
                            Action = PrineVo.AuditLog.AuditAction.Update,
                            Item = rowView.Row.Table.GetChanges(),
                            ID1 = maBG,
                            ID2 = maHang,
                            CreatedDate = DateTime.Now
                        });
                        // An Added row keeps its state so Save still inserts it; only rows that
                        // already exist are accepted, which stops Save from writing them a second
                        // time.
                        if (rowView.Row.RowState != DataRowState.Added)
                            rowView.Row.AcceptChanges();
                    }

                    // Gia1 is shown with group separators and no decimals, e.g. 12500.4 is shown
                    // as 12,500 under a culture that uses comma separators.
                    lblInfo.Text = string.Format("Đã lưu {0} ({1:N0}) thành công lúc {2:HH:mm:ss}.", maHang, gia1, DateTime.Now);
                    lblInfo.ForeColor = Color.Green;
                }
                catch (Exception ex)
                {
                    // If the update or the audit throws, AcceptChanges is not reached, so the row
                    // keeps its pending change and a later Save writes it.
                    lblInfo.Text = "Lỗi khi lưu " + maHang + ": " + ex.Message;
                    lblInfo.ForeColor = Color.Red;
                }
            }
        }
        #region Khu vuc ham co ban cua Check

        /// <summary>
        /// Reads the counter's current code and, while that code is already used by a list,
        /// advances the counter and reads again. Example: A is taken, so the counter is advanced; B
        /// is free, so B is returned. The counter is not advanced past the returned code here; Save
        /// does that after the new info row is written.
        /// </summary>
        public string GetCongTo(DbExecutor db)
        {
            var flag = false;
            while (!flag)
            {
                var autiD = Entity.Counter.GetID2(db);
                if (Exists(autiD))
                {
                    Entity.Counter.IncreID2(db);
                }
                else
                {
                    return autiD;
                }
            }
            return "";
        }

        /// <summary>
        /// Looks up the candidate code in the info table and compares the result with
        /// StringUtils.IsEqual; a missing row gives no match.
        /// </summary>
        private bool Exists(string mabg)
        {
            var maSdt = Fields.ToText(Db.QueryScalar("select top 1 MaBG from S00T_DMGiaBan_Info where MaBG = @MaBG", "@MaBG", SqlDbType.NVarChar, mabg),"");
            return StringUtils.IsEqual(mabg, maSdt);
        }

        /// <summary>
        /// For Le, F3 and F5 stay disabled whatever IsEnable is.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            g.AllowEditing = IsEnable;
            btnDieuChinh.Enabled = IsEnable;
            lnkLayDSHH.Enabled = IsEnable;
            if (LoaiBangGia.Le == LoaiBG)
            {
                btnF3.Enabled = false;
                btnF5.Enabled = false;
            }
        }
        /// <summary>
        /// Collects every failed check as its own line; an empty result means the data passed.
        /// Example: an empty code and an empty name give two lines. IsValidNhapMa fills errMsg with
        /// the reason for an invalid code.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            var stringErr = "";
            string errMsg = "";
            if (txtMaBG.IsEmpty) { stringErr = "Chưa nhập mã bảng giá." + "\r\n"; }
            if (!txtMaBG.IsValidNhapMa(ref errMsg))
            {
                stringErr += "Mã bảng giá " + errMsg + "\r\n";
            }
            if (txtTenBG_V.IsEmpty) { stringErr += "Chưa nhập tên bảng giá." + "\r\n"; }
            if (g.IsEmpty)
            {
                stringErr += "Chưa nhập hàng hoá và giá." + "\r\n";
            }
            return stringErr;
        }

        /// <summary>
        /// The type, Huy = 0 and strID1 are written into the info row on every save; a Le list is
        /// always flagged as default. Info changes are written first, then item changes.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            bool isLe = LoaiBangGia.Le == LoaiBG;
            Entity.drInfo["LoaiBG"] = (int)LoaiBG;
            Entity.drInfo["Huy"] = 0;
            Entity.drInfo["MaBG"] = strID1;

            if (isLe)
            {
                Entity.drInfo["MaBGMacDinh"] = 1;
            }
            var dtThongTinChung = dtInfo.GetChanges();
            var isExecuteDtThongTinChung = dtThongTinChung != null;
            if (isExecuteDtThongTinChung)
            {
                db.UpdateTable("select * from S00T_DMGiaBan_Info", dtThongTinChung);
            }
            // The item changes come from the grid's own table, so rows edited in the grid, pasted
            // in, or removed are all included.
            var dtItem = g.Table.GetChanges();
            if (dtItem != null)
            {
                // The adapter sees only these six columns, so columns such as TenHang are shown
                // but not saved.
                string itemCols = "select MaBG,MaHang,MaDVT,Gia1,Huy,MaHangPrimary from S00T_DMGiaBan_Item";
                
                lblInfo.Text = "Bắt đầu lưu bảng giá...";
                lblInfo.ForeColor = Color.Blue;
                lblInfo.Visible = true;
                lblInfo.Refresh();
                Application.DoEvents();

                using (SqlCommand cmd = new SqlCommand(itemCols, db.Connection))
                {
                    // A command on a connection with a pending local transaction must be given
                    // that transaction, so the item writes join the executor's transaction when
                    // there is one.
                    if (db.Transaction != null) cmd.Transaction = db.Transaction;
                    if (db.CommandTimeout.HasValue) cmd.CommandTimeout = db.CommandTimeout.Value;
                    SqlDataAdapter sda = new SqlDataAdapter(cmd);
                    // With batching, RowUpdated fires once per batch, and RowCount gives the rows
                    // in that batch.
                    sda.UpdateBatchSize = 1000;
                    SqlCommandBuilder scb = new SqlCommandBuilder(sda);
                    
                    int totalRows = dtItem.Rows.Count;
                    int savedRows = 0;
                    sda.RowUpdated += (s, ev) => {
                        if (ev.Status == UpdateStatus.Continue) {
                            savedRows += ev.RowCount;
                            // Example: 2500 changed rows show 1000/2500 (40%), then 2000/2500
                            // (80%), then 2500/2500 (100%). totalRows is at least 1 here, because
                            // GetChanges returned a table. DoEvents keeps the label painting
                            // during a long save.
                            lblInfo.Text = string.Format("Đang lưu... {0}/{1} dòng ({2}%)", savedRows, totalRows, (savedRows * 100 / totalRows));
                            lblInfo.Refresh();
                            Application.DoEvents();
                        }
                    };

                    sda.Update(dtItem);
                }
                if (SyncManager.AllowSyncAdapter)
                {
                    // Lấy danh sách mã hàng duy nhất và tối ưu hóa update sync (1k mỗi lượt để tránh Too long SQL)
                    var hangCodes = dtItem.AsEnumerable()
                        .Select(r => Convert.ToString(r["MaHang"]))
                        .Where(h => !string.IsNullOrEmpty(h))
                        .Distinct()
                        .ToList();
                    
                    // Each statement uses one parameter per code, @PID0 to @PID999. This stays
                    // under SQL Server's limit of 2100 parameters per request. Example: 2300 codes
                    // give three statements of 1000, 1000 and 300.
                    const int chunkSize = 1000;
                    for (int i = 0; i < hangCodes.Count; i += chunkSize)
                    {
                        var chunk = hangCodes.Skip(i).Take(chunkSize).ToList();
                        var sqlParams = new List<object>();
                        var paramNames = new List<string>();
                        for (int j = 0; j < chunk.Count; j++)
                        {
                            paramNames.Add("@PID" + j);
                            sqlParams.Add("@PID" + j);
                            sqlParams.Add(SqlDbType.NVarChar);
                            sqlParams.Add(chunk[j]);
                        }
                        string inClause = string.Join(",", paramNames);
                        
                        lblInfo.Text = string.Format("Đang đồng bộ danh mục... ({0}/{1})", i + chunk.Count, hangCodes.Count);
                        lblInfo.Refresh(); Application.DoEvents();
                        
                        db.ExecNonQuery("update sync_S00T_HangHoa set LastUpdated=getdate() where PID in (" + inClause + ")", sqlParams.ToArray());
                    }
                    
                    SyncManager.Processor.AddSync(EntityTableType.S00T_DMGiaBan_Item);
                }
                
                lblInfo.Text = string.Format("Đã lưu thành công lúc {0:HH:mm:ss}.", DateTime.Now);
                lblInfo.ForeColor = Color.Green;
                lblInfo.Refresh();
            }
            // Advancing the counter only after a new list's info is written keeps GetCongTo from
            // handing out the same code again.
            if (isExecuteDtThongTinChung && Entity.IsNewMode)
            {
                Entity.Counter.IncreID2(db);
            }

            if (isExecuteDtThongTinChung)
            {
                if (!isLe)
                {
                    if (chkMaBGMacDinh.Checked)
                    {
                        // Checking the box clears MaBGMacDinh on every other list of this type, so
                        // no other list of the type keeps the flag.
                        var cmd = "Update S00T_DMGiaBan_Info set MaBGMacDinh = 0 where LoaiBG = @LoaiBG and MaBG <> @MaBG";
                        db.ExecNonQuery(cmd, "@MaBG", SqlDbType.NVarChar, txtMaBG.Text, "@LoaiBG", SqlDbType.NVarChar, (int)LoaiBG);
                    }
                    else
                    {
                        //trường hợp không chọn mặc định nhưng trong danh sách không có 1 bảng giá mặc định nào thì chọn bảng giá đầu tiên bản ghi
                        if (!(DanhMucs.CountBG((int)LoaiBG) > 1))
                        {
                            // This runs when CountBG returns 0 or 1 for the type.
                            var cmd = "Update S00T_DMGiaBan_Info set MaBGMacDinh = 1 where LoaiBG = @LoaiBG and MaBG = @MaBG";
                            db.ExecNonQuery(cmd, "@MaBG", SqlDbType.NVarChar, txtMaBG.Text, "@LoaiBG", SqlDbType.NVarChar, (int)LoaiBG);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refuses when CountBG reports fewer than two lists of this type. Otherwise the delete is
        /// soft and runs in one transaction: the items get Huy = 1, and the info row gets Huy = 1,
        /// SuDung = 0 and its default flag cleared. A successor then receives the default flag.
        /// </summary>
        private void Delete()
        {
            var isLe = LoaiBangGia.Le == LoaiBG;
            var loaiBG = (int)LoaiBG;
            if (DanhMucs.CountBG(loaiBG) < 2)
            {
                Msg.Warning("Phải tồn tại 1 bảng giá mặc định . không được phép xóa");
                return;
            }
            Db.ExecTran(db =>
            {
                db.ExecNonQuery("Update S00T_DMGiaBan_Item set Huy = 1 where MaBG=@MaBG", "@MaBG", (SqlDbType.NVarChar), txtMaBG.Text);
                db.ExecNonQuery("Update S00T_DMGiaBan_Info set Huy = 1,SuDung = 0,MaBGMacDinh = 0 where MaBG=@MaBG", "@MaBG", (SqlDbType.NVarChar), txtMaBG.Text);
                // A remaining default of the type stays the default; without one, the remaining
                // list with the highest code (ordered by MaBG, descending) that is active and not
                // cancelled becomes it. If none is found, mabg is empty and the update below
                // matches no row.
                object idMacDinh = db.ExecQuery_Scalar("SELECT top(1) MaBG FROM dbo.S00T_DMGiaBan_Info WHERE LoaiBG = @LoaiBG AND ISNULL(Huy,0) = 0 AND SuDung = 1 and MaBG <> @MaBG ORDER BY ISNULL(MaBGMacDinh,0) DESC, MaBG DESC", "@LoaiBG", (SqlDbType.Int), loaiBG, "@MaBG", (SqlDbType.NVarChar), txtMaBG.Text);
                string mabg = Fields.ToText(idMacDinh,"");

                // Besides the default flag, this also sets Huy = 0 and SuDung = 1 on the chosen
                // list.
                db.ExecNonQuery("Update S00T_DMGiaBan_Info set Huy = 0,SuDung = 1,MaBGMacDinh = 1 where MaBG=@MaBG", "@MaBG", (SqlDbType.NVarChar), mabg);

                FormEntity.DispatchDelete(EntityTableType.S00T_DMGiaBan_Info, txtMaBG.Text);
            });

            // The success message is shown after ExecTran returns.
            Msg.DeleteOk();
        }

        protected override void FormatGrid()
        {
            // Applies the stored layout "S00F_BangGia.g". It is called again after each
            // replacement of the grid's DataSource and after each bulk change.
            g.SetFormatGrid("S00F_BangGia.g");
        }

        private DataTable LayHangHoa()
        {
            // Calls the same procedure whose result PreEdit inserts through #TempMissing, with the
            // current code and lg.
            return Db.FetchTable("S00S_LayDSHH_KhongTrongBG", "@MaBG", SqlDbType.NVarChar, txtMaBG.Text, "@lang", SqlDbType.NVarChar, lg);
        }

        /// <summary>
        /// Seeds the new info row with Huy = 0, SuDung = 1, the code and the type. The code stays
        /// editable only when FetchIdAction did not generate it.
        /// </summary>
        protected override void NewMode()
        {
            BindData();
            Entity.drInfo["Huy"] = 0;
            Entity.drInfo["SuDung"] = 1;
            Entity.drInfo["MaBG"] = strID1;
            Entity.drInfo["LoaiBG"] = (int)LoaiBG;
            txtMaBG.Text = strID1;
            SetEnableControl(true);
            txtMaBG.AllowEdit = !Entity.IsAutoID;
        }

        private void BindData()
        {
            g.Redraw = false;
            // Binding Entity.dtItem directly means grid edits change that table, and Save reads
            // them back through g.Table.
            g.DataSource = Entity.dtItem;
            txtMaBG.Text = Entity.ID1;
        }

        protected override void ReadOnlyMode()
        {
            BindData();
            txtMaBG.AllowEdit = false;
        }

        protected override void EditMode()
        {
            BindData();
            txtMaBG.AllowEdit = false;
            txtTenBG_V.Focus();
        }

        /// <summary>
        /// Copies an existing list into a new one. Every item row is marked Added and given the new
        /// code, so Save inserts the items instead of updating the source list's rows; the info row
        /// is marked Added too.
        /// </summary>
        private void NewMode2()
        {
            // Load lại bảng giá cũ
            dtInfo = Db.QueryReturnTable("select * from dbo.S00T_DMGiaBan_Info where MaBG=@MaBG", "@MaBG", SqlDbType.NVarChar, cboMaBGOld.SelectedValue);
            Entity.dtItem = Db.ProcReturnTable("S0S_GetDataItem_BangGia", "@MaBG", SqlDbType.NVarChar, cboMaBGOld.SelectedValue, "@lang", SqlDbType.NVarChar, lg);
            foreach (DataRow dr in Entity.dtItem.Rows)
            {
                dr.SetAdded();
                CoreCols.SetValue("MaBG", dr, Entity.ID1.ToString());
            }
            g.Redraw = false;
            g.DataSource = Entity.dtItem;
            this.FormatGrid();

            Entity.drInfo.SetAdded();
            txtMaBG.Text = strID1;
            // The type is taken from the copied info row, so the form can switch to the source
            // list's type, and ShowTitle at the end reflects it.
            LoaiBG = (LoaiBangGia)CoreCols.GetInt("LoaiBG", Entity.drInfo, 0);
            Entity.drInfo["LoaiBG"] = (int)LoaiBG;
            Entity.drInfo["MaBG"] = txtMaBG.Text;
            // FetchIdAction runs after the copy so a free auto code can be assigned when the form
            // is in new mode.
            FetchIdAction(Db.Executor());

            SetEnableControl(true);
            txtMaBG.AllowEdit = !Entity.IsAutoID;
            this.ShowTitle();
        }
        /// <summary>
        /// Needs a code first. In ADD_NEW the item table is replaced by the full goods list, with
        /// every row marked Added. In other modes the goods not yet in the list are appended to the
        /// current rows.
        /// </summary>
        private void lnkLayDSHH_Click(object sender, EventArgs e)
        {
            if (txtMaBG.IsEmpty || string.IsNullOrEmpty(txtMaBG.Text)) { Msg.Warning("Chưa nhập mã bảng giá"); return; }

            try
            {
                g.Redraw = false;
                if (Mode == Status_Form.ADD_NEW)
                {
                    Entity.dtItem.Rows.Clear();
                    Entity.dtItem = LayHangHoa();
                    foreach (DataRow dr in Entity.dtItem.Rows)
                    {
                        dr.SetAdded();
                    }
                    g.DataSource = Entity.dtItem;
                }
                else
                {
                    // The goods list and the code are read before btnRefresh reloads the item
                    // table, and only the reloaded rows are used for the key set.
                    DataTable dtHangHoa = LayHangHoa();
                    var maBG = txtMaBG.Text;
                    btnRefresh.PerformClick();
                    
                    // Keys are MaHang_MaDVT compared case-insensitively. Example: an existing
                    // SP01_CAI makes a fetched sp01/CAI count as present; rows with an empty
                    // MaHang add no key.
                    var existingKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (DataRow dr in Entity.dtItem.Rows)
                    {
                        string maHang = Convert.ToString(dr["MaHang"]);
                        string maDVT = Convert.ToString(dr["MaDVT"]);
                        if (!string.IsNullOrEmpty(maHang)) 
                        {
                            existingKeys.Add(maHang + "_" + maDVT);
                        }
                    }

                    foreach (DataRow item in dtHangHoa.Rows)
                    {
                        string maHang = Convert.ToString(item["MaHang"]);
                        string maDVT = Convert.ToString(item["MaDVT"]);
                        string key = maHang + "_" + maDVT;

                        if (!existingKeys.Contains(key))
                        {
                            var dr = Entity.dtItem.NewRow();
                            dr["MaBG"] = maBG;
                            CoreCols.SetValue(Cols.MaHang, dr, maHang);
                            CoreCols.SetValue(Cols.TenHang, dr, Convert.ToString(item["TenHang"]));
                            CoreCols.SetValue("MaDVT", dr, maDVT);
                            CoreCols.SetValue("Gia1", dr, Convert.ToString(item["Gia1"]));
                            CoreCols.SetValue("MaHangPrimary", dr, Convert.ToString(item["MaHangPrimary"]));
                            CoreCols.SetValue("Huy", dr, false);

                            Entity.dtItem.Rows.Add(dr);
                            existingKeys.Add(key); // tranh them trung lap neu CSDL chua unique key
                        }
                    }
                    g.DataSource = Entity.dtItem;
                }
            }
            finally
            {
                // The finally block restores drawing and layout even when the load throws.
                g.Redraw = true;
                FormatGrid();
            }
        }

        private void btnDieuChinh_Click(object sender, EventArgs e)
        {
            // A value of 0 leaves every price unchanged, so the method returns early.
            double giaTri = txtGiaTri.GetDouble();
            if (giaTri == 0) return;

            var originalCursor = this.Cursor;
            try
            {
                isUpdatingBulk = true;
                g.Redraw = false;
                this.Cursor = Cursors.WaitCursor;

                // Only selected rows change, e.g. Gia1 200000: Tăng tiền with 5000 gives 205000;
                // Tăng % with 10 gives 220000; Giảm % with 10 gives 180000. The results are not
                // bounded, so Giảm tiền with 50000 on 30000 gives -20000. The new values reach the
                // database through Save.
                if (radTangTien.Checked)
                {
                    g.GetSelectedRows(row => row["Gia1"] = Fields.ToDouble(row["Gia1"]) + giaTri);
                }
                else if (radGiamTien.Checked)
                {
                    g.GetSelectedRows(row => row["Gia1"] = Fields.ToDouble(row["Gia1"]) - giaTri);
                }
                else if (radTangPT.Checked)
                {
                    g.GetSelectedRows(row =>
                    {
                        double gia = Fields.ToDouble(row["Gia1"]);
                        row["Gia1"] = gia + (gia * giaTri / 100.0);
                    });
                }
                else if (radGiamPT.Checked)
                {
                    g.GetSelectedRows(row =>
                    {
                        double gia = Fields.ToDouble(row["Gia1"]);
                        row["Gia1"] = gia - (gia * giaTri / 100.0);
                    });
                }
            }
            finally
            {
                g.Redraw = true;
                FormatGrid();
                this.Cursor = originalCursor;
                isUpdatingBulk = false;
            }
        }

        private void btnTaoMoi_Click(object sender, EventArgs e)
        {
            // NewMode2 reads cboMaBGOld.SelectedValue, so a source list must be chosen first.
            if (cboMaBGOld.IsEmpty)
            {
                Msg.Warning("Bạn phải chọn một bảng giá đã được tạo trước đó.\r\nNếu chưa có bảng giá nào được tạo bạn không sử dụng chức năng này.");
                return;
            }
            NewMode2();
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // The import form is shown modeless; when it closes, the entity reloads so the grid
            // reflects the imported rows.
            var sF = new S00F_ImportBangGia(txtMaBG.Text);
            sF.FormClosing += (ss, ee) => Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.Reload });
            sF.Show();
        }

        private void btnDeleteRow_Click(object sender, EventArgs e)
        {
            // Returns when no data row is current (g.Row <= 0) or the row has no MaHang. Nothing
            // is written to the database here; the grid row removal reaches the database only
            // through Save.
            if (g.Row <= 0 || string.IsNullOrEmpty(g.GetValueString("MaHang", ""))) return;
            if (string.IsNullOrEmpty(Convert.ToString(g[g.Row, "MaHang"]))) return;
            if (Msg.Question("Bạn có chắc muốn xóa dòng có mã [" + g[g.Row, "MaHang"] + "]") != DialogResult.Yes) return;

            g.Rows.Remove(g.Row);
        }

        private void chkMaBGMacDinh_CheckedChanged(object sender, EventArgs e)
        {

        }
        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private SydaraSearch txtTImKiem;
        protected FontAwesome.Sharp.NormalButton lnkLayDSHH;
        private AdaGrid g;
        private MetroFramework.Controls.MetroTabControl tabMain;
        private MetroFramework.Controls.MetroTabPage pageBangGia;
        private MetroFramework.Controls.MetroTabPage pageMoRong;
        private SydaraTextBox txtMoTa;
        private SydaraTextBox txtTenBG_V;
        private SydaraTextBox txtMaBG;
        private System.Windows.Forms.CheckBox chkSuDung;
        private System.Windows.Forms.CheckBox chkMaBGMacDinh;
        private DateEditor dtpDenNgay;
        private DateEditor dtpTuNgay;
        private System.Windows.Forms.GroupBox grpDieuChinhGia;
        private SydaraNumber txtGiaTri;
        private System.Windows.Forms.RadioButton radGiamPT;
        private System.Windows.Forms.RadioButton radTangPT;
        private System.Windows.Forms.RadioButton radGiamTien;
        private System.Windows.Forms.RadioButton radTangTien;
        private System.Windows.Forms.GroupBox grpBangGiaList;
        protected FontAwesome.Sharp.NormalButton btnF8;
        protected FontAwesome.Sharp.NormalButton btnImport;
        protected FontAwesome.Sharp.NormalButton btnTaoMoi;
        private SydaraComboBox cboMaBGOld;
        protected FontAwesome.Sharp.NormalButton btnDieuChinh;
        private System.Windows.Forms.ComboBox cboDVT;
        private System.Windows.Forms.Label label4;
        protected FontAwesome.Sharp.NormalButton btnDeleteRow;
        private System.Windows.Forms.Label lblTenBangGia;
        private System.Windows.Forms.CheckBox chkLayGiaGN;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Declared with the designer fields but created in Setupform.
        /// </summary>
        private System.Windows.Forms.Label lblInfo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, the designer code wires radGiamPT.CheckedChanged to radGiamPT_Click,
        /// attaches the search box to g, checks radTangTien and chkSuDung by default, and hides
        /// cboDVT.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S00F_BangGia));
            txtTImKiem = new SydaraSearch();
            g = new AdaGrid();
            lnkLayDSHH = new FontAwesome.Sharp.NormalButton();
            tabMain = new MetroFramework.Controls.MetroTabControl();
            pageBangGia = new MetroFramework.Controls.MetroTabPage();
            lblTenBangGia = new System.Windows.Forms.Label();
            dtpDenNgay = new DateEditor();
            dtpTuNgay = new DateEditor();
            chkMaBGMacDinh = new System.Windows.Forms.CheckBox();
            chkSuDung = new System.Windows.Forms.CheckBox();
            txtMoTa = new SydaraTextBox();
            txtTenBG_V = new SydaraTextBox();
            txtMaBG = new SydaraTextBox();
            pageMoRong = new MetroFramework.Controls.MetroTabPage();
            grpBangGiaList = new System.Windows.Forms.GroupBox();
            label4 = new System.Windows.Forms.Label();
            cboMaBGOld = new SydaraComboBox();
            btnTaoMoi = new FontAwesome.Sharp.NormalButton();
            grpDieuChinhGia = new System.Windows.Forms.GroupBox();
            btnDieuChinh = new FontAwesome.Sharp.NormalButton();
            txtGiaTri = new SydaraNumber();
            radGiamPT = new System.Windows.Forms.RadioButton();
            radTangPT = new System.Windows.Forms.RadioButton();
            radGiamTien = new System.Windows.Forms.RadioButton();
            radTangTien = new System.Windows.Forms.RadioButton();
            btnImport = new FontAwesome.Sharp.NormalButton();
            btnF8 = new FontAwesome.Sharp.NormalButton();
            cboDVT = new System.Windows.Forms.ComboBox();
            btnDeleteRow = new FontAwesome.Sharp.NormalButton();
            chkLayGiaGN = new System.Windows.Forms.CheckBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(g)).BeginInit();
            tabMain.SuspendLayout();
            pageBangGia.SuspendLayout();
            pageMoRong.SuspendLayout();
            grpBangGiaList.SuspendLayout();
            grpDieuChinhGia.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // btnESC
            // 
            btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            btnESC.FlatAppearance.BorderSize = 0;
            btnESC.Location = new System.Drawing.Point(1200, 6);
            // 
            // btnF4
            // 
            btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnF4.FlatAppearance.BorderSize = 0;
            btnF4.Location = new System.Drawing.Point(1103, 6);
            btnF4.UseVisualStyleBackColor = false;
            // 
            // btnF5
            // 
            btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnF5.FlatAppearance.BorderSize = 0;
            btnF5.Location = new System.Drawing.Point(1006, 6);
            btnF5.UseVisualStyleBackColor = false;
            // 
            // btnF2
            // 
            btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnF2.FlatAppearance.BorderSize = 0;
            btnF2.Location = new System.Drawing.Point(909, 6);
            btnF2.UseVisualStyleBackColor = false;
            // 
            // btnF3
            // 
            btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnF3.FlatAppearance.BorderSize = 0;
            btnF3.Location = new System.Drawing.Point(801, 6);
            // 
            // btnRefresh
            // 
            btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            btnRefresh.FlatAppearance.BorderSize = 0;
            btnRefresh.Location = new System.Drawing.Point(681, 6);
            // 
            // lblLineHeader
            // 
            lblLineHeader.Size = new System.Drawing.Size(1280, 1);
            // 
            // txtTImKiem
            // 
            txtTImKiem.Anchor = System.Windows.Forms.AnchorStyles.Left;
            txtTImKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            txtTImKiem.CustomButton.Location = new System.Drawing.Point(300, 1);
            txtTImKiem.CustomButton.Name = "";
            txtTImKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            txtTImKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            txtTImKiem.CustomButton.TabIndex = 1;
            txtTImKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            txtTImKiem.CustomButton.UseSelectable = true;
            txtTImKiem.g = g;
            txtTImKiem.Label = "Tìm kiếm";
            txtTImKiem.Lines = new string[0];
            txtTImKiem.Location = new System.Drawing.Point(8, 13);
            txtTImKiem.MaxLength = 32767;
            txtTImKiem.Name = "txtTImKiem";
            txtTImKiem.OnRemoteSearch = null;
            txtTImKiem.PasswordChar = '\0';
            txtTImKiem.PromptText = "Tìm kiếm";
            txtTImKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            txtTImKiem.SelectedText = "";
            txtTImKiem.SelectionLength = 0;
            txtTImKiem.SelectionStart = 0;
            txtTImKiem.ShortcutsEnabled = true;
            txtTImKiem.ShowButton = true;
            txtTImKiem.Size = new System.Drawing.Size(322, 23);
            txtTImKiem.TabIndex = 55;
            txtTImKiem.Tag = "N";
            txtTImKiem.UseSelectable = true;
            txtTImKiem.WaterMark = "Tìm kiếm";
            txtTImKiem.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            txtTImKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // g
            // 
            g.aaColNotNull = "";
            g.AllowDelete = true;
            g.AllowFiltering = true;
            g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            g.AutoClipboard = true;
            g.BackColor = System.Drawing.Color.White;
            g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            g.EditorText = "";
            g.ExtendLastCol = true;
            g.Font = new System.Drawing.Font("Arial", 10F);
            g.ForeColor = System.Drawing.Color.Black;
            g.HideGroupedColumns = true;
            g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            g.Location = new System.Drawing.Point(297, 91);
            g.Name = "g";
            g.NewRowWatermark = "";
            g.Rows.DefaultSize = 20;
            g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible)));
            g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            g.ShowCellLabels = true;
            g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Top;
            g.Size = new System.Drawing.Size(974, 628);
            g.StyleInfo = resources.GetString("g.StyleInfo");
            g.TabIndex = 57;
            // 
            // lnkLayDSHH
            // 
            lnkLayDSHH.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lnkLayDSHH.BackColor = System.Drawing.Color.White;
            lnkLayDSHH.BorderRadius = 5;
            lnkLayDSHH.BorderSize = 1;
            lnkLayDSHH.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            lnkLayDSHH.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            lnkLayDSHH.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lnkLayDSHH.ForeColor = System.Drawing.Color.Gray;
            lnkLayDSHH.IconChar = FontAwesome.Sharp.IconChar.Download;
            lnkLayDSHH.IconFont = FontAwesome.Sharp.IconFont.Auto;
            lnkLayDSHH.IconSize = 22;
            lnkLayDSHH.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lnkLayDSHH.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            lnkLayDSHH.Location = new System.Drawing.Point(473, 8);
            lnkLayDSHH.Name = "lnkLayDSHH";
            lnkLayDSHH.Padding = new System.Windows.Forms.Padding(1);
            lnkLayDSHH.Size = new System.Drawing.Size(263, 30);
            lnkLayDSHH.TabIndex = 56;
            lnkLayDSHH.Text = "Lấy danh sách hàng hoá xuống dưới";
            lnkLayDSHH.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            lnkLayDSHH.UseVisualStyleBackColor = false;
            lnkLayDSHH.Click += new System.EventHandler(lnkLayDSHH_Click);
            // 
            // tabMain
            // 
            tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            tabMain.Controls.Add(pageBangGia);
            tabMain.Controls.Add(pageMoRong);
            tabMain.Location = new System.Drawing.Point(2, 53);
            tabMain.Name = "tabMain";
            tabMain.SelectedIndex = 0;
            tabMain.Size = new System.Drawing.Size(289, 642);
            tabMain.TabIndex = 58;
            tabMain.UseSelectable = true;
            // 
            // pageBangGia
            // 
            pageBangGia.Controls.Add(lblTenBangGia);
            pageBangGia.Controls.Add(dtpDenNgay);
            pageBangGia.Controls.Add(dtpTuNgay);
            pageBangGia.Controls.Add(chkMaBGMacDinh);
            pageBangGia.Controls.Add(chkSuDung);
            pageBangGia.Controls.Add(txtMoTa);
            pageBangGia.Controls.Add(txtTenBG_V);
            pageBangGia.Controls.Add(txtMaBG);
            pageBangGia.HorizontalScrollbarBarColor = true;
            pageBangGia.HorizontalScrollbarHighlightOnWheel = false;
            pageBangGia.HorizontalScrollbarSize = 10;
            pageBangGia.Location = new System.Drawing.Point(4, 38);
            pageBangGia.Name = "pageBangGia";
            pageBangGia.Size = new System.Drawing.Size(281, 600);
            pageBangGia.TabIndex = 0;
            pageBangGia.Text = "Thông tin Bảng giá";
            pageBangGia.VerticalScrollbarBarColor = true;
            pageBangGia.VerticalScrollbarHighlightOnWheel = false;
            pageBangGia.VerticalScrollbarSize = 10;
            // 
            // lblTenBangGia
            // 
            lblTenBangGia.AutoSize = true;
            lblTenBangGia.BackColor = System.Drawing.Color.Transparent;
            lblTenBangGia.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblTenBangGia.ForeColor = System.Drawing.Color.FromArgb(192, 64, 0);
            lblTenBangGia.Location = new System.Drawing.Point(5, 5);
            lblTenBangGia.Name = "lblTenBangGia";
            lblTenBangGia.Size = new System.Drawing.Size(173, 30);
            lblTenBangGia.TabIndex = 50;
            lblTenBangGia.Text = "Loại bảng giá";
            // 
            // dtpDenNgay
            // 
            dtpDenNgay.aaLabelWidth = 120;
            dtpDenNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            dtpDenNgay.BackColor = System.Drawing.Color.White;
            dtpDenNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dtpDenNgay.Label = "Đến ngày";
            dtpDenNgay.Location = new System.Drawing.Point(3, 320);
            dtpDenNgay.Margin = new System.Windows.Forms.Padding(4);
            dtpDenNgay.Name = "dtpDenNgay";
            dtpDenNgay.Size = new System.Drawing.Size(264, 33);
            dtpDenNgay.SkipInitValue = false;
            dtpDenNgay.TabIndex = 48;
            dtpDenNgay.UseCustomBackColor = false;
            // 
            // dtpTuNgay
            // 
            dtpTuNgay.aaLabelWidth = 155;
            dtpTuNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            dtpTuNgay.BackColor = System.Drawing.Color.White;
            dtpTuNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dtpTuNgay.Label = "Hiệu lực từ ngày";
            dtpTuNgay.Location = new System.Drawing.Point(3, 283);
            dtpTuNgay.Margin = new System.Windows.Forms.Padding(4);
            dtpTuNgay.Name = "dtpTuNgay";
            dtpTuNgay.Size = new System.Drawing.Size(264, 33);
            dtpTuNgay.SkipInitValue = false;
            dtpTuNgay.TabIndex = 47;
            dtpTuNgay.UseCustomBackColor = false;
            // 
            // chkMaBGMacDinh
            // 
            chkMaBGMacDinh.AutoSize = true;
            chkMaBGMacDinh.BackColor = System.Drawing.Color.Transparent;
            chkMaBGMacDinh.Location = new System.Drawing.Point(13, 257);
            chkMaBGMacDinh.Name = "chkMaBGMacDinh";
            chkMaBGMacDinh.Size = new System.Drawing.Size(160, 22);
            chkMaBGMacDinh.TabIndex = 45;
            chkMaBGMacDinh.Text = "Bảng giá mặc định";
            chkMaBGMacDinh.UseVisualStyleBackColor = false;
            chkMaBGMacDinh.CheckedChanged += new System.EventHandler(chkMaBGMacDinh_CheckedChanged);
            // 
            // chkSuDung
            // 
            chkSuDung.AutoSize = true;
            chkSuDung.BackColor = System.Drawing.Color.Transparent;
            chkSuDung.Checked = true;
            chkSuDung.CheckState = System.Windows.Forms.CheckState.Checked;
            chkSuDung.Location = new System.Drawing.Point(15, 231);
            chkSuDung.Name = "chkSuDung";
            chkSuDung.Size = new System.Drawing.Size(118, 22);
            chkSuDung.TabIndex = 9;
            chkSuDung.Text = "Còn hiệu lực";
            chkSuDung.UseVisualStyleBackColor = false;
            // 
            // txtMoTa
            // 
            txtMoTa.aaForeColor = System.Drawing.SystemColors.WindowText;
            txtMoTa.aaLabelWidth = 67;
            txtMoTa.aaMultiline = false;
            txtMoTa.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            txtMoTa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtMoTa.BackColor = System.Drawing.Color.White;
            txtMoTa.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            txtMoTa.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtMoTa.Label = "Mô tả";
            txtMoTa.LabelHorizontal = true;
            txtMoTa.Location = new System.Drawing.Point(4, 145);
            txtMoTa.MaxLength = 0;
            txtMoTa.Name = "txtMoTa";
            txtMoTa.PasswordChar = '\0';
            txtMoTa.Size = new System.Drawing.Size(272, 77);
            txtMoTa.TabIndex = 8;
            // 
            // txtTenBG_V
            // 
            txtTenBG_V.aaForeColor = System.Drawing.SystemColors.WindowText;
            txtTenBG_V.aaLabelWidth = 126;
            txtTenBG_V.aaMultiline = false;
            txtTenBG_V.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            txtTenBG_V.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtTenBG_V.BackColor = System.Drawing.Color.White;
            txtTenBG_V.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            txtTenBG_V.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtTenBG_V.Label = "Tên bảng giá";
            txtTenBG_V.LabelHorizontal = true;
            txtTenBG_V.Location = new System.Drawing.Point(4, 89);
            txtTenBG_V.MaxLength = 0;
            txtTenBG_V.Name = "txtTenBG_V";
            txtTenBG_V.PasswordChar = '\0';
            txtTenBG_V.Size = new System.Drawing.Size(272, 50);
            txtTenBG_V.TabIndex = 7;
            // 
            // txtMaBG
            // 
            txtMaBG.aaForeColor = System.Drawing.SystemColors.WindowText;
            txtMaBG.aaLabelWidth = 124;
            txtMaBG.aaMultiline = false;
            txtMaBG.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            txtMaBG.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtMaBG.BackColor = System.Drawing.Color.White;
            txtMaBG.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            txtMaBG.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtMaBG.Label = "Mã bảng giá";
            txtMaBG.LabelHorizontal = true;
            txtMaBG.Location = new System.Drawing.Point(4, 36);
            txtMaBG.MaxLength = 0;
            txtMaBG.Name = "txtMaBG";
            txtMaBG.PasswordChar = '\0';
            txtMaBG.Size = new System.Drawing.Size(272, 49);
            txtMaBG.TabIndex = 6;
            // 
            // pageMoRong
            // 
            pageMoRong.Controls.Add(grpBangGiaList);
            pageMoRong.Controls.Add(grpDieuChinhGia);
            pageMoRong.HorizontalScrollbarBarColor = true;
            pageMoRong.HorizontalScrollbarHighlightOnWheel = false;
            pageMoRong.HorizontalScrollbarSize = 10;
            pageMoRong.Location = new System.Drawing.Point(4, 38);
            pageMoRong.Name = "pageMoRong";
            pageMoRong.Size = new System.Drawing.Size(281, 600);
            pageMoRong.TabIndex = 1;
            pageMoRong.Text = "Chức năng mở rộng";
            pageMoRong.VerticalScrollbarBarColor = true;
            pageMoRong.VerticalScrollbarHighlightOnWheel = false;
            pageMoRong.VerticalScrollbarSize = 10;
            // 
            // grpBangGiaList
            // 
            grpBangGiaList.BackColor = System.Drawing.Color.Transparent;
            grpBangGiaList.Controls.Add(label4);
            grpBangGiaList.Controls.Add(cboMaBGOld);
            grpBangGiaList.Controls.Add(btnTaoMoi);
            grpBangGiaList.Location = new System.Drawing.Point(2, 156);
            grpBangGiaList.Name = "grpBangGiaList";
            grpBangGiaList.Size = new System.Drawing.Size(266, 138);
            grpBangGiaList.TabIndex = 3;
            grpBangGiaList.TabStop = false;
            grpBangGiaList.Tag = "N";
            grpBangGiaList.Text = "Tạo bảng giá từ bảng giá có sẵn trong chương trình";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.BackColor = System.Drawing.Color.Transparent;
            label4.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label4.Location = new System.Drawing.Point(3, 40);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(123, 23);
            label4.TabIndex = 57;
            label4.Text = "Chọn bảng giá";
            // 
            // cboMaBGOld
            // 
            cboMaBGOld.aaCodeWidth = 100;
            cboMaBGOld.aaLabel = "Chọn bảng giá";
            cboMaBGOld.aaLabelWidth = 142;
            cboMaBGOld.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            cboMaBGOld.BackColor = System.Drawing.Color.White;
            cboMaBGOld.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cboMaBGOld.Label = "Chọn bảng giá";
            cboMaBGOld.Location = new System.Drawing.Point(3, 64);
            cboMaBGOld.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            cboMaBGOld.Name = "cboMaBGOld";
            cboMaBGOld.Size = new System.Drawing.Size(245, 25);
            cboMaBGOld.TabIndex = 0;
            cboMaBGOld.Tag = "N";
            // 
            // btnTaoMoi
            // 
            btnTaoMoi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            btnTaoMoi.BackColor = System.Drawing.Color.White;
            btnTaoMoi.BorderRadius = 5;
            btnTaoMoi.BorderSize = 1;
            btnTaoMoi.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnTaoMoi.FlatAppearance.BorderSize = 0;
            btnTaoMoi.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DodgerBlue;
            btnTaoMoi.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnTaoMoi.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnTaoMoi.ForeColor = System.Drawing.Color.Gray;
            btnTaoMoi.IconChar = FontAwesome.Sharp.IconChar.Plus;
            btnTaoMoi.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnTaoMoi.IconSize = 22;
            btnTaoMoi.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnTaoMoi.Kind = FontAwesome.Sharp.ButtonKind.New;
            btnTaoMoi.Location = new System.Drawing.Point(146, 97);
            btnTaoMoi.Name = "btnTaoMoi";
            btnTaoMoi.Padding = new System.Windows.Forms.Padding(1);
            btnTaoMoi.Size = new System.Drawing.Size(102, 31);
            btnTaoMoi.TabIndex = 56;
            btnTaoMoi.Text = "Tạo mới";
            btnTaoMoi.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnTaoMoi.UseVisualStyleBackColor = false;
            btnTaoMoi.Click += new System.EventHandler(btnTaoMoi_Click);
            // 
            // grpDieuChinhGia
            // 
            grpDieuChinhGia.BackColor = System.Drawing.Color.Transparent;
            grpDieuChinhGia.Controls.Add(btnDieuChinh);
            grpDieuChinhGia.Controls.Add(txtGiaTri);
            grpDieuChinhGia.Controls.Add(radGiamPT);
            grpDieuChinhGia.Controls.Add(radTangPT);
            grpDieuChinhGia.Controls.Add(radGiamTien);
            grpDieuChinhGia.Controls.Add(radTangTien);
            grpDieuChinhGia.Location = new System.Drawing.Point(3, 3);
            grpDieuChinhGia.Name = "grpDieuChinhGia";
            grpDieuChinhGia.Size = new System.Drawing.Size(265, 138);
            grpDieuChinhGia.TabIndex = 2;
            grpDieuChinhGia.TabStop = false;
            grpDieuChinhGia.Tag = "N";
            grpDieuChinhGia.Text = "Điều chỉnh giá";
            // 
            // btnDieuChinh
            // 
            btnDieuChinh.BackColor = System.Drawing.Color.White;
            btnDieuChinh.BorderRadius = 5;
            btnDieuChinh.BorderSize = 1;
            btnDieuChinh.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnDieuChinh.FlatAppearance.BorderSize = 0;
            btnDieuChinh.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DodgerBlue;
            btnDieuChinh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDieuChinh.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnDieuChinh.ForeColor = System.Drawing.Color.Gray;
            btnDieuChinh.IconChar = FontAwesome.Sharp.IconChar.ArrowsAltV;
            btnDieuChinh.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnDieuChinh.IconSize = 22;
            btnDieuChinh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnDieuChinh.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            btnDieuChinh.Location = new System.Drawing.Point(136, 97);
            btnDieuChinh.Name = "btnDieuChinh";
            btnDieuChinh.Padding = new System.Windows.Forms.Padding(1);
            btnDieuChinh.Size = new System.Drawing.Size(106, 32);
            btnDieuChinh.TabIndex = 56;
            btnDieuChinh.Text = "Điều chỉnh";
            btnDieuChinh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnDieuChinh.UseVisualStyleBackColor = false;
            btnDieuChinh.Click += new System.EventHandler(btnDieuChinh_Click);
            // 
            // txtGiaTri
            // 
            txtGiaTri.aaForeColor = System.Drawing.SystemColors.WindowText;
            txtGiaTri.aaLabelWidth = 118;
            txtGiaTri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            txtGiaTri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtGiaTri.BackColor = System.Drawing.Color.White;
            txtGiaTri.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtGiaTri.Label = "Nhập giá trị";
            txtGiaTri.Location = new System.Drawing.Point(2, 67);
            txtGiaTri.Name = "txtGiaTri";
            txtGiaTri.Size = new System.Drawing.Size(240, 26);
            txtGiaTri.TabIndex = 4;
            txtGiaTri.Tag = "N";
            // 
            // radGiamPT
            // 
            radGiamPT.AutoSize = true;
            radGiamPT.Location = new System.Drawing.Point(113, 46);
            radGiamPT.Name = "radGiamPT";
            radGiamPT.Size = new System.Drawing.Size(85, 22);
            radGiamPT.TabIndex = 3;
            radGiamPT.Tag = "s";
            radGiamPT.Text = "Giảm %";
            radGiamPT.UseVisualStyleBackColor = true;
            radGiamPT.CheckedChanged += new System.EventHandler(radGiamPT_Click);
            // 
            // radTangPT
            // 
            radTangPT.AutoSize = true;
            radTangPT.Location = new System.Drawing.Point(11, 46);
            radTangPT.Name = "radTangPT";
            radTangPT.Size = new System.Drawing.Size(82, 22);
            radTangPT.TabIndex = 2;
            radTangPT.Tag = "s";
            radTangPT.Text = "Tăng %";
            radTangPT.UseVisualStyleBackColor = true;
            // 
            // radGiamTien
            // 
            radGiamTien.AutoSize = true;
            radGiamTien.Location = new System.Drawing.Point(113, 18);
            radGiamTien.Name = "radGiamTien";
            radGiamTien.Size = new System.Drawing.Size(96, 22);
            radGiamTien.TabIndex = 1;
            radGiamTien.Tag = "s";
            radGiamTien.Text = "Giảm tiền";
            radGiamTien.UseVisualStyleBackColor = true;
            // 
            // radTangTien
            // 
            radTangTien.AutoSize = true;
            radTangTien.Checked = true;
            radTangTien.Location = new System.Drawing.Point(11, 18);
            radTangTien.Name = "radTangTien";
            radTangTien.Size = new System.Drawing.Size(93, 22);
            radTangTien.TabIndex = 0;
            radTangTien.TabStop = true;
            radTangTien.Tag = "s";
            radTangTien.Text = "Tăng tiền";
            radTangTien.UseVisualStyleBackColor = true;
            // 
            // btnImport
            // 
            btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            btnImport.BackColor = System.Drawing.Color.White;
            btnImport.BorderRadius = 5;
            btnImport.BorderSize = 1;
            btnImport.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnImport.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnImport.ForeColor = System.Drawing.Color.Gray;
            btnImport.IconChar = FontAwesome.Sharp.IconChar.Upload;
            btnImport.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnImport.IconSize = 22;
            btnImport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnImport.Kind = FontAwesome.Sharp.ButtonKind.Import;
            btnImport.Location = new System.Drawing.Point(473, 5);
            btnImport.Name = "btnImport";
            btnImport.Padding = new System.Windows.Forms.Padding(1);
            btnImport.Size = new System.Drawing.Size(100, 35);
            btnImport.TabIndex = 56;
            btnImport.Text = "Import ";
            btnImport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnImport.UseVisualStyleBackColor = false;
            btnImport.Click += new System.EventHandler(btnImport_Click);
            // 
            // btnF8
            // 
            btnF8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            btnF8.BackColor = System.Drawing.Color.White;
            btnF8.BorderRadius = 5;
            btnF8.BorderSize = 1;
            btnF8.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnF8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnF8.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnF8.ForeColor = System.Drawing.Color.Gray;
            btnF8.IconChar = FontAwesome.Sharp.IconChar.Download;
            btnF8.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnF8.IconSize = 22;
            btnF8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnF8.Kind = FontAwesome.Sharp.ButtonKind.Export;
            btnF8.Location = new System.Drawing.Point(579, 5);
            btnF8.Name = "btnF8";
            btnF8.Padding = new System.Windows.Forms.Padding(1);
            btnF8.Size = new System.Drawing.Size(96, 35);
            btnF8.TabIndex = 56;
            btnF8.Text = "Export";
            btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnF8.UseVisualStyleBackColor = false;
            btnF8.Click += new System.EventHandler(btnF8_Click);
            // 
            // cboDVT
            // 
            cboDVT.FormattingEnabled = true;
            cboDVT.Location = new System.Drawing.Point(656, 156);
            cboDVT.Name = "cboDVT";
            cboDVT.Size = new System.Drawing.Size(121, 25);
            cboDVT.TabIndex = 73;
            cboDVT.Tag = "N";
            cboDVT.Visible = false;
            // 
            // btnDeleteRow
            // 
            btnDeleteRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            btnDeleteRow.BackColor = System.Drawing.Color.White;
            btnDeleteRow.BorderRadius = 5;
            btnDeleteRow.BorderSize = 1;
            btnDeleteRow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnDeleteRow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDeleteRow.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnDeleteRow.ForeColor = System.Drawing.Color.Gray;
            btnDeleteRow.IconChar = FontAwesome.Sharp.IconChar.None;
            btnDeleteRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnDeleteRow.IconSize = 22;
            btnDeleteRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnDeleteRow.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            btnDeleteRow.Location = new System.Drawing.Point(881, 8);
            btnDeleteRow.Name = "btnDeleteRow";
            btnDeleteRow.Padding = new System.Windows.Forms.Padding(1);
            btnDeleteRow.Size = new System.Drawing.Size(82, 30);
            btnDeleteRow.TabIndex = 101;
            btnDeleteRow.Text = "Xóa dòng";
            btnDeleteRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnDeleteRow.UseVisualStyleBackColor = false;
            btnDeleteRow.Click += new System.EventHandler(btnDeleteRow_Click);
            // 
            // chkLayGiaGN
            // 
            chkLayGiaGN.AutoSize = true;
            chkLayGiaGN.BackColor = System.Drawing.Color.Transparent;
            chkLayGiaGN.Checked = true;
            chkLayGiaGN.CheckState = System.Windows.Forms.CheckState.Checked;
            chkLayGiaGN.Location = new System.Drawing.Point(336, 16);
            chkLayGiaGN.Name = "chkLayGiaGN";
            chkLayGiaGN.Size = new System.Drawing.Size(144, 22);
            chkLayGiaGN.TabIndex = 9;
            chkLayGiaGN.Text = "Lấy giá gần nhất";
            chkLayGiaGN.UseVisualStyleBackColor = false;
            // 
            // groupBox1
            // 
            groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            groupBox1.Controls.Add(txtTImKiem);
            groupBox1.Controls.Add(btnDeleteRow);
            groupBox1.Controls.Add(chkLayGiaGN);
            groupBox1.Controls.Add(lnkLayDSHH);
            groupBox1.Location = new System.Drawing.Point(297, 46);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new System.Windows.Forms.Padding(1);
            groupBox1.Size = new System.Drawing.Size(974, 43);
            groupBox1.TabIndex = 102;
            groupBox1.TabStop = false;
            // 
            // S00F_BangGia
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1277, 725);
            Controls.Add(groupBox1);
            Controls.Add(cboDVT);
            Controls.Add(tabMain);
            Controls.Add(btnImport);
            Controls.Add(g);
            Controls.Add(btnF8);
            Name = "S00F_BangGia";
            Text = "Bảng giá";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(S00F_BangGia_New_FormClosing);
            Load += new System.EventHandler(S00F_BK_BangGia_New_Load);
            KeyDown += new System.Windows.Forms.KeyEventHandler(S00F_BangGia_KeyDown);
            Controls.SetChildIndex(flpTLeft, 0);
            Controls.SetChildIndex(flpTRight, 0);
            Controls.SetChildIndex(btnF8, 0);
            Controls.SetChildIndex(g, 0);
            Controls.SetChildIndex(btnImport, 0);
            Controls.SetChildIndex(tabMain, 0);
            Controls.SetChildIndex(cboDVT, 0);
            Controls.SetChildIndex(btnF4, 0);
            Controls.SetChildIndex(btnESC, 0);
            Controls.SetChildIndex(btnF3, 0);
            Controls.SetChildIndex(btnF2, 0);
            Controls.SetChildIndex(btnF5, 0);
            Controls.SetChildIndex(btnRefresh, 0);
            Controls.SetChildIndex(lblLineHeader, 0);
            Controls.SetChildIndex(groupBox1, 0);
            ((System.ComponentModel.ISupportInitialize)(g)).EndInit();
            tabMain.ResumeLayout(false);
            pageBangGia.ResumeLayout(false);
            pageBangGia.PerformLayout();
            pageMoRong.ResumeLayout(false);
            grpBangGiaList.ResumeLayout(false);
            grpBangGiaList.PerformLayout();
            grpDieuChinhGia.ResumeLayout(false);
            grpDieuChinhGia.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
