/*
 * Sets up a single-table editor for S06T_CongDoanSX keyed by MaCD. New rows default LoaiCD to
 * Chung, take the user's EmpID and MaCNBP, and have Huy set to False. NhomCD is chosen via
 * LookupCongDoanSX.
 */
using PrineVo;
using EvteRo.Lookup.Handlers;

namespace EvteRo.PosSanXuat
{
    [MenuForm("S06F_CongDoanSX", "S06F_CongDoanSX")]
    public class DmCongDoanSXLoader : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S06F_CongDoanSX", "S06T_CongDoanSX", "Công đoạn sản xuất")
            .WithColID("MaCD")
            .WithDfValue("LoaiCD", "Chung","NguoiTao", CurrentUser.EmpID, "MaCNBP", CurrentUser.MaCNBP, "Huy", "False")
            .WithComboEditor("NhomCD", "LookupCongDoanSX");
    }
}
