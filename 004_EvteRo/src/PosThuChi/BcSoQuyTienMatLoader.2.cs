/*
 * Defines the cash-book report with the same store, subtotals and four summary blocks as the
 * bank-book report, but the HinhThuc filter starts at TM. The opening balance comes from
 * dbo.S10F_TonTien_SoQuy, the middle blocks sum PSNo and PSCo, and the closing block combines
 * them. The export and find hooks add only balance columns, with no bank name or code.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs_UserView;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup;
using EvteRo.Lookup.Handlers;
using FastReport.Utils;
using FontAwesome.Sharp;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosThuChi
{
	[MenuForm("lblS110_SoQuyTienMat", "S10F_BC_SoQuyTienMat")]
	public class BcSoQuyTienMatLoader : BaoCaoLoader
	{
		protected override void ReportDef(ReportDef report)
		{
            report.WithStore("S10S_SoQuyTienNH")
				.WithSystemParam()
                .AddLookupKey("HinhThuc", "Hình thức", typeof(LookupHinhThucTT))
                .WithDefaultValue("HinhThuc" , "TM")
                .WithSubTotalCols("PSNo", "PSCo")
				.WithSummaryBlock("Đầu kỳ", "Black", form =>
				{
					// Without a direct child named cboHinhThuc in pnlFilter, or with a non-string
					// value, an empty HinhThuc is passed to the function.
					string hinhThuc = form.pnlFilter.Controls.ContainsKey("cboHinhThuc") ? UIForms.GetValue(form.pnlFilter.Controls["cboHinhThuc"]) as string : "";
					string query = "select dbo.S10F_TonTien_SoQuy(@TuNgay, @HinhThuc)";
					DataTable dt = Db.QueryReturnTable(query, "@TuNgay", SqlDbType.NVarChar, report.getTuNgay().ToString("yyyy-MM-dd"), "@HinhThuc", SqlDbType.NVarChar, hinhThuc ?? "");
					if (dt.Rows.Count > 0)
						return Fields.ToDouble(dt.Rows[0][0], 0);
					else return 0;
				}, "N0", IconChar.Calendar)
				.WithSummaryBlock("Tổng thu", "Black", form => { return DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSNo"); }, "N0", IconChar.Download)
				.WithSummaryBlock("Tổng chi", "Black", form => { return DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSCo"); }, "N0", IconChar.Upload)
				.WithSummaryBlock("Cuối kỳ", "Green", form =>
				{
					string hinhThuc = form.pnlFilter.Controls.ContainsKey("cboHinhThuc") ? UIForms.GetValue(form.pnlFilter.Controls["cboHinhThuc"]) as string : "";
					string query = "select dbo.S10F_TonTien_SoQuy(@TuNgay, @HinhThuc)";
					DataTable dt = Db.QueryReturnTable(query, "@TuNgay", SqlDbType.NVarChar, report.getTuNgay().ToString("yyyy-MM-dd"), "@HinhThuc", SqlDbType.NVarChar, hinhThuc ?? "");
					var dk = 0D;
					if (dt.Rows.Count > 0)
						dk = Fields.ToDouble(dt.Rows[0][0], 0);
					var no = DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSNo");
					var co = DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSCo");
					// Closing balance = opening + PSNo total − PSCo total. For example, 2,000,000
					// + 300,000 − 450,000 = 1,850,000.
					return dk + no - co;
				}, "N0", IconChar.Coins)
				.WithOnExport(g => g.Table.Copy(), (form, dt) =>
				{
					SydaraFormBaoCao baoCaoForm = form as SydaraFormBaoCao;

					double tienDk = 0;
					// Block 0 is the opening balance, added first above. It is recomputed here for
					// the export form and stored in TienDK of the first row only.
					if (report.SummaryBlocks.Count > 0)
					{
						tienDk = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(baoCaoForm));

					}

					DataUtil.AddColumn(dt, "TienDK", typeof(double));
					CoreCols.SetValue("TienDK", dt.Rows[0], tienDk);
				})
				.WithOnDtFind((form, dtFind) =>
				{
					SydaraFormBaoCao baoCaoForm = form as SydaraFormBaoCao;

					double tienDk = 0;
					double tienCk = 0;
					if (report.SummaryBlocks.Count > 0)
					{
						tienDk = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(baoCaoForm));

					}

					// Index 3 is the closing block. The Count check leaves TienCK at 0 if fewer
					// than four blocks exist.
					if (report.SummaryBlocks.Count > 3)
					{
						tienCk = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(baoCaoForm));

					}


					DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
					DataUtil.AddColumn(dtFind, "TienCK", typeof(double));

					var dr = dtFind.Rows[0];

					dr["TienDK"] = tienDk;
					dr["TienCK"] = tienCk;
				});
		}
	}
}
