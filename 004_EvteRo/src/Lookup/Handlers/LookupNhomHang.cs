/*
 * Defines the product-group lookup. Its rows come from stored procedure S00S_GetCodeName_NhomHang,
 * called with the current user's language, and show Code and Name columns: Code is the stored
 * value and Name the shown text. Two Configure overloads, one for the form combo and one for the
 * flat-grid editor, add an empty row. When the combo is bound to grid data, they also copy the
 * chosen Code and Name into that row's MaNhom and TenNhom.
 */
using System.Data;
using TalriRo;
using PrineVo;
using PrineVo.Core;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>Lookup Nhóm hàng (mã/tên theo ngôn ngữ người dùng).</summary>
    public sealed class LookupNhomHang : Sydara.Lookups.LookupDefinition
    {
        public LookupNhomHang()
        {
            Label = "Nhóm hàng";
            ValueField = "Code";
            DisplayField = "Name";
            ColumnNames = "Code|Name";
            ColumnHeaders = "Mã nhóm|Tên nhóm";
            ColumnWidths = "200|400";
            MenuFormList = "lblS003_NhomHH";
            // The language is read when the lambda runs at fetch time, not when the constructor
            // runs, so a changed language is picked up on the next fetch.
            FetchTable = () => Db.FetchTable("S00S_GetCodeName_NhomHang", "@lang", SqlDbType.NVarChar, CurrentUser.Language);
            ConfigureForm = Configure;
            ConfigureFlatGridCombo = Configure;
        }

        private static void Configure(SydaraComboBox cbo)
        {
            cbo.aaInsertRowNull = true;
            // With no grid data at configure time, no selection handler is installed, so no
            // columns are copied for this combo.
            if (cbo.CurrentGridData == null) return;
            cbo.OnSelectedItem = delegate(DataRow row)
            {
                // A null row returns early, leaving EditorText, MaNhom and TenNhom as they were.
                if (row == null) return;
                // Grid data is read again at selection time, so the row that is current at that
                // moment gets the values.
                var gridData = cbo.CurrentGridData;
                gridData.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue("MaNhom", gridData, CoreCols.GetString("Code", row));
                CoreCols.SetValue("TenNhom", gridData, CoreCols.GetString("Name", row));
            };
        }

        private static void Configure(FlatGridComboEditor cbo)
        {
            cbo.aaInsertRowNull = true;
            if (cbo.CurrentGridData == null) return;
            cbo.OnSelectedItem = delegate(DataRow row)
            {
                if (row == null) return;
                var gridData = cbo.CurrentGridData;
                gridData.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue("MaNhom", gridData, CoreCols.GetString("Code", row));
                CoreCols.SetValue("TenNhom", gridData, CoreCols.GetString("Name", row));
            };
        }
    }
}
