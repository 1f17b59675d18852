/*
 * Defines the S00T_NhomKH customer-group tree list, keyed by MaNhom under MaNhomCha, with child
 * counts from DanhMucs.CountNhomKH. Most other columns get a named lookup combo editor, and MaTien
 * has a default value.
 */
using TalriRo;
using PrineVo;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;


namespace EvteRo.DanhMuc
{
    [MenuForm("lblS004_NhomKH", "S00F_NhomKH")]
    public class DmNhomKhLoader: DmTreeLoader
    {
        protected override ActionDMItem Item => Tree("S00F_NhomKH", "S00T_NhomKH", "")
                            .WithColID("MaNhom")
                            .WithSQL(@"select * from dbo.S00T_NhomKH order by MaNhom")
                            .WithTreeCols("MaNhomCha", "MaNhom", "TenNhom_V")
                            .WithTreeCountChild(g => DanhMucs.CountNhomKH(g.GetString("MaNhom")))
                            .WithComboEditor("MaNhomCha", "LookupNhomKhachHang")
                            .WithComboEditor("MaKHTT", "LookupKHTT")
                            .WithComboEditor("MaTien", "LookupTyGia")
                            .WithDfValue("MaTien", "VND")
                            .WithComboEditor("SalesChannelID", "LookupSalesChannel")
                            .WithComboEditor("SalesSegmentID", "LookupSalesSegment")
                            .WithComboEditor("SalesOriginID", "LookupSalesOrigin")
                            .WithComboEditor("SalesSupervisorID", "LookupNhanVien")
                            .WithComboEditor("SalespersonID", "LookupSalespersonAssignment");
    }
}
