/*
 * Offers a fixed two-row list built in memory, C for "Chi tiền" and T for "Thu tiền", with no
 * database query.
 */
using PrineVo;
using Sydara.Lookups;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Lookup for Thu/Chi type.
    /// </summary>
    public sealed class LookupThuChiVC : LookupDefinition
    {
        public LookupThuChiVC()
        {
            Label = "Thu/chi";
            FetchTable = () => DbFuncs.DtCodeName("C", "Chi tiền", "T", "Thu tiền");
        }
    }
}
