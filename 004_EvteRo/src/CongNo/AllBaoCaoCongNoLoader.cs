/*
 * Defines the debt report screens and the double-click handlers they share. Each BaoCaoLoader
 * subclass describes its report in ReportDef through one fluent chain: stored procedure, subtotal
 * columns, filter combos and handlers. When a user double-clicks a grid row, the static handlers
 * in AllBaoCaoCongNoLoaders read that row's values and the hosting report form's date pickers,
 * then open a detail report or a voucher. The receivable detail loader also builds four summary
 * blocks and writes its opening and closing values into the tables used for export and find.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Properties;
using FontAwesome.Sharp;
using EvteRo.Pos_BaoCao;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.CongNo
{
    /// <summary>
    /// Static handlers passed to WithDoubleClick. Each one that opens something casts FindForm()
    /// with `as` to SydaraFormBaoCao and then reads from the result, so the grid must be hosted on
    /// that form type.
    /// </summary>
    public class AllBaoCaoCongNoLoaders
    {
        public static void OnShowCongNoPhaiThuChiTiet(AdaGrid g)
        {
            // The grid must sit on an SydaraFormBaoCao, or the `as` cast gives null and the next
            // reads fail. The detail report gets this row's customer and the same date range.
            var report = g.FindForm() as SydaraFormBaoCao;
            var makh = CoreCols.GetString(Cols.MaKH, g);
            var tuNgay = report.dtpTuNgay.Value;
            var denNgay = report.dtpDenNgay.Value;

            var ctor = new BcCongNoPhaiThuChiTietLoader();
            // CreateForm calls this lambda with a parameter setter. The values were captured
            // beforehand, so the detail report opens with the clicked row's MaKH and the parent
            // report's dates.
            var form = ctor.CreateForm((setParam) =>
            {
                setParam("MaKH", makh);
                setParam("TuNgay", tuNgay);
                setParam("DenNgay", denNgay);
            });

            MainUI.ShowChungTu(form);
        }

        /// <summary>
        /// Follows the same flow as OnShowCongNoPhaiThuChiTiet but builds the payable detail report
        /// from the same three parameters.
        /// </summary>
        public static void OnShowCongNoPhaiTraChiTiet(AdaGrid g)
        {
            var report = g.FindForm() as SydaraFormBaoCao;
            var makh = CoreCols.GetString(Cols.MaKH, g);
            var tuNgay = report.dtpTuNgay.Value;
            var denNgay = report.dtpDenNgay.Value;

            var ctor = new BcCongNoPhaiTraChiTietLoader();
            var form = ctor.CreateForm((setParam) =>
            {
                setParam("MaKH", makh);
                setParam("TuNgay", tuNgay);
                setParam("DenNgay", denNgay);
            });

            // Opens the form with MainUI.Show, where the receivable handler uses
            // MainUI.ShowChungTu.
            MainUI.Show(form);
        }

        public static void OnShowCongNoPhaiThuChiTietDA(AdaGrid g)
        {
            // Returns early on an empty grid or on a row with no MaKH. MaHopDong may be empty and
            // is passed on as read.
            if (g.IsEmpty)
            {
                return;
            }

            string MaKH = CoreCols.GetString(Cols.MaKH, g);
            string MaHopDong = CoreCols.GetString(Cols.MaHopDong, g);

            if (string.IsNullOrEmpty(MaKH)) { return; }

            var report = g.FindForm() as SydaraFormBaoCao;
            // Builds the form directly through its constructor rather than through a loader,
            // passing both codes and the parent report's date range.
            MainUI.Show(new S10F_BC_CongNoPhaiThuChiTietDA(MaKH, MaHopDong, report.dtpTuNgay.Value, report.dtpDenNgay.Value));
        }

        public static void OnShowChungTuDouble(AdaGrid g)
        {
            if (g.IsEmpty) { return; }
            string SoPhieuNhap = CoreCols.GetString("SoPhieuNhap", g);

            // Looks up the row whose ID2 equals the clicked SoPhieuNhap. A null value becomes an
            // empty string, and single quotes are doubled so the value stays within the SQL
            // literal; for example AB'1 becomes 'AB''1'.
            var dt2 = Db.QueryReturnTable("select top 1 * from S10T_CongNoCT_PhaiThu where ID2='" + (SoPhieuNhap ?? "").Replace("'", "''") + "'");


            // If no row matches, nothing opens. Otherwise the row's ID1 replaces SoPhieuNhap and,
            // together with LoaiCT, picks the voucher to show.
            if (dt2.Rows.Count > 0)
            {
                var row = dt2.Rows[0];
                var LoaiCT = row.ToRowText("LoaiCT");
                SoPhieuNhap = row.ToRowText("ID1");
                
                var report = g.FindForm() as SydaraFormBaoCao;
                report.ShowChungTu(LoaiCT, SoPhieuNhap);
            }
        }

        /// <summary>
        /// Unlike OnShowChungTuDouble, this handler skips the table lookup and uses the grid's ID1
        /// and the row's LoaiCT column as they are.
        /// </summary>
        public static void OnShowChungTuDirect(AdaGrid g)
        {
            if (g.IsEmpty) { return; }
            string ID1 = g.ID1;
            string loaiCT = CoreCols.GetString("LoaiCT", g);
            var report = g.FindForm() as SydaraFormBaoCao;
            report.ShowChungTu(loaiCT, ID1);
        }
    }

    /// <summary>
    /// Both date pickers are hidden, so the visible filters are only MaKH and MaDA. TienNo is the
    /// only subtotalled column.
    /// </summary>
    [MenuForm("S10F_BCCN_PhaiTra_CongTrinh", "S10F_BCCN_PhaiTra_CongTrinh")]
    public class BcCongNoPhaiTraCongTrinhLoader : BaoCaoLoader
    {
        protected override void ReportDef(Reports.ReportDef report)
        {
            report
               .WithStore("S10S_BCCN_PhaiTra_CongTrinh")
               .WithSubTotalCols("TienNo")
               .WithVisibleFromDate(false) // tắt From
               .WithVisibleToDate(false) // tắt To

               .WithSystemParam(false, false, false, false)
               .ComboMaKH("MaKH", "Khách hàng",  "", true)
               .ComboDuAn("MaDA", "Dự án")
               ;

        }
    }

    /// <summary>
    /// Rows are grouped by MaNhom, with subtotals of the four balance columns. Double-clicking a
    /// row opens the receivable detail report for that row's MaKH.
    /// </summary>
    [MenuForm("lblS222_CongNoPhaiThuNhomKH", "S10F_BC_CongNoPhaiThuTheoNhomKH")]
    public class BcCongNoPhaiThuNhomKhLoader : BaoCaoLoader
    {
        protected override void ReportDef(Reports.ReportDef report)
        {
            report
               .WithStore("S10S_BC_CongNoPhaiThuTheoNhomKH")
               .WithGroupBy("MaNhom")
               .WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK")
               .WithShowOnGroup("TenKH", "TenNhom", 1)
               .WithSystemParam(true, true)
               .WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowCongNoPhaiThuChiTiet)
               .ComboMaKH("MaKH", "Khách hàng", "", true)
               .ComboNhomKH("NhomKH","Nhóm khách hàng")
               ;
        }
        
    }

    [MenuForm("lblS220_BCCongNoPhaiThuKH", "S10F_BC_CongNoPhaiThuChoKH")]
    public class BcCongNoPhaiThuKhLoader : BaoCaoLoader
    {
        protected override void ReportDef(Reports.ReportDef report)
        {
            report
               .WithStore("S10S_BC_CongNoPhaiThuChoKH")
               .WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK")
               .WithSystemParam(true, true, true,true)
               .WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowCongNoPhaiThuChiTiet)
               .ComboMaKH("MaKH", "Khách hàng", "", true)
               .ComboBoPhan("MaBP", "Bộ phận")
               .AddComboInt("type", "Chọn loại xem", 0, () => {
                     // Builds the choices for the type combo from code/name pairs with codes 0 and
                     // 2. The default passed above is 0.
                     return DbFuncs.DtCodeName("0", "Tất cả", "2", "Chỉ xem có phát sinh");
                })
               ;
  
        }
    }

    /// <summary>
    /// The four summary blocks below each return 0 while no MaKH is chosen in the filter.
    /// </summary>
    [MenuForm("lblS221_BCCongNoPhaiThuCTiet", "S10F_BC_CongNoPhaiThuChiTiet")]
    public class BcCongNoPhaiThuChiTietLoader : BaoCaoLoader
    {
        protected override void ReportDef(Reports.ReportDef report)
        {
            report
               .WithStore("S10S_BC_CongNoPhaiThuChiTiet")

               .WithSystemParam(true, true, true)
               .ComboMaKH("MaKH", "Khách hàng",  "", true)
               .WithSelectedFilterSummary("MaKH")
               .WithRequiredSelection("MaKH")

               .WithSubTotalCols("PSTang", "PSGiam")

               .WithSummaryBlock("Đầu kỳ", "Blue", form => {
                   string makh = form.GetFilterString("MaKH");
                   if (string.IsNullOrEmpty(makh)) return 0;
                   // Queries the opening balance at the report's start date, formatted as
                   // yyyy-MM-dd. The two trailing arguments are passed as 0 and an empty string.
                   return PosCongNo.GetValueNoDK_PhaiThu(report.getTuNgay().ToString("yyyy-MM-dd"), makh, 0, "");
               }, "N0", FontAwesome.Sharp.IconChar.Calendar)
               .WithSummaryBlock("PS tăng", "Green", form => {
                   string makh = form.GetFilterString("MaKH");
                   if (string.IsNullOrEmpty(makh)) return 0;
                   // Sums the PSTang column of whatever table is bound to the grid, so the result
                   // follows the rows currently loaded.
                   return DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSTang");
               }, "N0", FontAwesome.Sharp.IconChar.Download)
               .WithSummaryBlock("PS giảm", "Orange", form => {
                   string makh = form.GetFilterString("MaKH");
                   if (string.IsNullOrEmpty(makh)) return 0;
                   return DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSGiam");
               }, "N0", FontAwesome.Sharp.IconChar.Upload)
               .WithSummaryBlock("Cuối kỳ", "Green", form => {
                   string makh = form.GetFilterString("MaKH");
                   if (string.IsNullOrEmpty(makh)) return 0;

                   // Derived from the three blocks above rather than from a query; for example
                   // 1,000 + 500 - 200 gives 1,300. The casts expect those stored values to be
                   // doubles.
                   var dk = (double)form.GetSummaryValue("Đầu kỳ");
                   var ps_tang = (double)form.GetSummaryValue("PS tăng");
                   var ps_giam = (double)form.GetSummaryValue("PS giảm");

                   return dk + ps_tang - ps_giam;
               }, "N0", FontAwesome.Sharp.IconChar.Box)

               .WithOnExport(
                    g => g.Table.Copy(),
                    (form, dt) => {
                        // Re-evaluates blocks 0 and 3 against this form to get the opening and
                        // closing balances. The Count checks leave 0 whenever fewer blocks exist.
                        var baoCao = form as SydaraFormBaoCao;
                        var makh = baoCao?.GetFilterString("MaKH") ?? "";

                        double tienDk = 0;
                        double tienCk = 0;
                        if (report.SummaryBlocks.Count > 0)
                        {
                            tienDk = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(baoCao)); // Đầu kỳ
                        }
                        if (report.SummaryBlocks.Count > 3)
                        {
                            tienCk = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(baoCao)); // Cuối kỳ
                        }

                        // Header values are written only to the first row, so dt must hold at
                        // least one row at this point. When MaKH is set, customer info rows from
                        // GetDataInfo_KhachHang are then appended.
                        dt.AddColumn("TenKH");
                        dt.AddColumn("TienDK", typeof(double));
                        dt.AddColumn("TienCK", typeof(double));

                        CoreCols.SetValue("TenKH", dt.Rows[0], baoCao?.GetFilterText("MaKH") ?? "");
                        CoreCols.SetValue("TienDK", dt.Rows[0], tienDk);
                        CoreCols.SetValue("TienCK", dt.Rows[0], tienCk);
                        if (!string.IsNullOrEmpty(makh))
                        {
                            var dtKh = DanhMucs.GetDataInfo_KhachHang(makh);
                            dt.AppendTable(dtKh);
                        }


                    })
               .WithOnDtFind(
                    (form, dtFind) => {
                        // Uses the same balance lookup as the export handler, but writes only
                        // TienDK and TienCK onto the first row of dtFind, without TenKH.
                        var baoCao = form as SydaraFormBaoCao;
                        var makh = baoCao?.GetFilterString("MaKH") ?? "";
                        double tienDk = 0;
                        double tienCk = 0;
                        if (report.SummaryBlocks.Count > 0)
                        {
                            tienDk = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(baoCao)); // Đầu kỳ
                        }
                        if (report.SummaryBlocks.Count > 3)
                        {
                            tienCk = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(baoCao)); // Cuối kỳ
                        }

                        dtFind.AddColumn("TienDK", typeof(double));
                        dtFind.AddColumn("TienCK", typeof(double));
                        var row0 = dtFind.Rows[0];
                        row0["TienDK"] = tienDk;
                        row0["TienCK"] = tienCk;
                        if (!string.IsNullOrEmpty(makh))
                        {
                            var dtKh = DanhMucs.GetDataInfo_KhachHang(makh);
                            dtFind.AppendTable(dtKh);
                        }

                    }
                )
            ;
        }
    }


}
