/*
 * Configures the NhapKho voucher entity: an empty id or a copy opens in New mode, otherwise View.
 * Header and lines load through the PhieuNhapKho procedures under the EntityType it shares with
 * the transfer, issue and stocktake entities.
 */
using System.Data.Common;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using TalriRo;
using PrineVo.FormExtensions;
using PrineVo;

namespace EvteRo
{
    public class NhapKhoEntity : FormChungTuEntity
    {
        public NhapKhoEntity(string id1, bool copy)
        {
            ID1 = id1;
            IsCopy = copy;
            Mode = string.IsNullOrEmpty(id1) || IsCopy ? Status_Form.New : Status_Form.View;
            Counter = ModCounter.PhieuNhapKho;
            ID2ByCreateDate = true;
            SqlGetInfo = "S01S_GetDataInfo_PhieuNhapKho";
            SqlGetItem = "S01S_GetDataItem_PhieuNhapKho";
            EntityType = EntityTableType.S01T_PhieuNXCKho_INFO;
        }
    }
}
