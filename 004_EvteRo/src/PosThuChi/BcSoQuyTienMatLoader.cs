/*
 * Builds the cash-book report on the same store and balance function as the bank version. HinhThuc
 * defaults to TM instead of being required. Four positional summary blocks give the balance at the
 * from-date, the PSNo and PSCo sums, and the resulting closing figure. The export and find
 * handlers copy blocks 0 and 3 into the first row of the outgoing table, without any bank columns.
 */
using TalriRo;
using WelteRex;
using EvteRo.Lookup.Handlers;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;
using FontAwesome.Sharp;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosThuChi
{
    [MenuForm("lblS110_SoQuyTienMat", "S10F_BC_SoQuyTienMat")]
    public class BcSoQuyTienMatLoader:BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Later handlers read the summary blocks by index, so their order here must stay
            // fixed.
            report.WithStore("S10S_SoQuyTienNH")
                .WithSystemParam(true, true, true, false)
                .AddLookupKey("HinhThuc", "Hình thức", typeof(LookupHinhThucTT))
                .WithDefaultValue("HinhThuc", "TM")
                .WithSubTotalCols( new[] {  "PSNo","PSCo" })


                .WithSummaryBlock(
                "Đầu kỳ",
                "Black",
                 form =>
                 {
                   
                     var cboHinhThuc = form.FindControl("cboHinhThuc");
                     // An absent combo or a non-string value becomes an empty code through the ??
                     // in the query call.
                     string hinhThuc = cboHinhThuc != null ? UIForms.GetValue(cboHinhThuc) as string : "";
                     string qr =
                         "select dbo.S10F_TonTien_SoQuy('"
                         + report.getTuNgay().ToString("yyyy-MM-dd") +
                         "', @HinhThuc)";
                     var dt = Db.QueryReturnTable(qr, "@HinhThuc", SqlDbType.NVarChar, hinhThuc ?? "");
                     // An empty result gives 0 rather than an index error.
                     if(dt.Rows.Count>0)
                     return  dt.Rows[0][0].ToDouble();
                     else

                         return  0d;

                 }, "N0", IconChar.Calendar
                )
                .WithSummaryBlock(
                    "Tổng thu",
                    "Black",
                     form => DataUtil.Sum_Col(form.Grid.Table, "PSNo"), "N0", IconChar.Download
                    )
                      .WithSummaryBlock(
                    "Tổng chi",
                    "Black",
                     form => DataUtil.Sum_Col(form.Grid.Table, "PSCo"), "N0", IconChar.Upload
                    )
                    .WithSummaryBlock(
                "Cuối kỳ",
                "Green",
                 form =>
                 {
              
                     var cboHinhThuc = form.FindControl("cboHinhThuc");
                     string hinhThuc = cboHinhThuc != null ? UIForms.GetValue(cboHinhThuc) as string : "";
                     string qr =
                         "select dbo.S10F_TonTien_SoQuy('"
                         + report.getTuNgay().ToString("yyyy-MM-dd") +
                         "', @HinhThuc)";
                     // This runs the first block's query again; it does not read that block's
                     // value.
                     var dt = Db.QueryReturnTable(qr, "@HinhThuc", SqlDbType.NVarChar, hinhThuc ?? "");

                     var tienDK = 0d;
                     if (dt.Rows.Count > 0)
                         tienDK = dt.Rows[0][0].ToDouble();

                    double tienNo = DataUtil.Sum_Col(form.Grid.Table, "PSNo");
                    double tienCo = DataUtil.Sum_Col(form.Grid.Table, "PSCo");

                     // Example: 2,000 at the from-date, 300 received in PSNo and 800 paid in PSCo
                     // gives 2,000 + 300 - 800 = 1,500.
                     return tienDK + tienNo - tienCo;

                 }, "N0", IconChar.Coins
                )
              .WithGridExport(g => g.Table.Copy(), (form, dt) =>
              {
                  var bc = form as IBaoCaoForm;
                  double tienDK = 0d;
                  if (report.SummaryBlocks.Count > 0)
                  {
                      tienDK = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(bc));
                  }

                  DataUtil.AddColumn(dt, "TienDK", typeof(double));
                  // Only the first row receives TienDK, so the exported table must hold at least
                  // one row.
                  CoreCols.SetValue("TienDK", dt.Rows[0], tienDK);
              })
            .WithOnDtFind((form, dtFind) =>
            {
                var bc = form as IBaoCaoForm;
                double tienDK = 0d;
                double tienCK = 0d;
                if (report.SummaryBlocks.Count > 0)
                {
                    tienDK = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(bc));
                }
                if (report.SummaryBlocks.Count > 3)
                {
                    // Without a fourth block, TienCK remains 0.
                    tienCK = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(bc));
                }
                DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
                DataUtil.AddColumn(dtFind, "TienCK", typeof(double));

                var dr = dtFind.Rows[0];
                dr["TienDK"] = tienDK;
                dr["TienCK"] = tienCK;
            });
        }
        
    }
}
