/*
 * Edits one voucher made of a header row (dtInfo) and item rows (dtItem) shown in grid g, keeps
 * row amounts and discounts consistent as cells change, and saves both tables to
 * S03T_HoaDonMua_INFO and S03T_HoaDonMua_ITEM. The constructor picks Add or ReadOnly mode and the
 * stored procedures used to read data, and Setupform binds the combos and grid columns to their
 * lookups. A cell edit runs g_AfterEdit, which calls CapNhatTienCK or CapNhatCK, then
 * CapNhatThanhTienRow, then PhanBoTienCKToGrid (which spreads the header discount in
 * txtCK/txtTienCKMaster over the rows), and finally TinhTongTien for the bottom totals. Saving
 * runs BeforeSave (CheckDataBeforeSave plus a positive-total check), then Save, which stamps the
 * rows through GetDataForSave before writing header and items.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using static PrineVo.Views;
using EvteRo;
using EvteRo.Lookup.Handlers;
using EvteRo.LotDate;
using EvteRo.Pos_Kho;
using EvteRo.Pos_XuatBan;
using C1.Win.C1FlexGrid;

namespace EvteRo.Pos_VanChuyen
{
    [MenuForm("lblLG_PhieuSuaChua")]
    public partial class LG_PhieuSuaChua : SydaraFormChungTu
    {
        /// <summary>
        /// Delegates with an empty voucher key and no copy flag, so the form opens in Add mode.
        /// </summary>
        public LG_PhieuSuaChua() : this("", false)
        {
        }

        public LG_PhieuSuaChua(string MaPhieu, bool copy)
        {
            InitializeComponent();
            this.strID1 = MaPhieu;
            IsCopy = copy;
            // Mode is Add when MaPhieu is empty or copy is true, otherwise ReadOnly; for example
            // ("", false) and ("X", true) give Add, while ("X", false) gives ReadOnly.
            Mode = string.IsNullOrEmpty(MaPhieu) || IsCopy ? Status_Form.Add : Status_Form.ReadOnly;
            Counter = ModCounter.PhieuSuaChua;

            Entity.ID2ByCreateDate = true;

            // Header and item rows are read through these two stored procedures, and Save writes
            // back to the matching S03T_HoaDonMua tables.
            entity.SqlGetInfo = "S03S_GetDataInfo_HoaDonMuaHang";
            entity.SqlGetItem = "S03S_GetDataItem_HoaDonMuaHang";
        }

        protected override List<ButtonEvent> GetToolbarButtons()
        {
            // The base toolbar is returned unchanged; buttons added here would appear on this form
            // only.
            List<ButtonEvent> ls = base.GetToolbarButtons();

            return ls;
        }

        public void SetLoaiCT(string LoaiCT)
        {
            txtLoaiCT.Text = LoaiCT;
        }

        private void LG_PhieuSuaChua_Load(object sender, EventArgs e)
        {
            // Only the on-screen type box gets "HDSC"; GetDataForSave writes "HDMSC" into the
            // header row's LoaiCT whatever this box shows.
            SetLoaiCT("HDSC");
        }
        #region protected override methods
        protected override bool PreEdit()
        {
            

            return base.PreEdit();
        }

        /// <summary>
        /// Each check that fails shows a warning and returns false before base.BeforeSave runs. The
        /// field check comes first, and a total of zero or less blocks saving, e.g. when discounts
        /// equal the goods amount.
        /// </summary>
        protected override bool BeforeSave()
        {
            //Kiểm tra dữ liệu nhập
            String sLoi = CheckDataBeforeSave();
            if (!String.IsNullOrEmpty(sLoi))
            {
                Msg.Warning(sLoi);
                return false;
            }

            //Kiểm tra tổng số tiền
            if (txtTongTien.NumValue <= 0)
            {
                Msg.Warning("Tổng tiền phải lớn hơn 0, bạn vui lòng kiểm tra lại.");
                return false;
            }

            return base.BeforeSave();
        }
        #endregion

        #region F5 F9
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // Passes the internal key strID1 and the visible code together, with DoClose as the
            // follow-up action.
            Logistics.DeletePhieuSuaChua(strID1, txtID2.Text, DoClose);
        }
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }
        #endregion

        #region setupform
        /// <summary>
        /// Binds header combos and the grid's item, warehouse, location, formula, vehicle-head and
        /// unit columns to their lookups. Choosing an item in the item column calls
        /// sfBarcode_aaItemSelected.
        /// </summary>
        protected override void Setupform()
        {
            cboMaKH.LookupKey = typeof(LookupNhaCungCap);
            cboMaKho.LookupKey = typeof(LookupKho);
            cboMaxe.LookupKey = typeof(LookupSoXe);
            LookupNhanVien.ComboMaster_MaNV(cboBuyer);
            cboMaBG.LookupKey = typeof(LookupBangGiaMua);
            cboThueSuat.LookupKey = typeof(LookupThueSuat);

            // Adds an empty choice so a voucher can have no payment term.
            cboMaKHTT.aaInsertRowNull = true;
            cboMaKHTT.LookupKey = typeof(LookupKHTT);

            //Ngày mặc định
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayTT.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
            dtpNgayHoaDon.Value = DateTime.Now;

            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);
            LookupGridViTriKho.ComboGrid_ViTriKho(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupDVTMaHang.ComboGrid_DVT(g, cCol.TenDVT);

            // The DonGia column is given an editor registered under this name, separate from the
            // lookups above.
            g.RegisterComboEditor(cCol.DonGia, "LookupLichSuGiaMuaDonGia");
        }

        private void SetDataControl()
        {
        }
        #endregion

        /// <summary>
        /// Exactly one of the two header discount fields is editable. With ApTheoTyLeCKMaster the
        /// user types the percentage and PhanBoTienCKToGrid derives the amount; otherwise the user
        /// types the amount and the percentage is derived.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            QuickButtonEnabled("btnTimHD", IsEnable);

            //Không cho nhập
            cboMaNVLap.Enabled = false;

            //Cấu hình hiển thị
            txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;

            //Cấu hình chi phí
            txtChiPhi.Visible = PosThietLap.QLChiPhiMuaHang;
        }

        #region save
        /// <summary>
        /// Collects every failing header check into one message, where an empty string means valid.
        /// iTep keeps the first failing group to focus: 1 code, 2 supplier or vehicle (both focus
        /// cboMaKH), 4 warehouse, 3 posting date. Example: empty code and empty warehouse give iTep
        /// 1, focus on txtID2, and both lines in the message.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            String sLoi = "";
            int iTep = 0;

            //Kiểm tra txtID2
            if (txtID2.IsEmpty)
            {
                sLoi = "Chưa nhập mã phiếu.\r\n";
                if (iTep == 0) iTep = 1;
            }

            string error = "";
            // Runs even when the code is empty, so an empty code can add two lines.
            if (!txtID2.IsValidNhapMa(ref error))
            {
                sLoi += "Mã phiếu " + error + "\r\n";
                if (iTep == 0) iTep = 1;
            }

            //Kiểm tra cboMaKH
            if (cboMaKH.IsEmpty)
            {
                sLoi += "Chưa chọn khách hàng.\r\n";
                if (iTep == 0) iTep = 2;
            }

            //Kiểm tra cboMaxe
            if (cboMaxe.IsEmpty)
            {
                sLoi += "Chưa chọn số xe.\r\n";
                if (iTep == 0) iTep = 2;
            }

            //Kiểm tra cboMaKho
            if (cboMaKho.IsEmpty)
            {
                sLoi += "Chưa chọn kho hàng.\r\n";
                if (iTep == 0) iTep = 4;
            }

            //Kiểm tra grid
            if (g.IsEmpty)
                sLoi += "Chưa nhập hàng hoá.\r\n";

            // Skips rows that CanAccess rejects and stops at the first row without MaKho or MaDVT,
            // so at most one grid message is added; these messages end without a line break. An
            // empty grid adds its line but moves no focus.
            foreach (DataRow iRow in dtItem.Rows)
            {
                if (!iRow.CanAccess())
                    continue;

                //Bắt buộc nhập kho hàng
                if (string.IsNullOrEmpty(Cols.GetString(iCol.MaKho, iRow)))
                {
                    sLoi += "Lưới dữ liệu chưa nhập kho hàng.";
                    break;
                }

                //Bắt buộc nhập ĐVT
                if (string.IsNullOrEmpty(Cols.GetString(Cols.MaDVT, iRow)))
                {
                    sLoi += "Lưới dữ liệu chưa nhập ĐVT.";
                    break;
                }
            }

            //Kiểm tra ngày HT
            if (dtpNgayHT.IsEmpty)
            {
                sLoi += "Ngày HT không được để trống.";
                if (iTep == 0) iTep = 3;
            }

            // Only the first failing group is focused; an iTep of 0 leaves focus where it is.
            switch (iTep)
            {
                case 1:
                    txtID2.Focus();
                    break;
                case 2:
                    cboMaKH.Focus();
                    break;
                case 3:
                    dtpNgayHT.Focus();
                    break;
                case 4:
                    cboMaKho.Focus();
                    break;
            }

            return sLoi;
        }

        /// <summary>
        /// Stamps the header as not cancelled with type "HDMSC", then writes the voucher key, Huy
        /// 0, and the header's warehouse and vehicle into every accessible row. Any per-row MaKho
        /// typed in the grid is replaced by the header warehouse.
        /// </summary>
        private void GetDataForSave()
        {
            CoreCols.SetValue(Cols.Huy, entity.drInfo, 0);

            CoreCols.SetValue(Cols.LoaiCT, entity.drInfo, "HDMSC");

            // The lot counter starts at 1, and each FillIdLotIfEmpty call returns the number for
            // the next row; lotTracker lives for this one save across all rows.
            int lot = 1;
            if (PosThietLap.IsQLLotDate)
            {
                var lotTracker = new Dictionary<string, string>();
                foreach (DataRow iRow in dtItem.Rows)
                {
                    if (!iRow.CanAccess()) continue;
                    iRow[cCol.ID1] = strID1;
                    iRow[cCol.Huy] = 0;
                    iRow[cCol.MaKho] = cboMaKho.SelectedValue;
                    iRow[cCol.MaXe] = cboMaxe.SelectedValue;
                    lot = LotDateHelper.FillIdLotIfEmpty(
                        iRow, lot, g.FindComboByColName(cCol.MaBienThe).DataSource, "HDM", lotTracker);
                }
            }
            else
            {
                foreach (DataRow iRow in dtItem.Rows)
                {
                    if (!iRow.CanAccess()) continue;
                    iRow[cCol.ID1] = strID1;
                    iRow[cCol.Huy] = 0;
                    iRow[cCol.MaXe] = cboMaxe.SelectedValue;
                    iRow[cCol.MaKho] = cboMaKho.SelectedValue;
                }
            }
        }

        protected override void Save(DbExecutor db)
        {
            // Must come before the writes so the item rows already carry strID1, the warehouse and
            // the vehicle.
            GetDataForSave();
            // Header is written before items, both through the same db executor passed in by the
            // base class.
            db.UpdateTable("select * from S03T_HoaDonMua_INFO", dtInfo);
            db.UpdateTable("select * from S03T_HoaDonMua_ITEM", dtItem);
        }
        #endregion

        #region FormatGrid
        protected override void FormatGrid()
        {
            g.SetFormatGrid("", 0);

            // Applies money formatting to the three bottom total fields.
            SydaraNumber.SetFormatThanhTien(txtTienHang, txtTienThue, txtTongTien);

            //Thiết lập CK hoá đơn mua
            if (!PosThietLap.CKHoaDonMua)
            {
                // When CKHoaDonMua is off the per-row discount columns are hidden, but their
                // values still enter the sums.
                g.Column(cCol.CK).Display(false);
                g.Column(cCol.TienCK).Display(false);
            }
        }
        #endregion

        public void GetData_DonDatHangMua(string MaDDH, string sID1 = "")
        {
            // Existing rows are cleared first, so loading an order replaces the items rather than
            // adding to them.
            Entity.ClearRows();
            //Load thông tin đơn đặt hàng
            DataTable header = Db.QueryReturnTable(@"Select * from S03T_DonDatHangMua_INFO where ID1 = @ID1", "@ID1", SqlDbType.NVarChar, MaDDH);
            // With no header row found, the supplier fields and references are left as they were
            // and the detail rows still load.
            if (header.Rows.Count > 0)
            {
                DataRow row = header.Rows[0];
                cboMaKH.SelectedValue = Fields.ToText(row["MaKH"]);
                txtDiaChi.Text = Convert.ToString(row["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(row["DienThoai"]);

                cboThueSuat.SelectedValue = Fields.ToText(row["ThueSuat"]);

                txtID1Ref.Text = CoreCols.GetString(Cols.ID1, row);
                txtID2Ref.Text = CoreCols.GetString(Cols.ID2, row);
            }

            // The detail query uses sID1 when given, else MaDDH, together with the form's
            // language.
            DataTable detail = Db.FetchTable("S03S_GetData_DonDatHangMua", "@ID1", SqlDbType.NVarChar, string.IsNullOrEmpty(sID1) ? MaDDH : sID1, "@lang", SqlDbType.NVarChar, lg);

            var cols = detail.GetColumns();
            // References are read after the header fill so each new row carries the order's ID1
            // and ID2.
            string id1Ref = txtID1Ref.Text;
            string id2Ref = txtID2Ref.Text;
            foreach (DataRow drMaster in detail.Rows)
            {
                DataRow newRow = dtItem.NewRow();
                newRow.CopyRow(drMaster, cols);

                // Every copied row takes the warehouse currently chosen in the header combo, not a
                // warehouse from the order.
                newRow[Cols.MaKho] = cboMaKho.SelectedValue;
                newRow[Cols.TenKho] = cboMaKho.SelectedName;
                drMaster.SetDvt(newRow);
                newRow[Cols.STTien] = 0;
                // The copied line total becomes the goods amount, and STTien 0 clears the
                // manual-total mark.
                newRow[Cols.TienHang] = newRow[Cols.ThanhTien];
                newRow[Cols.ID1Ref] = id1Ref;
                newRow[Cols.ID2Ref] = id2Ref;
                newRow[cCol.ID1] = strID1;
                
                dtItem.Rows.Add(newRow);
            }
        }

        /// <summary>
        /// Sends copies of both tables to the report named after the form. The header copy gets
        /// supplier, creator and driver display names from the combos, so dtInfo must hold at least
        /// one row.
        /// </summary>
        private void PrintBC()
        {
            DataSet data = new DataSet();
            DataTable table1 = dtItem.Copy();
            table1.TableName = "dtItem";
            DanhMucs.FillHangHoaExtra(table1);

            DataTable table = dtInfo.Copy();
            table.TableName = "dtInfo";
            table.AddColumn("TenKH");
            table.AddColumn("TenNVLap");
            table.AddColumn("TenTX");
            DataRow dr = table.Rows[0];
            dr["TenKH"] = (string)cboMaKH.aaValueName;
            dr["TenNVLap"] = (string)cboMaNVLap.aaValueName;
            dr["TenTX"] = (string)cboBuyer.aaValueName;

            data.Tables.Add(table);
            data.Tables.Add(table1);

            Reports.frmReport.ShowReport(this, data, this.Name);
        }

        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            // Creator and branch come from the logged-in user; SysList.Populate runs after these
            // are set.
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;

            SysList.Populate(this);
        }

        protected override void ReadOnlyMode()
        {
            SetDataControl();
            // The voucher code is locked once a voucher exists, in both read-only and edit mode.
            txtID2.AllowEdit = false;
        }

        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            dtpNgayLap.Focus();
        }
        #region Grid
        /// <summary>
        /// A new row takes the header vehicle and warehouse and the voucher key, starts with zero
        /// amounts, and then gets the default formula from BindCongThucMacDinh.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            g[e.Row, "MaXe"] = cboMaxe.SelectedValue;
            g[e.Row, cCol.MaKho] = cboMaKho.SelectedValue;
            g[e.Row, cCol.TenKho] = cboMaKho.SelectedName;
            g[e.Row, cCol.ID1] = strID1;
            g[e.Row, cCol.SoLuong] = 0;
            g[e.Row, "ChiPhi"] = 0;
            g[e.Row, cCol.DonGia] = 0;
            g[e.Row, cCol.STTien] = false;
            g[e.Row, cCol.ThanhTien] = 0;
            g.BindCongThucMacDinh();
        }

        /// <summary>
        /// Quantity, price and line total are read before any change. Quantity, price, ChiPhi and
        /// MaXe edits share one branch, and the CK, TienCK and ThanhTien edits each have their own.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            // Lay gia tri tren luoi
            String strsCol = g.Cols[e.Col].Name;
            Double Soluong = g[g.Row, cCol.SoLuong].ToDouble();
            Double dDonGia = g[g.Row, cCol.DonGia].ToDouble();
            Double dThanhtien = g[g.Row, cCol.ThanhTien].ToDouble();

            bool calcTotal = false;

            if (cCol.IsEqual(cCol.SoLuong, strsCol) ||
                cCol.IsEqual(cCol.DonGia, strsCol) ||
                cCol.IsEqual("ChiPhi", strsCol) ||
                cCol.IsEqual("MaXe", strsCol))
            {
                //Neu thoi don gia = 0 thi tu dong tinh gia theo tong tien / so luong
                if (dDonGia <= 0 && dThanhtien > 0 && Soluong > 0)
                {
                    // Fills a missing price from the row total, e.g. total 250000 over quantity 3
                    // gives 83333. In this case the row total and discount are not recomputed
                    // here.
                    dDonGia = Math.Round(dThanhtien / Soluong);
                    g[g.Row, cCol.DonGia] = dDonGia;
                }
                else
                {
                    // Discount amount first, then the row total, since CapNhatThanhTienRow
                    // subtracts the TienCK just written.
                    CapNhatTienCK(true);
                    CapNhatThanhTienRow();
                    calcTotal = true;
                }

                //Cập nhật lại phân bổ tiền CK
                if (PhanBoTienCKToGrid())
                {
                    calcTotal = true;
                }
            }

            if (cCol.IsEqual(cCol.CK, strsCol))
            {
                CapNhatTienCK(true);
                CapNhatThanhTienRow();
                calcTotal = true;
            }
            else if (cCol.IsEqual(cCol.TienCK, strsCol))
            {
                // Editing the discount amount derives the percentage; editing CK derives the
                // amount.
                CapNhatCK();
                CapNhatThanhTienRow();
                calcTotal = true;
            }
            else if (cCol.IsEqual(cCol.ThanhTien, strsCol))
            {
                //Neu thoi don gia = 0 thi tu dong tinh gia theo tong tien / so luong
                if (dDonGia <= 0 && dThanhtien > 0 && Soluong > 0)
                {
                    dDonGia = Math.Round(dThanhtien / Soluong);
                    g[g.Row, cCol.DonGia] = dDonGia;
                }

                // Marks a hand-entered total that differs from quantity × price, e.g. 3 × 10000
                // with a total of 28000 sets STTien to 1.
                if (dThanhtien != (Soluong * dDonGia)) //Cho phep nhap ngoai tru
                {
                    g[g.Row, cCol.STTien] = 1;
                }

                calcTotal = true;
            }

            //Cập nhật số lô hàng
            LotDateHelper.AfterEditNhap(g, strsCol, true, false);

            // The catch-weight helper can also request new totals, but it never clears a request
            // made above.
            bool flag = PosUIHelper.CW_GridAfterEdit(g, strsCol);
            if (flag)
            {
                calcTotal = flag;
            }

            // Totals are only rebuilt when some branch changed amounts.
            if (calcTotal)
            {
                TinhTongTien();
            }
        }

        /// <summary>
        /// Uses the catch-weight quantity when MoHinhGia is "0" or "1" and IsQLCatchWeight is on,
        /// otherwise SoLuong. TienCK = RoundSoTien(quantity × price × CK / 100), e.g. 4 × 50000 × 5
        /// / 100 = 10000.
        /// </summary>
        private double CapNhatTienCK(bool isSuaCK)
        {
            Double dCK = g[g.Row, cCol.CK].ToDouble();
            Double soLuong = 0;

            // Xét cho điều kiện khi có khai báo trọng lượng hay không khai báo
            string moHinhGia = CoreCols.GetString(cCol.MoHinhGia, g);
            Double soLuongCW = Cols.GetDouble(Cols.SoLuongCW, g);
            Double soLuongDB = Cols.GetDouble(Cols.SoLuong, g);

            if ((moHinhGia == "1" || moHinhGia == "0") && PosThietLap.IsQLCatchWeight)
            {
                soLuong = soLuongCW;
            }
            else
            {
                soLuong = soLuongDB;
            }

            Double dDonGia = g[g.Row, cCol.DonGia].ToDouble();

            Double dTienCK = NumUtils.RoundSoTien(soLuong * dDonGia * dCK / 100);
            g[g.Row, cCol.TienCK] = dTienCK;
            return dTienCK;
        }

        /// <summary>
        /// Reverse of CapNhatTienCK: CK = TienCK × 100 / (quantity × price), rounded to one
        /// decimal, e.g. 7500 × 100 / (3 × 50000) = 5.0. With a zero base the existing CK is kept
        /// and returned.
        /// </summary>
        private Double CapNhatCK()
        {
            Double dCK = g[g.Row, cCol.CK].ToDouble();
            Double soLuong = 0;

            // Xét cho điều kiện khi có khai báo trọng lượng hay không khai báo
            string moHinhGia = CoreCols.GetString(cCol.MoHinhGia, g);
            Double soLuongCW = Cols.GetDouble(Cols.SoLuongCW, g);
            Double soLuongDB = Cols.GetDouble(Cols.SoLuong, g);

            if ((moHinhGia == "1" || moHinhGia == "0") && PosThietLap.IsQLCatchWeight)
            {
                soLuong = soLuongCW;
            }
            else
            {
                soLuong = soLuongDB;
            }

            Double dDonGia = g[g.Row, cCol.DonGia].ToDouble();
            Double dTienCK = g[g.Row, cCol.TienCK].ToDouble();

            if ((soLuong * dDonGia) != 0)
            {
                Double dCKNew = Math.Round((dTienCK * 100) / (soLuong * dDonGia), 1);
                // Writes only when the value changed.
                if (dCK != dCKNew) g.SetValue(cCol.CK, dCKNew);
                dCK = dCKNew;
            }

            return dCK;
        }

        /// <summary>
        /// ThanhTien is the gross amount less both the row discount and the header share TienCK2,
        /// and TienHang is the gross amount. Example: 4 × 50000 − 10000 − 2000 gives 188000, with
        /// TienHang 200000.
        /// </summary>
        private void CapNhatThanhTienRow()
        {
            Double soLuong = 0;
            string moHinhGia = CoreCols.GetString(cCol.MoHinhGia, g);
            Double soLuongCW = Cols.GetDouble(Cols.SoLuongCW, g);
            Double soLuongDB = Cols.GetDouble(Cols.SoLuong, g);

            if ((moHinhGia == "1" || moHinhGia == "0") && PosThietLap.IsQLCatchWeight)
            {
                soLuong = soLuongCW;
            }
            else
            {
                soLuong = soLuongDB;
            }

            Double dDonGia = g[g.Row, cCol.DonGia].ToDouble();
            Double dTienCK = g[g.Row, cCol.TienCK].ToDouble();
            double tienCK2 = Cols.GetDouble("TienCK2", g);
            g[g.Row, cCol.ThanhTien] = (NumUtils.RoundSoTien(soLuong * dDonGia - dTienCK - tienCK2));
            g[g.Row, cCol.TienHang] = NumUtils.RoundSoTien(soLuong * dDonGia);
        }
        #endregion

        private void g_KeyDownEdit(object sender, KeyEditEventArgs e)
        {
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the description box moves into the first editable cell of g.
            if (e.KeyCode != Keys.Return) return;
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }

        private void cboThueSuat_aaItemSelected(object sender, EventArgs e)
        {
            // Tax depends on the chosen rate, so totals are rebuilt on each change.
            TinhTongTien();
        }

        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            try
            {
                // A cleared selection empties address and phone only; payment term, due date and
                // price list keep their values.
                DataRow selectedRow = cboMaKH.SelectedRow;
                if (selectedRow == null)
                {
                    txtDiaChi.Text = "";
                    txtDienThoai.Text = "";
                }
                else
                {
                    txtDiaChi.Text = Convert.ToString(selectedRow["DiaChi"]);
                    txtDienThoai.Text = Convert.ToString(selectedRow["DienThoai"]);
                    cboMaKHTT.SelectedValue = Fields.ToText(selectedRow[Cols.MaKHTT]);

                    //Tính ngày thanh toán
                    int soNgayTT = Fields.ToInt(selectedRow["DebtLimitDay"]);
                    // The due date counts from the creation date, e.g. DebtLimitDay 30 puts it 30
                    // days after dtpNgayLap.
                    dtpNgayTT.Value = dtpNgayLap.Value.AddDays(soNgayTT);

                    //Cập nhật bảng giá
                    string sMaBG = Fields.ToText(selectedRow["MaBG"]);
                    // A supplier without its own price list falls back to the first list.
                    if (string.IsNullOrEmpty(sMaBG))
                    {
                        cboMaBG.SelectFirstItem();
                    }
                    else
                    {
                        cboMaBG.SelectedValue = sMaBG;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while filling the fields is logged and the form stays open.
                LogError(ex);
            }
        }

        /// <summary>
        /// A null row does nothing. Otherwise code, name, item, size, colour, unit and catch-weight
        /// unit are copied into the current row of g.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
            {
            }
            else
            {
                String strBarCode = CoreCols.GetString(cCol.Code, dr);
                g.EditorText = strBarCode;

                CoreCols.SetValue(cCol.TenHang, g, CoreCols.GetString(cCol.Name, dr));
                CoreCols.SetValue(cCol.MaHang, g, CoreCols.GetString(cCol.MaHang, dr));
                CoreCols.SetValue(iCol.TenSize, g, CoreCols.GetString(iCol.TenSize, dr));
                CoreCols.SetValue(iCol.TenMau, g, CoreCols.GetString(iCol.TenMau, dr));
                dr.SetDvt(g);
                PosUIHelper.BindDVTCWBan(g, g.Row, dr);
				
                CoreCols.SetValue(iCol.MaHang2, g, dr[iCol.MaBarCode]);

                string moHinhGia = CoreCols.GetString(cCol.MoHinhGia, dr);
                g[g.Row, cCol.MoHinhGia] = moHinhGia;

                // The price and amounts are replaced only when GiaBanSi is above 0; otherwise the
                // row keeps what it had.
                if (CoreCols.GetDouble(cCol.GiaBanSi, dr) > 0)
                {
                    CoreCols.SetValue(cCol.DonGia, g, CoreCols.GetDouble(cCol.GiaBanSi, dr));
                    Double dDonGia = CoreCols.GetDouble(cCol.GiaBanSi, dr);
                    Double dSoLuong = CoreCols.GetDouble(Cols.SoLuong, g);

                    // A quantity of 0 becomes 1, so choosing an item at 12000 gives quantity 1 and
                    // amounts of 12000.
                    if (dSoLuong == 0)
                    {
                        dSoLuong = 1;
                    }

                    g[g.Row, cCol.SoLuong] = dSoLuong;
                    g[g.Row, cCol.DonGia] = dDonGia;
                    // Both discounts reset, so ThanhTien equals TienHang until PhanBoTienCKToGrid
                    // below applies the header share.
                    g[g.Row, cCol.TienCK] = 0;
                    g[g.Row, "TienCK2"] = 0;

                    if ((moHinhGia == "1" || moHinhGia == "0") && PosThietLap.IsQLCatchWeight)
                    {
                        Double dSoLuongCW = CoreCols.GetDouble(Cols.SoLuongCW, g);

                        if (dSoLuongCW == 0)
                        {
                            dSoLuongCW = 1;
                        }

                        g[g.Row, cCol.ThanhTien] = NumUtils.RoundSoTien(dSoLuongCW * dDonGia);
                        g[g.Row, cCol.TienHang] = NumUtils.RoundSoTien(dSoLuongCW * dDonGia);
                    }
                    else
                    {
                        g[g.Row, cCol.ThanhTien] = NumUtils.RoundSoTien(dSoLuong * dDonGia);
                        g[g.Row, cCol.TienHang] = NumUtils.RoundSoTien(dSoLuong * dDonGia);
                    }
                }
                // Warehouse is set from the item, then editing moves to the quantity cell before
                // the header discount is spread again.
                LookupKho.SetMaKho(g, g.EditorText, cboMaKho);
                g.StartEditAfterItemSelected(cCol.SoLuong);

                PhanBoTienCKToGrid();
            }
        }

        private void LG_PhieuSuaChua_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only Add and Edit ask for confirmation; answering anything but Yes cancels the
            // close.
            if ((Mode == Status_Form.Add | Mode == Status_Form.Edit))
            {
                if (Msg.QuestionClose() != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
            }
        }

        private void g_StartEdit(object sender, RowColEventArgs e)
        {
        }

        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            // Nothing is deleted unless the current row is past the header and has a MaBienThe.
            if (g.Row <= 0 || String.IsNullOrEmpty(g.GetValueString(cCol.MaBienThe, ""))) return;
            if (String.IsNullOrEmpty(Convert.ToString(g[g.Row, cCol.MaBienThe]))) return;
            g.CallDeleteRows(
                delegate()
                {
                    // Runs after the deletion so the header discount is spread over the remaining
                    // rows.
                    PhanBoTienCKToGrid();
                }
                );
        }

        private void g_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            // Every grid edit is checked against the lot and date rules before it is accepted.
            LotDateHelper.ValidateLotDateNhap(g, e);
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            // The export table is built from the header with date parts and the amount in words.
            DataTable table = ExportTableBuilder.WithInfo(Entity.dtInfo)
                                                .WithNgayThangNam()
                                                .WithTienBangChu()
                                                .Build();

            ShowExport(table);
        }

        private void txtCK_Validated(object sender, EventArgs e)
        {
            // Amount from percentage, e.g. goods 1000000 at 5 gives 50000. The total discount is
            // then the row TienCK sum plus this header amount.
            txtTienCKMaster.NumValue = txtTienHang.NumValue * txtCK.NumValue / 100 ;
            PhanBoTienCKToGrid();

            double tienCK1 = dtItem.Sum_Col(cCol.TienCK);
            txtTienCK.NumValue = tienCK1 + txtTienCKMaster.NumValue;
        }

        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            // Percentage rounded to a whole number, e.g. 33000 of 1000000 gives 3.3, shown as 3.
            txtCK.NumValue = Math.Round(txtTienCKMaster.NumValue * 100 / txtTienHang.NumValue);
            PhanBoTienCKToGrid();

            double tienCK1 = dtItem.Sum_Col(cCol.TienCK);
            txtTienCK.NumValue = tienCK1 + txtTienCKMaster.NumValue;
        }

        /// <summary>
        /// Returns false only when g has no rows; otherwise the rows are updated and the result is
        /// true. When no accessible row has goods above 0, both header discount fields are reset to
        /// 0 first.
        /// </summary>
        private bool PhanBoTienCKToGrid()
        {
            if (g.Rows.Count > 0)
            {
                int hangHoa = 0;
                foreach (DataRow row in dtItem.Rows)
                {
                    if (!row.CanAccess()) continue;
                    if (Cols.GetDouble(Cols.TienHang, row) > 0)
                    {
                        hangHoa++;
                    }
                }
                //Neu khong phai hang hoa thi khong tinh ck
                if (!(hangHoa > 0))
                {
                    txtCK.NumValue = 0;
                    txtTienCKMaster.NumValue = 0;
                }

                double ckNew = 0;

                // In percentage mode txtCK is used as typed. Otherwise the percentage is the
                // header amount over the summed TienHang, rounded to a whole number and written
                // back to txtCK; the header amount keeps what was typed.
                if (PosThietLap.ApTheoTyLeCKMaster)
                {
                    ckNew = txtCK.NumValue;
                }
                else
                {
                    double tienHang = dtItem.Sum_Col(Cols.TienHang);
                    ckNew = tienHang == 0 ? 0 : Math.Round(txtTienCKMaster.NumValue / tienHang * 100);

                    txtCK.NumValue = ckNew;
                }

                // Drawing is turned off during the row loop and back on in finally, so an
                // exception cannot leave g undrawn.
                g.Redraw = false;
                try
                {
                    foreach (DataRow row in dtItem.Rows)
                    {
                        if (!row.CanAccess()) continue;
                        // Only rows with goods above 0 get CK2 and TienCK2 = round(TienHang × ck /
                        // 100). Example: rows of 600000 and 400000 at 5 get 30000 and 20000, and
                        // ThanhTien becomes TienHang − TienCK − TienCK2.
                        if (Cols.GetDouble(Cols.TienHang, row) > 0)
                        {
                            row[cCol.CK2] = ckNew;
                            double tienCK2 = 0;

                            tienCK2 = Math.Round(Cols.GetDouble(Cols.TienHang, row) * ckNew / 100, 0);
                            row["TienCK2"] = tienCK2;

                            double tienHang = Cols.GetDouble(Cols.TienHang, row);
                            double tienCK = Cols.GetDouble(Cols.TienCK, row);
                            Cols.SetValue(Cols.ThanhTien, row, NumUtils.RoundSoTien(tienHang - tienCK - tienCK2));
                        }
                    }

                    if (PosThietLap.ApTheoTyLeCKMaster)
                    {
                        // In percentage mode the header amount becomes the sum of the rounded row
                        // shares, so it matches what the rows carry.
                        double tienCK2 = dtItem.Sum_Col("TienCK2");
                        txtTienCKMaster.NumValue = tienCK2;
                    }
                }
                finally
                {
                    g.Redraw = true;
                }

                return true;
            }
            return false;
        }

        protected override void TinhTongTien()
        {
            try
            {
                // When the goods sum is 0, row amounts are first rebuilt from quantity × price and
                // the sum is taken again.
                double dTienHang = dtItem.Sum_Col(Cols.TienHang);
                double dThanhTien = dtItem.Sum_Col(Cols.ThanhTien);
                if (dTienHang == 0)
                {
                    TinhLaiTienHang();
                    dTienHang = dtItem.Sum_Col(Cols.TienHang);
                }

                txtTienHang.NumValue = dTienHang;

                double tienThue = 0;
                if (!cboThueSuat.IsEmpty)
                {
                    // The rate is parsed from the combo's display name, defaulting to 0. With
                    // VATTruocCK it applies to goods before discounts, otherwise to the line
                    // totals after them.
                    double thueSuat = Fields.ToDouble(cboThueSuat.aaValueName, 0);
                    if (PosThietLap.VATTruocCK)
                    {
                        tienThue = dTienHang * thueSuat / 100;
                    }
                    else
                    {
                        tienThue = dThanhTien * thueSuat / 100;
                    }
                }
                txtTienThue.NumValue = tienThue;

                //Tính tổng tiền CK
                var tienCk1 = dtItem.Sum_Col(Cols.TienCK);
                txtTienCK.NumValue = tienCk1 + txtTienCKMaster.NumValue;

                double chiPhi = dtItem.Sum_Col("ChiPhi");
                txtChiPhi.NumValue = chiPhi;

                // Example: goods 1000000, row discount 20000, header 50000, line totals 930000 at
                // 10% after discount give tax 93000 and a total of 1000000 + 93000 + 0 − 70000 =
                // 1023000.
                txtTongTien.NumValue = (dTienHang + tienThue + chiPhi) - txtTienCK.NumValue;
            }
            catch (Exception ex)
            {
                // A failure is logged, and fields set before it keep their new values.
                LogError(ex);
            }
        }

        private void TinhLaiTienHang()
        {
            // Only accessible rows whose TienHang is 0 are filled, so amounts already set are
            // kept.
            foreach (DataRow row in dtItem.Rows)
            {
                if (row.CanAccess() &&
                    Cols.GetDouble(iCol.TienHang, row) == 0)
                {
                    row[iCol.TienHang] = NumUtils.RoundSoTien(
                        Cols.GetDouble(iCol.SoLuong, row) * 
                        Cols.GetDouble(iCol.DonGia, row));
                }
            }
        }

        private void cboMaKHTT_aaItemChanged(object sender, EventArgs e)
        {
            var selectedRow = cboMaKHTT.SelectedRow;
            // A cleared term leaves the due date unchanged; otherwise it is the creation date plus
            // SoNgayTT days.
            if (selectedRow != null)
            {
                var soNgayTT = Fields.ToInt(Cols.GetString(Cols.SoNgayTT, selectedRow));
                dtpNgayTT.Value = dtpNgayLap.Value.AddDays(soNgayTT);
            }
        }

        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            // Ignored when the combo is empty while F4 is enabled, or when there is no header row.
            if ((cboMaKho.IsEmpty && BtnF4Enabled) ||
                dtInfo == null ||
                !(dtInfo.Rows.Count > 0))
            {
                return;
            }

            var oldKho = Cols.GetString(Cols.MaKho, dtInfo.Rows[0]);
            // Reselecting the warehouse already stored in the header row does nothing; only a real
            // change reaches ProcessChangeKho, which also gets IsNewForm.
            if (Cols.Is(oldKho, cboMaKho.SelectedValue)) return;

            PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }
    }
}
