/*
 * Lists active rows of dbo.LG_TuyenGH_INFO in a flat grid combo. Picking a row puts the code in
 * the edited cell and copies the name, NoiNhan and NoiGiao into the same grid row.
 */
using System.Data;
using TalriRo;
using PrineVo;
using Sydara.Lookups;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupGridTuyenGiaoHang : LookupDefinition
    {
        public LookupGridTuyenGiaoHang()
        {
            Label = "Tuyến giao hàng";
            MenuFormList = "lblGL_TuyenGH";
            ColumnHeaders = "Mã Tuyến GH|Tên Tuyến GH";
            ColumnWidths = "";

            FetchTable = () => Db.QueryReturnTable(@"SELECT Code=MaTuyenGH,Name=TenTuyenGH_V,NoiNhan,NoiGiao FROM dbo.LG_TuyenGH_INFO WHERE ISNULL(Huy,0)=0");

            ConfigureFlatGridCombo = (cbo) => cbo.aaInsertRowNull = true;

            OnFlatGridSelect = (cbo, row) =>
            {
                // With no row or no grid the cell stays as it was.
                if (row == null) return;
                var g = cbo.CurrentGridData;
                if (g == null) return;

                g.EditorText = CoreCols.GetString("Code", row);
                // The name is written to the column TennTuyenGH, spelled as it stands.
                CoreCols.SetValue("TennTuyenGH", g, CoreCols.GetString("Name", row));
                CoreCols.SetValue("NoiNhan", g, CoreCols.GetString("NoiNhan", row));
                CoreCols.SetValue("NoiGiao", g, CoreCols.GetString("NoiGiao", row));
            };
        }
    }
}
