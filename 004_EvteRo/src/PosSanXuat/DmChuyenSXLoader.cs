/*
 * Sets up a single-table editor for S06T_ChuyenSX keyed by MaChuyen. New rows take the current
 * user's EmpID and MaCNBP and have Huy set to False. MaXuong, BoPhan, NhomChuyen and LoaiChuyen
 * are picked from lookups.
 */
using PrineVo;
using EvteRo.Lookup.Handlers;

namespace EvteRo.PosSanXuat
{
    [MenuForm("S06F_ChuyenSX", "S06F_ChuyenSX")]
    public class DmChuyenSXLoader : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S06F_ChuyenSX", "S06T_ChuyenSX", "Chuyền sản xuất")
            .WithColID("MaChuyen")
            .WithDfValue("NguoiTao", CurrentUser.EmpID, "MaCNBP", CurrentUser.MaCNBP, "Huy", "False")
            .WithComboEditor("MaXuong", "XuongSXLookup")
            .WithComboEditor("BoPhan", "LookupBoPhan")
            .WithComboEditor("NhomChuyen", "ChuyenSXLookup")
            .WithComboEditor("LoaiChuyen", "LookupLoaiChuyenSanXuat");
    }
}
