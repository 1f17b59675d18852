/*
 * Defines a lookup that points the combo at LookupSalesPerson. Selecting a row writes its Code
 * into the grid editor, and for a non-null row it also copies SalesSupervisorID into the grid row.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupSalespersonAssignment : LookupDefinition
    {
        public LookupSalespersonAssignment()
        {
            ConfigureCombo = cbo =>
            {
                cbo.LookupKey = typeof(LookupSalesPerson);

                cbo.OnSelectedItem = row =>
                {
                    var grid = cbo.CurrentGrid;
                    grid.EditorText =
                        CoreCols.GetString("Code", row);

                    // Only the SalesSupervisorID copy is guarded by the null check.
                    if (row != null)
                        CoreCols.SetValue("SalesSupervisorID", grid,
                            row["SalesSupervisorID"]);
                };
            };
        }
    }
}
