using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.MuaHang
{
    /// <summary>
    /// Purchasing progress against sales orders: for each sales-order line, how much has been
    /// bought so far.
    /// </summary>
    [MenuForm("S04R_TienDoMuaHang_DHB", "S04R_TienDoMuaHang_DHB")]
    public class BcTienDoMuaHangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S04R_TienDoMuaHang_DHB")
                .WithSystemParam(true, true, true, true)
                .AddTextbox("ID2", "Số đơn hàng bán", SqlDbType.NVarChar, "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboNhanVien("NVKD", "Nhân viên kinh doanh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "");
        }
    }
}
