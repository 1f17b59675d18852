/*
 * Defines the branch lookup: rows come from the S00S_GetCodeNhame_ChiNhanh stored procedure with
 * the current user's language as @lang, both combos get aaInsertRowNull, and picking a row copies
 * its Code into the grid cell.
 */
using PrineVo;
using System.Data;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Tra cứu chi nhánh — gọi stored procedure S00S_GetCodeNhame_ChiNhanh.
    /// </summary>
    public sealed class LookupChiNhanh : Sydara.Lookups.LookupDefinition
    {
        public LookupChiNhanh()
        {
            Label = "Chi nhánh";
            ColumnHeaders = "Mã chi nhánh|Tên chi nhánh";
            ColumnWidths = "200|400";

            FetchTable = () => PrineVo.Db.FetchTable(
                "S00S_GetCodeNhame_ChiNhanh",
                new object[] { "@lang", SqlDbType.NVarChar, CurrentUser.Language });

            ConfigureForm = cbo => cbo.aaInsertRowNull = true;
            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
            OnFlatGridSelect = (cbo, row) =>
            {
                // Either a missing row or no active grid data leaves the cell unchanged.
                if (row != null && cbo.CurrentGridData != null)
                    cbo.CurrentGridData.EditorText = TalriRo.CoreCols.GetString("Code", row);
            };
        }
    }
}
