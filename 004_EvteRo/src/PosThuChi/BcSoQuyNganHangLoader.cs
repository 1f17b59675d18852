/*
 * Builds the bank cash-book report on the S10S_SoQuyTienNH store, with a required HinhThuc lookup
 * and subtotals on PSNo and PSCo. Four summary blocks are evaluated against the open form: a
 * balance from S10F_TonTien_SoQuy at the from-date, the PSNo sum, the PSCo sum, and a closing
 * figure built from all three. The export and find handlers read the first and fourth blocks back
 * by position and write them, with the chosen bank, into the first row of the outgoing table.
 */
using TalriRo;
using WelteRex;
using EvteRo.Lookup.Handlers;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;
using EvteRo.Pos_ThuChi;
using FontAwesome.Sharp;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosThuChi
{
    [MenuForm("lblS111_SoQuyNganHang", "S10F_BC_SoQuyTienNH")]
    public class BcSoQuyNganHangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Summary blocks keep the order they are added in here. The handlers below read index
            // 0 as the opening figure and index 3 as the closing one, so inserting or reordering a
            // block changes what they write.
            report.WithStore("S10S_SoQuyTienNH")
                .WithSystemParam(true, true, true, false)
                .AddLookupKey("HinhThuc", "Ngân hàng", typeof(LookupHinhThucTT))
                .WithRequiredSelection("HinhThuc")
                .ShowBeforeBtnF6()

                .WithSubTotalCols(new[] { "PSNo", "PSCo" })


                .WithSummaryBlock(
                "Đầu kỳ",
                "Black",
                 form =>
                 {

                     var cboHinhThuc = form.FindControl("cboHinhThuc");
                     // A missing combo, or a value that is not a string, yields an empty or null
                     // code. The ?? below turns null into an empty string, so the parameter is
                     // always bound.
                     string hinhThuc = cboHinhThuc != null ? UIForms.GetValue(cboHinhThuc) as string : "";
                     // The from-date goes into the SQL text as a yyyy-MM-dd literal; only HinhThuc
                     // is passed as a parameter.
                     string qr =
                         "select dbo.S10F_TonTien_SoQuy('"
                         + report.getTuNgay().ToString("yyyy-MM-dd") +
                         "', @HinhThuc)";
                     var dt = Db.QueryReturnTable(qr, "@HinhThuc", SqlDbType.NVarChar, hinhThuc ?? "");
                     if (dt.Rows.Count > 0)
                         return dt.Rows[0][0].ToDouble();
                     else

                         return 0d;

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
                     // This repeats the first block's query instead of reading that block, so each
                     // evaluation makes its own database call.
                     var dt = Db.QueryReturnTable(qr, "@HinhThuc", SqlDbType.NVarChar, hinhThuc ?? "");

                     var tienDK = 0d;
                     if (dt.Rows.Count > 0)
                         tienDK = dt.Rows[0][0].ToDouble();

                     double tienNo = DataUtil.Sum_Col(form.Grid.Table, "PSNo");
                     double tienCo = DataUtil.Sum_Col(form.Grid.Table, "PSCo");

                     // Example: a balance of 1,000 at the from-date, 500 in PSNo and 200 in PSCo
                     // gives 1,000 + 500 - 200 = 1,300.
                     return tienDK + tienNo - tienCo;

                 }, "N0", IconChar.Coins
                )
              .WithGridExport(g => g.Table.Copy(), (form, dt) =>
              {
                  var bc = form as IBaoCaoForm;
                  // cbo is null when the form is not an IBaoCaoForm or the control is not a
                  // SydaraComboBox. The bank name is then left empty.
                  var cbo = bc?.FindControl("cboHinhThuc") as SydaraComboBox;
                  double tienDK = 0d;
                  if (report.SummaryBlocks.Count > 0)
                  {
                      tienDK = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(bc));
                  }
       
                  DataUtil.AddColumn(dt, "TienDK", typeof(double));
                  DataUtil.AddColumn(dt, "TenNganHang");
                  // The opening figure goes only on the first row, which must exist. The columns
                  // are added first so the write has a target.
                  CoreCols.SetValue("TienDK", dt.Rows[0], tienDK);
                  if (cbo!=null)
                  {
                      // The label joins the selected code and aaValueName with " - ", for example
                      // "code - name".
                      CoreCols.SetValue("TenNganHang", dt.Rows[0], cbo.SelectedValue + " - " + cbo.aaValueName);
                  }
             
              })
            .WithOnDtFind((form, dtFind) =>
            {
                var bc = form as IBaoCaoForm;
                var cbo = bc?.FindControl("cboHinhThuc") as SydaraComboBox;
                double tienDK = 0d;
                double tienCK = 0d;
                if (report.SummaryBlocks.Count > 0)
                {
                    tienDK = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(bc));
                }
                // The closing figure needs a fourth block; with three or fewer blocks, TienCK
                // stays 0.
                if (report.SummaryBlocks.Count > 3)
                {
                    tienCK = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(bc));
                }
                DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
                DataUtil.AddColumn(dtFind, "TienCK", typeof(double));
                DataUtil.AddColumn(dtFind, "MaNH");
                DataUtil.AddColumn(dtFind, "TenNH");
                var dr = dtFind.Rows[0];
                dr["TienDK"] = tienDK;
                dr["TienCK"] = tienCK;
                // MaNH and TenNH stay empty when the combo is not found or is not a
                // SydaraComboBox.
                if (cbo != null)
                {
                    dr["MaNH"] = cbo.SelectedValue;
                    dr["TenNH"] = cbo.SelectedName;
                }
            });
        }
    }
}
