/*
 * Defines a lookup over S00T_HangHoa rows whose MaBo is null or 0, searched by @strFilter on
 * MaHang or TenHang_V, and gives both combo variants the same combo key and @lang parameter.
 */
using Sydara.Lookups;
using PrineVo;
using System.Data;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupHangHoaKhongMaBo : LookupDefinition
    {
        public LookupHangHoaKhongMaBo()
        {
            Label = "Hàng hóa không mã bộ";
            // An empty @strFilter returns every such row. Otherwise a MaHang equal to the filter
            // with % removed also matches, e.g. "AB%" finds MaHang "AB" exactly.
            SQL = "SELECT Code=a.MaHang,BarCode=a.MaHang2,Name=a.TenHang_V,a.DVT From S00T_HangHoa a where isnull(a.MaBo,0)=0 and (@strFilter='' or a.MaHang=REPLACE(@strFilter,'%','') or a.MaHang like @strFilter or a.TenHang_V like @strFilter)";
            ConfigureForm = (cbo) =>
            {
                cbo.WithComboKey("cboGridMaBo");
                cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            };
            ConfigureFlatGridCombo = (cbo) =>
            {
                cbo.WithComboKey("cboGridMaBo");
                cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            };
        }
    }
}
