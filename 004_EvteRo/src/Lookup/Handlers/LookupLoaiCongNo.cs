/*
 * Defines the debt type lookup from SysList.GetListLoaiCongNo, shown in two headed columns 250 and
 * 450 wide.
 */
using Sydara.Lookups;
using PrineVo.Core.DataFuncs;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupLoaiCongNo : LookupDefinition
    {
        public LookupLoaiCongNo()
        {
            FetchTable = SysList.GetListLoaiCongNo;
            ColumnHeaders = "Loại|Công nợ";
            ColumnWidths = "250|450";
        }
    }
}
