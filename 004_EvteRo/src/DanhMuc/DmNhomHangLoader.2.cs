/*
 * Configures the goods-group tree editor over S00T_NhomHang, with MaNhomCha as the parent of
 * MaNhom and TenNhom_V as the label. Child counts come from DanhMucs.CountNhomHang, and the
 * parent, MoHinhGia and WarehouseID columns are edited through lookups.
 */
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Reports;
using System.Data;
using WelteRex;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrineVo.Core;
using TalriRo;
using PrineVo.Core.DataFuncs;
using PrineVo.Controls;
using TalriRo;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS003_NhomHH", "S00F_NhomHang")]
    public class DmNhomHangLoader : DmTreeLoader
    {
        protected override ActionDMItem Item
        {
            get
            {
                // WarehouseID uses the same LookupKho editor that the warehouse tree uses for its
                // parent column.
                return Tree("S00F_NhomHang", "S00T_NhomHang", "")
                        .WithColID("MaNhom")
                        .WithSQL("select * from dbo.S00T_NhomHang order by MaNhom")
                        .WithTreeCols("MaNhomCha", "MaNhom", "TenNhom_V")
                        .WithTreeCountChild((g) => DanhMucs.CountNhomHang(CoreCols.GetString("MaNhom",g))) //MaNhom
                       .WithComboEditor("MaNhomCha", "LookupNhomHang")
                        .WithComboEditor("MoHinhGia", nameof(EvteRo.Lookup.Handlers.LookupMoHinhGia))
                        .WithComboEditor("WarehouseID", "LookupKho");
            }
        }

    }
    
}
