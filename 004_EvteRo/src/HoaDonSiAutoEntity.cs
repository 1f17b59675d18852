/*
 * Sets up a wholesale-invoice entity on the HoaDon_BanSi table type, using the same info and item
 * procedures as HoaDonSiEntity. It differs in its form-mode rule and has no item or info
 * calculations.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.FormExtensions;
using EvteRo.DataSync;
using System.Data;

namespace EvteRo
{
    public class HoaDonSiAutoEntity : FormChungTuEntity
    {
        public HoaDonSiAutoEntity(string id1, bool copy) : base()
        {
            this.ID1 = id1;
            this.IsCopy = copy;
            this.ID2ByCreateDate = true;
            this.EntityType = EntityTableType.HoaDon_BanSi;
            // The counter comes from a method call rather than a field, as in the order entity.
            this.Counter = ModCounter.HDBanSi();
            // Only a new, non-copied document is Add; a copy is Copy; otherwise Edit.
            this.Mode = string.IsNullOrEmpty(ID1) && IsCopy == false ? Status_Form.Add : (IsCopy ? Status_Form.Copy : Status_Form.Edit);
            HasLangParam = false;
            this.SqlGetInfo = "S04S_GetHoaDonBanSiInfo";
            LoadItemAction = () =>
            {
                // The item procedure is asked for @type 0, whereas the sales order above uses 1.
                this.dtItem = Db.FetchTable("S04S_GetHoaDonBanSiItem",
                                             "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, lg, "@type", SqlDbType.Int, 0);
            };
        }
    }
}
