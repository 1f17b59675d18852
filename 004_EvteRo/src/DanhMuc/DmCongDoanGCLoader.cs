/*
 * Registers S00T_CongDoanSX as a flat single-table list keyed by column Ma.
 */
using PrineVo;
using System;

namespace EvteRo.DanhMuc
{
    [MenuForm("S00F_CongDoanGC", "S00F_CongDoanGC")]
    public class DmCongDoanGCLoader : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S00F_CongDoanGC", "S00T_CongDoanSX", "Công đoạn gia công")
                .WithColID("Ma");
    }
}
