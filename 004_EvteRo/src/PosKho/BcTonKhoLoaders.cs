/*
 * Builds the stock report screens of the warehouse module: each loader class fills a ReportDef
 * with a stored procedure, parameter flags, summed columns and filter combos, and may register
 * extra events. The static BcKhoActions class holds the row actions those reports plug in. A
 * double click opens the stock card, and the find-table hook copies the warehouse filter. Events
 * build receipt, issue or transfer vouchers from report rows, or run a lot price check and reload.
 * Several loaders share one store and differ only by a hidden type or group value.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_Kho;

namespace EvteRo.PosKho
{
    // Stock reports of the warehouse module (ModuleKho right column). Each loader carries the
    // menu key, form name, store and filters of the matching entry in PosReportSources, so the
    // screen opened from the module menu shows the same report.

    /// <summary>
    /// Actions shared by the stock reports: opening the stock card from a row, carrying the
    /// warehouse filter into the find table, and creating vouchers from the selected rows.
    /// </summary>
    internal static class BcKhoActions
    {
        /// <summary>
        /// Opens the stock card for the item in the current row. A single-choice MaKho filter wins
        /// over the warehouse of the row.
        /// </summary>
        internal static void TheKho(IGridData g)
        {
            // Works only from a report form, because the stock card takes its date range from the
            // form's TuNgay and DenNgay; from any other form the double click does nothing.
            IBaoCaoForm frm = g.FindForm() as IBaoCaoForm;
            if (frm == null) return;
            // Item and warehouse both come from the clicked row through CoreCols; the combo check
            // below may then replace the warehouse.
            string maHang = CoreCols.GetString(Cols.MaHang, g);
            string maKho = CoreCols.GetString(Cols.MaKho, g);
            // Only when the control named MaKho is a SydaraComboBox is the row's warehouse
            // overridden; with no such control the row value is kept.
            if (frm.FindControl("MaKho") is SydaraComboBox comboKho)
            {
                maKho = comboKho.SelectedValue;
            }
            MainUI.Show(new S10F_BC_TheKho(maHang, frm.TuNgay, frm.DenNgay, maKho));
        }

        /// <summary>
        /// Adds MaKho and TenKho to the find table and copies the warehouse filter into its first
        /// row.
        /// </summary>
        internal static void DtFind(Form frm, DataTable dtFind)
        {
            // AddColumn runs before the row check, so the find table gains MaKho and TenKho even
            // when it has no row to fill.
            DataUtil.AddColumn(dtFind, Cols.MaKho);
            DataUtil.AddColumn(dtFind, Cols.TenKho);
            if (dtFind.Rows.Count < 1) return;
            // Controls.Find with searchAll true also searches nested containers, so a filter
            // placed inside a panel is still found; FirstOrDefault yields null when no control has
            // that name, and then neither branch below runs.
            Control control = frm.Controls.Find("MaKho", true)?.FirstOrDefault();
            if (control is SydaraComboBox comboKho)
            {
                // A single-choice filter supplies both the code and its display name to the first
                // row.
                dtFind.Rows[0][Cols.MaKho] = comboKho.SelectedValue;
                dtFind.Rows[0][Cols.TenKho] = comboKho.SelectedName;
            }
            else if (control is SydaraMultiComboBox multiKho)
            {
                dtFind.Rows[0][Cols.MaKho] = multiKho.SelectedValue;
                dtFind.Rows[0][Cols.TenKho] = multiKho.SelectedValue;
            }
        }

        /// <summary>
        /// Copies the ticked rows into a new table for a voucher; when it is empty it shows the
        /// no-selection message and returns null, and every caller stops on null.
        /// </summary>
        static DataTable Selected(ActionArgs ctx)
        {
            DataTable dtbSelect = ctx.SelectedRows.CopyToDataTable();
            if (dtbSelect.Rows.Count < 1)
            {
                Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
                return null;
            }
            return dtbSelect;
        }

        /// <summary>
        /// Rows of the report matching filter (e.g. "SLTon &lt; 0"), or null with a message when
        /// there are none.
        /// </summary>
        static DataTable Matching(ActionArgs ctx, string filter)
        {
            // DataTable.Select filters every row of the grid's underlying table, not just the
            // ticked ones; for example "SLTon < 0" over rows with SLTon 5, -2 and -7 keeps the
            // last two.
            DataRow[] rows = ctx.SelectedRow.Table.Select(filter);
            // The empty check must come first, because CopyToDataTable throws
            // InvalidOperationException on an empty array.
            if (rows.Length < 1)
            {
                Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
                return null;
            }
            return rows.CopyToDataTable();
        }

        static void ShowPNK(ActionArgs ctx, DataTable dt)
        {
            // Null means Selected or Matching has already shown its message, so no form opens.
            if (dt == null) return;
            S01F_PhieuNhapKho frm = new S01F_PhieuNhapKho("", null, "PNK");
            // The rows reach the receipt through the OnLoadPNK callback, which passes them with
            // the column name SLTon to FromBaoCaoTon; the lambda captures dt, so the form receives
            // this same table whenever it invokes the callback.
            frm.OnLoadPNK = f => f.FromBaoCaoTon(dt, "SLTon");
            ctx.ShowForm(frm);
        }

        static void ShowPXK(ActionArgs ctx, DataTable dt)
        {
            if (dt == null) return;
            // Same flow as ShowPNK, except that the issue form's constructor takes no voucher type
            // code.
            S01F_PhieuXuatKho frm = new S01F_PhieuXuatKho("", null);
            frm.OnLoadPXK = f => f.FromBaoCaoTon(dt, "SLTon");
            ctx.ShowForm(frm);
        }

        /// <summary>
        /// Receipts and issues from ticked rows reuse ShowPNK and ShowPXK with the zero-stock
        /// actions below; only the source of the rows differs.
        /// </summary>
        internal static void TaoPNK(ActionArgs ctx) => ShowPNK(ctx, Selected(ctx));

        internal static void TaoPXK(ActionArgs ctx) => ShowPXK(ctx, Selected(ctx));

        internal static void TaoPCK(ActionArgs ctx)
        {
            DataTable dt = Selected(ctx);
            if (dt == null) return;
            S01F_PhieuChuyenKho frm = new S01F_PhieuChuyenKho("");
            // The transfer voucher receives the rows without a column name, unlike receipts and
            // issues.
            frm.OnLoadPCK = f => f.FromBaoCaoTon(dt);
            ctx.ShowForm(frm);
        }

        /// <summary>
        /// A receipt that brings every item with negative stock back to zero.
        /// </summary>
        internal static void TonAmVe0(ActionArgs ctx) => ShowPNK(ctx, Matching(ctx, "SLTon < 0"));

        /// <summary>
        /// An issue that brings every item with positive stock down to zero.
        /// </summary>
        internal static void TonDuongVe0(ActionArgs ctx) => ShowPXK(ctx, Matching(ctx, "SLTon > 0"));

        /// <summary>
        /// Returns the report end date for the lot actions, or the current time when the grid is
        /// not on an IBaoCaoForm; frm is returned in both cases so it can become the owner window.
        /// </summary>
        static DateTime DenNgay(ActionArgs ctx, out Form frm)
        {
            frm = ctx.SelectedRow.FindForm();
            return frm is IBaoCaoForm bc ? bc.DenNgay : DateTime.Now;
        }

        /// <summary>
        /// Opens the lot in/out query for the item and lot of the current row.
        /// </summary>
        internal static void XemNhapXuatLot(ActionArgs ctx)
        {
            // Stops when GetDataRow finds no data row at the current grid position.
            if (ctx.SelectedRow.GetDataRow(ctx.SelectedRow.Row) == null) return;
            DateTime denNgay = DenNgay(ctx, out var frm);
            TruyVanNhapXuatLotDate truyVan = new TruyVanNhapXuatLotDate();
            truyVan.MaHH = CoreCols.GetString("MaHang", ctx.SelectedRow);
            truyVan.TenHH = CoreCols.GetString("TenHang", ctx.SelectedRow);
            truyVan.SoLot = CoreCols.GetString("SoLot", ctx.SelectedRow);
            truyVan.IdLot = CoreCols.GetString("IdLot", ctx.SelectedRow);
            truyVan.HanDung = CoreCols.GetString("NgayHetHan", ctx.SelectedRow);
            // Both ends of the query range take the report end date.
            truyVan.TuNgay = denNgay;
            truyVan.DenNgay = denNgay;
            // The query window is owned by the report's form, which may be null when the grid has
            // no form.
            truyVan.Owner = frm;
            truyVan.Show();
        }

        /// <summary>
        /// Rechecks the issue prices of lots up to the report date, then reloads the report.
        /// </summary>
        internal static void KiemTraGiaXuatLot(ActionArgs ctx)
        {
            // Only the end date is needed here, so the form is discarded.
            DateTime denNgay = DenNgay(ctx, out _);
            // ExecTranError runs the procedure inside a transaction; an exception is passed to the
            // second delegate, which logs it.
            Db.ExecTranError(db =>
            {
                db.ExecProc_NonQuery("S10S_KTGiaXuatLot",
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(denNgay),
                    "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language);
            }, ex => Msg.LogError(ex));
            // btnF6_Click reloads the report so the rechecked prices show; it runs only after the
            // procedure call has returned.
            ctx.btnF6_Click();
            Msg.Info("Đã xử lý thành công! vui lòng kiểm tra lại");
        }

        /// <summary>
        /// Code and name list for the coCK filter, read from its labels: 1 takes transfer vouchers
        /// into the figures and 0 leaves them out; the two in/out/balance reports share it.
        /// </summary>
        internal static DataTable CoCK() => DbFuncs.DtCodeName("1", "Lấy trong phiếu chuyển kho", "0", "Không lấy trong phiếu chuyển kho");
    }

    /// <summary>
    /// In/out/balance report, and the only loader here whose warehouse and item filters switch
    /// between single and multiple choice through a setting.
    /// </summary>
    [MenuForm("lblS407_BCNhapXuatTon", "S10F_BC_NhapXuatTon")]
    public class BcNhapXuatTonLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Beyond stock and amounts, the SLCW columns are summed too; @NhomTheoKho sends 1 to
            // group rows per warehouse and 0 not to, as an Int.
            report.WithStore("S10S_BC_NhapXuatTon")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("TienTon", "SLDK", "TienDK", "SLNhap", "SLCWNhap", "TienNhap", "SLXuat", "SLCWXuat", "TienXuat", "SLTon", "SLDKCW", "SLCWTon")
                .WithGridDoubleClick(BcKhoActions.TheKho)
                .WithOnDtFind(BcKhoActions.DtFind)
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .AddComboInt("@NhomTheoKho", "Nhóm theo", () => DbFuncs.DtCodeName("1", "Nhóm (group by) theo từng kho", "0", "Không nhóm theo kho"), SqlDbType.Int)
                .AddComboInt("coCK", "Lấy", BcKhoActions.CoCK, SqlDbType.Int);
            // Grouped by warehouse, the warehouse and item filters take several values.
            if (PosThietLap.BCTKNhomTheoKho)
            {
                report.MultiComboKhoHang("MaKho", "Kho hàng", "").MultiComboMaHang("MaHang", "Mã hàng", "");
            }
            else
            {
                report.ComboKhoHang("MaKho", "Kho hàng", "").ComboMaHang("MaHang", "Mã hàng", "");
            }
        }

        public override void WithEvents()
        {
            // Voucher events act on the ticked rows; the zero-stock events are offered only on the
            // stock report below.
            Event("Tạo phiếu nhập kho", BcKhoActions.TaoPNK);
            Event("Tạo phiếu xuất kho", BcKhoActions.TaoPXK);
            Event("Tạo phiếu chuyển kho", BcKhoActions.TaoPCK);
        }
    }

    [MenuForm("lblS408_BCTonKho", "S10F_BC_TonKho")]
    public class BcTonKhoLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Stock at a date, with only SLTon and TienTon summed and warehouse and item filters
            // that always take several values.
            report.WithStore("S10S_BC_TonKho")
                .WithSystemParam(false, true, true, true)
                .WithSubTotalCols("SLTon", "TienTon")
                .WithGridDoubleClick(BcKhoActions.TheKho)
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .MultiComboKhoHang("MaKho", "Kho hàng", "")
                .MultiComboMaHang("MaHang", "Mã hàng", "")
                .WithOnDtFind(BcKhoActions.DtFind)
                .WithVisibleFromDate(false);
        }

        public override void WithEvents()
        {
            Event("Tạo phiếu nhập kho", BcKhoActions.TaoPNK);
            Event("Tạo phiếu xuất kho", BcKhoActions.TaoPXK);
            Event("Tạo phiếu chuyển kho", BcKhoActions.TaoPCK);
            // These two events run over every report row with negative or positive SLTon, not only
            // the ticked ones.
            Event("Cập nhật tồn kho âm về 0", BcKhoActions.TonAmVe0);
            Event("Cập nhật tồn kho dương về 0", BcKhoActions.TonDuongVe0);
        }
    }

    /// <summary>
    /// In/out analysis ("Phân tích nhập xuất"): the item analysis store, view 3, with the in/out
    /// quantity and amount columns summed.
    /// </summary>
    [MenuForm("S07R_TongHopNhapXuat", "S07R_TongHopNhapXuat")]
    public class S07R_TongHopNhapXuat : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Shares the store S04S_MatHangKhongBanDuoc with BcTonPivotLoader and
            // BcThoiGianTonLoader; the hidden type (3 here, 4 for the pivot, 2 for stock age) is
            // all that sets the three apart on the store side.
            report.WithStore("S04S_MatHangKhongBanDuoc")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("SLDK", "TienDK", "SLNhap", "TienNhap", "SLXuat", "TienXuat", "SLTon", "TienTon")
                .WithGridDoubleClick(BcKhoActions.TheKho)
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .MultiComboKhoHang("MaKho", "Kho hàng", "")
                .AddHidden("type", SqlDbType.Int, 3)
                .WithOnDtFind(BcKhoActions.DtFind);
        }
    }

    [MenuForm("S07R_TonKhoPivot", "S07R_TonKhoPivot")]
    public class BcTonPivotLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Same store with hidden type 4; it has no double-click stock card and no DtFind hook,
            // so this screen's find table gets no warehouse columns.
            report.WithStore("S04S_MatHangKhongBanDuoc")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("SLKeHoachN", "SLDK", "SLKeHoachX")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .MultiComboKhoHang("MaKho", "Kho hàng", "")
                .AddHidden("type", SqlDbType.Int, 4);
        }
    }

    /// <summary>
    /// Expected stock: stock on hand with the planned receipts and issues (SLKeHoachN/X) up to the
    /// chosen date.
    /// </summary>
    [MenuForm("S07R_TonKhoDuKien", "S07R_TonKhoDuKien")]
    public class BcTonDuKienLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Expected stock takes single item and warehouse combos, no DtFind hook, and three
            // flags for WithSystemParam instead of four.
            report.WithStore("S07R_TonKhoDuKien")
                .WithSystemParam(false, true, true)
                .WithSubTotalCols("SLKeHoachN", "SLDK", "SLKeHoachX")
                .WithGridDoubleClick(BcKhoActions.TheKho)
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .WithVisibleFromDate(false);
        }
    }

    [MenuForm("S07R_TonKhoKhaDung", "S07R_TonKhoKhaDung")]
    public class BcTonKhaDungLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Same filters and summed columns as the expected-stock report, but on its own store
            // S10S_BC_TonKhoKhaDung.
            report.WithStore("S10S_BC_TonKhoKhaDung")
                .WithSystemParam(false, true, true)
                .WithSubTotalCols("SLKeHoachN", "SLDK", "SLKeHoachX")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .WithVisibleFromDate(false);
        }
    }

    [MenuForm("S01R_ThoiGianTonKho", "S01R_ThoiGianTonKho")]
    public class BcThoiGianTonLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Stock age is hidden type 2 on the shared store, with ThoiGianTon summed alongside
            // quantity and amount.
            report.WithStore("S04S_MatHangKhongBanDuoc")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("SLTon", "TienTon", "ThoiGianTon")
                .WithGridDoubleClick(BcKhoActions.TheKho)
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .MultiComboKhoHang("MaKho", "Kho hàng", "")
                .AddHidden("type", SqlDbType.Int, 2)
                .WithOnDtFind(BcKhoActions.DtFind)
                .WithVisibleFromDate(false);
        }
    }

    [MenuForm("lblS408_BCTonKho_DaChieu", "S10F_BC_TonKho_DaChieu")]
    public class BcTonKhoDaChieuLoader : BaoCaoLoader
    {
        /// <summary>
        /// Yes/no code list with 1 for the first label and 0 for the second, used by every group-by
        /// switch in this loader.
        /// </summary>
        static DataTable Nhom(string yes, string no) => DbFuncs.DtCodeName("1", yes, "0", no);

        protected override void ReportDef(ReportDef report)
        {
            // The base filters are always present; the blocks below depend on PosThietLap flags,
            // so the parameter set the store receives varies with the installation settings.
            report.WithStore("S10S_BC_TonKho_DaChieu")
                .WithSystemParam(false, true, true, true)
                .WithVisibleFromDate(false)
                .WithSubTotalCols("SLTon", "TienTon")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .WithOnDtFind(BcKhoActions.DtFind)
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .AddComboInt("GroupKho", "Nhóm theo kho", () => Nhom("Nhóm theo kho", "Không nhóm theo kho"), SqlDbType.Int);
            // Each tracked dimension adds its filter and its group-by switch.
            if (PosThietLap.IsQLSizeItem)
            {
                report.MultiComboSize("MaSize", "mã size", "")
                    .AddComboInt("GroupSize", "Nhóm theo size", () => Nhom("Nhóm theo size", "Không nhóm theo size"), SqlDbType.Int);
            }
            if (PosThietLap.IsQLColorItem)
            {
                report.MultiComboMau("MaMau", "mã màu", "")
                    .AddComboInt("GroupMau", "Nhóm theo mã màu", () => Nhom("Nhóm theo mã màu", "Không nhóm theo mã màu"), SqlDbType.Int);
            }
            if (PosThietLap.IsQLLotDate)
            {
                // Lot grouping has three codes: 2 groups by lot number only, 1 by lot number and
                // receipt date, and 0 not at all.
                report.AddComboInt("GroupLot", "Nhóm theo số lô", () => DbFuncs.DtCodeName("2", "Chỉ nhóm theo số lô", "1", "Nhóm theo số lô / ngày nhập ", "0", "Không nhóm theo số lô"), SqlDbType.Int);
            }
            if (PosThietLap.QLSerial)
            {
                report.AddComboInt("GroupSerial", "Nhóm theo serial", () => Nhom("Nhóm theo serial", "Không nhóm theo serial"), SqlDbType.Int);
            }
            if (PosThietLap.IsQLDuAn)
            {
                report.ComboDuAn("MaDA", "Dự án")
                    .AddComboInt("GroupMaDa", "Nhóm theo dự án", () => Nhom("Nhóm theo dự án", "Không nhóm theo dự án"), SqlDbType.Int);
            }
            if (PosThietLap.QLHopDong)
            {
                report.ComboHopDong("MaHopDong", "Hợp đồng", "")
                    .AddComboInt("GroupMaHopDong", "Nhóm theo hợp đồng", () => Nhom("Nhóm theo hợp đồng", "Không nhóm theo hợp đồng"), SqlDbType.Int);
            }
            if (PosThietLap.QLViTriKho)
            {
                report.AddComboInt("GroupVitriKho", "Nhóm theo vị trí kho", () => Nhom("Nhóm theo vị trí kho", "Không nhóm theo vị trí kho"), SqlDbType.Int);
            }
        }
    }

    /// <summary>
    /// Stock card over several items at once.
    /// </summary>
    [MenuForm("lbl_S10F_BC_TheKho_Multil", "S10F_BC_TheKho_Multil")]
    public class BcTheKhoNhieuDvtLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Several items can be chosen but only one warehouse; there are no summed columns, and
            // WithColor names the Color column.
            report.WithStore("S10S_BC_TheKho_Multil")
                .WithSystemParam(true, true, true, true)
                .MultiComboMaHang("MaHang", "Mã hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .WithColor("Color");
        }
    }

    [MenuForm("lblS411_NXTTheoNhomHang", "S10F_BC_NXT_TheoNhomHang")]
    public class BcNxtNhomHangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Rows are grouped by TenNhom with subtotals of the listed columns; a double click
            // still opens the stock card of the row's item.
            report.WithStore("S10S_BC_NhapXuatTon_TheoNhomHang")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("TienTon", "SLDK", "TienDK", "SLNhap", "TienNhap", "SLXuat", "TienXuat", "SLTon")
                .WithGroupBy("TenNhom")
                .WithShowOnGroup("TenHang", "TenNhom", 1)
                .WithShowOnGroup("MaHang", "MaNhom", 1)
                .WithGridDoubleClick(BcKhoActions.TheKho)
                .WithOnDtFind(BcKhoActions.DtFind)
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .AddComboInt("coCK", "Lấy", BcKhoActions.CoCK, SqlDbType.Int);
        }
    }

    [MenuForm("lblS413_BCTonKhoTheoLotDate", "R01_BCTK_Theolotdate")]
    public class BcTonLotDateLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Lot balance at a date, with SLDK and TienDK summed; the two lot events below read
            // MaHang, TenHang, SoLot, IdLot and NgayHetHan from the clicked row.
            report.WithStore("S10S_BCTK_Theolotdate")
                .WithSystemParam(false, true, true)
                .WithSubTotalCols("SLDK", "TienDK")
                .ComboLotDate("IdLot", "Số Lot", "")
                .MultiComboKhoHang("MaKho", "Kho hàng", "")
                .MultiComboMaHang("MaHang", "Mã hàng", "")
                .WithOnDtFind(BcKhoActions.DtFind)
                .WithVisibleFromDate(false);
        }

        public override void WithEvents()
        {
            Event("Xem chi tiết nhập xuất", BcKhoActions.XemNhapXuatLot);
            Event("Kiểm tra giá xuất", BcKhoActions.KiemTraGiaXuatLot);
        }
    }

    /// <summary>
    /// Receipts (Type 0) or issues (Type 1) by lot; both read S10S_BCChiTietNhapXuatTheoLot and
    /// default the warehouse to the processing material warehouse.
    /// </summary>
    public abstract class BcChiTietNhapXuatLotDateLoader : BaoCaoLoader
    {
        /// <summary>
        /// Read inside ReportDef as the value of the hidden Type parameter; subclasses return it as
        /// a string that is sent as NVarChar.
        /// </summary>
        protected abstract string Type { get; }

        protected override void ReportDef(ReportDef report)
        {
            // The MaKho default goes through WithOnBeforeLoad as a callback, so
            // PosThietLap.GC_KHONL is read when that callback runs rather than while the
            // definition is built.
            report.WithStore("S10S_BCChiTietNhapXuatTheoLot")
                .WithSystemParam(true, true)
                .WithOnBeforeLoad(r => r.WithDefaultValue("MaKho", PosThietLap.GC_KHONL))
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .ComboLotDate("IdLot", "Số Lot", "")
                .AddHidden("Type", SqlDbType.NVarChar, Type)
                .AddHidden("Lang", SqlDbType.NVarChar, null);
        }
    }

    [MenuForm("lblS421_BCNHTheoLotDate", "S10F_BC_NhapCT_lotDate")]
    public class BcChiTietNhapLotDateLoader : BcChiTietNhapXuatLotDateLoader
    {
        protected override string Type => "0";
    }

    [MenuForm("lblS422_BCXHTheoLotDate", "S10F_BC_XuatCT_lotDate")]
    public class BcChiTietXuatLotDateLoader : BcChiTietNhapXuatLotDateLoader
    {
        protected override string Type => "1";
    }

    [MenuForm("lblS415_BCTonKhoMultilDVT", "S10F_BC_TonKho_MultilDVT")]
    public class BcTonNhieuDvtLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Stock in several units, with single-choice warehouse, item and group filters.
            report.WithStore("S10S_BC_TonKho_multilDVT")
                .WithSystemParam(false, true, true)
                .WithSubTotalCols("SLTon", "TienTon")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .WithOnDtFind(BcKhoActions.DtFind);
        }
    }

    /// <summary>
    /// Stock in two parallel units (catch weight): the multi-dimension store grouped by warehouse.
    /// </summary>
    [MenuForm("lblS416_BCTonKholDVTCW", "S10F_BC_TonKho_CW")]
    public class BcTonKhoCwLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Reuses the multi-dimension store S10S_BC_TonKho_DaChieu with GroupKho fixed at 1 as
            // a hidden value, where BcTonKhoDaChieuLoader lets the user choose it; rows are
            // grouped by MaKho, and no size, color, lot or other group switches are sent.
            report.WithStore("S10S_BC_TonKho_DaChieu")
                .WithSystemParam(false, true, true, true)
                .WithVisibleFromDate(false)
                .WithGroupBy("MaKho")
                .WithGridDoubleClick(BcKhoActions.TheKho)
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .AddHidden("GroupKho", SqlDbType.Int, 1)
                .WithOnDtFind(BcKhoActions.DtFind);
        }
    }

    [MenuForm("lblS413_BCSoLuongTonToiThieuToiDa", "S10F_BC_TonKhoToiThieuToiDa")]
    public class BcTonMinMaxLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The type code picks the view: 0 lists minimum and maximum levels, 1 items below the
            // minimum, and 2 items above the maximum; WithColor names the Color column.
            report.WithStore("S10S_BC_SLTonToiThieu_ToiDa")
                .WithSystemParam(false, true, true)
                .WithColor("Color")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .AddComboInt("type", "Chọn loại xem", () => DbFuncs.DtCodeName("0", "Tồn tối thiểu tối đa", "1", "Hàng dưới mức tối thiểu", "2", "Hàng trên mức tối đa"), SqlDbType.Int);
        }
    }

    /// <summary>
    /// Opening stock catalog ("Tồn kho đầu kỳ").
    /// </summary>
    [MenuForm("S00F_DKTonKho", "S00F_DKTonKho")]
    public class DmDkTonKhoLoader : BaseFormLoader
    {
        /// <summary>
        /// Opens the catalog form directly instead of a report definition, building a new form on
        /// each call.
        /// </summary>
        public override Form CreateForm() => new Pos_DanhMuc.S00F_DKTonKho();
    }
}
