/*
 * Sets up the wholesale invoice entity under its own entity type. It reads its header and items
 * with the wholesale invoice procedures, passing @type 0 for items. It registers per-row formulas
 * for the totals.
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
    public class HoaDonSiEntity : FormChungTuEntity
    {
        public HoaDonSiEntity(string id1, bool copy) : base()
        {
            Counter = ModCounter.HDBanSi();
            ID1 = id1;
            IsCopy = copy;
            this.EntityType = EntityTableType._402_SD_HOA_DON_BAN_SI;
            ID2ByCreateDate = true;
            Mode = string.IsNullOrEmpty(ID1) || IsCopy ? Status_Form.Add : Status_Form.Edit;
            HasLangParam = false;
            SqlGetInfo = "S04S_GetHoaDonBanSiInfo";
            LoadItemAction = () =>
            {
                this.dtItem = Db.FetchTable("S04S_GetHoaDonBanSiItem", "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, lg, "@type", SqlDbType.Int, 0);
            };
            // TongTien takes the row's ThanhTien and TienThue takes TienVAT. For example, TienCK
            // 20 plus TienCK2 5 gives TienCK 25, and TienCKMaster gets the 5.
            ItemCalculations["TienHang"] = (row) => CoreCols.GetDouble("TienHang", row);
            ItemCalculations["TongTien"] = (row) => CoreCols.GetDouble("ThanhTien", row);
            ItemCalculations["TienThue"] = (row) => CoreCols.GetDouble("TienVAT", row);
            ItemCalculations["TienCK"] = (row) => CoreCols.GetDouble("TienCK", row) + CoreCols.GetDouble("TienCK2", row);
            ItemCalculations["TienCKMaster"] = (row) => CoreCols.GetDouble("TienCK2", row);
        }
    }
}
