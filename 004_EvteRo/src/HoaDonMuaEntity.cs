/*
 * Configures the HoaDonMua voucher entity with the HoaDonMuaHang counter, load procedures and
 * EntityType. It sets no Mode, so the id and copy flag do not choose New or View here.
 */
using TalriRo;
using PrineVo.FormExtensions;
using System.Data.Common;
using PrineVo;

namespace EvteRo
{
    public class HoaDonMuaEntity : FormChungTuEntity
    {
        public HoaDonMuaEntity(string id1, bool copy)
        {
            ID1 = id1;
            IsCopy = copy;
            Counter = ModCounter.HoaDonMuaHang;
            ID2ByCreateDate = true;
            SqlGetInfo = "S03S_GetDataInfo_HoaDonMuaHang";
            SqlGetItem = "S03S_GetDataItem_HoaDonMuaHang";
            EntityType = EntityTableType.S03T_HoaDonMua_INFO;
        }
    }
}
