/*
 * Opens the revenue-coefficient list from the shared S00T_DMChung table, keyed by Ma and pairing
 * PhanLoai with HSDoanhThu.
 */
using System;
using PrineVo;
using EvteRo.DanhMuc.Templates;

namespace EvteRo.DanhMuc
{
    [MenuForm("S00F_HeSodoanhThu", "S00F_HeSodoanhThu")]
    public class S00F_HeSodoanhThu : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S00F_HeSodoanhThu", "S00T_DMChung", "Hệ số doanh thu").WithColID("Ma").WithDfValue("PhanLoai", "HSDoanhThu");
    }
}
