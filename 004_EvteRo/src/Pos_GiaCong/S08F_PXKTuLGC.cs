/*
 * Builds and saves a stock-issue voucher from a processing order (lệnh gia công), shown in the
 * grid g with a header in Entity.dtInfo. The constructor sets the mode and the stored-procedure
 * loaders, and Setupform binds the lookups. The user picks a source order through btnTimLGC_Click
 * or a caller uses OnLoadLGC and FromLGC, and PopulateFromRef copies its header and lines into the
 * form. On save, BeforeSave runs the field checks and CheckCanhBao, whose remainder-lot choice is
 * kept in dtXuatHetLot. Save then writes the header and items, and DoXuatHetTrongLot uses that
 * table to write a second voucher of type XHH linked to this one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using TalriRo.Forms;
using PrineVo;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using static PrineVo.Views;
using EvteRo.LotDate;
using ValvaTix;
using System.Collections;
using static System.Windows.Forms.ListView;
using PrineVo.Controls;
using C1.Win.C1FlexGrid;
using Sydara.Lookup;
using EvteRo.Pos_Common;

using WelteRex;
using PrineVo.Controls.Attachment;
using PrineVo.Core;
using PrineVo.Module.Reports;
using PrineVo.Reports;
using OfficeOpenXml;


namespace EvteRo.Pos_GiaCong
{
    [MenuForm("lblS1001_PXKCongTrinh")]
    public partial class S08F_PXKTuLGC : SydaraFormChungTu
    {
        /// <summary>
        /// Hook that NewMode invokes after the system lists are populated, so a caller can prefill
        /// the new voucher, for example by calling FromLGC.
        /// </summary>
        public Action<S08F_PXKTuLGC> OnLoadLGC;
        /// <summary>
        /// Lot rows the user chose to issue in full in the ChonXuatHetLot dialog. Null or empty
        /// means no extra voucher is written. CheckCanhBao resets it at the start of each run.
        /// </summary>
        private DataTable dtXuatHetLot;

        /// <summary>
        /// Chains to the main constructor with an empty voucher ID and no copy, so the form opens
        /// in Add mode.
        /// </summary>
        public S08F_PXKTuLGC() : this("", false)
        {
        }

        /// <summary>
        /// A non-empty MaPhieu opens in ReadOnly mode unless copy is true. A copy keeps strID1 but
        /// opens in Add mode, and an empty MaPhieu always gives Add. Counter is assigned before
        /// InitializeComponent.
        /// </summary>
        public S08F_PXKTuLGC(string MaPhieu = "", bool copy = false)
        {
            Counter = ModCounter.XuatGiaCong;

            InitializeComponent();

            this.strID1 = MaPhieu;
            IsCopy = copy;
            this.Mode = !string.IsNullOrEmpty(this.strID1) && !IsCopy ? Status_Form.ReadOnly : Status_Form.Add;
            this.Entity.ID2ByCreateDate = true;
            // Both loaders are lambdas, so they read strID1 when they run, not when they are
            // built. @LoaiNX 1 matches the value that GetDataForSave stamps on the header and on
            // every line.
            entity.LoadInfoAction = () => { dtInfo = Db.FetchTable("S08S_GetDataInfo_NXCGC", "@ID1", SqlDbType.NVarChar, this.strID1, "@LoaiNX", SqlDbType.NVarChar, 1, "@lang", SqlDbType.NVarChar, lg); };
            entity.LoadItemAction = () => { dtItem = Db.FetchTable("S08S_GetDataItem_NXCGC", "@ID1", SqlDbType.NVarChar, this.strID1, "@LoaiNX", SqlDbType.NVarChar, 1, "@lang", SqlDbType.NVarChar, lg); };
        }

        /// <summary>
        /// Keeps the base toolbar and appends three buttons: add row, lot check and search for a
        /// processing order.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> list = base.GetToolbarButtons();

            list.Add(ButtonEvent.WithClick("btnAddRow", "Thêm dòng", BtnAddRow_Click));
            list.Add(ButtonEvent.WithClick("btnCheck", "Kiểm tra Lot", btnCheck_Click));            
            list.Add(ButtonEvent.WithClick("btnTimLGC", "Tìm lệnh gia công", btnTimLGC_Click));

            return list;
        }
        /// <summary>
        /// The field checks come first. CheckCanhBao returns true only when the user rejects the
        /// lot warning dialog, and that stops the save; otherwise the base check decides.
        /// </summary>
        protected override bool BeforeSave()
        {
            string msg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg))
            {
                Msg.Warning(msg);
                return false;
            }
            if (CheckCanhBao()) return false;
            return base.BeforeSave();
        }
        /// <summary>
        /// Deletion goes through PosGiaCongs.DeletePXK with both codes, and DoClose is handed over
        /// as the callback.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            PosGiaCongs.DeletePXK(this.strID1, this.txtID2.Text, DoClose);
        }

        /// <summary>
        /// The grid lot combo's parameters use the fixed warehouse PosThietLap.GC_KHONL, not
        /// cboKhoXuat. The lambda reads the current row's MaBienThe each time it runs, and
        /// cboMaHopDong is passed along as well.
        /// </summary>
        protected override void Setupform()
        {
            PosEditor.ComboMaster_MaKho(cboKhoXuat);
            PosEditor.ComboMaster_MaNV(cboMaNV);
            PosEditor.ComboMaster_MaNVLap(cboMaNVLap);
            PosEditor.ComboMaster_MaDA(cboMaDA);
            PosEditor.ComboMaster_MaHopDong(cboMaHopDong);
            PosEditor.ComboMaster_KhachHang(cboMaKH);
            PosEditor.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            PosEditor.ComboGrid_DVT(g, "TenDVT");
            PosEditor.ComboGrid_MaKho(g);
            PosEditor.ComboGrid_LotDateFromLenh(g, cbo =>
            {
                cbo.AddParams("@MaKho", SqlDbType.NVarChar, PosThietLap.GC_KHONL);
                cbo.AddParams("@MaHang", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaBienThe, g));
            }
            , cboMaHopDong);
        }

        private void SetDataControl()
        {
            atuAttachment.LoadChungTu(this.strID1);
        }

        /// <summary>
        /// cboMaNVLap stays disabled whatever IsEnable is, so the creator chosen in NewMode cannot
        /// be changed.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNV.Enabled = IsEnable;
            cboMaNVLap.Enabled = false;
            QuickButtonEnabled("btnAddRow", IsEnable);
        }



        /// <summary>
        /// Collects one message per failed check. firstControl keeps the first failing field in
        /// checking order: code 1, warehouse 3, date 2. Example: with the code filled but warehouse
        /// and date empty, focus goes to cboKhoXuat because it is checked before the date. An empty
        /// grid adds a message but never sets a focus target. An empty result means the data
        /// passed.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string msg = "";
            int firstControl = 0;
            if (txtID2.IsEmpty && txtID2.AllowEdit)//Mã phiếu nhập; an auto-numbered (read-only) box gets its number at the save
            {
                msg = "Chưa nhập mã phiếu.\r\n";
                firstControl = 1;
            }
            string checkMa = "";
            // IsValidNhapMa fills checkMa with the reason, which is appended after "Mã phiếu".
            if (txtID2.AllowEdit && !txtID2.IsValidNhapMa(ref checkMa))
            {
                msg += "Mã phiếu " + checkMa + "\r\n";
                if (firstControl == 0) firstControl = 1;
            }
            if (cboKhoXuat.IsEmpty)
            {
                msg += "Chưa chọn kho hàng.\r\n";
                if (firstControl == 0) firstControl = 3;
            }
            if (g.IsEmpty)
                msg += "Chưa nhập hàng hoá và giá.\r\n";

            if (dtpNgayHT.IsEmpty)
            {
                msg += "Ngày HT không được để trống.";
                if (firstControl == 0) firstControl = 2;
            }
            //Focus
            switch (firstControl)
            {
                case 1:
                    txtID2.Focus();
                    break;
                case 2:
                    dtpNgayHT.Focus();
                    break;
                case 3:
                    cboKhoXuat.Focus();
                    break;
            }
            return msg;
        }

        /// <summary>
        /// Stamps the header as LoaiNX 1, Huy 0 and LoaiCT XGC. Every row that DataUtil.CanAccess
        /// accepts gets this voucher's ID1 and the same 14-digit timestamp in Field5, taken once
        /// per save. A row with an empty MaKho falls back to the header warehouse.
        /// </summary>
        private void GetDataForSave()
        {
            var rowInfo = this.Entity.dtInfo.Rows[0];

            rowInfo["LoaiNX"] = 1;
            rowInfo["Huy"] = 0;
            rowInfo["LoaiCT"] = "XGC";
            string stKho = cboKhoXuat.SelectedValue;
            string lotDateSave = DateTime.Now.ToString("yyyyMMddHHmmss");
            foreach (DataRow row in g.Table.Rows)
            {
                if (DataUtil.CanAccess(row))
                {
                    row["ID1"] = this.strID1;
                    row["LoaiNX"] = 1;
                    row["Huy"] = 0;
                    if (string.IsNullOrEmpty(Fields.ToText(row["MaKho"], "")))
                    {
                        row["MaKho"] = stKho;
                    }
                    row["Field5"] = lotDateSave;
                }
            }
        }



        /// <summary>
        /// Order matters: the stamping must run before the two UpdateTable calls. The remainder
        /// voucher is written last, through the same DbExecutor.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();

            db.UpdateTable("select * from S08T_PhieuNXCFLGC_INFO", this.Entity.dtInfo);

            db.UpdateTable("select * from S08T_PhieuNXCFLGC_ITEM", this.Entity.dtItem);

            DoXuatHetTrongLot(db, Entity.dtItem);
        }

        /// <summary>
        /// Returns at once when no lots were chosen. Otherwise it clones the saved header into a
        /// new row with fresh ID1 and ID2 from Counter and type XHH. For each chosen lot it copies
        /// the matching line, found by MaBienThe and IdLot. A chosen lot with no matching line is
        /// skipped, but the new header is still written.
        /// </summary>
        private void DoXuatHetTrongLot(DbExecutor db, DataTable dtItem)
        {
            if (this.dtXuatHetLot == null || this.dtXuatHetLot.Rows.Count <= 0) return;

            DataTable dtXuat = Entity.dtInfo.Clone();

            DataRow dr = dtXuat.NewRow();
            dtXuat.Rows.Add(dr);

            DataUtil.CopyRow(Entity.dtInfo.Rows[0], dr, DataUtil.GetColumns(Entity.dtInfo));

            string id1 = Counter.GetID1(db);
            string id2 = Counter.GetID2(db);
            dr.SetValue(Cols.ID1, id1);
            dr.SetValue(Cols.ID2, id2);
            dr.SetValue(Cols.LoaiCT, "XHH");
            dr.SetValue(Cols.LoaiNX, 1);
            dr.SetValue(Cols.Huy, 0);
            dr.SetValue(Cols.GhiChu, "Xuất hết lô của phiếu xuất kho từ lệnh gia công " + txtID2.Text);
            DataTable dtXuatItem = dtItem.Clone();
            List<string> columns = DataUtil.GetColumns(dtItem);
            foreach (DataRow drConLai in dtXuatHetLot.Rows)
            {
                string maBT = drConLai.GetString(Cols.MaBienThe);
                string lotId = drConLai.GetString(Cols.IdLot);
                DataRow drXuatUnLot = DataUtil.SelectOne(dtItem, "MaBienThe='" + maBT + "' and IdLot = '" + lotId + "'");
                if(drXuatUnLot != null)
                {
                    DataRow drNew = dtXuatItem.NewRow();
                    dtXuatItem.Rows.Add(drNew);
                    DataUtil.CopyRow(drXuatUnLot, drNew, columns);
                    // The new line's quantity is the remaining quantity SLConLaiNew from the
                    // dialog table, rounded by NumUtils.Round3. It goes into both SoLuong and
                    // SoLuongM2.
                    double slNhap = TalriRo.NumUtils.Round3(drConLai.GetDouble("SLConLaiNew"));
                    drNew.SetValue(Cols.SoLuongM2, slNhap);
                    drNew.SetValue(Cols.SoLuong, slNhap);
                    drNew.SetValue(Cols.ID1, id1);
                    // The new line points back to this voucher through ID1Ref and ID2Ref. Its
                    // IDItemReft, MaDA and MaHopDong are cleared.
                    drNew.SetValue(Cols.ID1Ref, this.strID1);
                    drNew.SetValue(Cols.ID2Ref, txtID2.Text);
                    drNew.SetValue(Cols.IDItemReft, 0);
                    drNew.SetValue(Cols.LoaiNX, 1);
                    drNew.SetValue(Cols.Huy, 0);
                    drNew.SetValue(Cols.MaDA, "");
                    drNew.SetValue(Cols.MaHopDong, "");
                }
            }


            db.UpdateTable("select * from S08T_PhieuNXCFLGC_INFO", dtXuat);
            db.UpdateTable("select * from S08T_PhieuNXCFLGC_ITEM", dtXuatItem);

            // Records the link between this voucher (XGC) and the new one (XHH) using both codes
            // of each.
            TalriRo.DataFuncs.LinkChungTu.Save(db, "XGC", this.strID1, this.txtID2.Text, "XHH", id1, id2);

            // The counters are advanced only after both tables are written. ID2 is advanced by
            // dtpNgayLap's value.
            Counter.IncreID1(db);
            Counter.IncreID2(dtpNgayLap.Value, db);
        }


        protected override void FormatGrid()
        {
            // The standard format is applied first, then the order-group styling, then the styling
            // for supplementary rows.
            g.SetFormatGrid("");
            PosGiaCongs.FormatGroupLenh(g);
            PosGiaCongs.FormatRowBoSung(g);
        }

        /// <summary>
        /// Both totals are sums over every row of g.Table, ThanhTien for the amount and SoLuong for
        /// the quantity.
        /// </summary>
        protected override void TinhTongTien()
        {
            DataTable dt = g.Table;
            txtTongTien.NumValue = DataUtil.Sum_Col(dt, "ThanhTien");
            txtTongSL.NumValue = DataUtil.Sum_Col(dt, "SoLuong");
        }


        /// <summary>
        /// Sets the creator to the current user before SysList.Populate and the OnLoadLGC hook, so
        /// a prefill runs on a form that already has its defaults.
        /// </summary>
        protected override void   NewMode()
        {
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;

         

            PrineVo.Core.DataFuncs.SysList.Populate(this);
            OnLoadLGC?.Invoke(this);
            this.atuAttachment.LoadChungTu(this.strID1);
        }
        /// <summary>
        /// Loads the attachments and locks the voucher code.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
        }

        protected override void EditMode()
        {
            // The code cannot be edited once the voucher exists.
            txtID2.AllowEdit = false;
            
        }

        /// <summary>
        /// A new row takes the header warehouse and this voucher's ID1. Quantity, cost and amount
        /// start at zero, STTien is false, so the amount stays automatic, and LoaiNX is 1.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            g[e.Row, "MaKho"] = cboKhoXuat.SelectedValue;
            g[e.Row, "TenKho"] = cboKhoXuat.SelectedName;
            g[e.Row, "ID1"] = this.strID1;
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "GiaVon"] = 0;
            g[e.Row, "ThanhTien"] = 0;
            g[e.Row, "STTien"] = false;
            g[e.Row, Cols.LoaiNX] = 1;
        }

        /// <summary>
        /// Group (node) rows are ignored. A change to quantity, cost, lot or the square-metre
        /// quantity recalculates the amount. Example for a typed amount: with SoLuong 3 and GiaVon
        /// 10, typing 35 sets STTien, so later recalculations keep 35, while typing 30 changes
        /// nothing. STTien is never cleared here.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            if (g.Rows[e.Row].IsNode)
                return;
            var col = g.Cols[e.Col].Name;
            // Redraw is turned off during the update, and finally turns it back on even when an
            // exception was logged.
            this.g.Redraw = false;
            try
            {
                string maBT = CoreCols.GetString(Cols.MaHang, g);
                bool recalOrderInfo = false;
                if (CoreCols.Is("SoLuong", col) || CoreCols.Is("GiaVon", col))
                {
                    recalOrderInfo = true;
                }
                else if (CoreCols.Is("ThanhTien", col))
                {
                    if (Fields.ToDouble(g[g.Row, "ThanhTien"], 0) != CoreCols.GetDouble(Cols.SoLuong, g) * CoreCols.GetDouble(Cols.GiaVon, g))
                    {
                        g[g.Row, "STTien"] = 1;
                        TinhTongTien();

                        
                    }
                }
                else if (CoreCols.Is("SoLot", col) || CoreCols.Is("IdLot", col))
                {
                    recalOrderInfo = true;
                }
                // UpdateSoLuongM2 returns true when it changed the row for this column, and that
                // also triggers the amount update.
                if (PosGiaCongs.UpdateSoLuongM2(g, col))
                {
                    recalOrderInfo = true;
                }
                if (recalOrderInfo)
                {
                    CapNhatThanhTienRow();
                }


            }
            catch (Exception ex)
            {
                Msg.LogError(ex);

            }
            finally
            {
                this.g.Redraw = true;
            }


        }
        /// <summary>
        /// Amount is quantity times price on the current row, for example 2.5 times 40 gives 100,
        /// unless it was typed by hand (STTien), and the totals are then recalculated.
        /// </summary>
        private void CapNhatThanhTienRow()
        {
            double soLuong = Fields.ToDouble(g.GetValue(Cols.SoLuong), 0);
            double donGiaHaiSan = Fields.ToDouble(g.GetValue(Cols.GiaVon), 0);
            if (!Fields.ToBool(g[g.Row, "STTien"]))
                g[g.Row, Cols.ThanhTien] = soLuong * donGiaHaiSan;
            TinhTongTien();
        }

        /// <summary>
        /// Enter in the notes box moves the user to the first data cell of the grid.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }



        /// <summary>
        /// Fills the current grid row from the chosen lookup item. A null item does nothing. GiaVon
        /// takes the item's GiaBanSi column, and editing then moves to SoLuong.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;

            g.Editor.Text = Convert.ToString(dr.GetString("Code"));

            g[g.Row, "TenHang"] = dr.GetString("Name");
            g[g.Row, "MaHang"] = dr.GetString("MaHang");

            g[g.Row, "TenSize"] = dr.GetString("TenSize");

            g[g.Row, "TenMau"] = dr.GetString("TenMau");

            string dvt = dr.GetString("DVT");
            g[g.Row, "MaDVT"] = dvt;
            g[g.Row, "TenDVT"] = PosUIHelper.GetTenDVT(dvt);

            g[g.Row, "ID1"] = strID1;
            g[g.Row, "MaHang2"] = dr.GetString("MaBarCode");
            g[g.Row, "GiaVon"] = dr["GiaBanSi"];
            PosUIHelper.BindDVTCWBan(g, g.Row, dr);
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");
        }
        /// <summary>
        /// Imports into dtItem through SydaraFormImport, parses rows with OnReadExcel, and
        /// recalculates the totals when the import window closes.
        /// </summary>
        protected override void btnF7_Click(object sender, EventArgs e)
        {
            var form = new SydaraFormImport(g, this.entity.dtItem);
            form.OnReader += OnReadExcel;

            form.AfterClose += () => TinhTongTien();
            this.ShowImport(form);
        }
        void OnReadExcel(XlsxReader reader)
        {
            // Runs ProcessReader while UIBlock blocks the form.
            UIBlock.Block(this, () => ProcessReader(reader));
        }
        /// <summary>
        /// Runs on the UI thread through Invoke and first clears the grid. i starts at 1 and grows
        /// before each row, so the first row is seen as 2. Rows before the first header are
        /// skipped. A header row re-parses the column map and sets its warehouse to cboKhoXuat.
        /// After that a row can stop the import, be a group or ignored row, or become a new line
        /// with this ID1. FormatGrid always runs, but EndImport and the totals run only when no
        /// exception escaped.
        /// </summary>
        void ProcessReader(XlsxReader reader)
        {
            this.Invoke((MethodInvoker)delegate
            {
                ColPXK colPXK = new ColPXK();
                this.g.Redraw = false;
                try
                {
                    g.ClearRows();
                    DataTable dtDetail = g.Table;

                    var queue = reader.GetRows();
                    int i = 1;
                    bool isUpdateWhite = false;
                    while (queue.Count > 0)
                    {
                        ExcelRange colRow = queue.Dequeue();
                        i++;
                        if (colPXK.IsHeader(colRow, i))
                        {
                            colPXK = ColPXK.Parse(reader, colRow.Start.Row);
                            colPXK.Prepare();
                            colPXK.Kho = new LookupItem { Code = cboKhoXuat.SelectedValue, Name = cboKhoXuat.aaValueName };
                            isUpdateWhite = true;
                        }
                        else
                        {
                            if (!isUpdateWhite)
                            {
                                continue;
                            }
                            if (colPXK.ShouldStop(colRow, i))
                            {
                                break;
                            }
                            if (colPXK.IsGroup(colRow, i))
                            {
                                continue;
                            }
                            if (colPXK.Ignore(colRow, i))
                            {
                                continue;
                            }


                            DataRow dr = dtDetail.NewRow();
                            dr["ID1"] = this.strID1;
                            colPXK.UpdateRow(colRow, i, dr);
                            dtDetail.Rows.Add(dr);

                        }


                    }


                }
                finally
                {
                    FormatGrid();
                }
                colPXK.EndImport();
                TinhTongTien();
            });

        }

        private void cboCongThuc_SelectedIndexChanged(object sender, EventArgs e)
        {
            PosUIHelper.CboOnGridSelectedIndexChange(g, cboCongThuc, "CongThuc");
        }

        private void g_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            EvteRo.LotDate.LotDateHelper.ValidateLotDateNhap(g, e);
        }



        private void btnChonMaHang_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens a search over processing orders with stored procedure S08S_GetList_LGC_ConHang,
        /// fixed hidden filters Huy 0 and Type 1, and line details fetched per ID1. The window is
        /// modeless and owned by this form.
        /// </summary>
        private void btnTimLGC_Click(object sender, EventArgs e)
        {
            var reportMaster = ReportDef.New("")
                .WithStore("S08S_GetList_LGC_ConHang")
                .WithGrid("S08F_BKLenhGiaCong.g")
                .WithSystemParam(true, true, true, false)
                .ComboMaKH("MaKH", "Khách hàng")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng")
                .ComboKhoHang("MaKho", "Kho hàng")
                .ComboDuAn("MaDA", "Dự án")
                .ComboNVLapPhieu("NVLapPhieu", "N.Viên lập phiếu")
                .ComboChiNhanh("MaCN", "Chi nhánh")
                .ComboBoPhan("MaBP", "Bộ phận")
                .AddHidden("Huy", SqlDbType.Bit, 0)
                .AddHidden("Type",SqlDbType.Int, 1)
                ;
            var control = new SearchChungTu(new SearchRequest
            {
                ReportMaster = reportMaster,
                GridDetailName = "S08F_LenhGiaCong.g",
                GetDetail = (getParam, ID1) =>
                {
                    return Db.FetchTable("S08S_GetLenhGiaCongItem", "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, lg);
                },
                OnSelected = (ctx) =>
                {
                var id1 = ctx.ID1;
                var id2 = ctx.ID2;

                // The picked order's codes are stored as ID1Ref and ID2Ref on the header row
                // before its lines are loaded.
                this.Entity.dtInfo.Rows[0].SetValue(Cols.ID1Ref, id1);
                this.Entity.dtInfo.Rows[0].SetValue(Cols.ID2Ref, id2);
                this.DoSelectedItem(id1);
                }
            });

            control.Owner = this;
            control.Show();
        }

        /// <summary>
        /// Only id1 is used, and the two list parameters are ignored.
        /// </summary>
        public void FromLGC(string id1List, string id2List, string id1)
        {
            DoSelectedItem(id1);
        }

        void DoSelectedItem(string ID1)
        {
            // Loads the lines first, so the formatting and the totals cover the added rows.
            PopulateFromRef(ID1);
            this.FormatGrid();
            this.TinhTongTien();
        }

        void PopulateFromRef(string ID1)
        {
            var table0 = Db.QueryReturnTable("select * from dbo.S08T_LenhGiaCong_INFO where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);

            var dt = Db.FetchTable("S08S_TaoPXKTuLGC", "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, lg, "@Type", SqlDbType.NVarChar, 0);
            if (table0.Rows.Count > 0)
            {
                var dr0 = table0.Rows[0];
                txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, dr0);
                cboMaDA.SelectedValue = CoreCols.GetString(Cols.MaDA, dr0);
                cboMaHopDong.SelectedValue = CoreCols.GetString(Cols.MaHopDong, dr0);
                this.Entity.dtInfo.Rows[0].SetValue(Cols.ID1Ref, CoreCols.GetString(Cols.ID1, dr0));
                txtID2Ref.Text = CoreCols.GetString(Cols.ID2, dr0);

                string maKhach = CoreCols.GetString(Cols.MaKH, dr0);
                DataRow dr = DataUtil.FirstRow(DanhMucs.GetDataInfo_KhachHang(maKhach));
                if (dr != null)
                {
                    cboMaKH.SelectedValue = maKhach;
                    txtNguoiLienHe.Text = CoreCols.GetString(Cols.NguoiLienHe, dr);
                }
            }
            // ID, ID1 and ID2 are left out so that copied lines keep this voucher's identity
            // rather than the order's.
            var columnCopy = DataUtil.GetColumns(dt);
            columnCopy.Remove("ID");
            columnCopy.Remove("ID1");
            columnCopy.Remove("ID2");
            string id1_1 = this.strID1;
            string id1Ref = Entity.dtInfo.Rows[0].GetString(Cols.ID1Ref);
            string id2Ref = this.txtID2Ref.Text;
            // Lines are appended to whatever the grid already holds; the grid is not cleared
            // first.
            var deal = g.Table;
            string maKho = cboKhoXuat.SelectedValue;
            string tenKho = cboKhoXuat.aaValueName;
            foreach (DataRow row in dt.Rows)
            {
                string maHang = row.GetString(Cols.MaHang);

                double SL = row.GetDouble(Cols.SoLuong);
                double tien = 0;
                DataRow oRow = deal.NewRow();
                DataUtil.CopyRow(row, oRow, columnCopy);
                // The source column DVT becomes MaDVT, and MaHang is copied into MaBarCode and
                // MaHang2. IDItemReft keeps the source line's ID.
                oRow["MaDVT"] = row["DVT"];
                oRow[Cols.ID1Ref] = id1Ref;
                oRow[Cols.ID2Ref] = id2Ref;
                // Cost is zero, so the amount starts at zero, for example SL 5 times 0 gives 0.
                // The user must enter the price.
                oRow["GiaVon"] = tien;
                oRow["ThanhTien"] = 0;
                oRow["MaKho"] = maKho;
                oRow["TenKho"] = tenKho;
                oRow.SetValue(Cols.MaBarCode, maHang);
                oRow.SetValue(Cols.MaHang, maHang);
                oRow.SetValue(Cols.MaHang2, maHang);

                oRow["STTien"] = 0;
                oRow[Cols.ID1] = id1_1;
                oRow["IDItemReft"] = row.GetString(Cols.ID);
                oRow[Cols.SoLuong] = SL;

                oRow.SetValue(Cols.GiaVon, tien);

                oRow[Cols.ThanhTien] = SL * tien;

                deal.Rows.Add(oRow);

            }
        }



        /// <summary>
        /// Runs the lot check only to show its dialogs. The remainder choice is then dropped, so
        /// only the check run by BeforeSave feeds the save.
        /// </summary>
        private void btnCheck_Click(object sender, EventArgs e)
        {
            CheckCanhBao();
            dtXuatHetLot = null;
        }
        /// <summary>
        /// Returns true only when the warning dialog is closed without Yes. It returns false
        /// without checking when the code is empty, the grid has no rows or PosThietLap.IsCanhBao
        /// is off. Warnings take precedence. Otherwise the remainder dialog opens only if some lot
        /// being issued is left with a positive remainder at or below SLTonToiThieu or MinQty.
        /// Example: remainder 2 and minimum 5 qualifies.
        /// </summary>
        private bool CheckCanhBao()
        {
            if(dtXuatHetLot != null)
            {
                dtXuatHetLot = null;
            }
            if (txtID2.IsEmpty || g.Table == null || g.Table.Rows.Count <= 0 || !PosThietLap.IsCanhBao) return false;
       
            //check lots
            var diff = PosGiaCongs.ValidateXuatLotDateGiaCong(g, this.strID1);
            if (diff.HasWarn)
            {

                CanhBaoLotDateDialog form = new CanhBaoLotDateDialog(diff.dtWarn);
                if (form.ShowDialog() != DialogResult.Yes)
                {
                    return true;
                }
            }
            else if (diff.dtConLai != null && diff.dtConLai.Rows.Count > 0)
            {
                DataRow[] drs = diff.dtConLai.Select("SLXuatNew > 0 and SLConLaiNew > 0 and (SLConLaiNew <= SLTonToiThieu or SLConLaiNew <= MinQty)");
                if(drs.Length > 0)
                {
                    var frm = new ChonXuatHetLot(diff.dtConLai);
                    if (frm.ShowDialog() == DialogResult.Yes)
                    {
                        dtXuatHetLot = frm.Table;
                    }
                    return false;
                }
            }
            return false;
        }

        private void cboMaHopDong_aaItemChanged(object sender, EventArgs e)
        {
            // The project follows the chosen contract. The contract's delivery address fills
            // txtDcGiaoHang only while that box is empty, so typed text is kept.
            cboMaDA.SelectedValue = DanhMucs.GetMaDaFromHopDong(cboMaHopDong.SelectedValue);

            var drHopDong = cboMaHopDong.SelectedRow;
            if (txtDcGiaoHang.IsEmpty)
            {
                txtDcGiaoHang.Text = CoreCols.GetString(Cols.DcGiaoHang, drHopDong);
            }
        }
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            // Lists the Excel reports registered under the form name plus "_Excel". A code
            // containing "TongHop" goes to the master export, and any other code to the detail
            // export. Both get FillRowInfo to complete the header row.
            IEnumerable<ReportItem> reportItems = ReportUtils.LoadReports(Name + "_Excel");
            var listAct = new List<ButtonEvent>();

            foreach (var entry in reportItems)
            {
                listAct.Add(new ButtonEvent()
                {
                    Name = entry.Code,
                    Text = entry.Name,
                    Handler = (ctx) =>
                    {
                        if (entry.Code.Contains("TongHop"))
                        {
                            PosExportPXKTuLGC.DoExportPXKMaster(Entity.dtInfo, g.Table, FillRowInfo, true, entry.Code);
                        }
                        else
                        {
                            PosExportPXKTuLGC.DoExportPXKDetail(Entity.dtInfo, g.Table, FillRowInfo, true, entry.Code);
                        }
                    }
                });

            }
            ShowInAnMenu(listAct);
        }
        /// <summary>
        /// Copies the control values into Entity.dtInfo's first row, then adds the name and address
        /// columns to rowInfo's table and fills them. The customer name and address are set only
        /// when the customer lookup finds a row. DiaChiCT comes from the selected project row.
        /// </summary>
        void FillRowInfo(DataRow rowInfo)
        {
            DataTable tblInfo = rowInfo.Table;
            UIForms.GetDataFromControl(this, Entity.dtInfo.Rows[0]);
            tblInfo.AddColumn("DiaChiCT");
            tblInfo.AddColumn("TenDuAn");
            tblInfo.AddColumn("TenHopDong");
            tblInfo.AddColumn("TenKH");
            tblInfo.AddColumn("DiaChi");
            rowInfo["TenDuAn"] = cboMaDA.aaValueName;
            rowInfo["TenHopDong"] = cboMaHopDong.aaValueName;

            DataRow drKhach = DataUtil.FirstRow(DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue));
            if (drKhach != null)
            {
                rowInfo["TenKH"] = CoreCols.GetString(Cols.TenKH, drKhach);
                rowInfo["DiaChi"] = CoreCols.GetString(Cols.DiaChi, drKhach);
            }
            var drDA = cboMaDA.SelectedRow;
            CoreCols.SetValue("DiaChiCT", rowInfo, CoreCols.GetString("DiaChiCT", drDA));
            
        }

        private void cboKhoXuat_aaItemChanged(object sender, EventArgs e)
        {
            // The warehouse change is pushed into the grid rows by PosGiaCongs.BindMaKho.
            PosGiaCongs.BindMaKho(cboKhoXuat, g);
        }

        private void cboMaDA_aaItemChanged(object sender, EventArgs e)
        {
            // The project's contact fills txtNguoiLienHe only when a project row is selected and
            // the box is still empty.
            var drDuAn = cboMaDA.SelectedRow;
            if(drDuAn != null)
            {
                if (txtNguoiLienHe.IsEmpty)
                {
                    txtNguoiLienHe.Text = CoreCols.GetString("NguoiLienHe", drDuAn);
                }
            }

        }

        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            // A current row without MaBienThe, such as a blank one, is not deleted. After a
            // deletion the totals are recalculated.
            string maBT = CoreCols.GetString(Cols.MaBienThe, g);
            if (string.IsNullOrEmpty(maBT))
                return;
            g.CallDeleteRows(TinhTongTien);

        }
        private void BtnAddRow_Click(object sender, EventArgs e)
        {
            // The new row is placed under the current group by PosGiaCongs, which then calls
            // TinhTongTien.
            PosGiaCongs.AddNewRowUnderGroup(g, TinhTongTien);
        }
    }
}
