/*
 * Configures the DeNghiNhapKho voucher entity: an empty id or a copy gives New mode, an existing
 * id View. It loads through the same PhieuDeNghi procedures as DeNghiXuatKhoEntity, so the
 * DeNghiNK counter is the only difference set here.
 */
using System.Data.Common;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using TalriRo;
using PrineVo.FormExtensions;
using PrineVo;

namespace EvteRo
{
    public class DeNghiNhapKhoEntity : FormChungTuEntity
    {
        public DeNghiNhapKhoEntity(string id, bool copy)
        {
            ID1 = id;
            IsCopy = copy;
            Mode = string.IsNullOrEmpty(id) || IsCopy ? Status_Form.New : Status_Form.View;
            Counter = ModCounter.DeNghiNK;
            ID2ByCreateDate = true;
            SqlGetInfo = "S01S_GetDataInfo_PhieuDeNghi";
            SqlGetItem = "S01S_GetDataItem_PhieuDeNghi";
        }
    }
}
