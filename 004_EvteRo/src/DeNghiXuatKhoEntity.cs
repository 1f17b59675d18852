/*
 * Configures the DeNghiXuatKho voucher entity: New mode for an empty id or a copy, View otherwise.
 * It shares both PhieuDeNghi load procedures with DeNghiNhapKhoEntity, differing only in the
 * DeNghiXK counter, and neither sets EntityType.
 */
using System.Data.Common;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using TalriRo;
using PrineVo.FormExtensions;
using PrineVo;

namespace EvteRo
{
    public class DeNghiXuatKhoEntity : FormChungTuEntity
    {
        public DeNghiXuatKhoEntity(string id, bool copy)
        {
            ID1 = id;
            IsCopy = copy;
            Mode = string.IsNullOrEmpty(id) || IsCopy ? Status_Form.New : Status_Form.View;
            ID2ByCreateDate = true;
            Counter = ModCounter.DeNghiXK;
            SqlGetInfo = "S01S_GetDataInfo_PhieuDeNghi";
            SqlGetItem = "S01S_GetDataItem_PhieuDeNghi";
        }
    }
}
