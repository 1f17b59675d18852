/*
 * Lists wholesale invoices (ID1 as code, ID2 as name, customer, date), newest first. They are
 * limited to a date window and an optional LIKE filter on ID1, ID2 or TenKH.
 */
using Sydara.Lookups;
using EvteRo.Lookup;
using System.Data;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupHDS : LookupDefinition
    {
        public LookupHDS()
        {
            Label = "Hóa đơn bán sỉ";
            SQL = @"select ID1 as Code, ID2 as [Name],TenKH,NgayLap from s04t_hoadonban_info with (nolock)
where @fd < NgayLap and NgayLap < @td and (@strFilter = '' or ID1 like @strFilter or ID2 like @strFilter or TenKH like @strFilter)
order by NgayLap desc";
            this.ConfigureForm = cbo =>
            {
                cbo.aaInsertRowNull = true;
                // Both bounds are strict: run in 2025, @fd is 2023-12-31 and @td is 2026-01-01, so
                // invoices dated 2024 through 2025 are included.
                cbo.AddParams("@fd", SqlDbType.DateTime, new System.DateTime(System.DateTime.Now.Year - 2, 12, 31));
                cbo.AddParams("@td", SqlDbType.DateTime, new System.DateTime(System.DateTime.Now.Year + 1, 1, 1));
            };
        }
    }
}
