/*
 * Defines the project lookup, which reads active rows from S00T_DMCongTrinh and exposes MaCT as
 * Code and TenCT as Name. The form combo and the flat-grid combo get the same setup. Each allows a
 * blank row, and editing is allowed only when PosThietLap.IsQLDuAn is on. When the combo sits in a
 * grid, picking a row writes the code into the editor and the name into TenDA, then moves editing
 * to TongTien. Picking the blank row empties both.
 */
#region

using TalriRo;
using PrineVo;
using System;
using System.Data;

#endregion

namespace EvteRo.Lookup.Handlers;

/// <summary>
/// Lookup dự án (công trình).
/// Khi chọn dự án tự động gán TenDA vào dòng hiện tại (Form lẫn FlatGrid).
/// </summary>
public sealed class LookupDuAn : Sydara.Lookups.LookupDefinition
{
    public LookupDuAn()
    {
        Label = "Dự án";
        // An empty @strFilter returns every active project. Otherwise a row matches on the exact
        // code with '%' stripped, or on LIKE against code or name; for example, "%A1%" matches
        // code "A1" exactly and any code or name containing A1.
        SQL = @"select Code=MaCT, [Name]=TenCT, DiaChiCT from dbo.S00T_DMCongTrinh where SuDung = 1
and (@strFilter = '' or MaCT = REPLACE(@strFilter, '%', '') or MaCT like @strFilter or TenCT like @strFilter)";
        ConfigureForm = cbo =>
        {
            cbo.aaInsertRowNull = true;
            cbo.AllowEdit = PosThietLap.IsQLDuAn;
            // The selection handler is attached only when the combo is bound to grid data; a
            // standalone combo keeps its default selection behaviour.
            if (cbo.CurrentGridData != null)
            {
                cbo.OnSelectedItem = (dr) =>
                {
                    var grid = cbo.CurrentGridData;
                    if (dr != null)
                    {
                        var value = Convert.ToString(CoreCols.GetString("Code", dr));
                        grid.EditorText = value;
                        grid.SetValue("TenDA", CoreCols.GetString("Name", dr));
                        // Editing moves to TongTien only after both values are written.
                        grid.StartEditCol("TongTien");
                    }
                    else
                    {
                        grid.EditorText = string.Empty;
                        grid.SetValue("TenDA", string.Empty);
                    }
                };
            }
        };
        // This repeats the form setup line for line; a change to one must be copied to the other
        // so both hosts behave the same.
        ConfigureFlatGridCombo = cbo =>
        {
            cbo.aaInsertRowNull = true;
            cbo.AllowEdit = PosThietLap.IsQLDuAn;
            if (cbo.CurrentGridData != null)
            {
                cbo.OnSelectedItem = (dr) =>
                {
                    var grid = cbo.CurrentGridData;
                    if (dr != null)
                    {
                        var value = Convert.ToString(CoreCols.GetString("Code", dr));
                        grid.EditorText = value;
                        grid.SetValue("TenDA", CoreCols.GetString("Name", dr));
                        grid.StartEditCol("TongTien");
                    }
                    else
                    {
                        grid.EditorText = string.Empty;
                        grid.SetValue("TenDA", string.Empty);
                    }
                };
            }
        };
    }
}
