/*
 * Reads and writes one employee record that spans the customer table S00T_KhachHang, the profile
 * table S13T_HoSoNhanSu and the per-employee pay items in S13T_NhanVienKhoanLuong. LoadHoSo and
 * LoadKhoanLuong query through Db and return DataTables. SaveHoSo runs on a DbExecutor passed in
 * by the caller and works in a fixed order: it writes the customer row, upserts the profile row,
 * optionally rewrites the manually entered pay items, then calls HopDongRepository.DongBoHoSo.
 * KiemTra checks the same info row and pay-item table and returns error messages joined by
 * newlines, or an empty string when it finds nothing. Small helpers turn blank text and missing
 * dates into DBNull before they are bound as parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using WelteRex;
using PrineVo;
using NLog;

namespace EvteRo.Crm.NhanSu {

    /// <summary>Nghiệp vụ hồ sơ NV (S00T_KhachHang + S13T_HoSoNhanSu + lương). Không UI.</summary>
    public static class NhanSuRepository {
        static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Same ten columns that ThamSoKhachHang reads from the info row and binds for the customer
        /// insert and update.
        /// </summary>
        internal static readonly string[] CotKhachHang = {
            "TenKH_V", "MaBoPhan", "SinhNhat", "DienThoai", "Email", "DiaChi", "SoCMND", "NgayCap", "NoiCap", "SuDung"
        };

        /// <summary>
        /// Same columns that SaveHoSo binds for the profile upsert, in the same order.
        /// </summary>
        internal static readonly string[] CotHoSo = {
            "GioiTinh", "ChucVu", "TrangThai", "NgayVaoLam", "NgayChinhThuc", "NgayNghiViec", "LoaiHopDong",
            "SoHopDong", "NgayHetHanHD", "LuongCoBan", "LuongDongBH", "CoDongBH", "SoNguoiPhuThuoc", "MaSoThueCN",
            "SoSoBHXH", "KhauTruThue10", "SoTaiKhoan", "NganHang", "PhepNamCoDinh", "GhiChu", "CuTru", "CamKet08", "NamCamKet08"
        };

        /// <summary>
        /// The LEFT JOIN still returns the customer row when no profile exists. CoHoSo is then 0,
        /// CuTru reads as 1 and CamKet08 as 0. An unknown code returns zero rows.
        /// </summary>
        const string SqlHoSo = @"SELECT k.MaKH, k.TenKH_V, k.MaBoPhan, k.SinhNhat, k.DienThoai, k.Email, k.DiaChi, k.SoCMND, k.NgayCap, k.NoiCap,
    k.SuDung, k.LoaiKH, k.IsNV, k.NguoiTao, k.NgayTao,
    h.GioiTinh, h.ChucVu, h.TrangThai, h.NgayVaoLam, h.NgayChinhThuc, h.NgayNghiViec, h.LoaiHopDong, h.SoHopDong,
    h.NgayHetHanHD, h.LuongCoBan, h.LuongDongBH, h.CoDongBH, h.SoNguoiPhuThuoc, h.MaSoThueCN, h.SoSoBHXH,
    h.KhauTruThue10, h.SoTaiKhoan, h.NganHang, h.PhepNamCoDinh, h.GhiChu,
    CuTru = ISNULL(h.CuTru, 1), CamKet08 = ISNULL(h.CamKet08, 0), h.NamCamKet08,
    CoHoSo = CONVERT(BIT, CASE WHEN h.MaNV IS NULL THEN 0 ELSE 1 END)
FROM dbo.S00T_KhachHang k
    LEFT JOIN dbo.S13T_HoSoNhanSu h ON h.MaNV = k.MaKH
WHERE k.MaKH = @MaNV";

        /// <summary>
        /// NguonText checks HopDongID first, so a row with both IDs is labelled as a contract row.
        /// Rows with neither ID are labelled as entered by hand. Sort order: contract and decision
        /// rows come before manual ones. Within each group, non-KT items come before KT deductions,
        /// then by STT (missing STT counts as 9999), code and start date.
        /// </summary>
        const string SqlKhoanLuong = @"SELECT n.RowID, n.MaNV, n.MaKhoan, k.TenKhoan, k.Loai,
    TenLoai = CASE WHEN k.Loai = 'KT' THEN N'Khấu trừ' WHEN k.Loai = 'PC' THEN N'Phụ cấp' ELSE NULL END,
    k.TheoCong, k.ChiuThue,
    TheoCongText = CASE WHEN k.TheoCong = 1 THEN N'✓' ELSE N'—' END,
    ChiuThueText = CASE WHEN k.ChiuThue = 1 THEN N'✓' ELSE N'—' END,
    n.SoTien, n.TuNgay, n.DenNgay, n.GhiChu, n.HopDongID, n.QuyetDinhID,
    NguonText = CASE WHEN n.HopDongID IS NOT NULL THEN N'HĐ ' + ISNULL(h.SoHopDong, N'')
        WHEN n.QuyetDinhID IS NOT NULL THEN N'QĐ ' + ISNULL(q.SoQD, N'') ELSE N'Nhập tay' END
FROM dbo.S13T_NhanVienKhoanLuong n
    LEFT JOIN dbo.S13T_KhoanLuong k ON k.MaKhoan = n.MaKhoan
    LEFT JOIN dbo.S13T_HopDongLD h ON h.ID = n.HopDongID
    LEFT JOIN dbo.S13T_QuyetDinh q ON q.ID = n.QuyetDinhID
WHERE n.MaNV = @MaNV
ORDER BY CASE WHEN n.HopDongID IS NULL AND n.QuyetDinhID IS NULL THEN 1 ELSE 0 END, CASE WHEN k.Loai = 'KT' THEN 1 ELSE 0 END, ISNULL(k.STT, 9999), n.MaKhoan, n.TuNgay";

        public static DataTable LoadHoSo(string maNV) {
            return Db.QueryReturnTable(SqlHoSo,
                new object[] { "@MaNV", SqlDbType.NVarChar, maNV ?? "" });
        }

        public static DataTable LoadKhoanLuong(string maNV) {
            return Db.QueryReturnTable(SqlKhoanLuong,
                new object[] { "@MaNV", SqlDbType.NVarChar, maNV ?? "" });
        }

        /// <summary>
        /// Runs on the caller's executor, so SaveHoSo checks and inserts through the same
        /// DbExecutor.
        /// </summary>
        public static bool TonTaiMa(DbExecutor db, string maNV) {
            object dem = db.ExecQuery_Scalar(
                "SELECT COUNT(*) FROM dbo.S00T_KhachHang WHERE MaKH = @MaKH",
                "@MaKH", SqlDbType.NVarChar, maNV);
            return Fields.ToInt(dem, 0) > 0;
        }

        /// <summary>
        /// The steps must stay in this order. The customer row has to exist before the profile row
        /// that uses the same code. DongBoHoSo is called last, after the profile and pay items are
        /// written.
        /// </summary>
        public static void SaveHoSo(DbExecutor db, DataRow info, bool themMoi, DataTable khoanLuong, string nguoiDung) {
            if (info == null)
                throw new ArgumentNullException("info");
            // The trimmed MaKH is the key for every statement below. A blank code is rejected
            // before anything is written.
            string maNV = CoreCols.GetString("MaKH", info).Trim();
            if (string.IsNullOrEmpty(maNV))
                throw new InvalidOperationException("Chưa có mã nhân viên.");

            if (themMoi) {
                // The duplicate check applies only to new records; the update branch does not look
                // for the row first.
                if (TonTaiMa(db, maNV))
                    throw new InvalidOperationException("Mã nhân viên " + maNV + " đã tồn tại.");
                // New rows are flagged as employee only (IsNV 1, IsKH 0, IsNCC 0). LoaiKH comes
                // from the extra parameters appended to ThamSoKhachHang's list.
                db.ExecNonQuery(@"INSERT INTO dbo.S00T_KhachHang (MaKH, TenKH_V, MaBoPhan, SinhNhat, DienThoai, Email, DiaChi, SoCMND, NgayCap, NoiCap,
    SuDung, LoaiKH, IsNV, IsKH, IsNCC, NguoiTao, NgayTao)
VALUES (@MaKH, @TenKH_V, @MaBoPhan, @SinhNhat, @DienThoai, @Email, @DiaChi, @SoCMND, @NgayCap, @NoiCap,
    @SuDung, @LoaiKH, 1, 0, 0, @NguoiTao, GETDATE())",
                    ThamSoKhachHang(info, maNV,
                        "@LoaiKH", SqlDbType.Int, 1,
                        "@NguoiTao", SqlDbType.NVarChar, nguoiDung));
            } else {
                // LoaiKH is combined with a bitwise OR so other bits survive. Existing 2 becomes
                // 3, and NULL becomes 1. NguoiTao and NgayTao are left untouched here.
                db.ExecNonQuery(@"UPDATE dbo.S00T_KhachHang
SET TenKH_V = @TenKH_V, MaBoPhan = @MaBoPhan, SinhNhat = @SinhNhat, DienThoai = @DienThoai, Email = @Email,
    DiaChi = @DiaChi, SoCMND = @SoCMND, NgayCap = @NgayCap, NoiCap = @NoiCap, SuDung = @SuDung,
    LoaiKH = ISNULL(LoaiKH, 0) | @LoaiKH, IsNV = 1
WHERE MaKH = @MaKH",
                    ThamSoKhachHang(info, maNV,
                        "@LoaiKH", SqlDbType.Int, 1));
            }

            // Values are normalised before binding. An empty TrangThai becomes "DL". Negative
            // salaries and dependant counts are clamped, so -500 is bound as 0. PhepNamCoDinh is
            // sent only when it is above 0, otherwise NULL. CuTru is true when the column is
            // missing or null, which matches the ISNULL(CuTru, 1) read in SqlHoSo. NamCamKet08 is
            // sent only when it is 2000 or more, so 0 becomes NULL.
            var hoSo = new List<object> {
                "@MaNV", SqlDbType.NVarChar, maNV,
                "@NguoiSua", SqlDbType.NVarChar, nguoiDung,
                "@GioiTinh", SqlDbType.NVarChar, Chuoi(info, "GioiTinh"),
                "@ChucVu", SqlDbType.NVarChar, Chuoi(info, "ChucVu"),
                "@TrangThai", SqlDbType.NVarChar, string.IsNullOrEmpty(CoreCols.GetString("TrangThai", info)) ? "DL" : CoreCols.GetString("TrangThai", info),
                "@NgayVaoLam", SqlDbType.Date, Ngay(info, "NgayVaoLam"),
                "@NgayChinhThuc", SqlDbType.Date, Ngay(info, "NgayChinhThuc"),
                "@NgayNghiViec", SqlDbType.Date, Ngay(info, "NgayNghiViec"),
                "@LoaiHopDong", SqlDbType.NVarChar, Chuoi(info, "LoaiHopDong"),
                "@SoHopDong", SqlDbType.NVarChar, Chuoi(info, "SoHopDong"),
                "@NgayHetHanHD", SqlDbType.Date, Ngay(info, "NgayHetHanHD"),
                "@LuongCoBan", SqlDbType.Float, Math.Max(0, CoreCols.GetDouble("LuongCoBan", info)),
                "@LuongDongBH", SqlDbType.Float, Math.Max(0, CoreCols.GetDouble("LuongDongBH", info)),
                "@CoDongBH", SqlDbType.Bit, CoreCols.GetBool("CoDongBH", info, false),
                "@SoNguoiPhuThuoc", SqlDbType.Int, Math.Max(0, CoreCols.GetInt("SoNguoiPhuThuoc", info, 0)),
                "@MaSoThueCN", SqlDbType.NVarChar, Chuoi(info, "MaSoThueCN"),
                "@SoSoBHXH", SqlDbType.NVarChar, Chuoi(info, "SoSoBHXH"),
                "@KhauTruThue10", SqlDbType.Bit, CoreCols.GetBool("KhauTruThue10", info, false),
                "@SoTaiKhoan", SqlDbType.NVarChar, Chuoi(info, "SoTaiKhoan"),
                "@NganHang", SqlDbType.NVarChar, Chuoi(info, "NganHang"),
                "@PhepNamCoDinh", SqlDbType.Float, CoreCols.GetDouble("PhepNamCoDinh", info) > 0 ? (object)CoreCols.GetDouble("PhepNamCoDinh", info) : DBNull.Value,
                "@GhiChu", SqlDbType.NVarChar, Chuoi(info, "GhiChu"),
                "@CuTru", SqlDbType.Bit, !info.Table.Columns.Contains("CuTru") || info["CuTru"] == DBNull.Value || CoreCols.GetBool("CuTru", info, false),
                "@CamKet08", SqlDbType.Bit, CoreCols.GetBool("CamKet08", info, false),
                "@NamCamKet08", SqlDbType.Int, CoreCols.GetInt("NamCamKet08", info, 0) >= 2000 ? (object)CoreCols.GetInt("NamCamKet08", info, 0) : DBNull.Value
            };
            // A single batch either updates the existing profile or inserts a new one. On insert,
            // NguoiTao receives the same @NguoiSua user value.
            db.ExecNonQuery(@"IF EXISTS (SELECT 1 FROM dbo.S13T_HoSoNhanSu WHERE MaNV = @MaNV)
    UPDATE dbo.S13T_HoSoNhanSu
    SET GioiTinh = @GioiTinh, ChucVu = @ChucVu, TrangThai = @TrangThai, NgayVaoLam = @NgayVaoLam,
        NgayChinhThuc = @NgayChinhThuc, NgayNghiViec = @NgayNghiViec, LoaiHopDong = @LoaiHopDong,
        SoHopDong = @SoHopDong, NgayHetHanHD = @NgayHetHanHD, LuongCoBan = @LuongCoBan, LuongDongBH = @LuongDongBH,
        CoDongBH = @CoDongBH, SoNguoiPhuThuoc = @SoNguoiPhuThuoc, MaSoThueCN = @MaSoThueCN, SoSoBHXH = @SoSoBHXH,
        KhauTruThue10 = @KhauTruThue10, SoTaiKhoan = @SoTaiKhoan, NganHang = @NganHang, PhepNamCoDinh = @PhepNamCoDinh,
        GhiChu = @GhiChu, CuTru = @CuTru, CamKet08 = @CamKet08, NamCamKet08 = @NamCamKet08,
        NguoiSua = @NguoiSua, NgaySua = GETDATE()
    WHERE MaNV = @MaNV
ELSE
    INSERT INTO dbo.S13T_HoSoNhanSu (MaNV, GioiTinh, ChucVu, TrangThai, NgayVaoLam, NgayChinhThuc, NgayNghiViec,
        LoaiHopDong, SoHopDong, NgayHetHanHD, LuongCoBan, LuongDongBH, CoDongBH, SoNguoiPhuThuoc, MaSoThueCN, SoSoBHXH,
        KhauTruThue10, SoTaiKhoan, NganHang, PhepNamCoDinh, GhiChu, CuTru, CamKet08, NamCamKet08, NguoiTao, NgayTao)
    VALUES (@MaNV, @GioiTinh, @ChucVu, @TrangThai, @NgayVaoLam, @NgayChinhThuc, @NgayNghiViec,
        @LoaiHopDong, @SoHopDong, @NgayHetHanHD, @LuongCoBan, @LuongDongBH, @CoDongBH, @SoNguoiPhuThuoc, @MaSoThueCN, @SoSoBHXH,
        @KhauTruThue10, @SoTaiKhoan, @NganHang, @PhepNamCoDinh, @GhiChu, @CuTru, @CamKet08, @NamCamKet08, @NguoiSua, GETDATE())",
                hoSo.ToArray());

            // A null table leaves pay items untouched. An empty table still removes every manual
            // item, because SaveKhoanLuong deletes before it inserts.
            if (khoanLuong != null)
                SaveKhoanLuong(db, maNV, khoanLuong);
            HopDongRepository.DongBoHoSo(db, maNV, nguoiDung, true);
        }

        public static void SaveKhoanLuong(DbExecutor db, string maNV, DataTable khoanLuong) {
            // Only rows with neither a contract nor a decision ID are deleted. All rows from the
            // table are then inserted fresh, so RowID values of manual items are not kept.
            db.ExecNonQuery("DELETE FROM dbo.S13T_NhanVienKhoanLuong WHERE MaNV = @MaNV AND HopDongID IS NULL AND QuyetDinhID IS NULL",
                new object[] { "@MaNV", SqlDbType.NVarChar, maNV });
            foreach (DataRow row in khoanLuong.Rows) {
                // This check must come first, because reading a column value from a Deleted row
                // throws.
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                    continue;
                // && binds tighter than ||, so a row is skipped when either ID column exists and
                // holds a value. Such rows survived the DELETE above, and inserting them again
                // would duplicate them.
                if (row.Table.Columns.Contains("HopDongID") && row["HopDongID"] != DBNull.Value
                    || row.Table.Columns.Contains("QuyetDinhID") && row["QuyetDinhID"] != DBNull.Value)
                    continue; // dòng do HĐ/QĐ tự động sinh — giữ nguyên, không sửa tay
                string maKhoan = CoreCols.GetString("MaKhoan", row).Trim();
                // Rows with a blank code are dropped silently. KiemTra also ignores them.
                if (string.IsNullOrEmpty(maKhoan))
                    continue;
                // SoTien is bound as read, with no clamp to zero. Missing dates are bound as
                // DBNull.
                db.ExecNonQuery(@"INSERT INTO dbo.S13T_NhanVienKhoanLuong (MaNV, MaKhoan, SoTien, TuNgay, DenNgay, GhiChu)
VALUES (@MaNV, @MaKhoan, @SoTien, @TuNgay, @DenNgay, @GhiChu)",
                    "@MaNV", SqlDbType.NVarChar, maNV,
                    "@MaKhoan", SqlDbType.NVarChar, maKhoan,
                    "@SoTien", SqlDbType.Float, CoreCols.GetDouble("SoTien", row),
                    "@TuNgay", SqlDbType.Date, Ngay(row, "TuNgay"),
                    "@DenNgay", SqlDbType.Date, Ngay(row, "DenNgay"),
                    "@GhiChu", SqlDbType.NVarChar, Chuoi(row, "GhiChu"));
            }
        }

        /// <summary>
        /// Each failed check appends one message, and all messages are returned together. A null
        /// table skips the pay-item checks.
        /// </summary>
        public static string KiemTra(DataRow info, DataTable khoanLuong) {
            var loi = new List<string>();
            DateTime? ngayVao = NgayGiaTri(info, "NgayVaoLam");
            DateTime? ngayChinhThuc = NgayGiaTri(info, "NgayChinhThuc");
            DateTime? ngayNghi = NgayGiaTri(info, "NgayNghiViec");
            string trangThai = CoreCols.GetString("TrangThai", info);

            if (!ngayVao.HasValue)
                loi.Add("Chưa nhập ngày vào làm (dùng để chấm công và tính phép).");
            if (ngayVao.HasValue && ngayChinhThuc.HasValue && ngayChinhThuc.Value < ngayVao.Value)
                loi.Add("Ngày chính thức phải từ ngày vào làm trở đi.");
            if (ngayVao.HasValue && ngayNghi.HasValue && ngayNghi.Value < ngayVao.Value)
                loi.Add("Ngày nghỉ việc phải từ ngày vào làm trở đi.");
            // These two checks together require a leaving date exactly when the status is "NV",
            // compared case-insensitively.
            if (string.Equals(trangThai, "NV", StringComparison.OrdinalIgnoreCase) && !ngayNghi.HasValue)
                loi.Add("Trạng thái đã nghỉ việc cần nhập ngày nghỉ việc.");
            if (ngayNghi.HasValue && !string.Equals(trangThai, "NV", StringComparison.OrdinalIgnoreCase))
                loi.Add("Đã nhập ngày nghỉ việc: chọn trạng thái \"Đã nghỉ việc\" hoặc xóa ngày nghỉ.");
            if (CoreCols.GetDouble("LuongCoBan", info) < 0 || CoreCols.GetDouble("LuongDongBH", info) < 0)
                loi.Add("Lương không được âm.");

            if (khoanLuong != null) {
                // Unlike SaveKhoanLuong, this filter keeps contract and decision rows, so they
                // also take part in the date and overlap checks.
                var rows = khoanLuong.Rows.Cast<DataRow>()
                    .Where(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached)
                    .Where(r => !string.IsNullOrEmpty(CoreCols.GetString("MaKhoan", r).Trim()))
                    .ToList();
                foreach (DataRow r in rows) {
                    DateTime? tu = NgayGiaTri(r, "TuNgay"), den = NgayGiaTri(r, "DenNgay");
                    if (tu.HasValue && den.HasValue && den.Value < tu.Value)
                        loi.Add("Khoản " + CoreCols.GetString("MaKhoan", r) + ": đến ngày nhỏ hơn từ ngày.");
                }
                // Codes are grouped case-insensitively after trimming, so "pc01" and "PC01 " fall
                // in the same group.
                foreach (var group in rows.GroupBy(r => CoreCols.GetString("MaKhoan", r).Trim(), StringComparer.OrdinalIgnoreCase)) {
                    var items = group.ToList();
                    for (int i = 0; i < items.Count; i++)
                        for (int j = i + 1; j < items.Count; j++) {
                            if (GiaoNhau(items[i], items[j])) {
                                loi.Add("Khoản " + group.Key + " có các dòng trùng thời gian áp dụng.");
                                // Setting i to the count ends the outer loop as well. Each code
                                // therefore gets at most one overlap message, however many pairs
                                // overlap.
                                i = items.Count;
                                break;
                            }
                        }
                }
            }
            return string.Join(Environment.NewLine, loi);
        }

        static bool GiaoNhau(DataRow a, DataRow b) {
            // A missing start counts as unbounded in the past and a missing end as unbounded in
            // the future. Two open-ended rows therefore always overlap.
            DateTime tuA = NgayGiaTri(a, "TuNgay") ?? DateTime.MinValue;
            DateTime denA = NgayGiaTri(a, "DenNgay") ?? DateTime.MaxValue;
            DateTime tuB = NgayGiaTri(b, "TuNgay") ?? DateTime.MinValue;
            DateTime denB = NgayGiaTri(b, "DenNgay") ?? DateTime.MaxValue;
            // Both ends are inclusive. A row ending on day 10 and another starting on day 10
            // overlap.
            return tuA <= denB && tuB <= denA;
        }

        /// <summary>Số THÁNG làm việc từ ngày vào đến ngày tính (dùng tính thâm niên).</summary>
        public static int SoThangLamViec(DateTime ngayVao, DateTime denNgay) {
            if (denNgay < ngayVao)
                return 0;
            // Counts calendar month boundaries, then drops the last month if it is not yet
            // complete. For example, the 15th of month 1 to the 14th of month 3 gives 2, which
            // becomes 1 because 15 > 14.
            int thang = (denNgay.Year - ngayVao.Year) * 12 + denNgay.Month - ngayVao.Month;
            if (ngayVao.Day > denNgay.Day)
                thang--;
            return Math.Max(0, thang);
        }

        public static string ThamNienText(int soThang) {
            if (soThang <= 0)
                return "0 tháng";
            // For example, 26 months gives "2 năm 2 tháng" and 12 gives "1 năm 0 tháng". Below 12,
            // the year part is left out.
            int nam = soThang / 12;
            int thang = soThang % 12;
            return (nam > 0 ? nam + " năm " : "") + thang + " tháng";
        }

        public static DateTime? NgayGiaTri(DataRow row, string col) {
            // A null row, a missing column or DBNull all give null, so callers can pass rows from
            // any table.
            if (row == null || !row.Table.Columns.Contains(col) || row[col] == DBNull.Value)
                return null;
            DateTime d = CoreCols.GetDateTime(col, row);
            // Any year up to 1900 is treated as no date. The time of day is dropped, so
            // comparisons are by day only.
            return d.Year > 1900 ? (DateTime?)d.Date : null;
        }

        static object Ngay(DataRow row, string col) {
            DateTime? d = NgayGiaTri(row, col);
            // Converts to DBNull so the value can go straight into a parameter list.
            return d.HasValue ? (object)d.Value : DBNull.Value;
        }

        static object Chuoi(DataRow row, string col) {
            string s = CoreCols.GetString(col, row);
            // Blank or whitespace-only text is stored as NULL; anything else is trimmed.
            return string.IsNullOrWhiteSpace(s) ? (object)DBNull.Value : s.Trim();
        }

        /// <summary>
        /// Builds the customer parameters shared by insert and update as name, type, value triples.
        /// TenKH_V is trimmed but never turned into NULL. SuDung defaults to true when the column
        /// is missing or null.
        /// </summary>
        static object[] ThamSoKhachHang(DataRow info, string maNV, params object[] them) {
            var ps = new List<object> {
                "@MaKH", SqlDbType.NVarChar, maNV,
                "@TenKH_V", SqlDbType.NVarChar, CoreCols.GetString("TenKH_V", info).Trim(),
                "@MaBoPhan", SqlDbType.NVarChar, Chuoi(info, "MaBoPhan"),
                "@SinhNhat", SqlDbType.DateTime, Ngay(info, "SinhNhat"),
                "@DienThoai", SqlDbType.NVarChar, Chuoi(info, "DienThoai"),
                "@Email", SqlDbType.NVarChar, Chuoi(info, "Email"),
                "@DiaChi", SqlDbType.NVarChar, Chuoi(info, "DiaChi"),
                "@SoCMND", SqlDbType.NVarChar, Chuoi(info, "SoCMND"),
                "@NgayCap", SqlDbType.DateTime, Ngay(info, "NgayCap"),
                "@NoiCap", SqlDbType.NVarChar, Chuoi(info, "NoiCap"),
                "@SuDung", SqlDbType.Bit, !info.Table.Columns.Contains("SuDung") || info["SuDung"] == DBNull.Value || CoreCols.GetBool("SuDung", info, false)
            };
            // The caller's extra triples are appended: LoaiKH and NguoiTao for insert, LoaiKH
            // alone for update.
            ps.AddRange(them);
            return ps.ToArray();
        }
    }
}
