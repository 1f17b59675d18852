/*
 * Builds a receivables summary report by customer and contract, with totals for the opening,
 * increase, decrease and closing columns. Double-clicking a row hands it to the shared handler
 * that opens the contract detail view.
 */
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using EvteRo;
using System.Windows.Forms;

namespace EvteRo.CongNo
{
	[MenuForm(caption: "lbl3_CongNoPhaiThuTHDA", name: "S10F_BC_CongNoPhaiThuChoDA")]
	public class BcCongNoPhaiThuChoDALoader: BaoCaoLoader
	{
		protected override void ReportDef(ReportDef report)
		{
			report
				.WithStore("S10S_BC_CongNoPhaiThu_HopDong")
				.WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK")
				.WithSystemParam()
				.WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowCongNoPhaiThuChiTietDA)
				.ComboDoiTuong("MaKH", "Khách hàng")
				.ComboHopDong("MaHopDong", "Hợp đồng", "")
			;
		}
	}
}
