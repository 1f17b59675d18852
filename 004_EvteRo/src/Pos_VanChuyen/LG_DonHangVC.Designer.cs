using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_VanChuyen
{
    [PrineVo.MenuForm("lblLG_DonHangVC")]
    public class LG_DonHangVC: PrineVo.Forms.SydaraFormChungTu
    {
        System.ComponentModel.IContainer components = null;
        private PrineVo.SydaraNumber txtTongTienPhaiTra;
        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTienHang;
        public PrineVo.SydaraTextBox txtID2;
        public PrineVo.DateEditor dtpNgayLap;
        public PrineVo.SydaraTextBox txtMaCNBP;
        public PrineVo.AdaCheckBox chkKhoaSo;
        public PrineVo.SydaraComboBox cboTrangThaiCT;
        public PrineVo.DateEditor dtpNgayHT;
        private PrineVo.SydaraComboBox cboMaKH;
        private PrineVo.SydaraComboBox cboMaNVLap;
        private PrineVo.SydaraComboBox cboMaBG;
        private PrineVo.SydaraTextBox txtGhiChu;
        private PrineVo.SydaraComboBox cboMaNVKD;
        private PrineVo.SydaraNumber txtTienCK;
        public PrineVo.SydaraTextBox txtField1;
        public PrineVo.SydaraTextBox txtField5;
        public PrineVo.SydaraTextBox txtField4;
        public PrineVo.SydaraTextBox txtField3;
        public PrineVo.SydaraTextBox txtField2;
        private PrineVo.SydaraComboBox cbo;
        private PrineVo.SydaraTextBox txtDiaChi;
        private PrineVo.SydaraTextBox txtTenKH;
        private PrineVo.SydaraTextBox txtDienThoai;
        private System.Windows.Forms.GroupBox grbLeft;
        private System.Windows.Forms.GroupBox grbRight;
        public PrineVo.SydaraTextBox txtID2Ref;
        public PrineVo.SydaraTextBox txtID1Ref;
        private PrineVo.DateEditor dtpNgayTT;
        private PrineVo.SydaraComboBox cboMaKHTT;
        private PrineVo.SydaraNumber txtTongTienVC;
        private PrineVo.SydaraNumber txtTienThue;
        private PrineVo.SydaraComboBox cboMaKho;
        private PrineVo.SydaraComboBox cboLoaiCT;
        private PrineVo.SydaraComboBox cboMaBGVC;
        private PrineVo.SydaraNumber txtTienCoc;

        public LG_DonHangVC() : this("", false)
        {
        }

        public LG_DonHangVC(string ID1, bool copy)
        {
            this.InitializeComponent();

            this.strID1 = ID1;
            this.IsCopy = copy;
            this.Mode = (!string.IsNullOrEmpty(ID1) && !IsCopy) ? PrineVo.Status_Form.ReadOnly : PrineVo.Status_Form.New;

            this.Counter = TalriRo.ModCounter.DonHangVC;

            entity.HasLangParam = false;
            entity.ItemHasLangParam = false;

            this.entity.SqlGetInfo = "select * from LG_DonHangVC_INFO where ID1 = @ID1";
            this.entity.SqlGetItem = "select * from LG_DonHangVC_ITEM where ID1 = @ID1";
        }

        private void LG_DonHangVC_Load(object sender, EventArgs e)
        {

        }

        protected override List<PrineVo.ButtonEvent> GetToolbarButtons()
        {
            var result = base.GetToolbarButtons();
            result.Add(PrineVo.ButtonEvent.WithClick("btnThuCoc", "Thu tiền cọc", new EventHandler(btnThuCoc_Click)));

            return result;
        }

        private void btnThuCoc_Click(object sender, EventArgs e)
        {
            if (this.txtTienCoc.NumValue < 1)
            {
                PrineVo.Views.Msg.Info("Bạn chưa nhập tiền cọc", "");
                return;
            }

            var ptInfo = EvteRo.Pos_ThuChi.PosThuChis.GetPhieuThuOfDonHang(this.Entity.ID1);
            if (!string.IsNullOrEmpty(ptInfo.ID1))
            {
                PrineVo.Views.Msg.Warning("Đã lập phiếu thu đặt cọc cho đơn hàng này");
                var s05f = new EvteRo.Pos_ThuChi.S05F_PhieuThuTien_TTH(ptInfo.ID1, "TM");
                s05f.PTMode = EvteRo.Pos_ThuChi.PTMode.ReadOnly;
                TalriRo.MainUI.OpenForm(s05f);
            }
            else
            {
                var maKhachHang = this.cboMaKH.SelectedValue;
                var s05f = new EvteRo.Pos_ThuChi.S05F_PhieuThuTien_TTH("", "TM");
                s05f.OnLoadPhieuThu = f => f.FromDonHangThuTM(maKhachHang, this.Entity.dtInfo.Rows[0], "Tạo thu cọc cho đơn hàng vận chuyển " + entity.ID2);

                TalriRo.MainUI.OpenForm(s05f);
            }
        }

        protected override bool BeforeSave()
        {
            var ms = this.CheckDataBeforeSave();
            if (string.IsNullOrEmpty(ms) == false)
            {
                PrineVo.Views.Msg.Warning(ms);
                return false;
            }

            if (EvteRo.Pos_BanHang.PosBanHangs.CheckHanMucCongNo(this.cboMaKH.SelectedValue, this.txtTongTienPhaiTra.NumValue))
            {
                return false;
            }

            return base.BeforeSave();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            EvteRo.VanChuyen.Logistics.DeleteDonHangVC(this.strID1, txtID2.Text, this.DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            this.PrintBC();
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            var dt = this.PopulateDtInfo();

            this.ShowExport(dt, "DonHangVC");
        }

        protected override string DeleteRowKeyColumn
        {
            get => "MaTuyenGH";
        }

        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            var dt = EvteRo.Pos_BanHang.DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue);
            if (dt.Rows.Count == 0)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
            }
            else
            {
                txtDiaChi.Text = Convert.ToString(dt.Rows[0]["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(dt.Rows[0]["DienThoai"]);
                cboMaNVKD.SelectedValue = Convert.ToString(dt.Rows[0]["SalespersonID"]);
                txtTenKH.Text = Convert.ToString(cboMaKH.aaValueName);

                var maBG = TalriRo.Fields.ToText(dt.Rows[0]["MaBG"]);
                if (!string.IsNullOrEmpty(maBG))
                    cboMaBG.SetByValue(maBG);

                var maBGVC = TalriRo.Fields.ToText(dt.Rows[0]["MaBGVC"]);
                if (!string.IsNullOrEmpty(maBGVC))
                    cboMaBGVC.SetByValue(maBGVC);

                cboMaKHTT.SelectedValue = TalriRo.Fields.ToText(dt.Rows[0]["MaKHTT"]);
                var ngayTT = TalriRo.Fields.ToInt(dt.Rows[0]["DebtLimitDay"]);
                this.dtpNgayTT.Value = this.dtpNgayLap.Value.AddDays(ngayTT);
            }
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                g.Focus();
        }

        protected override void Setupform()
        {
            EvteRo.Lookup.Handlers.LookupNhanVien.ComboMaster_MaNV(this.cboMaNVKD);

            cboMaKho.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKho);
            cboMaBG.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupBangGiaSi);
            cboMaBGVC.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupBangGiaVC);
            cboMaKH.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKhachHang);

            cboMaKH.aaInsertRowNull = true;

            cboLoaiCT.aaInsertRowNull = false;
            cboLoaiCT.DataSource = PrineVo.Core.DataFuncs.SysList.GetListLoaiChungTu("LG", "LG_DonHangVC_INFO");
            cboLoaiCT.SelectFirstItem();

            cboMaKHTT.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKHTT);

            g.RegisterComboEditor(TalriRo.Cols.MaBienThe, "LookupGridHangHoaBan", null, sfBarcode_aaItemSelected, null);
            EvteRo.Lookup.Handlers.LookupKho.ComboGrid_MaKho(g);
            g.RegisterComboEditor("MaTuyenGH", "LookupGridTuyenGiaoHangGiaVC");
            g.RegisterComboEditor("ThueSuat", "LookupThueSuat");

            g.RegisterComboGrid("LoaiXe", cbo =>
            {
                cbo.WithOpenDanhMuc(typeof(EvteRo.VanChuyen.DmChungLGLoader));
                cbo.WithHeaderWidth("Mã loại xe|Tên loại xe", "150|250");

                cbo.aaInsertRowNull = true;

                var ApGiaDHVC = TalriRo.CoreCols.GetBool("ApGiaDHVC", entity.drInfo, false);

                cbo.AddStore("LG_GetLoaiXe_GiaVC");
                cbo.AddParams("@MaBG", SqlDbType.NVarChar, this.cboMaBGVC);
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, this.cboMaKH);
                cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
                cbo.AddParams("@ApGiaDHVC", SqlDbType.NVarChar, ApGiaDHVC);
                cbo.AddParams("@LoaiDHVC", SqlDbType.NVarChar, this.cboLoaiCT);
                cbo.AddParams("@TuyenGH", SqlDbType.NVarChar, "");

                cbo.OnSelectedItem = dr =>
                 {
                     g.EditorText = TalriRo.CoreCols.GetString("Code", dr);
                     TalriRo.CoreCols.SetValue("LoaiXe", g, TalriRo.CoreCols.GetString("Code", dr));
                     TalriRo.CoreCols.SetValue("Field2", g, TalriRo.CoreCols.GetString("Name", dr));

                     if (TalriRo.CoreCols.GetDouble("DonGiaVC", dr) > 0)
                     {
                         TalriRo.CoreCols.SetValue("DonGiaVC", g, TalriRo.CoreCols.GetDouble("DonGiaVC", dr));

                         double sVCCol = TalriRo.CoreCols.GetDouble("DonGiaVC", dr);
                         double sTXCol = TalriRo.CoreCols.GetDouble("DonGiaXN", dr);
                         double sNTXCol = TalriRo.CoreCols.GetDouble("DonGiaTX", dr);

                         double soluong = TalriRo.CoreCols.GetDouble(TalriRo.Cols.SoLuong, g);

                         if (soluong == 0)
                             soluong = 1;

                         TalriRo.CoreCols.SetValue("SoLuong", g, soluong);
                         TalriRo.CoreCols.SetValue("DonGiaVC", g, sVCCol);
                         TalriRo.CoreCols.SetValue("DonGiaTX", g, sNTXCol);
                         TalriRo.CoreCols.SetValue("ThanhTienTX", g, TalriRo.NumUtils.RoundSoTien(soluong * sNTXCol));
                         TalriRo.CoreCols.SetValue("DonGiaXN", g, sTXCol);
                         TalriRo.CoreCols.SetValue("ThanhTienXN", g, TalriRo.NumUtils.RoundSoTien(soluong * sTXCol));
                         TalriRo.CoreCols.SetValue("ThanhTienVC", g, TalriRo.NumUtils.RoundSoTien(soluong * sVCCol));
                     }
                     else
                     {
                         TalriRo.CoreCols.SetValue("SoLuong", g, 1);
                     }
                 };

            }, cbo =>
            {
                cbo.AddParams("@TuyenGH", SqlDbType.NVarChar, TalriRo.CoreCols.GetString("MaTuyenGH", g));
                cbo.AddParams("@MaBG", SqlDbType.NVarChar, cboMaBGVC.SelectedValue);
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue);
                cbo.AddParams("@LoaiDHVC", SqlDbType.NVarChar, cboLoaiCT.SelectedValue);

            });
            EvteRo.Lookup.Handlers.LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
        }

        private void SetDataControl()
        {
        }

        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
        }

        protected override void FormatGrid()
        {
            g.SetFormatGrid("LG_DonHangVC.g", 0);
            PrineVo.SydaraNumber.SetFormatThanhTien(new[] { txtTienCK, txtTienHang, txtTienThue, txtTongTien, txtTongTienVC, txtTongTienPhaiTra });
        }

        private string CheckDataBeforeSave()
        {
            string ms = EvteRo.VanChuyen.Logistics.CheckBeforeSave(txtID2, cboMaKH, cboMaKho, this.dtItem, dtpNgayHT, cboMaBG, EvteRo.VanChuyen.VCTypes.DonHangVC);

            return ms;
        }

        private void GetDataForSave()
        {
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["ID1"] = this.strID1;
            dtInfo.Rows[0]["ID2"] = txtID2.Text;

            bool isVisibleMaKho = g.Cols["MaKho"].Visible;
            foreach (DataRow row in this.dtItem.Rows)
            {
                if (PrineVo.DataUtil.CanAccess(row) == false) continue;

                row["ID1"] = this.strID1;
                row["Huy"] = 0;

                //Mặc định lưu cột MaKho từ Combo
                if (isVisibleMaKho)
                {
                    if (string.IsNullOrEmpty(TalriRo.Fields.ToText(row["MaKho"])))
                    {
                        row["MaKho"] = cboMaKho.SelectedValue;
                    }
                }
                else
                {
                    row["MaKho"] = cboMaKho.SelectedValue;
                }

                DataRow dr = row;
                PrineVo.DataUtil.SetDataNullDtb(ref dr, ref entity.dtItem);
            }

            txtGhiChu.Focus();
        }

        protected override void Save(WelteRex.DbExecutor db)
        {
            if (entity.IsNewMode && db.IsExists("LG_DonHangVC_INFO", "ID1", entity.ID1))
            {
                var oldId = entity.ID1;
                entity.LoadIDs();

                log.Info("[{0}] Newmode but exists, increased {1}", oldId, entity.ID1);
            }

            GetDataForSave();
            db.ExecUpdate("LG_DonHangVC_INFO", "ID1", dtInfo);
            db.ExecUpdate("LG_DonHangVC_ITEM", "ID", dtItem);
        }

        #region Print

        private void PrintBC()
        {
            DataSet ds = new DataSet();

            var dtItem = this.dtItem.Copy();
            dtItem.TableName = "dtItem";
            EvteRo.Pos_BanHang.DanhMucs.FillHangHoaExtra(dtItem);

            var dtInfo = this.PopulateDtInfo();


            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtItem);


            PrineVo.Reports.frmReport.ShowReport(this, ds, this.Name);
        }

        private DataTable PopulateDtInfo()
        {
            var TenNV = cboMaNVLap.aaValueName;
            if (PrineVo.StringUtils.IsNullOrEmpty(cboMaNVLap.aaValueName))
            {
                TenNV = PrineVo.DataUtil.getDataColFrmOneField("s00t_khachhang", "MaKH",
                    TalriRo.CoreCols.GetString("MaNVLap", this.entity.drInfo), "TenKH_V");
            }

            var TienBangChu = txtTongTien.NumValue;
            var TienPhaiThu = txtTongTien.NumValue - txtTienCK.NumValue;
            var TongTienCoNoCu = txtTongTien.NumValue;
            DataTable dtInfo = PrineVo.ExportTableBuilder.WithInfo(this.Entity.dtInfo)
                .WithNgayThangNam(0)
                .WithTienBangChu(0, "TongTien")
                .WithSetValue("NgayHT", TalriRo.CoreCols.GetDateTime("NgayHT", this.entity.drInfo))
                .WithAddColumn("TienCKInfo", typeof(double), this.Entity.drInfo["TienCKMaster"])
                .WithAddColumn("TenNVLap", TenNV)
                .WithAddColumn("TenNVKD", cboMaNVKD.aaValueName)
                .WithAddColumn("TongTienBangChu", PrineVo.DataUtil.TranslateToText(txtTongTien.NumValue))
                .WithAddColumn("TongTienPhaiTra", typeof(double), this.txtTongTienPhaiTra.NumValue)
                .WithAddColumn("TienBangChu", PrineVo.DataUtil.TranslateToText(this.txtTongTienPhaiTra.NumValue))
                .WithAddColumn("TienPhaiThu", typeof(double), TienPhaiThu)
                .WithAddColumn("TienPhaiThuBangChu", PrineVo.DataUtil.TranslateToText(TienPhaiThu))
                .WithAddColumn("TongTienPhaiTra2", typeof(double), TienBangChu)
                .WithAddColumn("TienPhaiTra2BangChu", PrineVo.DataUtil.TranslateToText(TienBangChu))
                .WithAddColumn("TongTienCoNoCu", typeof(double), TongTienCoNoCu)
                .WithAddColumn("TongTienCoNoCuBangChu", PrineVo.DataUtil.TranslateToText(TongTienCoNoCu))

                .Build();

            dtInfo.TableName = "dtInfo";
            return dtInfo;
        }


        #endregion Print

        #region sự kiện form

        private void g_AfterAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            g[e.Row, "SoLuong"] = 1;
            g[e.Row, "TrongLuong"] = 1;
            g[e.Row, "CK"] = 0;
            g[e.Row, "GiaBan"] = 0;
            g[e.Row, "DonGiaVC"] = 0;
            g[e.Row, "TienCK"] = 0;
            g[e.Row, "ThanhTien"] = 0;
            g[e.Row, "ThanhTienVC"] = 0;
            g[e.Row, "TienHang"] = 0;

            g[e.Row, "TyLeVAT"] = 0;
            g[e.Row, "TienVAT"] = 0;
            g[e.Row, "ID1"] = this.strID1;
            g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
        }

        private void g_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            this.TinhTongTien();
        }

        private void g_StartEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
        }

        private void sfBarcode_aaItemSelected(System.Data.DataRow dr)
        {
            if (dr == null)
            {
                return;
            }

            var _strBarcode = TalriRo.CoreCols.GetString("Code", dr);
            g.EditorText = _strBarcode;
            TalriRo.CoreCols.SetValue("MaBarCode", g, TalriRo.CoreCols.GetString("MaBarCode", dr));
            g[g.Row, "MaBienThe"] = _strBarcode;
            g[g.Row, "MaHang"] = TalriRo.CoreCols.GetString("MaHang", dr);
            g[g.Row, "TenHang"] = TalriRo.CoreCols.GetString("Name", dr);
            g[g.Row, "TenQuyCach"] = TalriRo.CoreCols.GetString("QuiCach", dr);

            EvteRo.Pos_BanHang.PosUIHelper.SetDvt(dr, g, "DVT");
            EvteRo.Pos_BanHang.PosUIHelper.BindDVTCWBan(g, g.Row, dr);

            if (TalriRo.CoreCols.GetDouble("GiaBanSi", dr) > 0)
            {
                TalriRo.CoreCols.SetValue("GiaBan", g, TalriRo.CoreCols.GetDouble("GiaBanSi", dr));

                double sBanSiCol = TalriRo.CoreCols.GetDouble("GiaBanSi", dr);

                double soluong = TalriRo.CoreCols.GetDouble(TalriRo.Cols.SoLuong, g);

                if (soluong == 0)
                    soluong = 1;

                g[g.Row, "TrongLuong"] = soluong;
                g[g.Row, "GiaBan"] = sBanSiCol;
                g[g.Row, "TienHang"] = TalriRo.NumUtils.RoundSoTien(soluong * sBanSiCol);
            }
        }

        #endregion sự kiện form

        #region

        protected override void NewMode()
        {
            TalriRo.CoreCols.SetValue(TalriRo.Cols.NoCu, dtInfo.Rows[0], 0);
            TalriRo.CoreCols.SetValue(TalriRo.Cols.MaHopDong, dtInfo.Rows[0], DBNull.Value);

            cboMaNVLap.SelectedValue = PrineVo.CurrentUser.EmpID;
            txtMaCNBP.Text = PrineVo.CurrentUser.MaCNBP;

            cboMaKH.Focus();

            PrineVo.Core.DataFuncs.SysList.Populate(this);
        }

        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
        }

        protected override void EditMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
            g.Focus();
        }

        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            txtTongTienPhaiTra.NumValue = txtTongTien.NumValue;
        }

        protected override void TinhTongTien()
        {
            double TienHang = PrineVo.DataUtil.Sum_Col(this.dtItem, "TienHang");
            double TongTien = PrineVo.DataUtil.Sum_Col(this.dtItem, "ThanhTien");
            var _TongTienVC = PrineVo.DataUtil.Sum_Col(this.dtItem, "ThanhTienVC");
            var _TonTienCK = PrineVo.DataUtil.Sum_Col(this.dtItem, "TienCK");

            double TienVAT = PrineVo.DataUtil.Sum_Col(this.dtItem, "TienVAT");
            txtTienThue.NumValue = TienVAT;
            txtTienCK.NumValue = _TonTienCK;
            txtTienHang.NumValue = TienHang;
            txtTongTien.NumValue = TongTien;
            txtTongTienVC.NumValue = _TongTienVC;

        }

        #endregion

        private void cboMaKHTT_aaItemChanged(object sender, EventArgs e)
        {
            var drTT = cboMaKHTT.SelectedRow;
            if (drTT != null)
            {
                var soNgayTT = TalriRo.Fields.ToInt(TalriRo.CoreCols.GetString("SoNgayTT", drTT));
                this.dtpNgayTT.Value = this.dtpNgayLap.Value.AddDays(soNgayTT);
            }
        }

        private void tabPageMore_Click(object sender, EventArgs e)
        {

        }

        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if ((this.cboMaKho.IsEmpty && this.BtnF4Enabled) || this.dtInfo == null || this.dtInfo.Rows.Count == 0)
                return;

            var oldMaKho = TalriRo.CoreCols.GetString("MaKho", this.dtInfo.Rows[0]);
            if (TalriRo.CoreCols.Is(oldMaKho, cboMaKho.SelectedValue))
                return;

            EvteRo.Pos_Kho.PosKhos.ProcessChangeKho(cboMaKho, g, this.IsNewForm);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTongTienPhaiTra = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtID2 = new PrineVo.SydaraTextBox();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.txtMaCNBP = new PrineVo.SydaraTextBox();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.cboTrangThaiCT = new PrineVo.SydaraComboBox();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.cboMaBG = new PrineVo.SydaraComboBox();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.cboMaNVKD = new PrineVo.SydaraComboBox();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.txtField1 = new PrineVo.SydaraTextBox();
            this.txtField5 = new PrineVo.SydaraTextBox();
            this.txtField4 = new PrineVo.SydaraTextBox();
            this.txtField3 = new PrineVo.SydaraTextBox();
            this.txtField2 = new PrineVo.SydaraTextBox();
            this.cbo = new PrineVo.SydaraComboBox();
            this.txtDiaChi = new PrineVo.SydaraTextBox();
            this.txtTenKH = new PrineVo.SydaraTextBox();
            this.txtDienThoai = new PrineVo.SydaraTextBox();
            this.grbLeft = new System.Windows.Forms.GroupBox();
            this.cboMaBGVC = new PrineVo.SydaraComboBox();
            this.txtTienCoc = new PrineVo.SydaraNumber();
            this.grbRight = new System.Windows.Forms.GroupBox();
            this.cboLoaiCT = new PrineVo.SydaraComboBox();
            this.cboMaKHTT = new PrineVo.SydaraComboBox();
            this.txtID1Ref = new PrineVo.SydaraTextBox();
            this.txtID2Ref = new PrineVo.SydaraTextBox();
            this.dtpNgayTT = new PrineVo.DateEditor();
            this.txtTongTienVC = new PrineVo.SydaraNumber();
            this.txtTienThue = new PrineVo.SydaraNumber();
            this.cboMaKho = new PrineVo.SydaraComboBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grbLeft.SuspendLayout();
            this.grbRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTienThue);
            this.pnlBottom.Controls.Add(this.txtTongTienVC);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Location = new System.Drawing.Point(1, 638);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTienVC, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienThue, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 195);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 442);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.cbo);
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 400);
            this.tabPageInfo.Controls.SetChildIndex(this.cbo, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Controls.Add(this.txtTongTienPhaiTra);
            this.tabPageMore.Controls.Add(this.cboMaBG);
            this.tabPageMore.Controls.Add(this.txtTienHang);
            this.tabPageMore.Controls.Add(this.cboMaKho);
            this.tabPageMore.Controls.Add(this.dtpNgayTT);
            this.tabPageMore.Controls.Add(this.txtID2Ref);
            this.tabPageMore.Controls.Add(this.txtID1Ref);
            this.tabPageMore.Controls.Add(this.chkKhoaSo);
            this.tabPageMore.Controls.Add(this.txtField5);
            this.tabPageMore.Controls.Add(this.txtField4);
            this.tabPageMore.Controls.Add(this.txtField3);
            this.tabPageMore.Controls.Add(this.txtField2);
            this.tabPageMore.Controls.Add(this.txtField1);
            this.tabPageMore.Controls.Add(this.cboMaNVLap);
            this.tabPageMore.Controls.Add(this.txtMaCNBP);
            this.tabPageMore.Controls.Add(this.cboTrangThaiCT);
            this.tabPageMore.Controls.Add(this.dtpNgayHT);
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 400);
            this.tabPageMore.Click += new System.EventHandler(this.tabPageMore_Click);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaTuyenGH";
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.Location = new System.Drawing.Point(1, 3);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1223, 368);
            this.g.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_StartEdit);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // txtTongTienPhaiTra
            // 
            this.txtTongTienPhaiTra.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTienPhaiTra.AllowEdit = false;
            this.txtTongTienPhaiTra.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienPhaiTra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienPhaiTra.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienPhaiTra.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienPhaiTra.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienPhaiTra.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtTongTienPhaiTra.Label = "Tổng phải trả";
            this.txtTongTienPhaiTra.Location = new System.Drawing.Point(0, 70);
            this.txtTongTienPhaiTra.Name = "txtTongTienPhaiTra";
            this.txtTongTienPhaiTra.AllowEdit = true;
            this.txtTongTienPhaiTra.Size = new System.Drawing.Size(382, 25);
            this.txtTongTienPhaiTra.TabIndex = 245;
            this.txtTongTienPhaiTra.Tag = "N";
            this.txtTongTienPhaiTra.Visible = false;
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 87;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.Location = new System.Drawing.Point(1002, 6);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Size = new System.Drawing.Size(227, 26);
            this.txtTongTien.TabIndex = 243;
            this.txtTongTien.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtTongTien_aaTextChanged);
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.Location = new System.Drawing.Point(0, 100);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Size = new System.Drawing.Size(382, 25);
            this.txtTienHang.TabIndex = 242;
            this.txtTienHang.Visible = false;
            // 
            // txtID2
            // 
            this.txtID2.aaForeColor = System.Drawing.Color.Gray;
            this.txtID2.aaLabelWidth = 90;
            this.txtID2.AllowEdit = false;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.Transparent;
            this.txtID2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2.Label = "Mã phiếu";
            this.txtID2.Location = new System.Drawing.Point(3, 11);
            this.txtID2.Name = "txtID2";
            this.txtID2.AllowEdit = true;
            this.txtID2.Size = new System.Drawing.Size(283, 25);
            this.txtID2.TabIndex = 8;
            // 
            // dtpNgayLap
            // 
            this.dtpNgayLap.aaLabelWidth = 90;
            this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = System.Drawing.Color.Transparent;
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Location = new System.Drawing.Point(3, 36);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.AllowEdit = true;
            this.dtpNgayLap.Size = new System.Drawing.Size(283, 25);
            this.dtpNgayLap.TabIndex = 9;
            this.dtpNgayLap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtMaCNBP
            // 
            this.txtMaCNBP.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaCNBP.aaLabelWidth = 120;
            this.txtMaCNBP.AllowEdit = false;
            this.txtMaCNBP.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaCNBP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaCNBP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaCNBP.BackColor = System.Drawing.Color.Transparent;
            this.txtMaCNBP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaCNBP.Label = "CNBP";
            this.txtMaCNBP.Location = new System.Drawing.Point(840, 242);
            this.txtMaCNBP.Name = "txtMaCNBP";
            this.txtMaCNBP.AllowEdit = true;
            this.txtMaCNBP.Size = new System.Drawing.Size(381, 25);
            this.txtMaCNBP.TabIndex = 184;
            // 
            // chkKhoaSo
            // 
            this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            this.chkKhoaSo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = System.Drawing.Color.Transparent;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkKhoaSo.Label = "Khóa sổ chứng từ";
            this.chkKhoaSo.Location = new System.Drawing.Point(1059, 377);
            this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(4);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new System.Drawing.Size(161, 24);
            this.chkKhoaSo.TabIndex = 181;
            this.chkKhoaSo.Text = "Khóa sổ chứng từ";
            this.chkKhoaSo.UseCustomBackColor = false;
            this.chkKhoaSo.UseCustomForeColor = false;
            this.chkKhoaSo.UseSelectable = false;
            this.chkKhoaSo.UseStyleColors = false;
            this.chkKhoaSo.UseVisualStyleBackColor = false;
            // 
            // cboTrangThaiCT
            // 
            this.cboTrangThaiCT.aaCodeWidth = 150;
            this.cboTrangThaiCT.aaLabel = "Trạng thái";
            this.cboTrangThaiCT.aaLabelWidth = 120;
            this.cboTrangThaiCT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cboTrangThaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTrangThaiCT.BackColor = System.Drawing.Color.Transparent;
            this.cboTrangThaiCT.Enabled = false;
            this.cboTrangThaiCT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboTrangThaiCT.Label = "Trạng thái";
            this.cboTrangThaiCT.Location = new System.Drawing.Point(839, 216);
            this.cboTrangThaiCT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTrangThaiCT.Name = "cboTrangThaiCT";
            this.cboTrangThaiCT.Size = new System.Drawing.Size(382, 25);
            this.cboTrangThaiCT.TabIndex = 180;
            this.cboTrangThaiCT.TabStop = false;
            this.cboTrangThaiCT.Tag = "N";
            // 
            // dtpNgayHT
            // 
            this.dtpNgayHT.aaLabelWidth = 120;
            this.dtpNgayHT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHT.BackColor = System.Drawing.Color.Transparent;
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Location = new System.Drawing.Point(840, 190);
            this.dtpNgayHT.Name = "dtpNgayHT";
            this.dtpNgayHT.AllowEdit = true;
            this.dtpNgayHT.Size = new System.Drawing.Size(381, 25);
            this.dtpNgayHT.TabIndex = 179;
            this.dtpNgayHT.Value = new System.DateTime(((long)(0)));
            // 
            // cboMaKH
            // 
            this.cboMaKH.aaCodeWidth = 150;
            this.cboMaKH.aaLabel = "Chủ hàng";
            this.cboMaKH.aaMaxDropDownItems = 6;
            this.cboMaKH.aaVisibleAddNew = true;
            this.cboMaKH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.BackColor = System.Drawing.Color.Transparent;
            this.cboMaKH.Font = new System.Drawing.Font("Segoe UI Light", 8.25F);
            this.cboMaKH.Label = "Chủ hàng";
            this.cboMaKH.Location = new System.Drawing.Point(4, 9);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(552, 25);
            this.cboMaKH.TabIndex = 10;
            this.cboMaKH.aaItemChanged += new System.EventHandler(this.cboMaKH_aaItemChanged);
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 100;
            this.cboMaNVLap.aaLabel = "NV lập phiếu";
            this.cboMaNVLap.aaLabelWidth = 100;
            this.cboMaNVLap.aaMaxDropDownItems = 6;
            this.cboMaNVLap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.Transparent;
            this.cboMaNVLap.Enabled = false;
            this.cboMaNVLap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVLap.Label = "NV lập phiếu";
            this.cboMaNVLap.Location = new System.Drawing.Point(0, 37);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new System.Drawing.Size(382, 25);
            this.cboMaNVLap.TabIndex = 185;
            // 
            // cboMaBG
            // 
            this.cboMaBG.aaLabel = "Bảng giá HH";
            this.cboMaBG.aaLabelWidth = 100;
            this.cboMaBG.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaBG.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaBG.BackColor = System.Drawing.Color.Transparent;
            this.cboMaBG.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaBG.Label = "Bảng giá HH";
            this.cboMaBG.Location = new System.Drawing.Point(394, 69);
            this.cboMaBG.Margin = new System.Windows.Forms.Padding(0);
            this.cboMaBG.Name = "cboMaBG";
            this.cboMaBG.Size = new System.Drawing.Size(382, 25);
            this.cboMaBG.TabIndex = 27;
            this.cboMaBG.Visible = false;
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.Color.Black;
            this.txtGhiChu.aaLabelWidth = 90;
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.Transparent;
            this.txtGhiChu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.Location = new System.Drawing.Point(5, 88);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.Size = new System.Drawing.Size(551, 25);
            this.txtGhiChu.TabIndex = 29;
            this.txtGhiChu.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtGhiChu_aaKeyDown);
            // 
            // cboMaNVKD
            // 
            this.cboMaNVKD.aaLabel = "NV KD";
            this.cboMaNVKD.aaLabelWidth = 100;
            this.cboMaNVKD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNVKD.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVKD.BackColor = System.Drawing.Color.Transparent;
            this.cboMaNVKD.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVKD.Label = "NV KD";
            this.cboMaNVKD.Location = new System.Drawing.Point(559, 61);
            this.cboMaNVKD.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVKD.Name = "cboMaNVKD";
            this.cboMaNVKD.Size = new System.Drawing.Size(382, 28);
            this.cboMaNVKD.TabIndex = 187;
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCK.aaLabelWidth = 65;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.Label = "Tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(379, 6);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.Size = new System.Drawing.Size(196, 26);
            this.txtTienCK.TabIndex = 33;
            this.txtTienCK.Tag = "";
            // 
            // txtField1
            // 
            this.txtField1.aaForeColor = System.Drawing.Color.Gray;
            this.txtField1.AllowEdit = false;
            this.txtField1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtField1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField1.BackColor = System.Drawing.Color.Transparent;
            this.txtField1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField1.Label = "Field1";
            this.txtField1.Location = new System.Drawing.Point(0, 324);
            this.txtField1.Name = "txtField1";
            this.txtField1.AllowEdit = true;
            this.txtField1.Size = new System.Drawing.Size(735, 25);
            this.txtField1.TabIndex = 189;
            // 
            // txtField5
            // 
            this.txtField5.aaForeColor = System.Drawing.Color.Black;
            this.txtField5.AllowEdit = true;
            this.txtField5.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtField5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField5.BackColor = System.Drawing.Color.Transparent;
            this.txtField5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField5.Label = "Field5";
            this.txtField5.Location = new System.Drawing.Point(0, 374);
            this.txtField5.Name = "txtField5";
            this.txtField5.AllowEdit = true;
            this.txtField5.Size = new System.Drawing.Size(735, 25);
            this.txtField5.TabIndex = 190;
            // 
            // txtField4
            // 
            this.txtField4.aaForeColor = System.Drawing.Color.Black;
            this.txtField4.AllowEdit = true;
            this.txtField4.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtField4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField4.BackColor = System.Drawing.Color.Transparent;
            this.txtField4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField4.Label = "Field4";
            this.txtField4.Location = new System.Drawing.Point(0, 349);
            this.txtField4.Name = "txtField4";
            this.txtField4.AllowEdit = true;
            this.txtField4.Size = new System.Drawing.Size(735, 25);
            this.txtField4.TabIndex = 191;
            // 
            // txtField3
            // 
            this.txtField3.aaForeColor = System.Drawing.Color.Black;
            this.txtField3.AllowEdit = true;
            this.txtField3.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtField3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField3.BackColor = System.Drawing.Color.Transparent;
            this.txtField3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField3.Label = "Field3";
            this.txtField3.Location = new System.Drawing.Point(0, 299);
            this.txtField3.Name = "txtField3";
            this.txtField3.AllowEdit = true;
            this.txtField3.Size = new System.Drawing.Size(735, 25);
            this.txtField3.TabIndex = 192;
            // 
            // txtField2
            // 
            this.txtField2.aaForeColor = System.Drawing.Color.Black;
            this.txtField2.AllowEdit = true;
            this.txtField2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtField2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField2.BackColor = System.Drawing.Color.Transparent;
            this.txtField2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField2.Label = "Field2";
            this.txtField2.Location = new System.Drawing.Point(0, 274);
            this.txtField2.Name = "txtField2";
            this.txtField2.AllowEdit = true;
            this.txtField2.Size = new System.Drawing.Size(735, 25);
            this.txtField2.TabIndex = 193;
            // 
            // cbo
            // 
            this.cbo.aaCodeWidth = 160;
            this.cbo.aaLabel = "Label1";
            this.cbo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cbo.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbo.Label = "Label1";
            this.cbo.Location = new System.Drawing.Point(742, 67);
            this.cbo.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cbo.Name = "cbo";
            this.cbo.aaLabelWidth = 0;
            this.cbo.Size = new System.Drawing.Size(395, 25);
            this.cbo.TabIndex = 315;
            this.cbo.Visible = false;
            // 
            // txtDiaChi
            // 
            this.txtDiaChi.aaForeColor = System.Drawing.Color.Black;
            this.txtDiaChi.aaLabelWidth = 90;
            this.txtDiaChi.AllowEdit = true;
            this.txtDiaChi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChi.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiaChi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChi.BackColor = System.Drawing.Color.Transparent;
            this.txtDiaChi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiaChi.Label = "Địa chỉ";
            this.txtDiaChi.Location = new System.Drawing.Point(5, 63);
            this.txtDiaChi.Name = "txtDiaChi";
            this.txtDiaChi.AllowEdit = true;
            this.txtDiaChi.Size = new System.Drawing.Size(551, 25);
            this.txtDiaChi.TabIndex = 202;
            // 
            // txtTenKH
            // 
            this.txtTenKH.aaForeColor = System.Drawing.Color.Black;
            this.txtTenKH.aaLabelWidth = 90;
            this.txtTenKH.AllowEdit = true;
            this.txtTenKH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenKH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTenKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenKH.BackColor = System.Drawing.Color.Transparent;
            this.txtTenKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenKH.Label = "Tên KH";
            this.txtTenKH.Location = new System.Drawing.Point(5, 36);
            this.txtTenKH.Name = "txtTenKH";
            this.txtTenKH.AllowEdit = true;
            this.txtTenKH.Size = new System.Drawing.Size(551, 25);
            this.txtTenKH.TabIndex = 201;
            // 
            // txtDienThoai
            // 
            this.txtDienThoai.aaForeColor = System.Drawing.Color.Black;
            this.txtDienThoai.AllowEdit = true;
            this.txtDienThoai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienThoai.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDienThoai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienThoai.BackColor = System.Drawing.Color.Transparent;
            this.txtDienThoai.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDienThoai.Label = "Điện thoại";
            this.txtDienThoai.Location = new System.Drawing.Point(560, 9);
            this.txtDienThoai.Name = "txtDienThoai";
            this.txtDienThoai.AllowEdit = true;
            this.txtDienThoai.Size = new System.Drawing.Size(381, 25);
            this.txtDienThoai.TabIndex = 203;
            // 
            // grbLeft
            // 
            this.grbLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grbLeft.Controls.Add(this.cboMaBGVC);
            this.grbLeft.Controls.Add(this.txtDiaChi);
            this.grbLeft.Controls.Add(this.cboMaKH);
            this.grbLeft.Controls.Add(this.txtGhiChu);
            this.grbLeft.Controls.Add(this.txtTienCoc);
            this.grbLeft.Controls.Add(this.txtDienThoai);
            this.grbLeft.Controls.Add(this.cboMaNVKD);
            this.grbLeft.Controls.Add(this.txtTenKH);
            this.grbLeft.Location = new System.Drawing.Point(3, 46);
            this.grbLeft.Name = "grbLeft";
            this.grbLeft.Size = new System.Drawing.Size(945, 148);
            this.grbLeft.TabIndex = 318;
            this.grbLeft.TabStop = false;
            // 
            // cboMaBGVC
            // 
            this.cboMaBGVC.aaLabel = "Bảng giá VC";
            this.cboMaBGVC.aaLabelWidth = 100;
            this.cboMaBGVC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaBGVC.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaBGVC.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaBGVC.Label = "Bảng giá VC";
            this.cboMaBGVC.Location = new System.Drawing.Point(559, 35);
            this.cboMaBGVC.Margin = new System.Windows.Forms.Padding(0);
            this.cboMaBGVC.Name = "cboMaBGVC";
            this.cboMaBGVC.Size = new System.Drawing.Size(382, 25);
            this.cboMaBGVC.TabIndex = 204;
            // 
            // txtTienCoc
            // 
            this.txtTienCoc.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienCoc.AllowEdit = true;
            this.txtTienCoc.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCoc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienCoc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCoc.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCoc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtTienCoc.Label = "Tiền cọc";
            this.txtTienCoc.Location = new System.Drawing.Point(560, 90);
            this.txtTienCoc.Name = "txtTienCoc";
            this.txtTienCoc.AllowEdit = true;
            this.txtTienCoc.Size = new System.Drawing.Size(381, 25);
            this.txtTienCoc.TabIndex = 242;
            // 
            // grbRight
            // 
            this.grbRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grbRight.Controls.Add(this.cboLoaiCT);
            this.grbRight.Controls.Add(this.cboMaKHTT);
            this.grbRight.Controls.Add(this.txtID2);
            this.grbRight.Controls.Add(this.dtpNgayLap);
            this.grbRight.Location = new System.Drawing.Point(950, 46);
            this.grbRight.Name = "grbRight";
            this.grbRight.Size = new System.Drawing.Size(287, 147);
            this.grbRight.TabIndex = 319;
            this.grbRight.TabStop = false;
            // 
            // cboLoaiCT
            // 
            this.cboLoaiCT.aaCodeWidth = 56;
            this.cboLoaiCT.aaLabel = "Loại VC";
            this.cboLoaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLoaiCT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboLoaiCT.Label = "Loại VC";
            this.cboLoaiCT.Location = new System.Drawing.Point(2, 62);
            this.cboLoaiCT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboLoaiCT.Name = "cboLoaiCT";
            this.cboLoaiCT.Size = new System.Drawing.Size(284, 26);
            this.cboLoaiCT.TabIndex = 35;
            this.cboLoaiCT.aaItemChanged += new System.EventHandler(this.cboMaKHTT_aaItemChanged);
            // 
            // cboMaKHTT
            // 
            this.cboMaKHTT.aaCodeWidth = 56;
            this.cboMaKHTT.aaLabel = "Đ.Khoản TT";
            this.cboMaKHTT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKHTT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKHTT.Label = "Đ.Khoản TT";
            this.cboMaKHTT.Location = new System.Drawing.Point(2, 90);
            this.cboMaKHTT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKHTT.Name = "cboMaKHTT";
            this.cboMaKHTT.Size = new System.Drawing.Size(284, 26);
            this.cboMaKHTT.TabIndex = 35;
            this.cboMaKHTT.aaItemChanged += new System.EventHandler(this.cboMaKHTT_aaItemChanged);
            // 
            // txtID1Ref
            // 
            this.txtID1Ref.aaForeColor = System.Drawing.Color.Gray;
            this.txtID1Ref.aaLabelWidth = 120;
            this.txtID1Ref.AllowEdit = false;
            this.txtID1Ref.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID1Ref.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID1Ref.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID1Ref.BackColor = System.Drawing.Color.Transparent;
            this.txtID1Ref.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID1Ref.Label = "ID1Ref";
            this.txtID1Ref.Location = new System.Drawing.Point(840, 300);
            this.txtID1Ref.Name = "txtID1Ref";
            this.txtID1Ref.AllowEdit = true;
            this.txtID1Ref.Size = new System.Drawing.Size(381, 25);
            this.txtID1Ref.TabIndex = 206;
            // 
            // txtID2Ref
            // 
            this.txtID2Ref.aaForeColor = System.Drawing.Color.Gray;
            this.txtID2Ref.aaLabelWidth = 120;
            this.txtID2Ref.AllowEdit = false;
            this.txtID2Ref.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2Ref.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID2Ref.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2Ref.BackColor = System.Drawing.Color.Transparent;
            this.txtID2Ref.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2Ref.Label = "ID2Ref";
            this.txtID2Ref.Location = new System.Drawing.Point(840, 325);
            this.txtID2Ref.Name = "txtID2Ref";
            this.txtID2Ref.AllowEdit = true;
            this.txtID2Ref.Size = new System.Drawing.Size(381, 25);
            this.txtID2Ref.TabIndex = 207;
            // 
            // dtpNgayTT
            // 
            this.dtpNgayTT.aaLabelWidth = 120;
            this.dtpNgayTT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayTT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayTT.BackColor = System.Drawing.Color.Transparent;
            this.dtpNgayTT.Label = "Ngày thanh toán";
            this.dtpNgayTT.Location = new System.Drawing.Point(840, 274);
            this.dtpNgayTT.Name = "dtpNgayTT";
            this.dtpNgayTT.AllowEdit = true;
            this.dtpNgayTT.Size = new System.Drawing.Size(381, 24);
            this.dtpNgayTT.TabIndex = 209;
            this.dtpNgayTT.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtTongTienVC
            // 
            this.txtTongTienVC.aaForeColor = System.Drawing.Color.Black;
            this.txtTongTienVC.AllowEdit = false;
            this.txtTongTienVC.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienVC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienVC.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienVC.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienVC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienVC.Label = "Tổng tiền VC";
            this.txtTongTienVC.Location = new System.Drawing.Point(12, 6);
            this.txtTongTienVC.Name = "txtTongTienVC";
            this.txtTongTienVC.AllowEdit = true;
            this.txtTongTienVC.Size = new System.Drawing.Size(222, 26);
            this.txtTongTienVC.TabIndex = 244;
            this.txtTongTienVC.Tag = "";
            // 
            // txtTienThue
            // 
            this.txtTienThue.aaForeColor = System.Drawing.Color.Black;
            this.txtTienThue.aaLabelWidth = 65;
            this.txtTienThue.AllowEdit = false;
            this.txtTienThue.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienThue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienThue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienThue.BackColor = System.Drawing.Color.Transparent;
            this.txtTienThue.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienThue.Label = "Tiền VAT";
            this.txtTienThue.Location = new System.Drawing.Point(685, 6);
            this.txtTienThue.Name = "txtTienThue";
            this.txtTienThue.AllowEdit = true;
            this.txtTienThue.Size = new System.Drawing.Size(196, 26);
            this.txtTienThue.TabIndex = 245;
            this.txtTienThue.Tag = "";
            // 
            // cboMaKho
            // 
            this.cboMaKho.aaLabel = "Kho hàng";
            this.cboMaKho.aaLabelWidth = 100;
            this.cboMaKho.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKho.BackColor = System.Drawing.Color.Transparent;
            this.cboMaKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKho.Label = "Kho hàng";
            this.cboMaKho.Location = new System.Drawing.Point(394, 37);
            this.cboMaKho.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKho.Name = "cboMaKho";
            this.cboMaKho.Size = new System.Drawing.Size(382, 26);
            this.cboMaKho.TabIndex = 28;
            this.cboMaKho.Visible = false;
            this.cboMaKho.aaItemChanged += new System.EventHandler(this.cboMaKho_aaItemChanged);
            // 
            // LG_DonHangVC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Controls.Add(this.grbRight);
            this.Controls.Add(this.grbLeft);
            this.Name = "LG_DonHangVC";
            this.Text = "ĐƠN HÀNG VC";
            this.Load += new System.EventHandler(this.LG_DonHangVC_Load);
            this.Controls.SetChildIndex(this.grbLeft, 0);
            this.Controls.SetChildIndex(this.grbRight, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grbLeft.ResumeLayout(false);
            this.grbRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
