/*
 * Declares the monthly supplier-returns report. ReportDef binds the shared S10S_ReportColForMonth
 * procedure and passes SourceType as the string "6", typed NVarChar. It adds warehouse, item and
 * supplier filters and sets no subtotals or grouping.
 */
using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.MuaHang
{
    /// <summary>
    /// Returns to suppliers with one column per month (S10S_ReportColForMonth, SourceType 6).
    /// </summary>
    [MenuForm("lblS316_BCTraNCCTT", "S10F_BC_NhapHangTheoThang")]
    public class BcTraHangNccThangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_ReportColForMonth")
                .WithSystemParam(true, true)
                .AddHidden("SourceType", SqlDbType.NVarChar, "6")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboNCC("MaKH", "Nhà cung cấp", "");
        }
    }
}
