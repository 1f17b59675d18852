/*
 * A tax summary report from S13S_ThueTNCN_TongHop, filtered by department and grouped according to
 * NhomTheo.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Crm;

namespace EvteRo.Crm.NhanSu
{
    [MenuForm("NS_ThueTNCN_TongHop", "NS_ThueTNCN_TongHop")]
    public class NS_ThueTNCN_TongHop : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S13S_ThueTNCN_TongHop")
                .WithSystemParam(true, true, false, false)
                .ComboBoPhan("MaBP")
                .AddComboInt("NhomTheo", "Tổng hợp theo", 1, () => DbFuncs.DtCodeName("1", "Tháng", "2", "Quý", "3", "Năm", "4", "Nhân viên"));
        }
    }
}
