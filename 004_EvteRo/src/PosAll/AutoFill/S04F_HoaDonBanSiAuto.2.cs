/*
 * Windows Forms editor for one sales invoice: header values live in dtInfo (row 0) and line items
 * in the grid g, which is bound to Entity.dtItem. A cell edit goes through g_AfterEdit, then the
 * per-row discount helpers, then CapNhatThanhTienRow. TinhTongTien then spreads any header
 * discount over the rows through PhanBoTienCKToGrid and rebuilds the goods, tax and invoice totals
 * in the footer boxes. Save writes both tables to S04T_HOADONBAN_INFO and S04T_HOADONBAN_ITEM
 * after GetDataForSave stamps fixed flags. Printing and export share one header table that
 * PopulateDtInfo builds with amount-in-words and branch columns. btnTaoMahangTuDong_Click can
 * replace every line with rows that AutoFillFactory generates toward a typed target total.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SydaraAnalytics;
using SydaraBase;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_All.ReportMau;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Common;
using EvteRo.Pos_Master;
using EvteRo.Pos_ThuChi;
using MetroFramework.Controls;
using EvteRo.Pos_Kho;

#endregion

namespace EvteRo.PosAll.AutoFill
{
    /// <summary>
    /// Derives from SydaraFormChungTu and plugs into it by overriding its mode hooks (NewMode,
    /// EditMode, ReadOnlyMode), its checks (PreEdit, BeforeSave), Save and TinhTongTien. The
    /// handlers below depend on the base keeping g, dtInfo, dtItem and Entity in step.
    /// </summary>
    [MenuForm("lblS203_HoaDonBanAuto")]
    public class S04F_HoaDonBanSiAuto : SydaraFormChungTu
    {
        /// <summary>
        /// Read-only box. txtTongTien_aaTextChanged keeps it equal to txtNoCu plus txtTongTien.
        /// </summary>
        private SydaraNumber txtTongTienPhaiTra;
        private SydaraNumber txtTongTien;
        private SydaraNumber txtTienHang;
        /// <summary>
        /// Hidden in the designer. NewMode resets the matching NoCu header value to 0, and
        /// PopulateDtInfo still adds it into TongTienCoNoCu.
        /// </summary>
        private SydaraNumber txtNoCu;
        public MetroLink btnMenuBottom;
        private ContextMenuStrip ctmMenuBottom;
        private ToolStripMenuItem tlsTaoPTTienMat;
        private ToolStripMenuItem tlsTaoPTNganHang;
        public SydaraTextBox txtID2;
        public DateEditor dtpNgayLap;
        public SydaraTextBox txtLoaiCT;
        public AdaCheckBox chkKhoaSo;
        public DateEditor dtpNgayHT;
        private SydaraComboBox cboMaKH;
        private SydaraComboBox cboMaNVLap;
        private SydaraComboBox cboMaBG;
        private SydaraComboBox cboMaKho;
        private SydaraTextBox txtGhiChu;
        public MetroLink btnTaoMaHangTuDong;
        private SydaraComboBox cboThueSuat;
        private SydaraNumber txtTienThue;
        /// <summary>
        /// Header discount percent. It is editable only when PosThietLap.ApTheoTyLeCKMaster is set,
        /// and it is the percent that PhanBoTienCKToGrid applies to every row in that mode.
        /// </summary>
        private SydaraNumber txtCK;
        private AdaCheckBox chkSTTien;
        private SydaraTextBox txtMaHopDong;
        private SydaraTextBox txtMaHopDong2;
        private SydaraTextBox txtSoSeri;
        private DateEditor dtpNgayHoaDon;
        private SydaraTextBox txtSoHoaDon;
        private SydaraTextBox txtDiaChi;
        private SydaraTextBox txtTenKH;
        private SydaraTextBox txtDienThoai;
        private GroupBox grbLeft;
        private GroupBox grbRight;
        public SydaraTextBox txtID2Ref;
        public SydaraTextBox txtID1Ref;
        /// <summary>
        /// Header discount amount. It is editable only when ApTheoTyLeCKMaster is off. TinhTongTien
        /// runs the row allocation only while this value is above 0.
        /// </summary>
        private SydaraNumber txtTienCKMaster;
        private DateEditor dtpNgayTT;
        private ContextMenuStrip ctmTheVipActions;
        private ToolStripMenuItem tlsCTKM;
        private ToolStripMenuItem tlsTheVip;
        /// <summary>
        /// Subtracted from the invoice total for the three payable figures in PopulateDtInfo.
        /// SetDataControl hides it when PosThietLap.HDSiHideTienCoc is set.
        /// </summary>
        private SydaraNumber txtTienKhachDua;
        /// <summary>
        /// Target amount for auto-fill. btnTaoMahangTuDong_Click rejects values of 1000 or less,
        /// and SetDataControl seeds it with the current invoice total.
        /// </summary>
        private SydaraNumber txtTongTienInput;
        /// <summary>
        /// Supplies only the date part of ThoiGianLap on save. The time part comes from dtpGioLap,
        /// which shows HH:mm only.
        /// </summary>
        public DateEditor dtpThoiGianLap;
        private DateTimePicker dtpGioLap;
        /// <summary>
        /// Maximum number of auto-filled lines. Each mode sets it to 5, and the auto-fill button
        /// accepts 2 to 10.
        /// </summary>
        private SydaraNumber txtSoDong;
        private SydaraComboBox cboMaCNBP;
        private FlowLayoutPanel pnlMore;

        #region Constructors

        /// <summary>
        /// Opens the form with an empty ID1 and copy set to false.
        /// </summary>
        public S04F_HoaDonBanSiAuto() : this("")
        {
        }

        #endregion

        #region Designer

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // ReSharper disable once SuggestBaseTypeForParameter
        public S04F_HoaDonBanSiAuto(string ID1 = "", bool copy = false)
        {
            // này phải gọi trước và để đây nha . Copy lên mà xóa nó là khùng à
            InitializeComponent();
            g.Options.GridName = "S04F_HoaDonBanSi.g";
            // Hands the document id and the copy flag to HoaDonSiAutoEntity. Every later
            // Entity.dtInfo and Entity.dtItem access goes through that object.
            entity = new HoaDonSiAutoEntity(ID1, copy);
        }

        /// <summary>
        /// Returns the base toolbar unchanged.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var evts = base.GetToolbarButtons();
            return evts;
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // Passes DoClose as the callback along with the invoice's ID1 and ID2.
            PosBanHangs.DeleteHDSi(Entity.ID1, Entity.ID2, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            // Exports the same header table that PrintBC puts in its report DataSet, so the
            // exported and printed amounts match.
            var dt = PopulateDtInfo();
            ShowExport(dt, "HoaDonBanSi");
        }

        /// <summary>
        /// Fills the contact boxes, the price list and the payment date from the selected customer
        /// row. With no selection it blanks the three text boxes but leaves the price list and
        /// payment date as they were.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            var dr = cboMaKH.SelectedRow;
            if (dr == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
                return;
            }

            txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
            txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
            txtTenKH.Text = Convert.ToString(cboMaKH.aaValueName);

            // Take the first price list when the customer has no price list of its own.
            // Otherwise switch to the customer's price list.
            if (string.IsNullOrEmpty(Fields.ToText(dr["MaBG"], "")))
            {
                cboMaBG.SelectFirstItem();
            }
            else
            {
                if (!string.IsNullOrEmpty(Fields.ToText(dr["MaBG"], "")))
                {
                    cboMaBG.SelectedValue = Fields.ToText(dr["MaBG"], "");
                }
            }

            // The due date is NgayLap plus the customer's DebtLimitDay, falling back to 0. For
            // example, 30 gives a date 30 days after NgayLap, and a missing value leaves it equal
            // to NgayLap.
            var debtLimitDay = Fields.ToInt(dr["DebtLimitDay"], 0);
            dtpNgayTT.Value = dtpNgayLap.Value.AddDays(debtLimitDay);
        }

        /// <summary>
        /// A new tax rate changes the tax term in TinhTongTien, so the totals are rebuilt.
        /// </summary>
        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        private void txtTienThue_Validated(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        /// <summary>
        /// Binds each combo to its lookup type before the combos are used. In new mode it also sets
        /// the four date editors to the current moment.
        /// </summary>
        protected override void Setupform()
        {
            cboMaCNBP.aaInsertRowNull = false;
            cboMaCNBP.LookupKey = typeof(LookupChiNhanh);
            cboMaKH.LookupKey = typeof(LookupKhachHang);
            cboMaKho.LookupKey = typeof(LookupKho);
            cboMaBG.LookupKey = typeof(LookupBangGiaSi);
            cboThueSuat.LookupKey = typeof(LookupThueSuat);

            if (Mode == Status_Form.NewMode)
            {
                dtpNgayHoaDon.Value = DateTime.Now;
                dtpNgayLap.Value = DateTime.Now;
                dtpNgayTT.Value = DateTime.Now;
                dtpNgayHT.Value = DateTime.Now;
            }

            // Item picks in the MaBienThe column call sfBarcode_aaItemSelected, which fills the
            // rest of the row from the chosen lookup row.
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null, sfBarcode_aaItemSelected, null);

            // Cấu hình kho
            LookupKho.ComboGrid_MaKho(g);
        }

        /// <summary>
        /// Shared set-up for the new, edit and read-only modes. It reads ThoiGianLap from dtInfo
        /// row 0, so the header table must already hold a row.
        /// </summary>
        private void SetDataControl()
        {
            txtSoDong.NumValue = 5;
            // Starts the auto-fill target at the invoice total already shown.
            txtTongTienInput.NumValue = txtTongTien.NumValue;
            dtpThoiGianLap.Value = CoreCols.GetDateTime("ThoiGianLap", Entity.dtInfo.Rows[0]);
            var d1 = CoreCols.GetDateTime("ThoiGianLap", Entity.dtInfo.Rows[0]);
            // The time picker gets the stored value only when it is a valid date. A WinForms
            // DateTimePicker throws when given a value below its MinDate, which the designer sets
            // to 1900-01-01.
            if (DateUtils.IsValidDate(d1))
            {
                dtpGioLap.Value = d1;
            }


            // When the setting hides this box, its value still feeds the payable figures in
            // PopulateDtInfo.
            txtTienKhachDua.Visible = !PosThietLap.HDSiHideTienCoc;
        }

        /// <summary>
        /// Also called after auto-fill so the regenerated rows pick up the grid format. The three
        /// footer amount boxes get the money format here.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("");
            SydaraNumber.SetFormatThanhTien(txtTienHang, txtTienThue, txtTongTien);
        }


        /// <summary>
        ///     Thiết lập In Bill
        /// </summary>
        private void PrintBC()
        {
            // Builds a report DataSet that holds the header as dtInfo and a copy of the items as
            // dtItem. Because DataTable.Copy is used, the extra item columns that FillHangHoaExtra
            // adds never reach the bound grid table.
            var ds = new DataSet();

            var dtItem = Entity.dtItem.Copy();
            dtItem.TableName = "dtItem";
            DanhMucs.FillHangHoaExtra(dtItem);
            ds.Tables.Add(PopulateDtInfo());
            ds.Tables.Add(dtItem);
            ShowReport(this, ds, "S04F_HoaDonBanSi");
        }

        /// <summary>
        /// Adds every column of the branch table to dtinfo. Each header row is then matched on
        /// MaCNBP = BranchID, and only the listed columns are copied across. A row with no matching
        /// branch keeps those columns empty.
        /// </summary>
        void FillInfoCpn(DataTable dtinfo)
        {
            var dt4 = GetInfoBranch();
            // Tạo sẵn các cột ở dtInfo
            var columnNames = Lists.Of("BranchID", "BranchName_V", "BranchName_E", "Address", "Email", "Tel", "MST",
                "SoTKNH", "TenNganHang", "DonViKinhDoanh");
            foreach (DataColumn c in dt4.Columns)
            {
                dtinfo.AddColumn(c.ColumnName, c.DataType);
            }

            foreach (DataRow dr in dtinfo.Rows)
            {
                var branchID = CoreCols.GetString("MaCNBP", dr);
                // Single quotes are doubled for DataTable filter syntax, so a branch id A'B
                // becomes 'A''B'.
                var drBranchInfo = dt4.SelectOne("BranchID='" + branchID?.Replace("'", "''") + "'");
                if (drBranchInfo != null)
                {
                    DataUtil.CopyRow(drBranchInfo, dr, columnNames);
                }
            }
        }

        /// <summary>
        /// Reads the whole S00T_ChiNhanh table on each call with no filter. FillInfoCpn does the
        /// row matching in memory.
        /// </summary>
        public static DataTable GetInfoBranch()
        {
            var dt = Db.FetchTable("select * from  S00T_ChiNhanh");
            return dt;
        }

        /// <summary>
        /// Builds the report header from Entity.dtInfo plus derived money columns, each with a
        /// words version from DataUtil.TranslateToText. For example, TongTien 1,000,000, NoCu
        /// 200,000 and TienKhachDua 300,000 give TongTienPhaiTra2 and TienPhaiThu of 700,000, and
        /// TongTienCoNoCu of 900,000.
        /// </summary>
        private DataTable PopulateDtInfo()
        {
            // Tính toán các giá trị tiền
            var tongTien = txtTongTien.NumValue;
            var noCu = txtNoCu.NumValue;
            var tienKhachDua = txtTienKhachDua.NumValue;

            var tongTienPhaiTra2 = tongTien - tienKhachDua; // TongTien - txtTienKhachDua.NumValue
            var tienPhaiThu = tongTien - 0 - tienKhachDua; // TongTien - TongChietKhau - txtTienKhachDua.NumValue
            var tongTienCoNoCu = tongTien + noCu - tienKhachDua; // TongTien + NoCu - txtTienKhachDua.NumValue

            var dt = ExportTableBuilder.WithInfo(Entity.dtInfo)
                .WithNgayThangNam(0)
                .WithTienBangChu(0, "TongTien")
                .WithSetValue("NgayHT", dtpNgayHT.Value)
                .WithAddColumn("NoCu", txtNoCu.Text)
                .WithAddColumn("TenNVLap", cboMaNVLap.aaValueName)
                .WithAddColumn("TienCKInfo", typeof(double), entity.drInfo["TienCKMaster"])
                .WithAddColumn("TenNVGH", "")
                .WithAddColumn("TenNVKD", "")
                .WithAddColumn("TongTienBangChu", DataUtil.TranslateToText(txtTongTien.NumValue))
                .WithAddColumn("TongTienPhaiTra", typeof(double), txtTongTienPhaiTra.NumValue)
                .WithAddColumn("TienBangChu", DataUtil.TranslateToText(txtTongTienPhaiTra.NumValue))
                .WithAddColumn("TongTienPhaiTra2", typeof(double), tongTienPhaiTra2)
                .WithAddColumn("TienPhaiTra2BangChu", DataUtil.TranslateToText(tongTienPhaiTra2))
                .WithAddColumn("TienPhaiThu", typeof(double), tienPhaiThu)
                .WithAddColumn("TienPhaiThuBangChu", DataUtil.TranslateToText(tienPhaiThu))
                .WithAddColumn("TongTienCoNoCu", typeof(double), tongTienCoNoCu)
                .WithAddColumn("TongTienCoNoCuBangChu", DataUtil.TranslateToText(tongTienCoNoCu))
                .Build();

            // Branch columns are added after Build so they land in the table the report receives.
            FillInfoCpn(dt);
            // PrintBC looks the tables up by name in the report DataSet, so this name and "dtItem"
            // must stay as they are.
            dt.TableName = "dtInfo";
            return dt;
        }

        /// <summary>
        /// Seeds a new grid row with quantity 1, zero prices and discounts, cleared flags, the
        /// invoice ID1 and the header warehouse. Any exception is logged and not rethrown, so
        /// adding the row still succeeds.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            try
            {
                g[e.Row, "KhuyenMai"] = false;
                g[e.Row, "STTien"] = false;
                g[e.Row, "STCK"] = false;
                g[e.Row, "SoLuong"] = 1;
                g[e.Row, "CK"] = 0;
                g[e.Row, "GiaBan"] = 0;
                g[e.Row, "TienCK"] = 0;
                g[e.Row, "TienCK2"] = 0;
                g[e.Row, "ThanhTien"] = 0;
                g[e.Row, "TienHang"] = 0;
                g[e.Row, "ID1"] = Entity.ID1;

                // Lines start with the header warehouse. GetDataForSave also fills MaKho again on
                // any row left blank.
                g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
                g[e.Row, "TenKho"] = cboMaKho.SelectedName;
            }
            catch (Exception exception)
            {
                LogError(exception);
            }
        }

        /// <summary>
        /// Routes an edit by column: quantity, price, unit or MaXe recompute TienCK from CK; an
        /// edited TienCK recomputes CK; CKGiaBan drives both. The discount step runs before
        /// CapNhatThanhTienRow because that method reads the updated TienCK.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                var columnName = g.Cols[e.Col].Name;
                var need_calc_sumprice = false;
                if (CoreCols.Is("SoLuong", columnName) ||
                    CoreCols.Is("GiaBan", columnName) ||
                    CoreCols.Is("TenDVT", columnName) || CoreCols.Is("MaXe", columnName))
                {
                    if (CoreCols.Is("GiaBan", columnName))
                    {
                        // Keeps the price the user typed in GiaTruoc alongside GiaBan.
                        CoreCols.SetValue("GiaTruoc", g, CoreCols.GetDouble("GiaBan", g));
                    }

                    need_calc_sumprice = true;
                    CapNhatTienCK(true);
                }
                else if (CoreCols.Is("CK", columnName))
                {
                    CapNhatTienCK(true);
                    need_calc_sumprice = true;
                }
                else if (CoreCols.Is("TienCK", columnName))
                {
                    CapNhatCK();
                    need_calc_sumprice = true;
                }
                else if (CoreCols.Is("CKGiaBan", columnName))
                {
                    UpdateKhiSuaCKGiaBan();
                    need_calc_sumprice = true;
                }

                // Any other column whose current data type is double, int, decimal or long also
                // triggers the row amount recompute.
                var coltype = g.Cols[g.Col].DataType;
                if (!need_calc_sumprice
                    && (coltype == typeof(double) || coltype == typeof(int) || coltype == typeof(decimal) ||
                        coltype == typeof(long)))
                    need_calc_sumprice = true;
                if (need_calc_sumprice)
                    CapNhatThanhTienRow();
            }
            finally
            {
                // Runs even when a step above throws, so the totals are rebuilt and grid redraw
                // comes back on. The exception itself still propagates because there is no catch.
                TinhTongTien();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Sets TienCK on the current row to round(quantity × GiaBan × CK / 100). For example, 10 ×
        /// 50,000 × 5 / 100 = 25,000. STCK records isSuaCK. The cell is written only when the value
        /// changes, and the method returns the resulting TienCK.
        /// </summary>
        private double CapNhatTienCK(bool isSuaCK)
        {
            var ck = Fields.ToDouble(g.GetValue("CK"), 0);
            double soLuong;
            var MoHinhGia = CoreCols.GetString("MoHinhGia", g);
            var SoLuongCW = CoreCols.GetDouble(Cols.SoLuongCW, g);
            var SoLuong = CoreCols.GetDouble(Cols.SoLuong, g);
            // The catch-weight quantity SoLuongCW is used when MoHinhGia is "2" or "0" and
            // PosThietLap.IsQLCatchWeight is on. CapNhatCK and CapNhatThanhTienRow apply the same
            // rule.
            if ((MoHinhGia == "2" || MoHinhGia == "0") &&
                PosThietLap.IsQLCatchWeight)
                // đang chọn đơn vị catch weight
                soLuong = SoLuongCW;
            else
                soLuong = SoLuong;
            var giaBan = Fields.ToDouble(g.GetValue("GiaBan"), 0);
            var tienCK = Fields.ToDouble(g.GetValue("TienCK"), 0);
            var tienCK2 = NumUtils.RoundSoTien(soLuong * giaBan * ck / 100);
            g[g.Row, "STCK"] = isSuaCK;

            if (tienCK2 != tienCK)
            {
                g[g.Row, "TienCK"] = tienCK2;
                tienCK = tienCK2;
            }

            return tienCK;
        }

        /// <summary>
        /// Reverse of CapNhatTienCK: CK = round(TienCK × 100 / (quantity × GiaBan)). For example,
        /// 25,000 × 100 / (10 × 50,000) = 5.
        /// </summary>
        private double CapNhatCK()
        {
            var ck = Fields.ToDouble(g.GetValue("CK"), 0);
            double soLuong;
            var MoHinhGia = CoreCols.GetString("MoHinhGia", g);
            var SoLuongCW = CoreCols.GetDouble(Cols.SoLuongCW, g);
            var SoLuong = CoreCols.GetDouble(Cols.SoLuong, g);
            if ((MoHinhGia == "2" || MoHinhGia == "0") &&
                PosThietLap.IsQLCatchWeight)
                // đang chọn đơn vị catch weight
                soLuong = SoLuongCW;
            else
                soLuong = SoLuong;

            var giaBan = Fields.ToDouble(g.GetValue("GiaBan"), 0);
            var tienCK = Fields.ToDouble(g.GetValue("TienCK"), 0);
            // A zero quantity or price would divide by zero, so CK is left alone and its current
            // value is returned.
            if (soLuong * giaBan != 0)
            {
                var ck2 = NumUtils.RoundSoTien(tienCK * 100 / (soLuong * giaBan));

                if (ck != ck2)
                {
                    g.SetValue("CK", ck2);
                }

                ck = ck2;
            }

            return ck;
        }

        /// <summary>
        /// Treats CKGiaBan as a discount per unit. TienCK becomes quantity × CKGiaBan, and CK
        /// becomes that amount as a whole percent of quantity × GiaBan. For example, 4 × 2,000 =
        /// 8,000, and 8,000 × 100 / 80,000 = 10. This method uses SoLuong directly, even in
        /// catch-weight mode.
        /// </summary>
        private void UpdateKhiSuaCKGiaBan()
        {
            var ckGiaBan = Fields.ToDouble(g.GetValue("CKGiaBan"), 0);
            // A zero or negative per-unit discount leaves TienCK and CK untouched.
            if (ckGiaBan <= 0) return;
            var soLuong = Fields.ToDouble(g.GetValue("SoLuong"), 0);
            var giaBan = Fields.ToDouble(g.GetValue("GiaBan"), 0);
            var tienCK = NumUtils.RoundSoTien(soLuong * ckGiaBan);
            g.SetValue("TienCK", tienCK);
            if (soLuong * giaBan == 0) return;
            var ck = Math.Round(tienCK * 100 / (soLuong * giaBan));
            g.SetValue("CK", ck);
        }


        /// <summary>
        /// Recomputes the current row: ThanhTien = quantity × GiaBan − TienCK − TienCK2 +
        /// ThanhTienGC + ThanhTienDV + Num1…Num5, rounded. TienHang is set to quantity × GiaBan.
        /// </summary>
        private void CapNhatThanhTienRow()
        {
            double soLuong;
            var MoHinhGia = CoreCols.GetString("MoHinhGia", g);
            var SoLuongCW = CoreCols.GetDouble(Cols.SoLuongCW, g);
            var SoLuong = CoreCols.GetDouble(Cols.SoLuong, g);
            if ((MoHinhGia == "2" || MoHinhGia == "0") &&
                PosThietLap.IsQLCatchWeight)
                // đang chọn đơn vị catch weight
                soLuong = SoLuongCW;
            else
                soLuong = SoLuong;

            var giaBan = CoreCols.GetDouble(Cols.GiaBan, g);
            var ck = CoreCols.GetDouble("TienCK", g);
            var ck2 = CoreCols.GetDouble("TienCK2", g);
            var tienGC = CoreCols.GetDouble("ThanhTienGC", g);
            var tienDV = CoreCols.GetDouble("ThanhTienDV", g);
            var tienPhi1 = CoreCols.GetDouble("Num1", g);
            var tienPhi2 = CoreCols.GetDouble("Num2", g);
            var tienPhi3 = CoreCols.GetDouble("Num3", g);
            var tienPhi4 = CoreCols.GetDouble("Num4", g);
            var tienPhi5 = CoreCols.GetDouble("Num5", g);
            var thanhTien = NumUtils.RoundSoTien(soLuong * giaBan - ck - ck2
                                         + tienGC + tienDV + tienPhi1 + tienPhi2 +
                                         tienPhi3 + tienPhi4 + tienPhi5);
            CoreCols.SetValue("ThanhTien", g, NumUtils.RoundSoTien(thanhTien));
            CoreCols.SetValue("TienHang", g, NumUtils.RoundSoTien(soLuong * giaBan));
            // STTien is true whenever the stored amount differs from quantity × price minus both
            // discounts. For example, 3 × 10,000 − 1,000 = 29,000, but with Num1 = 500 ThanhTien
            // is 29,500, so the flag is set.
            bool stt = thanhTien != soLuong * giaBan - ck - ck2;
            CoreCols.SetValue("STTien", g, stt);
        }

        /// <summary>
        /// Fills the current row from the chosen lookup row: codes, names, unit and catch-weight
        /// unit. The price and amounts change only when GiaBanSi is positive. Editing then moves to
        /// the SoLuong cell.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
            {
                return;
            }

            var maBienThe = CoreCols.GetString("Code", dr);
            // Puts the chosen code in the active editor so that ending the edit keeps it instead
            // of the typed text.
            g.EditorText = maBienThe;
            CoreCols.SetValue("MaBarCode", g, CoreCols.GetString("MaBarCode", dr));
            g[g.Row, "MaBienThe"] = maBienThe;
            var MoHinhGia = CoreCols.GetString("MoHinhGia", dr);
            g[g.Row, "MaHang"] = CoreCols.GetString("MaHang", dr);
            g[g.Row, "TenHang"] = CoreCols.GetString("Name", dr);
            g[g.Row, "TenSize"] = CoreCols.GetString("TenSize", dr);
            g[g.Row, "TenMau"] = CoreCols.GetString("TenMau", dr);
            g[g.Row, "TenQuyCach"] = CoreCols.GetString("QuiCach", dr);
            g[g.Row, "MoHinhGia"] = MoHinhGia;
            PosUIHelper.SetDvt(dr, g, "DVT");
            PosUIHelper.BindDVTCWBan(g, g.Row, dr);
            if (CoreCols.GetDouble("GiaBanSi", dr) > 0)
            {
                CoreCols.SetValue("GiaBan", g, CoreCols.GetDouble("GiaBanSi", dr));
                var GiaBan = CoreCols.GetDouble("GiaBanSi", dr);
                var soLuong = CoreCols.GetDouble(Cols.SoLuong, g);
                // A blank quantity becomes 1, so the first amount equals the price.
                if (soLuong == 0) soLuong = 1;
                g[g.Row, "SoLuong"] = soLuong;
                g[g.Row, "GiaBan"] = GiaBan;
                // Both discounts are cleared because the row now uses a fresh price.
                g[g.Row, "TienCK"] = 0;
                g[g.Row, "TienCK2"] = 0;

                // The catch-weight branch bases ThanhTien and TienHang on SoLuongCW, which also
                // defaults to 1 when zero.
                if ((MoHinhGia == "2" || MoHinhGia == "0") &&
                    PosThietLap.IsQLCatchWeight)
                {
                    var soLuong2 = CoreCols.GetDouble(Cols.SoLuongCW, g);
                    if (soLuong2 == 0) soLuong2 = 1;
                    g[g.Row, "ThanhTien"] = NumUtils.RoundSoTien(soLuong2 * GiaBan);
                    g[g.Row, "TienHang"] = NumUtils.RoundSoTien(soLuong2 * GiaBan);
                }
                else
                {
                    g[g.Row, "ThanhTien"] = NumUtils.RoundSoTien(soLuong * GiaBan);
                    g[g.Row, "TienHang"] = NumUtils.RoundSoTien(soLuong * GiaBan);
                }
            }

            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong", -1);
        }

        /// <summary>
        /// Exactly one of the two header discount boxes is editable, chosen by ApTheoTyLeCKMaster,
        /// so the percent and the amount cannot both be typed. Auto-fill controls follow
        /// Entity.IsEditMode.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            txtTongTienInput.AllowEdit = Entity.IsEditMode;
            btnTaoMaHangTuDong.Enabled = Entity.IsEditMode;
            txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;
            chkKhoaSo.Enabled = false;
        }


        /// <summary>
        /// SetDataControl runs first, and its values for ThoiGianLap and the time picker are then
        /// replaced by the current moment. NoCu is set to 0 and MaHopDong is cleared on the header
        /// row.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";

            SetDataControl();

            CoreCols.SetValue(Cols.NoCu, dtInfo.Rows[0], 0);
            CoreCols.SetValue(Cols.MaHopDong, dtInfo.Rows[0], DBNull.Value);

            dtpThoiGianLap.Value = DateTime.Now;
            dtpGioLap.Value = DateTime.Now;

            txtSoDong.NumValue = 5;
            dtpNgayHoaDon.Value = DateTime.Now;

            // The logged-in employee is preselected as creator.
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;

            cboMaKH.SelectedValue = "";
            // The customer is cleared a second time and gets focus, so typing starts with the
            // buyer.
            cboMaKH.Focus();

            SysList.Populate(this);
        }

        protected override void ReadOnlyMode()
        {
            SetDataControl();
            // The document number stays locked in read-only mode.
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// In edit mode, compares the loaded header TienHang with the grid's TienHang subtotal. If
        /// they differ, the totals are recomputed and written straight to S04T_HOADONBAN_INFO and
        /// to drInfo. For example, a header of 900,000 over rows summing to 1,000,000 is corrected
        /// to 1,000,000.
        /// </summary>
        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();
            if (Mode == Status_Form.EditMode)
            {
                var tongTien = g.GetSubTotal("TienHang");
                if (txtTienHang.NumValue != tongTien)
                {
                    TinhTongTien();
                    // A row without ID1 has nothing stored to update, so only the in-memory header
                    // row is corrected.
                    if (!string.IsNullOrEmpty(Entity.ID1))
                    {
                        var sql = @"
                            UPDATE S04T_HOADONBAN_INFO
                            SET TienHang = @TienHang,
                                TongTien = @TongTien,
                                TienThue = @TienThue,
                                TienCKMaster = @TienCKMaster
                            WHERE ID1 = @ID1";
                        Db.ExecNonQuery(sql,
                            "@TienHang", SqlDbType.Float, txtTienHang.NumValue,
                            "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                            "@TienThue", SqlDbType.Float, txtTienThue.NumValue,
                            "@TienCKMaster", SqlDbType.Float, txtTienCKMaster.NumValue,
                            "@ID1", SqlDbType.NVarChar, Entity.ID1);
                    }

                    // The same values go into drInfo so a later Save does not write back the old
                    // amounts.
                    CoreCols.SetValue("TienHang", Entity.drInfo, txtTienHang.NumValue);
                    CoreCols.SetValue("TongTien", Entity.drInfo, txtTongTien.NumValue);
                    CoreCols.SetValue("TienThue", Entity.drInfo, txtTienThue.NumValue);
                    CoreCols.SetValue("TienCKMaster", Entity.drInfo, txtTienCKMaster.NumValue);
                }
                else
                {
                    TinhTongTien();
                }
            }
        }

        protected override void EditMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
            // Puts the grid into edit mode at cell (1, 1).
            g.StartEdittingGrid(1, 1, '\0');
        }

        /// <summary>
        /// Editing is refused when entity.CheckKhoaSo reports a closed period or when a receipt is
        /// already linked to ID1. The warning shows that receipt's number.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo()) return false;
            var sophieu = PosBanHangs.GetPTOfHDBS(Entity.ID1);
            if (!string.IsNullOrEmpty(sophieu))
            {
                Msg.Warning("Đã tạo phiếu thu cho hóa đơn này, không được phép sửa. Số phiếu thu: " + sophieu);
                return false;
            }

            return base.PreEdit();
        }

        /// <summary>
        /// All field and item checks are done by PosBanHangs.CheckBeforeSave for the
        /// VCTypes.HoaDonSi type. The first error text is shown and stops the save.
        /// </summary>
        protected override bool BeforeSave()
        {
            var error = PosBanHangs.CheckBeforeSave(txtID2, cboMaKH, cboMaKho, Entity.dtItem, dtpNgayHT, cboMaBG,
                VCTypes.HoaDonSi);
            if (!string.IsNullOrEmpty(error))
            {
                Msg.Warning(error);
                return false;
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// GetDataForSave must run first because it stamps the header and item rows that the two
        /// UpdateTable calls write through the same executor.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            db.UpdateTable(@"select * from S04T_HOADONBAN_INFO", dtInfo);

            db.UpdateTable(@"Select * from S04T_HOADONBAN_ITEM", dtItem);
        }

        /// <summary>
        /// Every save sets Huy to 0, isExport to false and SiLe to 1. A new invoice also gets
        /// ThoiGianLap and Field1.
        /// </summary>
        private void GetDataForSave()
        {
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["isExport"] = false;
            dtInfo.Rows[0]["SiLe"] = 1;

            if (Entity.IsNewMode)
            {
                var ng = dtpThoiGianLap.Value;
                var gio = dtpGioLap.Value;
                // Combines the day from the date editor with the hour, minute and second from the
                // time picker. For example, a chosen day with 14:30 stores that day at 14:30:00.
                var _lap = new DateTime(ng.Year, ng.Month, ng.Day, gio.Hour, gio.Minute, gio.Second);
                dtInfo.Rows[0]["ThoiGianLap"] = _lap;
                dtInfo.Rows[0]["Field1"] = "S04F_HoaDonBanSiAuto";
            }


            var makhoInfo = cboMaKho.SelectedValue;
            // Only rows that DataUtil.CanAccess accepts get the invoice ID1, Huy = 0 and, when
            // blank, the header warehouse.
            foreach (DataRow dr in dtItem.Rows)
            {
                if (DataUtil.CanAccess(dr))
                {
                    dr["ID1"] = Entity.ID1;
                    dr["Huy"] = 0;
                    if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                    {
                        dr["MaKho"] = makhoInfo;
                    }
                }
            }
        }

        /// <summary>
        /// Needs a MaBienThe on the current row and a Yes answer. After the row is removed, the
        /// header discount is spread again and the totals are rebuilt.
        /// </summary>
        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            var mabt = CoreCols.GetString(Cols.MaBienThe, g);
            if (string.IsNullOrEmpty(mabt)) return;

            try
            {
                if (Msg.Question($"Bạn có chắc muốn xóa dòng có mã [{mabt}]") != DialogResult.Yes) return;

                g.Rows.Remove(g.Row);
                TinhTongTienFull();
            }
            catch (Exception exception)
            {
                LogError(exception);
            }
        }

        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            // For example, NoCu 200,000 plus an invoice total of 1,000,000 shows 1,200,000.
            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
        }

        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            var makh = cboMaKH.SelectedValue;
            var id2 = txtID2.Text;

            // Builds a cash receipt form from the customer and the document number, then opens it.
            // tlsTaoPTNganHang_Click does the same for the bank variant.
            var form = S05F_PhieuThuTien_TCN.FromHDSiThuTM(makh, id2);
            MainUI.OpenForm(form);
        }

        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            var makh = cboMaKH.SelectedValue;
            var id2 = txtID2.Text;

            var form = S05F_PhieuThuTien_TCN.FromHDSiThuNH(makh, id2);
            MainUI.OpenForm(form);
        }

        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            // The two receipt commands live in ctmMenuBottom, which this button shows.
            btnMenuBottom.ShowContextMenu(ctmMenuBottom);
        }

        private void txtCK_Validated(object sender, EventArgs e)
        {
            // Turns the percent into an amount on the goods total, for example 1,000,000 × 5 / 100
            // = 50,000, then spreads it and rebuilds the totals.
            txtTienCKMaster.NumValue = txtTienHang.NumValue * txtCK.NumValue / 100;
            TinhTongTienFull();
        }

        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            // Turns the amount into a whole percent of the goods total, for example 50,000 × 100 /
            // 1,000,000 = 5, then spreads it and rebuilds the totals.
            txtCK.NumValue = Math.Round(txtTienCKMaster.NumValue * 100 / txtTienHang.NumValue);
            TinhTongTienFull();
        }

        /// <summary>
        /// Applies one header percent to every accessible row with positive TienHang. CK2 is set to
        /// the percent, TienCK2 to round(TienHang × percent / 100), and ThanhTien to TienHang −
        /// TienCK − TienCK2 + ThanhTienGC.
        /// </summary>
        private void PhanBoTienCKToGrid()
        {
            if (g.Rows.Count > 0)
            {
                var _dem = 0;
                foreach (DataRow dr in Entity.dtItem.Rows)
                {
                    if (DataUtil.CanAccess(dr) && CoreCols.GetDouble(Cols.TienHang, dr) > 0)
                    {
                        _dem++;
                    }
                }

                if (_dem <= 0)
                {
                    txtCK.NumValue = 0;
                    txtTienCKMaster.NumValue = 0;
                }

                double _pt = 0;
                // In percent mode the typed percent is used. Otherwise the percent is derived from
                // the amount over the TienHang sum and rounded to a whole number. For example,
                // 50,000 over 1,000,000 gives 5, and 33,333 over 1,000,000 gives 3.
                if (PosThietLap.ApTheoTyLeCKMaster)
                {
                    _pt = txtCK.NumValue;
                }
                else
                {
                    var _tientongtienhang = DataUtil.Sum_Col(Entity.dtItem, "TienHang", "");
                    _pt = Math.Round(txtTienCKMaster.NumValue / _tientongtienhang * 100);
                    txtCK.NumValue = _pt;
                }


                g.Redraw = false;
                try
                {
                    foreach (DataRow dr in Entity.dtItem.Rows)
                    {
                        var TienHang = CoreCols.GetDouble(Cols.TienHang, dr);
                        if (DataUtil.CanAccess(dr) && TienHang > 0)
                        {
                            dr["CK2"] = _pt;
                            // For example, rows of 300,000 and 700,000 at 5 percent get TienCK2 of
                            // 15,000 and 35,000.
                            var tienCK2 = Math.Round(CoreCols.GetDouble(Cols.TienHang, dr) * _pt / 100, 0);
                            dr["TienCK2"] = tienCK2;

                            var tienCK = CoreCols.GetDouble("TienCK", dr);
                            var tienGC = CoreCols.GetDouble("ThanhTienGC", dr);
                            var thanhTien = NumUtils.RoundSoTien(TienHang - tienCK - tienCK2 + tienGC);
                            dr["ThanhTien"] = thanhTien;
                        }
                    }

                    // Luôn luôn cập nhật lại tienCK master nếu đúng ra phân bổ CK master thì không đúng nếu ck master < 0
                    if (PosThietLap.ApTheoTyLeCKMaster)
                    {
                        // The header amount is replaced by the sum of the rounded row discounts,
                        // so the header agrees with the rows.
                        var _sumTienCK2 = DataUtil.Sum_Col(Entity.dtItem, "TienCK2", "");
                        txtTienCKMaster.NumValue = _sumTienCK2;
                    }
                }
                finally
                {
                    g.Redraw = true;
                }

                // The current grid row is then recomputed with the full formula, which also adds
                // ThanhTienDV and Num1…Num5.
                CapNhatThanhTienRow();
            }
        }

        /// <summary>
        /// Spreads the header discount unconditionally, then rebuilds the totals. TinhTongTien
        /// spreads it again when the amount is above 0.
        /// </summary>
        private void TinhTongTienFull()
        {
            PhanBoTienCKToGrid();
            TinhTongTien();
        }

        /// <summary>
        /// Totals come from the item table: TienHang sum, ThanhTien sum and ThanhTienDV sum. Tax is
        /// added only when a rate is chosen. The invoice total then subtracts both discount sums
        /// and adds tax and ThanhTienDV.
        /// </summary>
        protected override void TinhTongTien()
        {
            if (txtTienCKMaster.NumValue > 0)
            {
                PhanBoTienCKToGrid();
            }


            var tongTienHang = DataUtil.Sum_Col(Entity.dtItem, "TienHang", "");
            var tongTienTruocThue = DataUtil.Sum_Col(Entity.dtItem, "ThanhTien", "");
            var tienThueDV = DataUtil.Sum_Col(Entity.dtItem, "ThanhTienDV", "");

            txtTienHang.NumValue = tongTienHang;


            double tienThue = 0;
            // With no rate, tax counts as 0 in the total, but txtTienThue keeps whatever it last
            // showed.
            if (!cboThueSuat.IsEmpty)
            {
                // The rate is parsed from the combo's display value, with 0 as fallback. With
                // VATTruocCK on, tax is taken on the TienHang sum without rounding, for example
                // 1,000,000 × 10 / 100 = 100,000. Otherwise it is taken on the ThanhTien sum minus
                // the ThanhTienDV sum, and rounded.
                if (PosThietLap.VATTruocCK)
                    tienThue = tongTienHang * Fields.ToDouble(cboThueSuat.aaValueName, 0) / 100;
                else
                    tienThue = NumUtils.RoundSoTien((tongTienTruocThue - tienThueDV) * Fields.ToDouble(cboThueSuat.aaValueName, 0) / 100);
                txtTienThue.NumValue = tienThue;
            }

            // Invoice total = goods total - line and master discounts + tax + service amounts.
            txtTongTien.NumValue = tongTienHang - DataUtil.Sum_Col(Entity.dtItem, "TienCK", "") - DataUtil.Sum_Col(Entity.dtItem, "TienCK2", "") + tienThue + 0 + tienThueDV - 0 /* hoaHongTT*/;
        }

        /// <summary>
        /// Hands a warehouse change to PosKhos.ProcessChangeKho. It does nothing when the combo is
        /// empty while F4 is enabled, when there is no header row, or when the value matches the
        /// header's stored MaKho.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if (cboMaKho.IsEmpty && BtnF4Enabled)
            {
                return;
            }

            if (Entity.dtInfo == null || Entity.dtInfo.Rows.Count <= 0)
            {
                return;
            }

            if (CoreCols.Is(CoreCols.GetString("MaKho", Entity.dtInfo.Rows[0]), cboMaKho.SelectedValue))
            {
                return;
            }


            PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }


        /// <summary>
        /// Replaces all grid rows with lines generated toward the target total. Before that, it
        /// checks the target amount and the line count, and asks for confirmation only when rows
        /// already exist.
        /// </summary>
        private void btnTaoMahangTuDong_Click(object sender, EventArgs e)
        {
            var _tongTien = txtTongTienInput.NumValue;
            if (_tongTien <= 1000)
            {
                Msg.Warning("Bạn chưa nhập số tiền cho phiếu bán hàng");
                return;
            }

            var _soDong = Fields.ToInt(txtSoDong.NumValue, 0);
            if (_soDong < 2 || _soDong > 10)
            {
                Msg.Warning("Số dòng hợp lệ từ 2-10");
                return;
            }

            var _isContinue = true;

            if (Entity.dtItem.Rows.Count > 0)
                _isContinue = Msg.Question("Bạn có muốn tạo tự động mã hàng cho phiếu bán hàng này") == DialogResult.Yes;

            if (!_isContinue) return;

            g.Redraw = false;
            // The warehouse is read before the rows are cleared. FillAction writes it into each
            // generated row.
            var _maKho = cboMaKho.SelectedValue;
            try
            {
                // Clear toàn bộ row trước
                g.ClearRows();

                var dt = g.Table;
                // Loads the products and prices for the selected price list through the
                // S00S_GetDataHangHoaGia procedure, with LoaiBG 0, the user's language and an
                // empty filter.
                var dtHangHoa = Db.FetchTable("S00S_GetDataHangHoaGia", "@MaBG", SqlDbType.NVarChar, cboMaBG.SelectedValue, "@LoaiBG", SqlDbType.Int, 0, "@lang", SqlDbType.NVarChar, CurrentUser.Language, "@strFilter", SqlDbType.NVarChar, "");
                // Trước hết thêm phiếu
                var ctHangTra = AutoFillFactory.CalculateHoaDon(new AutoFillContext
                {
                    ID1 = Counter.GetID1(Db.Executor()),
                    dtInfo = Entity.dtInfo,
                    dtItem = dt,
                    dtHangHoa = dtHangHoa,
                    TongTien = _tongTien,
                    MaxItem = Math.Max(2, _soDong),
                    FillAction = (dr, row) =>
                    {
                        row["MaKho"] = _maKho;
                    }
                });
            }
            finally
            {
                // Runs even if generation throws: redraw is restored, the grid is reformatted, and
                // the discount and totals are rebuilt from whatever rows exist.
                g.Redraw = true;
                FormatGrid();
                TinhTongTienFull();
            }
        }
        
        private void txtTongTienInput_aaKeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the target box starts auto-fill when the button is enabled. This handler
            // reacts on key up, while the line-count box below reacts on key down.
            if (e.KeyCode == Keys.Return && btnTaoMaHangTuDong.Enabled)
            {
                btnTaoMaHangTuDong.PerformClick();
            }
        }
        private void txtSoDong_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && btnTaoMaHangTuDong.Enabled)
            {
                btnTaoMaHangTuDong.PerformClick();
            }
        }


        /// <summary>
        /// Disposes the designer container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(S04F_HoaDonBanSiAuto));
            this.txtTongTienPhaiTra = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtNoCu = new PrineVo.SydaraNumber();
            this.btnMenuBottom = new MetroFramework.Controls.MetroLink();
            this.ctmMenuBottom = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTaoPTNganHang = new System.Windows.Forms.ToolStripMenuItem();
            this.txtID2 = new PrineVo.SydaraTextBox();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.txtLoaiCT = new PrineVo.SydaraTextBox();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.cboMaBG = new PrineVo.SydaraComboBox();
            this.cboMaKho = new PrineVo.SydaraComboBox();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.btnTaoMaHangTuDong = new MetroFramework.Controls.MetroLink();
            this.cboThueSuat = new PrineVo.SydaraComboBox();
            this.txtTienThue = new PrineVo.SydaraNumber();
            this.txtCK = new PrineVo.SydaraNumber();
            this.chkSTTien = new PrineVo.AdaCheckBox();
            this.txtMaHopDong = new PrineVo.SydaraTextBox();
            this.txtMaHopDong2 = new PrineVo.SydaraTextBox();
            this.txtSoSeri = new PrineVo.SydaraTextBox();
            this.dtpNgayHoaDon = new PrineVo.DateEditor();
            this.txtSoHoaDon = new PrineVo.SydaraTextBox();
            this.txtDiaChi = new PrineVo.SydaraTextBox();
            this.txtTenKH = new PrineVo.SydaraTextBox();
            this.txtDienThoai = new PrineVo.SydaraTextBox();
            this.grbLeft = new System.Windows.Forms.GroupBox();
            this.dtpGioLap = new System.Windows.Forms.DateTimePicker();
            this.dtpThoiGianLap = new PrineVo.DateEditor();
            this.cboMaCNBP = new PrineVo.SydaraComboBox();
            this.grbRight = new System.Windows.Forms.GroupBox();
            this.txtTienCKMaster = new PrineVo.SydaraNumber();
            this.txtID1Ref = new PrineVo.SydaraTextBox();
            this.txtID2Ref = new PrineVo.SydaraTextBox();
            this.dtpNgayTT = new PrineVo.DateEditor();
            this.ctmTheVipActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsCTKM = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTheVip = new System.Windows.Forms.ToolStripMenuItem();
            this.txtTienKhachDua = new PrineVo.SydaraNumber();
            this.txtTongTienInput = new PrineVo.SydaraNumber();
            this.txtSoDong = new PrineVo.SydaraNumber();
            this.pnlMore = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.ctmMenuBottom.SuspendLayout();
            this.grbLeft.SuspendLayout();
            this.grbRight.SuspendLayout();
            this.ctmTheVipActions.SuspendLayout();
            this.pnlMore.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongTienPhaiTra);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTienKhachDua);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Controls.Add(this.txtNoCu);
            this.pnlBottom.Location = new System.Drawing.Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtNoCu, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienKhachDua, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTienPhaiTra, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 195);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 435);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 393);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Controls.Add(this.dtpNgayTT);
            this.tabPageMore.Controls.Add(this.txtID2Ref);
            this.tabPageMore.Controls.Add(this.txtID1Ref);
            this.tabPageMore.Controls.Add(this.chkKhoaSo);
            this.tabPageMore.Controls.Add(this.txtTenKH);
            this.tabPageMore.Controls.Add(this.txtSoSeri);
            this.tabPageMore.Controls.Add(this.cboMaNVLap);
            this.tabPageMore.Controls.Add(this.txtMaHopDong2);
            this.tabPageMore.Controls.Add(this.dtpNgayHoaDon);
            this.tabPageMore.Controls.Add(this.txtSoHoaDon);
            this.tabPageMore.Controls.Add(this.chkSTTien);
            this.tabPageMore.Controls.Add(this.txtMaHopDong);
            this.tabPageMore.Controls.Add(this.txtLoaiCT);
            this.tabPageMore.Controls.Add(this.dtpNgayHT);
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 393);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            this.tabPageMore.Controls.SetChildIndex(this.dtpNgayHT, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtLoaiCT, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtMaHopDong, 0);
            this.tabPageMore.Controls.SetChildIndex(this.chkSTTien, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtSoHoaDon, 0);
            this.tabPageMore.Controls.SetChildIndex(this.dtpNgayHoaDon, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtMaHopDong2, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboMaNVLap, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtSoSeri, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtTenKH, 0);
            this.tabPageMore.Controls.SetChildIndex(this.chkKhoaSo, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtID1Ref, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtID2Ref, 0);
            this.tabPageMore.Controls.SetChildIndex(this.dtpNgayTT, 0);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.Location = new System.Drawing.Point(-3, 3);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1223, 361);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(34, 1);
            this.pnTop.Size = new System.Drawing.Size(1202, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(251, 193);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1340, 1);
            // 
            // txtTongTienPhaiTra
            // 
            this.txtTongTienPhaiTra.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTienPhaiTra.aaLabelWidth = 110;
            this.txtTongTienPhaiTra.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienPhaiTra.AllowEdit = false;
            this.txtTongTienPhaiTra.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienPhaiTra.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienPhaiTra.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienPhaiTra.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTongTienPhaiTra.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtTongTienPhaiTra.Label = "Tổng phải trả";
            this.txtTongTienPhaiTra.Location = new System.Drawing.Point(831, 5);
            this.txtTongTienPhaiTra.Name = "txtTongTienPhaiTra";
            this.txtTongTienPhaiTra.Size = new System.Drawing.Size(241, 26);
            this.txtTongTienPhaiTra.TabIndex = 245;
            this.txtTongTienPhaiTra.Tag = "N";
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 102;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTongTien.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtTongTien.Label = "Tiền hóa đơn";
            this.txtTongTien.Location = new System.Drawing.Point(599, 6);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(227, 26);
            this.txtTongTien.TabIndex = 243;
            this.txtTongTien.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtTongTien_aaTextChanged);
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienHang.aaLabelWidth = 80;
            this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTienHang.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.Location = new System.Drawing.Point(244, 6);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new System.Drawing.Size(225, 26);
            this.txtTienHang.TabIndex = 242;
            // 
            // txtNoCu
            // 
            this.txtNoCu.aaForeColor = System.Drawing.Color.Gray;
            this.txtNoCu.aaLabelWidth = 65;
            this.txtNoCu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNoCu.AllowEdit = false;
            this.txtNoCu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNoCu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNoCu.BackColor = System.Drawing.Color.Transparent;
            this.txtNoCu.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtNoCu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtNoCu.Label = "Nợ cũ";
            this.txtNoCu.Location = new System.Drawing.Point(4, 5);
            this.txtNoCu.Name = "txtNoCu";
            this.txtNoCu.Size = new System.Drawing.Size(189, 26);
            this.txtNoCu.TabIndex = 244;
            this.txtNoCu.Tag = "S";
            this.txtNoCu.Visible = false;
            // 
            // btnMenuBottom
            // 
            this.btnMenuBottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMenuBottom.AutoSize = true;
            this.btnMenuBottom.ContextMenuStrip = this.ctmMenuBottom;
            this.btnMenuBottom.Image = global::EvteRo.Properties.Resources.btnAttachment;
            this.btnMenuBottom.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMenuBottom.ImageSize = 24;
            this.btnMenuBottom.Location = new System.Drawing.Point(434, 1);
            this.btnMenuBottom.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnMenuBottom.Name = "btnMenuBottom";
            this.btnMenuBottom.NoFocusImage = global::EvteRo.Properties.Resources.btnAttachment_NoFocus;
            this.btnMenuBottom.Size = new System.Drawing.Size(110, 30);
            this.btnMenuBottom.TabIndex = 87;
            this.btnMenuBottom.Tag = "L";
            this.btnMenuBottom.Text = "Tạo phiếu thu";
            this.btnMenuBottom.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMenuBottom.UseSelectable = true;
            this.btnMenuBottom.UseStyleColors = true;
            this.btnMenuBottom.Click += new System.EventHandler(this.btnMenuBottom_Click);
            // 
            // ctmMenuBottom
            // 
            this.ctmMenuBottom.BackColor = System.Drawing.Color.White;
            this.ctmMenuBottom.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmMenuBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTaoPTTienMat,
            this.tlsTaoPTNganHang});
            this.ctmMenuBottom.Name = "ctmMenuBottom";
            this.ctmMenuBottom.Size = new System.Drawing.Size(239, 80);
            // 
            // tlsTaoPTTienMat
            // 
            this.tlsTaoPTTienMat.Image = ((System.Drawing.Image)(resources.GetObject("tlsTaoPTTienMat.Image")));
            this.tlsTaoPTTienMat.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsTaoPTTienMat.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            this.tlsTaoPTTienMat.Size = new System.Drawing.Size(238, 38);
            this.tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            this.tlsTaoPTTienMat.Click += new System.EventHandler(this.tlsTaoPTTienMat_Click);
            // 
            // tlsTaoPTNganHang
            // 
            this.tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            this.tlsTaoPTNganHang.Size = new System.Drawing.Size(238, 38);
            this.tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            this.tlsTaoPTNganHang.Click += new System.EventHandler(this.tlsTaoPTNganHang_Click);
            // 
            // txtID2
            // 
            this.txtID2.aaForeColor = System.Drawing.Color.Gray;
            this.txtID2.aaLabelWidth = 90;
            this.txtID2.aaMultiline = false;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2.AllowEdit = false;
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.Transparent;
            this.txtID2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID2.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtID2.Label = "Mã phiếu";
            this.txtID2.Location = new System.Drawing.Point(3, 11);
            this.txtID2.MaxLength = 0;
            this.txtID2.Name = "txtID2";
            this.txtID2.PasswordChar = '\0';
            this.txtID2.Size = new System.Drawing.Size(283, 27);
            this.txtID2.TabIndex = 8;
            // 
            // dtpNgayLap
            // 
            this.dtpNgayLap.aaLabelWidth = 90;
            this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = System.Drawing.Color.Transparent;
            this.dtpNgayLap.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Location = new System.Drawing.Point(3, 36);
            this.dtpNgayLap.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.Size = new System.Drawing.Size(278, 28);
            this.dtpNgayLap.SkipInitValue = false;
            this.dtpNgayLap.TabIndex = 9;
            this.dtpNgayLap.UseCustomBackColor = false;
            // 
            // txtLoaiCT
            // 
            this.txtLoaiCT.aaForeColor = System.Drawing.Color.Gray;
            this.txtLoaiCT.aaLabelWidth = 120;
            this.txtLoaiCT.aaMultiline = false;
            this.txtLoaiCT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLoaiCT.AllowEdit = false;
            this.txtLoaiCT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLoaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLoaiCT.BackColor = System.Drawing.Color.Transparent;
            this.txtLoaiCT.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtLoaiCT.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtLoaiCT.Label = "Loại CT";
            this.txtLoaiCT.Location = new System.Drawing.Point(835, 203);
            this.txtLoaiCT.MaxLength = 0;
            this.txtLoaiCT.Name = "txtLoaiCT";
            this.txtLoaiCT.PasswordChar = '\0';
            this.txtLoaiCT.Size = new System.Drawing.Size(381, 27);
            this.txtLoaiCT.TabIndex = 183;
            // 
            // chkKhoaSo
            // 
            this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            this.chkKhoaSo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = System.Drawing.Color.Transparent;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.chkKhoaSo.Label = "Khóa sổ chứng từ";
            this.chkKhoaSo.Location = new System.Drawing.Point(1103, 234);
            this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(4);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new System.Drawing.Size(127, 20);
            this.chkKhoaSo.TabIndex = 181;
            this.chkKhoaSo.Text = "Khóa sổ chứng từ";
            this.chkKhoaSo.UseCustomBackColor = false;
            this.chkKhoaSo.UseCustomForeColor = false;
            this.chkKhoaSo.UseSelectable = false;
            this.chkKhoaSo.UseStyleColors = false;
            this.chkKhoaSo.UseVisualStyleBackColor = false;
            // 
            // dtpNgayHT
            // 
            this.dtpNgayHT.aaLabelWidth = 120;
            this.dtpNgayHT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHT.BackColor = System.Drawing.Color.Transparent;
            this.dtpNgayHT.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Location = new System.Drawing.Point(835, 12);
            this.dtpNgayHT.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayHT.Name = "dtpNgayHT";
            this.dtpNgayHT.Size = new System.Drawing.Size(381, 28);
            this.dtpNgayHT.SkipInitValue = false;
            this.dtpNgayHT.TabIndex = 179;
            this.dtpNgayHT.UseCustomBackColor = false;
            // 
            // cboMaKH
            // 
            this.cboMaKH.aaCodeWidth = 150;
            this.cboMaKH.aaLabel = "Người mua";
            this.cboMaKH.aaLabelWidth = 90;
            this.cboMaKH.aaMaxDropDownItems = 6;
            this.cboMaKH.aaVisibleAddNew = true;
            this.cboMaKH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.BackColor = System.Drawing.Color.Transparent;
            this.cboMaKH.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.cboMaKH.Label = "Người mua";
            this.cboMaKH.Location = new System.Drawing.Point(4, 9);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(552, 25);
            this.cboMaKH.TabIndex = 10;
            this.cboMaKH.aaItemChanged += new System.EventHandler(this.cboMaKH_aaItemChanged);
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 140;
            this.cboMaNVLap.aaLabel = "Nhân viên lập";
            this.cboMaNVLap.aaLabelWidth = 120;
            this.cboMaNVLap.aaMaxDropDownItems = 6;
            this.cboMaNVLap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.Transparent;
            this.cboMaNVLap.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.cboMaNVLap.Label = "Nhân viên lập";
            this.cboMaNVLap.Location = new System.Drawing.Point(2, 43);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new System.Drawing.Size(643, 25);
            this.cboMaNVLap.TabIndex = 185;
            // 
            // cboMaBG
            // 
            this.cboMaBG.aaLabel = "Bảng giá";
            this.cboMaBG.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaBG.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaBG.BackColor = System.Drawing.Color.White;
            this.cboMaBG.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.cboMaBG.Label = "Bảng giá";
            this.cboMaBG.Location = new System.Drawing.Point(560, 35);
            this.cboMaBG.Margin = new System.Windows.Forms.Padding(0);
            this.cboMaBG.Name = "cboMaBG";
            this.cboMaBG.Size = new System.Drawing.Size(382, 25);
            this.cboMaBG.TabIndex = 27;
            // 
            // cboMaKho
            // 
            this.cboMaKho.aaLabel = "Kho hàng";
            this.cboMaKho.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKho.BackColor = System.Drawing.Color.White;
            this.cboMaKho.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.cboMaKho.Label = "Kho hàng";
            this.cboMaKho.Location = new System.Drawing.Point(560, 62);
            this.cboMaKho.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKho.Name = "cboMaKho";
            this.cboMaKho.Size = new System.Drawing.Size(382, 26);
            this.cboMaKho.TabIndex = 28;
            this.cboMaKho.aaItemChanged += new System.EventHandler(this.cboMaKho_aaItemChanged);
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.Color.Black;
            this.txtGhiChu.aaLabelWidth = 90;
            this.txtGhiChu.aaMultiline = false;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.Transparent;
            this.txtGhiChu.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtGhiChu.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.Location = new System.Drawing.Point(4, 62);
            this.txtGhiChu.MaxLength = 0;
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.PasswordChar = '\0';
            this.txtGhiChu.Size = new System.Drawing.Size(551, 27);
            this.txtGhiChu.TabIndex = 29;
            // 
            // btnTaoMaHangTuDong
            // 
            this.btnTaoMaHangTuDong.AutoSize = true;
            this.btnTaoMaHangTuDong.ContextMenuStrip = this.ctmMenuBottom;
            this.btnTaoMaHangTuDong.Image = ((System.Drawing.Image)(resources.GetObject("btnTaoMaHangTuDong.Image")));
            this.btnTaoMaHangTuDong.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTaoMaHangTuDong.ImageSize = 24;
            this.btnTaoMaHangTuDong.Location = new System.Drawing.Point(550, 1);
            this.btnTaoMaHangTuDong.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnTaoMaHangTuDong.Name = "btnTaoMaHangTuDong";
            this.btnTaoMaHangTuDong.NoFocusImage = ((System.Drawing.Image)(resources.GetObject("btnTaoMaHangTuDong.NoFocusImage")));
            this.btnTaoMaHangTuDong.Size = new System.Drawing.Size(184, 30);
            this.btnTaoMaHangTuDong.TabIndex = 258;
            this.btnTaoMaHangTuDong.Tag = "L";
            this.btnTaoMaHangTuDong.Text = "Xuất hàng theo tổng tiền";
            this.btnTaoMaHangTuDong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTaoMaHangTuDong.UseSelectable = true;
            this.btnTaoMaHangTuDong.UseStyleColors = true;
            this.btnTaoMaHangTuDong.Click += new System.EventHandler(this.btnTaoMahangTuDong_Click);
            // 
            // cboThueSuat
            // 
            this.cboThueSuat.aaCodeWidth = 130;
            this.cboThueSuat.aaLabel = "Thuế suất";
            this.cboThueSuat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboThueSuat.BackColor = System.Drawing.Color.White;
            this.cboThueSuat.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.cboThueSuat.Label = "Thuế suất";
            this.cboThueSuat.Location = new System.Drawing.Point(3, 89);
            this.cboThueSuat.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboThueSuat.Name = "cboThueSuat";
            this.cboThueSuat.Size = new System.Drawing.Size(148, 26);
            this.cboThueSuat.TabIndex = 31;
            this.cboThueSuat.Visible = false;
            this.cboThueSuat.aaItemChanged += new System.EventHandler(this.cboThueSuat_aaItemChanged);
            // 
            // txtTienThue
            // 
            this.txtTienThue.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienThue.aaLabelWidth = 0;
            this.txtTienThue.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienThue.AllowEdit = false;
            this.txtTienThue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienThue.BackColor = System.Drawing.Color.Transparent;
            this.txtTienThue.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTienThue.Label = "";
            this.txtTienThue.Location = new System.Drawing.Point(147, 89);
            this.txtTienThue.Name = "txtTienThue";
            this.txtTienThue.Size = new System.Drawing.Size(139, 26);
            this.txtTienThue.TabIndex = 30;
            this.txtTienThue.Visible = false;
            this.txtTienThue.Validated += new System.EventHandler(this.txtTienThue_Validated);
            // 
            // txtCK
            // 
            this.txtCK.aaForeColor = System.Drawing.Color.Black;
            this.txtCK.aaLabelWidth = 90;
            this.txtCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtCK.BackColor = System.Drawing.Color.Transparent;
            this.txtCK.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtCK.Label = "% CK";
            this.txtCK.Location = new System.Drawing.Point(3, 62);
            this.txtCK.Name = "txtCK";
            this.txtCK.Size = new System.Drawing.Size(144, 26);
            this.txtCK.TabIndex = 32;
            this.txtCK.Visible = false;
            this.txtCK.Validated += new System.EventHandler(this.txtCK_Validated);
            // 
            // chkSTTien
            // 
            this.chkSTTien.aaLabel = "Sửa trường tiền";
            this.chkSTTien.BackColor = System.Drawing.Color.Transparent;
            this.chkSTTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.chkSTTien.Label = "Sửa trường tiền";
            this.chkSTTien.Location = new System.Drawing.Point(924, 232);
            this.chkSTTien.Margin = new System.Windows.Forms.Padding(4);
            this.chkSTTien.Name = "chkSTTien";
            this.chkSTTien.Size = new System.Drawing.Size(150, 24);
            this.chkSTTien.TabIndex = 196;
            this.chkSTTien.Text = "Sửa trường tiền";
            this.chkSTTien.UseCustomBackColor = true;
            this.chkSTTien.UseCustomForeColor = true;
            this.chkSTTien.UseSelectable = true;
            this.chkSTTien.UseStyleColors = true;
            this.chkSTTien.UseVisualStyleBackColor = false;
            this.chkSTTien.Visible = false;
            // 
            // txtMaHopDong
            // 
            this.txtMaHopDong.aaForeColor = System.Drawing.Color.Black;
            this.txtMaHopDong.aaMultiline = false;
            this.txtMaHopDong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaHopDong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaHopDong.BackColor = System.Drawing.Color.Transparent;
            this.txtMaHopDong.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMaHopDong.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtMaHopDong.Label = "HD đặt hàng";
            this.txtMaHopDong.Location = new System.Drawing.Point(840, 302);
            this.txtMaHopDong.MaxLength = 0;
            this.txtMaHopDong.Name = "txtMaHopDong";
            this.txtMaHopDong.PasswordChar = '\0';
            this.txtMaHopDong.Size = new System.Drawing.Size(375, 27);
            this.txtMaHopDong.TabIndex = 195;
            this.txtMaHopDong.Tag = "";
            this.txtMaHopDong.Visible = false;
            // 
            // txtMaHopDong2
            // 
            this.txtMaHopDong2.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaHopDong2.aaMultiline = false;
            this.txtMaHopDong2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaHopDong2.AllowEdit = false;
            this.txtMaHopDong2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaHopDong2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaHopDong2.BackColor = System.Drawing.Color.Transparent;
            this.txtMaHopDong2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMaHopDong2.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtMaHopDong2.Label = "Số đơn hàng";
            this.txtMaHopDong2.Location = new System.Drawing.Point(840, 272);
            this.txtMaHopDong2.MaxLength = 0;
            this.txtMaHopDong2.Name = "txtMaHopDong2";
            this.txtMaHopDong2.PasswordChar = '\0';
            this.txtMaHopDong2.Size = new System.Drawing.Size(376, 27);
            this.txtMaHopDong2.TabIndex = 200;
            this.txtMaHopDong2.Tag = "";
            this.txtMaHopDong2.Visible = false;
            // 
            // txtSoSeri
            // 
            this.txtSoSeri.aaForeColor = System.Drawing.Color.Black;
            this.txtSoSeri.aaLabelWidth = 120;
            this.txtSoSeri.aaMultiline = false;
            this.txtSoSeri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoSeri.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSoSeri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoSeri.BackColor = System.Drawing.Color.Transparent;
            this.txtSoSeri.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSoSeri.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtSoSeri.Label = "Số seri";
            this.txtSoSeri.Location = new System.Drawing.Point(835, 52);
            this.txtSoSeri.MaxLength = 0;
            this.txtSoSeri.Name = "txtSoSeri";
            this.txtSoSeri.PasswordChar = '\0';
            this.txtSoSeri.Size = new System.Drawing.Size(381, 27);
            this.txtSoSeri.TabIndex = 197;
            // 
            // dtpNgayHoaDon
            // 
            this.dtpNgayHoaDon.aaLabelWidth = 120;
            this.dtpNgayHoaDon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayHoaDon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHoaDon.BackColor = System.Drawing.Color.Transparent;
            this.dtpNgayHoaDon.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.dtpNgayHoaDon.Label = "Ngày HĐ";
            this.dtpNgayHoaDon.Location = new System.Drawing.Point(835, 102);
            this.dtpNgayHoaDon.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayHoaDon.Name = "dtpNgayHoaDon";
            this.dtpNgayHoaDon.Size = new System.Drawing.Size(381, 28);
            this.dtpNgayHoaDon.SkipInitValue = false;
            this.dtpNgayHoaDon.TabIndex = 199;
            this.dtpNgayHoaDon.UseCustomBackColor = false;
            // 
            // txtSoHoaDon
            // 
            this.txtSoHoaDon.aaForeColor = System.Drawing.Color.Black;
            this.txtSoHoaDon.aaLabelWidth = 120;
            this.txtSoHoaDon.aaMultiline = false;
            this.txtSoHoaDon.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoHoaDon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSoHoaDon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoHoaDon.BackColor = System.Drawing.Color.Transparent;
            this.txtSoHoaDon.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSoHoaDon.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtSoHoaDon.Label = "Số H.Đơn";
            this.txtSoHoaDon.Location = new System.Drawing.Point(835, 77);
            this.txtSoHoaDon.MaxLength = 0;
            this.txtSoHoaDon.Name = "txtSoHoaDon";
            this.txtSoHoaDon.PasswordChar = '\0';
            this.txtSoHoaDon.Size = new System.Drawing.Size(381, 27);
            this.txtSoHoaDon.TabIndex = 198;
            // 
            // txtDiaChi
            // 
            this.txtDiaChi.aaForeColor = System.Drawing.Color.Black;
            this.txtDiaChi.aaLabelWidth = 90;
            this.txtDiaChi.aaMultiline = false;
            this.txtDiaChi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChi.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiaChi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChi.BackColor = System.Drawing.Color.Transparent;
            this.txtDiaChi.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDiaChi.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtDiaChi.Label = "Địa chỉ";
            this.txtDiaChi.Location = new System.Drawing.Point(4, 36);
            this.txtDiaChi.MaxLength = 0;
            this.txtDiaChi.Name = "txtDiaChi";
            this.txtDiaChi.PasswordChar = '\0';
            this.txtDiaChi.Size = new System.Drawing.Size(551, 27);
            this.txtDiaChi.TabIndex = 202;
            // 
            // txtTenKH
            // 
            this.txtTenKH.aaForeColor = System.Drawing.Color.Black;
            this.txtTenKH.aaLabelWidth = 120;
            this.txtTenKH.aaMultiline = false;
            this.txtTenKH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenKH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTenKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenKH.BackColor = System.Drawing.Color.Transparent;
            this.txtTenKH.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTenKH.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTenKH.Label = "Tên KH";
            this.txtTenKH.Location = new System.Drawing.Point(1, 11);
            this.txtTenKH.MaxLength = 0;
            this.txtTenKH.Name = "txtTenKH";
            this.txtTenKH.PasswordChar = '\0';
            this.txtTenKH.Size = new System.Drawing.Size(644, 27);
            this.txtTenKH.TabIndex = 201;
            // 
            // txtDienThoai
            // 
            this.txtDienThoai.aaForeColor = System.Drawing.Color.Black;
            this.txtDienThoai.aaMultiline = false;
            this.txtDienThoai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienThoai.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDienThoai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienThoai.BackColor = System.Drawing.Color.Transparent;
            this.txtDienThoai.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDienThoai.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtDienThoai.Label = "Điện thoại";
            this.txtDienThoai.Location = new System.Drawing.Point(560, 9);
            this.txtDienThoai.MaxLength = 0;
            this.txtDienThoai.Name = "txtDienThoai";
            this.txtDienThoai.PasswordChar = '\0';
            this.txtDienThoai.Size = new System.Drawing.Size(381, 27);
            this.txtDienThoai.TabIndex = 203;
            // 
            // grbLeft
            // 
            this.grbLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grbLeft.Controls.Add(this.dtpGioLap);
            this.grbLeft.Controls.Add(this.dtpThoiGianLap);
            this.grbLeft.Controls.Add(this.txtDiaChi);
            this.grbLeft.Controls.Add(this.cboMaKH);
            this.grbLeft.Controls.Add(this.txtGhiChu);
            this.grbLeft.Controls.Add(this.cboMaBG);
            this.grbLeft.Controls.Add(this.cboMaKho);
            this.grbLeft.Controls.Add(this.txtDienThoai);
            this.grbLeft.Controls.Add(this.cboMaCNBP);
            this.grbLeft.Location = new System.Drawing.Point(3, 46);
            this.grbLeft.Name = "grbLeft";
            this.grbLeft.Size = new System.Drawing.Size(945, 148);
            this.grbLeft.TabIndex = 318;
            this.grbLeft.TabStop = false;
            // 
            // dtpGioLap
            // 
            this.dtpGioLap.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.dtpGioLap.CustomFormat = "HH:mm";
            this.dtpGioLap.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpGioLap.Location = new System.Drawing.Point(212, 89);
            this.dtpGioLap.MinDate = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtpGioLap.Name = "dtpGioLap";
            this.dtpGioLap.ShowUpDown = true;
            this.dtpGioLap.Size = new System.Drawing.Size(61, 27);
            this.dtpGioLap.TabIndex = 205;
            // 
            // dtpThoiGianLap
            // 
            this.dtpThoiGianLap.aaLabelWidth = 110;
            this.dtpThoiGianLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpThoiGianLap.BackColor = System.Drawing.Color.Transparent;
            this.dtpThoiGianLap.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.dtpThoiGianLap.Label = "Giờ in bill";
            this.dtpThoiGianLap.Location = new System.Drawing.Point(5, 89);
            this.dtpThoiGianLap.Margin = new System.Windows.Forms.Padding(4);
            this.dtpThoiGianLap.Name = "dtpThoiGianLap";
            this.dtpThoiGianLap.Size = new System.Drawing.Size(205, 28);
            this.dtpThoiGianLap.SkipInitValue = false;
            this.dtpThoiGianLap.TabIndex = 204;
            this.dtpThoiGianLap.UseCustomBackColor = false;
            // 
            // cboMaCNBP
            // 
            this.cboMaCNBP.aaCodeWidth = 140;
            this.cboMaCNBP.aaLabel = "Công ty xuất";
            this.cboMaCNBP.aaLabelWidth = 120;
            this.cboMaCNBP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaCNBP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaCNBP.BackColor = System.Drawing.Color.Transparent;
            this.cboMaCNBP.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.cboMaCNBP.Label = "Công ty xuất";
            this.cboMaCNBP.Location = new System.Drawing.Point(285, 90);
            this.cboMaCNBP.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaCNBP.Name = "cboMaCNBP";
            this.cboMaCNBP.Size = new System.Drawing.Size(656, 25);
            this.cboMaCNBP.TabIndex = 185;
            // 
            // grbRight
            // 
            this.grbRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grbRight.Controls.Add(this.txtTienCKMaster);
            this.grbRight.Controls.Add(this.txtID2);
            this.grbRight.Controls.Add(this.dtpNgayLap);
            this.grbRight.Controls.Add(this.txtTienThue);
            this.grbRight.Controls.Add(this.txtCK);
            this.grbRight.Controls.Add(this.cboThueSuat);
            this.grbRight.Location = new System.Drawing.Point(950, 46);
            this.grbRight.Name = "grbRight";
            this.grbRight.Size = new System.Drawing.Size(287, 147);
            this.grbRight.TabIndex = 319;
            this.grbRight.TabStop = false;
            // 
            // txtTienCKMaster
            // 
            this.txtTienCKMaster.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCKMaster.aaLabelWidth = 0;
            this.txtTienCKMaster.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCKMaster.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCKMaster.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCKMaster.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTienCKMaster.Label = "";
            this.txtTienCKMaster.Location = new System.Drawing.Point(147, 62);
            this.txtTienCKMaster.Name = "txtTienCKMaster";
            this.txtTienCKMaster.Size = new System.Drawing.Size(138, 26);
            this.txtTienCKMaster.TabIndex = 34;
            this.txtTienCKMaster.Visible = false;
            this.txtTienCKMaster.Validated += new System.EventHandler(this.TxtTienCKMaster_Validated);
            // 
            // txtID1Ref
            // 
            this.txtID1Ref.aaForeColor = System.Drawing.Color.Gray;
            this.txtID1Ref.aaLabelWidth = 120;
            this.txtID1Ref.aaMultiline = false;
            this.txtID1Ref.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID1Ref.AllowEdit = false;
            this.txtID1Ref.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID1Ref.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID1Ref.BackColor = System.Drawing.Color.Transparent;
            this.txtID1Ref.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID1Ref.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtID1Ref.Label = "Mã đơn hàng";
            this.txtID1Ref.Location = new System.Drawing.Point(835, 153);
            this.txtID1Ref.MaxLength = 0;
            this.txtID1Ref.Name = "txtID1Ref";
            this.txtID1Ref.PasswordChar = '\0';
            this.txtID1Ref.Size = new System.Drawing.Size(381, 27);
            this.txtID1Ref.TabIndex = 206;
            // 
            // txtID2Ref
            // 
            this.txtID2Ref.aaForeColor = System.Drawing.Color.Gray;
            this.txtID2Ref.aaLabelWidth = 120;
            this.txtID2Ref.aaMultiline = false;
            this.txtID2Ref.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2Ref.AllowEdit = false;
            this.txtID2Ref.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID2Ref.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2Ref.BackColor = System.Drawing.Color.Transparent;
            this.txtID2Ref.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID2Ref.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtID2Ref.Label = "Số đơn hàng";
            this.txtID2Ref.Location = new System.Drawing.Point(835, 178);
            this.txtID2Ref.MaxLength = 0;
            this.txtID2Ref.Name = "txtID2Ref";
            this.txtID2Ref.PasswordChar = '\0';
            this.txtID2Ref.Size = new System.Drawing.Size(381, 27);
            this.txtID2Ref.TabIndex = 207;
            // 
            // dtpNgayTT
            // 
            this.dtpNgayTT.aaLabelWidth = 125;
            this.dtpNgayTT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayTT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayTT.BackColor = System.Drawing.Color.Transparent;
            this.dtpNgayTT.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.dtpNgayTT.Label = "Ngày thanh toán";
            this.dtpNgayTT.Location = new System.Drawing.Point(835, 127);
            this.dtpNgayTT.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayTT.Name = "dtpNgayTT";
            this.dtpNgayTT.Size = new System.Drawing.Size(381, 28);
            this.dtpNgayTT.SkipInitValue = false;
            this.dtpNgayTT.TabIndex = 209;
            this.dtpNgayTT.UseCustomBackColor = false;
            // 
            // ctmTheVipActions
            // 
            this.ctmTheVipActions.BackColor = System.Drawing.Color.White;
            this.ctmTheVipActions.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmTheVipActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsCTKM,
            this.tlsTheVip});
            this.ctmTheVipActions.Name = "ctmMenuBottom";
            this.ctmTheVipActions.Size = new System.Drawing.Size(136, 80);
            // 
            // tlsCTKM
            // 
            this.tlsCTKM.Image = ((System.Drawing.Image)(resources.GetObject("tlsCTKM.Image")));
            this.tlsCTKM.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsCTKM.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tlsCTKM.Name = "tlsCTKM";
            this.tlsCTKM.Size = new System.Drawing.Size(135, 38);
            // 
            // tlsTheVip
            // 
            this.tlsTheVip.Name = "tlsTheVip";
            this.tlsTheVip.Size = new System.Drawing.Size(135, 38);
            this.tlsTheVip.Text = "Thẻ VIP";
            // 
            // txtTienKhachDua
            // 
            this.txtTienKhachDua.aaForeColor = System.Drawing.Color.Black;
            this.txtTienKhachDua.aaLabelWidth = 66;
            this.txtTienKhachDua.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienKhachDua.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienKhachDua.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienKhachDua.BackColor = System.Drawing.Color.Transparent;
            this.txtTienKhachDua.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTienKhachDua.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtTienKhachDua.Label = "Đặt cọc";
            this.txtTienKhachDua.Location = new System.Drawing.Point(1072, 6);
            this.txtTienKhachDua.Name = "txtTienKhachDua";
            this.txtTienKhachDua.Size = new System.Drawing.Size(159, 26);
            this.txtTienKhachDua.TabIndex = 241;
            // 
            // txtTongTienInput
            // 
            this.txtTongTienInput.aaForeColor = System.Drawing.Color.Black;
            this.txtTongTienInput.aaLabelWidth = 115;
            this.txtTongTienInput.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienInput.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienInput.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienInput.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTongTienInput.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtTongTienInput.Label = "Nhập tổng tiền";
            this.txtTongTienInput.Location = new System.Drawing.Point(163, 3);
            this.txtTongTienInput.Name = "txtTongTienInput";
            this.txtTongTienInput.Size = new System.Drawing.Size(265, 26);
            this.txtTongTienInput.TabIndex = 1512;
            this.txtTongTienInput.aaKeyUp += new PrineVo.aaKeyUpHandler(this.txtTongTienInput_aaKeyUp);
            // 
            // txtSoDong
            // 
            this.txtSoDong.aaForeColor = System.Drawing.Color.Black;
            this.txtSoDong.aaLabelWidth = 114;
            this.txtSoDong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoDong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoDong.BackColor = System.Drawing.Color.Transparent;
            this.txtSoDong.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtSoDong.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtSoDong.Label = "Số dòng tối đa";
            this.txtSoDong.Location = new System.Drawing.Point(3, 3);
            this.txtSoDong.Name = "txtSoDong";
            this.txtSoDong.Size = new System.Drawing.Size(154, 26);
            this.txtSoDong.TabIndex = 1513;
            this.txtSoDong.aaKeyDown += new PrineVo.aaKeyDownHandler(this.txtSoDong_aaKeyDown);
            // 
            // pnlMore
            // 
            this.pnlMore.Controls.Add(this.txtSoDong);
            this.pnlMore.Controls.Add(this.txtTongTienInput);
            this.pnlMore.Controls.Add(this.btnMenuBottom);
            this.pnlMore.Controls.Add(this.btnTaoMaHangTuDong);
            this.pnlMore.Location = new System.Drawing.Point(279, 195);
            this.pnlMore.Name = "pnlMore";
            this.pnlMore.Size = new System.Drawing.Size(767, 31);
            this.pnlMore.TabIndex = 1518;
            // 
            // S04F_HoaDonBanSiAuto
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Controls.Add(this.pnlMore);
            this.Controls.Add(this.grbRight);
            this.Controls.Add(this.grbLeft);
            this.Name = "S04F_HoaDonBanSiAuto";
            this.Text = "Hóa đơn bán hàng";
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.Controls.SetChildIndex(this.grbLeft, 0);
            this.Controls.SetChildIndex(this.grbRight, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.pnlMore, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ctmMenuBottom.ResumeLayout(false);
            this.grbLeft.ResumeLayout(false);
            this.grbRight.ResumeLayout(false);
            this.ctmTheVipActions.ResumeLayout(false);
            this.pnlMore.ResumeLayout(false);
            this.pnlMore.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
