/*
 * A per-employee tax report from S13S_ThueTNCN_CaNhan, with an event that opens the payout batch
 * behind the selected row.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Crm;

namespace EvteRo.Crm.NhanSu
{
    [MenuForm("NS_ThueTNCN_CaNhan", "NS_ThueTNCN_CaNhan")]
    public class NS_ThueTNCN_CaNhan : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S13S_ThueTNCN_CaNhan")
                .WithSystemParam(true, true, false, false)
                .ComboBoPhan("MaBP")
                .ComboNhanVien("MaNV")
                .AddComboInt("ChiDaChi", "Đợt chi", 1, () => DbFuncs.DtCodeName("1", "Đã chi (đã kê khai)", "0", "Gồm cả nháp"));
        }

        public override void WithEvents()
        {
            base.Event("Mở đợt chi", ctx =>
            {
                long id = CoreCols.GetLong("ID", ctx.Grid);
                // Here the row's ID is passed as a payout batch ID to S13F_ChiTra, and
                // non-positive IDs are ignored.
                if (id > 0) { ctx.ShowForm(new S13F_ChiTra(id)); }
            });
        }
    }
}
