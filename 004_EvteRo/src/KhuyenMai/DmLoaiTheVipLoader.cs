using EvteRo.Pos_KhuyenMai;
using TalriRo;
using PrineVo;
using PrineVo.Forms;
using static PrineVo.Views;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace EvteRo.KhuyenMai
{
    /// <summary>
    /// VIP card type catalogue. The class body is empty, so all behaviour is inherited from
    /// DmSingleLoader.
    /// </summary>
    [MenuForm("lblLoaiTheVip", "S07F_LoaiTheVip") ]
    public class DmLoaiTheVipLoader : DmSingleLoader
    {
        // The VIP card type catalogue as BKDanhMuc registers it: table S07T_LoaiTheVip keyed by MaLoaiThe.
        protected override ActionDMItem Item => Single("S07F_LoaiTheVip", "S07T_LoaiTheVip", "").WithColID("MaLoaiThe");
    }

}
