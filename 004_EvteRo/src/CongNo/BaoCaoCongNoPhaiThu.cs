/*
 * Defines three receivable-debt report loaders, each overriding ReportDef to configure a report
 * fluently with a stored procedure, filters and subtotal columns. The per-customer detail and
 * per-contract detail reports add four summary blocks in a fixed order: opening balance,
 * increases, decreases and closing balance. The closing block reads the other three by their
 * labels, so a label must match exactly. The customer detail report also adds export and find
 * hooks that read blocks by index 0 and 3, so reordering or inserting blocks changes what those
 * hooks put into the output.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.CongNo
{
    /// <summary>
    /// Summary report across customers, with subtotals on the four balance and movement columns. A
    /// grid double-click and a button open other views through shared handlers.
    /// </summary>
    [MenuForm("lblS220_BCCongNoPhaiThuKH", "S10F_BC_CongNoPhaiThuChoKH")]
    public class BcCongNoPhaiThuKhLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The "type" combo defaults to code 0, shown as "Tất cả"; the other option is code 2.
            report
                .WithStore("S10S_BC_CongNoPhaiThuChoKH")
                .WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK")
                .WithSystemParam(true, true, true, true)
                .WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowCongNoPhaiThuChiTiet)
                .WithButton("btnChiTietKhachHang",
                    "Xem tổng quan",
                    AllBaoCaoCongNoLoaders.OnShowChiTietKhachHang,
                    FontAwesome.Sharp.IconChar.ChartPie)
                .ComboMaKH("MaKH")
                .ComboBoPhan("MaBP")
                .AddComboInt(
                    "type",
                    "Chọn loại xem",
                    0,
                    () => { return DbFuncs.DtCodeName("0", "Tất cả", "2", "Chỉ xem có phát sinh"); });
        }
    }


    /// <summary>
    /// Detail report for a single customer: the MaKH selection is required and rows are ordered by
    /// NgayCT.
    /// </summary>
    [MenuForm("lblS221_BCCongNoPhaiThuCTiet", "S10F_BC_CongNoPhaiThuChiTiet")]
    public class BcCongNoPhaiThuChiTietLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Only PSTang and PSGiam get subtotals here, because the opening and closing balances
            // come from summary blocks instead of grid columns.
            report.WithStore("S10S_BC_CongNoPhaiThuChiTiet")
                .WithSystemParam(true, true, true, false)
                .ComboMaKH("MaKH")
                .ShowBeforeBtnF6()
                .WithSelectedFilterSummary("MaKH")
                .WithRequiredSelection("MaKH")
                .WithSubTotalCols("PSTang", "PSGiam")
                .WithOrder("NgayCT")
                .WithSummaryBlock(
                "Đầu kỳ",
                "Blue",
                form =>
                {
                    // Each block returns 0 when no customer is selected, so the summary row stays
                    // defined before a search is run.
                    string strMaKH = form.GetFilterString("MaKH");
                    if (string.IsNullOrEmpty(strMaKH))
                    {
                        return 0;
                    }

                    // Opening balance is fetched for the report's start date, formatted
                    // yyyy-MM-dd, for the selected customer.
                    return PosCongNo.GetValueNoDK_PhaiThu(
                        report.getTuNgay().ToString("yyyy-MM-dd"),
                        strMaKH,
                        0
                    );
                },
                format: "N0",
                icon: FontAwesome.Sharp.IconChar.Calendar)

                .WithSummaryBlock(
                "PS tăng",
                "Green",
                form =>
                {
                    string strMaKH = form.GetFilterString("MaKH");
                    if (string.IsNullOrEmpty(strMaKH))
                    {
                        return 0;
                    }

                    // Sums only the rows currently loaded in the grid, so the total follows
                    // whatever the stored procedure returned.
                    return DataUtil.Sum_Col(form.Grid.Table, "PSTang");
                },
                format: "N0",
                icon: FontAwesome.Sharp.IconChar.Download)

                .WithSummaryBlock(
                "PS giảm",
                "Orange",
                form =>
                {
                    string strMaKH = form.GetFilterString("MaKH");
                    if (string.IsNullOrEmpty(strMaKH))
                    {
                        return 0;
                    }

                    return DataUtil.Sum_Col(form.Grid.Table, "PSGiam");
                },
                format: "N0",
                icon: FontAwesome.Sharp.IconChar.Upload)

                .WithSummaryBlock(
                "Cuối kỳ",
                "Green",
                form =>
                {
                    string strMaKH = form.GetFilterString("MaKH");
                    if (string.IsNullOrEmpty(strMaKH))
                    {
                        return 0;
                    }

                    // Closing balance is derived from the three earlier blocks, looked up by
                    // label. For example, 1,000,000 + 500,000 - 200,000 gives 1,300,000.
                    double dbDK = (double)form.GetSummaryValue("Đầu kỳ");
                    double dbTang = (double)form.GetSummaryValue("PS tăng");
                    double dbGiam = (double)form.GetSummaryValue("PS giảm");

                    return dbDK + dbTang - dbGiam;
                },
                format: "N0",
                icon: FontAwesome.Sharp.IconChar.Box)

                .WithGridExport(
                    gridData => gridData.Table.Copy(),
                    (form, dt) =>
                    {
                        //+ Add row info:
                        IBaoCaoForm frmBc = form as IBaoCaoForm;
                        // Export hook: enriches a copy of the grid table with the customer name,
                        // the opening and closing balances, and the customer's catalogue data.
                        string strMaKH = frmBc?.GetFilterString("MaKH") ?? "";

                        double dbDK = 0, dbCK = 0;

                        // Blocks are read by position, with index 0 as "Đầu kỳ" and index 3 as
                        // "Cuối kỳ". The count checks keep the values at 0 if fewer blocks exist.
                        if (report.SummaryBlocks.Count > 0)
                            dbDK = Convert.ToDouble(
                                    report.SummaryBlocks[0].GetValue?.Invoke(frmBc)
                                );
                            
                            // This check is not nested under the previous if; it runs on its own.
                            if (report.SummaryBlocks.Count > 3)
                            dbCK = Convert.ToDouble(
                                report.SummaryBlocks[3].GetValue?.Invoke(frmBc)
                            );

                        // The columns are added before any values are written. TienDK and TienCK
                        // are typed as double so they hold numbers, not text.
                        DataUtil.AddColumn(dt, "TenKH");
                        DataUtil.AddColumn(dt, "TienDK", typeof(double));
                        DataUtil.AddColumn(dt, "TienCK", typeof(double));

                        // Values go onto the first row only, so the exported table must contain at
                        // least one row.
                        CoreCols.SetValue("TenKH", dt.Rows[0], frmBc?.GetFilterText("MaKH") ?? "");
                        CoreCols.SetValue("TienDK", dt.Rows[0], dbDK);
                        CoreCols.SetValue("TienCK", dt.Rows[0], dbCK);
                        // Customer details are appended only when a customer code is present.
                        if (!string.IsNullOrEmpty(strMaKH))
                        {
                            //+Trường khác của SP:
                            DataTable dtKH = DanhMucs.GetDataInfo_KhachHang(strMaKH);

                            //+ Lấy giá trị từ SP, add vào report:
                            DataUtil.AppendTable(dt, dtKH);
                        }
                    }
                )

                .WithOnDtFind((form, dtFind) =>
                {
                    // Find hook: it does the same enrichment as the export hook, but without
                    // TenKH, and writes directly into the search result table.
                    IBaoCaoForm frmBc = form as IBaoCaoForm;
                    string strMaKH = frmBc?.GetFilterString("MaKH") ?? "";

                    double dbDK = 0, dbCK = 0;
                    if (report.SummaryBlocks.Count > 0)
                        dbDK = Convert.ToDouble(
                                report.SummaryBlocks[0].GetValue?.Invoke(frmBc)
                            );
                    if (report.SummaryBlocks.Count > 3)
                        dbCK = Convert.ToDouble(
                            report.SummaryBlocks[3].GetValue?.Invoke(frmBc)
                        );

                    DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
                    DataUtil.AddColumn(dtFind, "TienCK", typeof(double));

                    // Like the export hook, this writes into the first row and so needs at least
                    // one row in dtFind.
                    DataRow row0 = dtFind.Rows[0];
                    row0["TienDK"] = dbDK;
                    row0["TienCK"] = dbCK;

                    if (!string.IsNullOrEmpty(strMaKH))
                    {
                        //+Trường khác của SP:
                        DataTable dtKH = DanhMucs.GetDataInfo_KhachHang(strMaKH);

                        //+ Lấy giá trị từ SP, add vào report:
                        DataUtil.AppendTable(dtFind, dtKH);
                    }
                });
        }
    }


    /// <summary>
    /// Detail report by contract, filtered by counterparty and contract. No selection is required,
    /// and the blocks compute even when the filters are empty.
    /// </summary>
    [MenuForm("lbl3_CongNoPhaiThuCTDA", "S10F_BC_CongNoPhaiThuChiTietDA")]
    public class BcCongNoPhaiThuCTDALoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_CongNoPhaiThuChiTiet_HopDong")
                .WithSystemParam(true, true, true, false)
                .ComboDoiTuong("MaKH")
                .ComboHopDong("MaHopDong").WithSubTotalCols("PSTang", "PSGiam")

                .WithSummaryBlock(
                "Đầu kỳ",
                "Blue",
                form =>
                {
                    // Lấy thông tin ra:
                    string v_strMaKH = (form.GetFilterString("MaKH") ?? "").Replace("'", "''");
                    // A missing filter becomes an empty string, and single quotes are doubled so
                    // the value stays inside the SQL literal. For example, O'Neil becomes O''Neil.
                    string v_strMaHopDong = (form.GetFilterString("MaHopDong") ?? "").Replace("'", "''");
                    string v_strNgay = report.getTuNgay().ToString("yyyy-MM-dd");

                    // A scalar function call returns a one-cell table with the opening balance for
                    // this counterparty, contract and start date.
                    string sql = $"select dbo.S10F_LayCongNoDK_PhaiThu_HopDong('{v_strMaKH}', '{v_strMaHopDong}', '{v_strNgay}')";
                    DataTable dt = Db.QueryReturnTable(sql);

                    if (dt.Rows.Count > 0)
                        return Fields.ToDouble(dt.Rows[0][0], 0d);

                    return 0d;
                },
                format: "N0",
                icon: FontAwesome.Sharp.IconChar.Calendar)
                .WithSummaryBlock(
                "PS tăng",
                "Green",
                form => DataUtil.Sum_Col(form.Grid.Table, "PSTang"),
                format: "N0",
                icon: FontAwesome.Sharp.IconChar.Download)
                .WithSummaryBlock(
                "PS giảm",
                "Orange",
                form => DataUtil.Sum_Col(form.Grid.Table, "PSGiam"),
                format: "N0",
                icon: FontAwesome.Sharp.IconChar.Upload)
                .WithSummaryBlock(
                "Cuối kỳ",
                "Green",
                form =>
                {
                    // Same derivation as the customer report: the opening balance plus increases
                    // minus decreases, with the blocks read by label.
                    double dbDK = (double)form.GetSummaryValue("Đầu kỳ");
                    double dbTang = (double)form.GetSummaryValue("PS tăng");
                    double dbGiam = (double)form.GetSummaryValue("PS giảm");

                    return dbDK + dbTang - dbGiam;
                },
                format: "N0",
                icon: FontAwesome.Sharp.IconChar.Box)

            ;
        }
    }
}
