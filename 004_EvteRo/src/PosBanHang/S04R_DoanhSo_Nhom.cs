/*
 * Defines the sales-by-product-group report, whose menu entry, form and stored procedure all take
 * the class name, with quantity and amount subtotals.
 */
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using C1.Win.C1FlexGrid;

namespace EvteRo.PosBanHang
{
    [MenuForm("S04R_DoanhSo_Nhom", nameof(S04R_DoanhSo_Nhom), Title = "Doanh số theo nhóm hàng")]
    public class S04R_DoanhSo_Nhom : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore(nameof(S04R_DoanhSo_Nhom))
                .WithSystemParam(true, true, false, false)
                .WithSubTotalCols("SoLuong", "ThanhTien")
                .AddHidden("Type", System.Data.SqlDbType.Int, 0);
        }
    }
}
