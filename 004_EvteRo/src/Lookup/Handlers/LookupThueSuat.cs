/*
 * Defines the tax-rate lookup, fetched from S00S_GetCodeNhame_ThueSuat in the user's language,
 * with Code as the tax code and Name as the rate. The form and flat-grid combos get matching
 * Configure overloads. When bound to grid data, picking a row writes the code into the editor and
 * ThueSuat, and the name into TyleThue and TyLeVAT. The row's tax amount is recomputed into both
 * TienThue and TienVAT.
 */
#region

using TalriRo;
using PrineVo;
using System.Data;

#endregion

namespace EvteRo.Lookup.Handlers;

/// <summary>
/// Lookup thuế suất (mã thuế).
/// </summary>
public sealed class LookupThueSuat : Sydara.Lookups.LookupDefinition
{
    public LookupThueSuat()
    {
        Label = "Thuế suất";
        ValueField = "Code";
        DisplayField = "Name";
        ColumnNames = "Code|Name";
        ColumnHeaders = "Mã thuế|Tỷ lệ";
        ColumnWidths = "200|450";
        MenuFormList = "lblS008_DMThueSuat";
        FetchTable = () => Db.FetchTable("S00S_GetCodeNhame_ThueSuat", "@lang", SqlDbType.NVarChar, CurrentUser.Language);
        // The compiler picks the SydaraComboBox overload here and the FlatGridComboEditor overload
        // on the next line, by delegate type.
        ConfigureForm = Configure;
        ConfigureFlatGridCombo = Configure;
    }

    private static void Configure(PrineVo.SydaraComboBox cbo)
    {
        // Outside a grid no handler is attached.
        if (cbo.CurrentGridData == null) return;
        cbo.OnSelectedItem = (row) =>
        {
            // Clearing the selection leaves the existing tax columns unchanged.
            if (row == null) return;
            var grid = cbo.CurrentGridData;
            grid.EditorText = CoreCols.GetString("Code", row);
            CoreCols.SetValue("ThueSuat", grid, CoreCols.GetString("Code", row));
            CoreCols.SetValue("TyleThue", grid, CoreCols.GetString("Name", row));
            CoreCols.SetValue("TyLeVAT", grid, CoreCols.GetString("Name", row));
            // The amount is ThanhTienVC times Code read as a double, not Name; with ThanhTienVC
            // 200 and Code 0.1, tienThue is 20.
            var tienThue = CoreCols.GetDouble(Cols.ThanhTienVC, grid) * CoreCols.GetDouble("Code", row);
            CoreCols.SetValue("TienThue", grid, tienThue);
            CoreCols.SetValue("TienVAT", grid, tienThue);
        };
    }

    /// <summary>
    /// This mirrors the SydaraComboBox overload; both must change together.
    /// </summary>
    private static void Configure(FlatGridComboEditor cbo)
    {
        if (cbo.CurrentGridData == null) return;
        cbo.OnSelectedItem = (row) =>
        {
            if (row == null) return;
            var grid = cbo.CurrentGridData;
            grid.EditorText = CoreCols.GetString("Code", row);
            CoreCols.SetValue("ThueSuat", grid, CoreCols.GetString("Code", row));
            CoreCols.SetValue("TyleThue", grid, CoreCols.GetString("Name", row));
            CoreCols.SetValue("TyLeVAT", grid, CoreCols.GetString("Name", row));
            var tienThue = CoreCols.GetDouble(Cols.ThanhTienVC, grid) * CoreCols.GetDouble("Code", row);
            CoreCols.SetValue("TienThue", grid, tienThue);
            CoreCols.SetValue("TienVAT", grid, tienThue);
        };
    }
}
