/*
 * Builds a department combo from a direct query that lists only leaf departments. Inside a grid,
 * picking a row writes its code into the editor, copies the name into TenBoPhan and moves editing
 * on to TongTien.
 */
using System;
using System.Data;

using System.Linq;
using System.Text;
using PrineVo;
using Sydara.Lookup;
using PrineVo.Controls; using TalriRo;

namespace EvteRo.Lookup.Handlers
{
    class BoPhanLookup : SydaraLookup

    {
        protected override string MenuFormList => "lblS005_BoPhan";

        public bool aaInsertRowNull { get; set; }
        public override Action<SydaraComboBox>? ConfigureCombo => (cbo) =>
        {
            cbo.WithFetchTable(new Func<DataTable>(GetCodeName_BoPhan));
            cbo.WithHeaderWidth("Mã bộ phận|Tên bộ phận", "200|400");

            // Outside a grid the combo only gets aaInsertRowNull; in a grid the selection handler
            // is attached instead.
            if (cbo.CurrentGrid is null)
            {
                cbo.aaInsertRowNull = true;
            }
            else
            {
                cbo.OnSelectedItem = (dr) =>
                {

                    var grid = cbo.CurrentGrid;

                    grid.Editor.Text = CoreCols.GetString("Code", dr);


                    CoreCols.SetValue("TenBoPhan", grid, CoreCols.GetString("Name", dr));

                    // Editing jumps to TongTien right after the name is filled, so the next input
                    // goes to that column.
                    grid.StartEditCol("TongTien");
                };
            }
        };
        private static DataTable GetCodeName_BoPhan()
        {
            var lg = CurrentUser.Language;

            // Single quotes in the language code are doubled before it is spliced into the text.
            // 'v' selects TenBoPhan_V, and any other value, including a null language (which
            // becomes ''), selects TenBoPhan_E. The NOT IN subquery drops every department named
            // as some row's BPCha, so parents are excluded.
            var result = Db.QueryReturnTable(@"SELECT 'Code' = MaBoPhan ,'Name' = CASE WHEN '" + lg?.Replace("'", "''") + @"' = 'v' THEN TenBoPhan_V ELSE TenBoPhan_E END 
FROM dbo.S00T_BoPhan 
WHERE MaBoPhan NOT IN  (SELECT DISTINCT BPCha  FROM dbo.S00T_BoPhan WHERE ISNULL(BPCha,'')<>'')");

            return result;
        }
    }





}
