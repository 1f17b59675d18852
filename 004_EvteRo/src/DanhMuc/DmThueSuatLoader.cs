/*
 * Single-table editor for tax rates in S00T_ThueSuat, keyed by MaThue, with no defaults or
 * lookups.
 */
using TalriRo;
using PrineVo;
using System;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS008_DMThueSuat", "S00F_ThueSuat")]
    public class DmThueSuatLoader : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S00F_ThueSuat", S00T_ThueSuat.Table, "Thuế suất")
            .WithColID(S00T_ThueSuat.MaThue);
    }
}
