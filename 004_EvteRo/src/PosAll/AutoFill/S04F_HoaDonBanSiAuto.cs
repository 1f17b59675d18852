/*
 * Runs an editable wholesale sales invoice form: a header of customer, price list, warehouse and
 * dates sits above a line-item grid g, with discount, tax and total fields below it. Grid edits go
 * through g_AfterEdit, which recomputes the row's discount and line amount. Every edit ends in
 * TinhTongTien, which may first spread a master discount across the rows and then sums
 * Entity.dtItem into the footer fields. A separate button asks AutoFillFactory to fill the grid
 * with items whose total matches an entered amount. Saving stamps flags on dtInfo and on each
 * accessible dtItem row, then writes both tables; printing and export build an enriched dtInfo
 * table with branch data and amounts in words.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using PrineVo;
using static PrineVo.Views;
using TalriRo;
using PrineVo.Forms;
using TalriRo;
using TalriRo;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo;
using EvteRo.PosAll;
using EvteRo.PosAll;
using EvteRo.Properties;
using MetroFramework.Controls;
using MetroFramework.Drawing;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_ThuChi;
using static PrineVo.Db;
using static EvteRo.Cols;
using static EvteRo.DanhMucs;
using static PrineVo.DataUtil;
using System.ComponentModel;

namespace EvteRo.PosAll.AutoFill
{
    /// <summary>
    /// Registers the form under the given menu key. The class builds on SydaraChungTu and overrides
    /// its hooks, such as Setupform, NewMode, EditMode, PreEdit, BeforeSave and Save.
    /// </summary>
    [PrineVo.MenuForm("lblS203_HoaDonBanAuto")]
    public class S04F_HoaDonBanSiAuto : PrineVo.Forms.SydaraChungTu
    {
        #region contructor

        protected override FormControlLayoutMode ControlLayoutMode
        {
            get { return FormControlLayoutMode.Office1; }
        }

        /// <summary>
        /// Passes an empty ID1 and no copy flag to the main constructor.
        /// </summary>
        public S04F_HoaDonBanSiAuto() : this("") { }

        /// <summary>
        /// The grid events are wired before the entity exists. g_AfterAddRow reads Entity.ID1, so
        /// the entity assigned on the last line must exist before any row is added. GridName holds
        /// the same key as try_CauHinhLuoiHDSi, so both use one saved layout.
        /// </summary>
        public S04F_HoaDonBanSiAuto(string ID1 = "", bool copy = false)
        {
            InitializeComponent();

            g.AfterEdit += g_AfterEdit;
            g.AfterAddRow += g_AfterAddRow;
            g.Options.GridName = "S04F_HoaDonBanSi.g";

            entity = new HoaDonSiAutoEntity(ID1, copy);
        }

        #endregion

        #region Directive


        protected override List<ButtonEvent> GetToolbarButtons()
        {
            return base.GetToolbarButtons();
        }

        #region when click master button

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // Deletes the invoice identified by ID1 and ID2 through PosBanHangs.DeleteHDSi,
            // handing it DoClose.
            EvteRo.Pos_BanHang.PosBanHangs.DeleteHDSi(this.Entity.ID1, this.Entity.ID2, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            // Export uses the same dtInfo table that printing builds, without the item table.
            var dt = PopulateDtInfo();
            ShowExport(dt, "HoaDonBanSi");
        }

        #endregion

        #region when click on control

        /// <summary>
        /// Copies address, phone and name from the selected customer row, or blanks them when
        /// nothing is selected. On a selection it also picks the price list and estimates the
        /// payment due date.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            var dr = cboMaKH.SelectedRow;
            if (dr == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
            }
            else
            {
                txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
                txtTenKH.Text = Convert.ToString(cboMaKH.aaValueName);

                //cboMaBG
                var MaBG = Fields.ToText(dr["MaBG"]);
                // The customer's price list is used unless the customer has none. In that case the
                // first price list is selected.
                if (String.IsNullOrEmpty(MaBG))
                {
                    cboMaBG.SelectFirstItem();
                }
                else
                {
                    cboMaBG.SelectedValue = MaBG;
                }

                //tạm tính ngày hạn thanh toán
                var songay = Fields.ToInt(dr["DebtLimitDay"]);
                // The due date counts from dtpNgayLap, not from the invoice date; for example, a
                // DebtLimitDay of 30 puts dtpNgayTT 30 days after dtpNgayLap.
                dtpNgayTT.Value = dtpNgayLap.Value.AddDays(songay);
            }
        }

        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            // A new tax rate changes the tax amount, so the totals are recomputed.
            TinhTongTien();
        }

        private void txtTienThue_Validated(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        #endregion

        #region when control / form startup
        /// <summary>
        /// Binds a lookup source to each combo and seeds all four dates with the current time, but
        /// only for a new form. It also registers the item-code editor on MaBienThe, so an item
        /// picked in the grid reaches sfBarcode_aaItemSelected.
        /// </summary>
        protected override void Setupform()
        {
            cboMaCNBP.aaInsertRowNull = false;
            cboMaCNBP.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupChiNhanh);
            cboMaKH.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKhachHang);
            cboMaKho.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKho);
            cboMaBG.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupBangGiaSi);
            cboThueSuat.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupThueSuat);

            if (Mode == Status_Form.New)
            {
                dtpNgayHoaDon.Value = DateTime.Now;
                dtpNgayLap.Value = DateTime.Now;
                dtpNgayTT.Value = DateTime.Now;
                dtpNgayHT.Value = DateTime.Now;
            }

            g.RegisterComboEditor(
               Cols.MaBienThe, "LookupGridHangHoaBan",
               null,
               sfBarcode_aaItemSelected,
               null);

            // Sets up the warehouse column inside grid g as well.
            EvteRo.Lookup.Handlers.LookupKho.ComboGrid_MaKho(g);
        }

        /// <summary>
        /// Shared by NewMode, EditMode and ReadOnlyMode. It resets the auto-fill row count to 5,
        /// seeds the auto-fill amount from the current total, and loads the creation time from
        /// dtInfo's first row, which must exist.
        /// </summary>
        private void SetDataControl()
        {
            txtSoDong.NumValue = 5;
            txtTongTienInput.NumValue = txtTongTien.NumValue;
            dtpThoiGianLap.Value = CoreCols.GetDateTime("ThoiGianLap", this.Entity.dtInfo.Rows[0]);

            var dt = CoreCols.GetDateTime("ThoiGianLap", this.Entity.dtInfo.Rows[0]);
            // The time picker is updated only when the stored ThoiGianLap passes
            // DateUtils.IsValidDate; otherwise it keeps its current value.
            if (DateUtils.IsValidDate(dt))
                dtpGioLap.Value = dt;

            // The deposit field is hidden when the HDSiHideTienCoc setting is on.
            txtTienKhachDua.Visible = !PosThietLap.HDSiHideTienCoc;
        }

        // Grid layout key shared with the wholesale invoice form (S04F_HoaDonBanSi) this form fills.
        private const string try_CauHinhLuoiHDSi = "S04F_HoaDonBanSi.g";
        // One-argument forms read the current row of the line grid g; the DataRow forms stay as in Cols.
        private string GetString(string col) => CoreCols.GetString(col, g);
        private double GetDouble(string col) => CoreCols.GetDouble(col, g);
        /// <summary>
        /// These static overloads read a column from a given DataRow; sfBarcode_aaItemSelected uses
        /// them for lookup rows and cboMaKho_aaItemChanged uses them for dtInfo.
        /// </summary>
        private static string GetString(string col, DataRow dr) => CoreCols.GetString(col, dr);
        private static double GetDouble(string col, DataRow dr) => CoreCols.GetDouble(col, dr);

        protected override void FormatGrid()
        {
            // Applies the saved layout at index 0, then money formatting to the three footer
            // amounts.
            g.SetFormatGrid(try_CauHinhLuoiHDSi, 0);
            SydaraNumber.SetFormatThanhTien(txtTienHang, txtTienThue, txtTongTien);
        }

        /// <summary>
        /// Builds a DataSet holding tables named dtInfo and dtItem for report S04F_HoaDonBanSi. The
        /// item table is a copy, so whatever FillHangHoaExtra adds lands in the copy and not in
        /// Entity.dtItem.
        /// </summary>
        private void PrintBC()
        {
            DataSet ds = new DataSet();

            var dtItem = this.Entity.dtItem.Copy();
            dtItem.TableName = "dtItem";
            FillHangHoaExtra(dtItem);

            ds.Tables.Add(PopulateDtInfo());
            ds.Tables.Add(dtItem);

            ShowReport(this, ds, "S04F_HoaDonBanSi");
        }

        /// <summary>
        /// Adds every column of S00T_ChiNhanh to dtinfo. Then, for each row, it copies the branch
        /// whose BranchID equals that row's MaCNBP into it, passing the listed names as exclusions
        /// to CopyRow.
        /// </summary>
        private void FillInfoCpn(DataTable dtinfo)
        {
            DataTable dt = GetInfoBranch();
            List<string> lsExclusion = Lists.Of("BranchID", "BranchName_V", "BranchName_E", "Address", "Email", "Tel", "MST", "SoTKNH", "TenNganHang", "DonViKinhDoanh");
            foreach (DataColumn col in dt.Columns)
            {
                // Columns are added before the row loop, so each dtinfo row has them even when no
                // branch matches; such rows keep DBNull in them.
                DataUtil.AddColumn(dtinfo, col.ColumnName, col.DataType);
            }
            foreach (DataRow dr in dtinfo.Rows)
            {
                string _MaCNBP = CoreCols.GetString(Cols.MaCNBP, dr);
                var dr_chinhanh = DataUtil.SelectOne(dt, $"BranchID='{_MaCNBP}'");
                if (dr_chinhanh != null)
                {
                    DataUtil.CopyRow(dr_chinhanh, dr, lsExclusion);
                }
            }
        }

        /// <summary>
        /// Reads every branch row; FillInfoCpn calls it once per build of the print table.
        /// </summary>
        public static DataTable GetInfoBranch()
        {
            return FetchTable("select * from  S00T_ChiNhanh");
        }

        /// <summary>
        /// Starts from Entity.dtInfo through ExportTableBuilder and adds date parts, amounts in
        /// words and derived payment figures, then branch data. The result is named dtInfo for both
        /// print and export.
        /// </summary>
        private DataTable PopulateDtInfo()
        {
            // TAMTINH_TCP and TAMTINH_TONGTHANHTIEN both come out as total minus deposit, because
            // the zero term changes nothing: 115000 - 15000 = 100000. TAMTINH_TONGTHANHTIEN2 also
            // adds old debt: 115000 + 20000 - 15000 = 120000.
            double TAMTINH_TCP = txtTongTien.NumValue - txtTienKhachDua.NumValue;
            double TAMTINH_TONGTHANHTIEN = txtTongTien.NumValue - 0 - txtTienKhachDua.NumValue;
            double TAMTINH_TONGTHANHTIEN2 = txtTongTien.NumValue + txtNoCu.NumValue - txtTienKhachDua.NumValue;
            // Each derived amount column is paired with a words column from
            // DataUtil.TranslateToText. TienCKInfo takes the master discount stored in drInfo, not
            // the value on screen.
            var dtinfo = ExportTableBuilder.WithInfo(Entity.dtInfo)
                .WithNgayThangNam(0, true)
                .WithTienBangChu(0, "TongTien")
                .WithSetValue(Cols.NgayHT, dtpNgayHT.Value)
                .WithAddColumn(Cols.NoCu, txtNoCu.Text)
                .WithAddColumn(Cols.TenNVLap, cboMaNVLap.aaValueName)
                .WithAddColumn(Cols.TienCKInfo, typeof(double), Entity.drInfo[Cols.TienCKMaster])
                .WithAddColumn(Cols.TenNVGH, "")
                .WithAddColumn(Cols.TenNVKD, "")
                .WithAddColumn(Cols.TongTienBangChu, DataUtil.TranslateToText(txtTongTien.NumValue))
                .WithAddColumn(Cols.TongTienPhaiTra, typeof(double), txtTongTienPhaiTra.NumValue)
                .WithAddColumn(Cols.TienBangChu, DataUtil.TranslateToText(txtTongTienPhaiTra.NumValue))

                .WithAddColumn(Cols.TongTienPhaiTra2, typeof(double), TAMTINH_TCP)
                .WithAddColumn(Cols.TienPhaiTra2BangChu, DataUtil.TranslateToText(TAMTINH_TCP))

                .WithAddColumn(Cols.TienPhaiThu, typeof(double), TAMTINH_TONGTHANHTIEN)
                .WithAddColumn(Cols.TienPhaiThuBangChu, DataUtil.TranslateToText(TAMTINH_TONGTHANHTIEN))

                .WithAddColumn(Cols.TongTienCoNoCu, typeof(double), TAMTINH_TONGTHANHTIEN2)
                .WithAddColumn(Cols.TongTienCoNoCuBangChu, DataUtil.TranslateToText(TAMTINH_TONGTHANHTIEN2))
                .Build();

            // Branch data is added only after the builder has produced the table.
            FillInfoCpn(dtinfo);

            dtinfo.TableName = "dtInfo";
            return dtinfo;
        }

        /// <summary>
        /// Seeds a new grid row with quantity 1, every flag false and every amount 0, and links it
        /// to Entity.ID1 and the header warehouse. Errors are logged and not rethrown.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            try
            {
                g[e.Row, Cols.KhuyenMai] = false;
                g[e.Row, Cols.STTien] = false;
                g[e.Row, Cols.STCK] = false;
                g[e.Row, Cols.SoLuong] = 1;
                g[e.Row, Cols.CK] = 0;
                g[e.Row, Cols.GiaBan] = 0;
                g[e.Row, Cols.TienCK] = 0;
                g[e.Row, Cols.TienCK2] = 0;
                g[e.Row, Cols.ThanhTien] = 0;
                g[e.Row, Cols.TienHang] = 0;
                g[e.Row, Cols.ID1] = Entity.ID1;
                // The row takes whatever warehouse the header shows when the row is added; a later
                // change of cboMaKho is handled by PosKhos.ProcessChangeKho.
                g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
                g[e.Row, "TenKho"] = cboMaKho.SelectedName;
            }
            catch (Exception ex) { LogError(ex); }
        }

        /// <summary>
        /// Dispatches on the edited column. Quantity, price, unit, MaXe and CK recompute the
        /// discount amount from the percentage; TienCK recomputes the percentage; CKGiaBan derives
        /// both from a per-unit discount. Any handled column, or any other numeric column, then
        /// recomputes the row's line amount. The finally block always reruns the totals and
        /// restores drawing, even if a step throws.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            try
            {
                g.Redraw = false;
                var colName = g.Cols[e.Col].Name;
                bool _doNothing = false;
                if (Is(Cols.SoLuong, colName) || Is(Cols.GiaBan, colName) || Is(Cols.TenDVT, colName) || Is(Cols.MaXe, colName))
                {
                    if (Is(Cols.GiaBan, colName))
                    {
                        // Editing the price also stores it in GiaTruoc on the current row.
                        Cols.GiaTruoc.SetValue(g, GetDouble(Cols.GiaBan));
                    }
                    _doNothing = true;
                    // Passing true also sets STCK on the row.
                    this.CapNhatTienCK(true);//true là từ giá tiền
                }
                if (Is(Cols.CK, colName))
                {
                    this.CapNhatTienCK(true);
                    _doNothing = true;
                }
                else if (Is(Cols.TienCK, colName))
                {
                    this.CapNhatCK();
                    _doNothing = true;
                }
                else if (Is(Cols.CKGiaBan, colName))
                {
                    this.UpdateKhiSuaCKGiaBan();
                    _doNothing = true;
                }


                Type _type = g.Cols[g.Col].DataType;
                // Numeric columns not matched above still trigger a line-amount recompute; text
                // columns do not.
                if (!_doNothing && (_type == typeof(Double) || _type == typeof(Int32) || _type == typeof(Decimal) || _type == typeof(Int64)))
                {
                    _doNothing = true;
                }

                if (_doNothing)
                {
                    this.CapNhatThanhTienRow();
                }

            }
            finally
            {
                this.TinhTongTien();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Recomputes TienCK from CK as quantity × price × CK / 100, rounded with RoundSoTien, and
        /// writes it only when it differs. Example: 10 × 20000 × 5 / 100 = 10000. It sets STCK to
        /// the flag passed in and returns the resulting TienCK.
        /// </summary>
        private double CapNhatTienCK(bool isSuaCK)
        {
            double las_ck = Fields.ToDouble(g.GetValue(Cols.CK));
            double _soLuongBan = 0;
            var _MoHinhGia = GetString(Cols.MoHinhGia);
            double soluongCW = GetDouble(Cols.SoLuongCW);
            double soluongtinh = GetDouble(Cols.SoLuong);
            // The quantity is SoLuongCW when MoHinhGia is "0" or "2" and catch weight is enabled,
            // otherwise SoLuong. The same rule appears in CapNhatCK, CapNhatThanhTienRow and
            // sfBarcode_aaItemSelected, so keep them in step.
            if ((_MoHinhGia == "2" || _MoHinhGia == "0") && PosThietLap.IsQLCatchWeight)
            {
                _soLuongBan = soluongCW;
            }
            else
            {
                _soLuongBan = soluongtinh;
            }
            double gia = Fields.ToDouble(g.GetValue(Cols.GiaBan));
            double las_tienck = Fields.ToDouble(g.GetValue(Cols.TienCK));
            double tienCK = NumUtils.RoundSoTien(_soLuongBan * gia * las_ck / 100);
            g[g.Row, Cols.STCK] = isSuaCK;
            if (tienCK != las_tienck)
            {
                g[g.Row, Cols.TienCK] = tienCK;
                las_tienck = tienCK;
            }
            return las_tienck;
        }
        /// <summary>
        /// Does the inverse of CapNhatTienCK: CK = TienCK × 100 / (quantity × price), rounded by
        /// RoundSoTien. Example: 10000 × 100 / 200000 = 5. It returns the resulting percentage.
        /// </summary>
        private double CapNhatCK()
        {
            double las_ck = Fields.ToDouble(g.GetValue(Cols.CK));
            double _soLuongBan = 0;
            var _MoHinhGia = GetString(Cols.MoHinhGia);
            double soluongCW = GetDouble(Cols.SoLuongCW);
            double soluongtinh = GetDouble(Cols.SoLuong);
            if ((_MoHinhGia == "2" || _MoHinhGia == "0") && PosThietLap.IsQLCatchWeight)
            {
                _soLuongBan = soluongCW;
            }
            else
            {
                _soLuongBan = soluongtinh;
            }
            double gia = Fields.ToDouble(g.GetValue(Cols.GiaBan));
            double las_tienck = Fields.ToDouble(g.GetValue(Cols.TienCK));
            // When quantity × price is 0 the division is skipped, and the stored CK is returned
            // unchanged.
            if (_soLuongBan * gia != 0)
            {
                var _ck = NumUtils.RoundSoTien(las_tienck * 100 / (_soLuongBan * gia));
                if (las_ck != _ck)
                {
                    g.SetValue(Cols.CK, _ck);
                }
                las_ck = _ck;
            }
            return las_ck;
        }

        /// <summary>
        /// Treats CKGiaBan as a discount per unit. TienCK = SoLuong × CKGiaBan, then CK =
        /// round(TienCK × 100 / (SoLuong × GiaBan)). Example: 10 units at 20000 with 1000 off each
        /// give TienCK 10000 and CK 5. A value of 0 or below changes nothing, and SoLuong is used
        /// even for catch-weight items.
        /// </summary>
        private void UpdateKhiSuaCKGiaBan()
        {
            double la_CKGiaBan = Fields.ToDouble(g.GetValue(Cols.CKGiaBan));
            if (la_CKGiaBan > 0)
            {
                double SoLuongBan = Fields.ToDouble(g.GetValue(Cols.SoLuong));
                double giaBan = Fields.ToDouble(g.GetValue(Cols.GiaBan));

                double tienCK = NumUtils.RoundSoTien(SoLuongBan * la_CKGiaBan);
                g.SetValue(Cols.TienCK, tienCK);
                // When quantity × price is 0, TienCK has already been written but CK is left as it
                // was.
                if (SoLuongBan * giaBan == 0) return;
                double ck = Math.Round(tienCK * 100 / (SoLuongBan * giaBan));
                g.SetValue(Cols.CK, ck);
            }

        }

        /// <summary>
        /// Sets ThanhTien to quantity × price − TienCK − TienCK2 + ThanhTienGC + ThanhTienDV +
        /// Num1..Num5, rounded, and TienHang to quantity × price. Example: 10 × 20000 − 10000 =
        /// 190000, with TienHang 200000. It writes only the current grid row.
        /// </summary>
        private void CapNhatThanhTienRow()
        {
            double _soLuongBan = 0;
            var _MoHinhGia = GetString(Cols.MoHinhGia);
            double soluongCW = GetDouble(Cols.SoLuongCW);
            double soluongtinh = GetDouble(Cols.SoLuong);
            if ((_MoHinhGia == "2" || _MoHinhGia == "0") && PosThietLap.IsQLCatchWeight)
            {
                _soLuongBan = soluongCW;
            }
            else
            {
                _soLuongBan = soluongtinh;
            }
            var gGiaBan = GetDouble(Cols.GiaBan);
            var gTienCK = GetDouble(Cols.TienCK);
            var gTienCK2 = GetDouble(Cols.TienCK2);
            var gThanhTienGC = GetDouble(Cols.ThanhTienGC);
            var gThanhTienDV = GetDouble(Cols.ThanhTienDV);
            var gThanhTien1 = GetDouble(Cols.Num1);
            var gThanhTien2 = GetDouble(Cols.Num2);
            var gThanhTien3 = GetDouble(Cols.Num3);
            var gThanhTien4 = GetDouble(Cols.Num4);
            var gThanhTien5 = GetDouble(Cols.Num5);

            double thanhTien = NumUtils.RoundSoTien(_soLuongBan * gGiaBan - gTienCK - gTienCK2 + gThanhTienGC + gThanhTienDV + gThanhTien1 + gThanhTien2 + gThanhTien3 + gThanhTien4 + gThanhTien5);
            Cols.ThanhTien.SetValue(g, NumUtils.RoundSoTien(thanhTien));
            Cols.TienHang.SetValue(g, NumUtils.RoundSoTien(_soLuongBan * gGiaBan));

            // STTien is true when ThanhTien differs from quantity × price less both discounts, for
            // instance when a ThanhTienGC, ThanhTienDV or Num column is non-zero.
            var STTien = thanhTien != (_soLuongBan * gGiaBan - gTienCK - gTienCK2);
            Cols.STTien.SetValue(g, STTien);
        }

        /// <summary>
        /// Fills the current grid row from the picked item row: codes, MaHang, Name, TenSize,
        /// TenMau, QuiCach, MoHinhGia and unit. Pricing is set only when GiaBanSi is positive. It
        /// ends by starting an edit on the quantity cell. A null row does nothing.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
            {
                return;
            }

            string ParentID = GetString(Cols.Code, dr);
            // The item's Code becomes both the editor text and MaBienThe.
            g.EditorText = ParentID;

            Cols.MaBarCode.SetValue(g, GetString(Cols.MaBarCode, dr));
            g[g.Row, Cols.MaBienThe] = ParentID;
           
            string moHinhGia = GetString(Cols.MoHinhGia, dr);
            g[g.Row, Cols.MaHang] = GetString(Cols.MaHang, dr);
            g[g.Row, Cols.TenHang] = GetString(Cols.Name, dr);            
            g[g.Row, Cols.TenSize] = GetString(Cols.TenSize, dr);
            g[g.Row, Cols.TenMau] = GetString(Cols.TenMau, dr);
            g[g.Row, Cols.TenQuyCach] = GetString(Cols.QuiCach, dr);
            g[g.Row, Cols.MoHinhGia] = moHinhGia;

            PosUIHelper.SetDvt(dr, g, Cols.DVT);

            PosUIHelper.BindDVTCWBan(g, g.Row, dr);

            // Items without a positive GiaBanSi keep the row's existing price and amounts.
            if (GetDouble(Cols.GiaBanSi, dr) > 0)
            {
                Cols.GiaBan.SetValue(g, GetDouble(Cols.GiaBanSi, dr));
                var giaBan = GetDouble(Cols.GiaBanSi, dr);
                var soLuongBan = GetDouble(Cols.SoLuong);
                // A zero quantity becomes 1, so a fresh pick always has a quantity.
                if (soLuongBan == 0)
                {
                    soLuongBan = 1;
                }

                g[g.Row, Cols.SoLuong] = soLuongBan;
                g[g.Row, Cols.GiaBan] = giaBan;
                g[g.Row, Cols.TienCK] = 0;
                g[g.Row, Cols.TienCK2] = 0;

                // Catch-weight items are priced by SoLuongCW, counted as at least 1 here without
                // writing it back; for example, 2.5 × 40000 = 100000.
                if ((moHinhGia == "2" || moHinhGia == "0") && PosThietLap.IsQLCatchWeight)
                {
                    var soluongCW = GetDouble(Cols.SoLuongCW);
                    if (soluongCW == 0)
                    {
                        soluongCW = 1;
                    }
                    g[g.Row, Cols.ThanhTien] = NumUtils.RoundSoTien(soluongCW * giaBan);
                    g[g.Row, Cols.TienHang] = NumUtils.RoundSoTien(soluongCW * giaBan);
                }
                else
                {
                    g[g.Row, Cols.ThanhTien] = NumUtils.RoundSoTien(soLuongBan * giaBan);
                    g[g.Row, Cols.TienHang] = NumUtils.RoundSoTien(soLuongBan * giaBan);
                }
            }

            PosUIHelper.StartEditAfterItemSelected(g, Cols.SoLuong);
        }

        /// <summary>
        /// The auto-fill amount and button can be used only in edit mode. The master discount is
        /// entered as a percentage when ApTheoTyLeCKMaster is on and as an amount otherwise, never
        /// both. The lock checkbox is always disabled.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            txtTongTienInput.AllowEdit = this.Entity.IsEditMode;
            btnTaoMaHangTuDong.Enabled = this.Entity.IsEditMode;

            txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;
            chkKhoaSo.Enabled = false;
        }

        /// <summary>
        /// Resets the header for a new invoice. It clears the customer, zeroes NoCu and clears
        /// MaHopDong in dtInfo's first row, sets the times to now, defaults the creator to the
        /// current user and focuses the customer combo.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            SetDataControl();

            CoreCols.SetValue(Cols.NoCu, base.dtInfo.Rows[0], 0);
            CoreCols.SetValue(Cols.MaHopDong, base.dtInfo.Rows[0], DBNull.Value);
            this.dtpThoiGianLap.Value = DateTime.Now;


            dtpGioLap.Value = DateTime.Now;
            txtSoDong.NumValue = 5;
            dtpNgayHoaDon.Value = DateTime.Now;
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            cboMaKH.SelectedValue = "";
            cboMaKH.Focus();
            SysList.Populate(this);
        }

        /// <summary>
        /// Loads the shared control values and locks the invoice number.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// In edit mode it compares the footer's goods value with the grid's TienHang subtotal. On
        /// a mismatch it recomputes the totals and, when ID1 is set, writes TienHang, TongTien,
        /// TienThue and TienCKMaster straight to S04T_HOADONBAN_INFO. Otherwise the totals are only
        /// recomputed on screen.
        /// </summary>
        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();
            if (Mode == Status_Form.Edit)
            {
                var tienhangTheoGrid = g.GetSubTotal(Cols.TienHang);
                if (txtTienHang.NumValue != tienhangTheoGrid)
                {
                    this.TinhTongTien();
                    if (!String.IsNullOrEmpty(this.Entity.ID1))
                    {
                        var sql = @"
                            UPDATE S04T_HOADONBAN_INFO
                            SET TienHang = @TienHang,
                                TongTien = @TongTien,
                                TienThue = @TienThue,
                                TienCKMaster = @TienCKMaster
                            WHERE ID1 = @ID1";
                        ExecNonQuery(sql
                            , "@TienHang", SqlDbType.Float, txtTienHang.NumValue
                            , "@TongTien", SqlDbType.Float, txtTongTien.NumValue
                            , "@TienThue", SqlDbType.Float, txtTienThue.NumValue
                            , "@TienCKMaster", SqlDbType.Float, txtTienCKMaster.NumValue
                            , "@ID1", SqlDbType.NVarChar, this.Entity.ID1);
                    }
                    // drInfo is updated even without an ID1, so the in-memory header matches the
                    // footer.
                    Cols.TienHang.SetValue(this.Entity.drInfo, txtTienHang.NumValue);
                    Cols.TongTien.SetValue(this.Entity.drInfo, txtTongTien.NumValue);
                    Cols.TienThue.SetValue(this.Entity.drInfo, txtTienThue.NumValue);
                    Cols.TienCKMaster.SetValue(this.Entity.drInfo, txtTienCKMaster.NumValue);
                }
                else
                {
                    this.TinhTongTien();
                }
            }
        }

        /// <summary>
        /// Loads the shared values, locks the invoice number and puts focus on the first grid cell.
        /// </summary>
        protected override void EditMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
            SelectFirstGridCellAfterLoad();
        }

        #endregion

        #endregion

        #region Save

        /// <summary>
        /// Blocks editing when the entity reports a closed period, or when a receipt already exists
        /// for this invoice; the warning shows the receipt number. Otherwise it defers to the base
        /// check.
        /// </summary>
        protected override bool PreEdit()
        {
            if (Entity.CheckKhoaSo())
                return false;
            // Check phiếu thu đã được tạo chưa
            string ptID = EvteRo.Pos_BanHang.PosBanHangs.GetPTOfHDBS(Entity.ID1);
            if (!string.IsNullOrEmpty(ptID))
            {
                Msg.Warning("Đã tạo phiếu thu cho hóa đơn này, không được phép sửa. Số phiếu thu: " + ptID);
                return false;
            }
            return base.PreEdit();
        }

        protected override bool BeforeSave()
        {
            // Validates the header and items as a HoaDonSi voucher; any non-empty message is shown
            // and cancels the save.
            var checkResult = EvteRo.Pos_BanHang.PosBanHangs.CheckBeforeSave(txtID2, cboMaKH, cboMaKho, Entity.dtItem, dtpNgayHT, cboMaBG, VCTypes.HoaDonSi);
            if (!string.IsNullOrEmpty(checkResult))
            {
                Msg.Warning(checkResult);
                return false;
            }

            return base.BeforeSave();
        }

        protected override void PrepareSaveData()
        {
            // Runs before Save, so the flags and item keys are set in dtInfo and dtItem before
            // they are written.
            GetDataForSave();
        }

        /// <summary>
        /// Writes the header and then the items through the same DbExecutor; each select text names
        /// the table that UpdateTable writes.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            db.UpdateTable("select * from S04T_HOADONBAN_INFO", dtInfo);
            db.UpdateTable("Select * from S04T_HOADONBAN_ITEM", dtItem);
        }

        /// <summary>
        /// Marks the header with Huy 0, isExport false and SiLe 1. Each accessible item row gets
        /// ID1 and Huy 0, plus the header warehouse when its own is blank.
        /// </summary>
        private void GetDataForSave()
        {
            this.dtInfo.Rows[0]["Huy"] = 0;
            this.dtInfo.Rows[0]["isExport"] = false;
            this.dtInfo.Rows[0]["SiLe"] = 1;

            if (Entity.IsNewMode)
            {
                // ThoiGianLap joins the date from dtpThoiGianLap with the hour, minute and second
                // from dtpGioLap, for example the picked day at 14:30:00.
                var _thoiGianLap = new DateTime(dtpThoiGianLap.Value.Year, dtpThoiGianLap.Value.Month, dtpThoiGianLap.Value.Day, dtpGioLap.Value.Hour, dtpGioLap.Value.Minute, dtpGioLap.Value.Second);
                this.dtInfo.Rows[0]["ThoiGianLap"] = _thoiGianLap;
                this.dtInfo.Rows[0]["Field1"] = "S04F_HoaDonBanSiAuto"; // Đánh dấu ứng dụng tạo
            }


            string maKho = cboMaKho.SelectedValue;
            
            foreach (DataRow dr in dtItem.Rows)
            {                
                if (dr.CanAccess())
                {
                    dr["ID1"] = Entity.ID1;
                    dr["Huy"] = 0;
                    // Rows that already carry a warehouse, for example from g_AfterAddRow or
                    // auto-fill, keep it.
                    if (String.IsNullOrEmpty(Fields.ToText(dr["MaKho"])))
                    {
                        dr["MaKho"] = maKho;
                    }
                }
            }
        }

        #endregion

        #region Btn thêm xóa dòng

        /// <summary>
        /// Deletes the current row after a yes/no prompt that names its MaBienThe; rows without a
        /// code are ignored. TinhTongTienFull then spreads the master discount again and totals.
        /// </summary>
        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            string code = g.GetString(Cols.MaBienThe);
            if (String.IsNullOrEmpty(code)) return;
            try
            {
                if (!(Msg.Question("Bạn có chắc muốn xóa dòng có mã [" + code + "]", "") == DialogResult.Yes)) return;
                g.GetDataRow(g.Row)?.Delete();
                TinhTongTienFull();
            }
            catch (Exception ex) { base.LogError(ex); }
        }

        #endregion

        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            // Keeps the amount due equal to old debt plus the invoice total, e.g. 20000 + 115000 =
            // 135000.
            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
        }

        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            string MaKH = cboMaKH.SelectedValue;
            string ID2 = txtID2.Text;
            // Opens a cash receipt, prefilled from the customer and invoice number, as a non-modal
            // form; the bank handler below differs only in the factory method it calls.
            var f = S05F_PhieuThuTien_TCN.FromHDSiThuTM(MaKH, ID2);
            MainUI.OpenForm(f, showDialog: false);
        }

        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            string MaKH = cboMaKH.SelectedValue;
            string ID2 = txtID2.Text;
            var f = S05F_PhieuThuTien_TCN.FromHDSiThuNH(MaKH, ID2);
            MainUI.OpenForm(f, showDialog: false);
        }

        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            var menu = ctmMenuBottom;
            // Shows the receipt menu at the button.
            UIForms.ShowContextMenu(btnMenuBottom, menu);
        }

        private void txtCK_Validated(object sender, EventArgs e)
        {
            // Turns an entered master percentage into an amount: goods value × percent / 100, e.g.
            // 200000 × 5 / 100 = 10000. The full recompute then spreads it to the rows.
            txtTienCKMaster.NumValue = txtTienHang.NumValue * txtCK.NumValue / 100;
            this.TinhTongTienFull();
        }

        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            // Turns an entered master amount into a whole percentage: round(amount × 100 / goods
            // value), e.g. 10000 × 100 / 200000 = 5.
            txtCK.NumValue = Math.Round((txtTienCKMaster.NumValue * 100) / txtTienHang.NumValue);
            this.TinhTongTienFull();
        }

        /// <summary>
        /// Spreads the master discount over item rows as CK2 and TienCK2. The percentage is txtCK
        /// when ApTheoTyLeCKMaster is on; otherwise it is derived from the master amount over the
        /// summed TienHang. Each accessible row with positive TienHang gets TienCK2 =
        /// round(TienHang × pct / 100) and ThanhTien = TienHang − TienCK − TienCK2 + ThanhTienGC.
        /// Nothing happens when the grid has no rows.
        /// </summary>
        private void PhanBoTienCKToGrid()
        {
            // Chỉ phân bổ khi tổng tiền hàng ở hóa đơn big hơn 0
            // Nếu gõ tiền hàng ở hóa đơn small thì ko tự động tạo tiền đc
            if (g.Rows.Count > 0)
            {
                int CountTienHang = 0;
                foreach (DataRow dr in Entity.dtItem.Rows)
                {
                    if (dr.CanAccess() && dr.GetDouble(Cols.TienHang) > 0)
                        CountTienHang++;
                }

                // When no row has a positive goods value, both master discount fields are zeroed.
                if (CountTienHang <= 0)
                {
                    txtCK.NumValue = 0;
                    txtTienCKMaster.NumValue = 0;
                }

                var tyle = 0d;
                if (PosThietLap.ApTheoTyLeCKMaster)
                {
                    tyle = txtCK.NumValue;
                }
                else
                {
                    var tonghang = PrineVo.DataUtil.Sum_Col(Entity.dtItem, Cols.TienHang);

                    // The derived percentage is rounded to a whole number, e.g. 7500 over 200000
                    // is 3.75, stored as 4.
                    tyle = tonghang != 0 ? Math.Round(txtTienCKMaster.NumValue / tonghang * 100) : 0;
                    txtCK.NumValue = tyle;
                }
                g.Redraw = false;
                try
                {
                    foreach (DataRow dr in Entity.dtItem.Rows)
                    {
                        var ttien = dr.GetDouble(Cols.TienHang);
                        if (dr.CanAccess() && ttien > 0)
                        {
                            dr["CK2"] = tyle;
                            // Example: TienHang 200000 at 5% gives TienCK2 10000 and, with no line
                            // discount or ThanhTienGC, ThanhTien 190000.
                            var sotienCK2 = Math.Round(dr.GetDouble(Cols.TienHang) * tyle / 100, 0);
                            dr["TienCK2"] = sotienCK2;

                            //ở đây tự động tính lại thành tiền
                            var TienCK = dr.GetDouble(Cols.TienCK);
                            var tgia = dr.GetDouble(Cols.ThanhTienGC);
                            var thanhtien = NumUtils.RoundSoTien(ttien - TienCK - sotienCK2 + tgia);
                            dr["ThanhTien"] = thanhtien;
                        }
                    }
                    // In percentage mode the master amount is reset to the sum of the row amounts.
                    if (PosThietLap.ApTheoTyLeCKMaster)
                    {
                        var tongCK2 = PrineVo.DataUtil.Sum_Col(Entity.dtItem, Cols.TienCK2);
                        txtTienCKMaster.NumValue = tongCK2;
                    }
                }
                finally
                {
                    g.Redraw = true;
                }
                // Recomputes only the current grid row with the full formula, so that row's
                // ThanhTien also gets its service and Num amounts back.
                this.CapNhatThanhTienRow();
            }
        }
        /// <summary>
        /// Always spreads the master discount before totalling, whereas TinhTongTien does so only
        /// when the master amount is positive.
        /// </summary>
        private void TinhTongTienFull()
        {
            PhanBoTienCKToGrid();
            this.TinhTongTien();
        }

        /// <summary>
        /// Sums TienHang, ThanhTien and ThanhTienDV over Entity.dtItem and computes tax when a rate
        /// is chosen. With VATTruocCK, tax is taken on goods value before discounts; otherwise it
        /// is taken on ThanhTien minus service, rounded. Example at 10%: 200000 of goods gives
        /// 20000 before discount, or (190000 − 0) × 10 / 100 = 19000 after.
        /// </summary>
        protected override void TinhTongTien()
        {
            // Chỉ phân bổ khi tổng tiền hàng ở hóa đơn big hơn 0
            // Nếu gõ tiền hàng ở hóa đơn small thì ko tự động tạo tiền đc
            if (txtTienCKMaster.NumValue > 0)
            {
                PhanBoTienCKToGrid();
            }

            double tonghang = PrineVo.DataUtil.Sum_Col(Entity.dtItem, Cols.TienHang);
            double thanhtien = PrineVo.DataUtil.Sum_Col(Entity.dtItem, Cols.ThanhTien);
            double tienDV = PrineVo.DataUtil.Sum_Col(Entity.dtItem, Cols.ThanhTienDV);
            txtTienHang.NumValue = tonghang;

            double _tienthue = 0;
            // With no tax rate chosen, txtTienThue keeps its earlier value, but the total adds
            // zero tax.
            if (!cboThueSuat.IsEmpty)
            {
                if (PosThietLap.VATTruocCK)
                {
                    _tienthue = tonghang * Fields.ToDouble(cboThueSuat.aaValueName) / 100;
                }
                else
                {
                    _tienthue = NumUtils.RoundSoTien((thanhtien - tienDV) * Fields.ToDouble(cboThueSuat.aaValueName) / 100);
                }

                txtTienThue.NumValue = _tienthue;
            }

            // The total is goods value less line and master discounts plus tax plus service
            // amounts. Example: 100000 - 0 - 0 + 10000 + 5000 = 115000.
            txtTongTien.NumValue = tonghang - PrineVo.DataUtil.Sum_Col(Entity.dtItem, Cols.TienCK) - PrineVo.DataUtil.Sum_Col(Entity.dtItem, Cols.TienCK2) + _tienthue + 0 + tienDV - 0;
        }

        /// <summary>
        /// Acts only when a warehouse is chosen or F4 is disabled, and the header row exists.
        /// Picking the warehouse already stored in dtInfo is ignored; any other pick goes to
        /// PosKhos.ProcessChangeKho, which updates the grid.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if ((!cboMaKho.IsEmpty || !BtnF4Enabled) && this.Entity.dtInfo != null && this.Entity.dtInfo.Rows.Count > 0)
            {
                if (Is(GetString(Cols.MaKho, this.Entity.dtInfo.Rows[0]), cboMaKho.SelectedValue))
                {
                    return;
                }

                EvteRo.Pos_Kho.PosKhos.ProcessChangeKho(cboMaKho, g, this.IsNewForm);
            }
        }

        /// <summary>
        /// Auto-fill requires an amount above 1000 and a row count from 2 to 10. It clears the
        /// grid, loads items for the chosen price list from S00S_GetDataHangHoaGia, and lets
        /// AutoFillFactory.CalculateHoaDon fill g.Table for the given TongTien. The finally block
        /// restores drawing, reformats the grid and runs the full totals.
        /// </summary>
        private void btnTaoMahangTuDong_Click(object sender, EventArgs e)
        {
            double tongTien = txtTongTienInput.NumValue;
            if (tongTien <= 1000)
            {
                Msg.Warning("Bạn chưa nhập số tiền cho phiếu bán hàng");
                return;
            }

            int soDong = Fields.ToInt(txtSoDong.NumValue); 
            if (soDong < 2 || soDong > 10)
            {
                Msg.Warning("Số dòng hợp lệ từ 2-10");
                return;
            }

            bool question = true;
            // The prompt appears only when rows already exist; an empty grid is filled without
            // asking.
            if (this.Entity.dtItem.Rows.Count > 0)
            {
                question = Msg.Question("Bạn có muốn tạo tự động mã hàng cho phiếu bán hàng này", "") == DialogResult.Yes;
            }

            if (!question)
            {
                return;
            }

            g.Redraw = false;
            var maKho = cboMaKho.SelectedValue;
            try
            {
                g.ClearRows();
                var dtItem = g.Table;
                var dtHangHoa = Db.FetchTable("S00S_GetDataHangHoaGia"
                    , "@MaBG", SqlDbType.NVarChar, cboMaBG.SelectedValue
                    , "@LoaiBG", SqlDbType.Int, 0
                    , "@lang", SqlDbType.NVarChar, CurrentUser.Language
                    , "@strFilter", SqlDbType.NVarChar, "");
                // The context gets a fresh ID1 from the counter. FillAction gives each filled row
                // the header warehouse captured before the grid was cleared.
                AutoFillContext context = AutoFillFactory.CalculateHoaDon(new AutoFillContext()
                {
                    ID1 = base.Counter.GetID1(Db.Executor()),
                    dtInfo = this.Entity.dtInfo,
                    dtItem = dtItem,
                    dtHangHoa = dtHangHoa,
                    TongTien = tongTien,
                    MaxItem = Math.Max(2, soDong),
                    FillAction = (dr, row) => row["MaKho"] = maKho
                });
            }
            finally
            {
                g.Redraw = true;
                this.FormatGrid();
                this.TinhTongTienFull();
            }
        }

        private void txtTongTienInput_aaKeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the amount field clicks the auto-fill button when it is enabled; the
            // row-count field below does the same on key down.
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
        #region mã code do designer tạo ra
        /// <summary> Clean up any resources being used. </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> Required method for Designer support - do not modify the contents of this method with the code editor. </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_HoaDonBanSiAuto));
            this.txtTongTienPhaiTra = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtNoCu = new PrineVo.SydaraNumber();
            this.btnMenuBottom = new MetroFramework.Controls.MetroLink();
            this.ctmMenuBottom = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTaoPTNganHang = new System.Windows.Forms.ToolStripMenuItem();
            this.txtID2 = new PrineVo.TextEditor();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.cboMaBG = new PrineVo.SydaraComboBox();
            this.cboMaKho = new PrineVo.SydaraComboBox();
            this.txtGhiChu = new PrineVo.TextEditor();
            this.btnTaoMaHangTuDong = new MetroFramework.Controls.MetroLink();
            this.cboThueSuat = new PrineVo.SydaraComboBox();
            this.txtTienThue = new PrineVo.SydaraNumber();
            this.txtCK = new PrineVo.SydaraNumber();
            this.chkSTTien = new PrineVo.AdaCheckBox();
            this.txtMaHopDong = new PrineVo.TextEditor();
            this.txtMaHopDong2 = new PrineVo.TextEditor();
            this.txtSoSeri = new PrineVo.TextEditor();
            this.dtpNgayHoaDon = new PrineVo.DateEditor();
            this.txtSoHoaDon = new PrineVo.TextEditor();
            this.txtDiaChi = new PrineVo.TextEditor();
            this.txtTenKH = new PrineVo.TextEditor();
            this.txtDienThoai = new PrineVo.TextEditor();
            this.grbLeft = new System.Windows.Forms.GroupBox();
            this.dtpGioLap = new System.Windows.Forms.DateTimePicker();
            this.dtpThoiGianLap = new PrineVo.DateEditor();
            this.cboMaCNBP = new PrineVo.SydaraComboBox();
            this.grbRight = new System.Windows.Forms.GroupBox();
            this.txtTienCKMaster = new PrineVo.SydaraNumber();
            this.txtID1Ref = new PrineVo.TextEditor();
            this.txtID2Ref = new PrineVo.TextEditor();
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
            this.tabPageMore.Controls.Add(this.dtpNgayHT);
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 393);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            this.tabPageMore.Controls.SetChildIndex(this.dtpNgayHT, 0);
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
            this.g.Size = new System.Drawing.Size(1223, 361);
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
            this.txtTongTienPhaiTra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienPhaiTra.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienPhaiTra.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienPhaiTra.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienPhaiTra.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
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
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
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
            this.txtTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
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
            this.txtNoCu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNoCu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNoCu.BackColor = System.Drawing.Color.Transparent;
            this.txtNoCu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNoCu.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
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
            this.txtID2.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.dtpNgayLap.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Location = new System.Drawing.Point(3, 36);
            this.dtpNgayLap.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.Size = new System.Drawing.Size(278, 28);
            this.dtpNgayLap.SkipInitValue = false;
            this.dtpNgayLap.TabIndex = 9;
            this.dtpNgayLap.UseCustomBackColor = false;
            // 
            // chkKhoaSo
            // 
            this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            this.chkKhoaSo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = System.Drawing.Color.Transparent;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.dtpNgayHT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.cboMaKH.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.cboMaNVLap.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.cboMaBG.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.cboMaKho.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtGhiChu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.cboThueSuat.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtTienThue.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtCK.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.chkSTTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtMaHopDong.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtMaHopDong2.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtSoSeri.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.dtpNgayHoaDon.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtSoHoaDon.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtDiaChi.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtTenKH.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtDienThoai.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.dtpGioLap.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.dtpThoiGianLap.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.cboMaCNBP.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtTienCKMaster.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtID1Ref.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtID2Ref.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.dtpNgayTT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtTienKhachDua.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienKhachDua.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienKhachDua.BackColor = System.Drawing.Color.Transparent;
            this.txtTienKhachDua.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienKhachDua.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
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
            this.txtTongTienInput.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienInput.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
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
            this.txtSoDong.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoDong.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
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
            this.pnMore.Controls.Add(this.pnlMore);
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

        private System.ComponentModel.IContainer components = null;
        private PrineVo.SydaraNumber txtTongTienPhaiTra;
        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTienHang;
        private PrineVo.SydaraNumber txtNoCu;
        public MetroFramework.Controls.MetroLink btnMenuBottom;
        private System.Windows.Forms.ContextMenuStrip ctmMenuBottom;
        private System.Windows.Forms.ToolStripMenuItem tlsTaoPTTienMat;
        private System.Windows.Forms.ToolStripMenuItem tlsTaoPTNganHang;
        public PrineVo.TextEditor txtID2;
        public PrineVo.DateEditor dtpNgayLap;
        public PrineVo.AdaCheckBox chkKhoaSo;
        public PrineVo.DateEditor dtpNgayHT;
        private PrineVo.SydaraComboBox cboMaKH;
        private PrineVo.SydaraComboBox cboMaNVLap;
        /// <summary>
        /// Price list for the customer; auto-fill also uses it to load item prices.
        /// </summary>
        private PrineVo.SydaraComboBox cboMaBG;
        private PrineVo.SydaraComboBox cboMaKho;
        private PrineVo.TextEditor txtGhiChu;
        public MetroFramework.Controls.MetroLink btnTaoMaHangTuDong;
        private PrineVo.SydaraComboBox cboThueSuat;
        private PrineVo.SydaraNumber txtTienThue;
        private PrineVo.SydaraNumber txtCK;
        private PrineVo.AdaCheckBox chkSTTien;
        private PrineVo.TextEditor txtMaHopDong;
        private PrineVo.TextEditor txtMaHopDong2;
        private PrineVo.TextEditor txtSoSeri;
        private PrineVo.DateEditor dtpNgayHoaDon;
        private PrineVo.TextEditor txtSoHoaDon;
        private PrineVo.TextEditor txtDiaChi;
        private PrineVo.TextEditor txtTenKH;
        private PrineVo.TextEditor txtDienThoai;
        private System.Windows.Forms.GroupBox grbLeft;
        private System.Windows.Forms.GroupBox grbRight;
        public PrineVo.TextEditor txtID2Ref;
        public PrineVo.TextEditor txtID1Ref;
        /// <summary>
        /// Master discount amount, spread to the rows as TienCK2 by PhanBoTienCKToGrid.
        /// </summary>
        private PrineVo.SydaraNumber txtTienCKMaster;
        private PrineVo.DateEditor dtpNgayTT;
        private System.Windows.Forms.ContextMenuStrip ctmTheVipActions;
        private System.Windows.Forms.ToolStripMenuItem tlsCTKM;
        private System.Windows.Forms.ToolStripMenuItem tlsTheVip;
        /// <summary>
        /// Deposit, subtracted in the printed payment figures and hidden by HDSiHideTienCoc.
        /// </summary>
        private PrineVo.SydaraNumber txtTienKhachDua;
        /// <summary>
        /// Amount that auto-fill aims for; it must exceed 1000.
        /// </summary>
        private PrineVo.SydaraNumber txtTongTienInput;
        public PrineVo.DateEditor dtpThoiGianLap;
        /// <summary>
        /// Supplies the time part of ThoiGianLap when a new invoice is saved.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtpGioLap;
        /// <summary>
        /// Maximum number of auto-fill rows; only values from 2 to 10 are accepted.
        /// </summary>
        private PrineVo.SydaraNumber txtSoDong;
        private PrineVo.SydaraComboBox cboMaCNBP;
        private System.Windows.Forms.FlowLayoutPanel pnlMore;

        #endregion
        #endregion
    }
}
