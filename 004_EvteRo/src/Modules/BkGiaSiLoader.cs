/*
 * The menu entry opens S00F_BangGiaV2 for the BanSi list type, preloaded with the default list
 * code from BangGiaRepository.
 */
using PrineVo;
using EvteRo.Pos_DanhMuc;
using System.Dynamic;
using System.Windows.Forms;

namespace EvteRo.Modules
{
    [MenuForm("lblS209_DSBangGiaSi", "S00F_BK_BangGia_Si")]
    public class BkGiaSiLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            var maBG = BangGiaRepository.GetMaBGMacDinh(LoaiBangGia.BanSi);
            return new S00F_BangGiaV2(LoaiBangGia.BanSi, maBG);
        }
    }
}
