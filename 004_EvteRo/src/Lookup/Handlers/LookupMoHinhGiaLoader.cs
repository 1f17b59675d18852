/*
 * Defines a lookup whose rows come from SysList.GetListMoHinhGia, with no other settings.
 */
using Sydara.Lookups;
using PrineVo.Core.DataFuncs;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupMoHinhGiaLoader : LookupDefinition
    {
        public LookupMoHinhGiaLoader()
        {
            FetchTable = SysList.GetListMoHinhGia;
        }
    }
}
