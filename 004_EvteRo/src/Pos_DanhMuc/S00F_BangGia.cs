/*
 * Edits one price list, made of header info plus item prices keyed by item code and unit, on top
 * of the load, mode and save lifecycle of SydaraFormEdit. The constructor picks insert or view
 * mode from the given code, with retail lists jumping to the stored default. It also registers
 * load actions that fill dtInfo and Entity.dtItem from BangGiaRepository. NewMode, EditMode and
 * ReadOnlyMode rebind the grid to Entity.dtItem. Save writes header changes first, then item
 * changes in bulk, and queues the saved prices in the audit batcher; AfterSave commits them. While
 * editing, a Gia1 edit on an already stored row is written to the database at once, while bulk
 * adjustment, merging missing items, copying another list and deleting rows only change the
 * in-memory table until Save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvteRo.Lookup.Handlers;
using RestSharp;
using Newtonsoft.Json;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls.Grid;
using static PrineVo.Views;
using ValvaTix;

namespace EvteRo.Pos_DanhMuc
{
    public partial class S00F_BangGia : SydaraFormEdit, IFormAddTap
    {
        /// <summary>
        /// Set by the constructor and replaced by NewMode2 with the copied header's kind. It
        /// chooses the title, the copy-source lookup, whether F3 and F5 stay disabled, and the
        /// LoaiBG value stamped into the header.
        /// </summary>
        private LoaiBangGia LoaiBG;

        /// <summary>
        /// Id-generation step that the base runs, and that NewMode2 runs directly with a fresh
        /// executor. Only in new mode does it ask for the next code from Entity.Counter. IsAutoID
        /// becomes true only when a non-empty code comes back; that flag decides whether txtMaBG
        /// stays editable and whether Save keeps the generated code or takes the typed one.
        /// </summary>
        protected override Action<DbExecutor> FetchIdAction
        {
            get
            {
                return (db) =>
                {
                    if (Entity.IsNewMode == true)
                    {
                        base.strID1 = BangGiaRepository.GetNewMaBG(db, Entity.Counter);
                        if (!string.IsNullOrEmpty(base.strID1))
                        {
                            Entity.IsAutoID = true;
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Counter and entity type are set before InitializeComponent and before anything reads
        /// Entity. An empty maBangGia means insert mode and any other code means view mode. For
        /// example, BanSi with "" opens Insert, and BanSi with "BG01" opens View.
        /// </summary>
        public S00F_BangGia(LoaiBangGia loaiBg, string maBangGia = "")
        {
            Entity.Counter = ModCounter.BangGia;
            Entity.EntityType = EntityTableType.S00T_DMGiaBan_Info;
            InitializeComponent();
            // The key is passed as a function, so the batcher reads it each time it records: the
            // trimmed typed code when one is present, otherwise strID1.
            this.audit = new BangGiaAuditBatcher(() =>
                string.IsNullOrEmpty(txtMaBG.Text.Trim()) ? base.strID1 : txtMaBG.Text.Trim());

            this.LoaiBG = loaiBg;
            base.strID1 = maBangGia;
            Mode = string.IsNullOrEmpty(base.strID1) == true ? Status_Form.Insert : Status_Form.View;

            // For retail, a non-empty stored default code replaces the maBangGia argument and
            // forces view mode. The retail form therefore opens the default list whenever one
            // exists, even if another code was passed in.
            if (LoaiBangGia.BanLe == this.LoaiBG)
            {
                string maBanLeDefault = BangGiaRepository.GetMaBGMacDinh(LoaiBangGia.BanLe);
                if (!string.IsNullOrEmpty(maBanLeDefault))
                {
                    base.strID1 = maBanLeDefault;
                    Mode = Status_Form.View;
                }
            }

            ShowTitle();
            tabMain.SelectedTab = pageBangGia;

            // Header and items are both loaded here with strID1 as it stands when the action runs,
            // so they follow the retail override above. LoadItemAction stays empty because this
            // action already fills Entity.dtItem.
            Entity.LoadInfoAction = () =>
            {
                dtInfo = BangGiaRepository.LoadInfo(strID1);
                Entity.dtItem = BangGiaRepository.LoadItems(strID1, lg);
            };
            Entity.LoadItemAction = () =>
            {
            };
        }

        /// <summary>
        /// A kind outside the three cases leaves the designer text "Loại bảng giá" on the label.
        /// The caption then adds " - thêm mới" in new mode, or the loaded ID1 otherwise.
        /// </summary>
        private void ShowTitle()
        {
            var loaiBg = LoaiBG;
            switch (loaiBg)
            {
                case LoaiBangGia.NhapHang:
                    lblTenBangGia.Text = "Bảng giá mua";
                    break;
                case LoaiBangGia.BanLe:
                    lblTenBangGia.Text = "Bảng giá lẻ";
                    break;
                case LoaiBangGia.BanSi:
                    lblTenBangGia.Text = "Bảng giá sỉ";
                    break;
            }

            if (Entity.IsNewMode == true)
            {
                this.Text = lblTenBangGia.Text + " - thêm mới";
            }
            else
            {
                this.Text = lblTenBangGia.Text + " " + Entity.ID1;
            }
        }

        /// <summary>
        /// Null rows are dropped first, so blank trailing grid rows neither count in validation nor
        /// reach Save. Any validation message blocks the save.
        /// </summary>
        protected override bool BeforeSave()
        {
            g.aaDeleteRowNull();
            string checkData = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(checkData))
            {
                Msg.Warning(checkData);
                return false;
            }
            return base.BeforeSave();
        }

        #region click on radio handle

        /// <summary>
        /// Wired to CheckedChanged of radGiamPT only, so it also fires when that option is
        /// unchecked by choosing another one. The reset happens whenever either percent option is
        /// checked and the value exceeds 100; for example, typing 150 and then choosing Giảm % sets
        /// the value back to 0.
        /// </summary>
        private void radGiamPT_Click(object sender, EventArgs e)
        {
            if ((this.radTangPT.Checked || this.radGiamPT.Checked) && Fields.ToDouble(this.txtGiaTri.Text, 0) > 100)
            {
                this.txtGiaTri.Text = "0";
            }
        }

        #endregion

        /// <summary>
        /// The audit batcher is disposed in the OnFormClosing override, not here.
        /// </summary>
        private void S00F_BangGia_New_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        #region Data Functions

        /// <summary>
        /// If the loaded header is marked Huy, the user may restore it. Restoring clears Huy on the
        /// header and on every item and sets SuDung, but only in memory, so the change reaches the
        /// database on the next Save.
        /// </summary>
        protected override bool PreEdit()
        {
            var infos = this.dtInfo;
            if (infos?.Rows?.Count > 0)
            {
                if (CoreCols.GetBool("Huy", infos.Rows[0], false) == true)
                {
                    if (Msg.Question("Bạn có muốn khôi phục bảng giá này không?") == DialogResult.Yes)
                    {
                        infos.Rows[0]["Huy"] = 0;
                        infos.Rows[0]["SuDung"] = 1;
                        foreach (DataRow row in Entity.dtItem.Rows)
                            row["Huy"] = 0;
                    }
                }
            }
            // Runs on every entry into edit mode, whether or not the restore was accepted, and
            // uses the typed code rather than strID1.
            BangGiaRepository.InsertMissingItems(txtMaBG.Text, lg);
            return base.PreEdit();
        }

        /// <summary>
        /// Retail lists can never be deleted from here. For other kinds the form closes after
        /// Delete returns, including when Delete only showed its warning.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (LoaiBangGia.BanLe == LoaiBG)
            {
                Msg.Warning("Không được phép xóa bảng giá bán lẻ.");
                return;
            }
            if (Msg.ConfirmDelete(this.txtMaBG.Text) == DialogResult.No)
            {
                return;
            }
            Delete();
            Close();
            return;
        }

        #endregion


        #region Bấm vào button in
        private void btnF8_Click(object sender, EventArgs e)
        {
            XlsxExporter exp = new XlsxExporter("DanhMucBanHang.xlsx", 4);
            // The export works on a copy, so renaming Gia1 to GiaBan leaves the grid's bound table
            // unchanged.
            var dtExport = Entity.dtItem.Copy();
            dtExport.Columns["Gia1"].ColumnName = "GiaBan";
            exp.ExportItems(dtExport);
            exp.Save(XlsxPageSize.A4, true);
        }
        #endregion

        private void S00F_BK_BangGia_New_Load(object sender, EventArgs e)
        {
            this.tabMain.SelectedTab = this.pageBangGia;
        }


        /// <summary>
        /// Each shortcut fires only while its button is both enabled and visible, which ties it to
        /// the current mode. Setting Handled stops further processing of the key, and the handlers
        /// ignore the null sender.
        /// </summary>
        private void S00F_BangGia_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F8 && btnF8.Enabled == true && btnF8.Visible == true)
            {
                e.Handled = true;
                btnF8_Click(null, null);
            }
            else if (e.KeyCode == Keys.D && e.Control == true && this.btnDieuChinh.Enabled == true && this.btnDieuChinh.Visible == true)
            {
                e.Handled = true;
                btnDieuChinh_Click(null, null);
            }
            else if (e.KeyCode == Keys.N && e.Control == true && btnTaoMoi.Enabled == true && btnTaoMoi.Visible == true)
            {
                e.Handled = true;
                btnTaoMoi_Click(null, null);
            }
        }

        #region flat functions

        /// <summary>
        /// Purchase lists copy from purchase lookups; wholesale and retail both use the wholesale
        /// lookup. The status label is created here at run time, placed on the first tab below the
        /// date fields, and AfterEdit is hooked so single price edits can be saved at once.
        /// </summary>
        protected override void Setupform()
        {
            this.cboMaBGOld.aaInsertRowNull = true;
            if (this.LoaiBG == LoaiBangGia.NhapHang)
            {
                cboMaBGOld.LookupKey = typeof(LookupBangGiaMua);
            }
            else
            {
                cboMaBGOld.LookupKey = typeof(LookupBangGiaSi);
            }

            // Nhãn hiển thị trạng thái lưu từng giá (tự đổi màu thành công/lỗi)
            this.lblInfo = new Label();
            // A maximum width of 264 with height 0 makes the auto-sized label wrap long messages
            // inside the tab instead of widening it.
            this.lblInfo.AutoSize = true;
            this.lblInfo.MaximumSize = new Size(264, 0);
            this.lblInfo.Font = new Font("Segoe UI", 9.25F, FontStyle.Bold);
            this.lblInfo.ForeColor = Color.Green;
            this.lblInfo.Location = new Point(3, 355);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(0, 17);
            this.lblInfo.Text = "";
            this.lblInfo.Visible = false;
            this.pageBangGia.Controls.Add(this.lblInfo);
            this.g.AfterEdit += new EventHandler<FlatEditEventArgs>(this.g_AfterEdit);
        }

        // Flag to skip AfterEdit while prices are adjusted in bulk
        private bool isUpdatingBulk = false;
        /// <summary>
        /// Created in the constructor. It records immediate single-price saves, holds Save results
        /// as pending until AfterSave commits them, and is disposed when closing is not cancelled.
        /// </summary>
        private readonly BangGiaAuditBatcher audit;

        /// <summary>
        /// Writes a single Gia1 edit straight to the database, bypassing Save. It only does so for
        /// rows that already exist there and only while the list code and item code are known.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            if (isUpdatingBulk) return;

            // In view mode nothing is written, even if the grid still allowed an edit.
            if (this.Mode != Status_Form.Update && this.Mode != Status_Form.Insert) return;

            string colName = e.ColName;
            if (colName == "Gia1")
            {
                string maBG = this.txtMaBG.Text;
                string maHang = Convert.ToString(g[e.Row, "MaHang"]);
                string maDVT = Convert.ToString(g[e.Row, "MaDVT"]);
                double gia1 = Fields.ToDouble(g[e.Row, "Gia1"]);

                DataRow row = g.GetDataRow(e.Row);

                // Bỏ qua nếu bảng giá hoặc dòng chưa được lưu
                if (string.IsNullOrEmpty(maBG) || string.IsNullOrEmpty(maHang) || row == null || row.RowState == DataRowState.Added)
                    return;

                // The label is set and repainted with Refresh before the call, because the save
                // runs synchronously on the UI thread and the label would otherwise not update
                // until it ends.
                try
                {
                    lblInfo.Text = "Đang lưu " + maHang + "...";
                    lblInfo.ForeColor = Color.Blue;
                    lblInfo.Visible = true;
                    lblInfo.Refresh();

                    // Ghi Gia1 cho dòng này; trả về số dòng đã ghi
                    int updated = BangGiaRepository.SaveGia1(maBG, maHang, maDVT, gia1);
                    // Zero updated rows means no stored row matched list, item and unit. The
                    // DataRow keeps its changes, so the next Save still sends them.
                    if (updated == 0)
                    {
                        // Dòng chưa tồn tại trong DB – sẽ được ghi khi bấm Lưu
                        lblInfo.Text = maHang + ": không tìm thấy dòng trong bảng giá, sẽ ghi khi bấm Lưu.";
                        lblInfo.ForeColor = Color.DarkOrange;
                    }
                    else
                    {
                        // Only a confirmed write is audited. The row is then marked unchanged only
                        // when ChiDoiGia1 reports that Gia1 was its sole change, so Save does not
                        // resend it; rows with other edits stay modified and go out with Save.
                        audit.Record(maHang, maDVT, (decimal)gia1);

                        // Chỉ chấp nhận thay đổi khi dòng chỉ đổi Gia1
                        if (BangGiaRepository.ChiDoiGia1(row))
                            row.AcceptChanges();

                        lblInfo.Text = string.Format("Đã lưu {0} ({1:N0}) thành công lúc {2:HH:mm:ss}.", maHang, gia1, DateTime.Now);
                        lblInfo.ForeColor = Color.Green;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure only reaches the label. The row keeps its pending change, so
                    // Save retries it.
                    lblInfo.Text = "Lỗi khi lưu " + maHang + ": " + ex.Message;
                    lblInfo.ForeColor = Color.Red;
                }
            }
        }

        /// <summary>
        /// Retail lists keep F3 and F5 disabled whatever IsEnable is. Grid editing, adjustment and
        /// item merging follow IsEnable.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            g.AllowEditing = IsEnable;
            btnDieuChinh.Enabled = IsEnable;
            lnkLayDSHH.Enabled = IsEnable;

            if (LoaiBangGia.BanLe == LoaiBG)
            {
                btnF3.Enabled = false;
                btnF5.Enabled = false;
            }
        }

        /// <summary>
        /// Collects one message per problem, each ending in CRLF, and returns an empty string when
        /// everything is valid.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string errors = "";
            string sErr = "";
            if (txtMaBG.IsEmpty) errors = "Chưa nhập mã bảng giá.\r\n";
            if (!txtMaBG.IsValidNhapMa(ref sErr)) errors += "Mã bảng giá " + sErr + "\r\n";
            if (txtTenBG_V.IsEmpty) errors += "Chưa nhập tên bảng giá.\r\n";
            // Kiểm tra bảng giá phải có ít nhất 1 mã hàng
            bool hasItem = g.Table != null && g.Table.Rows.Cast<DataRow>()
                .Any(r => r.RowState != DataRowState.Deleted && !string.IsNullOrEmpty(Convert.ToString(r["MaHang"])));
            // Deleted rows are filtered before MaHang is read, because reading a field of a
            // deleted DataRow throws. A missing grid table counts as having no items.
            if (!hasItem) errors += "Chưa nhập hàng hoá và giá.\r\n";
            return errors;
        }

        /// <summary>
        /// Writes the header first, then the items. It bumps the counter and stores the default
        /// flag only when the header was actually written.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            // Drops audit entries left pending by an earlier Save that never reached AfterSave, so
            // they are not committed with this one.
            audit.ClearPending();

            if (Entity.IsNewMode == true && Entity.IsAutoID == false)
            {
                base.strID1 = txtMaBG.Text.Trim();
            }

            bool isBangGiaLe = LoaiBangGia.BanLe == this.LoaiBG;
            Entity.drInfo["LoaiBG"] = (int)LoaiBG;
            Entity.drInfo["Huy"] = 0;
            Entity.drInfo["MaBG"] = base.strID1;
            // Retail lists are always stored as the default, whatever the checkbox says.
            if (isBangGiaLe)
            {
                Entity.drInfo["MaBGMacDinh"] = 1;
            }

            bool hasInfoChanges = false;
            // GetChanges returns null when the header is unchanged. In that case no header write,
            // counter increment or default update happens.
            var infoChanges = base.dtInfo.GetChanges();
            if (infoChanges != null)
            {
                db.UpdateTable("select * from S00T_DMGiaBan_Info", infoChanges);
                hasInfoChanges = true;
            }


            // Only changed item rows go to the bulk save, which reports progress through
            // ShowSaveProgress. Its results stay pending in the batcher until AfterSave.
            var itemChanges = g.Table.GetChanges();
            if (itemChanges != null)
            {
                var saved = BangGiaRepository.BulkSaveItems(db, itemChanges, strID1, ShowSaveProgress);
                audit.RecordPending(saved);
            }

            if (hasInfoChanges == true && Entity.IsNewMode == true)
            {
                Entity.Counter.IncreID2(db);
            }

            if (hasInfoChanges == true)
            {
                // Uses the typed code and the current checkbox state.
                BangGiaRepository.SaveMacDinh(db, LoaiBG, txtMaBG.Text, chkMaBGMacDinh.Checked);
            }
        }

        /// <summary>
        /// Messages starting with "Đã lưu" show in green, and all others in blue. Refresh paints
        /// each step while the save keeps the UI thread busy.
        /// </summary>
        private void ShowSaveProgress(string text)
        {
            lblInfo.Text = text;
            lblInfo.ForeColor = text.StartsWith("Đã lưu")
                ? Color.Green
                : Color.Blue;
            lblInfo.Visible = true;
            lblInfo.Refresh();
        }

        /// <summary>
        /// CanDelete is checked per kind; when it fails, only a warning is shown and nothing is
        /// deleted.
        /// </summary>
        private void Delete()
        {
            if (!BangGiaRepository.CanDelete(LoaiBG))
            {
                Msg.Warning("Phải tồn tại 1 bảng giá mặc định . không được phép xóa");
                return;
            }

            BangGiaRepository.Delete(txtMaBG.Text, LoaiBG);
            Msg.DeleteOk();
        }
        protected override void FormatGrid()
        {
            g.SetFormatGrid("S00F_BangGia.g", 0);
        }

        /// <summary>
        /// Returns items that are not yet in the list with the typed code, in language lg.
        /// </summary>
        private DataTable LayHangHoa()
        {
            return BangGiaRepository.LayHangHoaKhongTrongBG(txtMaBG.Text, lg);
        }

        /// <summary>
        /// Stamps new-header defaults onto drInfo and enables editing. The code box stays editable
        /// only when no code was generated.
        /// </summary>
        protected override void NewMode()
        {
            BindData();
            Entity.drInfo["Huy"] = 0;
            Entity.drInfo["SuDung"] = 1;
            Entity.drInfo["MaBG"] = base.strID1;
            Entity.drInfo["LoaiBG"] = (int)LoaiBG;
            txtMaBG.Text = base.strID1;
            SetEnableControl(true);
            txtMaBG.AllowEdit = Entity.IsAutoID == false;
        }

        /// <summary>
        /// bind data to editor
        /// </summary>
        private void BindData()
        {

            // Redraw is off while the data source changes, and the finally block turns it back on
            // even if binding throws.
            g.Redraw = false;
            try
            {
                g.DataSource = Entity.dtItem;
                txtMaBG.Text = Entity.ID1;
            }
            finally
            {
                g.Redraw = true;
            }
        }

        protected override void ReadOnlyMode()
        {
            BindData();
            txtMaBG.AllowEdit = false;
        }

        /// <summary>
        /// The code stays locked in edit mode; focus goes to the name.
        /// </summary>
        protected override void EditMode()
        {
            BindData();
            //Không thay đổi mã bảng giá
            txtMaBG.AllowEdit = false;
            txtTenBG_V.Focus();
        }

        /// <summary>
        /// Starts a new list as a copy of the one chosen in cboMaBGOld. Every copied item is marked
        /// Added and gets this list's code, so Save inserts them as new rows. Save later restamps
        /// MaBG in the header from strID1.
        /// </summary>
        private void NewMode2()
        {
            dtInfo = BangGiaRepository.LoadInfoForCopy(Convert.ToString(cboMaBGOld.SelectedValue));
            Entity.dtItem = BangGiaRepository.LoadItemsForCopy(Convert.ToString(cboMaBGOld.SelectedValue), lg);
            foreach (DataRow dr in Entity.dtItem.Rows)
            {
                dr.SetAdded();
                CoreCols.SetValue("MaBG", dr, Entity.ID1.ToString());
            }

            g.Redraw = false;
            try
            {
                g.DataSource = Entity.dtItem;
                FormatGrid();
            }
            finally
            {
                g.Redraw = true;
            }
            Entity.drInfo.SetAdded();
            txtMaBG.Text = base.strID1;

            // The kind now comes from the copied header, so a copy takes the source list's kind.
            // The title is refreshed below to match.
            LoaiBG = (LoaiBangGia)CoreCols.GetInt("LoaiBG", Entity.drInfo);
            Entity.drInfo["LoaiBG"] = (int)LoaiBG;
            Entity.drInfo["MaBG"] = txtMaBG.Text;
            //Tự sinh mã
            FetchIdAction.Invoke(Db.Executor());
            // Editing is enabled only after the id step, so txtMaBG's editability reflects the
            // IsAutoID it set.
            SetEnableControl(true);
            txtMaBG.AllowEdit = Entity.IsAutoID == false;
            ShowTitle();
        }

        #endregion

        /// <summary>
        /// Needs a code, because the item query excludes items already in that list.
        /// </summary>
        private void lnkLayDSHH_Click(object sender, EventArgs e)
        {
            if (txtMaBG.IsEmpty || string.IsNullOrEmpty(txtMaBG.Text))
            {
                Msg.Warning("Chưa nhập mã bảng giá");
                return;
            }

            try
            {
                g.Redraw = false;
                // In insert mode the grid is replaced by every candidate item, each marked Added
                // so Save inserts them.
                if (Mode == Status_Form.Insert)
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
                    //Merge: chi them cac ma chua co trong bang gia hien tai
                    var dtSource = LayHangHoa();
                    // The code and the candidate items are read before the refresh; the existing
                    // keys are then read from Entity.dtItem after it.
                    var currentMaBG = txtMaBG.Text;
                    btnRefresh.PerformClick();

                    // Load existing item keys from current bang gia
                    var existingKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    // Keys are item code plus "_" plus unit and are compared case-insensitively.
                    // For example, an existing "H01_CAI" makes a candidate "h01_cai" count as
                    // present.
                    foreach (DataRow existingRow in Entity.dtItem.Rows)
                    {
                        var maHang = Convert.ToString(existingRow["MaHang"]);
                        var maDVT = Convert.ToString(existingRow["MaDVT"]);
                        if (!string.IsNullOrEmpty(maHang))
                        {
                            existingKeys.Add(maHang + "_" + maDVT);
                        }
                    }

                    // Append only missing items
                    foreach (DataRow srcRow in dtSource.Rows)
                    {
                        var maHang = Convert.ToString(srcRow["MaHang"]);
                        var maDVT = Convert.ToString(srcRow["MaDVT"]);
                        var key = maHang + "_" + maDVT;

                        // Each added key joins the set, so a pair repeated in the source is
                        // appended only once.
                        if (!existingKeys.Contains(key))
                        {
                            var newRow = Entity.dtItem.NewRow();
                            newRow["MaBG"] = currentMaBG;
                            CoreCols.SetValue(Cols.MaHang, newRow, maHang);
                            CoreCols.SetValue(Cols.TenHang, newRow, Convert.ToString(srcRow["TenHang"]));
                            CoreCols.SetValue("MaDVT", newRow, maDVT);
                            CoreCols.SetValue("Gia1", newRow, Convert.ToString(srcRow["Gia1"]));
                            CoreCols.SetValue("MaHangPrimary", newRow, Convert.ToString(srcRow["MaHangPrimary"]));
                            CoreCols.SetValue("Huy", newRow, false);
                            Entity.dtItem.Rows.Add(newRow);
                            existingKeys.Add(key);
                        }
                    }
                    g.DataSource = Entity.dtItem;
                }
            }
            finally
            {
                // Runs even when loading fails, so the grid never stays frozen.
                g.Redraw = true;
                FormatGrid();
            }
        }

        /// <summary>
        /// Adjusts Gia1 in memory only and requires edit or insert mode. Nothing reaches the
        /// database until Save.
        /// </summary>
        private void btnDieuChinh_Click(object sender, EventArgs e)
        {
            if (this.Mode != Status_Form.Update && this.Mode != Status_Form.Insert)
            {
                Msg.Warning("Bảng giá đang ở chế độ xem, không thể điều chỉnh giá. Vui lòng nhấn Sửa (F4) trước.");
                return;
            }

            // Zero is rejected, since it would change nothing.
            double giaTri = this.txtGiaTri.GetDouble();
            if (giaTri == 0)
            {
                Msg.Warning("Vui lòng nhập giá trị điều chỉnh khác 0.");
                return;
            }

            // ưu tiên mã hàng đang được bôi/chọn chuột → nếu không có thì lấy theo dòng filter
            List<DataRow> targetRows = new List<DataRow>();
            FlatCellRange cells = g.SelectedCellRange;
            int topSel = cells.IsValid ? Math.Min(cells.TopRow, cells.BottomRow) : -1;
            int botSel = cells.IsValid ? Math.Max(cells.TopRow, cells.BottomRow) : -1;
            // Only a selection of two or more rows counts. Selecting rows 3 to 7 targets up to
            // five rows, while a single selected row falls through to every row the grid currently
            // shows.
            bool hasCellSelection = topSel >= 0 && botSel > topSel; // vùng bôi chọn > 1 hàng

            // Case 2: Có bôi chọn mã hàng bên trong lưới
            if (hasCellSelection)
            {
                for (int i = topSel; i <= botSel; i++)
                {
                    if (i < 0 || i >= g.Rows.Count) continue;
                    DataRow dr = g.GetDataRow(i);
                    if (dr == null) continue;
                    string maHang = Convert.ToString(g[i, "MaHang"]);
                    if (string.IsNullOrEmpty(maHang)) continue;
                    targetRows.Add(dr);
                }
            }

            // Case 3: Không có bôi chọn thì lấy toàn bộ các dòng đang hiển thị trên lưới
            if (!hasCellSelection || targetRows.Count == 0)
            {
                // Also covers a multi-row selection whose rows all lacked an item code.
                targetRows.Clear();
                hasCellSelection = false;
                for (int i = 0; i < g.Rows.Count; i++)
                {
                    DataRow dr = g.GetDataRow(i);
                    if (dr == null) continue;
                    string maHang = Convert.ToString(g[i, "MaHang"]);
                    if (string.IsNullOrEmpty(maHang)) continue;
                    targetRows.Add(dr);
                }
            }

            if (targetRows.Count == 0)
            {
                Msg.Warning("Không tìm thấy mã hàng nào phù hợp để điều chỉnh.");
                return;
            }

            // đếm trạng thái lưới trước bulk để có thông điệp chính xác
            int totalRowsInGrid = base.Entity.dtItem != null ? base.Entity.dtItem.Rows.Count : targetRows.Count;
            // The full table count includes rows hidden by a grid filter. For example, 30 visible
            // targets out of 120 rows picks the filtered wording, and equal counts pick the
            // whole-list warning.
            bool isFilteredRows = targetRows.Count < totalRowsInGrid;

            // nếu có bôi chọn → hỏi theo vùng chọn, nếu không → hỏi theo danh sách đã lọc hoặc toàn bộ
            string confirmMessage;
            if (hasCellSelection)
            {
                confirmMessage = string.Format(
                    "Bạn có chắc chắn muốn điều chỉnh giá cho {0:N0} mặt hàng đang chọn không?",
                    targetRows.Count);
            }
            else if (isFilteredRows)
            {
                confirmMessage = string.Format(
                    "Bạn có chắc chắn muốn điều chỉnh giá cho {0:N0} mã hàng đã lọc không?",
                    targetRows.Count);
            }
            else
            {
                confirmMessage = string.Format(
                    "Danh sách hiện không có bộ lọc (đang hiển thị toàn bộ {0:N0} mã hàng).\r\n" +
                    "Bạn có chắc chắn muốn điều chỉnh giá cho TOÀN BỘ bảng giá không?",
                    targetRows.Count);
            }
            if (Msg.Question(confirmMessage) != DialogResult.Yes)
            {
                return;
            }
            #region Xác định loại tính toán

            // With no option checked the value is null, and each price is only rounded by LamTron.
            // The designer checks Tăng tiền by default.
            BangGiaKieuDieuChinh? kieuDieuChinh = radTangTien.Checked ? BangGiaKieuDieuChinh.TangTien
                : radGiamTien.Checked ? BangGiaKieuDieuChinh.GiamTien
                : radTangPT.Checked ? BangGiaKieuDieuChinh.TangPhanTram
                : radGiamPT.Checked ? BangGiaKieuDieuChinh.GiamPhanTram
                : (BangGiaKieuDieuChinh?)null;
            #endregion

            Cursor oldCursor = this.Cursor;

            // The flag stops g_AfterEdit from writing each changed price to the database one by
            // one. The finally block restores redraw, layout, cursor and the flag even if a
            // calculation throws.
            try
            {
                // Báo hệ thống bỏ qua sự kiện AfterEdit khi tính toán
                isUpdatingBulk = true;
                // Khóa vẽ UI trong lúc tính toán
                g.Redraw = false;
                this.Cursor = Cursors.WaitCursor;

                foreach (DataRow dr in targetRows)
                {
                    double dGiaGoc = Fields.ToDouble(dr["Gia1"]);
                    double dGiaMoi = kieuDieuChinh.HasValue
                        ? BangGiaDieuChinh.TinhGiaMoi(dGiaGoc, kieuDieuChinh.Value, giaTri)
                        : BangGiaDieuChinh.LamTron(dGiaGoc);

                    // EndEdit commits the value, so the row counts as modified for Save.
                    dr["Gia1"] = dGiaMoi;
                    dr.EndEdit();
                }
            }
            finally
            {
                g.Redraw = true;
                this.FormatGrid();
                this.Cursor = oldCursor;
                isUpdatingBulk = false;
            }

            Msg.Success(
                string.Format("Đã điều chỉnh giá cho {0:N0} mã hàng thành công. Vui lòng nhấn Lưu (F3) để lưu thay đổi.",
                    targetRows.Count));
        }

        /// <summary>
        /// Copying is only allowed while inserting and only once a source list is chosen.
        /// </summary>
        private void btnTaoMoi_Click(object sender, EventArgs e)
        {
            if (this.Mode != Status_Form.Insert)
            {
                Msg.Warning("Chỉ tạo từ bảng giá có sẵn khi thêm mới bảng giá (bấm Thêm trước).");
                return;
            }
            if (cboMaBGOld.IsEmpty)
            {
                Msg.Warning("Bạn phải chọn một bảng giá đã được tạo trước đó.\r\nNếu chưa có bảng giá nào được tạo bạn không sử dụng chức năng này.");
                return;
            }
            NewMode2();
        }

        /// <summary>
        /// The import form opens non-modally with the typed code. When it closes, a data-loading
        /// action with state Delete is sent through Entity.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            var f = new S00F_ImportBangGia(txtMaBG.Text);
            f.FormClosing += (ss, ee) => Entity.DispatchDataLoading(new DataLoadingAction() { State = FormEntityState.Delete });
            f.Show();
        }

        /// <summary>
        /// Acts only on a current row that has an item code, and only after confirmation.
        /// </summary>
        private void btnDeleteRow_Click(object sender, EventArgs e)
        {
            if (g.Row < 0 || string.IsNullOrEmpty(g.GetValueString("MaHang", ""))) return;
            if (string.IsNullOrEmpty(Convert.ToString(g[g.Row, "MaHang"]))) return;
            if (Msg.Question("Bạn có chắc muốn xóa dòng có mã [" + g[g.Row, "MaHang"] + "]") != DialogResult.Yes) return;
            // Removes the row from the grid only; no database call is made here.
            g.RemoveItem(g.Row);
        }

        /// <summary>
        /// The default flag is read from the checkbox in Save, not here.
        /// </summary>
        private void chkMaBGMacDinh_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Commits the audit entries queued by Save, then accepts all grid changes so the next
        /// GetChanges sees only later edits.
        /// </summary>
        protected override void AfterSave()
        {
            base.AfterSave();
            audit.CommitPending();
            g.Table?.AcceptChanges();
        }

        /// <summary>
        /// The base closing logic runs first. If it cancels the close, the batcher is kept because
        /// the form stays open.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The batcher is disposed after the base closing logic runs, unless closing was cancelled.
            base.OnFormClosing(e);
            if (!e.Cancel)
            {
                audit.Dispose();
            }
        }
    }
}
