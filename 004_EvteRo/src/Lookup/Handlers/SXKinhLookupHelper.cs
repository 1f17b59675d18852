using System;
using System.Data;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>Helper dùng chung cho các lookup SXK</summary>
    internal static class SXKinhLookupHelper
    {
        /// <summary>Tạo handler tham số (string) → DataTable: lọc bảng gốc theo Code</summary>
        public static Func<SydaraComboBox, string, FormEntityEventArgs, DataTable> TheoMa(Func<DataTable> fetch)
        {
            // Runs fetch on every call, so each lookup by value reads the whole source table
            // again.
            return (cbo, value, e) =>
            {
                var source = fetch();
                // A null table, or one without a Code column, is returned unfiltered.
                if (source == null || !source.Columns.Contains("Code")) return source;
                var result = source.Clone();
                foreach (DataRow row in source.Rows)
                {
                    // Ordinal, case-insensitive match; a null value matches only empty codes, and
                    // rows with duplicate codes all come back.
                    if (string.Equals(CoreCols.GetString("Code", row), value ?? "", StringComparison.OrdinalIgnoreCase))
                        result.ImportRow(row);
                }
                return result;
            };
        }
    }
}
