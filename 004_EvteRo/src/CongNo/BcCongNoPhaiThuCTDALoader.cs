/*
 * Builds a receivables report filtered by customer and contract, with four summary blocks: opening
 * balance, increases, decreases and closing balance. A scalar database function computes the
 * opening balance from the two filters and the report's start date. The two movement blocks sum
 * grid columns. The closing block reads the other three blocks by caption.
 */
using TalriRo;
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
using static PrineVo.Gen;

namespace EvteRo.CongNo
{
	[MenuForm(caption: "lbl3_CongNoPhaiThuCTDA", name: "S10F_BC_CongNoPhaiThuChiTietDA")]
	public class BcCongNoPhaiThuCTDALoader : BaoCaoLoader
	{
		protected override void ReportDef(ReportDef report)
		{
			report
				.WithStore("S10S_BC_CongNoPhaiThuChiTiet_HopDong")
				.WithSystemParam(addForm: true, addStatusbar: true, addCloseESC: true)
				.ComboDoiTuong("MaKH", "Khách hàng")
				.ComboHopDong("MaHopDong", "Hợp đồng", "")
				.WithSubTotalCols("PSTang", "PSGiam")
				.WithSummaryBlock("Đầu kỳ", "Blue", form =>
				{
					var makh = form.GetFilterString("MaKH");
					var mahd = form.GetFilterString("MaHopDong");
					var ngaybd = report.getTuNgay();
					var queryDK = "select dbo.S10F_LayCongNoDK_PhaiThu_HopDong(@MaKH, @MaHopDong, @NgayBD)";
					// Filters with no value are sent as empty strings rather than null. The start
					// date goes in as yyyy-MM-dd text through an NVarChar parameter.
					var dtDK = Db.QueryReturnTable(queryDK,
						"@MaKH", SqlDbType.NVarChar, makh ?? "",
						"@MaHopDong", SqlDbType.NVarChar, mahd ?? "",
						"@NgayBD", SqlDbType.NVarChar, ngaybd.ToString("yyyy-MM-dd"));
					// If the function returns no row, the block shows 0 instead of indexing an
					// empty table.
					if (dtDK.Rows.Count > 0)
						return Fields.ToDouble(dtDK.Rows[0][0]);
					else
						return 0.0;
				}, "N0", IconChar.Calendar)
				.WithSummaryBlock("PS tăng", "Green", form => DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSTang"), "N0", IconChar.Download)
				.WithSummaryBlock("PS giảm", "Orange", form => DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSGiam"), "N0", IconChar.Upload)
				.WithSummaryBlock("Cuối kỳ", "Green", form =>
				{
					// Blocks are looked up by caption, so these strings must match the captions
					// declared above exactly. The casts unbox each value as double. For example,
					// 100 + 40 - 25 gives 115.
					var dauky = (double)form.GetSummaryValue("Đầu kỳ");
					var psTang = (double)form.GetSummaryValue("PS tăng");
					var psGiam = (double)form.GetSummaryValue("PS giảm");
					return dauky + psTang - psGiam;
				}, "N0", IconChar.Box)
			;
		}
	}
}
