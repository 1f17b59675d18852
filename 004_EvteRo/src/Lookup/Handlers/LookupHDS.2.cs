/*
 * Lists wholesale invoices within a date window that is computed from the clock when the combo is
 * configured. Results are newest first, and they can be filtered on ID1, ID2 or TenKH.
 */
using System;
using System.Data;
using Sydara.Lookups;
using PrineVo;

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
            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                // Both bounds are strict. In year Y, @fd is Dec 31 of Y-2 at 00:00 and @td is Jan
                // 1 of Y+1 at 00:00, so all of Y-1 and Y is covered.
                cbo.AddParams("@fd", SqlDbType.DateTime, new DateTime(DateTime.Now.Year - 2, 12, 31));
                cbo.AddParams("@td", SqlDbType.DateTime, new DateTime(DateTime.Now.Year + 1, 1, 1));
            };
        }
    }
}
