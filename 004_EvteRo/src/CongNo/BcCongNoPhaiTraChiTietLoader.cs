/*
 * Defines the detailed payables report on procedure S10S_BC_CongNoPhaiTraChiTiet for one required
 * counterparty. It has four summary blocks plus export and find hooks that attach opening and
 * closing totals and customer info. The counterparty combo is chosen at setup from
 * ThamSoHeThong.IsQLVanChuyen, but both choices are bound to the MaKH key, so the blocks and hooks
 * read it the same way.
 */
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using FontAwesome.Sharp;
using System;
using System.Data;

namespace EvteRo.CongNo
{
    [MenuForm("lblS321_BCCongNoPhaiTraCTiet", "S10F_BC_CongNoPhaiTraChiTiet")]
    public class BcCongNoPhaiTraChiTietLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_CongNoPhaiTraChiTiet")
                .WithSystemParam(true, true, true, false)
                .WithSubTotalCols("PSTang", "PSGiam")
                .WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDirect)
                ;

            // Both branches register the filter under MaKH with the same caption, so only the kind
            // of combo changes.
            if (ThamSoHeThong.IsQLVanChuyen)
            {
                report.ComboDoiTuong("MaKH", "Khách hàng", "", true);
            }
            else
            {
                report.ComboNCC("MaKH", "Khách hàng", "", true);
            }

            // The chain resumes after the branch, so the combo already exists when ShowBeforeBtnF6
            // and WithRequiredSelection refer to MaKH.
            report.ShowBeforeBtnF6("MaKH")
                .WithRequiredSelection("MaKH")
                .WithSelectedFilterSummary("MaKH")
                .WithSummaryBlock("Đầu kỳ", "Blue", form => {

                    // No block here tests for an empty customer code, so the lookup and the sums
                    // run even with none selected.
                    string MaKH = form.GetFilterString("MaKH");

                    DateTime getTuNgay = report.getTuNgay();

                    // The opening payable balance is looked up as of the period start, formatted
                    // yyyy-MM-dd.
                    return PosCongNo.GetValueNoDK_PhaiTra(getTuNgay.ToString("yyyy-MM-dd"), MaKH, 0, ""); ;
                }, N0: true, icon: IconChar.Calendar)
                .WithSummaryBlock("PS tăng", "Green", form => {

                    return DataUtil.Sum_Col(form.Grid.Table, "PSTang");

                }, N0: true, icon: IconChar.Download)
                .WithSummaryBlock("PS giảm", "Orange", form => {

                    return DataUtil.Sum_Col(form.Grid.Table, "PSGiam");

                }, N0: true, icon: IconChar.Upload)
                .WithSummaryBlock("Cuối kỳ", "Green", form => {
                    // Closing balance is the opening balance plus increases minus decreases, taken
                    // from the three blocks above: 2,000,000 + 800,000 − 300,000 gives 2,500,000.
                    double dauKy = (double)form.GetSummaryValue("Đầu kỳ");
                    double phatSinhTang = (double)form.GetSummaryValue("PS tăng");
                    double phatSinhGiam = (double)form.GetSummaryValue("PS giảm");

                    return dauKy + phatSinhTang - phatSinhGiam;
                }, N0: true, icon: IconChar.Box)
                .WithGridExport(g => g.Table.Copy(),
                    onDtExport: (form, dt) =>
                    {
                        IBaoCaoForm frm = form as IBaoCaoForm;
                        string MaKH = frm?.GetFilterString("MaKH") ?? "";
                        double TienDK = 0;
                        double TienCK = 0;
                        // Indexes 0 and 3 refer to the opening and closing blocks by declaration
                        // order; with too few blocks a total stays 0.
                        if (report.SummaryBlocks.Count > 0)
                        {
                            TienDK = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(frm));
                        }

                        if(report.SummaryBlocks.Count > 3)
                        {
                            TienCK = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(frm));
                        }

                        DataUtil.AddColumn(dt, "TenKH");
                        DataUtil.AddColumn(dt, "TienDK", typeof(double));
                        DataUtil.AddColumn(dt, "TienCK", typeof(double));
                        // Name and balances go on the first row only, so at least one exported row
                        // is expected.
                        CoreCols.SetValue("TenKH", dt.Rows[0], frm?.GetFilterText("MaKH") ?? "");
                        CoreCols.SetValue("TienDK", dt.Rows[0], TienDK);
                        CoreCols.SetValue("TienCK", dt.Rows[0],TienCK);
                        // Customer master data is appended only for a known customer code.
                        if (!string.IsNullOrEmpty(MaKH))
                        {
                            DataTable dtRef = DanhMucs.GetDataInfo_KhachHang(MaKH);
                            DataUtil.AppendTable(dt, dtRef);
                        }
                    })
                .WithOnDtFind((form, dtFind) => {
                    // The find hook repeats the balance lookup and stores both totals on the find
                    // result's first row.
                    IBaoCaoForm frm = form as IBaoCaoForm;
                    string MaKH = frm?.GetFilterString("MaKH") ?? "";
                    double TienDK = 0;
                    double TienCK = 0;
                    if (report.SummaryBlocks.Count > 0)
                    {
                        TienDK = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(frm));
                    }

                    if (report.SummaryBlocks.Count > 3)
                    {
                        TienCK = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(frm));
                    }

                    DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
                    DataUtil.AddColumn(dtFind, "TienCK", typeof(double));
                    dtFind.Rows[0]["TienDK"] = TienDK;
                    dtFind.Rows[0]["TienCK"] = TienCK;
                    if (!string.IsNullOrEmpty(MaKH))
                    {
                        DataTable dtRef = DanhMucs.GetDataInfo_KhachHang(MaKH);
                        DataUtil.AppendTable(dtFind, dtRef);
                    }
                });
        }
    }
}
