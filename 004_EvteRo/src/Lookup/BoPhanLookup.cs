/*
 * Lists entries of dbo.S00T_BoPhan for a combo and, when the combo edits a grid cell, copies the
 * picked entry into that row. ConfigureCombo registers GetCodeName_BoPhan as the combo's fetch
 * function. Outside a grid it only turns on the blank row. Inside a grid the selection handler
 * writes the code into the editor, fills TenBoPhan and moves editing on to TongTien.
 */
using PrineVo.Core;
using PrineVo;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Text;
using Sydara.Lookup;
using LookupAttribute = PrineVo.LookupAttribute;
using LookupColumnAttribute = PrineVo.LookupColumnAttribute;
using TalriRo;

namespace EvteRo.Lookup
{
    [LookupAttribute]
    class BoPhanLookup : SydaraLookup
    {
        /// <summary>
        /// Headings and widths for the lookup's two columns; the property names match the Code and
        /// Name aliases the query returns.
        /// </summary>
        [LookupColumnAttribute("Mã phận", 200)]
        public string Code { get; set; }

        [LookupColumnAttribute("Tên bộ phận", 400)]
        public string Name { get; set; }

        protected override string MenuFormList
        {
            get
            {
                return "lblS005_BoPhan";
            }
        }
        public bool aaInsertRowNull { get; set; }
        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return delegate (SydaraComboBox cbo)
                {
                    cbo.WithFetchTable(GetCodeName_BoPhan);
                    if (cbo.CurrentGrid == null)
                    {
                        cbo.aaInsertRowNull = true;
                        return;
                    }
                    cbo.OnSelectedItem = delegate (DataRow dr)
                    {
                        AdaGrid grid = cbo.CurrentGrid;
                        grid.Editor.Text = TalriRo.CoreCols.GetString("Code", dr); 
                        CoreCols.SetValue("TenBoPhan", grid, CoreCols.GetString("Name", dr));
                        grid.StartEditCol("TongTien");
                    };
                };
            }
        }
         private static DataTable GetCodeName_BoPhan()
        {
            // Single quotes in the language are doubled because the value is spliced into the SQL
            // text, and a null language becomes an empty string.
            var ln = (CurrentUser.Language ?? "").Replace("'", "''");
            
                // With ln equal to v the query returns TenBoPhan_V; any other value, including
                // empty, returns TenBoPhan_E. Codes that appear as some row's non-empty BPCha are
                // excluded, so only rows that no other row names as its BPCha are listed.
                string sql = "SELECT 'Code' = MaBoPhan ,'Name' = CASE WHEN '" + ln + @"' = 'v' THEN TenBoPhan_V ELSE TenBoPhan_E END 
FROM dbo.S00T_BoPhan 
WHERE MaBoPhan NOT IN  (SELECT DISTINCT BPCha  FROM dbo.S00T_BoPhan WHERE ISNULL(BPCha,'')<>'')";

            return Db.QueryReturnTable(sql);
        }


    }
}
