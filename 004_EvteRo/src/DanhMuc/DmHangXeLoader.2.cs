/*
 * Opens a car-brand list stored in S00T_SalesSegments with Loai paired to HANGXE, the way the
 * sales lists pair Loai with Segment.
 */
using System;
using System.Windows.Forms;
using PrineVo;
using EvteRo.DanhMuc.Templates;

namespace EvteRo.DanhMuc
{
    [MenuForm("S00F_DMHangXe", "S00F_DMHangXe")]
    public class DmHangXeLoader : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S00F_DMHangXe", "S00T_SalesSegments", "Danh mục hãng xe").WithColID("Ma").WithDfValue("Loai", "HANGXE").WithTenDM("Danh mục hãng xe");
    }
}
