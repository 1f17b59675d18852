/*
 * Configures the PhieuKiemKe voucher entity: New mode for an empty id or a copy, View otherwise.
 * Unlike the other stock entities it loads with inline SQL, and its header query keeps only rows
 * whose LoaiCT is 'PKK'.
 */
using TalriRo;
using PrineVo.FormExtensions;
using System.Data.Common;
using PrineVo;

namespace EvteRo
{
    public class KiemKeKhoEntity : FormChungTuEntity
    {
        public KiemKeKhoEntity(string id1, bool copy)
        {
            ID1 = id1;
            IsCopy = copy;
            Mode = string.IsNullOrEmpty(id1) || IsCopy ? Status_Form.New : Status_Form.View;
            Counter = ModCounter.PhieuKiemKe;
            ID2ByCreateDate = true;
            SqlGetInfo = "SELECT * FROM S01T_PhieuKiemKe_INFO WHERE ID1 = @ID1 and LoaiCT = 'PKK'";
            SqlGetItem = "SELECT * FROM dbo.S01T_PhieuKiemKe_Item WHERE ID1 = @ID1";
            EntityType = EntityTableType.S01T_PhieuNXCKho_INFO;
        }
    }
}
