/*
 * Fills a combo from stored procedure S00S_GetCodeNhame_NhomKH with argument 'v', bound to the
 * SyncNhomKhachHang adapter. In a grid, picking a row copies its Code into the editor text and
 * into MaNhom, and its Name into TenNhom.
 */
using Sydara.Lookups;
using TalriRo;
using WelteRex;
using PrineVo;
using EvteRo.DataSync;
using System.Data;
using System.Windows.Forms;
using System.Text;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupNhomKhachHang : LookupDefinition
    {
        public LookupNhomKhachHang()
        {
            Label = "Nhóm khách hàng";
            MenuFormList = "lblS004_NhomKH";
            FetchTable = () => Db.QueryReturnTable("S00S_GetCodeNhame_NhomKH 'v'");
            ConfigureCombo = cbo =>
            {
                cbo.BindAdapter(SyncNhomKhachHang.Self);
                cbo.aaInsertRowNull = true;
                if (cbo.CurrentGrid != null)
                    cbo.OnSelectedItem = (row) =>
                    {
                        // A null selection returns before touching the grid, so MaNhom and TenNhom
                        // keep their values.
                        if (row == null)
                            return;
                        var g = cbo.CurrentGrid;
                        g.EditorText = CoreCols.GetString("Code", row);
                        CoreCols.SetValue("MaNhom", g, CoreCols.GetString("Code", row));
                        CoreCols.SetValue("TenNhom", g, CoreCols.GetString("Name", row));
                    };
            };
        }
    }
}
