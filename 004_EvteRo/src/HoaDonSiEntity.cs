/*
 * Sets up the wholesale-invoice entity on the S04T_HOADONBAN_INFO table and registers how totals
 * are read from item rows and from the header. Each ItemCalculations entry maps a total name to a
 * function of one line row, and AddInfoCalculation adjusts the header's TongTien.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.FormExtensions;
using EvteRo.DataSync;
using System.Data;

namespace EvteRo
{
    public class HoaDonSiEntity : FormChungTuEntity
    {
        public HoaDonSiEntity(string id1, bool copy) : base()
        {
            Counter = ModCounter.HDBanSi();
            this.ID1 = id1;
            this.IsCopy = copy;
            EntityType = EntityTableType.S04T_HOADONBAN_INFO;
            this.ID2ByCreateDate = true;
            // Unlike HoaDonSiAutoEntity, a copy opens in Add mode instead of Copy.
            this.Mode = string.IsNullOrEmpty(ID1) || IsCopy ? Status_Form.Add : Status_Form.Edit;
            HasLangParam = false;
            this.SqlGetInfo = "S04S_GetHoaDonBanSiInfo";
            LoadItemAction = () =>
            {
                this.dtItem = Db.FetchTable("S04S_GetHoaDonBanSiItem",
                                             "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, lg, "@type", SqlDbType.Int, 0);
            };
            // TienHang, TongTien and TienThue take a column from the line row; TienCK adds both
            // discount columns, while TienCKMaster takes only TienCK2.
            ItemCalculations["TienHang"] = row =>
            {
                return row.GetDouble("TienHang");
            };
            ItemCalculations["TongTien"] = row => row.GetDouble("ThanhTien");
            ItemCalculations["TienThue"] = row => row.GetDouble("TienVAT");
            ItemCalculations["TienCK"] = row => row.GetDouble("TienCK") + row.GetDouble("TienCK2");
            ItemCalculations["TienCKMaster"] = row => row.GetDouble("TienCK2");

            // The header total adds ChiPhi, so TongTien 1,000,000 with ChiPhi 50,000 gives
            // 1,050,000.
            AddInfoCalculation("TongTien", info => info.GetDouble("TongTien") + info.GetDouble("ChiPhi"));
        }
    }
}
