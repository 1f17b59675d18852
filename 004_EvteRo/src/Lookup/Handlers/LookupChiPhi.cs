/*
 * Defines the fee lookup, a catalog query that returns each fee's code and name. When the combo
 * edits a grid cell, a selection handler copies the chosen fee into that row. The form combo and
 * the flat-grid combo get the same handler.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using System.Data;
using System.Linq;
namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupChiPhi : LookupDefinition
    {
        public LookupChiPhi() {
            Label = "Chi phí";
            // MaPhi and TenPhi_V are aliased to Code and Name, which the handlers read back.
            // LoaiPhi is fetched, but only two headers and widths are given.
            SQL = "select Code=MaPhi,[Name]=TenPhi_V,LoaiPhi from dbo.S00T_ChiPhi";
            ColumnHeaders = "Mã phí|Tên phí";
            ColumnWidths = "200|450";
            MenuFormList = "lblS006_DMPhi";
            ConfigureForm = delegate(SydaraComboBox cbo)
            {
                // The handler is attached only if a grid row is present when the combo is
                // configured.
                if (cbo.CurrentGridData != null) cbo.OnSelectedItem = delegate(DataRow row)
                {
                    IGridData currentGridData = cbo.CurrentGridData;
                    currentGridData.EditorText = CoreCols.GetString("Code", row);
                    CoreCols.SetValue("TenPhi", currentGridData, (object)CoreCols.GetString("Name", row));
                    CoreCols.SetValue("Field2", currentGridData, (object)CoreCols.GetString("Name", row));
                    // The name is written to both TenPhi and Field2 before editing moves on to the
                    // BoPhan column.
                    currentGridData.StartEditCol("BoPhan");
                };
            };
            ConfigureFlatGridCombo = delegate(FlatGridComboEditor cbo)
            {
                if (cbo.CurrentGridData != null) cbo.OnSelectedItem = delegate(DataRow row)
                {
                    IGridData currentGridData = cbo.CurrentGridData;
                    currentGridData.EditorText = CoreCols.GetString("Code", row);
                    CoreCols.SetValue("TenPhi", currentGridData, (object)CoreCols.GetString("Name", row));
                    CoreCols.SetValue("Field2", currentGridData, (object)CoreCols.GetString("Name", row));
                    currentGridData.StartEditCol("BoPhan");
                };
            };
        }
    }
}
