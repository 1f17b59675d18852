/*
 * Defines a fee group lookup that only sets column headers and widths, then points the combo at
 * the LookupChiPhi lookup through LookupKey.
 */
using Sydara.Lookups;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupNhomPhiLoader : LookupDefinition
    {
        public LookupNhomPhiLoader()
        {
            ColumnHeaders = "Mã phí|Tên phí";
            ColumnWidths = "150|250";

            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                cbo.LookupKey = typeof(LookupChiPhi);
            };
        }
    }
}
