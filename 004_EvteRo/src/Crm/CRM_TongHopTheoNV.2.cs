/*
 * Runs the summary report stored procedure CRM_TongHopTheoNV with system parameters, an employee
 * combo, and a hidden Type fixed at the string "0", which is sent as NVarChar.
 */
using System;
using System.Data;
using TalriRo;
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.Crm
{
    [MenuForm("CRM_TongHopTheoNV", "CRM_TongHopTheoNV")]
    public class CRM_TongHopTheoNV : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("CRM_TongHopTheoNV")
                .WithSystemParam().ComboNhanVien("MaNV", "Nhân viên", "", true)
                .AddHidden("Type", SqlDbType.NVarChar, "0")
                ;
        }
    }
}
