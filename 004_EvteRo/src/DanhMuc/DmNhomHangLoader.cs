/*
 * Defines the S00T_NhomHang product-group tree list, keyed by MaNhom under MaNhomCha. Child counts
 * come from DanhMucs.CountNhomHang, and combo editors are set for the parent, MoHinhGia and
 * WarehouseID.
 */
using PrineVo;
using System.Data;
using System.Linq;
using System.Text;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS003_NhomHH", "S00F_NhomHang")]
    public class DmNhomHangLoader: DmTreeLoader
    {
        protected override ActionDMItem Item => Tree("S00F_NhomHang", "S00T_NhomHang", "")
                            .WithColID("MaNhom")
                            .WithSQL(@"select * from dbo.S00T_NhomHang order by MaNhom")
                            .WithTreeCols("MaNhomCha", "MaNhom", "TenNhom_V")
                            .WithTreeCountChild((g) => DanhMucs.CountNhomHang(g.GetString("MaNhom")))
                            .WithComboEditor("MaNhomCha", "LookupNhomHang")
                            .WithComboEditor("MoHinhGia", "LookupMoHinhGiaLoader")
                            .WithComboEditor("WarehouseID", "LookupKho");
    }
}
