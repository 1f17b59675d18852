/*
 * Builds a receivables-by-document report filtered by customer, contract, document number and
 * invoice number. A hidden TypeBC parameter is fixed at 0. Totals are shown for invoice amount,
 * amount paid and amount remaining, and double-clicking opens the document through a shared
 * handler.
 */
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using EvteRo;
using EvteRo.Core;
using FontAwesome.Sharp;
using System.Data;
using System.Windows.Forms;
using static PrineVo.ApiResult;

namespace EvteRo.CongNo
{
	[MenuForm(caption: "lbl3_CongNoPhaiThuPQT", name: "S10F_BC_CongNoPhaiThuTheoChungTuHD")]
	public class BcCongNoPhaiThuTheoChungTuHDLoader: BaoCaoLoader
	{
		protected override void ReportDef(ReportDef report)
		{
			report
				.WithStore("S10S_BC_CongNoPhaiThu_TheoChungTuHD")
				.WithSystemParam(addForm: true, addStatusbar: true, addCloseESC: true)
				.WithSubTotalCols("SoTienHD", "DaThanhToan", "ConLai")
				.WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDouble)
				.AddHidden("TypeBC", System.Data.SqlDbType.Int, 0)
				.ComboMaKH("MaKH", "Khách hàng")
				.ComboHopDong("MaHopDong", "Hợp đồng", "")
				.AddTextbox("SoPhieuNhap", "Số chứng từ")
				.AddTextbox("SoHoaDon", "Số hóa đơn")
				.AddComboInt("HienthiHDdaTT", "", 0, () => DbFuncs.DtCodeName("0", "Toàn bộ hóa đơn", "1", "HĐ đã thanh toán xong"), SqlDbType.Int)
				.WithDefaultValue("HienthiHDdaTT", "0")
			;
		}
	}
}
