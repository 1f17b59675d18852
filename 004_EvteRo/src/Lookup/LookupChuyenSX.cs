/*
 * Lookup editor that queries S06T_ChuyenSX directly during Setup and assigns the resulting table
 * to DataSource. Rows whose huy is set are excluded, and a null huy is treated as 0.
 */
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using PrineVo;
using PrineVo.Core;
using C1.Win.C1FlexGrid;
using System.Data;
using System.Linq;

namespace EvteRo.Lookup
{
    [LookupAttribute]
    public class LookupChuyenSX : LookupEditor
    {
        DataTable GetCodeName_ChuyenSX()
        {
            return Db.QueryReturnTable("SELECT Code = MaChuyen, Name = TenChuyen_V FROM S06T_ChuyenSX WHERE isnull(huy,0) = 0");
            
        }
        public override void Setup()
        {
            // The query runs right away during Setup, unlike LookupXuongSX, which hands its query
            // method to WithFetchTable. The list therefore holds the rows present at Setup time.
            cbo.DataSource = GetCodeName_ChuyenSX();
            cbo.WithBindColToGrid("TenChuyen", "Name");

            // The blank row is enabled only when the editor is hosted in a grid.
            if (cbo.CurrentGrid != null)
            {
                cbo.aaInsertRowNull = true;
            }
        }
    }
}
