/*
 * Defines the branch lookup, whose rows come from a stored procedure called with the user's
 * language. Inside a grid, picking a row writes its Code into the cell editor, and a null row
 * leaves the editor unchanged.
 */
using System.Data;
using Sydara.Lookups;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupChiNhanh : LookupDefinition
    {
        public LookupChiNhanh()
        {
            Label = "Chi nhánh";
            ColumnHeaders = "Mã chi nhánh|Tên chi nhánh";
            ColumnWidths = "200|400";

            FetchTable = () =>
                Db.ReadTable(
                    "EXEC S00S_GetCodeNhame_ChiNhanh @lang", new { lang = CurrentUser.Language });

            ConfigureCombo = cbo =>
            {
                // Outside a grid no selection handler is attached.
                if (cbo.CurrentGrid != null)
                    cbo.OnSelectedItem = row =>
                    {
                        if (row != null)
                            cbo.CurrentGrid.Editor.Text =
                                CoreCols.GetString("Code", row);
                    };
            };
        }
    }
}
