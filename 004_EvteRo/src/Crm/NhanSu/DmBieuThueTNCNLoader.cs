/*
 * A settings list for the tax schedule table S13T_BieuThueTNCN, opened from the menu entry
 * S13F_BieuThueTNCN and built by the shared DmSingleLoader from the Item definition.
 */
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Crm;

namespace EvteRo.Crm.NhanSu
{
    [MenuForm("S13F_BieuThueTNCN", "S13F_BieuThueTNCN")]
    public class DmBieuThueTNCNLoader : DmSingleLoader
    {
        protected override ActionDMItem Item
        {
            get
            {
                // Rows with the latest ApDungTuKy come first, then by Bac within each period. Bac
                // is the key column and cannot be left empty.
                return this.Single("S13F_BieuThueTNCN", "S13T_BieuThueTNCN", "Biểu thuế TNCN lũy tiến")
                    .WithSQL("select * from dbo.S13T_BieuThueTNCN order by ApDungTuKy desc, Bac")
                    .WithColID("Bac")
                    .WithColNotNull("Bac");
            }
        }
    }
}
