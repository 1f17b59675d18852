/*
 * Sets up the sales-order voucher entity by filling base-class settings in its constructor:
 * counter, ID, copy flag, table type, form mode, info procedure, and a deferred item loader.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.FormExtensions;
using EvteRo.DataSync;
using System.Data;

namespace EvteRo
{
    public class DonHangBanEntity : FormChungTuEntity
    {
        public DonHangBanEntity(string id1, bool copy) : base()
        {
            Counter = ModCounter.DDHBan;
            this.ID1 = id1;
            this.IsCopy = copy;
            this.ID2ByCreateDate = true;
            this.EntityType = EntityTableType.S04T_DonDatHangBan_Info;
            // A copy is Copy whatever ID1 holds; otherwise an empty ID1 gives Add and a filled one
            // gives Edit.
            this.Mode = IsCopy ? Status_Form.Copy : (string.IsNullOrEmpty(ID1) ? Status_Form.Add : Status_Form.Edit);
            HasLangParam = false;
            NotifyOnCreate = true;
            this.SqlGetInfo = "S04S_GetDonDatHangBanInfo";
            LoadItemAction = () =>
            {
                // The lambda reads ID1 when it runs, not when it is built, and asks the item
                // procedure for @type 1.
                this.dtItem = Db.FetchTable("S04S_GetDonDatHangBanItem",
                               "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, lg,
                               "@type", SqlDbType.Int, 1);
            };
        }
    }
}
