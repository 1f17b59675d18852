/*
 * Lists projects from S00T_DMCongTrinh with SuDung=1. Editing the list is gated on
 * PosThietLap.IsQLDuAn. In a grid, a selection fills the code and the TenDA column, then starts
 * editing just left of TongTien.
 */
using System;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using CoreCols = TalriRo.CoreCols;
using Sydara.Lookups;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupDuAn : LookupDefinition
    {
        public LookupDuAn()
        {
            Label = "Dự án";

            // A filter such as "%AB%" matches MaCT "AB" exactly after its % signs are stripped,
            // and it also matches any code or name containing AB through LIKE.
            SQL = @"select Code=MaCT, [Name]=TenCT, DiaChiCT from dbo.S00T_DMCongTrinh where SuDung = 1 
and (@strFilter = '' or MaCT = REPLACE(@strFilter, '%', '') or MaCT like @strFilter or TenCT like @strFilter)";

            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                cbo.AllowEdit = PosThietLap.IsQLDuAn;

                if (cbo.CurrentGrid != null)
                {
                    cbo.OnSelectedItem = dr =>
                    {
                        var g = cbo.CurrentGrid;
                        if (dr != null)
                        {
                            var c = Convert.ToString(CoreCols.GetString("Code", dr));
                            g.EditorText = c;
                            g.SetValue("TenDA", CoreCols.GetString("Name", dr));
                            // Editing starts at the column index before TongTien; for example, if
                            // TongTien is at index 6, editing starts at column 5.
                            g.StartEditing(g.Row, g.Cols["TongTien"].Index - 1);
                        }
                    };
                }
            };
        }
    }
}
