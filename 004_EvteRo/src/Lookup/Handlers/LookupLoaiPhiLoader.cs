/*
 * Defines the cost classification lookup from SysList.cboPhanLoaiPhi in two headed columns.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo.Core.DataFuncs;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupLoaiPhiLoader : LookupDefinition
    {
        public LookupLoaiPhiLoader()
        {
            FetchTable = SysList.cboPhanLoaiPhi;
            ColumnHeaders = "Loại|Phân loại";
            ColumnWidths = "150|250";

            // The handler is attached whether or not the combo sits in a grid, and it writes the
            // row's Code into the current grid's editor.
            ConfigureCombo = cbo =>
                cbo.OnSelectedItem = row =>
                    cbo.CurrentGrid.EditorText = CoreCols.GetString("Code", row);
        }
    }
}
