using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Detail of the CRM work done on sales invoices. Same stored query as
    /// BcThongKeCvHDBHLoader, with the hidden type 1 asking for the detail rows.
    /// </summary>
    [MenuForm("S04R_ChiTietCV_HDBH", "S04R_ChiTietCV_HDBH")]
    public class BcCTietCvHDBHLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S04R_ThongKeCV_TheoNV")
                .WithSystemParam(true, true, true, true)
                .ComboNhanVien("MaNV", "Nhân viên", "")
                .AddHidden("type", SqlDbType.Int, 1);
        }
    }
}
