/*
 * Builds the yearly personal income tax settlement export. BangXuat reads the stored settlement
 * through QuyetToanRepository and turns it into four in-memory tables: the declaration indicators,
 * resident employees (05-1), non-resident or short-contract employees (05-2) and dependents
 * (05-3). Xuat writes each table to its own worksheet with a title, the company line and a
 * formatted grid. All repository calls pass a null executor, so they take the static Db query
 * path. The export reflects whatever Lap last saved, not a fresh calculation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using TalriRo;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Both public methods are read-only toward the database; building or recalculating the
    /// settlement happens in QuyetToanRepository.Lap.
    /// </summary>
    public static class QuyetToanExcel
    {
        /// <summary>To khai va 3 bang phu luc theo mau to khai 05/QTT ban dien tu.</summary>
        public static List<DataTable> BangXuat(int nam)
        {
            var kq = new List<DataTable>();
            var chi_tieu = new DataTable("05-QTT-TNCN");
            chi_tieu.Columns.Add("STT"); chi_tieu.Columns.Add("Chỉ tiêu"); chi_tieu.Columns.Add("ĐVT");
            // Only the value column is typed as double, so Xuat formats just this column with
            // thousands separators.
            chi_tieu.Columns.Add("Giá trị", typeof(double));
            foreach (var c in QuyetToanRepository.ChiTieu(null, nam))
                chi_tieu.Rows.Add(c.So, c.Ten, c.DonVi, string.IsNullOrEmpty(c.DonVi) ? (object)DBNull.Value : c.GiaTri);
            kq.Add(chi_tieu);

            // One saved-rows table feeds both 05-1 and 05-2; each appendix filters it by PhuLuc,
            // and rows with any other PhuLuc appear in neither.
            var bang = QuyetToanRepository.LoadNhanVien(null, nam);
            var cu_tru = new DataTable("05-1-BK-QTT");
            foreach (var c in new[] { "STT", "Họ và tên", "MST", "Số CCCD/hộ chiếu", "Ủy quyền QT thay" }) cu_tru.Columns.Add(c);
            foreach (var c in new[] { "Tổng TNCT", "Số NPT", "Giảm trừ gia cảnh", "Bảo hiểm được trừ", "TN tính thuế", "Thuế đã khấu trừ", "Thuế phải khấu trừ", "Thuế nộp thừa", "Thuế còn phải nộp" })
                cu_tru.Columns.Add(c, typeof(double));
            var stt = 0;
            // STT restarts at 1 for each appendix and counts only the rows that pass the filter.
            foreach (var r in bang.Rows.Cast<DataRow>().Where(r => CoreCols.GetString("PhuLuc", r) == "05-1"))
                cu_tru.Rows.Add((++stt).ToString(), CoreCols.GetString("TenNV", r), CoreCols.GetString("MaSoThueCN", r), CoreCols.GetString("SoCCCD", r), CoreCols.GetBool("UyQuyen", r, false) ? "X" : "",
                    CoreCols.GetDouble("ThuNhapChiuThue", r), CoreCols.GetInt("SoNguoiPhuThuoc", r, 0), CoreCols.GetDouble("GiamTru", r), CoreCols.GetDouble("BaoHiem", r),
                    CoreCols.GetDouble("ThuNhapTinhThue", r), CoreCols.GetDouble("ThueDaKhauTru", r), CoreCols.GetDouble("ThuePhaiKhauTru", r), CoreCols.GetDouble("ThueNopThua", r), CoreCols.GetDouble("ThueConPhaiNop", r));
            kq.Add(cu_tru);

            var khong_cu_tru = new DataTable("05-2-BK-QTT");
            foreach (var c in new[] { "STT", "Họ và tên", "MST", "Số CCCD/hộ chiếu", "Cá nhân không cư trú" }) khong_cu_tru.Columns.Add(c);
            khong_cu_tru.Columns.Add("Tổng TNCT", typeof(double)); khong_cu_tru.Columns.Add("Thuế đã khấu trừ", typeof(double));
            stt = 0;
            // The marker column is "X" when CuTru is false or missing, because GetBool defaults to
            // false here.
            foreach (var r in bang.Rows.Cast<DataRow>().Where(r => CoreCols.GetString("PhuLuc", r) == "05-2"))
                khong_cu_tru.Rows.Add((++stt).ToString(), CoreCols.GetString("TenNV", r), CoreCols.GetString("MaSoThueCN", r), CoreCols.GetString("SoCCCD", r),
                    CoreCols.GetBool("CuTru", r, false) ? "" : "X", CoreCols.GetDouble("ThuNhapChiuThue", r), CoreCols.GetDouble("ThueDaKhauTru", r));
            kq.Add(khong_cu_tru);

            var phu_thuoc = new DataTable("05-3-BK-QTT");
            foreach (var c in new[] { "STT", "Họ tên người nộp thuế", "MST người nộp thuế", "Họ tên người phụ thuộc", "Ngày sinh", "MST người phụ thuộc",
                "Quốc tịch", "Số CCCD/hộ chiếu", "Quan hệ", "Từ tháng", "Đến tháng" }) phu_thuoc.Columns.Add(c);
            stt = 0;
            // The query already clamps TuThang and DenThang to the year and drops rows without
            // TuThang, so both dates are non-null by the time they are converted.
            foreach (DataRow r in QuyetToanRepository.LoadNguoiPhuThuoc(null, nam).Rows)
                phu_thuoc.Rows.Add((++stt).ToString(), CoreCols.GetString("TenNV", r), CoreCols.GetString("MaSoThueCN", r), CoreCols.GetString("HoTen", r),
                    r["NgaySinh"] == DBNull.Value ? "" : Convert.ToDateTime(r["NgaySinh"]).ToString("dd/MM/yyyy"),
                    CoreCols.GetString("MaSoThue", r), CoreCols.GetString("QuocTich", r), CoreCols.GetString("SoCCCD", r), CoreCols.GetString("QuanHe", r),
                    Convert.ToDateTime(r["TuThang"]).ToString("MM/yyyy"), Convert.ToDateTime(r["DenThang"]).ToString("MM/yyyy"));
            kq.Add(phu_thuoc);
            return kq;
        }
        /// <summary>Xuat 3 phu luc + to khai tong hop; moi phu luc la 1 sheet.</summary>
        public static void Xuat(int nam, string duongDan)
        {
            var thong_tin = ToKhaiRepository.ThongTinCongTy();
            using (var goi = new ExcelPackage())
            {
                // The sheet order follows the list order from BangXuat: declaration first, then
                // 05-1, 05-2 and 05-3.
                foreach (var bang in BangXuat(nam))
                {
                    var sheet = goi.Workbook.Worksheets.Add(bang.TableName);
                    // The worksheet name is the table name, and TieuDe maps that same name to the
                    // heading.
                    sheet.Cells[1, 1].Value = TieuDe(bang.TableName) + " - năm " + nam;
                    sheet.Cells[1, 1].Style.Font.Bold = true; sheet.Cells[1, 1].Style.Font.Size = 13;
                    // Row 2 stays empty when no company record is found.
                    sheet.Cells[2, 1].Value = thong_tin == null ? "" : "Người nộp thuế: " + CoreCols.GetString("TenCongTy", thong_tin) + " - MST: " + CoreCols.GetString("MST", thong_tin);
                    // The header row goes in row 4 and data starts in row 5, which the later
                    // ranges depend on; for example, 3 data rows occupy rows 5–7.
                    sheet.Cells[4, 1].LoadFromDataTable(bang, true);
                    using (var tieu_de = sheet.Cells[4, 1, 4, bang.Columns.Count])
                    {
                        tieu_de.Style.Font.Bold = true;
                        tieu_de.Style.Fill.PatternType = ExcelFillStyle.Solid;
                        tieu_de.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(226, 232, 240));
                        tieu_de.Style.WrapText = true;
                    }
                    // The row range 5 to 4 + Rows.Count only exists when there are rows, which is
                    // why empty tables are skipped.
                    for (var i = 0; i < bang.Columns.Count; i++)
                        if (bang.Columns[i].DataType == typeof(double) && bang.Rows.Count > 0)
                            sheet.Cells[5, i + 1, 4 + bang.Rows.Count, i + 1].Style.Numberformat.Format = "#,##0";
                    // With 3 rows the border covers rows 4–7; an empty table gets no border, not
                    // even on the header.
                    if (bang.Rows.Count > 0)
                    {
                        var vung = sheet.Cells[4, 1, 4 + bang.Rows.Count, bang.Columns.Count];
                        vung.Style.Border.Top.Style = vung.Style.Border.Bottom.Style = vung.Style.Border.Left.Style = vung.Style.Border.Right.Style = ExcelBorderStyle.Thin;
                    }
                    // Math.Max keeps the range at least two rows tall, so an empty table still
                    // autofits on its header. Widths are bounded between 8 and 60.
                    sheet.Cells[4, 1, 4 + Math.Max(1, bang.Rows.Count), bang.Columns.Count].AutoFitColumns(8, 60);
                }
                goi.SaveAs(new FileInfo(duongDan));
            }
        }
        /// <summary>
        /// Any name not listed, including the declaration table "05-QTT-TNCN", falls to the default
        /// heading.
        /// </summary>
        private static string TieuDe(string sheet)
        {
            switch (sheet)
            {
                case "05-1-BK-QTT": return "Phụ lục 05-1/BK-QTT-TNCN: cá nhân cư trú có hợp đồng lao động";
                case "05-2-BK-QTT": return "Phụ lục 05-2/BK-QTT-TNCN: cá nhân không cư trú / không ký HĐLĐ hoặc HĐ dưới 3 tháng";
                case "05-3-BK-QTT": return "Phụ lục 05-3/BK-QTT-TNCN: người phụ thuộc giảm trừ gia cảnh";
                default: return "Tờ khai quyết toán thuế TNCN 05/QTT-TNCN";
            }
        }
    }
}
