/*
 * Configures the XuatKho voucher entity: New mode for an empty id or a copy, View otherwise. It
 * loads through the PhieuXuatKho procedures and uses the same EntityType as the receipt, transfer
 * and stocktake entities.
 */
using TalriRo;
using PrineVo.FormExtensions;
using System.Data.Common;
using PrineVo;

namespace EvteRo
{
    public class XuatKhoEntity : FormChungTuEntity
    {
        public XuatKhoEntity(string id, bool copy)
        {
            ID1 = id;
            IsCopy = copy;
            Mode = string.IsNullOrEmpty(id) || IsCopy ? Status_Form.New : Status_Form.View;
            Counter = ModCounter.PhieuXuatKho;
            ID2ByCreateDate = true;
            SqlGetInfo = "S01S_GetDataInfo_PhieuXuatKho";
            SqlGetItem = "S01S_GetDataItem_PhieuXuatKho";
            EntityType = EntityTableType.S01T_PhieuNXCKho_INFO;
        }
    }
}
