/*
 * Defines the summary of goods returned from customers, subtotalling quantity, cost, revenue, tax
 * and total, with customer, warehouse and product filters.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosBanHang
{
    [MenuForm("lblS213_THHangXuatTra", "S10F_BC_TongHopHangXuatTraTuKH")]
    public class BcTongHopXuatTraKhLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_TongHopHangXuatTraTuKH")
                .WithSystemParam(true, true, true, false)
                .WithSubTotalCols("SoLuong", "TienVon", "DoanhThu", "ThueGTGT", "TongTien")
                .AddHidden("Type", System.Data.SqlDbType.Int, 1)
                .ComboMaKH("MaKH", "Khách hàng")
                .ComboKhoHang("MaKho", "Kho hàng")
                .ComboMaHang("MaHang", "Hàng hóa");
                ;
        }
    }
}
