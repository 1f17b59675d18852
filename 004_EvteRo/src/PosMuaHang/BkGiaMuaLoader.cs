/*
 * Adds a menu entry that opens the price-list screen in purchase mode, preselecting the default
 * purchase price-list code looked up each time the form is created.
 */
using PrineVo;
using EvteRo.Pos_DanhMuc;

namespace EvteRo.PosMuaHang
{
    [MenuForm("lblS305_DSBangGiaMua", "S00F_BK_BangGia_Mua")]
    public class BkGiaMuaLoader : BaseFormLoader
    {
        public override System.Windows.Forms.Form CreateForm()
        {
            string maBG = BangGiaRepository.GetMaBGMacDinh(LoaiBangGia.Mua);
            return new S00F_BangGiaV2(LoaiBangGia.Mua, maBG);
        }
    }
}
