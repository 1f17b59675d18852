using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// CRM work done on sales invoices, totalled per employee. It shares its stored query with
    /// BcCTietCvHDBHLoader; the hidden type 0 asks for the totals.
    /// </summary>
    [MenuForm("S04R_ThongKeCV_HDBH", "S04R_ThongKeCV_HDBH")]
    public class BcThongKeCvHDBHLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S04R_ThongKeCV_TheoNV")
                .WithSystemParam(true, true, true, true)
                .ComboNhanVien("MaNV", "Nhân viên", "")
                .AddHidden("type", SqlDbType.Int, 0);
        }
    }
}
