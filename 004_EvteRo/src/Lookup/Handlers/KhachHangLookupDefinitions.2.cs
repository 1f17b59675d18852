/*
 * Declares an empty internal class that holds no members or state.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    internal class KhachHangLookupDefinitions
    {
    }
}
