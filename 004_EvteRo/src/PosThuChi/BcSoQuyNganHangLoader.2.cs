/*
 * Defines the bank cash-book report. Rows come from the S10S_SoQuyTienNH store, filtered by a
 * HinhThuc lookup, with PSNo and PSCo subtotalled. Four summary blocks follow in order: an opening
 * balance read from dbo.S10F_TonTien_SoQuy for the start date and chosen HinhThuc, the sums of
 * PSNo and PSCo over the grid's DataTable, and a closing balance built from those three. The
 * export and find hooks re-run the first and fourth blocks and write the results, plus the
 * selected bank, into the first row of the table they receive.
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
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.PosThuChi
{
	[MenuForm("lblS111_SoQuyNganHang", "S10F_BC_SoQuyTienNH")]
	public class BcSoQuyNganHangLoader : BaoCaoLoader
	{
		protected override void ReportDef(ReportDef report)
		{
			report.WithStore("S10S_SoQuyTienNH")
				.WithSystemParam()
                .AddLookupKey("HinhThuc", "Ngân hàng", typeof(LookupHinhThucTT))
                .WithSubTotalCols("PSNo", "PSCo")
				.WithSummaryBlock("Đầu kỳ", "Black", form =>
				{
					// Only a direct child of pnlFilter named cboHinhThuc is read. If there is no
					// such child, or its value is not a string, the SQL function receives an empty
					// string.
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
					// For example, an opening balance of 1,000,000 with PSNo summing to 500,000
					// and PSCo to 200,000 gives 1,300,000. When the query returns no row, the
					// opening part stays 0.
					var dk = 0D;
					if (dt.Rows.Count > 0)
						dk = Fields.ToDouble(dt.Rows[0][0], 0);
					var no = DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSNo");
					var co = DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSCo");
					return dk + no - co;
				}, "N0", IconChar.Coins)
				.WithOnExport(g => g.Table.Copy(),
					(form, dt) =>
					{
						{
							SydaraFormBaoCao baoCaoForm = form as SydaraFormBaoCao;

							// Find searches nested controls. The result is null when the form is
							// not a SydaraFormBaoCao or the combo is absent.
							var cboHinhThuc = (baoCaoForm?.pnlFilter.Controls.Find("cboHinhThuc", true).FirstOrDefault()) as SydaraComboBox;

							double tienDk = 0;
							// The Count check guards the index. With the blocks added above in
							// order, index 0 is the opening balance, evaluated here against the
							// current form.
							if (report.SummaryBlocks.Count > 0)
							{
								tienDk = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(baoCaoForm));

							}

							DataUtil.AddColumn(dt, "TienDK", typeof(double));
							DataUtil.AddColumn(dt, "TenNganHang", null);
							// Values land only in row 0, so the layout reads TienDK and
							// TenNganHang from the first row. TenNganHang joins the combo's
							// SelectedValue and aaValueName with " - ".
							CoreCols.SetValue("TienDK", dt.Rows[0], tienDk);

							if (cboHinhThuc != null)
							{
								CoreCols.SetValue("TenNganHang", dt.Rows[0], cboHinhThuc.SelectedValue + " - " + cboHinhThuc.aaValueName);
							}
						}
					})
				.WithOnDtFind(
					(form, dtFind) =>
					{
						SydaraFormBaoCao baoCaoForm = form as SydaraFormBaoCao;

						var cboHinhThuc = (baoCaoForm?.pnlFilter.Controls.Find("cboHinhThuc", true).FirstOrDefault()) as SydaraComboBox;

						double tienDk = 0;
						double tienCk = 0;
						if (report.SummaryBlocks.Count > 0)
						{
							tienDk = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(baoCaoForm));

						}

						// Index 3 is the closing-balance block. With fewer than four blocks,
						// TienCK stays 0.
						if (report.SummaryBlocks.Count > 3)
						{
							tienCk = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(baoCaoForm));

						}


						DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
						DataUtil.AddColumn(dtFind, "TienCK", typeof(double));
						DataUtil.AddColumn(dtFind, "MaNH", null);
						DataUtil.AddColumn(dtFind, "TenNH", null);

						// Unlike the export hook, this one also fills TienCK and stores the bank
						// code and SelectedName in separate MaNH and TenNH columns.
						var dr = dtFind.Rows[0];

						dr["TienDK"] = tienDk;
						dr["TienCK"] = tienCk;

						if (cboHinhThuc != null)
						{
							dr["MaNH"] = cboHinhThuc.SelectedValue;
							dr["TenNH"] = cboHinhThuc.SelectedName;
						}
					});
		}
	}
}
