/*
 * Menu-registered loader supplying one catalog item whose ID column is Ma.
 */
namespace EvteRo.DanhMuc
{
    [PrineVo.MenuForm("S00F_CongDoanSX", "S00F_CongDoanSX")]
    public class DmCongDoanSXLoader : PrineVo.DmSingleLoader
    {
        /// <summary>
        /// Expression-bodied, so every read of Item calls Single again.
        /// </summary>
        protected override PrineVo.ActionDMItem Item
            => base.Single("S00F_CongDoanSX", "S00T_CongDoanSX", "Công đoạn sản xuất")
                .WithColID("Ma");
    }
}
