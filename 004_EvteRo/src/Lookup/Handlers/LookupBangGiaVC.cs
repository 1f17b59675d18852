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
            FetchTable = v.FetchTable;
            LocalFilterOnly = v.LocalFilterOnly;
            MenuFormList = v.MenuFormList;
            ConfigureForm = v.ConfigureForm;
            OnNewItem = v.OnNewItem;
            FetchByValue = v.FetchByValue;
        }
    }
}
