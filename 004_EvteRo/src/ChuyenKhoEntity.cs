using System.Data.Common;

using TalriRo;
using PrineVo.FormExtensions;
using PrineVo;

namespace EvteRo
{
    /// <summary>
    /// Stock transfer document; unlike the other stock forms, copy does not force new mode here.
    /// </summary>
    public class ChuyenKhoEntity : FormChungTuEntity
    {
        public ChuyenKhoEntity(string id, bool copy)
        {
            ID1 = id;
            IsCopy = copy;
            // With a non-empty id this stays in view mode even when copy is true.
            Mode = string.IsNullOrEmpty(id) ? Status_Form.New : Status_Form.View;
            Counter = ModCounter.PhieuChuyenKho;
            ID2ByCreateDate = true;
            SqlGetInfo = "S01S_GetDataInfo_PhieuChuyenKho";
            SqlGetItem = "S01S_GetDataItem_PhieuChuyenKho";
            EntityType = EntityTableType.S01T_PhieuNXCKho_INFO;
        }
    }
}
