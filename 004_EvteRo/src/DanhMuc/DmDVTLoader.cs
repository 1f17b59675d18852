/*
 * Edits the unit-of-measure table keyed by MaDVT, passing MaDVT, DVT and MaDVTCW as one
 * semicolon-joined string to the existence check.
 */
using System;
using TalriRo;
using PrineVo;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS010_DVT", "S00F_DonViTinh")]
    public class DmDVTLoader: DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S00F_DonViTinh", "S00T_DonViTinh", "Đơn vị tính")
            .WithColID(S00T_DonViTinh.MaDVT)
            .WithColCheckExists($"{S00T_DonViTinh.MaDVT};{S00T_DonViTinh.DVT};{S00T_DonViTinh.MaDVTCW}");
    }
}
