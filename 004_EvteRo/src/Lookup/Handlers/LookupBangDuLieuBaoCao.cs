/*
 * Gives a lookup every user table in the current database, skipping system-shipped ones, with each
 * table's name as both Code and Name, sorted by name.
 */
using Sydara.Lookups;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupBangDuLieuBaoCao : LookupDefinition
    {
        public LookupBangDuLieuBaoCao()
        {
            FetchTable = () =>
                Db.QueryReturnTable(
                    @"SELECT Code=name,Name FROM sys.objects WHERE type ='U'
                  AND is_ms_shipped = 0 ORDER BY name");
        }
    }
}
