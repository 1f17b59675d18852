/*
 * Lookup over S00T_KeHoacTT rows whose LoaiKHTT is 'DM', fetched by a custom query in the user's
 * language, returning code, name and a day count. In grid mode, both combo types write the chosen
 * code into the cell and copy the day count into DebtLimitDay.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using System.Data;
using System.Linq;
namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupKHTT : LookupDefinition
    {
        public LookupKHTT() {
            Label = "Đ.Khoản TT";
            FetchTable = delegate
            {
                // TenKHTT_V is returned when @lang is 'v', and TenKHTT_E for any other language
                // value.
                return Db.FetchTable("select Code=MaKHTT,[Name]=case when @lang='v' then TenKHTT_V else TenKHTT_E end,SoNgayTT from dbo.S00T_KeHoacTT where LoaiKHTT='DM'", new object[]
                {
                    "@lang",
                    SqlDbType.NVarChar,
                    CurrentUser.Language
                });
            };
            ConfigureForm = delegate(SydaraComboBox cbo)
            {
                // An empty row is enabled, and the handler below checks for a null row before
                // reading SoNgayTT.
                cbo.aaInsertRowNull = true;
                if (cbo.CurrentGridData != null) cbo.OnSelectedItem = delegate (DataRow row)
                {
                    IGridData currentGridData = cbo.CurrentGridData;
                    currentGridData.EditorText = CoreCols.GetString("Code", row);
                    // EditorText is set before the null check, but DebtLimitDay is written only
                    // when a row exists. The 0 passed to GetInt is its fallback, so an unreadable
                    // SoNgayTT gives DebtLimitDay 0.
                    if (row != null) CoreCols.SetValue("DebtLimitDay", currentGridData, (object)CoreCols.GetInt("SoNgayTT", row, 0));
                };
            };
            ConfigureFlatGridCombo = delegate(FlatGridComboEditor cbo)
            {
                cbo.aaInsertRowNull = true;
                if (cbo.CurrentGridData != null) cbo.OnSelectedItem = delegate(DataRow row)
                {
                    IGridData currentGridData = cbo.CurrentGridData;
                    currentGridData.EditorText = CoreCols.GetString("Code", row);
                    if (row != null) CoreCols.SetValue("DebtLimitDay", currentGridData, (object)CoreCols.GetInt("SoNgayTT", row, 0));
                };
            };
        }
    }
}
