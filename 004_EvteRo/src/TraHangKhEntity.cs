/*
 * Sets up the customer return document entity, whose header and items are read by two stored
 * procedures.
 */
using System.Data.SqlClient;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.ImportExport;
using static PrineVo.Views;
using PrineVo;
using PrineVo.FormExtensions;

namespace EvteRo
{
    public class TraHangKhEntity : FormChungTuEntity
    {
        public TraHangKhEntity(string id1, bool copy) : base()
        {
            ID1 = id1;
            IsCopy = copy;
            this.EntityType = EntityTableType.S04T_PhieuTraHangKH_INFO;
            Counter = ModCounter.TraHangKH;
            // Unlike the other entities, Mode ignores IsCopy here, so a copy with a non-empty ID1
            // opens in Edit mode.
            Mode = string.IsNullOrEmpty(ID1) ? Status_Form.Add : Status_Form.Edit;
            HasLangParam = false;
            SqlGetInfo = "S04S_GetKHTraHangInfo";
            SqlGetItem = "S04S_GetKHTraHangItem";
        }
    }
}
