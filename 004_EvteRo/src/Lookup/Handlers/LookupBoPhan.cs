/*
 * Defines the department lookup. Its rows come from the department table, with the name column
 * chosen by the user's language. When the combo sits in a grid, choosing a row fills the code and
 * name cells and then moves editing to TongTien.
 */
using System.Data;
using C1.Win.C1FlexGrid;
using Sydara.Lookups;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupBoPhan : LookupDefinition
    {
        public LookupBoPhan()
        {
            Label = "Bộ phận";
            ValueField = "Code";
            DisplayField = "Name";
            ColumnNames = "Code|Name";
            ColumnHeaders = "Mã bộ phận|Tên bộ phận";
            ColumnWidths = "200|400";
            MenuFormList = "lblS005_BoPhan";

            FetchTable = Fetch;
            ConfigureCombo = Configure;
        }

        private static DataTable Fetch()
        {
            string lang = CurrentUser.Language;

            // Only departments that no other row names as its BPCha parent are returned, so parent
            // departments drop out. @lang 'v' picks TenBoPhan_V; any other value picks
            // TenBoPhan_E.
            return Db.ReadTable(
                @"SELECT Code=MaBoPhan, Name=CASE WHEN @lang='v' THEN TenBoPhan_V ELSE TenBoPhan_E END
FROM dbo.S00T_BoPhan
where MaBoPhan NOT IN (SELECT DISTINCT BPCha FROM dbo.S00T_BoPhan WHERE ISNULL(BPCha,'')<>'')",
                new { lang = lang });
        }

        private static void Configure(SydaraComboBox cbo)
        {
            if (cbo.CurrentGrid == null)
            {
                // Outside a grid the combo only gets aaInsertRowNull and no selection handler.
                cbo.aaInsertRowNull = true;
                return;
            }

            cbo.OnSelectedItem = row =>
            {
                var grid = cbo.CurrentGrid;
                grid.Editor.Text = CoreCols.GetString("Code", row);
                CoreCols.SetValue("TenBoPhan", grid, CoreCols.GetString("Name", row));
                // The editor text and TenBoPhan are written before editing jumps to TongTien.
                grid.StartEditCol("TongTien");
            };
        }
    }
}
