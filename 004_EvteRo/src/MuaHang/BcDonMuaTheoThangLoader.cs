/*
 * Defines the monthly purchase-order report as stored-procedure parameters: system parameters,
 * fixed hidden values, and warehouse, item and supplier filters with empty defaults.
 */
using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.MuaHang
{
    /// <summary>
    /// Purchase orders by month. S10S_ReportQueryOrder serves sales orders too; SourceType 2
    /// selects purchase orders.
    /// </summary>
    [MenuForm("lblS317_DHMTT", "S10S_ReportQueryOrder")]
    public class BcDonMuaTheoThangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Type is always sent as the text "1", and the user cannot change it.
            report.WithStore("S10S_ReportQueryOrder")
                .WithSystemParam(true, true)
                .AddHidden("SourceType", SqlDbType.NVarChar, "2")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboNCC("MaKH", "Nhà cung cấp", "")
                .AddHidden("Type", SqlDbType.NVarChar, "1");
        }
    }
}
