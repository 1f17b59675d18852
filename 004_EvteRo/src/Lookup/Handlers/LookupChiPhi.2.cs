/*
 * Defines a cost lookup over every S00T_ChiPhi row. Inside a grid, selecting a row fills the code
 * and name columns and then moves editing on to BoPhan.
 */
using System.Data;
using CoreCols = TalriRo.CoreCols;
using Sydara.Lookups;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupChiPhi : LookupDefinition
    {
        public LookupChiPhi()
        {
            Label = "Chi phí";
            SQL = "select Code=MaPhi,[Name]=TenPhi_V,LoaiPhi from dbo.S00T_ChiPhi";
            ColumnHeaders = "Mã phí|Tên phí";
            ColumnWidths = "200|450";
            MenuFormList = "lblS006_DMPhi";
            ConfigureCombo = cbo =>
            {
                if (cbo.CurrentGrid != null) cbo.OnSelectedItem = row =>
                {
                    var g = cbo.CurrentGrid;
                    g.EditorText = CoreCols.GetString("Code", row);
                    CoreCols.SetValue("TenPhi", g, CoreCols.GetString("Name", row));
                    // TenPhi and Field2 both receive the same Name value.
                    CoreCols.SetValue("Field2", g, CoreCols.GetString("Name", row));
                    // Editing moves to BoPhan only after the name columns are filled.
                    g.StartEditCol("BoPhan");
                };
            };
        }
    }
}
