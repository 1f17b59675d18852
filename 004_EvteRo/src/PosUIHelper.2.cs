/*
 * Static helpers that fill in and recalculate line-item rows, either on an AdaGrid or in a
 * DataTable, for sales and purchase entry screens, switched by PosThietLap settings read at call
 * time. Picked items come in through Binding_AfterSfBarCodeMua/Ban, which fill the grid's current
 * row, or through ChonMaHang_Multi, which adds new table rows. Both copy item fields, resolve the
 * unit through SetDvt and GetTenDvt, add the CW/M2 fields, then set prices and amounts.
 * CW_GridAfterEdit and gAfterEdit answer edit events, and the StartEdit methods move the cell
 * editor onward. CalculateTienVAT, CalculateTienCK and BindGiaVonTamTinh walk every non-fixed row
 * with Redraw off and restore it in finally.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using NLog;

namespace EvteRo
{
    /// <summary>
    /// Holds no state of its own besides the logger. Most grid writes target the current row g.Row,
    /// so callers must position the cursor before calling.
    /// </summary>
    public static class PosUIHelper
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Sets Visible (not Enabled) to Nvu on each control passed; null entries in the array are
        /// skipped, so optional controls can be passed as they are.
        /// </summary>
        public static void EnableControlNVu(bool Nvu, params Control[] controls)
        {
            foreach (var c in controls)
            {
                if (c != null)
                    c.Visible = Nvu; 
            }
        }

        /// <summary>
        /// Shows the barcode box when HDS_HienThiBarcode is on, and its parent panel when either
        /// that or ViewTonKhoHDS is on. When the panel ends up hidden, the grid moves to top 0 and
        /// grows by its old Top to fill the freed space. For example, Top 40 and Height 300 become
        /// Top 0 and Height 340. Otherwise the grid keeps the bounds it had.
        /// </summary>
        public static void ApplyBarcodeLayout(
    AdaGrid grid,
    Control cboBarcode)
        {
            if (grid == null) return;

            // Captured before any visibility change, so the new size is worked out from the grid's
            // position at call time.
            var oldRect = grid.Bounds;

            bool showBarcode = PosThietLap.HDS_HienThiBarcode;
            bool showTonKho = PosThietLap.ViewTonKhoHDS;

            cboBarcode.Visible = showBarcode;

            var filterPanel = cboBarcode.Parent;

            if (filterPanel != null)
                filterPanel.Visible = showBarcode || showTonKho;

            if (!filterPanel.Visible)
                grid.SetBounds(
                    oldRect.Left,
                    0,
                    oldRect.Width,
                    oldRect.Height + oldRect.Top);
            else
                grid.SetBounds(
                    oldRect.Left,
                    oldRect.Top,
                    oldRect.Width,
                    oldRect.Height);
        }

        /// <summary>
        /// Recomputes the GC columns of the current row from its LoaiGC type, and does nothing when
        /// LoaiGC is empty or not found in SyncLoaiGiaCong. The quantity is the type's CongThuc
        /// evaluated on the row. For example, a formula result of 2.5 with DonGiaGC 40000 gives
        /// ThanhTienGC 100000 after RoundSoTien. ThanhTien is re-evaluated last so the row total
        /// picks up the new amount.
        /// </summary>
        public static void CapNhatThanhTienGC(AdaGrid g)
        {
            string loai = CoreCols.GetString("LoaiGC", g);
            if (string.IsNullOrEmpty(loai)) return;

            var dmGiaCong = EvteRo.DataSync.SyncLoaiGiaCong.Self.FindByKey(loai);
            if (dmGiaCong == null)
            {
                return;
            }

            Row ro = g.Rows[g.Row];
            double soLuong = PosCongThuc.Calculate(dmGiaCong.CongThuc, ro);
            // A row price of 0 or more is kept as is; only a negative row value falls back to the
            // type's DonGiaGC.
            double donGia = CoreCols.GetDouble("DonGiaGC", g) >= 0 ? CoreCols.GetDouble("DonGiaGC", g) : dmGiaCong.DonGiaGC;

            CoreCols.SetValue("SoLuongGC", g, soLuong);
            CoreCols.SetValue("DonGiaGC", g, donGia);
            CoreCols.SetValue("ThanhTienGC", g, NumUtils.RoundSoTien(soLuong * donGia));
            g.Eval(ro, "ThanhTien");
        }

        /// <summary>
        /// Looks up a price for the current row with S00S_GetGiaBan, using customer, variant, unit,
        /// colour, size, LoaiGC and a quantity, and writes the first result's GiaBan into colgia.
        /// Returns at once unless UpdateGiaBanKhiDoiSoLuong is on.
        /// </summary>
        public static void CapNhatGia(AdaGrid g, string MaKH, string colgia = "GiaBan", string colsetdk = "SoLuong")
        {
            if (!PosThietLap.UpdateGiaBanKhiDoiSoLuong) return;

            // The colsetdk argument is overwritten in every branch: MoHinhGia 2 picks SoLuongCW, 3
            // picks SoLuongM2, and any other value picks SoLuong. Both that column's value and its
            // name are sent to the procedure.
            int mogiaHangBan = CoreCols.GetInt("MoHinhGia", g);

            if (mogiaHangBan == 2)
            {
                colsetdk = "SoLuongCW";
            }
            else if (mogiaHangBan == 3)
            {
                colsetdk = "SoLuongM2";
            }
            else
            {
                colsetdk = "SoLuong";
            }

            var dtGiaBan = Db.FetchTable("S00S_GetGiaBan",
                new object[]
                        {
                            "@MaKH", SqlDbType.NVarChar, MaKH,
                            "@MaHang", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaBienThe, g),
                            "@MaDVT", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaDVT, g),
                            "@MaMau", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaMau, g),
                            "@MaSize", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaSize, g),
                            "@SoLuong", SqlDbType.Float, CoreCols.GetDouble(colsetdk, g),
                            "@LoaiGC", SqlDbType.NVarChar, CoreCols.GetString("LoaiGC", g),
                            "@ColApDungGT", SqlDbType.NVarChar, colsetdk
                        });
            // Only the first returned row is used; when none comes back the existing price stays,
            // but ThanhTien is still re-evaluated below.
            if (dtGiaBan.Rows.Count > 0)
            {
                CoreCols.SetValue(colgia, g, Fields.ToDouble(dtGiaBan.Rows[0]["GiaBan"], 0));
            }
            Row ro = g.Rows[g.Row];
            g.Eval(ro, "ThanhTien");
        }

        /// <summary>
        /// Adds one new row to dtItem for each selected item row, copying code, names, unit, size,
        /// colour and warehouse, and taking CK2, TyLeVAT, SoLuong and ID1 from the arguments. The
        /// grid is consulted only to see whether SoLuong has an expression. All money columns are
        /// computed here in code before the row is added.
        /// </summary>
        public static void ChonMaHang_Multi(
            this AdaGrid g,
            DataTable dtItem,
            DataRow[] rows,
            string strID1,
            SydaraComboBox cboMaKho,
            string TyLeVAT,
            double CK2 = 0,
            bool isAR = false,
            double SoLuong = 1)
        {
            foreach (DataRow dataRow in rows)
            {
                DataRow dr = dtItem.NewRow();
                string ma = Convert.ToString(CoreCols.GetString("Code", dataRow));

                CoreCols.SetValue("MaBienThe", dr, ma);
                CoreCols.SetValue("MaHang", dr, CoreCols.GetString("MaHang", dataRow));
                CoreCols.SetValue("MaHang2", dr, CoreCols.GetString("MaHang2", dataRow));
                CoreCols.SetValue("TenHang", dr, CoreCols.GetString("Name", dataRow));
                SetDvt(dataRow, dr);
                CoreCols.SetValue("TenSize", dr, CoreCols.GetString("TenSize", dataRow));
                CoreCols.SetValue("TenMau", dr, CoreCols.GetString("TenMau", dataRow));
                CoreCols.SetValue("MaKho", dr, CoreCols.GetString("MaKho", dataRow));
                CoreCols.SetValue("TenKho", dr, CoreCols.GetString("TenKho", dataRow));
                CoreCols.SetValue("CK2", dr, CK2);
                CoreCols.SetValue("TyLeVAT", dr, Fields.ToDouble(TyLeVAT, 0));
                CoreCols.SetValue("SoLuong", dr, SoLuong);

                double gia = Fields.ToDouble(dataRow["GiaBanSi"], 0);

                // For isAR the item's GiaBanSi goes to GiaBan together with QuiCach and MoTa;
                // otherwise it goes to DonGia only.
                if (isAR)
                {
                    CoreCols.SetValue("GiaBan", dr, gia);
                    CoreCols.SetValue("TenQuyCach", dr, CoreCols.GetString("QuiCach", dataRow));
                    CoreCols.SetValue("GhiChu", dr, CoreCols.GetString("MoTa", dataRow));
                }
                else
                {
                    CoreCols.SetValue("DonGia", dr, gia);
                }

                CoreCols.SetValue("ID1", dr, strID1);

                // ===== LOGIC CW / M2 =====
                if (PosThietLap.IsQLCatchWeight)
                {
                    // These extra fields are copied only with IsQLCatchWeight on. A default
                    // formula is bound only when IsQLM2 is also on, the grid has no SoLuong
                    // expression, HSQDCW is 0 or less and MaDVTCW is set.
                    CoreCols.SetValue(Cols.MaDVTCW, dr, CoreCols.GetString(Cols.MaDVTCW, dataRow));
                    CoreCols.SetValue(Cols.HSQDCW, dr, CoreCols.GetDouble(Cols.HSQDCW, dataRow));
                    CoreCols.SetValue(Cols.DoDai, dr, CoreCols.GetDouble(Cols.DoDai, dataRow));
                    CoreCols.SetValue(Cols.DoRong, dr, CoreCols.GetDouble(Cols.DoRong, dataRow));
                    CoreCols.SetValue(Cols.MoHinhGia, dr, CoreCols.GetString(Cols.MoHinhGia, dataRow));

                    if (PosThietLap.IsQLM2  && !g.HasExpression(new[] { "SoLuong" }))
                    {
                        if (CoreCols.GetDouble("HSQDCW", dataRow) <= 0)
                        {
                            if (!string.IsNullOrEmpty(CoreCols.GetString("MaDVTCW", dataRow)))
                            {
                                string congthuc = Fields.ToText(dataRow["CongThuc"]);
                                CoreCols.SetValue(Cols.CongThuc, dr, CoreCols.GetString(Cols.CongThuc, dataRow));
                                PosCongThuc.BindCongThucMacDinh(dr, congthuc);
                            }
                        }
                    }
                }
                // ===== END =====

                double tienHang = NumUtils.RoundSoTien(SoLuong * gia);
                // Example with SoLuong 2, gia 50000, CK2 10, TyLeVAT 8 and TienCK 0: TienHang
                // 100000, TienCK2 10000, TienVAT 8000, ThanhTien 98000. VAT is taken on the full
                // goods amount, not on the amount after CK2.
                double tienCk = CoreCols.GetDouble("TienCK", dr);
                double tienCK2 = NumUtils.RoundSoTien((tienHang - tienCk) * CK2 / 100.0);
                double tienVAT = NumUtils.RoundSoTien(SoLuong * gia * Fields.ToDouble(TyLeVAT, 0) / 100.0);

                CoreCols.SetValue("TienCK2", dr, tienCK2);
                CoreCols.SetValue("TienVAT", dr, tienVAT);
                CoreCols.SetValue("TienHang", dr, tienHang);
                CoreCols.SetValue("ThanhTien", dr, NumUtils.RoundSoTien(tienHang - tienCK2 + tienVAT));

                // Added only after every column is set, so the row enters the table already
                // complete.
                dtItem.Rows.Add(dr);
            }
        }

        /// <summary>
        /// Fills the grid's current row from a chosen purchase item. Both name columns come from
        /// Name and MaHang2 comes from MaBarCode; size and colour are copied only when their
        /// settings are on. BindDVTCWMua adds the CW fields. The price from GiaBanSi is applied,
        /// and totals re-evaluated, only when it is above 0, so a zero-priced item leaves the row's
        /// existing price untouched.
        /// </summary>
        public static void Binding_AfterSfBarCodeMua(this AdaGrid g, DataRow dr, string colGia = "GiaBan")
        {
            string ma = CoreCols.GetString("Code", dr); ;
            if (dr == null) return;
            // Tại ô mã vật tư hàng hóa focus shift f4 sẽ show form chọn mã hàng lên, khi nhập và enter sẽ vào hàm này
            // để điền tên, giá .... của hàng hóa đó vào grid.
            g.EditorText = ma;

            CoreCols.SetValue("MaBienThe", g, ma);
            CoreCols.SetValue("TenHang", g, CoreCols.GetString("Name", dr));
            CoreCols.SetValue("TenHang2", g, CoreCols.GetString("Name", dr));
            CoreCols.SetValue("MaHang", g, CoreCols.GetString("MaHang", dr));
            CoreCols.SetValue("MaHang2", g, CoreCols.GetString("MaBarCode", dr));
            CoreCols.SetValue("TenQuyCach", g, CoreCols.GetString("QuiCach", dr));
            CoreCols.SetValue("GhiChu", g, CoreCols.GetString("MoTa", dr));
            CoreCols.SetValue("ViTriKho", g, CoreCols.GetString("ViTriKho", dr));
            SetDvt(dr, g);
            if (PosThietLap.IsQLSizeItem)
                CoreCols.SetValue("TenSize", g, CoreCols.GetString("TenSize", dr));
            if (PosThietLap.IsQLColorItem)
                CoreCols.SetValue("TenMau", g, CoreCols.GetString("TenMau", dr));

            BindDVTCWMua(g, g.Row, dr);

            double DonGia = CoreCols.GetDouble("GiaBanSi", dr);
            if (DonGia > 0)
            {
                SetEval_AfterSfBarCode(g, colGia, DonGia);
            }
        }
        /// <summary>
        /// Sales counterpart of the purchase binding. Here MaHang gets the variant code rather than
        /// the item's MaHang, and no MaHang2, TenHang2 or ViTriKho is set. GiaTruoc and DonGiaNet
        /// receive GiaBanSi even when it is 0. colGia and the totals change only for a positive
        /// price.
        /// </summary>
        public static void Binding_AfterSfBarCodeBan(this AdaGrid g, DataRow dr, string colGia = "GiaBan")
        {
            string ma = CoreCols.GetString("Code", dr); ;
            if (dr == null) return;
            // Tại ô mã vật tư hàng hóa focus shift f4 sẽ show form chọn mã hàng lên, khi nhập và enter sẽ vào hàm này
            // để điền tên, giá .... của hàng hóa đó vào grid.
            g.EditorText = ma;

            CoreCols.SetValue("MaBienThe", g, ma);
            CoreCols.SetValue("TenHang", g, CoreCols.GetString("Name", dr));
            CoreCols.SetValue("MaHang", g, ma);
            CoreCols.SetValue("TenQuyCach", g, CoreCols.GetString("QuiCach", dr));
            CoreCols.SetValue("GhiChu", g, CoreCols.GetString("MoTa", dr));
            // Reset so a value left on this row by an earlier item is not kept.
            CoreCols.SetValue("SoLuongCW", g, 0);
            SetDvt(dr, g);
            if (PosThietLap.IsQLSizeItem)
                CoreCols.SetValue("TenSize", g, CoreCols.GetString("TenSize", dr));
            if (PosThietLap.IsQLColorItem)
                CoreCols.SetValue("TenMau", g, CoreCols.GetString("TenMau", dr));

            BindDVTCWBan(g, g.Row, dr);

            double DonGiaNormal = CoreCols.GetDouble("GiaBanSi", dr);
            CoreCols.SetValue("GiaTruoc", g, DonGiaNormal);
            CoreCols.SetValue("DonGiaNet", g, DonGiaNormal);

            if (DonGiaNormal > 0)
            {
                SetEval_AfterSfBarCode(g, colGia, DonGiaNormal);
            }
        }
        /// <summary>
        /// Writes the price into fDonGia on the current row, then re-evaluates TienHang, TienVAT,
        /// TienCK, TienCK2 and ThanhTien in that order. When the SoLuong column has no default
        /// value, a zero or empty quantity is first set to 1 so the goods amount is not zero.
        /// </summary>
        private static void SetEval_AfterSfBarCode(this AdaGrid g, string fDonGia = "DonGia", double DonGia = 0)
        {
            if (!g.Options.HasDefaultValue(Cols.SoLuong))
            {
                double soluong = CoreCols.GetDouble(Cols.SoLuong, g);
                if (soluong == 0) soluong = 1;
                g[g.Row, Cols.SoLuong] = soluong;
            }

            g[g.Row, fDonGia] = DonGia;

            Row row = g.Rows[g.Row];
            g.Eval(row, Cols.TienHang);
            g.Eval(row, Cols.TienVAT);
            g.Eval(row, Cols.TienCK);
            g.Eval(row, Cols.TienCK2);
            g.Eval(row, Cols.ThanhTien);
        }

        /// <summary>
        /// Numbers a newly added row and applies default VAT and discount rates. RowOrder becomes
        /// the previous row's value plus 1, or the grid row index when that value is 0 or less; for
        /// example, a previous value of 7 gives 8. A failure reading RowOrder is logged and the
        /// rates are still set.
        /// </summary>
        public static void BindCKVAT_AfterNewRow(AdaGrid g, double TyLeVAT = 0, double TyLeCK = 0)
        {
            // The first data row has no previous row to number from, so rows below 1 are left
            // alone.
            if (g.Row < 1) return;
            try
            {
                int RowOrder = CoreCols.GetInt("RowOrder", g, g.Row - 1);
                CoreCols.SetValue("RowOrder", g,
                    RowOrder > 0 ? RowOrder + 1 : g.Row);
            }
            catch (Exception ex)
            {
                log.Error("BindCKVAT_AfterNewRow {0}", ex.Message, ex);
            }

            CoreCols.SetValue("TyLeVAT", g, TyLeVAT);
            CoreCols.SetValue("CK2", g, TyLeCK);
        }

        /// <summary>
        /// Returns true only when the current row has a MaHang and the current column's type is
        /// double, float, int, decimal or long; any other column type gives false.
        /// </summary>
        public static bool gAfterEdit(this AdaGrid g)
        {
            string ma = CoreCols.GetString("MaHang", g);
            if (string.IsNullOrEmpty(ma)) return false;
            Type DataType = g.Cols[g.Col].DataType;
            return (DataType == typeof(double) ||
                    DataType == typeof(System.Single) ||
                    DataType == typeof(System.Int32) ||
                    DataType == typeof(System.Decimal) ||
                    DataType == typeof(System.Int64));
        }
        /// <summary>
        /// After colName is edited, derives one quantity column from another and returns true when
        /// it wrote something. With IsQLCatchWeight on and HSQDCW above 0, editing SoLuong (with
        /// NhapSLQuyRaSLCW on) sets SoLuongCW to HSQDCW times SoLuong; for example, 3 times 2.5
        /// gives 7.5. Editing SoLuongCW sets SoLuong to HSQDCW times SoLuongCW.
        /// </summary>
        public static bool CW_GridAfterEdit(this AdaGrid g, string colName)
        {
            Row r = null;
            // Guarded so an out-of-range g.Row yields false rather than an exception.
            try
            {
                r = g.Rows[g.Row];
            }
            catch { }
            string ma = CoreCols.GetString("MaHang", g);
            if (string.IsNullOrEmpty(ma) || r == null) return false;

            if (PosThietLap.IsQLCatchWeight)
            {
                double soluong = CoreCols.GetDouble("SoLuong", g);
                double hsqd = CoreCols.GetDouble("HSQDCW", g);
                double soluongCW = CoreCols.GetDouble("SoLuongCW", g);

                if (PosThietLap.NhapSLQuyRaSLCW && Cols.SoLuong.Is(colName) && hsqd > 0 && soluong != 0)
                {
                    g.SetValue("SoLuongCW", hsqd * soluong);
                    return true;
                }
                else if (Cols.SoLuongCW.Is(colName) && hsqd > 0 && soluongCW != 0)
                {
                    g.SetValue("SoLuong", hsqd * soluongCW);
                    return true;
                }
                else if (PosThietLap.IsQLM2)
                {
                    if (hsqd <= 0)
                    {
                        string congthuc = CoreCols.GetString("CongThuc", g);
                        if (!string.IsNullOrEmpty(congthuc))
                        {
                            var sl = PosCongThuc.Calculate(congthuc, r);
                            // Both columns get the same result, written as text in each column's
                            // own number format from ThamSoHeThong.
                            CoreCols.SetValue(Cols.SoLuong, g, sl.ToString(ThamSoHeThong.FormatNumSoLuong));
                            CoreCols.SetValue(Cols.SoLuongM2, g, sl.ToString(ThamSoHeThong.FormatNumSoLuongM));
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Moves the editor to a quantity column after an item is picked in the MaBienThe cell. It
        /// logs a warning and stops when the grid is gone, field is empty, or the current column is
        /// not MaBienThe. The target is SoLuong, or SoLuongCW under IsQLCatchWeight unless
        /// NhapSLQuyRaSLCW is on. Under IsQLM2, unless both of those are on, it becomes DoDai when
        /// the row has a CongThuc, else SoLuongCW.
        /// </summary>
        public static void StartEditAfterItemSelected(AdaGrid g, string field = "SoLuong", int pos = -1)
        {
            if (g == null || g.IsDisposed || string.IsNullOrEmpty(field))
            {
                log.Warn("[sfBarcode] Grid is disposed field {0}, pos {1}", field, pos);
                return;
            }
            string col = field;

            if (g.Col < 0 || g.Col >= g.Cols.Count || !Cols.MaBienThe.Is(g.Cols[g.Col].Name))
            {
                string colName = g.Col >= 0 && g.Col < g.Cols.Count ? g.Cols[g.Col].Name : g.Col.ToString();
                log.Warn("[sfBarcode] Col is < 0, col {0} not mabienthe", colName);
                return;
            }

            col = "SoLuong";
            if (PosThietLap.IsQLCatchWeight)
            {
                col = PosThietLap.NhapSLQuyRaSLCW ? "SoLuong" : "SoLuongCW";
            }
            if (PosThietLap.IsQLM2)
            {
                if (!PosThietLap.IsQLCatchWeight || !PosThietLap.NhapSLQuyRaSLCW)
                {
                    if (!string.IsNullOrEmpty(CoreCols.GetString("CongThuc", g)))
                    {
                        col = "DoDai"; //By default is true
                    }
                    else
                    {
                        col = "SoLuongCW";
                    }
                }
            }

            // A hidden target falls back to field. If that is hidden too, editing starts at once
            // at its Index minus 1.
            var column = g.Column(col);
            if (!column.IsVisible)
            {
                col = field;
                column = g.Column(col);
                if (!column.IsVisible)
                {
                    log.Warn("[sfBarcode] Col {0} is hidden, edit next", col);
                    try
                    {
                        g.StartEditing(pos == -1 ? g.Row : pos, g.Cols[col].Index - 1);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Unable to start editing field {0} after item selection. {1}", col, ex);
                    }
                    return;
                }
            }

            try
            {
                int row = pos == -1 ? g.Row : pos;
                int col_ = g.Cols[col].Index - 2;
                log.Debug("[sfBarcode] Edit col {0}, row {1}, col {2}", col, row, col_);
                // Posted to the UI message loop so the editor opens after the current event
                // handler returns. row and col_ are captured first so a later cursor move cannot
                // change them.
                g.BeginInvoke(new Action(() =>
                {
                    g.StartEditing(row, col_);
                }));
            }
            catch (Exception ex)
            {
                log.Error("[sfBarcode] Unable to start editing field {0} after item selection. {1}", col, ex);
            }
        }

        /// <summary>
        /// Moves the editor on after quantity entry, only when FocusGiaBanSauKhiNhapSoLuongCW is
        /// on. With IsQLM2, a CongThuc on the row and HSQDCW 0 or less, it picks DoDai, then DoRong
        /// once DoDai is above 0, then field once both are filled. For example, DoDai 2 and DoRong
        /// 0 give DoRong. A hidden choice falls back to field.
        /// </summary>
        public static void StartEditAfterGia(AdaGrid g, string field = "GiaBan", int pos = -1)
        {
            if (!PosThietLap.FocusGiaBanSauKhiNhapSoLuongCW)
            {
                return;
            }

            string col = field;
            if (PosThietLap.IsQLM2 && !string.IsNullOrEmpty(CoreCols.GetString("CongThuc", g)) && CoreCols.GetDouble(Cols.HSQDCW, g) <= 0)
            {
                col = "DoDai"; //By default is true
                if (CoreCols.GetDouble(col, g) > 0)
                {
                    col = "DoRong";
                    if (CoreCols.GetDouble(col, g) > 0)
                        col = field;
                }
            }
            var column = g.Column(col);
            if (!column.IsVisible)
            {
                col = field;
            }

            // Start edit GiaBan
            if (g.Cols[col].Index - 1 - g.Cols["SoLuongCW"].Index > 1)
            {
                // Reached only when the chosen column's Index minus 1 is more than 1 past
                // SoLuongCW's Index. For example, indexes 12 and 9 give 2 and start editing; 11
                // and 9 give 1 and do not.
                g.StartEditing(pos == -1 ? g.Row : pos, g.Cols[col].Index - 1);
            }
        }

        /// <summary>
        /// Writes the unit code from colSrc into MaDVT and DVT of the current row and its display
        /// name into TenDVT, then returns the code. Unlike the DataRow overload, it has no MaDVT
        /// fallback and no exception guard.
        /// </summary>
        public static string SetDvt(DataRow rowSrc, AdaGrid g, string colSrc = "DVT")
        {
            string dvt = CoreCols.GetString(colSrc, rowSrc);
            CoreCols.SetValue(Cols.MaDVT, g, dvt);
            CoreCols.SetValue(Cols.TenDVT, g, GetTenDvt(dvt, rowSrc));
            CoreCols.SetValue(Cols.DVT, g, dvt);
            return dvt;
        }

        /// <summary>
        /// DataRow version: an empty colSrc value falls back to the source's MaDVT. Any exception
        /// returns null, and the destination may already hold some of the values.
        /// </summary>
        public static string SetDvt(DataRow rowSrc, DataRow rowDest, string colSrc = "DVT")
        {
            try
            {
                string dvt = CoreCols.GetString(colSrc, rowSrc);
                if (dvt.IsNullOrEmpty())
                {
                    dvt = CoreCols.GetString("MaDVT", rowSrc);
                }
                CoreCols.SetValue(Cols.MaDVT, rowDest, dvt);
                CoreCols.SetValue(Cols.TenDVT, rowDest, GetTenDvt(dvt, rowSrc));
                CoreCols.SetValue(Cols.DVT, rowDest, dvt);
                return dvt;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Prefers the source row's TenDVT, then the SyncDvt name stored under the upper-cased
        /// code, and finally the code itself. The result is therefore non-empty whenever dvt is;
        /// for example, code ab with no row name is looked up as AB.
        /// </summary>
        public static string GetTenDvt(string dvt, DataRow rowSrc)
        {
            string tendvt = CoreCols.GetString(Cols.TenDVT, rowSrc);
            //+ copy Het truong TenDVT neu null hoac empty
            if (string.IsNullOrEmpty(tendvt))
            {
                tendvt = DataSync.SyncDvt.Self.FindByKey(dvt.ToUpper())?.TenDVT;
            }
            return string.IsNullOrEmpty(tendvt) ? dvt : tendvt;
        }
        /// <summary>
        /// Same lookup without a source row: the SyncDvt name for the upper-cased code, or the code
        /// itself when no name is found.
        /// </summary>
        public static string GetTenDVT(string madvt)
        {
            string tendvt = DataSync.SyncDvt.Self.FindByKey(madvt.ToUpper())?.TenDVT;
            return string.IsNullOrEmpty(tendvt) ? madvt : tendvt;
        }

        /// <summary>
        /// Purchase variant: calls BindDVTCW with the current settings and mua set to true, which
        /// is passed on to PosMoHinhGia.FromRow.
        /// </summary>
        public static void BindDVTCWMua(this AdaGrid g, int row, DataRow dr)
        {
            BindDVTCW(PosThietLap.IsQLCatchWeight, PosThietLap.IsQLM2, g, row, dr, true);
        }

        /// <summary>
        /// Sales variant: same as the purchase one but with mua set to false.
        /// </summary>
        public static void BindDVTCWBan(this AdaGrid g, int row, DataRow dr)
        {
            BindDVTCW(PosThietLap.IsQLCatchWeight, PosThietLap.IsQLM2, g, row, dr, false);
        }

        /// <summary>
        /// Copies MaDVTCW, HSQDCW, DoDai, DoRong and the price model from dr into the given grid
        /// row; does nothing unless isCW. It also stores CongThuc and binds its defaults when isM2
        /// is set, the grid has no SoLuong expression, HSQDCW is 0 or less and MaDVTCW is set. Any
        /// exception, such as a column missing from dr, is swallowed, so the row can be left partly
        /// filled.
        /// </summary>
        public static void BindDVTCW(bool isCW, bool isM2, AdaGrid g, int row, DataRow dr, bool mua)
        {
            if (!isCW) return;
            try
            {
                g.SetValue(row, "MaDVTCW", dr["MaDVTCW"]);
                g.SetValue(row, "HSQDCW", dr["HSQDCW"]);
                g.SetValue(row, "DoDai", dr["DoDai"]);
                g.SetValue(row, "DoRong", dr["DoRong"]);
                g.SetValue(row, "MoHinhGia", PosMoHinhGia.FromRow(dr, mua) );
                if (isM2 && !g.HasExpression(new[] { "SoLuong" }))
                {
                    if (CoreCols.GetDouble("HSQDCW", dr) <= 0)
                    {
                        if (!string.IsNullOrEmpty(CoreCols.GetString("MaDVTCW", dr)))
                        {
                            string congthuc = Fields.ToText(dr["CongThuc"]);
                            g.SetValue(row, "CongThuc", congthuc);
                            PosCongThuc.BindCongThucMacDinh(g, congthuc);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Fills an estimated cost into FieldSet for rows whose current value is below 1 or above
        /// 100000000000; for example, 25000 stays while 0 is replaced. Costs for all MaBienThe
        /// codes up to DenNgay are fetched with a single GetGiaVonTamTinh call. Each replaced row
        /// also gets the KhongApLaiGiaVon flag.
        /// </summary>
        public static void BindGiaVonTamTinh(AdaGrid g, DateTime DenNgay, string FieldSet = "GiaVon", bool KhongApLaiGiaVon = false)
        {
            if (g == null || !(g.Rows.Count > 0)) return;

            var listMa = g.colListAll("MaBienThe", ";", false);
            var dtGia = DanhMucs.GetGiaVonTamTinh(listMa, DenNgay, 0);

            if (dtGia == null)
            {
                return;
            }

            int i = g.Rows.Fixed;
            g.Redraw = false;
            try
            {
                while (i < g.Rows.Count)
                {
                    double giaVon = CoreCols.GetDouble(FieldSet, g, i);
                    string maHang = CoreCols.GetString("MaBienThe", g, i);
                    if (giaVon < 1 || giaVon > 100000000000)
                    {
                        // Single quotes in the code are doubled so the filter expression stays
                        // valid for codes that contain them.
                        double dt = DataUtil.SelectOneReturnFloat(dtGia, $"MaHang='{maHang?.Replace("'", "''")}'", "GiaVon");
                        CoreCols.SetValue(FieldSet, i, g, dt);
                        CoreCols.SetValue("KhongApLaiGiaVon", i, g, KhongApLaiGiaVon);
                    }
                    i++;
                }
            }
            catch { }
            finally
            {
                // Runs after the silent catch as well, so painting is turned back on even when the
                // loop stops partway.
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Applies the rate chosen in cboThueSuat to each row with a positive VAT base, then puts
        /// the TienVAT column total into txtTienThue. When the TyLeVAT column is visible and a tax
        /// amount already exists, the user is asked first, and No leaves everything unchanged. With
        /// VATTruocCK the base ignores TienCK and TienCK2; otherwise both are subtracted.
        /// </summary>
        public static void CalculateTienVAT(this SydaraComboBox cboThueSuat, SydaraNumber txtTienThue, AdaGrid g, bool IsNewForm)
        {
            if (g == null || !(g.Rows.Count > 0))
            {
                return;
            }

            bool suaTuongLai = true;
            if (g.Column("TyLeVAT").IsVisible && txtTienThue.NumValue > 0)
            {
                string msg = "Bạn có muốn thay đổi VAT cho các mã hàng ?";
                suaTuongLai = Msg.Question(msg, "") == DialogResult.Yes;
            }

            if (!suaTuongLai)
            {
                return;
            }

            g.Redraw = false;
            try
            {
                double tyLeVAT = Fields.ToDouble(cboThueSuat.aaValueName, 0);
                int i = g.Rows.Fixed;
                if (PosThietLap.VATTruocCK)
                {
                    for (; i < g.Rows.Count; i++)
                    {
                        // The VAT base is the goods amount before discounts plus the
                        // processing, cost and service amounts. For example, a base of 200000 at
                        // 10 gives 20000, rounded to whole currency units.
                        double tienHang = CoreCols.GetDouble(Cols.TienHang, g, i)
                                    + CoreCols.GetDouble("ThanhTienGC", g, i) + CoreCols.GetDouble("ThanhTienCP", g, i) + CoreCols.GetDouble("ThanhTienDV", g, i);
                        if (tienHang <= 0)
                        {
                            continue;
                        }

                        CoreCols.SetValue(Cols.TyLeVAT, i, g, tyLeVAT);
                        double tienVAT = Math.Round(tienHang * tyLeVAT / 100, 0);
                        CoreCols.SetValue(Cols.TienVAT, i, g, tienVAT);

                        // TienHang and ThanhTien are re-evaluated so the row total includes the
                        // new VAT.
                        g.Eval(g.Rows[i], Cols.TienHang);
                        g.Eval(g.Rows[i], Cols.ThanhTien);
                    }
                }
                else
                {
                    for (; i < g.Rows.Count; i++)
                    {
                        // Example: TienHang 200000, TienCK 10000 and TienCK2 19000 with no other
                        // amounts give a base of 171000, which at 10 yields 17100.
                        double tienHang = CoreCols.GetDouble(Cols.TienHang, g, i) - CoreCols.GetDouble(Cols.TienCK, g, i) - CoreCols.GetDouble(Cols.TienCK2, g, i)
                                    + CoreCols.GetDouble("ThanhTienGC", g, i) + CoreCols.GetDouble("ThanhTienCP", g, i) + CoreCols.GetDouble("ThanhTienDV", g, i);
                        if (tienHang <= 0)
                        {
                            continue;
                        }

                        CoreCols.SetValue(Cols.TyLeVAT, i, g, tyLeVAT);
                        double tienVAT = Math.Round(tienHang * tyLeVAT / 100, 0);
                        CoreCols.SetValue(Cols.TienVAT, i, g, tienVAT);

                        g.Eval(g.Rows[i], Cols.TienHang);
                        g.Eval(g.Rows[i], Cols.ThanhTien);
                    }
                }

                // Rows skipped for a base of 0 or less keep their old TienVAT, which still counts
                // in this total.
                txtTienThue.NumValue = g.GetSubTotal(Cols.TienVAT);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Spreads a document-level discount over rows with a positive TienHang, writing the rate
        /// into CK2 and the amount into TienCK2. With ApTheoTyLeCKMaster the percent in txtCK is
        /// used, and the master amount is afterwards replaced by the sum of TienCK2. Otherwise
        /// suaCK picks the source: true derives the master amount from the percent, false derives a
        /// whole percent from the amount.
        /// </summary>
        public static void CalculateTienCK(
            bool suaCK,
            SydaraNumber txtCK,
            SydaraNumber txtTienCKMaster,
            SydaraNumber txtTienHang,
            AdaGrid g,
            bool IsReadOnly = false
        )
        {
            if (IsReadOnly || g == null || !(g.Rows.Count > 0))
            {
                return;
            }
            int i = g.Rows.Fixed;
            if (i > g.Rows.Count) return;
            int rowsCalculate = 0;
            //Kiem tra so dong
            while (i < g.Rows.Count)
            {
                // The first pass only counts rows with a positive goods amount; the index advances
                // inside the call.
                double tienHang = CoreCols.GetDouble(Cols.TienHang, g, i++);
                if (tienHang > 0)
                {
                    rowsCalculate++;
                }
            }

            double TongCong = txtTienHang.NumValue;
            if (rowsCalculate <= 0 || TongCong <= 0)
            {
                // With no qualifying row, or a total of 0 or less, both boxes are cleared and the
                // rows are left untouched.
                txtCK.NumValue = 0;
                txtTienCKMaster.NumValue = 0;
                return;
            }
            else
            {
                double l_TyLeCK = 0.0;

                if (PosThietLap.ApTheoTyLeCKMaster)
                {
                    l_TyLeCK = txtCK.NumValue;
                }
                else
                {
                    if (suaCK)
                    {
                        // Example: 5 percent of a total of 300000 sets the master amount to 15000.
                        txtTienCKMaster.NumValue = TongCong * txtCK.NumValue / 100;
                        l_TyLeCK = txtCK.NumValue;
                    }
                    else
                    {
                        // Example: a master amount of 25000 on a total of 200000 gives 12.5, which
                        // Math.Round turns into 12 by rounding to even. The row amounts then
                        // follow 12 percent, not the typed amount.
                        l_TyLeCK = Math.Round(txtTienCKMaster.NumValue / TongCong * 100);
                        txtCK.NumValue = l_TyLeCK;
                    }
                }

                g.Redraw = false;
                try
                {
                    i = g.Rows.Fixed;
                    while (i < g.Rows.Count)
                    {
                        Row row = g.Rows[i];
                        double tienHang = CoreCols.GetDouble(Cols.TienHang, g, i);
                        if (tienHang > 0)
                        {
                            CoreCols.SetValue(Cols.CK2, i, g, l_TyLeCK); ;
                            double tienCK = CoreCols.GetDouble(Cols.TienCK, g, i);
                            // The rate applies after TienCK; for example, TienHang 100000, TienCK
                            // 5000 and 12 percent give 11400.
                            CoreCols.SetValue(Cols.TienCK2, i, g, Math.Round((tienHang - tienCK) * l_TyLeCK / 100, 0));
                        }

                        // Every row is re-evaluated, including rows without a positive TienHang,
                        // whose CK2 and TienCK2 stay as they were.
                        g.Eval(g.Rows[i], Cols.TienHang);
                        g.Eval(g.Rows[i], Cols.TienVAT);
                        g.Eval(g.Rows[i], Cols.ThanhTien);

                        i++;
                    }

                    if (PosThietLap.ApTheoTyLeCKMaster)
                    {
                        // Recomputed from the rounded row amounts so the master box matches the
                        // grid total.
                        txtTienCKMaster.NumValue = g.GetSubTotal("TienCK2");
                    }
                }
                finally
                {
                    g.Redraw = true;
                }
            }
        }
    }
}
