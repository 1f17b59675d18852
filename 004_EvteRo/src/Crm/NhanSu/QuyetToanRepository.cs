/*
 * Stores and reads the yearly personal income tax settlement for each employee. Lap rebuilds the
 * per-employee rows: it aggregates the year's paid disbursements, decides the authorization flag
 * and the dependent deductions, calculates each row through QuyetToanService, and then marks the
 * year header as prepared. DatChot closes or reopens a year. Closing requires that every
 * disbursement in the year is recorded as paid, and it runs Lap once more before the state
 * changes. LoadNhanVien, LoadNguoiPhuThuoc and ChiTieu read the saved rows for the Excel export;
 * passing a null executor sends their queries through the static Db helper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using WelteRex;
using PrineVo;

namespace EvteRo.Crm.NhanSu
{
    public static class QuyetToanRepository
    {
        /// <summary>
        /// Stored state values for the year header; TrangThai also returns -1 when the year has no
        /// header row.
        /// </summary>
        public const int Nhap = 0;
        public const int DaChot = 1;

        public static int TrangThai(DbExecutor db, int nam)
        {
            object value = db == null
                ? Db.QueryScalar<object>(
                    "SELECT TrangThai FROM dbo.S13T_QuyetToanTNCN WHERE Nam = @Nam", "@Nam", nam)
                : db.ExecQuery_Scalar(
                    "SELECT TrangThai FROM dbo.S13T_QuyetToanTNCN WHERE Nam = @Nam",
                    "@Nam", SqlDbType.Int, nam);
            // No row yields -1 (never prepared); an unreadable value falls back to Nhap.
            return value == null || value == DBNull.Value ? -1 : Fields.ToInt(value, Nhap);
        }
        /// <summary>Lap lai quyet toan tu cac dot chi da ghi nhan; giu co uy quyen va ghi chu bo sung tren tung nhan vien.</summary>
        public static int Lap(DbExecutor db, int nam, IDictionary<string, bool> uyQuyenSua, string nguoiDung)
        {
            // A closed year cannot be rebuilt; DatChot reopening it is the way back.
            if (TrangThai(db, nam) == DaChot)
                throw new InvalidOperationException("Quyết toán năm " + nam + " đã chốt, mở chốt trước khi lập lại.");
            // The true argument is passed through to the disbursement query for the whole calendar
            // year, and the rows are aggregated into one row per employee by TongHop.
            var dongs = ChiTraRepository.DongTrongKhoang(db, new DateTime(nam, 1, 1), new DateTime(nam, 12, 31), true, null);
            var dongQuyetToan = QuyetToanService.TongHop(nam, dongs);
            // Saved flags and notes must be read before the DELETE below wipes the year's rows;
            // otherwise prior choices and notes would be lost. Keys match without regard to case.
            var uyQuyenDaLuu = db.ExecQuery_ReturnTable(
                "SELECT MaNV, UyQuyen, GhiChu FROM dbo.S13T_QuyetToanTNCN_NV WHERE Nam = @Nam", "@Nam", SqlDbType.Int, nam
                ).Rows.Cast<DataRow>().ToDictionary(r => CoreCols.GetString("MaNV", r), r => r, StringComparer.OrdinalIgnoreCase);
            var hs = db.ExecQuery_ReturnTable(
                "SELECT MaNV, NgayNghiViec, SoNguoiPhuThuoc FROM dbo.S13T_HoSoNhanSu"
                ).Rows.Cast<DataRow>().ToDictionary(r => CoreCols.GetString("MaNV", r), r => r, StringComparer.OrdinalIgnoreCase);
            // Looking up a code with no dependents returns an empty sequence rather than throwing.
            var npt = NguoiPhuThuocRepository.TrongNam(db, nam).ToLookup(n => n.MaNV, StringComparer.OrdinalIgnoreCase);
            var co_danh_sach = NguoiPhuThuocRepository.CoDanhSach(db);

            // Tax parameters are taken as of December 1 of the year, so mid-year changes use the
            // year-end rates.
            var tham_so = ChiTraRepository.ThamSo(db, new DateTime(nam, 12, 1));
            if (tham_so.BieuThue.Count == 0)
                throw new InvalidOperationException("Chưa khai báo biểu thuế TNCN áp dụng cho năm " + nam + ".");
            var cuoi_nam = new DateTime(nam, 12, 31);

            // Rows are replaced wholesale: every employee row for the year is removed, then one
            // row is inserted per aggregated row.
            db.ExecNonQuery("DELETE FROM dbo.S13T_QuyetToanTNCN_NV WHERE Nam = @Nam", "@Nam", SqlDbType.Int, nam);
            foreach (var dong in dongQuyetToan)
            {
                DataRow luu, ho_so; bool uy;
                // Authorization priority: the caller's override first, then the saved value, then
                // a default.
                if (uyQuyenSua != null && uyQuyenSua.TryGetValue(dong.MaNV, out uy)) dong.UyQuyen = uy;
                else if (uyQuyenDaLuu.TryGetValue(dong.MaNV, out luu)) dong.UyQuyen = CoreCols.GetBool("UyQuyen", luu, false);
                else
                {
                    bool dang_lam;
                    // An employee is treated as still working when a profile exists and the leave
                    // date is empty or on or after December 31; an employee with no profile counts
                    // as not working.
                    dang_lam = hs.TryGetValue(dong.MaNV, out ho_so) && (ho_so["NgayNghiViec"] == DBNull.Value || Convert.ToDateTime(ho_so["NgayNghiViec"]) >= cuoi_nam);
                    // The default is true only for appendix 05-1 employees who are still working.
                    dong.UyQuyen = dong.PhuLuc == "05-1" && dang_lam; // cư trú còn HĐLĐ mặc định phải quyết toán
                }

                // danh sách người phụ thuộc là nguồn chính cho nhân viên có dùng tính năng này — tháng giảm trừ theo thực tế
                int soNpt, soThangNpt;
                // Employees with a dependent list use actual months from it; for example, one
                // dependent from July to December gives 6 months.
                if (co_danh_sach.Contains(dong.MaNV))
                {
                    var dsNpt = npt[dong.MaNV].ToList();
                    soNpt = QuyetToanService.SoNPTTrongNam(dsNpt, nam);
                    soThangNpt = QuyetToanService.SoThangNPT(dsNpt, nam);
                }
                else
                {
                    // Without a list, the profile count is assumed for all 12 months: 2 dependents
                    // gives 24 dependent-months. Negative counts become 0.
                    soNpt = hs.TryGetValue(dong.MaNV, out ho_so) ? Math.Max(0, CoreCols.GetInt("SoNguoiPhuThuoc", ho_so, 0)) : 0;
                    soThangNpt = soNpt * 12;
                }
                // Tinh fills the calculated deduction and tax fields on dong in place; the insert
                // below reads them.
                QuyetToanService.Tinh(dong, tham_so, soNpt, soThangNpt);
                // GhiChu is carried over from the saved row; employees without one get NULL.
                db.ExecNonQuery(
@"INSERT INTO dbo.S13T_QuyetToanTNCN_NV (Nam, MaNV, PhuLuc, UyQuyen, CuTru, SoLanChi, SoThangCoTN, TongThuNhap, ThuNhapChiuThue, BaoHiem,
    SoThangBanThan, GiamTruBanThan, SoNguoiPhuThuoc, SoThangNPT, GiamTruNPT, ThuNhapTinhThue, ThueDaKhauTru, ThuePhaiKhauTru,
    ThueConPhaiNop, ThueNopThua, GhiChu)
VALUES (@Nam, @MaNV, @PL, @UQ, @CT, @SoLan, @SoThang, @TongTN, @TNCT, @BH, @ThangBT, @GTBT, @NPT, @ThangNPT, @GTNPT, @TNTT, @DaKT, @PhaiKT,
    @ConNop, @NopThua, @GhiChu)",
                    "@Nam", SqlDbType.Int, nam,
                    "@MaNV", SqlDbType.NVarChar, dong.MaNV,
                    "@PL", SqlDbType.NVarChar, dong.PhuLuc,
                    "@UQ", SqlDbType.Bit, dong.UyQuyen,
                    "@CT", SqlDbType.Bit, dong.CuTru,
                    "@SoLan", SqlDbType.Int, dong.SoLanChi,
                    "@SoThang", SqlDbType.Int, dong.SoThangCoTN,
                    "@TongTN", SqlDbType.Float, dong.TongThuNhap,
                    "@TNCT", SqlDbType.Float, dong.ThuNhapChiuThue,
                    "@BH", SqlDbType.Float, dong.BaoHiem,
                    "@ThangBT", SqlDbType.Int, dong.SoThangBanThan,
                    "@GTBT", SqlDbType.Float, dong.GiamTruBanThan,
                    "@NPT", SqlDbType.Int, dong.SoNguoiPhuThuoc,
                    "@ThangNPT", SqlDbType.Int, dong.SoThangNPT,
                    "@GTNPT", SqlDbType.Float, dong.GiamTruNPT,
                    "@TNTT", SqlDbType.Float, dong.ThuNhapTinhThue,
                    "@DaKT", SqlDbType.Float, dong.ThueDaKhauTru,
                    "@PhaiKT", SqlDbType.Float, dong.ThuePhaiKhauTru,
                    "@ConNop", SqlDbType.Float, dong.ThueConPhaiNop,
                    "@NopThua", SqlDbType.Float, dong.ThueNopThua,
                    "@GhiChu", SqlDbType.NVarChar, uyQuyenDaLuu.TryGetValue(dong.MaNV, out luu) && luu["GhiChu"] != DBNull.Value ? luu["GhiChu"] : DBNull.Value);
            }
            // An existing header keeps its TrangThai and only the preparer and time are updated; a
            // new header starts as Nhap.
            db.ExecNonQuery(
@"IF EXISTS (SELECT 1 FROM dbo.S13T_QuyetToanTNCN WHERE Nam = @Nam)
    UPDATE dbo.S13T_QuyetToanTNCN SET NguoiLap = @Nguoi, NgayLap = GETDATE() WHERE Nam = @Nam
ELSE
    INSERT INTO dbo.S13T_QuyetToanTNCN (Nam, TrangThai, NguoiLap, NgayLap) VALUES (@Nam, 0, @Nguoi, GETDATE())",
                "@Nam", SqlDbType.Int, nam, "@Nguoi", SqlDbType.NVarChar, nguoiDung);
            // Returns the number of employee rows written.
            return dongQuyetToan.Count;
        }
        /// <summary>Chốt hoặc mở chốt quyết toán năm; chốt thì tự lập lại bảng tổng hợp.</summary>
        public static void DatChot(DbExecutor db, int nam, bool chot, string nguoiDung)
        {
            var tt = TrangThai(db, nam);
            // Years that were never prepared cannot be closed or reopened.
            if (tt < 0) throw new InvalidOperationException("Năm " + nam + " chưa lập quyết toán.");
            if (chot)
            {
                // Counts disbursements in the year whose TrangThai is 0, by the calendar year of
                // NgayChi.
                var chuaGhiNhan = Fields.ToInt(db.ExecQuery_Scalar(
                    "SELECT COUNT(*) FROM dbo.S13T_ChiTra WHERE TrangThai = 0 AND YEAR(NgayChi) = @Nam", "@Nam", SqlDbType.Int, nam), 0);
                if (chuaGhiNhan > 0)
                    throw new InvalidOperationException("Năm " + nam + " còn " + chuaGhiNhan + " đợt chi chưa ghi nhận đã chi. Ghi nhận hoặc xóa trước khi chốt.");
                // Rebuilds the figures right before closing. Closing a year that is already closed
                // throws here, because Lap refuses closed years.
                Lap(db, nam, null, nguoiDung);
            }
            // Reopening clears NguoiChot, but NgayChot is set to the current time in both
            // directions.
            db.ExecNonQuery(
@"UPDATE dbo.S13T_QuyetToanTNCN SET TrangThai = @TT, NguoiChot = @Nguoi, NgayChot = GETDATE() WHERE Nam = @Nam",
                "@Nam", SqlDbType.Int, nam, "@TT", SqlDbType.TinyInt, (chot ? DaChot : Nhap), "@Nguoi", SqlDbType.NVarChar, chot ? (object)nguoiDung : DBNull.Value);
        }
        /// <summary>Bang tong hop nhan su de in/xuat Excel; thong tin danh ba lay song song voi bang luu.</summary>
        public static DataTable LoadNhanVien(DbExecutor db, int nam)
        {
            // The LEFT JOINs keep settlement rows even when the name, department or profile is
            // missing, so those columns can be NULL. GiamTru is the combined deduction shown as
            // one column in appendix 05-1.
            const string sql =
@"SELECT q.MaNV, TenNV = k.TenKH_V, TenBoPhan = bp.TenBoPhan_V, h.MaSoThueCN, SoCCCD = k.SoCMND, q.PhuLuc, q.UyQuyen, q.CuTru,
    q.SoLanChi, q.SoThangCoTN, q.TongThuNhap, q.ThuNhapChiuThue, q.BaoHiem, q.SoThangBanThan, q.GiamTruBanThan, q.SoNguoiPhuThuoc,
    q.SoThangNPT, q.GiamTruNPT, GiamTru = q.GiamTruBanThan + q.GiamTruNPT, q.ThuNhapTinhThue, q.ThueDaKhauTru, q.ThuePhaiKhauTru,
    q.ThueConPhaiNop, q.ThueNopThua, q.GhiChu
FROM dbo.S13T_QuyetToanTNCN_NV q
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = q.MaNV
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = k.MaBoPhan
    LEFT JOIN dbo.S13T_HoSoNhanSu h ON h.MaNV = q.MaNV
WHERE q.Nam = @Nam
ORDER BY q.PhuLuc, q.MaNV";
            return db == null ? Db.QueryReturnTable(sql, "@Nam", SqlDbType.Int, nam)
                : db.ExecQuery_ReturnTable(sql, "@Nam", SqlDbType.Int, nam);
        }
        /// <summary>Phu luc 05-3: nguoi phu thuoc cua tung nhan vien trong tung thang giam tru.</summary>
        public static DataTable LoadNguoiPhuThuoc(DbExecutor db, int nam)
        {
            // Only authorized employees with dependents overlapping the year are listed. Start
            // dates are clamped to January 1 and open or later end dates to December 1. For
            // example, a dependent from mid-2022 with no end date, in a 2024 export, shows January
            // 2024 to December 2024. QuanHe falls back to the raw code when the list has no name
            // for it.
            const string sql =
@"SELECT q.MaNV, TenNV = k.TenKH_V, h.MaSoThueCN, n.HoTen, n.NgaySinh, n.MaSoThue, n.SoCCCD, n.QuocTich, QuanHe = ISNULL(qh.Name, n.QuanHe),
    TuThang = CASE WHEN n.TuThang < DATEFROMPARTS(@Nam, 1, 1) THEN DATEFROMPARTS(@Nam, 1, 1) ELSE n.TuThang END,
    DenThang = CASE WHEN n.DenThang IS NULL OR n.DenThang > DATEFROMPARTS(@Nam, 12, 1) THEN DATEFROMPARTS(@Nam, 12, 1) ELSE n.DenThang END
FROM dbo.S13T_QuyetToanTNCN_NV q
    INNER JOIN dbo.S13T_NguoiPhuThuoc n ON n.MaNV = q.MaNV
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = q.MaNV
    LEFT JOIN dbo.S13T_HoSoNhanSu h ON h.MaNV = q.MaNV
    LEFT JOIN dbo.S00F_GetListType('NS_QuanHeNPT', 'v') qh ON qh.Code = n.QuanHe
WHERE q.Nam = @Nam AND q.UyQuyen = 1
    AND n.TuThang <= DATEFROMPARTS(@Nam, 12, 31) AND (n.DenThang IS NULL OR n.DenThang >= DATEFROMPARTS(@Nam, 1, 1))
ORDER BY q.MaNV, n.TuThang";
            return db == null ? Db.QueryReturnTable(sql, "@Nam", SqlDbType.Int, nam)
                : db.ExecQuery_ReturnTable(sql, "@Nam", SqlDbType.Int, nam);
        }
        public static List<ChiTieuToKhai> ChiTieu(DbExecutor db, int nam)
        {
            var dongs = ChiTraRepository.DongTrongKhoang(db, new DateTime(nam, 1, 1), new DateTime(nam, 12, 31), true, null);
            // Only the code, the flag and the four tax amounts are copied from the saved rows;
            // every other field of DongQuyetToan stays at its default when passed to ChiTieu.
            var bang = LoadNhanVien(db, nam).Rows.Cast<DataRow>().Select(r => new DongQuyetToan
            {
                MaNV = CoreCols.GetString("MaNV", r), UyQuyen = CoreCols.GetBool("UyQuyen", r, false),
                ThueDaKhauTru = CoreCols.GetDouble("ThueDaKhauTru", r), ThuePhaiKhauTru = CoreCols.GetDouble("ThuePhaiKhauTru", r),
                ThueConPhaiNop = CoreCols.GetDouble("ThueConPhaiNop", r), ThueNopThua = CoreCols.GetDouble("ThueNopThua", r)
            }).ToList();
            // The declaration indicators combine the freshly loaded disbursements with the saved
            // settlement rows.
            return QuyetToanService.ChiTieu(dongs, bang);
        }
    }
}
