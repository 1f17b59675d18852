using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using TalriRo;
using ValvaTix;
using NLog;
using OfficeOpenXml;

namespace EvteRo.PosSanXuat.ExportGiaCong
{
    /// <summary>Xuất file Excel Sản xuất Gia công theo mẫu, mỗi mã hàng một file.</summary>
    public static class ExportGiaCongService
    {
        public const string TemplateFile = "ExportSanXuatWelnoZa.xlsx";

        /// <summary>Tên file xuất ra cho một mã hàng:
        /// "[Ma_Hang]_[TuNgay ddMMyyyy]-[DenNgay ddMMyyyy]". <paramref name="maHang"/> rỗng → KhongMa;
        /// ký tự không hợp lệ trên tên file thay bằng "_".</summary>
        public static string TenFile(string maHang, DateTime tuNgay, DateTime denNgay)
        {
            // Example: maHang " A/B " becomes "A_B_ddMMyyyy-ddMMyyyy", because it is trimmed first
            // and then each invalid file-name character is replaced. A blank code gives
            // "KhongMa_...".
            string ma = string.IsNullOrWhiteSpace(maHang) ? "KhongMa" : maHang.Trim();
            string ten = ma + "_" + tuNgay.ToString("ddMMyyyy") + "-" + denNgay.ToString("ddMMyyyy");
            foreach (char c in Path.GetInvalidFileNameChars())
                ten = ten.Replace(c, '_');
            return ten;
        }

        public static List<IGrouping<string, DataRow>> NhomTheoMaHang(IEnumerable<DataRow> dong)
        {
            // Codes are trimmed and grouped case-insensitively, so "ab " and "AB" share one file.
            // Blank or null codes form the group "".
            return dong.GroupBy(r => (CoreCols.GetString("MaHang", r) ?? "").Trim(), StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>Một file xuất ra (mỗi mã hàng một file riêng): đường dẫn đầy đủ + danh sách dòng gốc tương ứng.</summary>
        public sealed class FileXuat
        {
            public string MaHang { get; set; }
            public string DuongDan { get; set; }
            /// <summary>Đúng các DataRow gốc đã đưa vào file.</summary>
            public List<DataRow> Dong { get; set; }
        }

        /// <summary><paramref name="onProgress"/>(đã xử lí, tổng số file, mã hàng đang xử lí) — gọi TRƯỚC mỗi file
        /// và một lần cuối với đủ tổng số (xong); đã xử lí cộng dồn theo SỐ FILE. Caller truyền null để bỏ qua.</summary>
        public static List<FileXuat> Xuat(IEnumerable<DataRow> dong, string thuMuc, DateTime tuNgay, DateTime denNgay, Action<int, int, string> onProgress = null)
        {
            var nhom = NhomTheoMaHang(dong);
            var ketQua = new List<FileXuat>();
            int daXuat = 0;
            foreach (var g in nhom)
            {
                // Reported before each file with the number of files already done. For empty
                // input, only the final (0, 0, null) call happens and an empty list is returned.
                onProgress?.Invoke(daXuat, nhom.Count, g.Key);
                // Materialised once, so the rows written to the file are exactly the rows returned
                // in FileXuat.Dong.
                var soanDong = g.ToList();
                var duongDan = XuatMotFile(soanDong, thuMuc, TenFile(g.Key, tuNgay, denNgay));
                ketQua.Add(new FileXuat { MaHang = g.Key, DuongDan = duongDan, Dong = soanDong });
                daXuat++;
            }
            onProgress?.Invoke(nhom.Count, nhom.Count, null);
            return ketQua;
        }

        /// <summary>Xuất các dòng vào một file theo mẫu <see cref="TemplateFile"/> trong <paramref name="thuMuc"/>.
        /// Trả về đường dẫn đầy đủ file đã xuất.</summary>
        public static string XuatMotFile(List<DataRow> dong, string thuMuc, string tenFile)
        {
            // Every row must have all columns of dong[0].Table, because values are copied by
            // column name.
            if (dong == null || dong.Count == 0) throw new ArgumentException("Không có dòng để xuất.");

            // Clone cấu trúc + copy chỉ cột thật, bỏ cột nội bộ Chon/NhomHD — kiểu dữ liệu
            // của từng cột giữ nguyên từ DataTable gốc.
            DataTable dt = dong[0].Table.Clone();
            // Clone copies only the schema, not the rows. Chon and NhomHD are removed so they are
            // not written to the file.
            foreach (string cotNb in CotNoiBo.Where(c => (c != null) && dt.Columns.Contains(c)))
                dt.Columns.Remove(cotNb);
            foreach (DataRow r in dong)
            {
                DataRow dr = dt.NewRow();
                foreach (DataColumn c in dt.Columns) dr[c.ColumnName] = r[c.ColumnName];
                dt.Rows.Add(dr);
            }

            using (var xlsx = new XlsxExporter(TemplateFile, 1, thuMuc, tenFile))
            {
                var ws = xlsx.SheetWriter.Worksheet;
                // Data starts on the template row that contains "[STT]".
                int beginRow = xlsx.SheetWriter.FindBeginTemplateRow("[STT]", true).Row;

                // Đọc công thức ở dòng dữ liệu đầu (beginRow) TRƯỚC khi ghi, lưu dạng R1C1
                // để áp tương đối xuống từng dòng dữ liệu.
                var congThuc = CongThucDongMau(ws, beginRow);
                var cotNgay = CotNgay(ws, beginRow, dt);

                xlsx.ExportItems(dt);
                // Assumes ExportItems writes one sheet row per DataTable row, starting at
                // beginRow.
                int lastRow = beginRow + dt.Rows.Count - 1;

                foreach (var kv in congThuc)
                {
                    for (int row = beginRow; row <= lastRow; row++)
                        ws.Cells[row, kv.Key].FormulaR1C1 = kv.Value;
                }

                // Cột ngày chưa có định dạng trên mẫu: gán dd/MM/yyyy cho cả vùng dữ liệu.
                foreach (int colNgay in cotNgay)
                    ws.Cells[beginRow, colNgay, lastRow, colNgay].Style.Numberformat.Format = "dd/MM/yyyy";

                // Tính sẵn công thức trước khi lưu.
                try
                {
                    // If calculation fails, it is only logged, and the file is still saved without
                    // computed values.
                    ws.Calculate();
                }
                catch (Exception ex)
                {
                    log.Warn("Tinh cong thuc file {0}: {1}", tenFile, ex.Message);
                }

                xlsx.Save(XlsxPageSize.A4, false);

                return xlsx.ExcelFileName;
            }
        }

        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        private static readonly string[] CotNoiBo = { "Chon", "NhomHD" };

        /// <summary>Công thức (R1C1) theo từng cột tại dòng mẫu.</summary>
        private static Dictionary<int, string> CongThucDongMau(ExcelWorksheet ws, int dongMau)
        {
            var ket = new Dictionary<int, string>();
            // Dimension is null on an empty sheet.
            if (ws.Dimension == null) return ket;
            for (int c = 1; c <= ws.Dimension.End.Column; c++)
            {
                var o = ws.Cells[dongMau, c];
                if (!string.IsNullOrEmpty(o.Formula)) ket[c] = o.FormulaR1C1;
            }
            return ket;
        }

        /// <summary>Cột mà ô dòng mẫu ghi [TenCot] với cột nguồn kiểu DateTime và ô mẫu chưa có
        /// định dạng số (rỗng hoặc General).</summary>
        private static List<int> CotNgay(ExcelWorksheet ws, int dongMau, DataTable dt)
        {
            var ket = new List<int>();
            if (ws.Dimension == null) return ket;
            for (int c = 1; c <= ws.Dimension.End.Column; c++)
            {
                var o = ws.Cells[dongMau, c];
                string ma = (o.Value?.ToString() ?? "").Trim();
                // Only cells whose entire text is "[ColumnName]" count.
                if (!ma.StartsWith("[") || !ma.EndsWith("]")) continue;
                string ten = ma.Substring(1, ma.Length - 2);
                if (!dt.Columns.Contains(ten) || dt.Columns[ten].DataType != typeof(DateTime)) continue;
                string fmtGoc = o.Style.Numberformat.Format ?? "";
                // A format already set on the template row is kept.
                if (fmtGoc.Length == 0 || fmtGoc.Equals("General", StringComparison.OrdinalIgnoreCase))
                    ket.Add(c);
            }
            return ket;
        }
    }
}
