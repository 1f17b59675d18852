/*
 * Sets up a single-table editor for S06T_XuongSX keyed by MaXuong. New rows default LoaiXuong to
 * Chung, take the user's EmpID and MaCNBP, and have Huy set to False.
 */
using PrineVo;

namespace EvteRo.PosSanXuat
{
    [MenuForm("S06F_XuongSX", "S06F_XuongSX")]
    public class DmXuongSXLoader : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S06F_XuongSX", "S06T_XuongSX", "Xưởng sản xuất")
            .WithColID("MaXuong")
            .WithDfValue("LoaiXuong", "Chung","NguoiTao", CurrentUser.EmpID, "MaCNBP", CurrentUser.MaCNBP, "Huy", "False");
    }
}
