/*
 * Lists payment-term templates with LoaiKHTT 'DM', showing names in the user's language. In a
 * grid, a selection writes the code and copies SoNgayTT into DebtLimitDay.
 */
using System;
using System.Data;
using CoreCols = TalriRo.CoreCols;
using Sydara.Lookups;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupKHTT : LookupDefinition
    {
        public LookupKHTT()
        {
            Label = "Đ.Khoản TT";
            FetchTable = () =>
            {
                // A language of "v" in any letter case selects TenKHTT_V; every other value
                // selects TenKHTT_E.
                var tenCot = string.Equals(CurrentUser.Language, "v", StringComparison.OrdinalIgnoreCase) ? "TenKHTT_V" : "TenKHTT_E";
                return Db.QueryReturnTable(@"select Code=MaKHTT,[Name]=" + tenCot + ",SoNgayTT from dbo.S00T_KeHoacTT where LoaiKHTT='DM'");
            };
            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                if (cbo.CurrentGrid != null) cbo.OnSelectedItem = row =>
                {
                    var g = cbo.CurrentGrid;
                    g.EditorText = CoreCols.GetString("Code", row);
                    // DebtLimitDay is written only for a real row, with GetInt given 0 as its last
                    // argument.
                    if (row != null) CoreCols.SetValue("DebtLimitDay", g, CoreCols.GetInt("SoNgayTT", row, 0));
                };
            };
        }
    }
}
