/*
 * Configures the customer-group tree editor over S00T_NhomKH, with MaNhomCha as the parent of
 * MaNhom. Child counts use the statically imported GetString with DanhMucs.CountNhomKH, and MaTien
 * defaults to VND. The sales channel, segment, origin, supervisor and salesperson columns are
 * edited through lookups.
 */
using TalriRo.Dynamics;
using TalriRo;
using PrineVo;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;
using PrineVo.Controls;
using static PrineVo.Views;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using static TalriRo.CoreCols;
using static EvteRo.Cols;
using EvteRo.Lookup.Handlers;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS004_NhomKH", "S00F_NhomKH")]
    public class DmNhomKhLoader : DmTreeLoader
    {
        protected override ActionDMItem Item
        {
            get
            {
                // Most combo editors name their lookup as a string. LookupNhanVien and
                // LookupSalespersonAssignment go through nameof, so renaming those handler types
                // is checked at compile time.
                return Tree("S00F_NhomKH", "S00T_NhomKH", "")
                    .WithColID("MaNhom")
                    .WithSQL("select * from dbo.S00T_NhomKH order by MaNhom")
                    .WithTreeCols("MaNhomCha", "MaNhom", "TenNhom_V")
                    .WithTreeCountChild((g) => DanhMucs.CountNhomKH(GetString("MaNhom",g))) //MaNhom
                    .WithComboEditor("MaNhomCha", "LookupNhomKhachHang")
                    .WithComboEditor("MaKHTT", "LookupKHTT")
                    .WithComboEditor("MaTien", "LookupTyGia")
                    .WithDfValue("MaTien", "VND") 
                    .WithComboEditor("SalesChannelID", "LookupSalesChannel")
                     .WithComboEditor("SalesSegmentID", "LookupSalesSegment")
                      .WithComboEditor("SalesOriginID", "LookupSalesOrigin")
                      .WithComboEditor("SalesSupervisorID", nameof(LookupNhanVien))
                      .WithComboEditor("SalespersonID", nameof(LookupSalespersonAssignment));
            }
        }
    }
}
