/*
 * Defines a lookup whose rows come from SysList.GetChuyenSX_Loai, with no other settings.
 */
using Sydara.Lookups;
using PrineVo.Core.DataFuncs;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupLoaiChuyenSanXuat : LookupDefinition
    {
        public LookupLoaiChuyenSanXuat()
        {
            FetchTable = SysList.GetChuyenSX_Loai;
        }
    }
}
