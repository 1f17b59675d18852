using System.Data.Common;

using TalriRo;
using PrineVo.FormExtensions;
using PrineVo;

namespace EvteRo
{
    /// <summary>
    /// Stock transfer document; as in the other stock forms, a copy opens in new mode.
    /// </summary>
    public class ChuyenKhoEntity : FormChungTuEntity
    {
        public ChuyenKhoEntity(string id, bool copy)
        {
            ID1 = id;
            IsCopy = copy;
            // A copy starts in new mode, so it loads the source voucher and saves as a new one.
            Mode = string.IsNullOrEmpty(id) || IsCopy ? Status_Form.New : Status_Form.View;
            Counter = ModCounter.PhieuChuyenKho;
            ID2ByCreateDate = true;
            SqlGetInfo = "S01S_GetDataInfo_PhieuChuyenKho";
            SqlGetItem = "S01S_GetDataItem_PhieuChuyenKho";
            EntityType = EntityTableType.S01T_PhieuNXCKho_INFO;
        }
    }
}
