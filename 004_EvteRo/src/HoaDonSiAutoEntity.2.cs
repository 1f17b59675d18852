/*
 * Sets up an automatic wholesale invoice. It uses the same table, counter, header procedure and
 * item procedure as the wholesale invoice entity, but registers no item formulas.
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
    public class HoaDonSiAutoEntity : FormChungTuEntity
    {
        public HoaDonSiAutoEntity(string id1, bool copy) : base()
        {
            ID1 = id1;
            IsCopy = copy;
            ID2ByCreateDate = true;
            this.EntityType = EntityTableType.S04T_HOADONBAN_INFO;
            // HDBanSi is a method call, evaluated once when the entity is constructed.
            Counter = ModCounter.HDBanSi();
            Mode = string.IsNullOrEmpty(ID1) || IsCopy ? Status_Form.Add : Status_Form.Edit;
            HasLangParam = false;
            SqlGetInfo = "S04S_GetHoaDonBanSiInfo";
            LoadItemAction = () =>
            {
                this.dtItem = Db.FetchTable("S04S_GetHoaDonBanSiItem", "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, lg, "@type", SqlDbType.Int, 0);
            };
        }
    }
}
