using EvteRo.Pos_KhuyenMai;
using TalriRo;
using PrineVo;
using PrineVo.Features;
using PrineVo.Forms;
using PrineVo.Lookups;
using static PrineVo.Views;
using EvteRo.Base;
using EvteRo.BaseForms;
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
    }

}
