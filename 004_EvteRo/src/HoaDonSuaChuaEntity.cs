/*
 * Sets up the repair invoice entity. The header is read directly from S04T_HOADONBAN_INFO,
 * filtered by the repair counter's document type, and the items come from the wholesale item
 * procedure.
 */
using System.Data;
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
    public class HoaDonSuaChuaEntity : FormChungTuEntity
    {
        public HoaDonSuaChuaEntity(string id1, bool copy) : base()
        {
            Counter = ModCounter.HDSuaChua;
            ID1 = id1;
            IsCopy = copy;
            this.EntityType = EntityTableType.S04T_HOADONBAN_INFO;
            ID2ByCreateDate = true;
            Mode = string.IsNullOrEmpty(ID1) || IsCopy ? Status_Form.Add : Status_Form.Edit;
            HasLangParam = false;
            // Counter.Code is placed into the SQL text when the entity is constructed, so Counter
            // must be assigned above this line. ID1 stays a bound parameter.
            SqlGetInfo = $"SELECT * FROM dbo.S04T_HOADONBAN_INFO WHERE ID1 = @ID1 and LoaiCT = '{Counter.Code}'";
            LoadItemAction = () =>
            {
                this.dtItem = Db.FetchTable("S04S_GetHoaDonBanSiItem", "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, lg, "@type", SqlDbType.Int, 0);
            };
        }
    }
}
