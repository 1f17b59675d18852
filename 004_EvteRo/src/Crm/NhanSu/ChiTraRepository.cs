using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using WelteRex;
using PrineVo;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>Truy vấn dữ liệu cho hai màn hình chi trả thu nhập (chi lương / chi khác). Tách khỏi form nhập.</summary>
    public static class ChiTraRepository
    {
        /// <summary>
        /// Tolerance for rate comparisons, so floating-point sums that land a hair above 1 still
        /// pass: 0.5 + 0.50000001 is accepted, while 0.5 + 0.51 is rejected.
        /// </summary>
        private const double SaiSoTyLe = 0.00001;

        /// <summary>
        /// Returns null when the ID has no row, and Luu, GhiNhan, BoGhiNhan and Xoa each handle
        /// that null differently. A null db sends the query through Db instead of the executor, so
        /// it runs outside any open transaction.
        /// </summary>
        public static ChiTraInfo LoadInfo(DbExecutor db, long id)
        {
            var tb = db == null
                ? Db.QueryReturnTable("SELECT ID, SoChiTra, NgayChi, Loai, Nam, Thang, DienGiai, TrangThai FROM dbo.S13T_ChiTra WHERE ID = @ID", "@ID", SqlDbType.BigInt, id)
                : db.ExecQuery_ReturnTable("SELECT ID, SoChiTra, NgayChi, Loai, Nam, Thang, DienGiai, TrangThai FROM dbo.S13T_ChiTra WHERE ID = @ID", "@ID", SqlDbType.BigInt, id);
            // Only the first row is read, since ID is the lookup key.
            if (tb.Rows.Count == 0) return null;
            var r = tb.Rows[0];
            return new ChiTraInfo
            {
                ID = CoreCols.GetLong("ID", r),
                SoChiTra = CoreCols.GetString("SoChiTra", r),
                NgayChi = Convert.ToDateTime(r["NgayChi"]),
                Loai = CoreCols.GetString("Loai", r),
                Nam = r["Nam"] == DBNull.Value ? (int?)null : CoreCols.GetInt("Nam", r),
                Thang = r["Thang"] == DBNull.Value ? (int?)null : CoreCols.GetInt("Thang", r),
                DienGiai = CoreCols.GetString("DienGiai", r),
                TrangThai = CoreCols.GetInt("TrangThai", r)
            };
        }

        /// <summary>
        /// Always queries through Db, never through an executor. The joins are LEFT joins, so a
        /// line whose code has no customer, department or personnel record still appears, with null
        /// name, department or tax code. Rows come ordered by department, then employee code.
        /// </summary>
        public static DataTable LoadNhanVien(long id)
        {
            return Db.QueryReturnTable(@"SELECT c.MaNV, TenNV = k.TenKH_V, TenBoPhan = bp.TenBoPhan_V, h.MaSoThueCN, c.CuTru, c.DienKhauTru, c.SoNguoiPhuThuoc,
    c.TyLeChi, c.TongThuNhap, c.ThuNhapMien, c.ThuNhapChiuThue, c.BaoHiem, c.KhauTruKhac, c.GiamTru, c.ThuNhapTinhThue,
    c.ThueKhauTru, c.SoTienChi, c.GhiChu
FROM dbo.S13T_ChiTraNV c
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = c.MaNV
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = k.MaBoPhan
    LEFT JOIN dbo.S13T_HoSoNhanSu h ON h.MaNV = c.MaNV
WHERE c.ChiTraID = @ID
ORDER BY k.MaBoPhan, c.MaNV", "@ID", SqlDbType.BigInt, id);
        }

        /// <summary>Lưới nhân viên rỗng với đúng cột của LoadNhanVien, dùng cho đợt chi mới tạo.</summary>
        public static DataTable BangNhanVienRong()
        {
            // Reuses the LoadNhanVien query only for its column shape; the result has no rows as
            // long as no line carries ChiTraID -1.
            return LoadNhanVien(-1);
        }

        /// <summary>Đọc một dòng của lưới nhân viên.</summary>
        public static DongChiTra DocDong(DataRow r)
        {
            // Reads the same column names that LoadNhanVien returns and that the c.* rows in
            // DongTrongKhoang carry, so it serves both the grid and stored lines. An empty
            // DienKhauTru is read as "LT".
            return new DongChiTra
            {
                MaNV = CoreCols.GetString("MaNV", r),
                CuTru = CoreCols.GetBool("CuTru", r),
                Dien = string.IsNullOrEmpty(CoreCols.GetString("DienKhauTru", r)) ? "LT" : CoreCols.GetString("DienKhauTru", r),
                SoNguoiPhuThuoc = CoreCols.GetInt("SoNguoiPhuThuoc", r),
                TyLeChi = CoreCols.GetDouble("TyLeChi", r),
                TongThuNhap = CoreCols.GetDouble("TongThuNhap", r),
                ThuNhapMien = CoreCols.GetDouble("ThuNhapMien", r),
                ThuNhapChiuThue = CoreCols.GetDouble("ThuNhapChiuThue", r),
                BaoHiem = CoreCols.GetDouble("BaoHiem", r),
                KhauTruKhac = CoreCols.GetDouble("KhauTruKhac", r),
                GiamTru = CoreCols.GetDouble("GiamTru", r),
                ThuNhapTinhThue = CoreCols.GetDouble("ThuNhapTinhThue", r),
                ThueKhauTru = CoreCols.GetDouble("ThueKhauTru", r),
                SoTienChi = CoreCols.GetDouble("SoTienChi", r),
                GhiChu = CoreCols.GetString("GhiChu", r)
            };
        }

        /// <summary>Ghi lại phần tính lại vào dòng lưới.</summary>
        public static void GhiDong(DataRow r, DongChiTra d)
        {
            // Only the four computed columns are written back; the input amounts the user typed
            // into the row stay as they are.
            r["GiamTru"] = d.GiamTru;
            r["ThuNhapTinhThue"] = d.ThuNhapTinhThue;
            r["ThueKhauTru"] = d.ThueKhauTru;
            r["SoTienChi"] = d.SoTienChi;
        }

        /// <summary>Tham số thuế tại ngày chi.</summary>
        public static ThamSoThueChi ThamSo(DbExecutor db, DateTime ngayChi)
        {
            // Every field except BieuThue comes from NhanSuThamSo and ignores the date. The tax
            // table is looked up by the payout date's year and month, so the day within the month
            // does not matter.
            return new ThamSoThueChi
            {
                GiamTruBanThan = NhanSuThamSo.GiamTruBanThan,
                GiamTruPhuThuoc = NhanSuThamSo.GiamTruPhuThuoc,
                NguongKhauTru10 = NhanSuThamSo.NguongKhauTru10,
                ThueSuat10 = NhanSuThamSo.ThueSuatKhauTru10,
                ThueSuatKhongCuTru = NhanSuThamSo.ThueSuatKhongCuTru,
                BieuThue = LuongRepository.BieuThue(db, ngayChi.Year, ngayChi.Month)
            };
        }

        /// <summary>
        /// Cư trú, diện khấu trừ, số người phụ thuộc tại ngày chi, đọc từ hồ sơ nhân sự.
        /// Cư trú để trống thì coi là cư trú. Mã chưa lập hồ sơ trả về dòng mặc định chỉ có mã nhân viên.
        /// </summary>
        public static Dictionary<string, DongChiTra> HoSoThue(DbExecutor db, IEnumerable<string> maNV, DateTime ngayChi)
        {
            // The lookup is case-insensitive, so callers can fetch "nv01" with "NV01".
            var kq = new Dictionary<string, DongChiTra>(StringComparer.OrdinalIgnoreCase);
            // Blank codes are dropped and duplicates differing only in case are merged. For
            // example, ["a01", "A01", " ", "B02"] becomes ["a01", "B02"].
            var dsma = (maNV ?? Enumerable.Empty<string>()).Where(m => !string.IsNullOrWhiteSpace(m)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            if (dsma.Count == 0) return kq;
            // The query loads every personnel record and filters in memory below. The dependant
            // count from S13F_SoNguoiPhuThuoc at the payout date wins; the stored SoNguoiPhuThuoc
            // is used only when that function returns NULL.
            var tb = Bang(db, @"SELECT h.MaNV, h.CuTru, h.KhauTruThue10, h.CamKet08, h.NamCamKet08,
    SoNguoiPhuThuoc = ISNULL(dbo.S13F_SoNguoiPhuThuoc(h.MaNV, @Ngay), h.SoNguoiPhuThuoc)
FROM dbo.S13T_HoSoNhanSu h", "@Ngay", SqlDbType.Date, ngayChi.Date);
            var tam = new HashSet<string>(dsma, StringComparer.OrdinalIgnoreCase);
            foreach (DataRow r in tb.Rows)
            {
                // Records for employees outside the requested list are skipped.
                if (!tam.Contains(CoreCols.GetString("MaNV", r))) continue;
                // A NULL CuTru counts as resident. Only an explicit false makes the employee
                // non-resident.
                var cuTru = r["CuTru"] == DBNull.Value || CoreCols.GetBool("CuTru", r);
                kq[CoreCols.GetString("MaNV", r)] = new DongChiTra
                {
                    MaNV = CoreCols.GetString("MaNV", r),
                    CuTru = cuTru,
                    Dien = DienKhauTru.XacDinh(cuTru, CoreCols.GetBool("KhauTruThue10", r), CoreCols.GetBool("CamKet08", r),
                        r["NamCamKet08"] == DBNull.Value ? (int?)null : CoreCols.GetInt("NamCamKet08", r), ngayChi.Year),
                    SoNguoiPhuThuoc = CoreCols.GetInt("SoNguoiPhuThuoc", r)
                };
            }
            // Requested codes with no personnel record get a line holding only the code. Its other
            // fields keep DongChiTra's defaults, so callers always find every requested code in
            // the result.
            foreach (var ma in dsma.Where(m => !kq.ContainsKey(m))) kq[ma] = new DongChiTra { MaNV = ma };
            return kq;
        }

        /// <summary>
        /// Dòng bảng lương của kỳ, kèm phần đã chi của tháng ở các đợt chi lương (loại L) khác; đợt boQuaID không được tính.
        /// </summary>
        public static DataTable LuongKy(DbExecutor db, int nam, int thang, long boQuaID)
        {
            // Returns one row per employee in the payroll of the given month. The Da* columns sum
            // what other L batches of the same month and employee already carry, drafts as well as
            // recorded ones, because the OUTER APPLY does not filter TrangThai. Batch boQuaID is
            // left out, so re-saving a batch does not count its own earlier lines. ISNULL turns
            // "no other batch" into zeros.
            return Bang(db, @"SELECT l.MaNV, TenNV = k.TenKH_V, TenBoPhan = bp.TenBoPhan_V,
    TongThuNhap = l.LuongTheoCong + l.TongPhuCap, ThuNhapMien = l.PhuCapMienThue, l.ThuNhapChiuThue,
    BaoHiem = l.TongBH, KhauTruKhac = l.KhauTruCoDinh + l.KhauTruKhac, ThueTamTinh = l.ThueTNCN,
    TyLeDaChi = ISNULL(d.TyLe, 0), DaTongThuNhap = ISNULL(d.TongThuNhap, 0), DaThuNhapMien = ISNULL(d.ThuNhapMien, 0),
    DaThuNhapChiuThue = ISNULL(d.ThuNhapChiuThue, 0), DaBaoHiem = ISNULL(d.BaoHiem, 0), DaKhauTruKhac = ISNULL(d.KhauTruKhac, 0)
FROM dbo.S13T_BangLuong l
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = l.MaNV
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = k.MaBoPhan
    OUTER APPLY (
        SELECT TyLe = SUM(c.TyLeChi), TongThuNhap = SUM(c.TongThuNhap), ThuNhapMien = SUM(c.ThuNhapMien),
            ThuNhapChiuThue = SUM(c.ThuNhapChiuThue), BaoHiem = SUM(c.BaoHiem), KhauTruKhac = SUM(c.KhauTruKhac)
        FROM dbo.S13T_ChiTraNV c INNER JOIN dbo.S13T_ChiTra t ON t.ID = c.ChiTraID
        WHERE t.Loai = N'L' AND t.Nam = l.Nam AND t.Thang = l.Thang AND c.MaNV = l.MaNV AND t.ID <> @BoQua) d
WHERE l.Nam = @Nam AND l.Thang = @Thang
ORDER BY k.MaBoPhan, l.MaNV", "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang, "@BoQua", SqlDbType.BigInt, boQuaID);
        }

        /// <summary>Tên kỳ tờ khai 05/KK-TNCN đã nộp cho kỳ chứa ngày chi đã cho. Lấy lần bổ sung mới nhất. Null thì chưa nộp, ngày chi được phép.</summary>
        public static string KyDaNop(DbExecutor db, DateTime ngay)
        {
            // Only forwards to KyDaNopCore, which holds the query.
            return KyDaNopCore(db, ngay);
        }

        /// <summary>
        /// Nhân viên còn làm tại ngày đã cho (đã vào làm và chưa nghỉ việc trước ngày đó).
        /// Ngày không nhập thì trả toàn bộ.
        /// </summary>
        public static DataTable NhanVienDangLam(DateTime? ngay = null)
        {
            // Uses an INNER JOIN, so personnel records without a customer row never appear. Both
            // boundaries are inclusive: someone whose leaving date or start date equals the given
            // date still counts as working. A null date is sent as DBNull, which makes the @Ngay
            // IS NULL branch return everyone.
            return Db.QueryReturnTable(@"SELECT h.MaNV, TenNV = k.TenKH_V, TenBoPhan = bp.TenBoPhan_V, h.MaSoThueCN
FROM dbo.S13T_HoSoNhanSu h
    INNER JOIN dbo.S00T_KhachHang k ON k.MaKH = h.MaNV
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = k.MaBoPhan
WHERE @Ngay IS NULL OR ((h.NgayNghiViec IS NULL OR h.NgayNghiViec >= @Ngay) AND (h.NgayVaoLam IS NULL OR h.NgayVaoLam <= @Ngay))
ORDER BY k.MaBoPhan, h.MaNV", "@Ngay", SqlDbType.Date, ngay.HasValue ? (object)ngay.Value.Date : DBNull.Value);
        }

        private static string KyDaNopCore(DbExecutor db, DateTime ngay)
        {
            // A period qualifies only when its latest supplement (highest LanBoSung for the same
            // form, period type, year and period) has TrangThai 1 and spans the date. If that
            // latest supplement has another status, the period counts as not filed even when an
            // earlier one was. When several periods cover the date, the one ending last wins.
            var tb = Bang(db, @"SELECT TOP (1) t.LoaiKy, t.Nam, t.Ky FROM dbo.S13T_ToKhaiTNCN t
WHERE t.TrangThai = 1 AND @Ngay BETWEEN t.TuNgay AND t.DenNgay
    AND t.LanBoSung = (SELECT MAX(x.LanBoSung) FROM dbo.S13T_ToKhaiTNCN x
                       WHERE x.MauSo = t.MauSo AND x.LoaiKy = t.LoaiKy AND x.Nam = t.Nam AND x.Ky = t.Ky)
ORDER BY t.DenNgay DESC", "@Ngay", SqlDbType.Date, ngay.Date);
            // No filed period covers the date, so changes on that date are allowed.
            if (tb.Rows.Count == 0) return null;
            var r = tb.Rows[0];
            return ToKhai05Service.TenKy(CoreCols.GetString("LoaiKy", r), CoreCols.GetInt("Nam", r), CoreCols.GetInt("Ky", r));
        }

        /// <summary>Tháng đã lập đợt chi loại L hay chưa.</summary>
        public static bool CoChiLuong(DbExecutor db, int nam, int thang)
        {
            // The count has no TrangThai filter, so unrecorded draft L batches count too. The Db
            // path passes parameters without SQL types, while the executor path types them as Int.
            var kq = db == null
                ? Db.QueryScalar<object>("SELECT COUNT(*) FROM dbo.S13T_ChiTra WHERE Loai = N'L' AND Nam = @Nam AND Thang = @Thang", "@Nam", nam, "@Thang", thang)
                : (object)db.ExecQuery_Scalar("SELECT COUNT(*) FROM dbo.S13T_ChiTra WHERE Loai = N'L' AND Nam = @Nam AND Thang = @Thang", "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang);
            // A result of 1 or more means at least one L batch exists for that month.
            return Fields.ToInt(kq, 0) > 0;
        }

        /// <summary>Mọi dòng chi nhân viên trong khoảng ngày chi. Có thể lọc một nhân viên. chiDaChi = loại dòng chưa ghi nhận đã chi.</summary>
        public static List<DongChiTra> DongTrongKhoang(DbExecutor db, DateTime tu, DateTime den, bool chiDaChi, string maNV = null)
        {
            // With chiDaChi false, all lines in the range come back; with true, only lines of
            // recorded batches (TrangThai 1). A null maNV is sent as an empty string, which turns
            // the employee filter off. BETWEEN makes both dates inclusive.
            var tb = Bang(db, @"SELECT c.*, t.NgayChi, t.TrangThai
FROM dbo.S13T_ChiTraNV c INNER JOIN dbo.S13T_ChiTra t ON t.ID = c.ChiTraID
WHERE t.NgayChi BETWEEN @Tu AND @Den AND (@ChiDaChi = 0 OR t.TrangThai = 1) AND (@MaNV = N'' OR c.MaNV = @MaNV)",
                "@Tu", SqlDbType.Date, tu.Date, "@Den", SqlDbType.Date, den.Date, "@ChiDaChi", SqlDbType.Bit, chiDaChi, "@MaNV", SqlDbType.NVarChar, maNV ?? "");
            // Each row goes through DocDong, then gets the batch ID, batch date and a DaKhoa flag
            // taken from the batch status. TinhLaiThue relies on DaKhoa to skip writing to
            // recorded lines.
            return tb.Rows.Cast<DataRow>().Select(r =>
            {
                var d = DocDong(r);
                d.ChiTraID = CoreCols.GetLong("ChiTraID", r);
                d.NgayChi = Convert.ToDateTime(r["NgayChi"]);
                d.DaKhoa = CoreCols.GetInt("TrangThai", r) == 1;
                return d;
            }).ToList();
        }

        /// <summary>
        /// Lưu đợt chi kèm bảng kê nhân viên trong một giao dịch. Mã nhân viên lặp trong đợt thì từ chối rõ nghĩa.
        /// Loại L bắt buộc chọn tháng/năm và kỳ lương đó đã chốt, ngày chi không được trước kỳ lương. Khóa ứng dụng tuần tự hóa hai kế toán cùng lúc.
        /// Sửa đợt đã ghi nhận đã chi thì từ chối, bỏ ghi nhận trước.
        /// </summary>
        public static long Luu(DbExecutor db, ChiTraInfo info, IList<DongChiTra> dong, string nguoiDung)
        {
            // The lock is taken before any read, so the status and period checks below cannot
            // change under another saver until the caller's transaction ends.
            KhoaUngDung(db);
            ChiTraInfo cu = null;
            // The stored copy is reloaded rather than trusting info. This catches a batch that was
            // deleted or recorded since the form opened.
            if (info.ID > 0)
            {
                cu = LoadInfo(db, info.ID)
                    ?? throw new InvalidOperationException("Đợt chi không còn tồn tại.");
                if (cu.TrangThai == 1)
                    throw new InvalidOperationException("Đợt " + cu.SoChiTra + " đã ghi nhận đã chi, bỏ ghi nhận trước khi sửa.");
                // The old date is checked as well as the new one, because moving a batch out of a
                // filed period would still change that period's data.
                ChanKyDaNop(db, cu.NgayChi);
            }
            KiemTraDauVao(db, info, dong);
            // Runs after KiemTraDauVao, which has already rejected an unset date.
            ChanKyDaNop(db, info.NgayChi);
            // Stays empty for a new batch. For an existing batch it is filled before the lines are
            // deleted, so employees removed from the batch still get their tax recomputed.
            var nvCu = new List<string>();
            // Amounts must be final before insertion, because ChenDong writes whatever the lines
            // hold.
            ChuanHoa(db, info, dong);
            if (cu == null)
            {
                // A blank number is generated by HopDongRepository.SoMoi with "CT" as the default
                // prefix; a typed number is trimmed. On update, SoChiTra is not in the SET list,
                // so an existing batch keeps its number.
                info.SoChiTra = string.IsNullOrWhiteSpace(info.SoChiTra)
                    ? HopDongRepository.SoMoi(db, "dbo.S13T_ChiTra", "SoChiTra", "NS_TienToSoChiTra", "CT", info.NgayChi)
                    : info.SoChiTra.Trim();
                // New batches always start unrecorded (TrangThai 0). SCOPE_IDENTITY returns the
                // new ID within the same batch of statements.
                info.ID = Convert.ToInt64(db.ExecQuery_Scalar(@"INSERT INTO dbo.S13T_ChiTra (SoChiTra, NgayChi, Loai, Nam, Thang, DienGiai, TrangThai, NguoiTao, NgayTao)
VALUES (@So, @Ngay, @Loai, @Nam, @Thang, @DienGiai, 0, @Nguoi, GETDATE());
SELECT CONVERT(BIGINT, SCOPE_IDENTITY());",
                    "@So", SqlDbType.NVarChar, info.SoChiTra, "@Ngay", SqlDbType.Date, info.NgayChi.Date, "@Loai", SqlDbType.NVarChar, info.Loai,
                    "@Nam", SqlDbType.Int, (object)info.Nam ?? DBNull.Value, "@Thang", SqlDbType.Int, (object)info.Thang ?? DBNull.Value,
                    "@DienGiai", SqlDbType.NVarChar, string.IsNullOrWhiteSpace(info.DienGiai) ? (object)DBNull.Value : info.DienGiai.Trim(), "@Nguoi", SqlDbType.NVarChar, nguoiDung));
            }
            else
            {
                nvCu = DanhSachNV(db, info.ID);
                // The header is updated and all its lines are deleted in one call; the loop below
                // reinserts the full set.
                db.ExecNonQuery(@"UPDATE dbo.S13T_ChiTra SET NgayChi = @Ngay, Loai = @Loai, Nam = @Nam, Thang = @Thang, DienGiai = @DienGiai,
    NguoiSua = @Nguoi, NgaySua = GETDATE()
WHERE ID = @ID;
DELETE FROM dbo.S13T_ChiTraNV WHERE ChiTraID = @ID;",
                    "@ID", SqlDbType.BigInt, info.ID, "@Ngay", SqlDbType.Date, info.NgayChi.Date, "@Loai", SqlDbType.NVarChar, info.Loai,
                    "@Nam", SqlDbType.Int, (object)info.Nam ?? DBNull.Value, "@Thang", SqlDbType.Int, (object)info.Thang ?? DBNull.Value,
                    "@DienGiai", SqlDbType.NVarChar, string.IsNullOrWhiteSpace(info.DienGiai) ? (object)DBNull.Value : info.DienGiai.Trim(), "@Nguoi", SqlDbType.NVarChar, nguoiDung);
            }
            // Every line is stamped with the batch ID and date before insertion, so stale IDs from
            // the form are overwritten.
            foreach (var d in dong)
            {
                d.ChiTraID = info.ID;
                d.NgayChi = info.NgayChi.Date;
                ChenDong(db, d);
            }
            // Covers both current and removed employees; duplicates between the two lists are
            // merged inside TinhLaiThue.
            var nv = dong.Select(d => d.MaNV).Concat(nvCu).ToList();
            TinhLaiThue(db, nv, info.NgayChi);
            // When the date moves to a different ThangChi month, the old month has lost these
            // lines, so the previous employees are recomputed there too.
            if (cu != null && ChiTraService.ThangChi(cu.NgayChi) != ChiTraService.ThangChi(info.NgayChi))
                TinhLaiThue(db, nvCu, cu.NgayChi);
            return info.ID;
        }

        /// <summary>
        /// Shared by Luu and XemTruoc, so a preview computes amounts exactly as a save would. L
        /// batches take amounts from payroll; other types keep the entered amounts.
        /// </summary>
        private static void ChuanHoa(DbExecutor db, ChiTraInfo info, IList<DongChiTra> dong)
        {
            if (info.Loai == "L") ApLuong(db, info, dong);
            else
                foreach (var d in dong)
                {
                    // Non-salary types are paid in full, with no insurance or other deduction.
                    // Negatives become 0 and values are rounded to whole units, so a taxable
                    // 1,500,000.4 with an exempt 200,000.6 gives a total of 1,500,000 + 200,001 =
                    // 1,700,001.
                    d.TyLeChi = 1;
                    d.ThuNhapChiuThue = Math.Round(Math.Max(0, d.ThuNhapChiuThue), 0);
                    d.ThuNhapMien = Math.Round(Math.Max(0, d.ThuNhapMien), 0);
                    d.TongThuNhap = d.ThuNhapChiuThue + d.ThuNhapMien;
                    d.BaoHiem = 0;
                    d.KhauTruKhac = 0;
                }
            // Non-residents are always forced to "20". Residents keep their code only if
            // DienKhauTru.HopLe accepts it and it is not "20"; otherwise they fall back to "LT",
            // so "20" is reserved for non-residents.
            foreach (var d in dong)
                if (!d.CuTru) d.Dien = "20";
                else if (!DienKhauTru.HopLe(d.Dien) || d.Dien == "20") d.Dien = "LT";
        }

        /// <summary>
        /// Preview path: it never writes. It validates and normalises the lines, then recomputes
        /// them together with the month's stored lines for the same employees. A null db makes
        /// every lookup go through Db, outside any transaction.
        /// </summary>
        public static void XemTruoc(ChiTraInfo info, IList<DongChiTra> dong)
        {
            KiemTraDauVao(null, info, dong);
            ChuanHoa(null, info, dong);
            // A new batch's lines get long.MaxValue as their batch ID. An existing batch keeps its
            // own ID, and its stored lines are filtered out below so they are not counted twice.
            var truoc = info.ID > 0 ? info.ID : long.MaxValue;
            // Preview lines are marked unrecorded, like any line being edited.
            foreach (var d in dong) { d.ChiTraID = truoc; d.NgayChi = info.NgayChi.Date; d.DaKhoa = false; }
            var thang = ChiTraService.ThangChi(info.NgayChi);
            var nv = new HashSet<string>(dong.Select(d => d.MaNV), StringComparer.OrdinalIgnoreCase);
            var cac = DongTrongKhoang(null, thang, thang.AddMonths(1).AddDays(-1), false)
                .Where(x => x.ChiTraID != info.ID && nv.Contains(x.MaNV)).ToList();
            // The preview lines sit in the same list as the stored ones, so whatever TinhLai sets
            // on them is what the caller reads back in dong.
            ChiTraService.TinhLai(cac.Concat(dong).ToList(), ThamSo(null, thang));
        }

        /// <summary>Chia phần lương kỳ cho đợt L theo tỷ lệ chi, có tính phần đã chi ở các đợt lương khác của cùng tháng để không chi quá 100%.</summary>
        private static void ApLuong(DbExecutor db, ChiTraInfo info, IList<DongChiTra> dong)
        {
            // Nam and Thang are safe to unwrap because KiemTraDauVao has already required them for
            // L. Passing info.ID makes LuongKy leave this batch's stored lines out of the
            // already-paid sums.
            var luong = LuongKy(db, info.Nam.Value, info.Thang.Value, info.ID)
                .Rows.Cast<DataRow>().ToDictionary(r => CoreCols.GetString("MaNV", r), r => r, StringComparer.OrdinalIgnoreCase);
            foreach (var d in dong)
            {
                // Every line of an L batch must match a payroll row of that month; one missing
                // employee aborts the whole normalisation.
                if (!luong.TryGetValue(d.MaNV, out var r))
                    throw new InvalidOperationException("Nhân viên " + d.MaNV + " không có trong bảng lương tháng " + info.Thang + "/" + info.Nam + ".");
                var da = CoreCols.GetDouble("TyLeDaChi", r);
                // The rate must be above 0 and no higher than 1 plus the tolerance.
                if (d.TyLeChi <= 0 || d.TyLeChi > 1 + SaiSoTyLe)
                    throw new InvalidOperationException("Tỷ lệ chi của " + d.MaNV + " phải trong (0%, 100%].");
                // Caps the cumulative rate. For example, 60% already paid elsewhere plus 0.5 here
                // gives 1.1, which exceeds 1.00001; the message then reports 60% paid and at most
                // 40% left.
                if (da + d.TyLeChi > 1 + SaiSoTyLe)
                    throw new InvalidOperationException("Lương tháng " + info.Thang + "/" + info.Nam + " của " + d.MaNV + " đã chi " + (da * 100).ToString("0.##")
                        + "%, đợt này chỉ còn chi tối đa " + ((1 - da) * 100).ToString("0.##") + "%.");
                // Receives the full month amounts, what other L batches already took, the rate
                // already paid and this batch's rate. How the share is split is left to ChiaLuong.
                var p = ChiTraService.ChiaLuong(new PhanLuongChi
                {
                    TongThuNhap = CoreCols.GetDouble("TongThuNhap", r),
                    ThuNhapMien = CoreCols.GetDouble("ThuNhapMien", r),
                    ThuNhapChiuThue = CoreCols.GetDouble("ThuNhapChiuThue", r),
                    BaoHiem = CoreCols.GetDouble("BaoHiem", r),
                    KhauTruKhac = CoreCols.GetDouble("KhauTruKhac", r)
                }, new PhanLuongChi
                {
                    TongThuNhap = CoreCols.GetDouble("DaTongThuNhap", r),
                    ThuNhapMien = CoreCols.GetDouble("DaThuNhapMien", r),
                    ThuNhapChiuThue = CoreCols.GetDouble("DaThuNhapChiuThue", r),
                    BaoHiem = CoreCols.GetDouble("DaBaoHiem", r),
                    KhauTruKhac = CoreCols.GetDouble("DaKhauTruKhac", r)
                }, da, d.TyLeChi);
                // Only the five input amounts are set here; allowances, tax and net pay come later
                // from ChiTraService.TinhLai.
                d.TongThuNhap = p.TongThuNhap; d.ThuNhapMien = p.ThuNhapMien; d.ThuNhapChiuThue = p.ThuNhapChiuThue; d.BaoHiem = p.BaoHiem; d.KhauTruKhac = p.KhauTruKhac;
            }
        }

        /// <summary>
        /// Besides validating, it clears Nam and Thang for non-L batches, so Luu stores NULL for
        /// them.
        /// </summary>
        private static void KiemTraDauVao(DbExecutor db, ChiTraInfo info, IList<DongChiTra> dong)
        {
            if (info.Loai != "L" && info.Loai != "T" && info.Loai != "K")
                throw new InvalidOperationException("Loại đợt chi không hợp lệ.");
            // Any year before 2000 counts as not entered, which covers an unset DateTime (year 1).
            if (info.NgayChi.Year < 2000) throw new InvalidOperationException("Chưa nhập ngày chi.");
            if (dong == null || dong.Count == 0) throw new InvalidOperationException("Đợt chi chưa có nhân viên.");
            // Codes are grouped case-insensitively and a null code counts as blank, so both
            // duplicates and blank lines are caught. GroupBy keeps the first-seen spelling as the
            // key, so "nv01" followed by "NV01" is reported as nv01.
            var trung = dong.GroupBy(d => d.MaNV ?? "", StringComparer.OrdinalIgnoreCase).FirstOrDefault(g => g.Count() > 1 || string.IsNullOrWhiteSpace(g.Key));
            if (trung != null) throw new InvalidOperationException(string.IsNullOrWhiteSpace(trung.Key) ? "Có dòng chưa chọn nhân viên." : "Nhân viên " + trung.Key + " bị lặp.");
            if (info.Loai == "L")
            {
                // Month must be 1 to 12 before it is used to build a date below.
                if (info.Nam == null || info.Thang == null || info.Thang < 1 || info.Thang > 12)
                    throw new InvalidOperationException("Đợt chi lương phải chọn kỳ lương (tháng / năm).");
                // A status other than 2 means payroll for that month is not closed (per the
                // message), so nothing can be paid from it yet.
                if (ChamCongRepository.TrangThaiKy(db, info.Nam.Value, info.Thang.Value) != 2)
                    throw new InvalidOperationException("Kỳ lương " + info.Thang + "/" + info.Nam + " chưa chốt lương, chốt lương trước khi chi.");
                // Compares with the first day of the payroll month. Any day from that day on is
                // accepted; a date in an earlier month is rejected.
                if (info.NgayChi.Date < new DateTime(info.Nam.Value, info.Thang.Value, 1))
                    throw new InvalidOperationException("Ngày chi không được trước kỳ lương " + info.Thang + "/" + info.Nam + ".");
            }
            else { info.Nam = null; info.Thang = null; }
        }

        /// <summary>
        /// Inserts one line as-is. Blank notes are stored as NULL and others trimmed; the caller
        /// must have set ChiTraID and normalised the amounts.
        /// </summary>
        private static void ChenDong(DbExecutor db, DongChiTra d)
        {
            db.ExecNonQuery(@"INSERT INTO dbo.S13T_ChiTraNV (ChiTraID, MaNV, CuTru, DienKhauTru, SoNguoiPhuThuoc, TyLeChi, TongThuNhap, ThuNhapMien, ThuNhapChiuThue,
    BaoHiem, KhauTruKhac, GiamTru, ThuNhapTinhThue, ThueKhauTru, SoTienChi, GhiChu)
VALUES (@ID, @MaNV, @CuTru, @Dien, @NPT, @TyLe, @TongTN, @Mien, @TNCT, @BH, @KTK, @GT, @TNTT, @Thue, @Chi, @GhiChu)",
                "@ID", SqlDbType.BigInt, d.ChiTraID, "@MaNV", SqlDbType.NVarChar, d.MaNV, "@CuTru", SqlDbType.Bit, d.CuTru,
                "@Dien", SqlDbType.NVarChar, d.Dien, "@NPT", SqlDbType.Int, d.SoNguoiPhuThuoc, "@TyLe", SqlDbType.Float, d.TyLeChi,
                "@TongTN", SqlDbType.Float, d.TongThuNhap, "@Mien", SqlDbType.Float, d.ThuNhapMien, "@TNCT", SqlDbType.Float, d.ThuNhapChiuThue,
                "@BH", SqlDbType.Float, d.BaoHiem, "@KTK", SqlDbType.Float, d.KhauTruKhac, "@GT", SqlDbType.Float, d.GiamTru,
                "@TNTT", SqlDbType.Float, d.ThuNhapTinhThue, "@Thue", SqlDbType.Float, d.ThueKhauTru, "@Chi", SqlDbType.Float, d.SoTienChi,
                "@GhiChu", SqlDbType.NVarChar, string.IsNullOrWhiteSpace(d.GhiChu) ? (object)DBNull.Value : d.GhiChu.Trim());
        }

        /// <summary>
        /// Tính lại giảm trừ, thuế khấu trừ và số tiền chi của mọi đợt trong cùng tháng cho các mã đã cho.
        /// Tính cả dòng đã khóa, nhưng chỉ ghi lại dòng chưa khóa có thay đổi.
        /// </summary>
        public static void TinhLaiThue(DbExecutor db, IEnumerable<string> maNV, DateTime ngayTrongThang)
        {
            // Blanks and case-only duplicates are removed. An empty list returns without querying.
            var ds = (maNV ?? Enumerable.Empty<string>()).Where(m => !string.IsNullOrWhiteSpace(m)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            if (ds.Count == 0) return;
            var thang = ChiTraService.ThangChi(ngayTrongThang);
            // Loads every line of the ThangChi month for these employees, recorded ones included,
            // because all of them feed the month's tax calculation.
            var cac = DongTrongKhoang(db, thang, thang.AddMonths(1).AddDays(-1), false)
                .Where(d => ds.Contains(d.MaNV, StringComparer.OrdinalIgnoreCase)).ToList();
            // Snapshot taken before TinhLai changes the lines, keyed by batch ID and upper-cased
            // code, to spot which lines actually changed.
            var cu = cac.ToDictionary(d => d.ChiTraID + "|" + d.MaNV.ToUpperInvariant(), d => d.SaoChep());
            ChiTraService.TinhLai(cac, ThamSo(db, thang));
            // Recorded lines take part in the calculation but are never written back.
            foreach (var d in cac.Where(x => !x.DaKhoa))
            {
                var c = cu[d.ChiTraID + "|" + d.MaNV.ToUpperInvariant()];
                // Exact comparison on the four computed values. An open line is rewritten only if
                // at least one of them differs from its snapshot.
                if (c.GiamTru == d.GiamTru && c.ThuNhapTinhThue == d.ThuNhapTinhThue && c.ThueKhauTru == d.ThueKhauTru && c.SoTienChi == d.SoTienChi) continue;
                db.ExecNonQuery(@"UPDATE dbo.S13T_ChiTraNV SET GiamTru = @GT, ThuNhapTinhThue = @TNTT, ThueKhauTru = @Thue, SoTienChi = @Chi
WHERE ChiTraID = @ID AND MaNV = @MaNV", "@GT", SqlDbType.Float, d.GiamTru, "@TNTT", SqlDbType.Float, d.ThuNhapTinhThue,
                    "@Thue", SqlDbType.Float, d.ThueKhauTru, "@Chi", SqlDbType.Float, d.SoTienChi, "@ID", SqlDbType.BigInt, d.ChiTraID, "@MaNV", SqlDbType.NVarChar, d.MaNV);
            }
        }

        /// <summary>
        /// Does nothing if the batch is missing or already recorded, so repeated calls are
        /// harmless.
        /// </summary>
        public static void GhiNhan(DbExecutor db, long id, string nguoiDung)
        {
            KhoaUngDung(db);
            var info = LoadInfo(db, id);
            if (info == null || info.TrangThai == 1) return;
            ChanKyDaNop(db, info.NgayChi);
            // Payroll may have been reopened after the batch was saved. Recording is refused until
            // it is closed again.
            if (info.Loai == "L" && ChamCongRepository.TrangThaiKy(db, info.Nam.Value, info.Thang.Value) != 2)
                throw new InvalidOperationException("Kỳ lương " + info.Thang + "/" + info.Nam + " đã mở chốt, chốt lại trước khi ghi nhận chi.");
            var nv = DanhSachNV(db, id);
            // This first pass runs while the batch is still open, so its own lines get their final
            // values written before they become locked.
            TinhLaiThue(db, nv, info.NgayChi);
            // From here on, TinhLaiThue loads this batch's lines with DaKhoa true and no longer
            // writes them.
            db.ExecNonQuery("UPDATE dbo.S13T_ChiTra SET TrangThai = 1, NguoiGhiNhan = @Nguoi, NgayGhiNhan = GETDATE() WHERE ID = @ID",
                "@ID", SqlDbType.BigInt, id, "@Nguoi", SqlDbType.NVarChar, nguoiDung);
            // This second pass sees the batch as recorded. Whatever TinhLai does differently for
            // recorded lines is applied to the month's other open lines.
            TinhLaiThue(db, nv, info.NgayChi);
        }

        /// <summary>
        /// Does nothing unless the batch exists and is recorded.
        /// </summary>
        public static void BoGhiNhan(DbExecutor db, long id, string nguoiDung)
        {
            KhoaUngDung(db);
            var info = LoadInfo(db, id);
            if (info == null || info.TrangThai != 1) return;
            ChanKyDaNop(db, info.NgayChi);
            // The status is reset before recomputing, so the batch's lines count as open again and
            // can be rewritten.
            db.ExecNonQuery("UPDATE dbo.S13T_ChiTra SET TrangThai = 0, NguoiSua = @Nguoi, NgaySua = GETDATE() WHERE ID = @ID",
                "@ID", SqlDbType.BigInt, id, "@Nguoi", SqlDbType.NVarChar, nguoiDung);
            TinhLaiThue(db, DanhSachNV(db, id), info.NgayChi);
        }

        /// <summary>Xóa đợt chưa ghi nhận và tính lại thuế của các kỳ còn sống trong tháng.</summary>
        public static void Xoa(DbExecutor db, long id)
        {
            // A missing batch is ignored; a recorded one must be unrecorded first.
            KhoaUngDung(db);
            var info = LoadInfo(db, id);
            if (info == null) return;
            if (info.TrangThai == 1) throw new InvalidOperationException("Đợt " + info.SoChiTra + " đã ghi nhận đã chi, bỏ ghi nhận trước khi xóa.");
            ChanKyDaNop(db, info.NgayChi);
            // Codes are read before the delete, since afterwards the batch has no lines left to
            // list.
            var nv = DanhSachNV(db, id);
            // Lines are deleted before the header in the same command.
            db.ExecNonQuery("DELETE FROM dbo.S13T_ChiTraNV WHERE ChiTraID = @ID; DELETE FROM dbo.S13T_ChiTra WHERE ID = @ID", "@ID", SqlDbType.BigInt, id);
            // Recomputes the remaining lines of the month for the employees that lost a line.
            TinhLaiThue(db, nv, info.NgayChi);
        }

        /// <summary>
        /// Returns the employee codes on the batch's stored lines, in whatever order the database
        /// gives.
        /// </summary>
        private static List<string> DanhSachNV(DbExecutor db, long id)
        {
            return Bang(db, "SELECT MaNV FROM dbo.S13T_ChiTraNV WHERE ChiTraID = @ID", "@ID", SqlDbType.BigInt, id)
                .Rows.Cast<DataRow>().Select(r => CoreCols.GetString("MaNV", r)).ToList();
        }

        /// <summary>Ngày chi thuộc kỳ đã nộp tờ khai 05/KK-TNCN hoặc năm đã chốt quyết toán thì không được thêm/sửa/xóa. Tránh tờ khai lệch dữ liệu gốc.</summary>
        private static void ChanKyDaNop(DbExecutor db, DateTime ngay)
        {
            // Two separate blocks: a filed 05/KK-TNCN period covering the date, or a settlement
            // year whose QuyetToanRepository status is 1.
            var ky = KyDaNop(db, ngay);
            if (ky != null) throw new InvalidOperationException("Ngày chi " + ngay.ToString("dd/MM/yyyy") + " thuộc kỳ " + ky + " đã nộp tờ khai 05/KK-TNCN. Muốn sửa phải mở lại tờ khai (lập tờ khai bổ sung).");
            if (QuyetToanRepository.TrangThai(db, ngay.Year) == 1)
                throw new InvalidOperationException("Ngày chi " + ngay.ToString("dd/MM/yyyy") + " thuộc năm " + ngay.Year + " đã chốt quyết toán thuế TNCN. Mở chốt quyết toán trước khi sửa.");
        }

        /// <summary>
        /// Khóa ứng dụng độc quyền theo giao dịch, tuần tự hóa các thao tác lưu, ghi nhận, bỏ ghi nhận và xóa đợt chi.
        /// </summary>
        private static void KhoaUngDung(DbExecutor db)
        {
            // With LockOwner 'Transaction', sp_getapplock only works inside an open transaction
            // and holds the lock until that transaction ends. The wait is at most 10000 ms, and db
            // must be non-null because it is called directly.
            var rc = Fields.ToInt(db.ExecQuery_Scalar(@"DECLARE @r INT;
EXEC @r = sp_getapplock @Resource = N'S13_ChiTra', @LockMode = 'Exclusive', @LockOwner = 'Transaction', @LockTimeout = 10000;
SELECT @r;"), 0);
            // Negative codes mean the lock was not granted (timeout, cancel, deadlock or call
            // error); 0 and 1 mean granted.
            if (rc < 0) throw new InvalidOperationException("Đang có người khác lưu đợt chi trả, thử lại sau.");
        }

        /// <summary>
        /// All parameter lists here are flat name, type, value triples, passed through unchanged to
        /// either path.
        /// </summary>
        private static DataTable Bang(DbExecutor db, string sql, params object[] thamSo)
        {
            return db == null ? Db.QueryReturnTable(sql, thamSo) : db.ExecQuery_ReturnTable(sql, thamSo);
        }
    }
}
