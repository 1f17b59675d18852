// The branch master-data screen S00F_ChiNhanh that ModuleHeThong lists (menu lblS515_ChiNhanh):
// one catalog of dbo.S00T_ChiNhanh keyed by BranchID, as the AR catalog loaders register it.
using PrineVo;

namespace TalriRo.HeThong
{
    [MenuForm("lblS515_ChiNhanh", "S00F_ChiNhanh")]
    public class S00F_ChiNhanh : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S00F_ChiNhanh", "S00T_ChiNhanh", "Danh mục chi nhánh").WithColID("BranchID");
    }
}
