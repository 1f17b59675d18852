/*
 * Sets up the sales order document entity. It uses its own counter and entity table, reads the
 * header through a stored procedure, and fetches item rows through an action stored in
 * LoadItemAction.
 */
using System.Data;
using System.Data.SqlClient;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.ImportExport;
using static PrineVo.Views;
using WGSystem.S00.S01Tiendo;
using PrineVo.FormFactory.Interfaces;
using PrineVo.FormExtensions;

namespace EvteRo
{
    public class DonHangBanEntity : FormChungTuEntity
    {
        public DonHangBanEntity(string id1, bool copy) : base()
        {
            Counter = ModCounter.DDHBan;
            ID1 = id1;
            IsCopy = copy;
            ID2ByCreateDate = true;
            this.EntityType = EntityTableType._401_SD_DON_DAT_HANG_BAN;
            Mode = string.IsNullOrEmpty(ID1) || IsCopy ? Status_Form.Add : Status_Form.Edit;
            HasLangParam = false;
            NotifyOnCreate = true;
            SqlGetInfo = "S04S_GetDonDatHangBanInfo";
            // The lambda reads ID1 and lg when it runs, not when the constructor runs. It passes
            // @type 1, while the invoice entities pass 0 to their item procedures.
            LoadItemAction = () =>
            {
                this.dtItem = Db.FetchTable("S04S_GetDonDatHangBanItem", "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, lg, "@type", SqlDbType.Int, 1);
            };
        }
    }
}
