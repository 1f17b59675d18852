/*
 * Opens the unit-of-measure list keyed by MaDVT, passing the semicolon-separated columns
 * MaDVT;DVT;MaDVTCW to WithColCheckExists.
 */
using System;
using PrineVo;
using EvteRo.DanhMuc.Templates;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS010_DVT", "S00F_DonViTinh")]
    public class DmDVTLoader : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S00F_DonViTinh", "S00T_DonViTinh", "Đơn vị tính").WithColID("MaDVT").WithColCheckExists("MaDVT;DVT;MaDVTCW");
    }
}
