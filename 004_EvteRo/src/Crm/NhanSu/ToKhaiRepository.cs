/*
 * Builds the 05/KK-TNCN withholding declaration for one period and keeps it as numbered records
 * whose status is either draft or filed. Lap totals the locked payout lines in the period's date
 * range and counts payouts still unlocked. LuuNhap stores that result, rewriting the newest record
 * while it is a draft and otherwise inserting a supplement with the next LanBoSung. DanhDauDaNop
 * runs Lap, then LuuNhap, then the status update, and refuses while unlocked payouts remain.
 * HuyDaNop and XoaNhap act only on the newest record and only when its status matches.
 */
using System;
using System.Data;
using System.Linq;
using TalriRo;
using WelteRex;
using PrineVo;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Tờ khai 05/KK-TNCN: tổng hợp khấu trừ theo kỳ + bản tổng lưu trữ
    /// (nháp → đã nộp) + bảng chi tiết nhân viên để in/xuất.
    /// </summary>
    public static class ToKhaiRepository
    {
        /// <summary>
        /// Values of TrangThai. The status of the newest row from LoadLanKhai decides whether a
        /// save updates, inserts or throws.
        /// </summary>
        public const int Nhap = 0, DaNop = 1;

        /// <summary>Tổng hợp số liệu kỳ từ dữ liệu chi trả đã ghi nhận.</summary>
        public static KetQuaToKhai Lap(DbExecutor db, string loaiKy, int nam, int ky)
        {
            // KiemTraKy returns a message for an invalid period, and any non-null message stops
            // the method before the date range is computed or data is read.
            string loi = ToKhai05Service.KiemTraKy(loaiKy, nam, ky);
            if (loi != null) throw new InvalidOperationException(loi);
            ToKhai05Service.KhoangNgay(loaiKy, nam, ky, out DateTime tu, out DateTime den);
            // The list includes unlocked lines. Only DaKhoa lines feed the totals, and unlocked
            // ones are counted by distinct ChiTraID, so three lines from two unlocked payouts give
            // SoDotNhap = 2.
            var ds = ChiTraRepository.DongTrongKhoang(db, tu, den, false, null);
            string pb = ToKhai05Service.PhienBan(loaiKy, nam, ky);
            var tongHop = ToKhai05Service.TongHop(ds.Where(d => d.DaKhoa));
            return new KetQuaToKhai
            {
                LoaiKy = loaiKy,
                Nam = nam,
                Ky = ky,
                TuNgay = tu,
                DenNgay = den,
                PhienBan = pb,
                SoLieu = tongHop,
                ChiTieu = ToKhai05Service.AnhXa(tongHop, pb),
                SoDotNhap = ds.Where(d => !d.DaKhoa).Select(d => d.ChiTraID).Distinct().Count()
            };
        }

        /// <summary>Tờ khai của kỳ (mới nhất). Rỗng nếu chưa có.</summary>
        public static DataTable LoadLanKhai(DbExecutor db, string loaiKy, int nam, int ky)
        {
            // Sorting by LanBoSung descending puts the newest record at Rows[0], which every
            // caller reads as the current state.
            string sql = @"SELECT ID, PhienBan, LanBoSung, TrangThai, NguoiLap, NgayLap, NguoiNop, NgayNop, GhiChu
FROM dbo.S13T_ToKhaiTNCN
WHERE MauSo = @MauSo AND LoaiKy = @LoaiKy AND Nam = @Nam AND Ky = @Ky
ORDER BY LanBoSung DESC";
            return Bang(db, sql, "@MauSo", SqlDbType.NVarChar, "05/KK-TNCN",
                "@LoaiKy", SqlDbType.NVarChar, loaiKy, "@Nam", SqlDbType.Int, nam,
                "@Ky", SqlDbType.Int, ky);
        }

        /// <summary>Chỉ tiêu lưu trữ của tờ khai.</summary>
        public static DataTable LoadChiTieu(long id)
        {
            return Db.QueryReturnTable(
                "SELECT MaChiTieu, STT, TenChiTieu, DonVi, GiaTri FROM dbo.S13T_ToKhaiTNCN_ChiTieu WHERE ToKhaiID = @ID ORDER BY STT",
                "@ID", SqlDbType.BigInt, id);
        }

        /// <summary>Lưu bản nháp (tạo mới hoặc cập nhật tờ khai đang nhập). Trả về ID.</summary>
        public static long LuuNhap(DbExecutor db, KetQuaToKhai kq, bool boSung, string ghiChu, string nguoiDung)
        {
            var lan = LoadLanKhai(db, kq.LoaiKy, kq.Nam, kq.Ky);
            long id;
            // Only a draft newest record is reused. Its indicator rows are deleted here and
            // rebuilt by the loop below, so stale indicators never survive a resave.
            if (lan.Rows.Count > 0 && CoreCols.GetInt("TrangThai", lan.Rows[0], 0) == Nhap)
            {
                // Còn bản nháp → cập nhật tại chỗ
                id = CoreCols.GetLong("ID", lan.Rows[0]);
                db.ExecNonQuery(@"UPDATE dbo.S13T_ToKhaiTNCN SET PhienBan = @PB, GhiChu = @GhiChu, NguoiLap = @Nguoi, NgayLap = GETDATE() WHERE ID = @ID;
DELETE FROM dbo.S13T_ToKhaiTNCN_ChiTieu WHERE ToKhaiID = @ID;",
                    "@ID", SqlDbType.BigInt, id, "@PB", SqlDbType.NVarChar, kq.PhienBan,
                    "@GhiChu", SqlDbType.NVarChar, string.IsNullOrWhiteSpace(ghiChu) ? (object)DBNull.Value : ghiChu.Trim(),
                    "@Nguoi", SqlDbType.NVarChar, nguoiDung);
            }
            else
            {
                // A filed newest record with boSung false throws. With boSung true, a supplement
                // record is created instead.
                if (lan.Rows.Count > 0 && !boSung)
                    throw new InvalidOperationException($"Kỳ {ToKhai05Service.TenKy(kq.LoaiKy, kq.Nam, kq.Ky)} đã nộp tờ khai. Chọn \"Lập bổ sung\" để tạo tờ khai bổ sung.");
                // The first record of a period gets 0. If the newest filed record has LanBoSung 1,
                // the new one gets 2.
                int lanMoi = lan.Rows.Count == 0 ? 0 : CoreCols.GetInt("LanBoSung", lan.Rows[0], 0) + 1;
                // The new record starts as draft (TrangThai 0). SCOPE_IDENTITY in the same batch
                // returns its ID for the indicator inserts.
                id = Convert.ToInt64(db.ExecQuery_Scalar(
                    @"INSERT INTO dbo.S13T_ToKhaiTNCN (MauSo, PhienBan, LoaiKy, Nam, Ky, LanBoSung, TuNgay, DenNgay, TrangThai, GhiChu, NguoiLap, NgayLap)
VALUES (@MauSo, @PB, @LoaiKy, @Nam, @Ky, @Lan, @Tu, @Den, 0, @GhiChu, @Nguoi, GETDATE());
SELECT CONVERT(BIGINT, SCOPE_IDENTITY());",
                    "@MauSo", SqlDbType.NVarChar, "05/KK-TNCN", "@PB", SqlDbType.NVarChar, kq.PhienBan,
                    "@LoaiKy", SqlDbType.NVarChar, kq.LoaiKy, "@Nam", SqlDbType.Int, kq.Nam,
                    "@Ky", SqlDbType.Int, kq.Ky, "@Lan", SqlDbType.Int, lanMoi,
                    "@Tu", SqlDbType.Date, kq.TuNgay, "@Den", SqlDbType.Date, kq.DenNgay,
                    "@GhiChu", SqlDbType.NVarChar, string.IsNullOrWhiteSpace(ghiChu) ? (object)DBNull.Value : ghiChu.Trim(),
                    "@Nguoi", SqlDbType.NVarChar, nguoiDung));
            }
            // One row is written per indicator, and a null DonVi is stored as DBNull.
            foreach (var ct in kq.ChiTieu)
                db.ExecNonQuery(
                    @"INSERT INTO dbo.S13T_ToKhaiTNCN_ChiTieu (ToKhaiID, MaChiTieu, STT, TenChiTieu, DonVi, GiaTri)
VALUES (@ID, @Ma, @STT, @Ten, @DV, @GT)",
                    "@ID", SqlDbType.BigInt, id, "@Ma", SqlDbType.NVarChar, ct.Ma, "@STT", SqlDbType.Int, ct.STT,
                    "@Ten", SqlDbType.NVarChar, ct.Ten, "@DV", SqlDbType.NVarChar, (object)ct.DonVi ?? DBNull.Value,
                    "@GT", SqlDbType.Float, ct.GiaTri);
            return id;
        }

        public static void DanhDauDaNop(DbExecutor db, string loaiKy, int nam, int ky, string ghiChu, string nguoiDung)
        {
            // The figures are recomputed from current payout data rather than read from any stored
            // draft.
            var kq = Lap(db, loaiKy, nam, ky);
            // Filing is blocked while any payout in the range is still unlocked, because those
            // payouts would be missing from the totals.
            if (kq.SoDotNhap > 0)
                throw new InvalidOperationException($"Kỳ {ToKhai05Service.TenKy(loaiKy, nam, ky)} còn {kq.SoDotNhap} đợt chi chưa ghi nhận đã chi. Ghi nhận hoặc xóa trước khi đánh dấu đã nộp.");
            // boSung is false, so if the newest record is already filed, LuuNhap throws. A filed
            // period must first be reverted with HuyDaNop.
            long id = LuuNhap(db, kq, false, ghiChu, nguoiDung);
            db.ExecNonQuery("UPDATE dbo.S13T_ToKhaiTNCN SET TrangThai = 1, NguoiNop = @Nguoi, NgayNop = GETDATE() WHERE ID = @ID",
                "@ID", SqlDbType.BigInt, id, "@Nguoi", SqlDbType.NVarChar, nguoiDung);
        }

        public static void HuyDaNop(DbExecutor db, string loaiKy, int nam, int ky)
        {
            var lan = LoadLanKhai(db, loaiKy, nam, ky);
            // The method does nothing when the period has no record or when its newest record is
            // not filed.
            if (lan.Rows.Count == 0 || CoreCols.GetInt("TrangThai", lan.Rows[0], 0) != DaNop) return;
            db.ExecNonQuery("UPDATE dbo.S13T_ToKhaiTNCN SET TrangThai = 0, NguoiNop = NULL, NgayNop = NULL WHERE ID = @ID",
                "@ID", SqlDbType.BigInt, CoreCols.GetLong("ID", lan.Rows[0]));
        }

        public static void XoaNhap(DbExecutor db, string loaiKy, int nam, int ky)
        {
            var lan = LoadLanKhai(db, loaiKy, nam, ky);
            // Only a draft is deleted. Removing the newest draft supplement makes the previous
            // filed record the newest again.
            if (lan.Rows.Count == 0 || CoreCols.GetInt("TrangThai", lan.Rows[0], 0) != Nhap) return;
            // Indicator rows are deleted before their parent in the same batch.
            db.ExecNonQuery("DELETE FROM dbo.S13T_ToKhaiTNCN_ChiTieu WHERE ToKhaiID = @ID; DELETE FROM dbo.S13T_ToKhaiTNCN WHERE ID = @ID",
                "@ID", SqlDbType.BigInt, CoreCols.GetLong("ID", lan.Rows[0]));
        }

        /// <summary>Chi tiết nhân viên trong kỳ (phụ lục bảng kê) gộp từ các đợt CHI ghi nhận trong khoảng ngày.</summary>
        public static DataTable ChiTietNhanVien(DateTime tu, DateTime den)
        {
            // The CTE keeps lines of payouts with TrangThai = 1 inside the inclusive date range.
            // CuTru comes from the latest payout, ordered by NgayChi and then ChiTraID. STUFF
            // removes the leading ", " from the distinct DienKhauTru codes. CoLuyTien is set when
            // any line has LT. DienKhauTruThue is set when the summed ThueKhauTru is above zero.
            string sql = @"WITH d AS (
    SELECT c.*, t.NgayChi
    FROM dbo.S13T_ChiTraNV c INNER JOIN dbo.S13T_ChiTra t ON t.ID = c.ChiTraID
    WHERE t.TrangThai = 1 AND t.NgayChi BETWEEN @Tu AND @Den)
SELECT d.MaNV, TenNV = MAX(k.TenKH_V), TenBoPhan = MAX(bp.TenBoPhan_V), MaSoThueCN = MAX(h.MaSoThueCN),
    CuTru = (SELECT TOP (1) d2.CuTru FROM d d2 WHERE d2.MaNV = d.MaNV ORDER BY d2.NgayChi DESC, d2.ChiTraID DESC),
    Dien = STUFF((SELECT DISTINCT N', ' + d3.DienKhauTru FROM d d3 WHERE d3.MaNV = d.MaNV FOR XML PATH('')), 1, 2, N''),
    SoLanChi = COUNT(*), TongThuNhap = SUM(d.TongThuNhap), ThuNhapMien = SUM(d.ThuNhapMien), ThuNhapChiuThue = SUM(d.ThuNhapChiuThue),
    BaoHiem = SUM(d.BaoHiem), GiamTru = SUM(d.GiamTru), ThuNhapTinhThue = SUM(d.ThuNhapTinhThue), ThueKhauTru = SUM(d.ThueKhauTru),
    SoTienChi = SUM(d.SoTienChi), DienKhauTruThue = CONVERT(BIT, CASE WHEN SUM(d.ThueKhauTru) > 0 THEN 1 ELSE 0 END),
    CoLuyTien = CONVERT(BIT, MAX(CASE WHEN d.DienKhauTru = N'LT' THEN 1 ELSE 0 END))
FROM d
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = d.MaNV
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = k.MaBoPhan
    LEFT JOIN dbo.S13T_HoSoNhanSu h ON h.MaNV = d.MaNV
GROUP BY d.MaNV
ORDER BY d.MaNV";
            // Both ends are truncated to dates, so BETWEEN covers the first and last day in full.
            return Db.QueryReturnTable(sql, "@Tu", SqlDbType.Date, tu.Date, "@Den", SqlDbType.Date, den.Date);
        }

        /// <summary>Thông tin chi nhánh chủ đơn vị trên tờ khai.</summary>
        public static DataRow ThongTinCongTy()
        {
            // The first branch by BranchID supplies the header. The method returns null when no
            // branch exists.
            var dt = Db.QueryReturnTable("SELECT TOP (1) TenCongTy = BranchName_V, MST, DiaChi = Address, DienThoai = Tel FROM dbo.S00T_ChiNhanh ORDER BY BranchID");
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// When db is null, the query goes through Db.QueryReturnTable. Otherwise it runs on the
        /// given executor.
        /// </summary>
        private static DataTable Bang(DbExecutor db, string sql, params object[] thamSo) =>
            db == null ? Db.QueryReturnTable(sql, thamSo) : db.ExecQuery_ReturnTable(sql, thamSo);
    }
}
