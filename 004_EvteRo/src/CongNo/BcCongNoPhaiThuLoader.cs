/*
 * Declares three receivable report loaders, each a menu entry that describes its report to the
 * base loader through a fluent ReportDef chain. The chain names the procedure, the grouping and
 * subtotal columns, the filter combos and the actions. The group and per-customer reports drill
 * into the detail report on double-click, passing the clicked customer and the date range. The
 * detail report adds four summary blocks, the last computed from the other three. Its export and
 * find hooks reuse the first and fourth block values plus the selected customer's info.
 */
using TalriRo;
using PrineVo;
using FontAwesome.Sharp;
using System;
using System.Data;
using System.Linq;

namespace EvteRo.CongNo
{
    [MenuForm("lblS222_CongNoPhaiThuNhomKH", "S10F_BC_CongNoPhaiThuTheoNhomKH")]
    public class BcCongNoPhaiThuNhomKhLoader : BaoCaoLoader
    {

        protected override void ReportDef(Reports.ReportDef report)
        {
            // Rows are grouped by MaNhom, and opening balance, increase, decrease and closing
            // balance are subtotalled per group.
            report
                .WithStore("S10S_BC_CongNoPhaiThuTheoNhomKH")
                .WithGroupBy("MaNhom")
                .WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK")
                .WithShowOnGroup("TenKH", "TenNhom")
                .WithSystemParam()
                .WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowCongNoPhaiThuChiTiet)
                .ComboMaKH("MaKH", "Khách hàng", "", first: true)
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "", first: true)
                ;
        }
    }

    [MenuForm("lblS220_BCCongNoPhaiThuKH", "S10F_BC_CongNoPhaiThuChoKH")]
    public class BcCongNoPhaiThuKhLoader : BaoCaoLoader
    {
        protected override void ReportDef(Reports.ReportDef report)
        {
            // The "type" combo sends an int, 0 for all customers or 2 for only those with
            // movements, alongside the customer and department filters.
            report
                .WithStore("S10S_BC_CongNoPhaiThuChoKH")
                .WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK")
                .WithSystemParam(printTinhTrang: true)
                .WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowCongNoPhaiThuChiTiet)
                .ComboMaKH("MaKH", "Khách hàng", "", first: true)
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddComboInt("type", "Chọn loại xem", 0, () => DbFuncs.DtCodeName("0", "Tất cả", "2", "Chỉ xem có phát sinh"), SqlDbType.Int)
                ;
        }
    }

    [MenuForm("lblS221_BCCongNoPhaiThuCTiet", "S10F_BC_CongNoPhaiThuChiTiet")]
    public class BcCongNoPhaiThuChiTietLoader : BaoCaoLoader
    {
        protected override void ReportDef(Reports.ReportDef report)
        {
            // The opening balance comes from the report start date formatted yyyy-MM-dd and the
            // cboMaKH filter value, or "" when the filter panel has no such control. Increase and
            // decrease are column sums of the grid's DataTable.
            report
                .WithStore("S10S_BC_CongNoPhaiThuChiTiet")
                .WithSystemParam()
                .ComboMaKH("MaKH", "Khách hàng", "", first: true)
                .WithSubTotalCols("PSTang", "PSGiam")
                .WithSummaryBlock("Đầu kỳ", "Blue", form => PosCongNo
                .GetValueNoDK_PhaiThu(report.getTuNgay().ToString("yyyy-MM-dd"),
                form.pnlFilter.Controls.ContainsKey("cboMaKH") ? UIForms.GetValue(form.pnlFilter.Controls["cboMaKH"]) as string : "", 0, ""), "N0", IconChar.Calendar)
                .WithSummaryBlock("PS tăng", "Green", form => (form.g.DataSource as DataTable).Sum_Col("PSTang"), "N0", IconChar.Download)
                .WithSummaryBlock("PS giảm", "Orange", form => (form.g.DataSource as DataTable).Sum_Col("PSGiam"), "N0", IconChar.Upload)
                .WithSummaryBlock("Cuối kỳ", "Green", form =>
                {
                    // The unboxing casts need each named block to yield a boxed double. For
                    // example, an opening balance of 1,000 plus 500 increase minus 200 decrease
                    // gives 1,300.
                    var du = (double)form.GetSummaryValue("Đầu kỳ");
                    var ps = (double)form.GetSummaryValue("PS tăng");
                    var gs = (double)form.GetSummaryValue("PS giảm");
                    return du + ps - gs;
                }, "N0", IconChar.Box)
                .WithOnExport(
                    g => g.Table.Copy(),
                    (form, dt) =>
                    {
                        var frm = form as SydaraFormBaoCao;
                        var cboMaKh = frm?.pnlFilter.Controls.Find("cboMaKH", true).FirstOrDefault() as SydaraComboBox;
                        double tienDk = 0;
                        double tienCk = 0;
                        // Blocks are read by position: index 0 is "Đầu kỳ" and index 3 is "Cuối
                        // kỳ", in the order added above. Reordering the WithSummaryBlock calls
                        // changes what is exported, and with fewer blocks the values stay 0.
                        if (report.SummaryBlocks.Count > 0)
                        {
                            tienDk = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(frm));
                        }
                        if (report.SummaryBlocks.Count > 3)
                        {
                            tienCk = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(frm));
                        }
                        // append customer data
                        dt.AddColumn("TenKH");
                        dt.AddColumn("TienDK", typeof(double));
                        dt.AddColumn("TienCK", typeof(double));
                        // Only the first row of the copied table receives the customer name and
                        // both balances.
                        Cols.TenKH.SetValue(dt.Rows[0], cboMaKh?.aaValueName ?? "");
                        Cols.TienDK.SetValue(dt.Rows[0], tienDk);
                        Cols.TienCK.SetValue(dt.Rows[0], tienCk);
                        if(cboMaKh != null)
                        {
                            // The selected customer's details are fetched by the combo's
                            // SelectedValue and appended to the export table.
                            var dtInfo = DanhMucs.GetDataInfo_KhachHang(cboMaKh.SelectedValue);
                            dt.AppendTable(dtInfo);
                        }
                    })
                .WithOnDtFind((form, dtFind) => {
                    var frm = form as SydaraFormBaoCao;

                    var cboMaKh = frm?.pnlFilter.Controls.Find("cboMaKH", true).FirstOrDefault() as SydaraComboBox;
                    double tienDk = 0;
                    double tienCk = 0;
                    if (report.SummaryBlocks.Count > 0)
                    {
                        tienDk = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(frm));
                    }
                    if (report.SummaryBlocks.Count > 3)
                    {
                        tienCk = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(frm));
                    }
                    dtFind.AddColumn("TienDK", typeof(double));
                    dtFind.AddColumn("TienCK", typeof(double));
                    // The same two balances as in export go into the first row of the find table,
                    // without the customer name.
                    var r = dtFind.Rows[0];
                    r["TienDK"] = tienDk;
                    r["TienCK"] = tienCk;
                    if (cboMaKh != null)
                    {
                        var dtInfo = DanhMucs.GetDataInfo_KhachHang(cboMaKh.SelectedValue);
                        dtFind.AppendTable(dtInfo);
                    }
                });
        }
    }
}
