using System.Runtime.CompilerServices;
using OfficeOpenXml;

namespace PrineVo
{
    /// <summary>
    /// The template tag (field name) found at a cell address: "[MaHang]" gives "MaHang", "Total
    /// [Qty]" gives "Total {0}". The importer and exporters read it back from the same address
    /// object; EPPlus's ExcelCellAddress has no place for it, so it is kept beside the object.
    /// </summary>
    public static class ExcelCellAddressFields
    {
        private static readonly ConditionalWeakTable<ExcelCellAddress, string> fieldNames = new ConditionalWeakTable<ExcelCellAddress, string>();

        /// <summary>The field name set on this address; null when none was set.</summary>
        public static string FieldName(this ExcelCellAddress address)
        {
            return address != null && fieldNames.TryGetValue(address, out var name) ? name : null;
        }

        public static void SetFieldName(this ExcelCellAddress address, string fieldName)
        {
            if (address == null) return;
            fieldNames.Remove(address);
            fieldNames.Add(address, fieldName);
        }
    }
}
