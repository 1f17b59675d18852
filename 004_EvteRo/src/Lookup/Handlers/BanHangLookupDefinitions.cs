/*
 * Sets up a grid combo, in either SydaraComboBox or FlatGridComboEditor form: inside a grid, a
 * picked row's Code becomes the grid editor text, and outside one aaInsertRowNull is set instead.
 */
using System.Data;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    static class BanHangLookupDefinitions
    {
        internal static void ConfigureGridOrNull(SydaraComboBox cbo)
        {
            if (cbo.CurrentGridData != null)
                cbo.OnSelectedItem = row => cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
            else
                cbo.aaInsertRowNull = true;
        }

        /// <summary>
        /// Same steps as the overload above, so change both together.
        /// </summary>
        internal static void ConfigureGridOrNull(FlatGridComboEditor cbo)
        {
            if (cbo.CurrentGridData != null)
                cbo.OnSelectedItem = row => cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
            else
                cbo.aaInsertRowNull = true;
        }
    }
}
