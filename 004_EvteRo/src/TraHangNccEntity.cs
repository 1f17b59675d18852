using TalriRo;
using PrineVo.FormExtensions;
using System.Data.Common;
using PrineVo;

namespace EvteRo
{
    /// <summary>
    /// Supplier return, numbered from the purchase return counter; Mode is not set in this
    /// constructor.
    /// </summary>
    public class TraHangNccEntity : FormChungTuEntity
    {
        public TraHangNccEntity(string id1, bool copy)
        {
            ID1 = id1;
            IsCopy = copy;
            Counter = ModCounter.PhieuTraHangMua;
            ID2ByCreateDate = true;
            SqlGetInfo = "S03S_GetDataInfo_PhieuTraHangNCC";
            SqlGetItem = "S03S_GetDataItem_PhieuTraHangNCC";
            EntityType = EntityTableType.S03T_PhieuTraHangNCC_INFO;
        }
    }
}
