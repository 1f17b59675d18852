/*
 * Stores personnel decisions (S13T_QuyetDinh), their per-employee rows and their pay items, and
 * moves them through the statuses 0 (draft), 1 (issued) and 9 (cancelled). SaveNhap and XoaNhap
 * change only drafts. BanHanh turns a draft into an issued decision, and Huy sets any decision not
 * already cancelled to 9. Doc is the shared loader for issuing, checking and cancelling: it locks
 * the header row, resolves the type through LoadLoai and builds a DauQD with one QuyetDinhSuKien
 * per employee row. BanHanh and Huy first call ChanKyChot so that an overlapping closed payroll
 * period blocks them, then write or remove derived pay rows and call HopDongRepository.DongBoHoSo
 * for each employee. Methods given a DbExecutor run on the caller's executor, and the others query
 * through Db directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using TalriRo;
using WelteRex;
using PrineVo;
using SqlC = System.Data.SqlDbType;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Quyết định nhân sự (MISA Bước 9). Chốt trước khi áp hưởng lương: quyết định đã ban hành đổi giá trị ở
    /// hồ sơ + hợp đồng + khoản hưởng tự động; hủy thì quay ngược. Biến động thưởng phạt (B6) cũng đổ vào quyết định.
    /// </summary>
    public static class QuyetDinhRepository
    {
        /// <summary>
        /// Setting name that SaveNhap passes to HopDongRepository.SoMoi, together with the "QĐ"
        /// literal, when a new decision is saved with an empty SoQD.
        /// </summary>
        public const string ThamSoTienTo = "NS_TienToSoQuyetDinh";
        /// <summary>
        /// Working snapshot of one decision, built only by Doc and read by KiemTraBanHanh, BanHanh,
        /// SaThai, Huy and TraVeGiaTriCu within the same locked read.
        /// </summary>
        private class DauQD
        {
            public long ID; public string SoQD;
            public LoaiQuyetDinhInfo Loai;
            public DateTime NgayHieuLuc; public DateTime? NgayHetHieuLuc; public string HinhThucKL;
            public int TrangThai;
            /// <summary>
            /// Number of S13T_QuyetDinh_KhoanLuong rows for this decision, counted by Doc.
            /// </summary>
            public int SoKhoan;
            /// <summary>
            /// Decides whether ChanKyChot runs. For example, a type with DoiLuong and PhatSinhTien
            /// both false but with two pay items still counts, because SoKhoan is 2.
            /// </summary>
            public bool TacDongLuong { get { return Loai.DoiLuong || Loai.PhatSinhTien || SoKhoan > 0; } }
            /// <summary>
            /// One event per employee row, in RowID order from SqlNhanVien.
            /// </summary>
            public List<QuyetDinhSuKien> Dong = new List<QuyetDinhSuKien>();
            /// <summary>
            /// Per-employee amount keyed by MaNV, ignoring case; a repeated MaNV would keep the
            /// last value, which is why SaveNhap rejects duplicates.
            /// </summary>
            public Dictionary<string, double> SoTien = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
        }

        // ------------------------------------------------------------------ truy vấn chung

        public static Dictionary<string, LoaiQuyetDinhInfo> LoadLoai(DbExecutor db = null)
        {
            // With an executor the catalog is read inside the caller's transaction, as Doc needs;
            // without one it goes through Db.
            var t = db == null
                ? Db.QueryReturnTable("SELECT MaLoai, TenLoai, Nhom, TieuDe, DoiLuong, DoiChucVu, DoiBoPhan, CoThoiHan, PhatSinhTien, MauWord, SuDung FROM dbo.S13T_LoaiQuyetDinh")
                : db.ExecQuery_ReturnTable("SELECT MaLoai, TenLoai, Nhom, TieuDe, DoiLuong, DoiChucVu, DoiBoPhan, CoThoiHan, PhatSinhTien, MauWord, SuDung FROM dbo.S13T_LoaiQuyetDinh");
            // Keyed by trimmed MaLoai, ignoring case, so two codes that differ only by case or
            // spacing make ToDictionary throw. Rows with SuDung false are included, so Doc can
            // still resolve a type that is no longer in use.
            return t.Rows.Cast<DataRow>().Select(r => new LoaiQuyetDinhInfo
            {
                MaLoai = CoreCols.GetString("MaLoai", r).Trim(), TenLoai = CoreCols.GetString("TenLoai", r), Nhom = CoreCols.GetString("Nhom", r),
                TieuDe = CoreCols.GetString("TieuDe", r),
                DoiLuong = CoreCols.GetBool("DoiLuong", r), DoiChucVu = CoreCols.GetBool("DoiChucVu", r), DoiBoPhan = CoreCols.GetBool("DoiBoPhan", r),
                CoThoiHan = CoreCols.GetBool("CoThoiHan", r), PhatSinhTien = CoreCols.GetBool("PhatSinhTien", r),
                MauWord = CoreCols.GetString("MauWord", r), SuDung = CoreCols.GetBool("SuDung", r)
            }).ToDictionary(x => x.MaLoai, x => x, StringComparer.OrdinalIgnoreCase);
        }

        public static DataTable LoadQuyetDinh(string id)
        {
            // A null or non-numeric id leaves n at 0, so the query asks for ID 0 instead of
            // failing.
            long n; long.TryParse(id ?? "", out n);
            return Db.QueryReturnTable("SELECT q.* FROM dbo.S13T_QuyetDinh q WHERE q.ID = @ID",
                new object[] { "@ID", SqlC.BigInt, n });
        }

        /// <summary>
        /// Shared by LoadNhanVien, Doc and DuLieuIn. DuLieuIn splices extra columns in by replacing
        /// the exact text "SELECT n.RowID,", so that prefix must stay as written. TyLeTang is the
        /// percent change rounded to two places, for example 8,000,000 to 9,000,000 gives 12.5; it
        /// is NULL when the old salary is null or zero or the new one is null.
        /// </summary>
        private const string SqlNhanVien = @"SELECT n.RowID, n.QuyetDinhID, n.MaNV, TenNV = k.TenKH_V, n.ChucVuCu, n.ChucVuMoi,
    n.MaBoPhanCu, TenBoPhanCu = bc.TenBoPhan_V, n.MaBoPhanMoi, TenBoPhanMoi = bm.TenBoPhan_V, n.NoiLamViecMoi,
    n.LuongCoBanCu, n.LuongCoBanMoi,
    TyLeTang = CASE WHEN ISNULL(n.LuongCoBanCu, 0) > 0 AND n.LuongCoBanMoi IS NOT NULL
        THEN ROUND((n.LuongCoBanMoi - n.LuongCoBanCu) * 100.0 / n.LuongCoBanCu, 2) ELSE NULL END,
    n.LuongDongBHCu, n.LuongDongBHMoi, n.SoTien, n.GhiChu
FROM dbo.S13T_QuyetDinh_NhanVien n
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = n.MaNV
    LEFT JOIN dbo.S00T_BoPhan bc ON bc.MaBoPhan = n.MaBoPhanCu
    LEFT JOIN dbo.S00T_BoPhan bm ON bm.MaBoPhan = n.MaBoPhanMoi
WHERE n.QuyetDinhID = @ID
ORDER BY n.RowID";

        private const string SqlSuKien = @"SELECT q.ID, q.SoQD, q.MaLoai, n.MaNV, q.NgayHieuLuc, q.NgayHetHieuLuc, q.HinhThucKL,
    l.DoiLuong, l.DoiChucVu, l.DoiBoPhan,
    n.LuongCoBanCu, n.LuongCoBanMoi, n.LuongDongBHCu, n.LuongDongBHMoi, n.ChucVuCu, n.ChucVuMoi, n.MaBoPhanCu, n.MaBoPhanMoi
FROM dbo.S13T_QuyetDinh q
    INNER JOIN dbo.S13T_LoaiQuyetDinh l ON l.MaLoai = q.MaLoai
    INNER JOIN dbo.S13T_QuyetDinh_NhanVien n ON n.QuyetDinhID = q.ID
WHERE q.TrangThai = 1 ";

        /// <summary>
        /// Employee rows of one decision with names joined in, in RowID order.
        /// </summary>
        public static DataTable LoadNhanVien(long id) { return Db.QueryReturnTable(SqlNhanVien, new object[] { "@ID", SqlC.BigInt, id }); }

        public static DataTable LoadKhoanLuong(long id)
        {
            // LEFT JOIN keeps pay items whose code is missing from S13T_KhoanLuong, with null name
            // and kind. Only 'KT' and 'PC' get a TenLoai label, and the ✓/— columns are display
            // text for the two flags. RowID order matches the insert order in SaveNhap.
            return Db.QueryReturnTable(@"SELECT q.RowID, q.QuyetDinhID, q.MaKhoan, k.TenKhoan, k.Loai,
    TenLoai = CASE WHEN k.Loai = 'KT' THEN N'Khấu trừ' WHEN k.Loai = 'PC' THEN N'Phụ cấp' ELSE NULL END,
    k.TheoCong, k.ChiuThue,
    TheoCongText = CASE WHEN k.TheoCong = 1 THEN N'✓' ELSE N'—' END,
    ChiuThueText = CASE WHEN k.ChiuThue = 1 THEN N'✓' ELSE N'—' END,
    q.SoTien, q.Thoi, q.GhiChu
FROM dbo.S13T_QuyetDinh_KhoanLuong q
    LEFT JOIN dbo.S13T_KhoanLuong k ON k.MaKhoan = q.MaKhoan
WHERE q.QuyetDinhID = @ID
ORDER BY q.RowID", new object[] { "@ID", SqlC.BigInt, id });
        }

        /// <summary>Lương/chức vụ/bộ phận hiện tại của nhân viên — giá trị cũ đề xuất cho quyết định mới.</summary>
        public static DataRow GiaTriHienTai(string maNV)
        {
            // Both joins are LEFT, so an employee with no S13T_HoSoNhanSu row still returns, with
            // ChucVu null and both salaries forced to 0 by ISNULL. A null code is searched as an
            // empty string.
            DataTable t = Db.QueryReturnTable(@"SELECT k.MaKH, TenNV = k.TenKH_V, k.MaBoPhan, TenBoPhan = bp.TenBoPhan_V, h.ChucVu,
    LuongCoBan = ISNULL(h.LuongCoBan, 0), LuongDongBH = ISNULL(h.LuongDongBH, 0)
FROM dbo.S00T_KhachHang k
    LEFT JOIN dbo.S13T_HoSoNhanSu h ON h.MaNV = k.MaKH
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = k.MaBoPhan
WHERE k.MaKH = @MaNV", new object[] { "@MaNV", SqlC.NVarChar, maNV ?? "" });
            // Null when the code matches no row; otherwise the first row.
            return t.Rows.Count > 0 ? t.Rows[0] : null;
        }

        /// <summary>Nhân viên đang hoạt động trong bộ phận — dùng "thêm theo bộ phận".</summary>
        public static DataTable NhanVienTheoBoPhan(string maBoPhan)
        {
            // An empty department code matches every department. The INNER JOIN needs a profile
            // row. A missing status is treated as 'DL', so only an explicit 'NV' excludes an
            // employee, and so does Huy = 1.
            return Db.QueryReturnTable(@"SELECT k.MaKH FROM dbo.S00T_KhachHang k
    INNER JOIN dbo.S13T_HoSoNhanSu h ON h.MaNV = k.MaKH
WHERE (@BP = N'' OR k.MaBoPhan = @BP) AND ISNULL(h.TrangThai, N'DL') <> N'NV' AND ISNULL(k.Huy, 0) = 0
ORDER BY k.MaKH", new object[] { "@BP", SqlC.NVarChar, maBoPhan ?? "" });
        }

        /// <summary>
        /// Quyết định đã ban hành của nhân viên, dạng sự kiện.
        /// db null = ADO Db ngữ cảnh (import, B4); khác = dùng transaction của chốt lương (B5a.5).
        /// </summary>
        public static List<QuyetDinhSuKien> SuKienCuaNV(DbExecutor db, string maNV)
        {
            // Issued decisions only (TrangThai 1) of any type, one row per employee line of this
            // employee.
            string sql = @"SELECT q.ID, q.SoQD, q.MaLoai, n.MaNV, q.NgayHieuLuc, q.NgayHetHieuLuc, q.HinhThucKL,
    l.DoiLuong, l.DoiChucVu, l.DoiBoPhan,
    n.LuongCoBanCu, n.LuongCoBanMoi, n.LuongDongBHCu, n.LuongDongBHMoi, n.ChucVuCu, n.ChucVuMoi, n.MaBoPhanCu, n.MaBoPhanMoi
FROM dbo.S13T_QuyetDinh q
    INNER JOIN dbo.S13T_LoaiQuyetDinh l ON l.MaLoai = q.MaLoai
    INNER JOIN dbo.S13T_QuyetDinh_NhanVien n ON n.QuyetDinhID = q.ID
WHERE q.TrangThai = 1 AND n.MaNV = @MaNV";
            // The column list matches SuKienLuongTrongKy so that TuDongSuKien can read rows from
            // either query.
            DataTable t = db == null
                ? Db.QueryReturnTable(sql, new object[] { "@MaNV", SqlC.NVarChar, maNV ?? "" })
                : db.ExecQuery_ReturnTable(sql, new object[] { "@MaNV", SqlC.NVarChar, maNV ?? "" });
            // Each row becomes one event through TuDongSuKien.
            return t.Rows.Cast<DataRow>().Select(TuDongSuKien).ToList();
        }

        public static List<QuyetDinhSuKien> SuKienLuongTrongKy(DbExecutor db, int nam, int thang)
        {
            // Last day of the payroll month, for example month 2 of a leap year gives the 29th. A
            // month outside 1–12 throws in the DateTime constructor.
            DateTime cuoi = new DateTime(nam, thang, 1).AddMonths(1).AddDays(-1);
            // Here db must be non-null, unlike SuKienCuaNV. Only salary-changing types are
            // returned. There is no lower date bound, so every issued decision effective on or
            // before month end is included. Only employees with a timesheet row for that year and
            // month are kept.
            DataTable t = db.ExecQuery_ReturnTable(@"SELECT q.ID, q.SoQD, q.MaLoai, n.MaNV, q.NgayHieuLuc, q.NgayHetHieuLuc, q.HinhThucKL,
    l.DoiLuong, l.DoiChucVu, l.DoiBoPhan,
    n.LuongCoBanCu, n.LuongCoBanMoi, n.LuongDongBHCu, n.LuongDongBHMoi, n.ChucVuCu, n.ChucVuMoi, n.MaBoPhanCu, n.MaBoPhanMoi
FROM dbo.S13T_QuyetDinh q
    INNER JOIN dbo.S13T_LoaiQuyetDinh l ON l.MaLoai = q.MaLoai
    INNER JOIN dbo.S13T_QuyetDinh_NhanVien n ON n.QuyetDinhID = q.ID
WHERE q.TrangThai = 1 AND l.DoiLuong = 1 AND q.NgayHieuLuc <= @Cuoi
    AND EXISTS (SELECT 1 FROM dbo.S13T_BangCong b WHERE b.Nam = @Nam AND b.Thang = @Thang AND b.MaNV = n.MaNV)",
                new object[] { "@Cuoi", SqlC.Date, cuoi, "@Nam", SqlC.Int, nam, "@Thang", SqlC.Int, thang });
            // Same row-to-event conversion as SuKienCuaNV.
            return t.Rows.Cast<DataRow>().Select(TuDongSuKien).ToList();
        }

        /// <summary>Dòng quyết định → sự kiện lương tự động để máy chấm cấp hưởng đúng mức.</summary>
        private static QuyetDinhSuKien TuDongSuKien(DataRow r)
        {
            // Trimmed so the "KL" comparison below and MaLoai on the event match catalog keys
            // stored with padding.
            string loai = CoreCols.GetString("MaLoai", r).Trim();
            // True only for type "KL" with HinhThucKL "CC"; it turns on DoiChucVu even when the
            // type flag is off, the same rule Doc applies.
            bool sa = loai == "KL" && CoreCols.GetString("HinhThucKL", r) == "CC";
            // A missing effective date becomes DateTime.MinValue rather than null, while the end
            // date stays nullable.
            return new QuyetDinhSuKien
            {
                ID = CoreCols.GetLong("ID", r), SoQD = CoreCols.GetString("SoQD", r), MaLoai = loai, MaNV = CoreCols.GetString("MaNV", r),
                NgayHieuLuc = NhanSuRepository.NgayGiaTri(r, "NgayHieuLuc") ?? DateTime.MinValue,
                NgayHetHieuLuc = NhanSuRepository.NgayGiaTri(r, "NgayHetHieuLuc"),
                DoiLuong = CoreCols.GetBool("DoiLuong", r),
                LuongCoBanCu = CoreCols.GetDouble("LuongCoBanCu", r), LuongCoBanMoi = CoreCols.GetDouble("LuongCoBanMoi", r),
                LuongDongBHCu = CoreCols.GetDouble("LuongDongBHCu", r), LuongDongBHMoi = CoreCols.GetDouble("LuongDongBHMoi", r),
                DoiChucVu = CoreCols.GetBool("DoiChucVu", r) || sa,
                ChucVuCu = CoreCols.GetString("ChucVuCu", r), ChucVuMoi = CoreCols.GetString("ChucVuMoi", r),
                DoiBoPhan = CoreCols.GetBool("DoiBoPhan", r),
                MaBoPhanCu = CoreCols.GetString("MaBoPhanCu", r), MaBoPhanMoi = CoreCols.GetString("MaBoPhanMoi", r)
            };
        }

        // ------------------------------------------------------------------ nháp

        private static IEnumerable<DataRow> DongCon(DataTable t, string cotKhoa)
        {
            // A null table yields no rows, so SaveNhap then just clears the child table.
            if (t == null) return Enumerable.Empty<DataRow>();
            // Deleted and Detached rows are dropped before the key column is read. Rows with a
            // blank key are skipped, so empty grid lines are never saved.
            return t.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached)
                .Where(r => !string.IsNullOrWhiteSpace(CoreCols.GetString(cotKhoa, r)));
        }

        /// <summary>Lưu nháp quyết định (thêm/sửa) cùng danh sách nhân viên và khoản lương.</summary>
        public static long SaveNhap(DbExecutor db, DataRow info, DataTable nhanVien, DataTable khoan, bool themMoi, string nguoiDung)
        {
            // Both checks run before any write, so a missing type or effective date leaves the
            // database untouched.
            string maLoai = CoreCols.GetString("MaLoai", info).Trim();
            if (string.IsNullOrEmpty(maLoai)) throw new InvalidOperationException("Chưa chọn loại quyết định.");
            DateTime? hl = NhanSuRepository.NgayGiaTri(info, "NgayHieuLuc");
            if (hl == null) throw new InvalidOperationException("Chưa nhập ngày hiệu lực.");
            long id;
            // One parameter list serves both the insert and the update. HinhThucKL is kept only
            // for type "KL" and is otherwise sent as DBNull, so changing the type clears it. Chuoi
            // and Ngay send DBNull for absent or blank values.
            var p = new List<object> { "@MaLoai", SqlC.NVarChar, maLoai, "@NgayKy", SqlC.Date, Ngay(info, "NgayKy"),
                "@HieuLuc", SqlC.Date, hl.Value, "@HetHieuLuc", SqlC.Date, Ngay(info, "NgayHetHieuLuc"),
                "@NguoiKy", SqlC.NVarChar, Chuoi(info, "NguoiKy"), "@ChucVuNguoiKy", SqlC.NVarChar, Chuoi(info, "ChucVuNguoiKy"),
                "@CanCu", SqlC.NVarChar, Chuoi(info, "CanCu"), "@LyDo", SqlC.NVarChar, Chuoi(info, "LyDo"),
                "@NoiDung", SqlC.NVarChar, Chuoi(info, "NoiDung"),
                "@HinhThucKL", SqlC.NVarChar, maLoai == "KL" ? Chuoi(info, "HinhThucKL") : (object)DBNull.Value,
                "@GhiChu", SqlC.NVarChar, Chuoi(info, "GhiChu"), "@Nguoi", SqlC.NVarChar, nguoiDung };
            // New decision path; the else branch edits an existing draft.
            if (themMoi)
            {
                string so = CoreCols.GetString("SoQD", info).Trim();
                // An empty number is generated from the signing date, or from the effective date
                // when there is none. A typed number must not already exist in S13T_QuyetDinh, or
                // the save stops with an error before inserting.
                if (string.IsNullOrEmpty(so))
                    so = HopDongRepository.SoMoi(db, "dbo.S13T_QuyetDinh", "SoQD", ThamSoTienTo, "QĐ", NhanSuRepository.NgayGiaTri(info, "NgayKy") ?? hl.Value);
                else if (Fields.ToInt(db.ExecQuery_Scalar("SELECT COUNT(*) FROM dbo.S13T_QuyetDinh WHERE SoQD = @So",
                    new object[] { "@So", SqlC.NVarChar, so }), 0) > 0)
                    throw new InvalidOperationException("Số quyết định " + so + " đã có.");
                // @So is added only on this path; the UPDATE never changes SoQD.
                p.AddRange(new object[] { "@So", SqlC.NVarChar, so });
                // The header is always inserted with TrangThai 0. SCOPE_IDENTITY returns the new
                // ID in the same batch, and Fields.ToLong falls back to 0.
                id = Fields.ToLong(db.ExecQuery_Scalar(@"INSERT INTO dbo.S13T_QuyetDinh (SoQD, MaLoai, NgayKy, NgayHieuLuc, NgayHetHieuLuc, NguoiKy, ChucVuNguoiKy, CanCu, LyDo, NoiDung,
    HinhThucKL, TrangThai, GhiChu, NguoiTao, NgayTao)
VALUES (@So, @MaLoai, @NgayKy, @HieuLuc, @HetHieuLuc, @NguoiKy, @ChucVuNguoiKy, @CanCu, @LyDo, @NoiDung, @HinhThucKL, 0, @GhiChu, @Nguoi, GETDATE());
SELECT CONVERT(BIGINT, SCOPE_IDENTITY());", p.ToArray()), 0);
                // Writes back to the caller's row so the form shows the generated number and draft
                // status.
                info["SoQD"] = so; info["TrangThai"] = 0;
            }
            else
            {
                // Takes the ID from the caller's row; Convert.ToInt64 throws if it is DBNull.
                id = Convert.ToInt64(info["ID"]);
                // Xác minh TrangThai = 0 lại ở lúc ghi (UPDLOCK) rồi mới khóa con + ghi đè (B5a.1).
                object ttHien = db.ExecQuery_Scalar("SELECT TrangThai FROM dbo.S13T_QuyetDinh WITH (UPDLOCK) WHERE ID = @ID",
                    new object[] { "@ID", SqlC.BigInt, id });
                // A missing row stops the save instead of updating nothing.
                if (ttHien == null || ttHien == DBNull.Value) throw new InvalidOperationException("Quyết định không còn trong dữ liệu.");
                if (Convert.ToInt32(ttHien) != 0)
                    throw new InvalidOperationException("Chỉ sửa được quyết định nháp (đã ban hành thì hủy rồi lập quyết định mới).");
                // @ID is added only for the UPDATE; the insert path has no @ID until the child
                // steps, which pass it themselves.
                p.AddRange(new object[] { "@ID", SqlC.BigInt, id });
                db.ExecNonQuery(@"UPDATE dbo.S13T_QuyetDinh
SET MaLoai = @MaLoai, NgayKy = @NgayKy, NgayHieuLuc = @HieuLuc, NgayHetHieuLuc = @HetHieuLuc, NguoiKy = @NguoiKy,
    ChucVuNguoiKy = @ChucVuNguoiKy, CanCu = @CanCu, LyDo = @LyDo, NoiDung = @NoiDung, HinhThucKL = @HinhThucKL, GhiChu = @GhiChu,
    NguoiSua = @Nguoi, NgaySua = GETDATE()
WHERE ID = @ID", p.ToArray());
            }
            // Child rows are fully replaced. Both tables are cleared for this ID and rebuilt from
            // the caller's tables, so any row not present in nhanVien or khoan is lost.
            db.ExecNonQuery(@"DELETE FROM dbo.S13T_QuyetDinh_NhanVien WHERE QuyetDinhID = @ID; DELETE FROM dbo.S13T_QuyetDinh_KhoanLuong WHERE QuyetDinhID = @ID",
                new object[] { "@ID", SqlC.BigInt, id });
            // Codes are compared trimmed and ignoring case. The exception is raised after earlier
            // rows were already inserted on db, so the caller must roll back the transaction.
            var dsNV = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow r in DongCon(nhanVien, "MaNV"))
            {
                string ma = CoreCols.GetString("MaNV", r).Trim();
                if (!dsNV.Add(ma)) throw new InvalidOperationException("Nhân viên " + ma + " nhập hai lần trong quyết định.");
                // So and Chuoi send DBNull for absent or empty cells, which keeps "not given"
                // apart from 0.
                db.ExecNonQuery(@"INSERT INTO dbo.S13T_QuyetDinh_NhanVien (QuyetDinhID, MaNV, ChucVuCu, ChucVuMoi, MaBoPhanCu, MaBoPhanMoi, NoiLamViecMoi,
    LuongCoBanCu, LuongCoBanMoi, LuongDongBHCu, LuongDongBHMoi, SoTien, GhiChu)
VALUES (@ID, @MaNV, @CVCu, @CVMoi, @BPCu, @BPMoi, @NLV, @LCu, @LMoi, @BHCu, @BHMoi, @Tien, @GhiChu)",
                    new object[] { "@ID", SqlC.BigInt, id, "@MaNV", SqlC.NVarChar, ma,
                    "@CVCu", SqlC.NVarChar, Chuoi(r, "ChucVuCu"), "@CVMoi", SqlC.NVarChar, Chuoi(r, "ChucVuMoi"),
                    "@BPCu", SqlC.NVarChar, Chuoi(r, "MaBoPhanCu"), "@BPMoi", SqlC.NVarChar, Chuoi(r, "MaBoPhanMoi"),
                    "@NLV", SqlC.NVarChar, Chuoi(r, "NoiLamViecMoi"),
                    "@LCu", SqlC.Float, So(r, "LuongCoBanCu"), "@LMoi", SqlC.Float, So(r, "LuongCoBanMoi"),
                    "@BHCu", SqlC.Float, So(r, "LuongDongBHCu"), "@BHMoi", SqlC.Float, So(r, "LuongDongBHMoi"),
                    "@Tien", SqlC.Float, So(r, "SoTien"), "@GhiChu", SqlC.NVarChar, Chuoi(r, "GhiChu") });
            }
            foreach (DataRow r in DongCon(khoan, "MaKhoan"))
            {
                // Thoi is optional in the caller's table and counts as false when absent. SoTien
                // is read with GetDouble rather than So, so it is never sent as DBNull.
                db.ExecNonQuery(@"INSERT INTO dbo.S13T_QuyetDinh_KhoanLuong (QuyetDinhID, MaKhoan, SoTien, Thoi, GhiChu) VALUES (@ID, @MaKhoan, @SoTien, @Thoi, @GhiChu)",
                    new object[] { "@ID", SqlC.BigInt, id, "@MaKhoan", SqlC.NVarChar, CoreCols.GetString("MaKhoan", r).Trim(),
                    "@SoTien", SqlC.Float, CoreCols.GetDouble("SoTien", r), "@Thoi", SqlC.Bit, r.Table.Columns.Contains("Thoi") && CoreCols.GetBool("Thoi", r),
                    "@GhiChu", SqlC.NVarChar, Chuoi(r, "GhiChu") });
            }
            // New or existing ID, for the caller to reload with.
            return id;
        }

        /// <summary>Xóa nháp (thuần khi còn nháp — đối xứng hợp đồng nháp); quyết định hủy giữ lại.</summary>
        public static void XoaNhap(DbExecutor db, long id)
        {
            // Khóa phiên (UPDLOCK) rồi mới xóa — trạng thái đọc ngoài transaction dễ lệch (B5a.1).
            object tt = db.ExecQuery_Scalar("SELECT TrangThai FROM dbo.S13T_QuyetDinh WITH (UPDLOCK) WHERE ID = @ID", new object[] { "@ID", SqlC.BigInt, id });
            // A decision that no longer exists is treated as already deleted.
            if (tt == null || tt == DBNull.Value) return;
            // Issued or cancelled decisions stay; only Huy changes them.
            if (Convert.ToInt32(tt) != 0) throw new InvalidOperationException("Chỉ xóa được quyết định nháp; quyết định đã ban hành thì dùng Hủy.");
            // Child rows go first, then the header, in one batch on the caller's executor.
            db.ExecNonQuery(@"DELETE FROM dbo.S13T_QuyetDinh_NhanVien WHERE QuyetDinhID = @ID;
DELETE FROM dbo.S13T_QuyetDinh_KhoanLuong WHERE QuyetDinhID = @ID;
DELETE FROM dbo.S13T_QuyetDinh WHERE ID = @ID", new object[] { "@ID", SqlC.BigInt, id });
        }

        // ------------------------------------------------------------------ ban hành / hủy

        private static DauQD Doc(DbExecutor db, long id)
        {
            // UPDLOCK holds the header row until the caller's transaction ends, so two issue or
            // cancel calls on one decision run one after the other. A missing row throws at once.
            DataRow r = db.ExecQuery_ReturnTable("SELECT * FROM dbo.S13T_QuyetDinh WITH (UPDLOCK) WHERE ID = @ID",
                new object[] { "@ID", SqlC.BigInt, id }).Rows.Cast<DataRow>().FirstOrDefault()
                ?? throw new InvalidOperationException("Quyết định không còn trong dữ liệu.");
            // The whole type catalog is read on the same executor for each call.
            Dictionary<string, LoaiQuyetDinhInfo> loais = LoadLoai(db);
            LoaiQuyetDinhInfo loai;
            // A header whose type is not in the catalog cannot be issued, checked or cancelled.
            if (!loais.TryGetValue(CoreCols.GetString("MaLoai", r).Trim(), out loai))
                throw new InvalidOperationException("Loại quyết định " + CoreCols.GetString("MaLoai", r) + " không có trong danh mục.");
            // TrangThai goes through Convert.ToInt32, so a NULL status in the header throws here.
            var d = new DauQD
            {
                ID = id, SoQD = CoreCols.GetString("SoQD", r), Loai = loai,
                NgayHieuLuc = NhanSuRepository.NgayGiaTri(r, "NgayHieuLuc") ?? DateTime.MinValue,
                NgayHetHieuLuc = NhanSuRepository.NgayGiaTri(r, "NgayHetHieuLuc"),
                HinhThucKL = CoreCols.GetString("HinhThucKL", r),
                TrangThai = Convert.ToInt32(r["TrangThai"])
            };
            // Employee rows use the same query as the edit screen, with the header's dates and the
            // type's flags copied onto each event.
            foreach (DataRow nv in db.ExecQuery_ReturnTable(SqlNhanVien, new object[] { "@ID", SqlC.BigInt, id }).Rows)
            {
                // The flags come from the current catalog row, not from the saved decision.
                // DoiChucVu uses the same "KL"/"CC" rule as TuDongSuKien.
                d.Dong.Add(new QuyetDinhSuKien
                {
                    ID = id, SoQD = d.SoQD, MaLoai = loai.MaLoai, MaNV = CoreCols.GetString("MaNV", nv),
                    NgayHieuLuc = d.NgayHieuLuc, NgayHetHieuLuc = d.NgayHetHieuLuc, DoiLuong = loai.DoiLuong,
                    LuongCoBanCu = CoreCols.GetDouble("LuongCoBanCu", nv), LuongCoBanMoi = CoreCols.GetDouble("LuongCoBanMoi", nv),
                    LuongDongBHCu = CoreCols.GetDouble("LuongDongBHCu", nv), LuongDongBHMoi = CoreCols.GetDouble("LuongDongBHMoi", nv),
                    DoiChucVu = loai.DoiChucVu || (loai.MaLoai == "KL" && CoreCols.GetString("HinhThucKL", r) == "CC"),
                    ChucVuCu = CoreCols.GetString("ChucVuCu", nv), ChucVuMoi = CoreCols.GetString("ChucVuMoi", nv),
                    DoiBoPhan = loai.DoiBoPhan, MaBoPhanCu = CoreCols.GetString("MaBoPhanCu", nv), MaBoPhanMoi = CoreCols.GetString("MaBoPhanMoi", nv)
                });
                // Amount per employee, passed to QuyetDinhService.KiemTra alongside the events.
                d.SoTien[CoreCols.GetString("MaNV", nv)] = CoreCols.GetDouble("SoTien", nv);
            }
            // Only the count of pay items is kept; BanHanh copies the rows themselves with SQL.
            d.SoKhoan = Fields.ToInt(db.ExecQuery_Scalar("SELECT COUNT(*) FROM dbo.S13T_QuyetDinh_KhoanLuong WHERE QuyetDinhID = @ID",
                new object[] { "@ID", SqlC.BigInt, id }), 0);
            return d;
        }

        /// <summary>
        /// Runs the same check as BanHanh without writing, but Doc still takes the update lock for
        /// the caller's transaction.
        /// </summary>
        public static KetQuaKiemTraHopDong KiemTraBanHanh(DbExecutor db, long id)
        {
            DauQD d = Doc(db, id);
            return QuyetDinhService.KiemTra(d.Loai, d.NgayHieuLuc, d.NgayHetHieuLuc, d.HinhThucKL, d.Dong, d.SoTien);
        }

        /// <summary>
        /// Ban hành: chặn kỳ chốt → khóa kỳ bị ảnh hưởng → áp giá trị mới vào nhân viên + hợp đồng hiệu lực +
        /// sinh khoản hưởng + (sa thải) chấm dứt hợp đồng.
        /// </summary>
        public static void BanHanh(DbExecutor db, long id, string nguoiDung)
        {
            // Locked load first, so the status and rows checked below cannot change before the
            // writes.
            DauQD d = Doc(db, id);
            // Only drafts can be issued, so an issued decision is never applied twice.
            if (d.TrangThai != 0) throw new InvalidOperationException("Chỉ ban hành được quyết định nháp.");
            KetQuaKiemTraHopDong kt = QuyetDinhService.KiemTra(d.Loai, d.NgayHieuLuc, d.NgayHetHieuLuc, d.HinhThucKL, d.Dong, d.SoTien);
            // All validation messages go into one exception, one per line, before anything is
            // written. In the period check that follows, a pure money decision (PhatSinhTien, no
            // DoiLuong, no pay items) is checked only up to the last day of its effective month.
            // For example, one effective on the 10th of month 3 checks through the end of month 3;
            // other decisions are checked up to NgayHetHieuLuc.
            if (!kt.HopLe) throw new InvalidOperationException(string.Join(Environment.NewLine, kt.Loi));
            // Thưởng chỉ ảnh hưởng đúng tháng nó vào lương; các loại khác theo thời hạn của quyết định.
            if (d.TacDongLuong)
                ChanKyChot(db, d.NgayHieuLuc, d.Loai.PhatSinhTien && !d.Loai.DoiLuong && d.SoKhoan == 0
                    ? (DateTime?)new DateTime(d.NgayHieuLuc.Year, d.NgayHieuLuc.Month, 1).AddMonths(1).AddDays(-1) : d.NgayHetHieuLuc, "ban hành quyết định");
            // Marks the decision issued. The insert after it pairs every employee row with every
            // pay item, so 3 employees and 2 items give 6 pay lines, valid from NgayHieuLuc to
            // NgayHetHieuLuc. Items with Thoi = 1 are written with amount 0 and a suffix in
            // GhiChu, and all lines carry QuyetDinhID so Huy can delete them.
            db.ExecNonQuery("UPDATE dbo.S13T_QuyetDinh SET TrangThai = 1, NguoiBanHanh = @Nguoi, NgayBanHanh = GETDATE() WHERE ID = @ID",
                new object[] { "@Nguoi", SqlC.NVarChar, nguoiDung, "@ID", SqlC.BigInt, id });
            // Khoản hưởng phát sinh từ quyết định (cùng lớp với khoản hưởng của hợp đồng — đụng kỳ khóa thì chặn).
            db.ExecNonQuery(@"INSERT INTO dbo.S13T_NhanVienKhoanLuong (MaNV, MaKhoan, SoTien, TuNgay, DenNgay, GhiChu, QuyetDinhID)
SELECT n.MaNV, k.MaKhoan, CASE WHEN k.Thoi = 1 THEN 0 ELSE k.SoTien END, q.NgayHieuLuc, q.NgayHetHieuLuc,
    N'QĐ ' + q.SoQD + CASE WHEN k.Thoi = 1 THEN N' (thôi hưởng)' ELSE N'' END, q.ID
FROM dbo.S13T_QuyetDinh q
    INNER JOIN dbo.S13T_QuyetDinh_NhanVien n ON n.QuyetDinhID = q.ID
    INNER JOIN dbo.S13T_QuyetDinh_KhoanLuong k ON k.QuyetDinhID = q.ID
WHERE q.ID = @ID", new object[] { "@ID", SqlC.BigInt, id });
            // One-off amounts go to the year and month of the effective date under the fixed code
            // "PC_THUONG". Zero or null amounts are skipped, so employees with 500,000 and 0 give
            // one row.
            if (d.Loai.PhatSinhTien)
                db.ExecNonQuery(@"INSERT INTO dbo.S13T_KhoanPhatSinh (Nam, Thang, MaNV, MaKhoan, SoTien, GhiChu, QuyetDinhID, NguoiTao, NgayTao)
SELECT YEAR(q.NgayHieuLuc), MONTH(q.NgayHieuLuc), n.MaNV, @MaKhoan, n.SoTien, N'QĐ ' + q.SoQD, q.ID, @Nguoi, GETDATE()
FROM dbo.S13T_QuyetDinh q INNER JOIN dbo.S13T_QuyetDinh_NhanVien n ON n.QuyetDinhID = q.ID
WHERE q.ID = @ID AND ISNULL(n.SoTien, 0) <> 0",
                    new object[] { "@MaKhoan", SqlC.NVarChar, "PC_THUONG", "@Nguoi", SqlC.NVarChar, nguoiDung, "@ID", SqlC.BigInt, id });
            // For "KL" with "ST", contracts are ended before the profile sync below reads them.
            if (d.Loai.MaLoai == "KL" && d.HinhThucKL == "ST")
                SaThai(db, d, nguoiDung);
            // Runs last, after every table write above, for each employee of the decision.
            foreach (QuyetDinhSuKien x in d.Dong) HopDongRepository.DongBoHoSo(db, x.MaNV, nguoiDung, false);
        }

        /// <summary>Sa thải: mỗi nhân viên chấm hợp đồng hiện tại đến ngày liền trước hiệu lực + hủy HĐ tương lai.</summary>
        private static void SaThai(DbExecutor db, DauQD d, string nguoiDung)
        {
            // Contracts end on the day before the decision takes effect.
            DateTime ngayCuoi = d.NgayHieuLuc.Date.AddDays(-1);
            foreach (QuyetDinhSuKien x in d.Dong)
            {
                // Loaded once per employee; the same list is used to pick both the current and the
                // later contracts.
                List<HopDongInfo> ds = HopDongRepository.DanhSachCuaNV(db, x.MaNV);
                // Current contract means status 1, started on or before the effective date, and
                // with no end or an end on or after ngayCuoi. When several match, the latest start
                // wins.
                HopDongInfo hienHanh = ds.Where(h => h.TrangThai == 1 && h.NgayHieuLuc.Date <= d.NgayHieuLuc.Date
                    && (h.NgayCuoi == null || h.NgayCuoi.Value.Date >= ngayCuoi)).OrderByDescending(h => h.NgayHieuLuc).FirstOrDefault();
                if (hienHanh != null)
                {
                    // Never ends a contract before it starts. For example, if the decision takes
                    // effect on the 15th and the contract also starts on the 15th, ngayCuoi is the
                    // 14th, so the contract ends on the 15th.
                    DateTime ketThuc = ngayCuoi < hienHanh.NgayHieuLuc.Date ? hienHanh.NgayHieuLuc.Date : ngayCuoi;
                    // The contract is ended through HopDongRepository.ChamDut with reason code
                    // "KL" and a note naming the decision number.
                    HopDongRepository.ChamDut(db, hienHanh.ID, ketThuc, "KL", null, "Sa thải theo QĐ " + d.SoQD, nguoiDung);
                    // Later issued contracts that would start after the new end date are
                    // cancelled.
                    foreach (HopDongInfo h in ds.Where(h => h.TrangThai == 1 && h.NgayHieuLuc.Date > ketThuc))
                        HopDongRepository.Huy(db, h.ID, nguoiDung);
                }
                else
                {
                    // With no current contract, later contracts are cancelled and the profile is
                    // marked 'NV' directly, with NgayNghiViec set to ngayCuoi.
                    foreach (HopDongInfo h in ds.Where(c => c.TrangThai == 1 && c.NgayHieuLuc.Date > ngayCuoi))
                        HopDongRepository.Huy(db, h.ID, nguoiDung);
                    db.ExecNonQuery(@"UPDATE dbo.S13T_HoSoNhanSu SET TrangThai = N'NV', NgayNghiViec = @Nghi, NguoiSua = @Nguoi, NgaySua = GETDATE() WHERE MaNV = @MaNV",
                        new object[] { "@Nghi", SqlC.Date, ngayCuoi, "@Nguoi", SqlC.NVarChar, nguoiDung, "@MaNV", SqlC.NVarChar, x.MaNV });
                }
            }
        }

        /// <summary>
        /// Hủy quyết định. Quyết định sa thải đã ban hành (đã chấm dứt hợp đồng) không hủy tự động, xử lý lại ở Hợp đồng.
        /// Kỳ đã chốt bị khóa thì không hủy — đúng tinh thần chốt lương.
        /// </summary>
        public static void Huy(DbExecutor db, long id, string nguoiDung)
        {
            // Same locked load as BanHanh.
            DauQD d = Doc(db, id);
            // Cancelling a cancelled decision does nothing, so a repeated call is harmless.
            if (d.TrangThai == 9) return;
            // Drafts skip the checks and the value revert; they are just marked 9 and kept.
            if (d.TrangThai == 1)
            {
                // An issued "KL"/"ST" decision is refused because its contract changes are not
                // reversed here.
                if (d.Loai.MaLoai == "KL" && d.HinhThucKL == "ST")
                    throw new InvalidOperationException("Quyết định sa thải đã chấm dứt hợp đồng, không hủy tự động được: xử lý lại hợp đồng của nhân viên.");
                // Unlike BanHanh, the check always runs up to NgayHetHieuLuc, even for a pure
                // money decision.
                if (d.TacDongLuong)
                    ChanKyChot(db, d.NgayHieuLuc, d.NgayHetHieuLuc, "hủy quyết định");
            }
            // The header is kept with status 9, and every pay line and one-off amount tagged with
            // this QuyetDinhID is removed in the same batch.
            db.ExecNonQuery(@"UPDATE dbo.S13T_QuyetDinh SET TrangThai = 9, NguoiHuy = @Nguoi, NgayHuy = GETDATE() WHERE ID = @ID;
DELETE FROM dbo.S13T_NhanVienKhoanLuong WHERE QuyetDinhID = @ID;
DELETE FROM dbo.S13T_KhoanPhatSinh WHERE QuyetDinhID = @ID;",
                new object[] { "@Nguoi", SqlC.NVarChar, nguoiDung, "@ID", SqlC.BigInt, id });
            // Only issued decisions had values applied, so only they are reverted and re-synced
            // per employee.
            if (d.TrangThai == 1)
                foreach (QuyetDinhSuKien x in d.Dong)
                {
                    // Reverts before the sync so that DongBoHoSo sees the restored values.
                    TraVeGiaTriCu(db, d, x, nguoiDung);
                    HopDongRepository.DongBoHoSo(db, x.MaNV, nguoiDung, false);
                }
        }

        /// <summary>Hủy = quay ngược giá trị: chỉ quay khi hồ sơ hiện tại đúng bằng giá trị quyết định mới.</summary>
        private static void TraVeGiaTriCu(DbExecutor db, DauQD d, QuyetDinhSuKien x, string nguoiDung)
        {
            // The department is restored only when both codes are filled in and the employee is
            // still in the new department, so a later move is left alone.
            if (d.Loai.DoiBoPhan && !string.IsNullOrWhiteSpace(x.MaBoPhanCu) && !string.IsNullOrWhiteSpace(x.MaBoPhanMoi))
                db.ExecNonQuery(@"UPDATE dbo.S00T_KhachHang SET MaBoPhan = @Cu WHERE MaKH = @MaNV AND MaBoPhan = @Moi",
                    new object[] { "@Cu", SqlC.NVarChar, x.MaBoPhanCu, "@Moi", SqlC.NVarChar, x.MaBoPhanMoi, "@MaNV", SqlC.NVarChar, x.MaNV });
            // Runs when the event or the type marks a position change. Null and empty compare
            // equal, and restoring an empty old value writes NULL.
            if (x.DoiChucVu || d.Loai.DoiChucVu)
                db.ExecNonQuery(@"UPDATE dbo.S13T_HoSoNhanSu SET ChucVu = NULLIF(@Cu, N'') WHERE MaNV = @MaNV AND ISNULL(ChucVu, N'') = ISNULL(@Moi, N'')",
                    new object[] { "@Cu", SqlC.NVarChar, x.ChucVuCu ?? "", "@Moi", SqlC.NVarChar, x.ChucVuMoi ?? "", "@MaNV", SqlC.NVarChar, x.MaNV });
            // Runs only when the old salary is positive and the current one is within 0.5 of the
            // new value; for example 9,000,000.3 against 9,000,000 is reverted. The insurance
            // salary is restored only when its old value is positive, otherwise it stays.
            if (d.Loai.DoiLuong && x.LuongCoBanCu > 0)
                db.ExecNonQuery(@"UPDATE dbo.S13T_HoSoNhanSu SET LuongCoBan = @Cu, LuongDongBH = CASE WHEN @BHCu > 0 THEN @BHCu ELSE LuongDongBH END
WHERE MaNV = @MaNV AND ABS(LuongCoBan - @Moi) < 0.5",
                    new object[] { "@Cu", SqlC.Float, x.LuongCoBanCu, "@BHCu", SqlC.Float, x.LuongDongBHCu, "@Moi", SqlC.Float, x.LuongCoBanMoi, "@MaNV", SqlC.NVarChar, x.MaNV });
        }

        private static void ChanKyChot(DbExecutor db, DateTime tu, DateTime? den, string viec)
        {
            // HopDongRepository.KyChotGiao returns labels of closed periods touched by the range;
            // any match stops the action and names them, and an empty list lets it continue.
            List<string> bi = HopDongRepository.KyChotGiao(db, tu, den);
            if (bi.Count > 0)
                throw new InvalidOperationException("Không " + viec + ": ảnh hưởng kỳ đã chốt lương " + string.Join(", ", bi) + ".");
        }

        // ------------------------------------------------------------------ in

        /// <summary>
        /// DataSet cho mẫu Word quyết định: bảng QuyetDinh (1 dòng, tên cột = tên field mẫu — xem
        /// MoTaField), bảng NhanVien và KhoanLuong cho bảng lặp trong mẫu. Thiếu ngày ký thì lấy ngày hiệu lực.
        /// </summary>
        public static DataSet DuLieuIn(long id)
        {
            // LEFT JOINs keep the decision even if its type or discipline code is missing, leaving
            // those names null. Company fields come from the branch with the lowest BranchID.
            DataTable qd = Db.QueryReturnTable(@"SELECT q.*, l.TenLoai, l.TieuDe, l.Nhom, TenHinhThucKL = kl.Name,
    TenCongTy = cn.BranchName_V, DiaChiCongTy = cn.Address, DienThoaiCongTy = cn.Tel, MSTCongTy = cn.MST
FROM dbo.S13T_QuyetDinh q
    LEFT JOIN dbo.S13T_LoaiQuyetDinh l ON l.MaLoai = q.MaLoai
    LEFT JOIN dbo.S00F_GetListType('NS_HinhThucKyLuat', 'v') kl ON kl.Code = q.HinhThucKL
    OUTER APPLY (SELECT TOP (1) BranchName_V, Address, Tel, MST FROM dbo.S00T_ChiNhanh ORDER BY BranchID) cn
WHERE q.ID = @ID", new object[] { "@ID", SqlC.BigInt, id });
            // No row means nothing to print, so the caller gets an exception instead of an empty
            // document.
            if (qd.Rows.Count == 0) throw new InvalidOperationException("Quyết định không còn trong dữ liệu.");
            DataRow r = qd.Rows[0];
            // Adds birth date and ID number for the printout by text replacement on the shared
            // query.
            DataTable nhanVien = Db.QueryReturnTable(SqlNhanVien.Replace("SELECT n.RowID,", "SELECT n.RowID, k.SinhNhat, k.SoCMND,"),
                new object[] { "@ID", SqlC.BigInt, id });
            // Same pay-item query as the edit screen, so names and flags match what was entered.
            DataTable khoan = LoadKhoanLuong(id);

            // Field order here becomes column order; a repeated name would make Columns.Add throw.
            var giaTri = new List<KeyValuePair<string, string>>();
            // Nulls become empty strings, so every template field gets a value.
            Action<string, string> set = (ten, val) => giaTri.Add(new KeyValuePair<string, string>(ten, val ?? ""));
            // Missing signing date falls back to the effective date for all four signing fields.
            DateTime? kyNgay = NhanSuRepository.NgayGiaTri(r, "NgayKy") ?? NhanSuRepository.NgayGiaTri(r, "NgayHieuLuc");
            set("SoQD", CoreCols.GetString("SoQD", r));
            set("LoaiQD", CoreCols.GetString("TenLoai", r));
            set("TieuDe", "QUYẾT ĐỊNH");
            set("TrichYeu", CoreCols.GetString("TieuDe", r));
            set("NgayKy", Ngay(kyNgay));
            set("NgayKyNgay", kyNgay != null ? kyNgay.Value.Day.ToString("00") : "");
            set("NgayKyThang", kyNgay != null ? kyNgay.Value.Month.ToString("00") : "");
            set("NgayKyNam", kyNgay != null ? kyNgay.Value.Year.ToString() : "");
            set("NgayHieuLuc", Ngay(NhanSuRepository.NgayGiaTri(r, "NgayHieuLuc")));
            set("NgayHetHieuLuc", Ngay(NhanSuRepository.NgayGiaTri(r, "NgayHetHieuLuc")));
            set("NguoiKy", CoreCols.GetString("NguoiKy", r));
            set("ChucVuNguoiKy", CoreCols.GetString("ChucVuNguoiKy", r));
            set("CanCu", CoreCols.GetString("CanCu", r));
            set("LyDo", CoreCols.GetString("LyDo", r));
            set("NoiDung", CoreCols.GetString("NoiDung", r));
            set("HinhThucKyLuat", CoreCols.GetString("TenHinhThucKL", r));
            set("TenCongTy", CoreCols.GetString("TenCongTy", r));
            set("TenCongTyHoa", CoreCols.GetString("TenCongTy", r).ToUpper(new CultureInfo("vi-VN")));
            set("DiaChiCongTy", CoreCols.GetString("DiaChiCongTy", r));
            set("DienThoaiCongTy", CoreCols.GetString("DienThoaiCongTy", r));
            set("MSTCongTy", CoreCols.GetString("MSTCongTy", r));
            set("SoNhanVien", nhanVien.Rows.Count.ToString());
            set("TongTien", Tien(nhanVien.Rows.Cast<DataRow>().Sum(x => CoreCols.GetDouble("SoTien", x))));
            set("KhoanLuong", string.Join("\n", khoan.Rows.Cast<DataRow>().Select(k => "- " + CoreCols.GetString("TenKhoan", k)
                + ": " + (CoreCols.GetBool("Thoi", k) ? "thôi hưởng" : Tien(CoreCols.GetDouble("SoTien", k)) + " đồng/tháng"))));
            // Person fields are filled from the first employee row only and are empty when there
            // is none; the full list goes into the NhanVien table.
            DataRow nv1 = nhanVien.Rows.Count > 0 ? nhanVien.Rows[0] : null;
            set("MaNV", nv1 == null ? "" : CoreCols.GetString("MaNV", nv1));
            set("TenNV", nv1 == null ? "" : CoreCols.GetString("TenNV", nv1));
            set("TenNVHoa", nv1 == null ? "" : CoreCols.GetString("TenNV", nv1).ToUpper(new CultureInfo("vi-VN")));
            set("NgaySinh", nv1 == null ? "" : Ngay(NhanSuRepository.NgayGiaTri(nv1, "SinhNhat")));
            set("SoCCCD", nv1 == null ? "" : CoreCols.GetString("SoCMND", nv1));
            set("ChucVuCu", nv1 == null ? "" : CoreCols.GetString("ChucVuCu", nv1));
            set("ChucVuMoi", nv1 == null ? "" : CoreCols.GetString("ChucVuMoi", nv1));
            set("BoPhanCu", nv1 == null ? "" : CoreCols.GetString("TenBoPhanCu", nv1));
            set("BoPhanMoi", nv1 == null ? "" : CoreCols.GetString("TenBoPhanMoi", nv1));
            set("NoiLamViecMoi", nv1 == null ? "" : CoreCols.GetString("NoiLamViecMoi", nv1));
            set("LuongCoBanCu", nv1 == null ? "" : Tien(CoreCols.GetDouble("LuongCoBanCu", nv1)));
            set("LuongCoBanMoi", nv1 == null ? "" : Tien(CoreCols.GetDouble("LuongCoBanMoi", nv1)));
            set("LuongCoBanMoiChu", nv1 == null ? "" : TienChu(CoreCols.GetDouble("LuongCoBanMoi", nv1)));
            set("LuongDongBHMoi", nv1 == null ? "" : Tien(CoreCols.GetDouble("LuongDongBHMoi", nv1)));
            set("TyLeTang", nv1 == null ? "" : QuyetDinhService.TyLeTang(CoreCols.GetDouble("LuongCoBanCu", nv1), CoreCols.GetDouble("LuongCoBanMoi", nv1))
                .ToString("0.##", new CultureInfo("vi-VN")) + "%");
            set("SoTien", nv1 == null ? "" : Tien(CoreCols.GetDouble("SoTien", nv1)));
            set("SoTienChu", nv1 == null ? "" : TienChu(CoreCols.GetDouble("SoTien", nv1)));
            set("GhiChu", CoreCols.GetString("GhiChu", r));
            set("NgayIn", Ngay(DateTime.Today));

            // Field names become columns of a single-row, all-string table.
            var ds = new DataSet();
            var t1 = new DataTable("QuyetDinh");
            foreach (var kvp in giaTri) t1.Columns.Add(kvp.Key, typeof(string));
            DataRow row = t1.NewRow();
            foreach (var kvp in giaTri) row[kvp.Key] = kvp.Value;
            t1.Rows.Add(row); ds.Tables.Add(t1);

            // One row per employee with a 1-based STT and values already formatted as text.
            var t2 = new DataTable("NhanVien");
            foreach (string c in new[] { "STT", "MaNV", "TenNV", "ChucVuCu", "ChucVuMoi", "BoPhanCu", "BoPhanMoi", "NoiLamViecMoi", "LuongCoBanCu", "LuongCoBanMoi", "TyLeTang", "SoTien", "GhiChu" })
                t2.Columns.Add(c, typeof(string));
            int stt = 0;
            foreach (DataRow x in nhanVien.Rows)
                t2.Rows.Add((++stt).ToString(), CoreCols.GetString("MaNV", x), CoreCols.GetString("TenNV", x),
                    CoreCols.GetString("ChucVuCu", x), CoreCols.GetString("ChucVuMoi", x), CoreCols.GetString("TenBoPhanCu", x),
                    CoreCols.GetString("TenBoPhanMoi", x), CoreCols.GetString("NoiLamViecMoi", x),
                    Tien(CoreCols.GetDouble("LuongCoBanCu", x)), Tien(CoreCols.GetDouble("LuongCoBanMoi", x)),
                    QuyetDinhService.TyLeTang(CoreCols.GetDouble("LuongCoBanCu", x), CoreCols.GetDouble("LuongCoBanMoi", x))
                        .ToString("0.##", new CultureInfo("vi-VN")) + "%",
                    Tien(CoreCols.GetDouble("SoTien", x)), CoreCols.GetString("GhiChu", x));
            ds.Tables.Add(t2);

            // ThaoTac shows "Thôi hưởng" when Thoi is set, else "Hưởng".
            var t3 = new DataTable("KhoanLuong");
            foreach (string c in new[] { "STT", "MaKhoan", "TenKhoan", "SoTien", "ThaoTac" }) t3.Columns.Add(c, typeof(string));
            stt = 0;
            foreach (DataRow x in khoan.Rows)
                t3.Rows.Add((++stt).ToString(), CoreCols.GetString("MaKhoan", x), CoreCols.GetString("TenKhoan", x),
                    Tien(CoreCols.GetDouble("SoTien", x)), CoreCols.GetBool("Thoi", x) ? "Thôi hưởng" : "Hưởng");
            ds.Tables.Add(t3);
            return ds;
        }

        /// <summary>
        /// Null gives "", otherwise day/month/year with two-digit day and month.
        /// </summary>
        private static string Ngay(DateTime? d) { return d == null ? "" : d.Value.ToString("dd/MM/yyyy"); }
        /// <summary>
        /// Rounds to whole units and groups digits the vi-VN way, for example 1234567.6 gives
        /// "1.234.568".
        /// </summary>
        private static string Tien(double v) { return Math.Round(v, 0).ToString("#,##0", new CultureInfo("vi-VN")); }

        private static string TienChu(double v)
        {
            // Zero or negative gives "", and any exception from DataUtil.TranslateToText also
            // gives "".
            try { return v <= 0 ? "" : DataUtil.TranslateToText(Math.Round(v, 0)); } catch (Exception) { return ""; }
        }

        /// <summary>
        /// An absent column or blank text becomes DBNull; other text is trimmed.
        /// </summary>
        private static object Chuoi(DataRow r, string col) { if (!r.Table.Columns.Contains(col)) return DBNull.Value; string s = CoreCols.GetString(col, r); return string.IsNullOrWhiteSpace(s) ? (object)DBNull.Value : s.Trim(); }
        /// <summary>
        /// An absent column or null cell becomes DBNull; anything else is converted to double.
        /// </summary>
        private static object So(DataRow r, string col) { return r.Table.Columns.Contains(col) && r[col] != DBNull.Value ? (object)Convert.ToDouble(r[col]) : DBNull.Value; }
        /// <summary>
        /// An absent column or missing date becomes DBNull; a date is sent without its time part.
        /// </summary>
        private static object Ngay(DataRow r, string col) { DateTime? d = r.Table.Columns.Contains(col) ? NhanSuRepository.NgayGiaTri(r, col) : null; return d != null ? (object)d.Value.Date : DBNull.Value; }

        /// <summary>Field có thể dùng trong mẫu Word quyết định.</summary>
        public static readonly string[] MoTaField = new string[]
        {
            "SoQD|Số quyết định", "LoaiQD|Loại quyết định", "TieuDe|QUYẾT ĐỊNH", "TrichYeu|Trích yếu (Về việc ...)",
            "NgayKy|Ngày ký", "NgayKyNgay|Ngày", "NgayKyThang|Tháng", "NgayKyNam|Năm",
            "NgayHieuLuc|Ngày hiệu lực", "NgayHetHieuLuc|Ngày hết hiệu lực",
            "NguoiKy|Người ký", "ChucVuNguoiKy|Chức vụ người ký", "CanCu|Căn cứ", "LyDo|Lý do",
            "NoiDung|Nội dung", "HinhThucKyLuat|Hình thức kỷ luật",
            "TenCongTy|Tên công ty", "TenCongTyHoa|TÊN CÔNG TY IN HOA", "DiaChiCongTy|Địa chỉ công ty",
            "DienThoaiCongTy|Điện thoại", "MSTCongTy|MST", "SoNhanVien|Số nhân viên", "TongTien|Tổng tiền thưởng",
            "KhoanLuong|Danh sách phụ cấp (mỗi dòng một khoản)",
            "MaNV|Mã NV (người đầu tiên)", "TenNV|Họ tên", "TenNVHoa|HỌ TÊN IN HOA", "NgaySinh|Ngày sinh", "SoCCCD|Số CCCD",
            "ChucVuCu|Chức vụ cũ", "ChucVuMoi|Chức vụ mới", "BoPhanCu|Bộ phận cũ", "BoPhanMoi|Bộ phận mới",
            "NoiLamViecMoi|Nơi làm việc mới", "LuongCoBanCu|Lương cũ", "LuongCoBanMoi|Lương mới",
            "LuongCoBanMoiChu|Lương mới bằng chữ", "LuongDongBHMoi|Lương BH mới", "TyLeTang|% tăng",
            "SoTien|Tiền thưởng", "SoTienChu|Tiền thưởng bằng chữ", "GhiChu|Ghi chú", "NgayIn|Ngày in"
        };

    }
}
