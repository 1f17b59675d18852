/*
 * Builds its query on the form combo. It lists VIP card types with their point and money
 * conversion factors.
 */
using PrineVo;
using Sydara.Lookups;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupLoaiTheVip : LookupDefinition
    {
        public LookupLoaiTheVip()
        {
            Label = "Loại thẻ VIP";
            // An empty @strFilter returns every card type; otherwise a row matches by exact code
            // with '%' removed, or by LIKE on code or name.
            ConfigureForm = cbo => cbo.AddSQL(
               @"select Code=MaLoaiThe, [Name]=TenLoaiThe_V,DiemQuyDoiMD,HeSoQuyDoiTien from dbo.S07T_LoaiTheVip where @strFilter=''
or MaLoaiThe = REPLACE(@strFilter, '%', '') or MaLoaiThe like @strFilter or TenLoaiThe_V like @strFilter")
               .AddParams("@strFilter", System.Data.SqlDbType.NVarChar, "");

        }
    }
}
