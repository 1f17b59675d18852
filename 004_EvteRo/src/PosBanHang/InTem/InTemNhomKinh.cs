using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace EvteRo.PosBanHang.InTem
{
    /// <summary>
    /// Logic thuần (không phụ thuộc DB/UI) cho "In Tem Nhóm Kính": in tem dán lên hàng theo
    /// đơn đặt hàng / hóa đơn bán.
    /// </summary>
    public static class InTemNhomKinhData
    {
        // ----- Tên cột trên lưới (đồng bộ toàn bộ form) -----
        public const string ColChon = "Chon";
        public const string ColSLTem = "SLTem";
        public const string ColGhiChuTem = "GhiChuTem";
        public const string ColSoTamCT = "SoTamCT";
        public const string ColTrangThai = "TrangThai";
        public const string ColNhomCT = "NhomCT";
        public const string ColTenLoaiCT = "TenLoaiCT";

        public static string TenLoaiCT(string loaiCT)
            => loaiCT == InTemNhomKinhRepository.LoaiDDH ? "ĐĐH" : "HĐB";

        /// <summary>Nhãn ngày trên tem: luôn là "Giao".</summary>
        public static string NhanNgay(string loaiCT)
            => "Giao";

        /// <summary>
        /// This uses the current culture, so separators follow the machine locale; under en-US,
        /// 1219.5 gives "1,219.5".
        /// </summary>
        public static string Num(double v)
            => v.ToString("#,##0.##", CultureInfo.CurrentCulture);

        /// <summary>Số tấm mặc định: làm tròn lên SoLuongCW, nếu không có thì SoLuong; 0 nếu cả hai không dương.</summary>
        public static int SoTamMacDinh(double soLuongCW, double soLuong)
        {
            // Values within 1e-9 above a whole number count as that number, so float noise such as
            // 3.0000000001 gives 3 sheets, while a real fraction such as 2.5 still rounds up to 3.
            if (soLuongCW > 0) return (int)Math.Ceiling(soLuongCW - 1e-9);
            return soLuong > 0 ? (int)Math.Ceiling(soLuong - 1e-9) : 0;
        }

        /// <summary>
        /// Trạng thái in: "Chưa in" | "Đủ n/n" | "n/N".
        /// </summary>
        public static string TrangThai(int daIn, int soTam)
        {
            if (daIn <= 0) return "Chưa in";
            // A sheet count of 0 with any print already shows as complete, for example "Đủ 2/0".
            return daIn >= soTam ? $"Đủ {daIn}/{soTam}" : $"{daIn}/{soTam}";
        }

        /// <summary>Kích thước L × R hiển thị trên tem.</summary>
        public static string KichThuoc(double doDai, double doRong, string tenQuyCach)
        {
            if (doDai > 0 && doRong > 0) return $"{Num(doDai)} × {Num(doRong)}";
            if (doDai > 0) return $"L = {Num(doDai)}";
            if (doRong > 0) return $"R = {Num(doRong)}";
            return tenQuyCach ?? "";
        }

        /// <summary>
        /// Dựng cột tính toán cho lưới nguồn: Chon (mặc định bỏ chọn),
        /// TenLoaiCT, SoTamCT, SLTem, TrangThai, NhomCT. Là hàm thuần trên bảng → test được không cần DB.
        /// </summary>
        public static void PrepareGridTable(DataTable dt)
        {
            if (!dt.Columns.Contains(ColChon))
                dt.Columns.Add(ColChon, typeof(bool)).DefaultValue = false;
            AddCol(dt, ColTenLoaiCT, typeof(string));
            AddCol(dt, ColNhomCT, typeof(string));
            AddCol(dt, ColSoTamCT, typeof(int));
            AddCol(dt, ColSLTem, typeof(int));
            AddCol(dt, ColGhiChuTem, typeof(string));
            AddCol(dt, ColTrangThai, typeof(string));

            foreach (DataRow r in dt.Rows)
            {
                string loai = Str(r, "LoaiCT");
                int soTam = SoTamMacDinh(Dbl(r, "SoLuongCW"), Dbl(r, "SoLuong"));
                int daIn = (int)Dbl(r, "DaIn");
                // Every row is unchecked here, even when the Chon column already existed; the
                // false default applies only when the column is added above.
                r[ColChon] = false;
                r[ColTenLoaiCT] = TenLoaiCT(loai);
                r[ColSoTamCT] = soTam;
                r[ColSLTem] = soTam; // nhập tay được
                r[ColGhiChuTem] = Str(r, "GhiChu");
                r[ColTrangThai] = TrangThai(daIn, soTam);
                r[ColNhomCT] = $"{TenLoaiCT(loai)} {Str(r, "SoCT")} · {FmtDate(r, "NgayCT")} · "
                             + $"{Str(r, "TenKH")} · {NhanNgay(loai)} {FmtDate(r, "NgayGiao")}";
            }
            // Marks the computed values as the baseline, so rows start Unchanged and only later
            // user edits show as modifications.
            dt.AcceptChanges();
        }

        /// <summary>
        /// "Đổi số tem nhanh": đặt số tem = số tấm (toàn bộ) hoặc số tấm − đã in (phần còn lại);
        /// ở chế độ phần còn lại thì đánh dấu chọn theo số tem mới.
        /// </summary>
        public static void SetSoTem(IEnumerable<DataRow> rows, bool chiPhanChuaIn)
        {
            foreach (var r in rows)
            {
                int soTam = (int)Dbl(r, ColSoTamCT);
                // In remainder mode, lines with nothing left are unchecked so they drop out of
                // printing. Full mode leaves the checks as they are.
                if (chiPhanChuaIn)
                {
                    // Clamped at 0 because DaIn can exceed the sheet count after over-printing.
                    int sl = Math.Max(0, soTam - (int)Dbl(r, "DaIn"));
                    r[ColSLTem] = sl;
                    if (r.Table.Columns.Contains(ColChon)) r[ColChon] = sl > 0;
                }
                else
                {
                    r[ColSLTem] = soTam;
                }
            }
        }

        /// <summary>Dòng hợp lệ để in: chưa bị xóa và SLTem > 0.</summary>
        public static List<DataRow> PrintableRows(IEnumerable<DataRow> checkedRows)
            => checkedRows.Where(r => r.RowState != DataRowState.Deleted && Dbl(r, ColSLTem) > 0).ToList();

        /// <summary>
        /// Dựng 2 bảng cho report: "InTem" (mỗi tấm × mỗi bản 1 dòng) và "InTemDong"
        /// (1 dòng/hàng). Điền sẵn giá trị phái sinh (TieuDe, KichThuoc, DongDC, DongGCPhieu,
        /// ThongSo, TamText, MaQuet) để mẫu FRX chỉ tham chiếu.
        /// </summary>
        public static DataSet BuildPrintDataSet(IList<DataRow> rows, InTemOptions opt)
        {
            var ds = new DataSet("Data");
            var tb = NewPrintTable("InTem");
            var tbD = NewPrintTable("InTemDong");
            ds.Tables.Add(tb);
            ds.Tables.Add(tbD);
            // Copy count is at least 1, so zero or negative options still print one set. InTem
            // gets SLTem × copies rows; for example, 3 sheets and 2 copies give 6 rows, with
            // copies of the same sheet next to each other.
            int soBan = Math.Max(1, opt.SoBan);

            foreach (var src in rows)
            {
                int sl = (int)Dbl(src, ColSLTem);

                // Dòng hàng — luôn có 1 dòng/hàng.
                var td = tbD.NewRow();
                FillCommon(td, src, opt);
                td[ColSLTem] = sl;
                // tamSo 0 makes the default scan code end in "00", marking the line rather than a
                // sheet.
                td["MaQuet"] = MaQuet(src, opt.MaQuet, 0);
                tbD.Rows.Add(td);

                for (int i = 1; i <= sl; i++)
                {
                    for (int ban = 0; ban < soBan; ban++)
                    {
                        var t = tb.NewRow();
                        FillCommon(t, src, opt);
                        t[ColSLTem] = sl;
                        t["TamSo"] = i;
                        t["TongTam"] = sl;
                        t["TamText"] = opt.DanhSoTam ? $"Tấm {i}/{sl}" : $"SL {sl}";
                        t["MaQuet"] = MaQuet(src, opt.MaQuet, i);
                        tb.Rows.Add(t);
                    }
                }
            }
            return ds;
        }

        /// <summary>Dòng log cần ghi sau khi in: mỗi hàng có SLTem > 0 một dòng.</summary>
        public static List<InTemLogEntry> BuildLogEntries(IList<DataRow> rows)
            => rows.Select(r => new InTemLogEntry
                {
                    LoaiCT = Str(r, "LoaiCT"),
                    ID1 = Str(r, "ID1"),
                    IDItem = Convert.ToInt64(r["IDItem"]),
                    SoTem = (int)Dbl(r, ColSLTem)
                })
                .Where(e => e.SoTem > 0)
                .ToList();

        /// <summary>Cộng số tem vừa in vào DaIn và cập nhật lại trạng thái in trên lưới.</summary>
        public static void ApplyPrinted(IList<DataRow> rows)
        {
            foreach (var r in rows)
            {
                // Only the label count is added; copies do not count toward DaIn.
                int daIn = (int)Dbl(r, "DaIn") + (int)Dbl(r, ColSLTem);
                r["DaIn"] = daIn;
                r[ColTrangThai] = TrangThai(daIn, (int)Dbl(r, ColSoTamCT));
            }
        }

        // Cột chung giữa 2 bảng A (InTem) / B (InTemDong).
        private static void FillCommon(DataRow t, DataRow src, InTemOptions opt)
        {
            string loai = Str(src, "LoaiCT");
            string ten = Str(src, "TenKH");
            string diaChi = Str(src, "DcGiaoHang");
            string ghiChu = Str(src, "GhiChuCT");

            t["LoaiCT"] = loai;
            t[ColTenLoaiCT] = TenLoaiCT(loai);
            t["ID1"] = Str(src, "ID1");
            t["SoCT"] = Str(src, "SoCT");
            t["NgayGiao"] = FmtDate(src, "NgayGiao");
            t["NhanNgay"] = NhanNgay(loai);
            t["MaKH"] = Str(src, "MaKH");
            t["TenKH"] = ten;
            t["DcGiaoHang"] = diaChi;
            t["GhiChuCT"] = ghiChu;
            // TieuDe/DongDC/DongGCPhieu phụ thuộc tùy chọn in → tính sẵn.
            t["TieuDe"] = (opt.InTenKH && ten.Length > 0) ? ten : Str(src, "SoCT");
            t["DongDC"] = (opt.InDiaChi && diaChi.Length > 0) ? $"ĐC: {diaChi}" : "";
            t["DongGCPhieu"] = (opt.InGhiChuPhieu && ghiChu.Length > 0) ? $"GC phiếu: {ghiChu}" : "";
            t["IDItem"] = src["IDItem"];
            t["MaHang"] = Str(src, "MaHang");
            t["TenHang"] = Str(src, "TenHang");
            t["DVT"] = Str(src, "DVT");

            double doDay = Dbl(src, "DoDay");
            double doDai = Dbl(src, "DoDai");
            double doRong = Dbl(src, "DoRong");
            double tongSl = Dbl(src, "SoLuong"); // tổng số lượng
            t["DoDay"] = doDay;
            t["DoDai"] = doDai;
            t["DoRong"] = doRong;
            t["SoLuongCW"] = Dbl(src, "SoLuongCW");
            t["SoLuong"] = tongSl;
            string tenQC = Str(src, "TenQuyCach");
            t["TenQuyCach"] = tenQC;
            t["TenGC"] = Str(src, "TenGC");
            t[ColGhiChuTem] = Str(src, ColGhiChuTem);
            t["KichThuoc"] = KichThuoc(doDai, doRong, tenQC);

            // ThongSo — gộp thông số: "Dày 8 · SL 12 tấm · 1219x1956".
            var parts = new List<string>();
            if (doDay > 0) parts.Add($"Dày {Num(doDay)}");
            // Trim drops the trailing space when DVT is empty.
            parts.Add($"SL {Num(tongSl)} {Str(src, "DVT")}".Trim());
            // The specification name is only appended when a dimension exists; otherwise KichThuoc
            // already shows it.
            if (tenQC.Length > 0 && (doDai > 0 || doRong > 0)) parts.Add(tenQC);
            t["ThongSo"] = string.Join(" · ", parts);
        }

        /// <summary>
        /// Both report tables share this schema so FillCommon can fill either. TamSo, TongTam and
        /// TamText stay DBNull in InTemDong.
        /// </summary>
        private static DataTable NewPrintTable(string name)
        {
            var dt = new DataTable(name);
            foreach (var s in new[] { "LoaiCT", ColTenLoaiCT, "ID1", "SoCT", "NgayGiao", "NhanNgay",
                                      "MaKH", "TenKH", "DcGiaoHang", "GhiChuCT",
                                      "TieuDe", "DongDC", "DongGCPhieu" })
                dt.Columns.Add(s, typeof(string));
            dt.Columns.Add("IDItem", typeof(long));
            foreach (var s in new[] { "MaHang", "TenHang", "DVT" }) dt.Columns.Add(s, typeof(string));
            foreach (var s in new[] { "DoDay", "DoDai", "DoRong", "SoLuongCW", "SoLuong" })
                dt.Columns.Add(s, typeof(double));
            foreach (var s in new[] { "TenQuyCach", "TenGC", ColGhiChuTem, "KichThuoc", "ThongSo" })
                dt.Columns.Add(s, typeof(string));
            dt.Columns.Add(ColSLTem, typeof(int));
            dt.Columns.Add("TamSo", typeof(int));
            dt.Columns.Add("TongTam", typeof(int));
            dt.Columns.Add("TamText", typeof(string));
            dt.Columns.Add("MaQuet", typeof(string));
            return dt;
        }

        /// <summary>
        /// Nội dung mã quét trên tem theo kiểu: "MAHANG" (mã hàng), "SOCT" (số chứng từ),
        /// "KICHTHUOC" (mã hàng|kích thước); mặc định là SoCT|IDItem|số tấm.
        /// </summary>
        public static string MaQuet(DataRow r, string kind, int tamSo)
        {
            switch (kind)
            {
                case "MAHANG":
                    return Str(r, "MaHang");
                case "SOCT":
                    return Str(r, "SoCT");
                case "KICHTHUOC":
                {
                    double dd = Dbl(r, "DoDai"), dr = Dbl(r, "DoRong");
                    // With no width only the length is used; a width with zero length still gives
                    // "0x…".
                    string qc = dr > 0 ? Num(dd) + "x" + Num(dr) : Num(dd);
                    return Str(r, "MaHang") + "|" + qc;
                }
                default: // SoCT|IDItem|SoTam — phân biệt từng tấm
                    // "00" pads single digits, so sheet 3 gives "03" and sheet 123 gives "123".
                    return $"{Str(r, "SoCT")}|{r["IDItem"]}|{(tamSo > 0 ? tamSo.ToString("00") : "00")}";
            }
        }

        private static void AddCol(DataTable dt, string name, Type type)
        {
            if (!dt.Columns.Contains(name)) dt.Columns.Add(name, type);
        }

        // ----- Đọc row an toàn (nguồn từ SQL có thể rỗng) -----
        private static string Str(DataRow r, string col)
            => (!r.Table.Columns.Contains(col) || r[col] == DBNull.Value)
                ? "" : Convert.ToString(r[col]).Trim();

        private static double Dbl(DataRow r, string col)
        {
            if (!r.Table.Columns.Contains(col) || r[col] == DBNull.Value) return 0;
            // The value goes through an invariant string, so stored numbers parse the same under
            // any UI culture. Text that is not a number reads as 0. Callers cast to int, which
            // truncates, so 2.9 becomes 2.
            return double.TryParse(Convert.ToString(r[col], CultureInfo.InvariantCulture),
                NumberStyles.Any, CultureInfo.InvariantCulture, out double v) ? v : 0;
        }

        private static string FmtDate(DataRow r, string col)
            => (!r.Table.Columns.Contains(col) || r[col] == DBNull.Value) ? ""
                : Convert.ToDateTime(r[col]).ToString("dd/MM/yyyy");
    }

    /// <summary>Dòng log in tem cần ghi.</summary>
    public sealed class InTemLogEntry
    {
        public string LoaiCT;
        public string ID1;
        public long IDItem;
        public int SoTem;
    }
}
