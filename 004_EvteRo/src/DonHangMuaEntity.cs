/*
 * Configures the DonHangMua voucher entity with its counter, the DonDatHangMua load procedures and
 * its EntityType. It sets no Mode, so Mode keeps whatever FormChungTuEntity gives it.
 */
using TalriRo;
using PrineVo.FormExtensions;
using System.Data.Common;
using PrineVo;

namespace EvteRo
{
    public class DonHangMuaEntity : FormChungTuEntity
    {
        public DonHangMuaEntity(string id1, bool copy)
        {
            ID1 = id1;
            IsCopy = copy;
            ID2ByCreateDate = true;
            SqlGetInfo = "S03S_GetDataInfo_DonDatHangMua";
            SqlGetItem = "S03S_GetDataItem_DonDatHangMua";
            EntityType = EntityTableType.S03T_DonDatHangMua_INFO;
            Counter = ModCounter.DonDatHangMua;
        }
    }
}
