using PrineVo;
using Sydara.Lookups;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Lookup cho Bảng giá vận chuyển (combo gợi ý).
    /// </summary>
    public sealed class LookupBangGiaVC : LookupDefinition
    {
        public LookupBangGiaVC()
        {
            // Only the members assigned below are copied from the shared price definition. Every
            // other member keeps this class's defaults.
            var v = DvtGiaLookupDefinitions.Price("Bảng giá vận chuyển", "lblS209_DSBangGiaSi", LoaiBangGia.VanChuyen);
            Label = v.Label;
            SQL = v.SQL;
            // The freight price lists are those of the freight price-list screen (S00T_SalesPolicies,
            // PolicyID), which LG_GetTuyenGH_GiaVC / LG_GetLoaiXe_GiaVC price the lines from.
            FetchTable = () => Db.FetchTable("SELECT Code=PolicyID,[Name]=PolicyName FROM dbo.S00T_SalesPolicies WHERE ISNULL(Huy,0) = 0");
            LocalFilterOnly = v.LocalFilterOnly;
            MenuFormList = v.MenuFormList;
            ConfigureForm = v.ConfigureForm;
            OnNewItem = v.OnNewItem;
            FetchByValue = (cbo, value, e) => Db.FetchTable("SELECT Code=PolicyID,[Name]=PolicyName FROM dbo.S00T_SalesPolicies WHERE PolicyID=@PolicyID",
                "@PolicyID", System.Data.SqlDbType.NVarChar, value);
        }
    }
}
