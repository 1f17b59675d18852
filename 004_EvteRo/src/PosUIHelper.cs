/*
 * Fills item-grid rows from item data rows, keeps each line's money columns (goods, two discounts,
 * VAT, total) up to date, spreads a master discount or VAT rate over every data row, and moves
 * keyboard focus to the next cell to edit after an item or combo pick. Most methods read their
 * switches from the shared PosThietLap settings each time they run, so a setting change takes
 * effect on the next call. Binding methods write raw values first and then call EvalCell on the
 * dependent columns, so totals are only right once that final step has run. Focus moves for
 * AdaGrid and FlatGrid are posted with BeginInvoke and check the grid, row and column again when
 * they run. The static constructor wires the default row binders and the combo select-next handler
 * into both grid types.
 */
using TalriRo;
using PrineVo;
using NLog;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo
{
    /// <summary>
    /// Holds no instance state; the only shared state it touches is the logger, the PosThietLap
    /// settings and the hooks it installs on AdaGrid and FlatGrid.
    /// </summary>
    public static class PosUIHelper
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Runs once, before the first use of any member of this class, so the binder factories and
        /// combo hook are not in place until some code touches PosUIHelper.
        /// </summary>
        static PosUIHelper()
        {
            // Grids that build their binder through this factory get a HangHoaBanRowBinder tied to
            // that grid; the purchase path further down makes its own HangHoaMuaRowBinder when
            // needed.
            AdaGrid.DefaultRowBinderFactory = g =>
                new HangHoaBanRowBinder(g);

            // Every AdaGrid combo that asks to move on after a selection is routed to
            // HandleGridComboSelectNext below.
            AdaGrid.OnGridComboSelectNext = HandleGridComboSelectNext;

            FlatGrid.DefaultRowBinderFactory = g =>
                new HangHoaBanRowBinder(g);
        }

        // ================== UI Enable/Visible====================
        public static void EnableControlNVu(bool Nvu, params Control[] controls)
        {
            // Only Visible is changed, set straight to Nvu; null entries in the params array are
            // skipped so callers can pass controls that may not exist on every form.
            foreach (Control control in controls)
                if (control != null)
                    control.Visible = Nvu;
        }

        /// <summary>
        /// A control ends up visible only when the caller asks for it and, for an ITextEditor with
        /// a Setting, that Setting also allows it; for example show = true with Setting.Visible =
        /// false hides it, and show = false always hides it.
        /// </summary>
        public static void ShowIfAllowed(bool show, params Control[] controls)
        {
            foreach (var c in controls)
            {
                if (c == null) continue;

                // nếu control là ITextEditor và có Setting thì check quyền
                var te = c as ITextEditor;
                bool isAllowedSetting = te == null || te.Setting == null || te.Setting.Visible;

                // kết quả cuối cùng
                c.Visible = show && isAllowedSetting;
            }
        }

        /// <summary>
        /// Same rule as ShowIfAllowed applied to AllowEdit: edit is granted only when allow is true
        /// and the editor's Setting, if any, has Enabled set.
        /// </summary>
        public static void AllowEditIfGranted(bool allow, params ITextEditor[] editors)
        {
            foreach (var c in editors)
            {
                if (c == null) continue;
                bool isAllowedSetting = c.Setting == null || c.Setting.Enabled;
                c.AllowEdit = allow && isAllowedSetting;
            }
        }

        /// <summary>
        /// cboBarcode must not be null, since it is used without a check; only a null grid makes
        /// the method return early.
        /// </summary>
        public static void ApplyBarcodeLayout(Control grid, Control cboBarcode)
        {
            if (grid == null) return;

            Rectangle gridBounds = grid.Bounds;

            bool barcodeVisible = PosThietLap.HDS_HienThiBarcode;
            bool stockVisible = PosThietLap.ViewTonKhoHDS;

            cboBarcode.Visible = barcodeVisible;
            Control cboBarcodeBorderPanel = cboBarcode.Parent;
            if (cboBarcodeBorderPanel != null)
            {
                // The strip that holds the barcode combo stays visible when either the barcode
                // combo or the stock view is turned on, so stock can show with the barcode combo
                // hidden.
                cboBarcodeBorderPanel.Visible = barcodeVisible || stockVisible;
            }

            // With the strip visible the grid keeps its bounds; with it hidden the grid moves to
            // Top 0 and grows by its old Top, for example Top 40 and Height 300 become Top 0 and
            // Height 340.
            if (cboBarcodeBorderPanel != null && cboBarcodeBorderPanel.Visible)
                grid.SetBounds(
                gridBounds.Left,
                gridBounds.Top,
                gridBounds.Width,
                gridBounds.Height);
            else
                grid.SetBounds(
                gridBounds.Left,
                0,
                gridBounds.Width,
                gridBounds.Height + gridBounds.Top);

        }

        /// <summary>
        /// Recomputes the processing amount of the current row: the quantity comes from the formula
        /// stored for the row's LoaiGC, the unit price from the row or the LoaiGC defaults, and the
        /// line total is evaluated last.
        /// </summary>
        public static void CapNhatThanhTienGC(IGridData g)
        {
            string loai = CoreCols.GetString("LoaiGC", g);
            // A row without a processing type, or with a type not found in the synced list, is
            // left untouched.
            if (string.IsNullOrEmpty(loai)) return;

            var info = DataSync.SyncLoaiGiaCong.FindByKey(loai);
            if (info == null) return;

            var row = g.GetCalcContext(g.Row);
            // The formula is evaluated against the current row's values, so for example a formula
            // over two size columns of 2 and 1.25 yields a quantity of 2.5.
            double sl = PosCongThuc.Calculate(info.CongThuc, row);
            // A stored price of 0 counts as set here; only a negative DonGiaGC falls back to
            // info.DonGiaGC, so a quantity of 2.5 at 40,000 gives 100,000 after rounding.
            double giaGC = CoreCols.GetDouble("DonGiaGC", g) >= 0
                    ? CoreCols.GetDouble("DonGiaGC", g)
                    : info.DonGiaGC;

            CoreCols.SetValue("SoLuongGC", g, sl);
            CoreCols.SetValue("DonGiaGC", g, giaGC);
            CoreCols.SetValue("ThanhTienGC", g, NumUtils.RoundSoTien(sl * giaGC));
            // ThanhTien is evaluated again so the line total picks up the new processing amount.
            g.EvalCell(g.Row, Cols.ThanhTien);
        }

        /// <summary>
        /// Does nothing unless UpdateGiaBanKhiDoiSoLuong is on; the colsetdk argument is always
        /// replaced by a column chosen from the row's MoHinhGia.
        /// </summary>
        public static void CapNhatGia(IGridData g, string MaKH, string colgia = "GiaBan", string colsetdk = "SoLuong")
        {
            if (!PosThietLap.UpdateGiaBanKhiDoiSoLuong) return;
            // MoHinhGia 2 sends the SoLuongCW value as the quantity, 3 sends SoLuongM2, any other
            // value sends SoLuong; the chosen column name is also passed as @ColApDungGT.
            int mh = CoreCols.GetInt("MoHinhGia", g);
            if (mh == 2)
                colsetdk = Cols.SoLuongCW;
            else if (mh == 3)
                colsetdk = Cols.SoLuongM2;
            else
                colsetdk = Cols.SoLuong;

            // The stored procedure gets the customer plus the row's variant, unit, colour, size,
            // quantity and processing type; the result is read without a null check.
            DataTable dt = Db.FetchTable(
                "S00S_GetGiaBan",
                "@MaKH", SqlDbType.NVarChar, MaKH,
                "@MaHang", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaBienThe, g),
                "@MaDVT", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaDVT, g),
                "@MaMau", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaMau, g),
                "@MaSize", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaSize, g),
                "@SoLuong", SqlDbType.Float, CoreCols.GetDouble(colsetdk, g),
                "@LoaiGC", SqlDbType.NVarChar, CoreCols.GetString("LoaiGC", g),
                "@ColApDungGT", SqlDbType.NVarChar, colsetdk);
            // Only the first returned row's GiaBan is used; with no rows the price stays as it was
            // but ThanhTien is still evaluated again.
            if (dt.Rows.Count > 0)
            {
                CoreCols.SetValue(colgia, g, Fields.ToDouble(dt.Rows[0]["GiaBan"]));
            }
            g.EvalCell(g.Row, Cols.ThanhTien);
        }

        /// <summary>
        /// Appends one new row to dtItem for each source row in the order given, computing the
        /// money columns directly instead of through grid expressions; nothing stops the same item
        /// from being added twice.
        /// </summary>
        public static void ChonMaHang_Multi(this IGridData g, DataTable dtItem, DataRow[] rows, string strID1, SydaraComboBox cboMaKho, string TyLeVAT, double CK2 = 0, bool isAR = false, double SoLuong = 1)
        {
            foreach (DataRow src in rows)
            {
                DataRow newRow = dtItem.NewRow();
                // The source Code becomes the row's variant code, and MaHang is copied separately
                // from the source's own MaHang column.
                string barcode = Convert.ToString(CoreCols.GetString(Cols.Code, src));
                CoreCols.SetValue(Cols.MaBienThe, newRow, barcode);
                CoreCols.SetValue(Cols.MaHang, newRow, CoreCols.GetString(Cols.MaHang, src));
                CoreCols.SetValue(Cols.MaHang2, newRow, CoreCols.GetString(Cols.MaHang2, src));
                CoreCols.SetValue(Cols.TenHang, newRow, CoreCols.GetString(Cols.Name, src));
                SetDvt(src, newRow);
                CoreCols.SetValue(Cols.TenSize, newRow, CoreCols.GetString(Cols.TenSize, src));
                CoreCols.SetValue(Cols.TenMau, newRow, CoreCols.GetString(Cols.TenMau, src));
                CoreCols.SetValue(Cols.MaKho, newRow, CoreCols.GetString(Cols.MaKho, src));
                CoreCols.SetValue(Cols.TenKho, newRow, CoreCols.GetString(Cols.TenKho, src));
                CoreCols.SetValue(Cols.CK2, newRow, CK2);
                CoreCols.SetValue(Cols.TyLeVAT, newRow, Fields.ToDouble(TyLeVAT));
                CoreCols.SetValue(Cols.SoLuong, newRow, SoLuong);
                // The price is read from GiaBanSi through the DataRow indexer, so every source row
                // must carry that column or the indexer throws.
                double donGia = Fields.ToDouble(src[Cols.GiaBanSi]);
                // With isAR the price goes into GiaBan together with spec and note text; otherwise
                // it goes into DonGia.
                if (isAR)
                {
                    CoreCols.SetValue(Cols.GiaBan, newRow, donGia);
                    CoreCols.SetValue(Cols.TenQuyCach, newRow, CoreCols.GetString(Cols.QuiCach, src));
                    CoreCols.SetValue(Cols.GhiChu, newRow, CoreCols.GetString(Cols.MoTa, src));
                }
                else
                {
                    CoreCols.SetValue(Cols.DonGia, newRow, donGia);
                }
                CoreCols.SetValue(Cols.ID1, newRow, strID1);
                // Catch-weight unit, factor, length, width and price model are copied only when
                // catch-weight tracking is on.
                if (PosThietLap.IsQLCatchWeight)
                {
                    CoreCols.SetValue(Cols.MaDVTCW, newRow, CoreCols.GetString(Cols.MaDVTCW, src));
                    CoreCols.SetValue(Cols.HSQDCW, newRow, CoreCols.GetDouble(Cols.HSQDCW, src));
                    CoreCols.SetValue(Cols.DoDai, newRow, CoreCols.GetDouble(Cols.DoDai, src));
                    CoreCols.SetValue(Cols.DoRong, newRow, CoreCols.GetDouble(Cols.DoRong, src));
                    CoreCols.SetValue(Cols.MoHinhGia, newRow, CoreCols.GetString(Cols.MoHinhGia, src));
                    // A default formula is bound only when area tracking is on, the grid has no
                    // expression for SoLuong, the item has no positive conversion factor and does
                    // have a catch-weight unit.
                    if (PosThietLap.IsQLM2 && !g.HasExpression(Cols.SoLuong))
                        if (CoreCols.GetDouble("HSQDCW", src) <= 0)
                            if (!string.IsNullOrEmpty(CoreCols.GetString("MaDVTCW", src)))
                            {
                                string strcongthuc0 = Fields.ToText(src[Cols.CongThuc]);
                                CoreCols.SetValue(Cols.CongThuc, newRow, CoreCols.GetString(Cols.CongThuc, src));
                                PosCongThuc.BindCongThucMacDinh(newRow, strcongthuc0);
                            }
                }
                // Example with SoLuong 2, price 50,000, CK2 10 and VAT 8 with TienCK 0: goods
                // 100,000, second discount 10,000, VAT 8,000 on the undiscounted goods, total
                // 98,000.
                double tienHang = NumUtils.RoundSoTien(SoLuong * donGia);
                // The row was just created, so TienCK holds only the column default here.
                double ck = CoreCols.GetDouble(Cols.TienCK, newRow);
                double ck2 = NumUtils.RoundSoTien((tienHang - ck) * CK2 / 100);
                double vat = NumUtils.RoundSoTien(SoLuong * donGia * Fields.ToDouble(TyLeVAT) / 100);
                CoreCols.SetValue(Cols.TienCK2, newRow, ck2);
                CoreCols.SetValue(Cols.TienVAT, newRow, vat);
                CoreCols.SetValue(Cols.TienHang, newRow, tienHang);
                CoreCols.SetValue(Cols.ThanhTien, newRow, NumUtils.RoundSoTien(tienHang - ck2 + vat));
                // This overload takes the new row first and the source row second; it runs after
                // the money columns are set and before the row joins the table.
                BindHangHoaItemFields(newRow, src, g);
                dtItem.Rows.Add(newRow);
            }
        }

        /// <summary>
        /// Fills the current purchase row from a picked item; if the row already shows the same
        /// variant and MaHang it returns at once, so picking again keeps the typed quantity and
        /// price.
        /// </summary>
        public static void Binding_AfterSfBarCodeMua(this IGridData g, DataRow dr, string colGia = "GiaBan")
        {
            if (dr == null) return;
            if (IsSameItemCode(g, dr, null, CoreCols.GetString(Cols.MaHang, dr))) return;

            string barcode = CoreCols.GetString(Cols.Code, dr);
            g.EditorText = barcode;
            CoreCols.SetValue(Cols.MaBienThe, g, barcode);
            CoreCols.SetValue(Cols.TenHang, g, CoreCols.GetString(Cols.Name, dr));
            CoreCols.SetValue(Cols.TenHang2, g, CoreCols.GetString(Cols.Name, dr));
            CoreCols.SetValue(Cols.MaHang, g, CoreCols.GetString(Cols.MaHang, dr));
            // On the purchase side MaHang2 is taken from the item's barcode column, and TenHang2
            // repeats the item name.
            CoreCols.SetValue(Cols.MaHang2, g, CoreCols.GetString(Cols.MaBarCode, dr));
            CoreCols.SetValue(Cols.TenQuyCach, g, CoreCols.GetString(Cols.QuiCach, dr));
            CoreCols.SetValue(Cols.GhiChu, g, CoreCols.GetString(Cols.MoTa, dr));
            CoreCols.SetValue(Cols.ViTriKho, g, CoreCols.GetString(Cols.ViTriKho, dr));
            // The catch-weight quantity is cleared so an amount entered for the previous item on
            // this row does not carry over.
            CoreCols.SetValue(Cols.SoLuongCW, g, 0);
            SetDvt(dr, g);
            if (PosThietLap.IsQLSizeItem)
            {
                CoreCols.SetValue(Cols.TenSize, g, CoreCols.GetString(Cols.TenSize, dr));
            }
            if (PosThietLap.IsQLColorItem)
            {
                CoreCols.SetValue(Cols.TenMau, g, CoreCols.GetString(Cols.TenMau, dr));
            }
            // Catch-weight fields are bound with mua = true, which selects the purchase price
            // model in PosMoHinhGia.FromRow.
            g.BindDVTCWMua(g.Row, dr);
            double donGiaNet = CoreCols.GetDouble(Cols.GiaBanSi, dr);
            // A price of 0 or less leaves the current price and quantity alone and skips the total
            // evaluation done in SetEval_AfterSfBarCode.
            if (donGiaNet > 0)
                g.SetEval_AfterSfBarCode(colGia, donGiaNet);
            // When the grid's binder is not a HangHoaMuaRowBinder, such as the sale binder from
            // the default factory, a new one is made for this call only and is not stored on the
            // grid.
            HangHoaMuaRowBinder binder =
                g.RowBinder as HangHoaMuaRowBinder
                ?? new HangHoaMuaRowBinder(g, null, colGia, null);

            binder.ColGia = colGia;
            binder.BindHangHoaItemFields(dr, null);
        }
        /// <summary>
        /// Sale-side counterpart of the purchase binding: MaHang comes from GetMaHangGoc, and the
        /// duplicate check compares against that same value.
        /// </summary>
        public static void Binding_AfterSfBarCodeBan(this IGridData g, DataRow dr, string colGia = "GiaBan")
        {
            if (dr == null) return;

            string maHangGoc = PosUIHelper.GetMaHangGoc(dr);
            if (IsSameItemCode(g, dr, null, maHangGoc)) return;

            string barcode = CoreCols.GetString(Cols.Code, dr);
            g.EditorText = barcode;
            CoreCols.SetValue(Cols.MaBienThe, g, barcode);
            CoreCols.SetValue(Cols.TenHang, g, CoreCols.GetString(Cols.Name, dr));
            CoreCols.SetValue(Cols.MaHang, g, maHangGoc);
            CoreCols.SetValue(Cols.TenQuyCach, g, CoreCols.GetString(Cols.QuiCach, dr));
            CoreCols.SetValue(Cols.GhiChu, g, CoreCols.GetString(Cols.MoTa, dr));
            CoreCols.SetValue(Cols.SoLuongCW, g, 0);
            SetDvt(dr, g);
            if (PosThietLap.IsQLSizeItem)
            {
                CoreCols.SetValue(Cols.TenSize, g, CoreCols.GetString(Cols.TenSize, dr));
            }
            if (PosThietLap.IsQLColorItem)
            {
                CoreCols.SetValue(Cols.TenMau, g, CoreCols.GetString(Cols.TenMau, dr));
            }
            g.BindDVTCWBan(g.Row, dr);
            double donGiaNet = CoreCols.GetDouble(Cols.GiaBanSi, dr);
            // GiaTruoc and DonGiaNet are written even when the item price is 0, while the price
            // column itself is only set for a positive price.
            CoreCols.SetValue(Cols.GiaTruoc, g, donGiaNet);
            CoreCols.SetValue(Cols.DonGiaNet, g, donGiaNet);
            if (donGiaNet > 0)
                g.SetEval_AfterSfBarCode(colGia, donGiaNet);

            // The cast picks the overload with the grid first; dr is the item row and there is no
            // separate target row.
            BindHangHoaItemFields(g, dr, (DataRow)null);
        }

        /// <summary>
        /// Returns the row's MaHang when the table has that column and it is not blank, otherwise
        /// the row's Code; for example a row with a blank MaHang returns its Code.
        /// </summary>
        internal static string GetMaHangGoc(DataRow dr)
        {
            if (dr?.Table != null && dr.Table.Columns.Contains(Cols.MaHang))
            {
                string maHang = CoreCols.GetString(Cols.MaHang, dr);
                if (!string.IsNullOrWhiteSpace(maHang))
                    return maHang;
            }

            return CoreCols.GetString(Cols.Code, dr);
        }

        /// <summary>
        /// Evaluates the five money columns in the order goods, discount, second discount, VAT,
        /// total, skipping any column the grid does not have and any row that is not a data row.
        /// </summary>
        public static void EvalLineTotals(IGridData g, int rowIndex)
        {
            if (g == null || !g.IsDataRow(rowIndex))
                return;

            var lineTotalCols = new[]
            {
                        Cols.TienHang,
                        Cols.TienCK,
                        Cols.TienCK2,
                        Cols.TienVAT,
                        Cols.ThanhTien
                    };

            foreach (string colName in lineTotalCols)
                if (g.ContainsCol(colName))
                    g.EvalCell(rowIndex, colName);
        }

        /// <summary>
        /// True only when the grid row's variant equals dr's Code and its MaHang matches as well;
        /// comparisons trim both sides and ignore case, and a null grid, null row, non-data row or
        /// empty Code gives false.
        /// </summary>
        internal static bool IsSameItemCode(IGridData g, DataRow dr, int? rowIndex = null, string boundMaHang = null)
        {
            if (g == null || dr == null)
                return false;

            var row = rowIndex ?? g.Row;

            if (!g.IsDataRow(row))
                return false;

            var variantCode = CoreCols.GetString(Cols.Code, dr)?.Trim();
            if (string.IsNullOrEmpty(variantCode))
                return false;

            var boundVariantCode = Convert.ToString(g.GetValue(row, Cols.MaBienThe))?.Trim();
            var boundMaHangHienThi = Convert.ToString(g.GetValue(row, Cols.MaHang))?.Trim();

            bool isBoundSameVariant = string.Equals(
                boundVariantCode,
                variantCode,
                StringComparison.OrdinalIgnoreCase);

            if (!isBoundSameVariant)
                return false;

            // With boundMaHang given it is the only value the row's MaHang is compared with.
            if (!string.IsNullOrEmpty(boundMaHang))
                return string.Equals(
                    boundMaHangHienThi,
                    boundMaHang.Trim(),
                    StringComparison.OrdinalIgnoreCase);

            var maHang = CoreCols.GetString(Cols.MaHang, dr)?.Trim();

            // Because && binds tighter than ||, this reads as: the row's MaHang equals the Code,
            // or dr has a MaHang and it equals that; for example variant "a1 ", Code "A1", row
            // MaHang "P" and dr MaHang "p" gives true.
            return string.Equals(boundMaHangHienThi, variantCode, StringComparison.OrdinalIgnoreCase)
                || !string.IsNullOrEmpty(maHang)
                && string.Equals(boundMaHangHienThi, maHang, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Grid-first overload, taking the item row before the target row; with no grid a
        /// HangHoaBanRowBinder with no grid does the binding.
        /// </summary>
        public static void BindHangHoaItemFields(this IGridData g, DataRow drHangHoa, DataRow drItem = null)
        {
            if (g != null)
            {
                g.BindHangHoaItemFields(drHangHoa, drItem);
                return;
            }

            new HangHoaBanRowBinder(null).BindHangHoaItemFields(drHangHoa, drItem);
        }

        /// <summary>
        /// Same work as the overload above but with the target row first and the item row second,
        /// so argument order decides which row is read and which is written.
        /// </summary>
        public static void BindHangHoaItemFields(
            DataRow drItem,
            DataRow drHangHoa,
            IGridData g = null)
        {
            if (g != null)
            {
                g.BindHangHoaItemFields(drHangHoa, drItem);
                return;
            }

            new HangHoaBanRowBinder(null).BindHangHoaItemFields(drHangHoa, drItem);
        }

        /// <summary>
        /// Sets the price column on the current row and evaluates the money columns; a quantity of
        /// 0 becomes 1 unless SoLuong has a default value in the grid, and any other quantity,
        /// including a negative one, is kept.
        /// </summary>
        private static void SetEval_AfterSfBarCode(this IGridData g, string fDonGia = Cols.DonGia, double DonGia = 0)
        {
            int row = g.Row;
            if (!g.HasDefaultValue(Cols.SoLuong))
            {
                double sl = CoreCols.GetDouble(Cols.SoLuong, g);
                if (sl == 0)
                {
                    sl = 1;
                }
                g.SetValue(row, Cols.SoLuong, sl);
            }
            g.SetValue(row, fDonGia, DonGia);

            // Here VAT is evaluated before the two discount columns, which is not the order
            // EvalLineTotals uses.
            g.EvalCell(row, Cols.TienHang);
            g.EvalCell(row, Cols.TienVAT);
            g.EvalCell(row, Cols.TienCK);
            g.EvalCell(row, Cols.TienCK2);
            g.EvalCell(row, Cols.ThanhTien);
        }

        /// <summary>
        /// Does nothing for a null grid; otherwise forwards the VAT and discount rates to the
        /// grid's own handling for a new row.
        /// </summary>
        public static void BindCKVAT_AfterNewRow(IGridData g, double TyLeVAT = 0, double TyLeCK = 0)
        {
            if (g == null) return;

            g.BindCKVAT_AfterNewRow(TyLeVAT, TyLeCK);
        }

        /// <summary>
        /// Returns true only when the current row has a MaHang and the current column holds double,
        /// float, int, decimal or long; any other type, including short, or an unknown column gives
        /// false.
        /// </summary>
        public static bool gAfterEdit(this IGridData g)
        {
            string ma_hang = CoreCols.GetString(Cols.MaHang, g);
            if (string.IsNullOrEmpty(ma_hang)) return false;

            // === Xác định kiểu dữ liệu cột hiện tại ===
            Type colType = null;
            // AdaGrid reports the type of its current column directly, while other grids are
            // looked up by current column name in their DataTable.
            if (g is AdaGrid adaGrid)
            {
                colType = adaGrid.Col >= 0 && adaGrid.Col < adaGrid.Cols.Count
                    ? adaGrid.Cols[adaGrid.Col].DataType
                    : null;
            }
            else
            {
                string colName = g.CurrentColName;
                var dt = g.Table;
                if (dt != null && !string.IsNullOrEmpty(colName) && dt.Columns.Contains(colName))
                {
                    colType = dt.Columns[colName].DataType;
                }
            }
            // nếu cột là dạng số -> true, ngược lại -> false
            if (colType == typeof(double) || colType == typeof(float) ||
                colType == typeof(int) || colType == typeof(decimal) ||
                colType == typeof(long))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Null-safe forwarder that gives false when there is no grid.
        /// </summary>
        public static bool CW_GridAfterEdit(this IGridData g, string colName)
        {
            if (g != null)
                return g.CW_GridAfterEdit(colName);
            return false;
        }
        /// <summary>
        /// Binds an item into the grid and then moves editing to the next field for that same row.
        /// </summary>
        public static void BindRowThenStartEdit(this AdaGrid g, DataRow drHangHoa, int? rowIndex = null, double? soLuong = null, string editField = Cols.SoLuong)
        {
            if (g == null || drHangHoa == null)
                return;

            // The row is captured before binding so the edit can follow it: the given index, else
            // the current row when it is past the fixed rows, else -1, which makes the edit step
            // use the current row and require an item column.
            int oldRow = rowIndex ?? (g.Row >= g.Rows.Fixed ? g.Row : -1);

            g.BindRow(drHangHoa, rowIndex, soLuong);
            StartEditAfterItemSelected(g, editField, oldRow);
        }

        /// <summary>
        /// Scans the data rows for the very DataRow instance, so it still finds the row after
        /// sorting or inserting shifts indexes; returns -1 when the row is gone.
        /// </summary>
        public static int FindGridRow(IGridData g, DataRow dataRow)
        {
            if (g == null || dataRow == null)
                return -1;

            for (int row = g.FirstDataRow; row < g.RowCount; row++)
                if (ReferenceEquals(g.GetDataRow(row), dataRow))
                    return row;

            return -1;
        }

        /// <summary>
        /// A column counts as editable only when it is not fixed, lies within range, is visible,
        /// has a non-zero width and allows editing.
        /// </summary>
        public static bool IsEditableColumn(AdaGrid g, int colIndex)
        {
            if (g == null || colIndex < g.Cols.Fixed || colIndex >= g.Cols.Count)
                return false;

            var col = g.Cols[colIndex];
            return col != null && col.Visible && col.Width != 0 && col.AllowEditing;
        }

        /// <summary>
        /// Returns the first editable column at or after startCol, never before the fixed columns,
        /// without wrapping to earlier columns; -1 when none is left.
        /// </summary>
        public static int FindNextEditableColumn(AdaGrid g, int startCol)
        {
            if (g == null)
                return -1;

            int firstCol = Math.Max(startCol, g.Cols.Fixed);
            for (int colIndex = firstCol; colIndex < g.Cols.Count; colIndex++)
                if (IsEditableColumn(g, colIndex))
                    return colIndex;

            return -1;
        }

        /// <summary>
        /// Decides where focus goes after a grid combo picks a value: a configured next column,
        /// else the next editable cell in reading order, else the grid itself.
        /// </summary>
        public static void HandleGridComboSelectNext(AdaGrid grid, Control cbo)
        {
            if (grid == null || grid.IsDisposed)
                return;

            // A header or unset current row is replaced by the first data row.
            int row = grid.Row >= grid.Rows.Fixed ? grid.Row : grid.Rows.Fixed;

            string colName = null;
            // A combo named with the grid_cbo_ prefix names its column directly, for example
            // grid_cbo_X points to column X when the grid has it; otherwise the grid's current
            // column is used.
            if (cbo != null && !string.IsNullOrEmpty(cbo.Name)
                && cbo.Name.StartsWith("grid_cbo_"))
            {
                string colNameFromCbo = cbo.Name.Substring("grid_cbo_".Length);
                if (grid.Cols.Contains(colNameFromCbo))
                    colName = colNameFromCbo;
            }

            if (string.IsNullOrEmpty(colName) && grid.Col >= 0 && grid.Col < grid.Cols.Count)
                colName = grid.Cols[grid.Col].Name;

            var flatCbo = cbo as FlatGridComboEditor;
            bool isSelectNextByTab = flatCbo != null && flatCbo.IsSelectNextByTab;

            // Đang nhập mã hàng: giữ focus trên cột mã hàng, KHÔNG nhảy.
            if ((CoreCols.Is(Cols.MaBienThe, colName) || CoreCols.Is(Cols.MaHang, colName)) && !isSelectNextByTab)
            {
                log.Debug("[GridComboSelectNext] Keep focus on item column {0}, row {1}; wait for an actual selection", colName, row);
                return;
            }

            int nextCol = -1;
            var colView = grid.Options?.GetCol(colName);
            // A NextEditCol configured for the column wins when that target exists and is
            // editable; a missing or read-only target falls through to the plain next-cell search.
            if (colView != null && !string.IsNullOrWhiteSpace(colView.NextEditCol))
            {
                string targetColName = colView.NextEditCol.Trim();
                if (grid.Cols.Contains(targetColName) && IsEditableColumn(grid, grid.Cols[targetColName].Index))
                {
                    int targetCol = grid.Cols[targetColName].Index;
                    log.Debug("[GridComboSelectNext] Moving to configured NextEditCol {0} ({1}), row {2}", targetCol, targetColName, row);
                    // The move is posted so it runs after the current handler returns, and the
                    // captured row and column are checked again because the grid can shrink or be
                    // disposed in between.
                    grid.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            if (!grid.IsDisposed && row >= grid.Rows.Fixed && row < grid.Rows.Count && targetCol >= grid.Cols.Fixed && targetCol < grid.Cols.Count)
                            {
                                grid.Row = row;
                                grid.Col = targetCol;
                                grid.StartEditing(row, targetCol);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error("[GridComboSelectNext] Unable to start editing row {0}, col {1}. {2}", row, targetCol, ex);
                        }
                    }));
                    return;
                }
            }

            // The search starts after the column the combo belongs to, or after the current column
            // when no name was resolved.
            int currentCol = !string.IsNullOrEmpty(colName) && grid.Cols.Contains(colName)
                ? grid.Cols[colName].Index
                : grid.Col >= 0 ? grid.Col : grid.Cols.Fixed;

            nextCol = FindNextEditableColumn(grid, currentCol + 1);
            // When the row has no editable column left the search wraps to the first editable
            // column of the next row, but never beyond the last row.
            if (nextCol == -1 && row < grid.Rows.Count - 1)
            {
                row++;
                nextCol = FindNextEditableColumn(grid, grid.Cols.Fixed);
            }

            if (nextCol != -1 && nextCol < grid.Cols.Count)
            {
                log.Debug("[GridComboSelectNext] Moving to col {0} ({1}), row {2}", nextCol, grid.Cols[nextCol].Name, row);
                // This path only selects the cell and focuses the grid; unlike the
                // configured-target path it does not start editing.
                grid.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (!grid.IsDisposed && row >= grid.Rows.Fixed && row < grid.Rows.Count && nextCol >= grid.Cols.Fixed && nextCol < grid.Cols.Count)
                        {
                            grid.Row = row;
                            grid.Col = nextCol;
                            grid.Focus();
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("[GridComboSelectNext] Unable to move to row {0}, col {1}. {2}", row, nextCol, ex);
                    }
                }));
            }
            else
            {
                grid.Focus();
            }
        }

        /// <summary>
        /// After an item is chosen, picks the column to edit next and starts editing it on the row
        /// that received the item, even if that row moved meanwhile.
        /// </summary>
        public static void StartEditAfterItemSelected(AdaGrid g, string field = Cols.SoLuong, int pos = -1)
        {
            if (g == null || g.IsDisposed || string.IsNullOrEmpty(field))
            {
                log.Warn("[sfBarcode] Grid is disposed field {0}, pos {1}", field, pos);
                return;
            }
            string fStart = field;
            // With pos = -1 the current column must be an item code column, so the step only runs
            // for item entry; a given pos skips this check.
            if ((g.Col < 0 || g.Col >= g.Cols.Count) || (!CoreCols.Is(Cols.MaBienThe, g.Cols[g.Col].Name) && !CoreCols.Is(Cols.MaHang, g.Cols[g.Col].Name)))
            {
                if (pos == -1)
                {
                    log.Warn("[sfBarcode] Col is < 0 or not mabienthe/mahang: {0}", g.Col >= 0 && g.Col < g.Cols.Count ? g.Cols[g.Col].Name : g.Col.ToString());
                    return;
                }
            }

            string nextEditField = null;
            // The configured next column is looked up first on the current column, then on
            // MaBienThe, then on MaHang; the MaHang lookup only runs when the MaBienThe entry is
            // missing or blank.
            if (g.Options != null)
            {
                if (g.Col >= 0 && g.Col < g.Cols.Count)
                {
                    var col = g.Options.GetCol(g.Cols[g.Col].Name);
                    if (col != null && !string.IsNullOrWhiteSpace(col.NextEditCol))
                        nextEditField = col.NextEditCol.Trim();
                }

                if (string.IsNullOrEmpty(nextEditField))
                {
                    var colBarcode = g.Options.GetCol(Cols.MaBienThe);
                    if (colBarcode != null && !string.IsNullOrWhiteSpace(colBarcode.NextEditCol))
                        nextEditField = colBarcode.NextEditCol.Trim();
                    else
                    {
                        var colMaHang = g.Options.GetCol(Cols.MaHang);
                        if (colMaHang != null && !string.IsNullOrWhiteSpace(colMaHang.NextEditCol))
                            nextEditField = colMaHang.NextEditCol.Trim();
                    }
                }
            }

            if (!string.IsNullOrEmpty(nextEditField) && g.Cols.Contains(nextEditField)
                && IsEditableColumn(g, g.Cols[nextEditField].Index))
            {
                fStart = nextEditField;
            }
            else
            {
                // Without a usable configured column the target comes from settings; for example
                // catch weight on with NhapSLQuyRaSLCW off and area tracking off gives SoLuongCW,
                // and the field argument is not used as the first choice here.
                fStart = "SoLuong";
                if (PosThietLap.IsQLCatchWeight)
                {
                    if (PosThietLap.NhapSLQuyRaSLCW)
                        fStart = "SoLuong";
                    else
                        fStart = "SoLuongCW";
                }
                // Area tracking overrides the catch-weight choice unless catch weight is on with
                // NhapSLQuyRaSLCW: DoDai when the row has a formula, SoLuongCW when it has none.
                if (PosThietLap.IsQLM2)
                {
                    if (!PosThietLap.IsQLCatchWeight || !PosThietLap.NhapSLQuyRaSLCW)
                    {
                        if (!StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.CongThuc, g)))
                        {
                            fStart = "DoDai";
                        }
                        else
                        {
                            fStart = "SoLuongCW";
                        }
                    }
                }
            }

            string fCol = "";
            if (g.Cols.Contains(fStart) && IsEditableColumn(g, g.Cols[fStart].Index))
            {
                fCol = fStart;
            }
            else if (!string.IsNullOrEmpty(field) && g.Cols.Contains(field) && IsEditableColumn(g, g.Cols[field].Index))
            {
                fCol = field;
            }
            else
            {
                log.Warn("[sfBarcode] Col {0} is hidden or not editable, find next editable cell", fStart);
                // The last resort is the next editable column after the current one, wrapping to
                // the first editable column when nothing follows.
                int fallbackStart = g.Col >= 0 ? g.Col + 1 : g.Cols.Fixed;
                int fallbackCol = FindNextEditableColumn(g, fallbackStart);
                if (fallbackCol == -1)
                    fallbackCol = FindNextEditableColumn(g, g.Cols.Fixed);

                if (fallbackCol != -1 && fallbackCol < g.Cols.Count)
                {
                    fCol = g.Cols[fallbackCol].Name;
                }
            }

            if (string.IsNullOrEmpty(fCol) || !g.Cols.Contains(fCol))
            {
                log.Warn("[sfBarcode] No editable column found to focus next cell.");
                return;
            }

            try
            {
                // A given pos is used as it is; otherwise the current row, or the first data row
                // when the current row is a header.
                int row = pos == -1 ? (g.Row >= g.Rows.Fixed ? g.Row : g.Rows.Fixed) : pos;
                int targetCol = g.Cols[fCol].Index;
                // The DataRow behind the target row is captured now so the posted edit can find it
                // again by identity; an unbound row falls back to the captured index.
                DataRow targetDataRow = row >= g.Rows.Fixed && row < g.Rows.Count
                    ? (g.Rows[row].DataSource as DataRowView)?.Row
                    : null;
                log.Debug("[sfBarcode] Edit target col {0} ({1}), row {2}", targetCol, fCol, row);

                g.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (g.IsDisposed)
                            return;

                        if (targetDataRow != null)
                        {
                            // If the row left the grid before the posted work ran, editing is
                            // skipped instead of landing on whatever row now has that index.
                            int resolvedRow = FindGridRow(g, targetDataRow);
                            if (resolvedRow < 0)
                            {
                                log.Warn("[sfBarcode] Target row no longer in grid, skip start edit");
                                return;
                            }
                            row = resolvedRow;
                        }

                        if (row < g.Rows.Fixed || row >= g.Rows.Count || targetCol < g.Cols.Fixed || targetCol >= g.Cols.Count)
                            return;

                        g.Row = row;
                        g.Col = targetCol;

                        g.StartEditing(row, targetCol);
                    }
                    catch (Exception ex)
                    {
                        log.Error("[sfBarcode] Unable to start editing row {0}, col {1}. {2}", row, targetCol, ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                log.Error("[sfBarcode] Unable to schedule editing field {0} after item selection. {1}", fCol, ex);
            }
        }

        /// <summary>
        /// Runs only when FocusGiaBanSauKhiNhapSoLuongCW is on; for an area-formula item with no
        /// conversion factor it chooses the first of DoDai and DoRong still at zero or below, else
        /// the price field.
        /// </summary>
        public static void StartEditAfterGia(AdaGrid g, string field = Cols.GiaBan, int pos = -1)
        {
            if (!PosThietLap.FocusGiaBanSauKhiNhapSoLuongCW)
                return;
            string fStart = field;
            if (PosThietLap.IsQLM2 && !string.IsNullOrEmpty(CoreCols.GetString(Cols.CongThuc, g))
                && CoreCols.GetDouble(Cols.HSQDCW, g) <= 0)
            {
                fStart = "DoDai";
                if (CoreCols.GetDouble(fStart, g) > 0)
                {
                    fStart = "DoRong";
                    if (CoreCols.GetDouble(fStart, g) > 0)
                        fStart = field;
                }
            }

            // A hidden target falls back to the field argument.
            if (!g.Column(fStart).IsVisible)
            {
                fStart = field;
            }
            // Editing starts on the column just before fStart and only when fStart lies more than
            // two columns after SoLuongCW; for example SoLuongCW at 5 and GiaBan at 9 edits column
            // 8, while GiaBan at 7 does nothing. SoLuongCW must exist, and the call is immediate,
            // not posted.
            if (g.Cols[fStart].Index - 1 - g.Cols["SoLuongCW"].Index > 1)
                g.StartEditing(pos == -1 ? g.Row : pos, g.Cols[fStart].Index - 1);
        }

        /// <summary>
        /// FlatGrid version of the bind-then-edit step; the remembered row comes from RowForBinding
        /// when it is a data row.
        /// </summary>
        public static void BindRowThenStartEdit(this FlatGrid g, DataRow drHangHoa, int? rowIndex = null, double? soLuong = null, string editField = Cols.SoLuong)
        {
            if (g == null || drHangHoa == null)
                return;

            IGridData data = g;
            int bindingRow = g.RowForBinding();
            int oldRow = rowIndex ?? (data.IsDataRow(bindingRow) ? bindingRow : -1);

            g.BindRow(drHangHoa, rowIndex, soLuong);
            StartEditAfterItemSelected(g, editField, oldRow);
        }

        /// <summary>
        /// Editable here means present, visible, wider than zero and not ReadOnly; a null or empty
        /// name gives false, which lets a missing configured column fall through.
        /// </summary>
        private static bool IsEditableColumn(FlatGrid g, string colName)
        {
            if (g == null || string.IsNullOrEmpty(colName) || !g.Columns.Contains(colName))
                return false;

            DataGridViewColumn col = g.Columns[colName];
            return col.Visible && col.Width > 0 && !col.ReadOnly;
        }

        /// <summary>
        /// Returns the trimmed NextEditCol configured for a column, or null when the column has no
        /// view or the setting is blank.
        /// </summary>
        private static string NextEditColOf(FlatGrid g, string colName)
        {
            ColView col = string.IsNullOrEmpty(colName) ? null : g.GetCol(colName);
            return col != null && !string.IsNullOrWhiteSpace(col.NextEditCol) ? col.NextEditCol.Trim() : null;
        }

        /// <summary>Giống AdaGrid.StartEditAfterItemSelected nhưng cho FlatGrid.</summary>
        public static void StartEditAfterItemSelected(FlatGrid g, string field = Cols.SoLuong, int pos = -1)
        {
            // Same target order as the AdaGrid version, but the fallback scan follows DisplayIndex
            // after the current cell and does not wrap to earlier columns.
            if (g == null || g.IsDisposed || string.IsNullOrEmpty(field))
                return;
            var data = (IGridData)g;
            string fStart = data.CurrentColName;
            // Without a pos the current column must be an item code column, otherwise nothing
            // happens.
            if (!CoreCols.Is(Cols.MaBienThe, fStart) && !CoreCols.Is(Cols.MaHang, fStart) && pos == -1)
            {
                log.Warn("[sfBarcode] Current column is not MaBienThe/MaHang: {0}", fStart);
                return;
            }

            string nextEditField = NextEditColOf(g, fStart)
                                ?? NextEditColOf(g, Cols.MaBienThe)
                                ?? NextEditColOf(g, Cols.MaHang);
            string fCol;
            if (IsEditableColumn(g, nextEditField))
            {
                fCol = nextEditField;
            }
            else
            {
                fStart = "SoLuong";
                if (PosThietLap.IsQLCatchWeight)
                    fStart = PosThietLap.NhapSLQuyRaSLCW ? "SoLuong" : "SoLuongCW";
                // Area tracking overrides the catch-weight choice unless catch weight is on with
                // NhapSLQuyRaSLCW, matching the AdaGrid rules.
                if (PosThietLap.IsQLM2 && !(PosThietLap.IsQLCatchWeight && PosThietLap.NhapSLQuyRaSLCW))
                    fStart = !StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.CongThuc, data))
                        ? "DoDai" : "SoLuongCW";
                fCol = IsEditableColumn(g, fStart) ? fStart
                    : IsEditableColumn(g, field) ? field : null;
            }
            if (fCol == null)
            {
                // With no current cell the start is -1, so the first editable column in display
                // order is taken.
                int start = g.CurrentCell?.OwningColumn?.DisplayIndex ?? -1;
                fCol = g.Columns.Cast<DataGridViewColumn>()
                    .Where(c => c.DisplayIndex > start && IsEditableColumn(g, c.Name))
                    .OrderBy(c => c.DisplayIndex)
                    .Select(c => c.Name)
                    .FirstOrDefault();
            }
            if (fCol == null)
            {
                log.Warn("[sfBarcode] No editable column found to focus next cell.");
                return;
            }

            // chụp đúng dòng đích ngay lúc này
            int row = pos == -1 ? g.Row : pos;
            // The DataRow is captured now so the posted edit can find the row again after sorting
            // or inserts.
            DataRow targetDataRow = data.GetDataRow(row);

            g.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (g.IsDisposed)
                        return;

                    // Tìm lại dòng theo DataRow định danh.
                    if (targetDataRow != null)
                        row = FindGridRow(g, targetDataRow);
                    if (!data.IsDataRow(row) || !g.Columns.Contains(fCol))
                        return;

                    g.StartEdittingGrid(row, g.Columns[fCol].Index, '\0');
                }
                catch (Exception ex)
                {
                    log.Error("[sfBarcode] Unable to start editing row {0}, col {1}. {2}", row, fCol, ex);
                }
            }));
        }

        /// <summary>Giống AdaGrid.StartEditAfterGia nhưng cho FlatGrid.</summary>
        public static void StartEditAfterGia(FlatGrid g, string field = Cols.GiaBan, int pos = -1)
        {
            // Runs only when FocusGiaBanSauKhiNhapSoLuongCW is on, choosing DoDai, DoRong or the
            // price field the same way as the AdaGrid version.
            if (g == null || !PosThietLap.FocusGiaBanSauKhiNhapSoLuongCW)
                return;
            var data = (IGridData)g;
            string fStart = field;
            if (PosThietLap.IsQLM2 && !string.IsNullOrEmpty(CoreCols.GetString(Cols.CongThuc, data))
                && CoreCols.GetDouble(Cols.HSQDCW, data) <= 0)
            {
                fStart = "DoDai";
                if (CoreCols.GetDouble(fStart, data) > 0)
                {
                    fStart = "DoRong";
                    if (CoreCols.GetDouble(fStart, data) > 0)
                        fStart = field;
                }
            }
            if (!IsEditableColumn(g, fStart))
                fStart = field;

            // Unlike the AdaGrid version, this one also needs the final target to be editable and
            // a SoLuongCW column to exist, and it edits fStart itself.
            if (!IsEditableColumn(g, fStart) || !g.Columns.Contains("SoLuongCW"))
                return;
            // Distance is measured in display positions; for example SoLuongCW at 4 and GiaBan at
            // 7 is 3, so editing starts, while 6 or less is skipped.
            if (g.Columns[fStart].DisplayIndex - g.Columns["SoLuongCW"].DisplayIndex <= 2)
                return;

            int row = pos == -1 ? g.Row : pos;
            DataRow targetDataRow = data.GetDataRow(row);

            g.BeginInvoke(new Action(() =>
            {
                if (g.IsDisposed)
                    return;

                // The row is found again by its DataRow identity when one was captured, otherwise
                // the captured index is used.
                int r2 = targetDataRow != null ? FindGridRow(g, targetDataRow) : row;
                if (data.IsDataRow(r2) && g.Columns.Contains(fStart))
                    g.StartEdittingGrid(r2, g.Columns[fStart].Index, '\0');
            }));
        }

        /// <summary>
        /// A grid with a row binder leaves the unit work to that binder; otherwise the unit code
        /// comes from colSrc, falls back to MaDVT, and is written to MaDVT, TenDVT and DVT of the
        /// current row.
        /// </summary>
        public static string SetDvt(DataRow rowSrc, IGridData g, string colSrc = Cols.DVT)
        {
            if (g?.RowBinder != null)
                return g.RowBinder.SetDvt(rowSrc, colSrc);

            string dvt = CoreCols.GetString(colSrc, rowSrc);
            if (string.IsNullOrEmpty(dvt))
                dvt = CoreCols.GetString(Cols.MaDVT, rowSrc);

            CoreCols.SetValue(Cols.MaDVT, g, dvt);
            CoreCols.SetValue(Cols.TenDVT, g, GetTenDvt(dvt, rowSrc));
            CoreCols.SetValue(Cols.DVT, g, dvt);
            return dvt;
        }
        /// <summary>
        /// Same unit copy between two DataRows; any exception returns null, and columns already
        /// written before the failure keep their new values.
        /// </summary>
        public static string SetDvt(DataRow rowSrc, DataRow rowDest, string colSrc = Cols.DVT)
        {
            try
            {
                string dvt = CoreCols.GetString(colSrc, rowSrc);
                if (StringUtils.IsNullOrEmpty(dvt))
                    dvt = CoreCols.GetString(Cols.MaDVT, rowSrc);

                CoreCols.SetValue(Cols.MaDVT, rowDest, dvt);
                CoreCols.SetValue(Cols.TenDVT, rowDest, GetTenDvt(dvt, rowSrc));
                CoreCols.SetValue(Cols.DVT, rowDest, dvt);
                return dvt;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The unit name comes from the source row, else from the synced unit list looked up by the
        /// upper-cased code, else the code itself, so an unknown unit shows its code.
        /// </summary>
        public static string GetTenDvt(string dvt, DataRow rowSrc)
        {
            var tendvt = CoreCols.GetString(Cols.TenDVT, rowSrc);
            if (string.IsNullOrEmpty(tendvt))
            {
                tendvt = DataSync.SyncDvt.Self?.FindByKey(dvt?.ToUpper())?.TenDVT;
            }
            return string.IsNullOrEmpty(tendvt) ? dvt : tendvt;
        }
        /// <summary>
        /// Looks up a unit name by code alone, with the same upper-case lookup and code fallback as
        /// GetTenDvt.
        /// </summary>
        public static string GetTenDVT(string madvt)
        {
            var tendvt = DataSync.SyncDvt.Self?.FindByKey(madvt?.ToUpper())?.TenDVT;
            return string.IsNullOrEmpty(tendvt) ? madvt : tendvt;
        }

        public static void BindDVTCWMua(this IGridData g, int row, DataRow dr)
        {
            BindDVTCW(PosThietLap.IsQLCatchWeight, PosThietLap.IsQLM2, g, row, dr, true);
        }
        public static void BindDVTCWBan(this IGridData g, int row, DataRow dr)
        {
            BindDVTCW(PosThietLap.IsQLCatchWeight, PosThietLap.IsQLM2, g, row, dr, false);
        }
        /// <summary>
        /// Does nothing unless catch weight is on; mua only changes which price model
        /// PosMoHinhGia.FromRow returns.
        /// </summary>
        public static void BindDVTCW(bool isCW, bool isM2, IGridData g, int row, DataRow dr, bool mua)
        {
            if (!isCW)
                return;
            try
            {
                // The DataRow indexer throws when a column is missing; the empty catch below
                // swallows that, so fields set before the failing one stay set.
                g.SetValue(row, Cols.MaDVTCW, dr[Cols.MaDVTCW]);
                g.SetValue(row, Cols.HSQDCW, dr[Cols.HSQDCW]);
                g.SetValue(row, Cols.DoDai, dr[Cols.DoDai]);
                g.SetValue(row, Cols.DoRong, dr[Cols.DoRong]);
                g.SetValue(row, Cols.MoHinhGia, PosMoHinhGia.FromRow(dr, mua));
                // The default formula is bound only under the same four conditions used in
                // ChonMaHang_Multi.
                if (isM2 && !g.HasExpression(Cols.SoLuong))
                    if (CoreCols.GetDouble(Cols.HSQDCW, dr) <= 0)
                        if (!string.IsNullOrEmpty(CoreCols.GetString(Cols.MaDVTCW, dr)))
                        {
                            string strcongthuc0 = Fields.ToText(dr[Cols.CongThuc]);
                            g.SetValue(row, Cols.CongThuc, strcongthuc0);
                            PosCongThuc.BindCongThucMacDinh(g, strcongthuc0);
                        }
            }
            catch { }
        }
        /// <summary>
        /// Fetches estimated costs for every variant in one call and fills only rows whose cost is
        /// missing or out of range, marking those rows with the KhongApLaiGiaVon value passed in.
        /// </summary>
        public static void BindGiaVonTamTinh(IGridData g, DateTime DenNgay, string FieldSet = Cols.GiaVon, bool KhongApLaiGiaVon = false)
        {
            if (g == null || g.RowCount <= 0)
                return;

            // All variant codes are joined with ";" into a single list so one query serves every
            // row.
            string vlist = g.colListAll(Cols.MaBienThe, ";", false);
            DataTable dtH = DanhMucs.GetGiaVonTamTinh(vlist, DenNgay, 0);
            if (dtH == null) return;

            int i = g.FirstDataRow;
            // Redraw is switched off for the loop and always restored in finally; an exception
            // silently stops the loop, leaving later rows unchanged.
            g.Redraw = false;
            try
            {
                while (i < g.RowCount)
                {
                    if (!g.IsDataRow(i))
                    {
                        i++;
                        continue;
                    }
                    double giaVon = CoreCols.GetDouble(FieldSet, g, i);
                    string art_code = CoreCols.GetString(Cols.MaBienThe, g, i);
                    // Costs below 1 or above 100,000,000,000 are treated as unset and replaced; a
                    // cost of 0.5, for example, is replaced.
                    if (giaVon < 1 || giaVon > 100000000000)
                    {
                        // Single quotes in the code are doubled so the filter expression stays
                        // valid for codes that contain them.
                        double val = DataUtil.SelectOneReturnFloat(dtH, "MaHang='" + art_code?.Replace("'", "''") + "'", Cols.GiaVon);
                        CoreCols.SetValue(FieldSet, i, g, val);
                        CoreCols.SetValue(Cols.KhongApLaiGiaVon, i, g, KhongApLaiGiaVon);
                    }
                    i++;
                }
            }
            catch { }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Puts the rate chosen in the combo on every row with a positive VAT base, recomputes each
        /// line's VAT and total, then writes the VAT subtotal to txtTienThue.
        /// </summary>
        public static void CalculateTienVAT(this SydaraComboBox cboThueSuat, SydaraNumber txtTienThue, IGridData g, bool IsNewForm)
        {
            if (g == null || g.RowCount <= 0)
                return;

            bool agree = true;
            // The user is asked to confirm only when the VAT column is visible and some VAT is
            // already on the form; answering anything but Yes changes nothing.
            if (g.IsColVisible("TyLeVAT") && txtTienThue.NumValue > 0)
            {
                string msg = "Bạn có muốn thay đổi VAT cho các mã hàng ?";
                if (Views.Msg.Question(msg, "") != DialogResult.Yes)
                    agree = false;
            }
            if (!agree) return;

            g.Redraw = false;
            try
            {
                double ThueSuat = Fields.ToDouble(cboThueSuat.aaValueName);
                int i = g.FirstDataRow;
                if (PosThietLap.VATTruocCK)
                {
                    while (i < g.RowCount)
                    {
                        // The base is goods before line and master discounts plus processing, extra
                        // and service charges. VAT is rounded to whole units, so 970,000 at 10%
                        // gives 97,000. Lines with a base of zero or less keep their old rate and
                        // VAT.
                        double giaTriApVAT = CoreCols.GetDouble(Cols.TienHang, g, i)
                            + CoreCols.GetDouble(Cols.ThanhTienGC, g, i)
                            + CoreCols.GetDouble(Cols.ThanhTienCP, g, i)
                            + CoreCols.GetDouble(Cols.ThanhTienDV, g, i);
                        if (giaTriApVAT > 0)
                        {
                            CoreCols.SetValue(Cols.TyLeVAT, i, g, ThueSuat);
                            double tienVAT = Math.Round(giaTriApVAT * ThueSuat / 100, 0);
                            CoreCols.SetValue(Cols.TienVAT, i, g, tienVAT);
                            g.EvalCell(i, Cols.TienHang);
                            g.EvalCell(i, Cols.ThanhTien);
                        }
                        i++;
                    }
                }
                else
                {
                    // Here the base is taken after both discounts; for example 500,000 goods minus
                    // 50,000 discount plus 20,000 processing is 470,000, which at 8% gives 37,600.
                    while (i < g.RowCount)
                    {
                        double giaTriApVAT = CoreCols.GetDouble(Cols.TienHang, g, i)
                            - CoreCols.GetDouble(Cols.TienCK, g, i)
                            - CoreCols.GetDouble(Cols.TienCK2, g, i)
                            + CoreCols.GetDouble(Cols.ThanhTienGC, g, i)
                            + CoreCols.GetDouble(Cols.ThanhTienCP, g, i)
                            + CoreCols.GetDouble(Cols.ThanhTienDV, g, i);
                        if (giaTriApVAT > 0)
                        {
                            CoreCols.SetValue(Cols.TyLeVAT, i, g, ThueSuat);
                            // Math.Round without a mode rounds halves to the even number, so a
                            // base of 25 at 10% gives 2, not 3.
                            double tienVAT = Math.Round(giaTriApVAT * ThueSuat / 100, 0);
                            CoreCols.SetValue(Cols.TienVAT, i, g, tienVAT);
                            g.EvalCell(i, Cols.TienHang);
                            g.EvalCell(i, Cols.ThanhTien);
                        }
                        i++;
                    }
                }
                txtTienThue.NumValue = g.GetSubTotal(Cols.TienVAT);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Convenience overload that takes the goods total from a text box.
        /// </summary>
        public static void CalculateTienCK(bool suaCK, SydaraNumber txtCK, SydaraNumber txtTienCKMaster, SydaraNumber txtTienHang, IGridData g, bool IsReadOnly = false)
        {
            CalculateTienCK(suaCK, txtCK, txtTienCKMaster, txtTienHang.NumValue, g, IsReadOnly);
        }

        /// <summary>
        /// Works on copies of the two box values and writes them back only when ApplyCKMaster ran
        /// and a value really changed, so an unchanged box is not assigned again.
        /// </summary>
        public static void CalculateTienCK(bool suaCK, SydaraNumber txtCK, SydaraNumber txtTienCKMaster, double tienHang, IGridData g, bool IsReadOnly = false)
        {
            double ck = txtCK.NumValue;
            double tienCKMaster = txtTienCKMaster.NumValue;

            if (!ApplyCKMaster(g, suaCK, ref ck, ref tienCKMaster, tienHang, IsReadOnly)) return;

            //Cập nhật lại bên ngoài
            if (txtCK.NumValue != ck)
                txtCK.NumValue = ck;

            if (txtTienCKMaster.NumValue != tienCKMaster)
                txtTienCKMaster.NumValue = tienCKMaster;
        }

        /// <summary>
        /// Spreads a master discount over the lines as a second-discount rate; returns false when
        /// nothing was done, and true after zeroing or applying the discount, with ck and
        /// tienCKMaster updated by reference.
        /// </summary>
        public static bool ApplyCKMaster(IGridData g, bool suaCK, ref double ck, ref double tienCKMaster, double sumTienHang, bool IsReadOnly = false)
        {
            if (IsReadOnly || g == null || g.RowCount <= 0)
                return false;

            int i = g.FirstDataRow;
            if (i > g.RowCount) return false;

            // Counts lines with positive goods; if there are none, or the given total is not
            // positive, both master values become 0 and the rows are left alone.
            int coDong = 0;
            while (i < g.RowCount)
                if (CoreCols.GetDouble(Cols.TienHang, g, i++) > 0)
                    coDong++;

            if (coDong <= 0 || sumTienHang <= 0)
            {
                ck = 0;
                tienCKMaster = 0;
                return true;
            }

            double tl = 0;
            // With ApTheoTyLeCKMaster the typed rate is used as it is, and the master amount is
            // taken from the lines' second-discount subtotal after they are updated.
            if (PosThietLap.ApTheoTyLeCKMaster)
            {
                tl = ck;
            }
            else
            {
                if (suaCK)
                {
                    // The master amount is computed here without rounding, while each line's own
                    // amount is rounded below.
                    tienCKMaster = sumTienHang * ck / 100;
                    // The lines take the typed rate as it is, so 12.5 stays 12.5.
                    tl = ck;
                }
                else
                {
                    // From an amount the rate is rounded to a whole percent and fed back to ck;
                    // for example 123,000 over 1,000,000 gives 12, so the line amounts sum to
                    // about 120,000, not the typed 123,000.
                    tl = Math.Round(tienCKMaster / sumTienHang * 100);
                    ck = tl;
                }
            }
            g.Redraw = false;
            try
            {
                i = g.FirstDataRow;
                while (i < g.RowCount)
                {
                    if (!g.IsDataRow(i))
                    {
                        i++;
                        continue;
                    }
                    double tienHang = CoreCols.GetDouble(Cols.TienHang, g, i);

                    // Lines with goods of 0 or less keep their old rate and amount but are still
                    // evaluated again with the rest.
                    if (tienHang > 0)
                    {
                        CoreCols.SetValue(Cols.CK2, i, g, tl);
                        double tienCK = CoreCols.GetDouble(Cols.TienCK, g, i);
                        // Each line's second discount applies to goods after its own line
                        // discount; for example 200,000 goods with 20,000 discount at 12% gives
                        // 21,600.
                        CoreCols.SetValue(Cols.TienCK2, i, g, Math.Round((tienHang - tienCK) * tl / 100, 0));
                    }

                    g.EvalCell(i, Cols.TienHang);
                    g.EvalCell(i, Cols.TienVAT);
                    g.EvalCell(i, Cols.ThanhTien);
                    i++;
                }
                if (PosThietLap.ApTheoTyLeCKMaster)
                    tienCKMaster = g.GetSubTotal(Cols.TienCK2);
            }
            finally
            {
                g.Redraw = true;
            }
            return true;
        }

        /// <summary>
        /// A combo that edits a grid column: its pick goes into that column of the current row, as
        /// the combo's value when it is bound, else as the text shown.
        /// </summary>
        public static void CboOnGridSelectedIndexChange(IGridData g, System.Windows.Forms.ComboBox cbo, string colName)
        {
            // Nothing is written when either argument is null, nothing is selected, or the current
            // row is not a data row.
            if (g == null || cbo == null || cbo.SelectedIndex < 0 || !g.IsDataRow(g.Row)) return;
            g.SetValue(g.Row, colName, cbo.SelectedValue ?? cbo.Text);
        }
    }
}
