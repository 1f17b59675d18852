/*
 * Lets users change TrangThaiCT on dispatch orders in LG_LenhDieuXe_INFO through a status lookup,
 * showing only ID1, ID2 and the status, keyed on ID1.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using System.Windows.Forms;

namespace EvteRo.VanChuyen
{
    public class DmUpdateTinhTrangLenhDieuXe : DmSingleLoader
    {
        /// <summary>
        /// The query has no WHERE clause, so every order is loaded.
        /// </summary>
        protected override ActionDMItem Item=>Single("LG_TTLenhDieuXe", "LG_LenhDieuXe_INFO", "Cập nhật tình trạng LDX")
                 .WithGrid("LG_TTLenhDieuXe.g")
                   .WithSQL("Select ID1,ID2,TrangThaiCT from LG_LenhDieuXe_INFO")
                   .WithColID("ID1")
                   .WithComboEditor("TrangThaiCT","LookupTrangThaiLenhDieuXe");
    }


}
