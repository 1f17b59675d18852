/*
 * Sets up the service invoice entity. It is stored in S04T_HOADONBAN_INFO under the HDDichVu
 * counter and reads its header and items with the wholesale invoice procedures. It also registers
 * per-row formulas for the invoice totals.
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
    public class HoaDonDichVuEntity : FormChungTuEntity
    {
        public HoaDonDichVuEntity(string id1, bool copy) : base()
        {
            Counter = ModCounter.HDDichVu;
            ID1 = id1;
            IsCopy = copy;
            this.EntityType = EntityTableType.S04T_HOADONBAN_INFO;
            ID2ByCreateDate = true;
            Mode = string.IsNullOrEmpty(ID1) || IsCopy ? Status_Form.Add : Status_Form.Edit;
            HasLangParam = false;
            SqlGetInfo = "S04S_GetHoaDonBanSiInfo";
            LoadItemAction = () =>
            {
                this.dtItem = Db.FetchTable("S04S_GetHoaDonBanSiItem", "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, lg, "@type", SqlDbType.Int, 0);
            };
            // Each entry maps a total's name to the value one item row contributes. For example,
            // TienCK 10 and TienCK2 5 give TienCK 15, while TienCKMaster takes only the 5.
            ItemCalculations["TienHang"] = (row) => CoreCols.GetDouble("TienHang", row);
            ItemCalculations["TongTien"] = (row) => CoreCols.GetDouble("ThanhTien", row);
            ItemCalculations["TienThue"] = (row) => CoreCols.GetDouble("TienVAT", row);
            ItemCalculations["TienCK"] = (row) => CoreCols.GetDouble("TienCK", row) + CoreCols.GetDouble("TienCK2", row);
            ItemCalculations["TienCKMaster"] = (row) => CoreCols.GetDouble("TienCK2", row);
        }
    }
}
