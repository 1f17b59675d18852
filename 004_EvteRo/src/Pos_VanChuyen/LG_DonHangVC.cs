/*
 * Runs the editor for a transport order, made of a header (owner customer, price lists, payment
 * terms, warehouse, deposit) and a grid of lines priced by route and vehicle type. The constructor
 * picks the mode and the SQL that loads the header and item tables, and the overridden hooks of
 * the base document form set up lookups, defaults, totals, checks and saving. Every grid edit
 * re-sums the item columns into the footer totals, and the grand total is copied into the hidden
 * payable field that the credit check and the print use. Saving validates, stamps IDs and the
 * warehouse onto rows, then writes the header table before the item table.
 */
using EvteRo.BanHang;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Kho;
using EvteRo.Pos_ThuChi;
using EvteRo.VanChuyen;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using MetroFramework.Forms;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Pos_VanChuyen
{
    [MenuForm("lblLG_DonHangVC", Title = "Đơn hàng vận chuyển")]
    public class LG_DonHangVC : SydaraChungTu
    {

        private IContainer components;
        /// <summary>
        /// Hidden payable total kept equal to txtTongTien by txtTongTien_aaTextChanged; it feeds
        /// the credit-limit check and the printed payable amounts.
        /// </summary>
        private SydaraNumber txtTongTienPhaiTra;
        private SydaraNumber txtTongTien;
        private SydaraNumber txtTienHang;
        public TextEditor txtID2;
        public DateEditor dtpNgayLap;
        public TextEditor txtMaCNBP;
        public AdaCheckBox chkKhoaSo;
        public SydaraComboBox cboTrangThaiCT;
        public DateEditor dtpNgayHT;
        private SydaraComboBox cboMaKH;
        private SydaraComboBox cboMaNVLap;
        private SydaraComboBox cboMaBG;
        private TextEditor txtGhiChu;
        private SydaraComboBox cboMaNVKD;
        private SydaraNumber txtTienCK;
        public TextEditor txtField1;
        public TextEditor txtField5;
        public TextEditor txtField4;
        public TextEditor txtField3;
        public TextEditor txtField2;
        private SydaraComboBox cbo;
        private TextEditor txtDiaChi;
        private TextEditor txtTenKH;
        private TextEditor txtDienThoai;
        private GroupBox grbLeft;
        private GroupBox grbRight;
        public TextEditor txtID2Ref;
        public TextEditor txtID1Ref;
        private DateEditor dtpNgayTT;
        private SydaraComboBox cboMaKHTT;
        private SydaraNumber txtTongTienVC;
        private SydaraNumber txtTienThue;
        /// <summary>
        /// Hidden header warehouse; new grid rows and saved rows take their MaKho from it.
        /// </summary>
        private SydaraComboBox cboMaKho;
        private SydaraComboBox cboLoaiCT;
        private SydaraComboBox cboMaBGVC;
        /// <summary>
        /// Deposit amount; the deposit button refuses to act while it is below 1.
        /// </summary>
        private SydaraNumber txtTienCoc;

        /// <summary>
        /// With an empty ID1 and no copy flag, the form opens in Add mode.
        /// </summary>
        public LG_DonHangVC()
            : this(string.Empty, false)
        {

        }


        /// <summary>
        /// ID1 selects the order to load and copy asks for a new order based on it.
        /// </summary>
        public LG_DonHangVC(string ID1, bool copy)
        {
            components = null;
            InitializeComponent();
            // Grid events are hooked once here, so defaults on new rows and total recalculation
            // after edits run for the whole life of the form.
            g.StartEdit += g_StartEdit;
            g.AfterEdit += g_AfterEdit;
            g.AfterAddRow += g_AfterAddRow;


            this.strID1 = ID1;
            this.IsCopy = copy;
            // Only an existing ID that is not being copied opens read-only; for example ("A1",
            // false) gives ReadOnly, while ("A1", true) and ("", false) both give Add.
            Mode = (!string.IsNullOrEmpty(ID1) && !this.IsCopy) ? Status_Form.ReadOnly : Status_Form.Add;
            this.Counter = ModCounter.DonHangVC;
            this.entity.HasLangParam = false;
            this.entity.ItemHasLangParam = false;

            // Both queries take the order key as @ID1, so the header and its items load for the
            // same document.
            this.entity.SqlGetInfo = "select * from LG_DonHangVC_INFO where ID1 = @ID1";

            this.entity.SqlGetItem = "select * from LG_DonHangVC_ITEM where ID1 = @ID1";
        }


        private void LG_DonHangVC_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Keeps every base toolbar button and appends one that creates the deposit receipt.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var lst =  base.GetToolbarButtons();
            lst.Add(ButtonEvent.WithClick(
                "btnThuCoc", 
                "Thu tiền cọc",
                btnThuCoc_Click));

            return lst;
        }


        /// <summary>
        /// A value such as 0.5 counts as no deposit. An order that already has a receipt reopens
        /// that receipt read-only instead of creating a second one.
        /// </summary>
        private void btnThuCoc_Click(object sender, EventArgs e)
        {

            if (txtTienCoc.NumValue<1)
            {
                Msg.Info("Bạn chưa nhập tiền cọc");
                return; 
            }

            PairID pair = PosThuChis.GetPhieuThuOfDonHang(this.Entity.ID1);
            if (!string.IsNullOrEmpty(pair.ID1))
            {
                Msg.Warning("Đã lập phiếu thu đặt cọc cho đơn hàng này");
                S05F_PhieuThuTien_TTH frm = new S05F_PhieuThuTien_TTH(pair.ID1, "TM", false);
                frm.PTMode = PTMode.ReadOnly;
                MainUI.OpenForm(frm, false);
                return;
            }


            // The customer code is read at click time and captured by the callback below, so later
            // changes on this form do not reach the receipt.
            string maKhachHang = cboMaKH.SelectedValue;
            S05F_PhieuThuTien_TTH frmPTH = new S05F_PhieuThuTien_TTH("", "TM", false);
            // The receipt form calls this when it loads, filling a cash receipt from this order's
            // current header row with a note that carries the order number.
            frmPTH.OnLoadPhieuThu = f => f.FromDonHangThuTM(maKhachHang, this.Entity.dtInfo.Rows[0], string.Concat("Tạo thu cọc cho đơn hàng vận chuyển ", this.entity.ID2));
            MainUI.OpenForm(frmPTH, false);
        }

        /// <summary>
        /// The first check returns a message, and an empty message means the data passed. A true
        /// result from the credit-limit check cancels the save with no further message here; the
        /// check is given the payable total for the chosen customer.
        /// </summary>
        protected override bool BeforeSave()
        {
            string text1 = this.CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(text1))
            {
                Msg.Warning(text1);
                return false;
            }
            if (PosBanHangs.CheckHanMucCongNo(cboMaKH.SelectedValue, this.txtTongTienPhaiTra.NumValue))
            {
                return false;
            }

            return base.BeforeSave();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // The form closes only through the callback handed to the delete routine.
            Logistics.DeleteDonHangVC(strID1, this.txtID2.Text, () => this.DoClose());
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            DataTable table1 = this.PopulateDtInfo();
            base.ShowExport(table1, "DonHangVC");
        }

        /// <summary>
        /// Grid rows are identified by route code when deleted; the grid also marks this column as
        /// not null.
        /// </summary>
        protected override string DeleteRowKeyColumn
        {
            get
            {
                return "MaTuyenGH";
            }
        }
        /// <summary>
        /// When the customer lookup finds no row, only name, address and phone are cleared; the
        /// sales employee, price lists and payment fields keep their values.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            DataTable dtKhachHang = DanhMucs.GetDataInfo_KhachHang( cboMaKH.SelectedValue);
            if (dtKhachHang.Rows.Count == 0)
            {
                this.txtDiaChi.Text = "";
                this.txtDienThoai.Text = "";
                this.txtTenKH.Text = "";
            }
            else
            {
                this.txtDiaChi.Text = Convert.ToString(dtKhachHang.Rows[0]["DiaChi"]);
                this.txtDienThoai.Text = Convert.ToString(dtKhachHang.Rows[0]["DienThoai"]);
                this.cboMaNVKD.SelectedValue = Convert.ToString(dtKhachHang.Rows[0]["SalespersonID"]);
                this.txtTenKH.Text = Convert.ToString(cboMaKH.aaValueName);

                // Price lists are replaced only when the customer has one, so an empty value on
                // the customer keeps the current choice.
                string maBG = dtKhachHang.Rows[0]["MaBG"].ToText("");
                if (!string.IsNullOrEmpty(maBG))
                {
                    this.cboMaBG.SetByValue(maBG);
                }

                string maBGVC = dtKhachHang.Rows[0]["MaBGVC"].ToText("");
                if (!string.IsNullOrEmpty(maBGVC))
                {
                    this.cboMaBGVC.SetByValue(maBGVC);
                }



                // If setting the payment term raises its own change handler, the next two lines
                // run afterward, so the customer's DebtLimitDay decides the due date.
                this.cboMaKHTT.SelectedValue = dtKhachHang.Rows[0]["MaKHTT"].ToText("");
                int ngay = dtKhachHang.Rows[0]["DebtLimitDay"].ToInt(0);
                // Due date is the creation date plus the customer's day limit; for example, 30
                // days after 1 March gives 31 March. A missing value counts as 0, which gives the
                // same day.
                this.dtpNgayTT.Value = this.dtpNgayLap.Value.AddDays(ngay);
            }
        }

        /// <summary>
        /// Pressing Enter in the note jumps to the grid so line entry can start.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                g.Focus();
            }
        }

        protected override void Setupform()
        {
            LookupNhanVien.ComboMaster_MaNV(this.cboMaNVKD);
            this.cboMaKho.LookupKey = typeof(LookupKho);
            this.cboMaBG.LookupKey = typeof(LookupBangGiaSi);
            this.cboMaBGVC.LookupKey = typeof(LookupBangGiaVC);
            this.cboMaKH.LookupKey = typeof(LookupKhachHang);
            cboMaKH.aaInsertRowNull = true;
            cboLoaiCT.aaInsertRowNull = false;
            // Without a null row and with the first item selected, the order type always holds a
            // value for @LoaiDHVC.
            cboLoaiCT.DataSource = SysList.GetListLoaiChungTu("LG", "LG_DonHangVC_INFO");
            cboLoaiCT.SelectFirstItem();
            cboMaKHTT.LookupKey = typeof(LookupKHTT);

            // Choosing a variant code fills the line from the product row through
            // sfBarcode_aaItemSelected.
            this.g.RegisterComboEditor( 
                Cols.MaBienThe, 
                "LookupGridHangHoaBan",
                null,
                sfBarcode_aaItemSelected);
            EvteRo.Lookup.Handlers.LookupKho.ComboGrid_MaKho(g);

            g.RegisterComboEditor("MaTuyenGH", "LookupGridTuyenGiaoHangGiaVC");

            g.RegisterComboEditor("ThueSuat", "LookupThueSuat");

            // The first delegate configures the vehicle-type lookup: the stored procedure, its
            // column headers and its parameters. The second delegate re-supplies route, price
            // list, customer and order type from the current grid row and header, so the list
            // matches what is on screen.
            this.g.RegisterComboGrid("LoaiXe",
                 (cbo) =>
                 {
                     cbo.WithOpenDanhMuc(typeof(DmChungLGLoader));
                     cbo.WithHeaderWidth("Mã loại xe|Tên loại xe", "150|250");
                     cbo.aaInsertRowNull = true;

                     // The flag is read from the header row only when this configuration delegate
                     // runs; the second delegate does not refresh it.
                     bool ApGiaDHVC = Cols.GetBool("ApGiaDHVC", entity.drInfo, false);
                     cbo.AddStore("LG_GetLoaiXe_GiaVC");
                     cbo.AddParams("@MaBG",System.Data.SqlDbType.NVarChar, cboMaBGVC);
                     cbo.AddParams("@MaKH",System.Data.SqlDbType.NVarChar, cboMaKH);
                     cbo.AddParams("@lang",System.Data.SqlDbType.NVarChar, CurrentUser.Language);
                     cbo.AddParams("@ApGiaDHVC",System.Data.SqlDbType.NVarChar, ApGiaDHVC);
                     cbo.AddParams("@LoaiDHVC",System.Data.SqlDbType.NVarChar, cboLoaiCT);
                     cbo.AddParams("@TuyenGH",System.Data.SqlDbType.NVarChar, "");

                     cbo.OnSelectedItem = (dr) =>
                     {

                         g.EditorText = Cols.GetString(Cols.Code, dr);
                         Cols.SetValue("LoaiXe", g, Cols.GetString(Cols.Code, dr));
                         Cols.SetValue(Cols.Field2, g, Cols.GetString(Cols.Name, dr));

                         // Prices are copied only when the vehicle type has a transport price
                         // above zero. Otherwise the quantity is forced to 1 and existing prices
                         // stay.
                         if (Cols.GetDouble(Cols.DonGiaVC, dr) > 0)
                         {
                             Cols.SetValue(Cols.DonGiaVC, g, Cols.GetDouble(Cols.DonGiaVC, dr));

                             double gia = Cols.GetDouble(Cols.DonGiaVC, dr);
                             double dongiaXN = Cols.GetDouble(Cols.DonGiaXN, dr);
                             double dongiaTX = Cols.GetDouble(Cols.DonGiaTX, dr);
                             // A zero quantity becomes 1. For example, a quantity of 2 with prices
                             // 150000, 50000 and 20000 gives ThanhTienVC 300000, ThanhTienTX
                             // 100000 and ThanhTienXN 40000, each passed through RoundSoTien.
                             double qty = Cols.GetDouble(Cols.SoLuong, g);
                             if (qty == 0)
                             {
                                 qty = 1;
                             }

                             Cols.SetValue(Cols.SoLuong, g, qty);
                             Cols.SetValue(Cols.DonGiaVC, g, gia);
                             Cols.SetValue(Cols.DonGiaTX, g, dongiaTX);
                             Cols.SetValue("ThanhTienTX", g, NumUtils.RoundSoTien(qty * dongiaTX));
                             Cols.SetValue(Cols.DonGiaXN, g, dongiaXN);
                             Cols.SetValue("ThanhTienXN", g, NumUtils.RoundSoTien(qty * dongiaXN));
                             Cols.SetValue("ThanhTienVC", g, NumUtils.RoundSoTien(qty * gia));
                         }
                         else
                         {
                             Cols.SetValue(Cols.SoLuong, g, 1);
                         }
                     };
                 }, 
                 (cbo) =>
                 {
                     cbo.AddParams("@TuyenGH", SqlDbType.NVarChar, Cols.GetString("MaTuyenGH", g));
                     cbo.AddParams("@MaBG", SqlDbType.NVarChar, this.cboMaBGVC.SelectedValue);
                     cbo.AddParams("@MaKH", SqlDbType.NVarChar, this.cboMaKH.SelectedValue);
                     cbo.AddParams("@LoaiDHVC", SqlDbType.NVarChar, this.cboLoaiCT.SelectedValue);
                 });
            EvteRo.Lookup.Handlers.LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");

        }


        private void SetDataControl()
        {

        }



        /// <summary>
        /// Whatever IsEnable is, the creating-employee combo stays disabled; NewMode fills it from
        /// the current user.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            this.cboMaNVLap.Enabled = false;
        }

        /// <summary>
        /// Grid layout is stored under the key "LG_DonHangVC.g"; the footer and summary numbers get
        /// the money format.
        /// </summary>
        protected override void FormatGrid()
        {
            
            this.g.SetFormatGrid("LG_DonHangVC.g", 0);
           SydaraNumber.SetFormatThanhTien(new SydaraNumber[]{
                            this.txtTienCK,
                this.txtTienHang,
                this.txtTienThue,

                this.txtTongTien,
                this.txtTongTienVC,

                this.txtTongTienPhaiTra
            });
        }
        /// <summary>
        /// Returns an empty string when the header and items pass the shared transport-order
        /// checks, otherwise the message to show.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            return Logistics.CheckBeforeSave(txtID2, cboMaKH, cboMaKho, dtItem, dtpNgayHT, cboMaBG, VCTypes.DonHangVC);

        }

        /// <summary>
        /// Stamps the header and each accessible item row with the order key and an active flag
        /// before writing. When the grid shows a MaKho column, only blank row warehouses take the
        /// header warehouse. When the column is hidden, every row is overwritten with it.
        /// </summary>
        private void GetDataForSave()
        {

            this.dtInfo.Rows[0]["Huy"] = 0;
            this.dtInfo.Rows[0]["ID1"] = this.strID1;
            this.dtInfo.Rows[0]["ID2"] = this.txtID2.Text;

            var hasVisibleCol = g.Cols["MaKho"].Visible;
            foreach (DataRow drItem in this.dtItem.Rows)
            {
                if (DataUtil.CanAccess(drItem))
                {
                    drItem["ID1"] = this.strID1;
                    drItem["Huy"] = 0;


                    if (hasVisibleCol)
                    {
                        if (string.IsNullOrEmpty(drItem["MaKho"].ToText("")))
                        {
                            drItem["MaKho"] = this.cboMaKho.SelectedValue;
                        }

                   }
                    else
                    {
                        drItem["MaKho"] = this.cboMaKho.SelectedValue;

                    }
                    DataRow drNull = drItem;
                    DataUtil.SetDataNullDtb(ref drNull, ref this.Entity.dtItem);
                }
            }

            txtGhiChu.Focus();
        }

        protected override void PrepareSaveData()
        {
            this.GetDataForSave();
        }


        /// <summary>
        /// Both writes go through the same executor. IDs are reloaded if they clash before the
        /// header is written, and items are written by their own ID column after the header.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            entity.ReloadIDsIfDuplicate(db, "LG_DonHangVC_INFO");
            db.ExecUpdate("LG_DonHangVC_INFO", "ID1", this.dtInfo);
            db.ExecUpdate("LG_DonHangVC_ITEM", "ID", this.dtItem);

        }





        /// <summary>
        /// Items are copied so the extra product columns added for the report do not change the
        /// grid's table. The table names "dtInfo" and "dtItem" are what the report receives, and
        /// the report is picked by the form name.
        /// </summary>
        private void PrintBC()
        {
            DataSet dsprint = new DataSet();


            DataTable dtItem = base.dtItem.Copy();
            dtItem.TableName = "dtItem";
            DanhMucs.FillHangHoaExtra(dtItem);

            DataTable dt = PopulateDtInfo();
            dsprint.Tables.Add(dt);
            dsprint.Tables.Add(dtItem);

            frmReport.ShowReport(this, dsprint, this.Name);
        }




        private DataTable PopulateDtInfo()
        {
            // When the creator combo has no display name, the name is looked up in s00t_khachhang
            // by the header's MaNVLap.
            string tenNvLap = cboMaNVLap.aaValueName;
            if (StringUtils.IsNullOrEmpty(cboMaNVLap.aaValueName)) {
                tenNvLap = DataUtil.getDataColFrmOneField("s00t_khachhang", "MaKH", CoreCols.GetString(Cols.MaNVLap, entity.drInfo), "TenKH_V");
            }

            // Three derived amounts: tongPhaiTra and tongPhaiTra3 equal the total, and
            // tongPhaiTra2 subtracts the discount. For example, a total of 1000000 with a discount
            // of 50000 prints TienPhaiThu 950000, while TongTienPhaiTra2 and TongTienCoNoCu both
            // print 1000000, each with its amount in words.
            double tongPhaiTra = txtTongTien.NumValue  ;
            double tongPhaiTra2 = txtTongTien.NumValue - txtTienCK.NumValue  ;
            double tongPhaiTra3 = txtTongTien.NumValue ;

            DataTable dtInfos4Print = ExportTableBuilder.WithInfo(this.Entity.dtInfo)
                .WithNgayThangNam(0, false)                
                .WithTienBangChu(0, Cols.TongTien)
                .WithSetValue(Cols.NgayHT, CoreCols.GetDateTime(Cols.NgayHT, entity.drInfo))
                .WithAddColumn(Cols.TienCKInfo, typeof(double), Entity.drInfo["TienCKMaster"])
                .WithAddColumn(Cols.TenNVLap, tenNvLap)
                .WithAddColumn(Cols.TenNVKD, cboMaNVKD.aaValueName)
                .WithAddColumn(Cols.TongTienBangChu, DataUtil.TranslateToText(txtTongTien.NumValue))
                .WithAddColumn(Cols.TongTienPhaiTra, typeof(double), txtTongTienPhaiTra.NumValue)
                .WithAddColumn(Cols.TienBangChu, DataUtil.TranslateToText(txtTongTienPhaiTra.NumValue))
                .WithAddColumn(Cols.TienPhaiThu, typeof(double), tongPhaiTra2)
                .WithAddColumn(Cols.TienPhaiThuBangChu, DataUtil.TranslateToText(tongPhaiTra2))
                .WithAddColumn(Cols.TongTienPhaiTra2, typeof(double), tongPhaiTra)
                .WithAddColumn(Cols.TienPhaiTra2BangChu, DataUtil.TranslateToText(tongPhaiTra))
                .WithAddColumn(Cols.TongTienCoNoCu, typeof(double), tongPhaiTra3)
                .WithAddColumn(Cols.TongTienCoNoCuBangChu, DataUtil.TranslateToText(tongPhaiTra3))
                .Build();
            dtInfos4Print.TableName = ("dtInfo");
            return dtInfos4Print;

        }

        #region Grid events

        /// <summary>
        /// New lines start with quantity and weight 1, all money fields 0, and the header's order
        /// key and warehouse.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            g[e.Row, Cols.SoLuong] = 1;
            g[e.Row, Cols.TrongLuong] = 1;
            g[e.Row, Cols.CK] = 0;
            g[e.Row, Cols.GiaBan] = 0;
            g[e.Row, Cols.DonGiaVC] = 0;
            g[e.Row, Cols.TienCK] = 0;
            g[e.Row, Cols.ThanhTien] = 0;
            g[e.Row, Cols.ThanhTienVC] = 0;
            g[e.Row, Cols.TienHang] = 0;
            g[e.Row, Cols.TyLeVAT] = 0;
            g[e.Row, Cols.TienVAT] = 0;
            g[e.Row, Cols.ID1] = this.strID1;
            g[e.Row, Cols.MaKho] = this.cboMaKho.SelectedValue;
        }

        /// <summary>
        /// Any cell edit re-sums the whole item table into the footer.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            TinhTongTien();
        }

        private void g_StartEdit(object sender, FlatEditEventArgs e)
        {
        }

        /// <summary>
        /// Fills a line from the selected product row; a null selection leaves the line unchanged.
        /// With a wholesale price above zero, the quantity (0 treated as 1) is written to
        /// TrongLuong and TienHang = quantity × price; for example, 3 × 20000 gives 60000.
        /// </summary>
        void sfBarcode_aaItemSelected(DataRow dr) {
            if (dr == null)
                return;

            var barcode = Cols.GetString(Cols.Code, dr);
            g.EditorText = barcode;
            Cols.SetValue(Cols.MaBarCode, g, Cols.GetString(Cols.MaBarCode, dr));
            g[g.Row, "MaBienThe"] = barcode;
            g[g.Row, "MaHang"] = Cols.GetString(Cols.MaHang, dr);
            g[g.Row, "TenHang"] = Cols.GetString(Cols.Name, dr);
            g[g.Row, "TenQuyCach"] = Cols.GetString(Cols.QuiCach, dr);

            PosUIHelper.SetDvt(dr, g, "DVT");
            PosUIHelper.BindDVTCWBan(g, g.Row, dr);

            if (Cols.GetDouble(Cols.GiaBanSi, dr) > 0)
            {
                Cols.SetValue(Cols.GiaBan, g, Cols.GetDouble(Cols.GiaBanSi, dr));
                double gia = Cols.GetDouble(Cols.GiaBanSi, dr);
                double qty = Cols.GetDouble(Cols.SoLuong, g);
                if (qty == 0)
                {
                    qty = 1;
                }

                g[g.Row, "TrongLuong"] = qty;
                g[g.Row, "GiaBan"] = gia;
                g[g.Row, Cols.TienHang] = NumUtils.RoundSoTien(qty * gia);
            }

        }
        #endregion End Grid events


        /// <summary>
        /// A new order starts with zero old debt, no contract, the current user as creator and the
        /// user's branch code, with focus on the customer field.
        /// </summary>
        protected override void NewMode()
        {
            Cols.SetValue(Cols.NoCu, this.dtInfo.Rows[0], 0);
            Cols.SetValue(Cols.MaHopDong, this.dtInfo.Rows[0], DBNull.Value);
            this.cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            this.txtMaCNBP.Text = CurrentUser.MaCNBP;
            this.cboMaKH.Focus();
            PrineVo.Core.DataFuncs.SysList.Populate(this);
        }

        /// <summary>
        /// Existing orders keep their number locked in read-only and edit modes.
        /// </summary>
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


        /// <summary>
        /// Keeps the hidden payable total equal to the grand total each time the total's text
        /// changes.
        /// </summary>
        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            txtTongTienPhaiTra.NumValue = txtTongTien.NumValue;

        }
         /// <summary>
         /// Recomputes the footer from dtItem: tax, discount, goods amount, the grand total as the
         /// sum of ThanhTien, and the transport total. Goods amount and grand total are summed from
         /// separate columns.
         /// </summary>
         protected override void TinhTongTien()
        {
            double tienHang = DataUtil.Sum_Col(this.dtItem, Cols.TienHang, "");
            double thanhTien = DataUtil.Sum_Col(this.dtItem, Cols.ThanhTien, "");
            double tienVC = DataUtil.Sum_Col(this.dtItem, Cols.ThanhTienVC, "");
            double tienCK = DataUtil.Sum_Col(this.dtItem, Cols.TienCK, "");
            double tienVAT = DataUtil.Sum_Col(this.dtItem, Cols.TienVAT, "");
            this.txtTienThue.NumValue = tienVAT;
            this.txtTienCK.NumValue = tienCK;
            this.txtTienHang.NumValue = tienHang;
            this.txtTongTien.NumValue = thanhTien;
            this.txtTongTienVC.NumValue = tienVC;
        }
        #region Old Events

        /// <summary>
        /// The designer attaches this handler to both the payment-term and the order-type combos.
        /// Either change recomputes the due date as creation date plus the term's SoNgayTT, and
        /// nothing changes when no term row is selected.
        /// </summary>
        private void cboMaKHTT_aaItemChanged(object sender, EventArgs e)
        {
            DataRow dr = this.cboMaKHTT.SelectedRow;
            if (dr != null)
            {
                var ngay = CoreCols.GetString("SoNgayTT", dr).ToInt(0);
                this.dtpNgayTT.Value = this.dtpNgayLap.Value.AddDays(ngay);
            }
        }


        private void tabPageMore_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Leaves the grid alone when the warehouse is empty while F4 is enabled, when no header is
        /// loaded, or when the choice equals the warehouse stored in the header. Only a real change
        /// is passed to the shared warehouse-change routine.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if ((cboMaKho.IsEmpty && this.BtnF4Enabled) || this.dtInfo == null || this.dtInfo.Rows.Count == 0)
            {
                return;
            }

            if (Cols.Is(Cols.GetString(Cols.MaKho, this.dtInfo.Rows[0]), this.cboMaKho.SelectedValue))
            {
                return;
            }

            PosKhos.ProcessChangeKho( this.cboMaKho,   this.g, this.IsNewForm);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the customer block sits on the left, the number, date and type on the
        /// right, and totals in the bottom panel. The payable total, goods amount, goods price
        /// list, warehouse and the spare combo are created hidden, and the grid requires MaTuyenGH.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTongTienPhaiTra = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtID2 = new PrineVo.TextEditor();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.txtMaCNBP = new PrineVo.TextEditor();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.cboTrangThaiCT = new PrineVo.SydaraComboBox();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.cboMaBG = new PrineVo.SydaraComboBox();
            this.txtGhiChu = new PrineVo.TextEditor();
            this.cboMaNVKD = new PrineVo.SydaraComboBox();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.txtField1 = new PrineVo.TextEditor();
            this.txtField5 = new PrineVo.TextEditor();
            this.txtField4 = new PrineVo.TextEditor();
            this.txtField3 = new PrineVo.TextEditor();
            this.txtField2 = new PrineVo.TextEditor();
            this.cbo = new PrineVo.SydaraComboBox();
            this.txtDiaChi = new PrineVo.TextEditor();
            this.txtTenKH = new PrineVo.TextEditor();
            this.txtDienThoai = new PrineVo.TextEditor();
            this.grbLeft = new System.Windows.Forms.GroupBox();
            this.cboMaBGVC = new PrineVo.SydaraComboBox();
            this.txtTienCoc = new PrineVo.SydaraNumber();
            this.grbRight = new System.Windows.Forms.GroupBox();
            this.cboLoaiCT = new PrineVo.SydaraComboBox();
            this.cboMaKHTT = new PrineVo.SydaraComboBox();
            this.txtID1Ref = new PrineVo.TextEditor();
            this.txtID2Ref = new PrineVo.TextEditor();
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
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.g.Location = new System.Drawing.Point(1, 3);
            this.g.Size = new System.Drawing.Size(1223, 368);
            // 
            // txtTongTienPhaiTra
            // 
            this.txtTongTienPhaiTra.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTienPhaiTra.AllowEdit = false;
            this.txtTongTienPhaiTra.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienPhaiTra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienPhaiTra.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienPhaiTra.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienPhaiTra.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtTienHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtID2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtMaCNBP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtGhiChu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtTienCK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtField1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtField5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtField4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtField3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtField2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtDiaChi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtTenKH.Font = new System.Drawing.Font("Arial", 9.75F);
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
            this.txtDienThoai.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtTienCoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtID1Ref.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtID2Ref.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtTongTienVC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
            this.txtTienThue.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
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
