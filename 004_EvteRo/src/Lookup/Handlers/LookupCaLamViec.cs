/*
 * Three lookups, each pairing a label with a FetchTable delegate that reads one named SysList
 * value list. Only the list name differs between them.
 */
using Sydara.Lookups;
using PrineVo.Core.DataFuncs;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>Loại ca (CboCaLV).</summary>
    public sealed class LookupCaLamViec : LookupDefinition
    {
        public LookupCaLamViec()
        {
            Label = "Ca làm việc";
            // The lambda is stored here rather than called, so the list is read when FetchTable is
            // invoked, not when the lookup is constructed.
            FetchTable = () => SysList.GetValueList("CboCaLV");
        }
    }

    /// <summary>Loại công việc (cboLoaiCV).</summary>
    public sealed class LookupLoaiCongViec : LookupDefinition
    {
        public LookupLoaiCongViec()
        {
            Label = "Loại công việc";
            FetchTable = () => SysList.GetValueList("cboLoaiCV");
        }
    }

    /// <summary>Trạng thái phân bổ (cboTrangThaiPBCV).</summary>
    public sealed class LookupTrangThaiPhanBoCongViec : LookupDefinition
    {
        public LookupTrangThaiPhanBoCongViec()
        {
            Label = "Trạng thái";
            FetchTable = () => SysList.GetValueList("cboTrangThaiPBCV");
        }
    }
}
