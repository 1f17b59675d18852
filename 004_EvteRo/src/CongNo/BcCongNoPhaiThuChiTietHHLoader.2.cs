/*
 * Builds a receivables detail report for one customer, with four summary blocks that each return 0
 * while no customer is chosen. The opening balance comes from PosCongNo for the report's start
 * date. The movement blocks sum the grid's PSTang and PSGiam columns, and the closing block
 * combines the other three. On export and on the find table, the first and fourth blocks are
 * evaluated again, their values are written into the first row as TienDK and TienCK, and the
 * chosen customer's details table is appended.
 */
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using EvteRo;
using EvteRo.Core;
using FontAwesome.Sharp;
using System;
using System.Data;
using System.Windows.Forms;
using static PrineVo.ApiResult;
using static EvteRo.DanhMucs;

namespace EvteRo.CongNo
{
	[MenuForm(caption: "lblS224_BCCongNoPhaiThuCTietHH", name: "S10F_BC_CongNoPhaiThuChiTietHH")]
	public class BcCongNoPhaiThuChiTietHHLoader : BaoCaoLoader
	{
		protected override void ReportDef(ReportDef report)
		{
			report
				.WithStore("S10S_BC_CongNoPhaiThuChiTietHH")
				.WithSystemParam(addForm: true, addStatusbar: true, addCloseESC: true)
				.ComboMaKH("MaKH", "Khách hàng")
				.WithSubTotalCols("PSTang", "PSGiam")
				.WithSummaryBlock("Đầu kỳ", "Blue", form =>
				{
					var makh = form.GetFilterString("MaKH");
					// With no customer the opening balance is 0. The other three blocks use the
					// same guard, so an unfiltered run shows zero in every block.
					if (string.IsNullOrEmpty(makh))
						return 0;
					return PosCongNo.GetValueNoDK_PhaiThu(report.getTuNgay().ToString("yyyy-MM-dd"),
												makh, 0, "");
				}, "N0", IconChar.Calendar)
				.WithSummaryBlock("PS tăng", "Green", form =>
				{
					var makh = form.GetFilterString("MaKH");
					if (string.IsNullOrEmpty(makh))
						return 0;
					// The sum covers whatever table the grid currently holds.
					return DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSTang");
				}, "N0", IconChar.Download)
				.WithSummaryBlock("PS giảm", "Orange", form =>
				{
					var makh = form.GetFilterString("MaKH");
					if (string.IsNullOrEmpty(makh))
						return 0;
					return DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSGiam");
				}, "N0", IconChar.Upload)
				.WithSummaryBlock("Cuối kỳ", "Green", form =>
				{
					var makh = form.GetFilterString("MaKH");
					if (string.IsNullOrEmpty(makh))
						return 0;
					// Only reached with a customer selected. For example, opening 500, increases
					// 200 and decreases 300 give 400.
					var dauky = (double)form.GetSummaryValue("Đầu kỳ");
					var psTang = (double)form.GetSummaryValue("PS tăng");
					var psGiam = (double)form.GetSummaryValue("PS giảm");
					return dauky + psTang - psGiam;
				}, "N0", IconChar.Box)
				.WithOnExport((g) => g.Table.Copy(),
						(form, dt) => {
							var f = form as SydaraFormBaoCao;
							var MaKH = f?.GetFilterString("MaKH") ?? "";
							var tiendk = 0.0;
							var tienck = 0.0;
							// Blocks are read by position: index 0 is the opening balance and
							// index 3 the closing balance, following the order they are declared
							// above. Reordering the blocks changes what is exported. The count
							// checks leave a value at 0 when its block is absent.
							if (report.SummaryBlocks.Count > 0)
							{
								tiendk = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(f));
							}
							if (report.SummaryBlocks.Count > 3)
							{
								tienck = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(f));
							}
							DataUtil.AddColumn(dt, "TenKH");
							DataUtil.AddColumn(dt, "TienDK", typeof(double));
							DataUtil.AddColumn(dt, "TienCK", typeof(double));
							// Values are written only into the first row, so the table needs at
							// least one row.
							CoreCols.SetValue("TenKH", dt.Rows[0], f?.GetFilterText("MaKH") ?? "");
							CoreCols.SetValue("TienDK", dt.Rows[0], tiendk);
							CoreCols.SetValue("TienCK", dt.Rows[0], tienck);
							// Customer details are appended only when a customer code is set.
							if (!string.IsNullOrEmpty(MaKH))
							{
								var dtCustomerAdd = DanhMucs.GetDataInfo_KhachHang(MaKH);
								DataUtil.AppendTable(dt, dtCustomerAdd);
							}
						})
				.WithOnDtFind((form, dtFind) =>
				{
					// Repeats the export enrichment on the find table, without the TenKH column.
					var f = form as SydaraFormBaoCao;
					var MaKH = f?.GetFilterString("MaKH") ?? "";
					var tiendk = 0.0;
					var tienck = 0.0;
					if (report.SummaryBlocks.Count > 0)
					{
						tiendk = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(f));
					}
					if (report.SummaryBlocks.Count > 3)
					{
						tienck = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(f));
					}
					DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
					DataUtil.AddColumn(dtFind, "TienCK", typeof(double));
					var row = dtFind.Rows[0];
					row["TienDK"] = tiendk;
					row["TienCK"] = tienck;
					if (!string.IsNullOrEmpty(MaKH))
					{
						var dtCustomerAdd = DanhMucs.GetDataInfo_KhachHang(MaKH);
						DataUtil.AppendTable(dtFind, dtCustomerAdd);
					}
				})
			;
		}
	}
}
