/*
 * A document-entry form that edits one header record in dtInfo and its item rows in dtItem, keeps
 * row amounts and header totals in step, and writes both tables to S03T_HoaDonMua_INFO and
 * S03T_HoaDonMua_ITEM. The constructor wires the event handlers on g and picks the mode, and
 * Setupform binds the header and column lookups. Each cell edit runs g_AfterEdit, which recomputes
 * that row, spreads the header CK amount over all rows through PhanBoTienCKToGrid, and refreshes
 * the footer boxes through TinhTongTien. Saving runs BeforeSave (validation), then PrepareSaveData
 * (stamps rows), then Save. The PosThietLap flags are read throughout and decide which quantity,
 * which CK input and which tax base apply.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_Kho;
using EvteRo.Pos_VanChuyen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_VanChuyen
{
    [PrineVo.MenuForm("lblLG_PhieuSuaChua", Title = "Phiếu sửa chữa")]
    public partial class LG_PhieuSuaChua : PrineVo.Forms.SydaraChungTu
    {
        /// <summary>
        /// Opens an empty form: the empty key with copy false resolves Mode to NewMode in the main
        /// constructor.
        /// </summary>
        public LG_PhieuSuaChua()
            : this("", false)
        {
        }

        /// <summary>
        /// MaPhieu becomes strID1. copy true opens a new document even when a key is given.
        /// </summary>
        public LG_PhieuSuaChua(string MaPhieu, bool copy)
        {
            InitializeComponent();
            // The handlers are attached only after InitializeComponent, because g must already be
            // configured. AfterEdit drives all recalculation, and AfterAddRow seeds defaults into
            // new rows.
            g.StartEdit += new EventHandler<FlatEditEventArgs>(g_StartEdit);
            g.AfterEdit += new EventHandler<FlatEditEventArgs>(g_AfterEdit);
            g.ValidateEdit += new EventHandler<FlatValidateEditEventArgs>(g_ValidateEdit);
            g.KeyDownEdit += new EventHandler<FlatKeyEditEventArgs>(g_KeyDownEdit);
            g.AfterAddRow += new EventHandler<FlatEditEventArgs>(g_AfterAddRow);

            strID1 = MaPhieu;
            IsCopy = copy;
            // Worked cases: ("X", false) gives ReadOnly; ("X", true) gives NewMode; ("", false)
            // gives NewMode.
            Mode = !string.IsNullOrEmpty(MaPhieu) && !IsCopy ? Status_Form.ReadOnly : Status_Form.NewMode;
            Counter = ModCounter.PhieuSuaChua;
            Entity.ID2ByCreateDate = true;
            // Info and item loading use these procedure names, while Save writes to the
            // S03T_HoaDonMua tables.
            entity.SqlGetInfo = "S03S_GetDataInfo_HoaDonMuaHang";
            entity.SqlGetItem = "S03S_GetDataItem_HoaDonMuaHang";
        }

        protected override List<ButtonEvent> GetToolbarButtons()
        {
            return base.GetToolbarButtons();
        }

        /// <summary>
        /// Public so callers can replace the text shown in txtLoaiCT.
        /// </summary>
        public void SetLoaiCT(string LoaiCT)
        {
            txtLoaiCT.Text = LoaiCT;
        }

        private void LG_PhieuSuaChua_Load(object sender, EventArgs e)
        {
            // Only the displayed text is set here. The LoaiCT value stored in drInfo is written
            // separately in GetDataForSave.
            SetLoaiCT("HDSC");
        }

        protected override bool PreEdit()
        {
            return base.PreEdit();
        }

        protected override bool BeforeSave()
        {
            // A non-empty message cancels the save by returning false. CheckDataBeforeSave has
            // already moved focus to the first failing field.
            String strWarning = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(strWarning))
            {
                Msg.Warning(strWarning);
                return false;
            }

            // The total must be strictly positive. For example, a row CK amount plus the header CK
            // amount larger than TienHang plus tax drives TongTien to zero or below and blocks
            // saving.
            if (txtTongTien.NumValue <= 0)
            {
                Msg.Warning("Tổng tiền phải lớn hơn 0, bạn vui lòng kiểm tra lại.");
                return false;
            }

            return base.BeforeSave();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // F5 deletes by both strID1 and the code shown in txtID2, and passes DoClose as the
            // callback.
            Logistics.DeletePhieuSuaChua(strID1, txtID2.Text, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }


        protected override void Setupform()
        {
            // Header lookups must be bound before any value is assigned to these combos, for
            // example in NewMode or in cboMaKH_aaItemSelected.
            cboMaKH.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupNhaCungCap);
            cboMaKho.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKho);
            cboMaxe.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupSoXe);
            EvteRo.Lookup.Handlers.LookupNhanVien.ComboMaster_MaNV(cboBuyer);
            cboMaBG.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupBangGiaMua);
            cboThueSuat.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupThueSuat);

            // aaInsertRowNull adds an empty choice, so cboMaKHTT can be left unset.
            cboMaKHTT.aaInsertRowNull = true;
            cboMaKHTT.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKHTT);
            // All four date boxes start at the current date and time.
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayTT.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
            dtpNgayHoaDon.Value = DateTime.Now;
            // Choosing an item code in g calls back into sfBarcode_aaItemSelected. The following
            // calls register combo editors for the other columns.
            EvteRo.Lookup.Handlers.LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            EvteRo.Lookup.Handlers.LookupKho.ComboGrid_MaKho(g);
            EvteRo.Lookup.Handlers.LookupGridViTriKho.ComboGrid_ViTriKho(g);
            EvteRo.Lookup.Handlers.LookupCongThuc.ComboGrid_CongThuc(g);
            EvteRo.Lookup.Handlers.LookupGridDauXe.ComboGrid_DauXe(g);
            EvteRo.Lookup.Handlers.LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            g.RegisterComboEditor("DonGia", "LookupLichSuGiaMuaDonGia");
        }

        //Set Data for Control
        private void SetDataControl()
        {
        }

        protected override void SetEnableControl(bool IsEnable)
        {
            // The two CK inputs are mutually exclusive. With ApTheoTyLeCKMaster on, only the
            // percentage txtCK is editable; with it off, only the amount txtTienCKMaster is.
            // cboMaNVLap stays disabled in both modes.
            QuickButtonEnabled("btnTimHD", IsEnable);
            cboMaNVLap.Enabled = false;
            txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;
            // txtChiPhi is shown only when QLChiPhiMuaHang is on. TinhTongTien still adds the
            // ChiPhi column into the total when the box is hidden.
            txtChiPhi.Visible = PosThietLap.QLChiPhiMuaHang;
        }

        private String CheckDataBeforeSave()
        {
            // Messages accumulate, so one save attempt reports every problem. iKindFocus keeps
            // only the first failing section. Example: vehicle missing and date empty gives
            // iKindFocus 2, so focus goes to cboMaKH, not dtpNgayHT.
            String sError = "";
            int iKindFocus = 0;


            if (txtID2.IsMissingID2)
            {
                sError = "Chưa nhập mã phiếu.\r\n";
                if (iKindFocus == 0)
                    iKindFocus = 1;
            }

            String strTemp = "";
            // IsValidNhapMa fills strTemp with the reason text that is appended after "Mã phiếu".
            if (!txtID2.IsValidNhapMa(ref strTemp))
            {
                sError += "Mã phiếu " + strTemp + "\r\n";
                if (iKindFocus == 0)
                    iKindFocus = 1;

            }



            // Both the cboMaKH and cboMaxe checks use code 2, so a missing vehicle also puts focus
            // on cboMaKH.
            if (cboMaKH.IsEmpty)
            {
                sError += "Chưa chọn khách hàng.\r\n";
                if (iKindFocus == 0)
                    iKindFocus = 2;
            }
            if (cboMaxe.IsEmpty)
            {
                sError += "Chưa chọn số xe.\r\n";
                if (iKindFocus == 0)
                    iKindFocus = 2;
            }
            if (cboMaKho.IsEmpty)
            {
                sError += "Chưa chọn kho hàng.\r\n";
                if (iKindFocus == 0)
                    iKindFocus = 4;
            }
            // An empty g adds a message but sets no focus code.
            if (g.IsEmpty)
                sError += "Chưa nhập hàng hoá.\r\n";
            // Rows rejected by CanAccess are skipped. The loop stops at the first row missing
            // MaKho or MaDVT, so at most one grid message is added. These messages end without a
            // line break.
            foreach (DataRow dr in dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr))
                    continue;
                if (string.IsNullOrEmpty(CoreCols.GetString("MaKho", dr)))
                {
                    sError += "Lưới dữ liệu chưa nhập kho hàng.";
                    break;
                }
                if (string.IsNullOrEmpty(CoreCols.GetString(Cols.MaDVT, dr)))
                {
                    sError += "Lưới dữ liệu chưa nhập ĐVT.";
                    break;
                }
            }
            if (dtpNgayHT.IsEmpty)
            {
                sError += "Ngày HT không được để trống.";
                if (iKindFocus == 0)
                    iKindFocus = 3;
            }

            // Code 0 means only the grid checks failed, or nothing failed, and focus is left where
            // it is.
            switch (iKindFocus)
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
            return sError;
        }

        #region save data
        protected override void PrepareSaveData()
        {
            // Runs before Save, so the header and rows are stamped before UpdateTable sends them.
            GetDataForSave();
        }

        private void GetDataForSave()
        {
            // Every save resets Huy to 0 and sets the header LoaiCT to "HDMSC".
            CoreCols.SetValue(Cols.Huy, entity.drInfo, 0);
            CoreCols.SetValue(Cols.LoaiCT, entity.drInfo, "HDMSC");

            // rowi carries through FillIdLotIfEmpty: each call returns the next counter value.
            // idLotDic is shared across all rows, so lot IDs generated in one save keep advancing
            // and are not reused.
            int rowi = 1;

            if (PosThietLap.IsQLLotDate)
            {
                Dictionary<string, string> idLotDic = new Dictionary<string, string>();
                foreach (DataRow drItem in dtItem.Rows)
                {
                    if (!DataUtil.CanAccess(drItem)) continue;
                    // Both branches overwrite ID1, Huy, MaKho and MaXe on every accessible row
                    // with the header values. Any per-row MaKho edited in g is therefore replaced
                    // by cboMaKho at save time.
                    drItem["ID1"] = strID1;
                    drItem["Huy"] = 0;
                    drItem["MaKho"] = cboMaKho.SelectedValue;
                    drItem["MaXe"] = cboMaxe.SelectedValue;
                    rowi = EvteRo.LotDate.LotDateHelper.FillIdLotIfEmpty(drItem, rowi, g.FindComboByColName("MaBienThe").DataSource, "HDM", idLotDic);
                }
            }
            else
            {
                foreach (DataRow drItem in dtItem.Rows)
                {
                    if (!DataUtil.CanAccess(drItem)) continue;
                    drItem["ID1"] = strID1;
                    drItem["Huy"] = 0;
                    drItem["MaXe"] = cboMaxe.SelectedValue;
                    drItem["MaKho"] = cboMaKho.SelectedValue;
                }
            };
        }

        /// <summary>
        /// Info is written before items, both through the same db executor. Each select text names
        /// the target table for UpdateTable.
        /// </summary>
        protected override void Save(WelteRex.DbExecutor db)
        {
            //Lưu thông tin chỉnh sửa table Info vào db
            db.UpdateTable("select * from S03T_HoaDonMua_INFO", dtInfo);
            //Lưu thông tin chỉnh sửa table Item vào db
            db.UpdateTable("select * from S03T_HoaDonMua_ITEM", dtItem);
        }
        #endregion

        protected override void FormatGrid()
        {
            g.SetFormatGrid();
            // Only these three footer boxes get the money format here.
            SydaraNumber.SetFormatThanhTien(new[] { txtTienHang, txtTienThue, txtTongTien });

            // When CKHoaDonMua is off, the CK and TienCK columns are hidden but still summed by
            // TinhTongTien.
            if (!PosThietLap.CKHoaDonMua)
            {
                g.Column("CK").Display(false);
                g.Column("TienCK").Display(false);
            }
        }

        public void GetData_DonDatHangMua(string MaDDH, string sID1 = "")
        {
            // Clears the current rows first, so importing an order replaces the existing lines
            // instead of adding to them.
            Entity.ClearRows();
            DataTable dtShip = Db.QueryReturnTable(@"Select * from S03T_DonDatHangMua_INFO where ID1 = @ID1", "@ID1", SqlDbType.NVarChar, MaDDH);
            // With no matching order header, the header fields keep their values and the ref boxes
            // stay unchanged. The item rows are still fetched.
            if (dtShip.Rows.Count > 0)
            {
                DataRow dr = dtShip.Rows[0];
                cboMaKH.SelectedValue = Fields.ToText(dr["MaKH"]);
                txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
                cboThueSuat.SelectedValue = Fields.ToText(dr["ThueSuat"]);
                txtID1Ref.Text = CoreCols.GetString(Cols.ID1, dr);
                txtID2Ref.Text = CoreCols.GetString(Cols.ID2, dr);
            }

            // Each fetched row becomes one new dtItem row, copied over the fetched table's
            // columns.
            DataTable dtGoodsByShip = Db.FetchTable("S03S_GetData_DonDatHangMua", "@ID1", SqlDbType.NVarChar, MaDDH, "@lang", SqlDbType.NVarChar, lg);
            List<string> columns = DataUtil.GetColumns(dtGoodsByShip);
            string ID1Ref = txtID1Ref.Text;
            string ID2Ref = txtID2Ref.Text;
            foreach (DataRow drGoodsByShip in dtGoodsByShip.Rows)
            {
                DataRow drNew = dtItem.NewRow();
                DataUtil.CopyRow(drGoodsByShip, drNew, columns);
                // The header warehouse overrides the order's warehouse on every imported row.
                drNew["MaKho"] = cboMaKho.SelectedValue;
                drNew["TenKho"] = cboMaKho.SelectedName;
                PosUIHelper.SetDvt(drGoodsByShip, drNew, "DVT");

                drNew["STTien"] = 0;
                // The imported ThanhTien becomes TienHang. STTien is reset to 0. Totals are not
                // recomputed here.
                drNew["TienHang"] = drNew["ThanhTien"];
                drNew["ID1Ref"] = ID1Ref;
                drNew["ID2Ref"] = ID2Ref;
                drNew[Cols.ID1] = strID1;
                dtItem.Rows.Add(drNew);
            }
        }

        private void PrintBC()
        {
            // Copies of dtInfo and dtItem are passed to the report, so the added name columns
            // never reach the form's own tables.
            DataSet ds = new DataSet();

            DataTable dt = dtItem.Copy();
            dt.TableName = "dtItem";
            DanhMucs.FillHangHoaExtra(dt);

            DataTable dtNew = dtInfo.Copy();
            dtNew.TableName = "dtInfo";
            DataUtil.AddColumn(dtNew, "TenKH", null);
            DataUtil.AddColumn(dtNew, "TenNVLap", null);
            DataUtil.AddColumn(dtNew, "TenTX", null);
            // Assumes dtInfo holds at least one row. The displayed names of cboMaKH, cboMaNVLap
            // and cboBuyer fill the added columns.
            DataRow drNew = dtNew.Rows[0];
            drNew["TenKH"] = cboMaKH.aaValueName;
            drNew["TenNVLap"] = cboMaNVLap.aaValueName;
            drNew["TenTX"] = cboBuyer.aaValueName;

            ds.Tables.Add(dtNew);
            ds.Tables.Add(dt);
            frmReport.ShowReport(this, ds, Name);
        }

        #region New Mode, Edit Mode
        protected override void NewMode()
        {
            // Starts a new document with cboMaKH cleared, and with the creator and branch taken
            // from CurrentUser.
            cboMaKH.SelectedValue = "";
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            SysList.Populate(this);
        }

        protected override void ReadOnlyMode()
        {
            SetDataControl();
            // The document code is locked in ReadOnly and Edit modes; only NewMode leaves it
            // editable.
            txtID2.AllowEdit = false;
        }

        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            dtpNgayLap.Focus();
        }
        #endregion

        #region End Edit
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            // A new row takes MaXe, MaKho, TenKho and ID1 from the header. Its numeric columns
            // start at 0 and STTien starts false.
            g[e.Row, "MaXe"] = cboMaxe.SelectedValue;
            g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
            g[e.Row, "TenKho"] = cboMaKho.SelectedName;
            g[e.Row, "ID1"] = strID1;
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "ChiPhi"] = 0;
            g[e.Row, "DonGia"] = 0;
            g[e.Row, "STTien"] = false;
            g[e.Row, "ThanhTien"] = 0;
            PosCongThuc.BindCongThucMacDinh(g, "");
        }

        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            string sCol = g.Cols[e.Col].Name;
            // SoLuong, DonGia and ThanhTien are read before any recalculation, so the branches
            // below decide from the values that existed just after the edit.
            Double dSLt = Fields.ToDouble(g[g.Row, "SoLuong"], 0);
            Double dDonGiat = Fields.ToDouble(g[g.Row, "DonGia"], 0);
            Double TienHang = Fields.ToDouble(g[g.Row, "ThanhTien"], 0);
            Double dTienCK = Fields.ToDouble(g.GetValue("TienCK"), 0);
            Double dCK = Fields.ToDouble(g.GetValue("CK"), 0);
            bool hasRecal = false;

            if (StringUtils.IsEqual("SoLuong", sCol) || StringUtils.IsEqual("DonGia", sCol) || StringUtils.IsEqual("ChiPhi", sCol) || StringUtils.IsEqual("MaXe", sCol))
            {
                // DonGia is derived back only when it is empty but ThanhTien and SoLuong are set.
                // Example: ThanhTien 150000 with SoLuong 4 gives DonGia Math.Round(37500) = 37500.
                // In every other case the row's TienCK and ThanhTien are recomputed.
                if (dDonGiat <= 0 && TienHang > 0 && dSLt > 0)
                {
                    dDonGiat = Math.Round(TienHang / dSLt);
                    g[g.Row, "DonGia"] = dDonGiat;
                }
                else
                {
                    CapNhatTienCK(true);
                    CapNhatThanhTienRow();
                    hasRecal = true;
                }
                // Any change to quantity, price, ChiPhi or MaXe also redistributes the header CK
                // over all rows.
                if (PhanBoTienCKToGrid())
                {
                    hasRecal = true;
                }
            }
            if (StringUtils.IsEqual("CK", sCol))
            {
                // Editing CK recomputes TienCK from the percentage. Example: 10 × 20000 × 5 / 100
                // = 10000.
                CapNhatTienCK(true);
                CapNhatThanhTienRow();
                hasRecal = true;

            }
            else if (StringUtils.IsEqual("TienCK", sCol))
            {
                // Editing TienCK goes the other way and derives CK from the amount, then
                // recomputes ThanhTien.
                CapNhatCK();
                CapNhatThanhTienRow();
                hasRecal = true;
            }
            else if (StringUtils.IsEqual("ThanhTien", sCol))
            {
                // When ThanhTien is typed directly, a missing DonGia is derived first. If
                // ThanhTien still differs from SoLuong × DonGia, for example 31000 against 3 ×
                // 10000, STTien is set to 1.
                if (dDonGiat <= 0)
                {
                    if (TienHang > 0 && dSLt > 0)
                    {
                        dDonGiat = Math.Round(TienHang / dSLt);
                        g[g.Row, "DonGia"] = dDonGiat;
                    }
                }
                if (!(TienHang == dSLt * dDonGiat))
                {
                    g[g.Row, "STTien"] = 1;
                }
                hasRecal = true;
            }

            // Both helpers run for every edited column. A true result from CW_GridAfterEdit also
            // forces a totals refresh.
            EvteRo.LotDate.LotDateHelper.AfterEditNhap(g, sCol, true, false);
            bool hasReCalPhanBo = PosUIHelper.CW_GridAfterEdit(g, sCol);
            if (hasReCalPhanBo)
            {
                hasRecal = hasReCalPhanBo;
            }
            if (hasRecal)
            {
                TinhTongTien();
            }

        }
        /// <summary>
        /// Quantity rule, repeated in CapNhatCK and CapNhatThanhTienRow: when MoHinhGia is "0" or
        /// "1" and IsQLCatchWeight is on, SoLuongCW is used; otherwise SoLuong. TienCK =
        /// RoundSoTien(qty × DonGia × CK / 100) is written to the current row.
        /// </summary>
        private double CapNhatTienCK(bool isSuaCK)
        {
            double dCK = Fields.ToDouble(g.GetValue("CK"), 0);
            double soLuong = 0;
            String moHinhGia = CoreCols.GetString("MoHinhGia",g);
            double soLuongCW = CoreCols.GetDouble(Cols.SoLuongCW,g);
            double soLuongStar = CoreCols.GetDouble(Cols.SoLuong,g);
            if ((moHinhGia == "1" || moHinhGia == "0") && PosThietLap.IsQLCatchWeight)
            {
                soLuong = soLuongCW;
            }
            else
            {
                soLuong = soLuongStar;
            }

            Double dDonGiat = Fields.ToDouble(g.GetValue("DonGia"), 0);
            double dbTienCK = NumUtils.RoundSoTien(soLuong * dDonGiat * dCK / 100);
            g[g.Row, "TienCK"] = dbTienCK;
            return dbTienCK;

        }
        /// <summary>
        /// Derives CK = Math.Round(TienCK × 100 / (qty × DonGia), 1). Example: 15000 × 100 / (10 ×
        /// 20000) = 7.5. With a zero base, CK is left as it was and returned unchanged.
        /// </summary>
        private double CapNhatCK()
        {
            Double dCK = Fields.ToDouble(g.GetValue("CK"), 0);

            double soLuong = 0;
            String moHinhGia = CoreCols.GetString("MoHinhGia",g);
            double soLuongCW = CoreCols.GetDouble(Cols.SoLuongCW,g);
            double soLuongStar = CoreCols.GetDouble(Cols.SoLuong, g);
            if ((moHinhGia == "1" || moHinhGia == "0") && PosThietLap.IsQLCatchWeight)
            {
                soLuong = soLuongCW;
            }
            else
            {
                soLuong = soLuongStar;
            }

            Double dDonGiat = Fields.ToDouble(g.GetValue("DonGia"), 0);


            Double dTienCK = Fields.ToDouble(g.GetValue("TienCK"), 0);
            if (!(soLuong * dDonGiat == 0))
            {
                double dCKTemp = Math.Round(dTienCK * 100 / (soLuong * dDonGiat), 1);
                if (dCK != dCKTemp)
                {
                    g.SetValue("CK", dCKTemp);
                }
                dCK = dCKTemp;
            }
            return dCK;
        }
        /// <summary>
        /// Writes ThanhTien = qty × DonGia − TienCK − TienCK2 and TienHang = qty × DonGia, each
        /// rounded with RoundSoTien. Example: 200000 − 10000 − 4000 = 186000, with TienHang 200000.
        /// </summary>
        private void CapNhatThanhTienRow()
        {
            double soLuong = 0;
            String moHinhGia = CoreCols.GetString("MoHinhGia",g);
            double soLuongCW = CoreCols.GetDouble(Cols.SoLuongCW,g);
            double soLuongStar = CoreCols.GetDouble(Cols.SoLuong,g);
            if ((moHinhGia == "1" || moHinhGia == "0") && PosThietLap.IsQLCatchWeight)
            {
                soLuong = soLuongCW;
            }
            else
            {
                soLuong = soLuongStar;
            }

            Double dDonGiat = Fields.ToDouble(g.GetValue("DonGia"), 0);
            Double dTienCK = Fields.ToDouble(g.GetValue("TienCK"), 0);
            double TienCK2 = CoreCols.GetDouble("TienCK2",g);
            g[g.Row, "ThanhTien"] = NumUtils.RoundSoTien(soLuong * dDonGiat - dTienCK - TienCK2);
            g[g.Row, "TienHang"] = NumUtils.RoundSoTien(soLuong * dDonGiat);
        }
        #endregion

        #region Key Nhay Dong Combined Sender and And Edit
        private void g_KeyDownEdit(object sender, FlatKeyEditEventArgs e)
        {
        }
        #endregion

        #region SelectedItem
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Only Return acts: it moves editing into the first cell of g.
            if (e.KeyCode != Keys.Return) return;
            g.StartEditFirstCell();
        }

        private void cboThueSuat_aaItemSelected(object sender, EventArgs e)
        {
            // A new rate changes tienThue, so the totals are rebuilt.
            TinhTongTien();
        }

        /// <summary>
        /// Sự kiện thay đổi KHACH HANG
        /// </summary>
        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            try
            {
                // With no selected row, the address and phone boxes are cleared. The terms, due
                // date and price list keep their values.
                DataRow dr = cboMaKH.SelectedRow;
                if (dr == null)
                {
                    txtDiaChi.Text = "";
                    txtDienThoai.Text = "";
                    return;
                }
                txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
                cboMaKHTT.SelectedValue = Fields.ToText(dr["MaKHTT"]);
                // Due date = dtpNgayLap + DebtLimitDay. Example: 30 gives 30 days after the
                // creation date. A missing value counts as 0, which gives the same day.
                int iNgayTT = Fields.ToInt(dr["DebtLimitDay"], 0);
                dtpNgayTT.Value = dtpNgayLap.Value.AddDays(iNgayTT);
                string MaBG = Fields.ToText(dr["MaBG"]);
                // With no MaBG on the chosen row, the first price list is selected.
                if (string.IsNullOrEmpty(MaBG))
                {
                    cboMaBG.SelectFirstItem();
                }
                else
                {
                    cboMaBG.SelectedValue = MaBG;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the user sees no message.
                LogError(ex);
            }
        }

        /// <summary>
        /// Fills the current row from the chosen lookup row. Price, quantity and amounts are set
        /// only when GiaBanSi &gt; 0, and TienCK and TienCK2 are reset to 0. Example: GiaBanSi
        /// 25000 with SoLuong 0 sets SoLuong 1 and ThanhTien 25000.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
                return;
            string barcode = CoreCols.GetString("Code", dr);
            g.EditorText = barcode;
            CoreCols.SetValue("TenHang", g, CoreCols.GetString("Name", dr));
            CoreCols.SetValue("MaHang", g, CoreCols.GetString("MaHang", dr));
            CoreCols.SetValue("TenSize", g, CoreCols.GetString("TenSize", dr));
            CoreCols.SetValue("TenMau", g, CoreCols.GetString("TenMau", dr));
            PosUIHelper.SetDvt(dr, g, "DVT");
            PosUIHelper.BindDVTCWBan(g, g.Row, dr);
            CoreCols.SetValue("MaHang2", g, dr["MaBarCode"]);

            String moHinhGia = CoreCols.GetString("MoHinhGia", dr);
            g[g.Row, "MoHinhGia"] = moHinhGia;


            if (CoreCols.GetDouble("GiaBanSi",dr) > 0)
            {
                CoreCols.SetValue("DonGia", g, CoreCols.GetDouble("GiaBanSi",dr));

                double price = CoreCols.GetDouble("GiaBanSi",dr);
                double soLuong = CoreCols.GetDouble(Cols.SoLuong,g);
                if (soLuong == 0)
                {
                    soLuong = 1;
                }
                g[g.Row, "SoLuong"] = soLuong;

                g[g.Row, "DonGia"] = price;
                g[g.Row, "TienCK"] = 0;
                g[g.Row, "TienCK2"] = 0;

                // Uses the same quantity rule as CapNhatTienCK. A zero SoLuongCW also defaults to
                // 1.
                if ((moHinhGia == "1" || moHinhGia == "0") && PosThietLap.IsQLCatchWeight)
                {
                    double soLuongCW = CoreCols.GetDouble(Cols.SoLuongCW,g);
                    if (soLuongCW == 0)
                    {
                        soLuongCW = 1;
                    }
                    g[g.Row, "ThanhTien"] = NumUtils.RoundSoTien((soLuongCW) * price);
                    g[g.Row, "TienHang"] = NumUtils.RoundSoTien((soLuongCW) * price);
                }
                else
                {
                    g[g.Row, "ThanhTien"] = NumUtils.RoundSoTien((soLuong) * price);
                    g[g.Row, "TienHang"] = NumUtils.RoundSoTien((soLuong) * price);
                }
            }
            // MaKho is set from the editor text and cboMaKho, and editing moves to SoLuong. The
            // header CK is then redistributed, but TinhTongTien is not called here.
            EvteRo.Lookup.Handlers.LookupKho.SetMaKho(g, g.EditorText, cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");

            PhanBoTienCKToGrid();
        }
        #endregion

        //CHECK SAVE
        private void LG_PhieuSuaChua_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The close prompt appears only in NewMode or Edit. Any answer other than Yes cancels
            // the close.
            if (Mode == Status_Form.NewMode || Mode == Status_Form.Edit)
            {
                if (!(Msg.QuestionClose() == System.Windows.Forms.DialogResult.Yes))
                {
                    e.Cancel = true;
                }
            }
        }

        #region Start Edit
        //START EDIT

        private void g_StartEdit(object sender, FlatEditEventArgs e)
        {
        }

        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            // Deletion needs a current row above index 0 that holds a MaBienThe. After the rows
            // are removed, the callback redistributes the header CK.
            if (g.Row <= 0 || string.IsNullOrEmpty(g.GetValueString("MaBienThe")))
                return;
            if (string.IsNullOrEmpty(Convert.ToString(g[g.Row, "MaBienThe"])))
                return;

            g.CallDeleteRows(() =>
            {
                PhanBoTienCKToGrid();
            });
        }
        #endregion

        private void g_ValidateEdit(object sender, FlatValidateEditEventArgs e)
        {
            EvteRo.LotDate.LotDateHelper.ValidateLotDateNhap(g, e);
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            // The F8 export takes dtInfo plus date-part columns and a words rendering of the
            // TongTien column.
            DataTable dt = ExportTableBuilder.WithInfo(Entity.dtInfo).WithNgayThangNam(0, false).WithTienBangChu(0, "TongTien").Build();
            ShowExport(dt);
        }

        private void txtCK_Validated(object sender, EventArgs e)
        {
            // The header amount is derived from the percentage. Example: txtTienHang 500000 at 2
            // gives 10000. txtTienCK then shows the row TienCK sum plus this amount.
            txtTienCKMaster.NumValue = txtTienHang.NumValue * txtCK.NumValue / 100;
            PhanBoTienCKToGrid();
            double temp = DataUtil.Sum_Col(dtItem, "TienCK");
            txtTienCK.NumValue = temp + txtTienCKMaster.NumValue;
        }

        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            // Reverse derivation, rounded to a whole percent. Example: 10000 on 300000 gives 3.33,
            // which rounds to 3. Zero txtTienHang gives 0.
            txtCK.NumValue = txtTienHang.NumValue == 0 ? 0 : Math.Round((txtTienCKMaster.NumValue * 100) / txtTienHang.NumValue);
            PhanBoTienCKToGrid();
            double temp = DataUtil.Sum_Col(dtItem, "TienCK");
            txtTienCK.NumValue = temp + txtTienCKMaster.NumValue;
        }

        /// <summary>
        /// Spreads the header CK over every accessible row with TienHang &gt; 0 as CK2 and TienCK2,
        /// at one shared percentage. Returns false only when g has no rows; otherwise it returns
        /// true, even when no row qualifies.
        /// </summary>
        private bool PhanBoTienCKToGrid()
        {
            if (g.Rows.Count <= 0) return false;
            int countTienHang = 0;
            foreach (DataRow dr in dtItem.Rows)
            {
                if (DataUtil.CanAccess(dr) && CoreCols.GetDouble(Cols.TienHang, dr) > 0)
                {
                    countTienHang++;
                }
            }
            // With no qualifying row, both header CK boxes are reset to 0.
            if (countTienHang <= 0)
            {
                txtCK.NumValue = 0;
                txtTienCKMaster.NumValue = 0;
            }
            double tlCK;
            if (PosThietLap.ApTheoTyLeCKMaster)
            {
                tlCK = txtCK.NumValue;
            }
            else
            {
                double sumTienHang = DataUtil.Sum_Col(dtItem, "TienHang");
                // In amount mode, the percentage is derived from the header amount and written
                // back into txtCK. Example: rows with TienHang 100000 and 50000 and a header
                // amount of 15000 give round(10) = 10.
                tlCK = sumTienHang == 0 ? 0 : Math.Round(txtTienCKMaster.NumValue / sumTienHang * 100);
                txtCK.NumValue = tlCK;
            }
            // Redraw is turned off for the bulk writes and restored in finally, even when a write
            // throws.
            g.Redraw = false;
            try
            {
                foreach (DataRow dr in dtItem.Rows)
                {
                    if (DataUtil.CanAccess(dr) && CoreCols.GetDouble(Cols.TienHang, dr) > 0)
                    {
                        dr["CK2"] = tlCK;
                        double tienCK2 = 0;
                        // Each row gets TienCK2 = round(TienHang × tlCK / 100) and ThanhTien =
                        // TienHang − TienCK − TienCK2. At 10, the rows above get 10000 and 5000.
                        tienCK2 = Math.Round(CoreCols.GetDouble(Cols.TienHang, dr) * tlCK / 100, 0);
                        dr["TienCK2"] = tienCK2;
                        double thanhTien = CoreCols.GetDouble(Cols.TienHang, dr);
                        double tienCK = CoreCols.GetDouble(Cols.TienCK, dr);
                        CoreCols.SetValue(Cols.ThanhTien, dr, NumUtils.RoundSoTien(thanhTien - tienCK - tienCK2));
                    }
                }
                // In percentage mode, the header amount becomes the sum of the rounded row shares,
                // so per-row rounding decides the final amount.
                if (PosThietLap.ApTheoTyLeCKMaster)
                {
                    double tienCk2 = DataUtil.Sum_Col(dtItem, "TienCK2");
                    txtTienCKMaster.NumValue = tienCk2;
                }
            }
            finally
            {
                g.Redraw = true;
            }
            return true;
        }

        protected override void TinhTongTien()
        {
            try
            {
                // TienHang and ThanhTien sums feed the two tax bases. The final total is TienHang
                // + tienThue + ChiPhi − (row TienCK sum + header amount).
                double tienHang = DataUtil.Sum_Col(dtItem, "TienHang");
                double thanhTien = DataUtil.Sum_Col(dtItem, "ThanhTien");
                // A zero TienHang sum means the rows lack that column's values. TinhLaiTienHang
                // fills them, and the sum is taken again.
                if (tienHang == 0)
                {
                    TinhLaiTienHang();
                    tienHang = DataUtil.Sum_Col(dtItem, "TienHang");
                }
                txtTienHang.NumValue = tienHang;
                double tienThue = 0;
                if (!cboThueSuat.IsEmpty)
                {
                    double thueSuat = Fields.ToDouble(cboThueSuat.aaValueName);
                    // The rate from cboThueSuat is applied to TienHang when VATTruocCK is on, else
                    // to ThanhTien. Example: ThanhTien 186000 at 10 gives 18600. With TienHang
                    // 200000, TienCK 10000 and header 4000, the total is 204600.
                    if (PosThietLap.VATTruocCK)
                    {
                        tienThue = tienHang * thueSuat / 100;
                    }
                    else
                    {
                        tienThue = thanhTien * thueSuat / 100;
                    }
                }
                txtTienThue.NumValue = tienThue;
                double tienCK = DataUtil.Sum_Col(dtItem, "TienCK");
                txtTienCK.NumValue = tienCK + txtTienCKMaster.NumValue;
                double chiPhi = DataUtil.Sum_Col(dtItem, "ChiPhi");
                txtChiPhi.NumValue = chiPhi;
                txtTongTien.NumValue = tienHang + tienThue + chiPhi - txtTienCK.NumValue;
            }
            catch (Exception e)
            {
                LogError(e);
            }
        }

        /// <summary>
        /// xảy ra khi lưới data và import dữ liệu
        /// </summary>
        private void TinhLaiTienHang()
        {
            // Only rows whose TienHang is 0 are filled, with RoundSoTien(SoLuong × DonGia).
            // Existing values are left as they are.
            foreach (DataRow dr in dtItem.Rows)
            {
                if (DataUtil.CanAccess(dr) && CoreCols.GetDouble("TienHang", dr) == 0)
                {
                    dr["TienHang"] = NumUtils.RoundSoTien(CoreCols.GetDouble("SoLuong", dr) * CoreCols.GetDouble("DonGia", dr));
                }
            }
        }

        private void cboMaKHTT_aaItemChanged(object sender, EventArgs e)
        {
            DataRow dr = cboMaKHTT.SelectedRow;
            if (dr != null)
            {
                // Due date = dtpNgayLap + SoNgayTT. With no selected row, the date is left
                // unchanged.
                int iNgayTT = Fields.ToInt(CoreCols.GetString("SoNgayTT", dr), 0);
                dtpNgayTT.Value = dtpNgayLap.Value.AddDays(iNgayTT);
            }
        }

        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            // Returns when cboMaKho is empty while F4 is enabled, when dtInfo is null or empty, or
            // when the choice equals the MaKho already stored in dtInfo. Only a real change
            // reaches ProcessChangeKho.
            if (!(!cboMaKho.IsEmpty || !BtnF4Enabled) || dtInfo == null || !(dtInfo.Rows.Count > 0))
                return;
            if (CoreCols.Is(CoreCols.GetString("MaKho",dtInfo.Rows[0]), cboMaKho.SelectedValue))
            {
                return;
            }
            PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }
    }
}
