/*
 * Builds a receivables report per invoice, filtered by customer, contract, document number and
 * invoice number. A hidden TypeBC is fixed at 0. The amount, paid and remaining columns get
 * subtotals. Double-clicking a row opens the document.
 */
using System.Windows.Forms;
using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.CongNo
{
    [MenuForm("lbl3_CongNoPhaiThuPQT", "S10F_BC_CongNoPhaiThuTheoChungTuHD")]
    public class BcCongNoPhaiThuTheoChungTuHDLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_CongNoPhaiThu_TheoChungTuHD")
                .WithSystemParam()
                .WithSubTotalCols("SoTienHD", "DaThanhToan", "ConLai")
                .WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDouble)
                .AddHidden("TypeBC", SqlDbType.Int, 0)
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .ComboHopDong("MaHopDong", "Hợp đồng", "")
                .AddTextbox("SoPhieuNhap", "Số chứng từ", SqlDbType.NVarChar, "")
                .AddTextbox("SoHoaDon", "Số hóa đơn", SqlDbType.NVarChar, "")
                .AddComboInt(
                    "HienthiHDdaTT", "",
                    0,
                    () => DbFuncs.DtCodeName(
                        "0", "Toàn bộ hóa đơn",
                        "1", "HĐ đã thanh toán xong"
                    ),
                    SqlDbType.Int
                ).WithDefaultValue("HienthiHDdaTT", "0");
        }
    }
}
