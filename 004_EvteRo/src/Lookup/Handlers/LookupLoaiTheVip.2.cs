/*
 * Defines a VIP card-type lookup. Its SQL is added when the combo is configured, and it matches
 * the filter against code or name, including an exact code match with % stripped.
 */
using Sydara.Lookups;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupLoaiTheVip : LookupDefinition
    {
        public LookupLoaiTheVip()
        {
            Label = "Loại thẻ VIP";
            ConfigureCombo = cbo => cbo.AddSQL("select Code=MaLoaiThe, [Name]=TenLoaiThe_V,DiemQuyDoiMD,HeSoQuyDoiTien from dbo.S07T_LoaiTheVip where @strFilter='' \r\nor MaLoaiThe = REPLACE(@strFilter, '%', '') or MaLoaiThe like @strFilter or TenLoaiThe_V like @strFilter");
        }
    }
}
