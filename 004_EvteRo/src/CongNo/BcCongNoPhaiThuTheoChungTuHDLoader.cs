/*
 * Sets up the receivables-by-document report on procedure S10S_BC_CongNoPhaiThu_TheoChungTuHD. It
 * filters by customer, contract, document number and invoice number, and subtotals invoice amount,
 * paid and remaining.
 */
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using PrineVo.Utils;
using EvteRo.Pos_BanHang;
using FontAwesome.Sharp;
using System.Data;

namespace EvteRo.CongNo
{
    [MenuForm("lbl3_CongNoPhaiThuPQT", "S10F_BC_CongNoPhaiThuTheoChungTuHD")]
    public class BcCongNoPhaiThuTheoChungTuHDLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_CongNoPhaiThu_TheoChungTuHD")
                .WithSystemParam()
                .WithSubTotalCols("SoTienHD", "DaThanhToan", "ConLai")
                .AddHidden("TypeBC", SqlDbType.Int, 0)
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .ComboHopDong("MaHopDong", "Hợp đồng", "")
                .AddTextbox("SoPhieuNhap", "Số chứng từ", SqlDbType.NVarChar)
                .AddTextbox("SoHoaDon", "Số hóa đơn", SqlDbType.NVarChar)
                .AddComboInt("HienthiHDdaTT", "", 0, () =>
                {
                    // The display choice offers code 0 for all invoices and code 1 for fully paid
                    // ones, and the default selects 0.
                    return DbFuncs.DtCodeName("0", "Toàn bộ hóa đơn", "1", "HĐ đã thanh toán xong");
                }).WithDefaultValue("HienthiHDdaTT", "0")
                .WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDouble)
                ;
        }
    }
}
