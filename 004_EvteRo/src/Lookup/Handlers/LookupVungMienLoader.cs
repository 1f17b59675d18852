/*
 * Defines the region lookup from SysList.GetListVungMien, reusing
 * LookupTinhThanh.ComboGrid_VungMien to configure its combo.
 */
using Sydara.Lookups;
using PrineVo.Core.DataFuncs;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupVungMienLoader : LookupDefinition
    {
        public LookupVungMienLoader()
        {
            FetchTable = SysList.GetListVungMien;
            ConfigureCombo = LookupTinhThanh.ComboGrid_VungMien;
        }
    }
}
