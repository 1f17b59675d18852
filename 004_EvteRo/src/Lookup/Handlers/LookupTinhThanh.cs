/*
 * Offers the non-cancelled provinces from S00T_TinhThanh as a Code/Name drop-down. When a row is
 * picked inside a grid, its code is copied into both the cell editor and the grid's MaTinh column.
 */
using C1.Win.C1FlexGrid;
using Sydara.Lookup;
using LookupAttribute = PrineVo.LookupAttribute;
using LookupColumnAttribute = PrineVo.LookupColumnAttribute;
using TalriRo;
using PrineVo;
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Lookup.handlers
{
    [Lookup()]
    class LookupTinhThanh : SydaraLookup
    {
         [LookupColumn("Mã tỉnh", 200)]
        public string Code { get; set; }

        [LookupColumn("Tên tỉnh", 450)]
        public string Name { get; set; }

        public static DataTable GetData_TinhThanh()
        {
            // ISNULL(Huy,0) = 0 keeps rows whose Huy flag is null or 0, so rows with no flag set
            // count as active.
            return Db.QueryReturnTable("SELECT Code = MaTinh,Name=TenTinh_V FROM dbo.S00T_TinhThanh WHERE ISNULL(Huy,0) = 0");
        }

        public override Action<SydaraComboBox> ConfigureCombo => delegate (SydaraComboBox cbo)
        {
            cbo.DataSource = GetData_TinhThanh();

            cbo.OnSelectedItem = new Action<System.Data.DataRow>(delegate (System.Data.DataRow dr)
            {
                AdaGrid grid = cbo.CurrentGrid;
                grid.EditorText =  CoreCols.GetString("Code", dr);
                // MaTinh receives grid.EditorText rather than a fresh read of dr, so the editor
                // and the column end up holding the same code.
                CoreCols.SetValue("MaTinh", grid, grid.EditorText);
            });

            PosLookups.TruyVanDMClick(cbo, typeof(DanhMuc.AllDmChungLoader));
        };
    }
}
