/*
 * Registers a report menu form that runs the CRM_TongHopTheoNV procedure with system parameters,
 * an employee filter and a hidden string Type of "0".
 */
using System.Data;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.Crm
{
    [MenuForm("CRM_TongHopTheoNV", "CRM_TongHopTheoNV")]
    public class CRM_TongHopTheoNV : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("CRM_TongHopTheoNV").WithSystemParam()
                .ComboNhanVien()
                .AddHidden("Type", SqlDbType.NVarChar, "0");
        }
    }
}
