/*
 * Sets up a voucher entity in its constructor: it chooses edit or add mode from the id and copy
 * flag, picks one of two counters from DbFuncs.IsTienMat(ht), and fixes the stored procedures and
 * entity table it uses.
 */
using Sydara;
using TalriRo;
using PrineVo;

namespace EvteRo
{
    public class ChiChungTuEntity : PrineVo.FormExtensions.FormChungTuEntity
    {
        public ChiChungTuEntity(string id, string ht, bool copy)
        {
            ID1 = id;
            IsCopy = copy;
            // Edit mode needs a non-empty id and no copy, so a copy of an existing record still
            // opens as a new one.
            Mode = !string.IsNullOrEmpty(id) && !IsCopy ? Status_Form.EDIT : Status_Form.ADD;
            
            if (DbFuncs.IsTienMat(ht))
            {
                Counter = ModCounter.PhieuChiTien;
            }
            else
            {
                Counter = ModCounter.PhieuChiNganHang;
            }
            
            SqlGetInfo = "S05S_GetDataInfo_ChiTien"; 
            SqlGetItem = "S05S_GetData_ChiTien_CN";

            EntityType = EntityTableType.S05T_ThuChiTien;
        }
    }
}
