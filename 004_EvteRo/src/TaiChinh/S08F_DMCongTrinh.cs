// "Danh mục công trình" of the outsourcing menu (ModuleGiaCong: lblS1003_DMCongTrinh). The
// projects live in S00T_DMCongTrinh, the table the master-data project tree (DmCongTrinhLoader)
// edits; this entry opens that same tree under its own menu name.
using PrineVo;
using EvteRo.DanhMuc;

namespace EvteRo.Pos_GiaCong
{
    [MenuForm("lblS1003_DMCongTrinh", "S08F_DMCongTrinh")]
    public class S08F_DMCongTrinh : DmCongTrinhLoader
    {
    }
}
