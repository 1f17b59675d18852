/*
 * Keeps revenue coefficients in the shared S00T_DMChung table, keyed by Ma, giving PhanLoai the
 * value HSDoanhThu.
 */
using TalriRo;
using PrineVo;

namespace EvteRo.DanhMuc
{
    [MenuForm("S00F_HeSodoanhThu", "S00F_HeSodoanhThu")]
    public class S00F_HeSodoanhThu : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S00F_HeSodoanhThu", "S00T_DMChung", "Hệ số doanh thu")
                    .WithColID(S00T_DMChung.Ma)
                    .WithDfValue(S00T_DMChung.PhanLoai, "HSDoanhThu");
    }
}
