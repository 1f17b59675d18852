/*
 * Computes annual-leave balances and stores the inputs behind them. TonPhepService is pure
 * arithmetic: Tinh counts qualifying months up to a target month, accrues leave pro rata from a
 * seniority-based yearly entitlement, subtracts usage, and expires last year's carryover after a
 * cutoff month. TonPhepRepository feeds it from one shared SQL text. That query returns each
 * employee's dates, the year's S13T_TonPhep row and per-month usage P01..P12 from S13T_BangCong;
 * DauVao turns a row into TonPhepDauVao, and the NhanSuThamSo settings are passed alongside.
 * SaveDieuChinh writes edited opening balances and adjustments, and ChotChuyenNam closes a year by
 * writing capped carryover as the next year's opening balance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TalriRo;
using WelteRex;
using PrineVo;

namespace EvteRo.Crm.NhanSu
{
    #region I.DTO
    /// <summary>Dữ liệu đầu vào của tính toán phép — lấy từ SQL hoặc dựng tay khi test.</summary>
    public class TonPhepDauVao
    {
        public DateTime? NgayVaoLam { get; set; }
        public DateTime? NgayNghiViec { get; set; }
        /// <summary>
        /// A positive value replaces the computed entitlement in PhepNam; null or zero falls back
        /// to base plus seniority.
        /// </summary>
        public double? PhepNamCoDinh { get; set; }
        /// <summary>
        /// Carryover from the previous year, which can expire in TonPhepService.Tinh.
        /// </summary>
        public double PhepTonDauNam { get; set; }
        public double PhepDieuChinh { get; set; }
        /// <summary>Số phép đã dùng trong từng tháng. Index 0 = tháng 1.</summary>
        public double[] DungTheoThang { get; set; } = new double[12];
    }

    /// <summary>
    /// Breakdown of one balance computation. ConLai equals ChuyenSang + DuocHuong + DieuChinh -
    /// DaDung - HetHan, rounded to two decimals.
    /// </summary>
    public class TonPhepKetQua
    {
        public int SoNamThamNien { get; set; }
        public double PhepNam { get; set; }
        public int SoThangHuong { get; set; }
        public double DuocHuong { get; set; }
        public double ChuyenSang { get; set; }
        public double HetHan { get; set; }
        public double DieuChinh { get; set; }
        /// <summary>
        /// Usage in the months before the target month; DungThang is the usage in the target month
        /// itself.
        /// </summary>
        public double DungTruoc { get; set; }
        public double DungThang { get; set; }
        public double DaDung => DungTruoc + DungThang;
        public double ConLai { get; set; }
    }
    #endregion

    #region II.TinhToan — thuần logic, không phụ thuộc UI hay SQL
    public static class TonPhepService
    {
        /// <summary>Ngày cắt tháng để tính một tháng có được hưởng phép hay không.</summary>
        public const int NgayCatThang = 15;

        /// <summary>Tháng T được hưởng nếu vào làm trước ngày 15 tháng T và chưa nghỉ trước ngày 15 tháng T.</summary>
        public static bool ThangDuocHuong(int nam, int thang, DateTime? ngayVao, DateTime? ngayNghiViec)
        {
            if (!ngayVao.HasValue) return false;
            // Joining on 2024-03-14 qualifies March, but joining on 2024-03-15 does not. Leaving
            // on 2024-03-15 still qualifies March, while leaving on 2024-03-14 does not. With no
            // joining date, no month qualifies.
            DateTime moc = new DateTime(nam, thang, NgayCatThang);
            return ngayVao.Value.Date < moc && (!ngayNghiViec.HasValue || ngayNghiViec.Value.Date >= moc);
        }

        /// <summary>Thâm niên tính đến ngày tham chiếu: đủ năm, không lẻ tháng.</summary>
        public static int SoNamThamNien(DateTime? ngayVao, DateTime ngayThamChieu)
        {
            if (!ngayVao.HasValue || ngayThamChieu < ngayVao.Value) return 0;
            // Counts whole years by integer division of the month count from
            // NhanSuRepository.SoThangLamViec, e.g. 35 months gives 2.
            return NhanSuRepository.SoThangLamViec(ngayVao.Value.Date, ngayThamChieu.Date) / 12;
        }

        public static double PhepNam(double phepNamCoBan, int thamNienMoi, int soNamThamNien, double? phepNamCoDinh)
        {
            if (phepNamCoDinh.HasValue && phepNamCoDinh.Value > 0) return phepNamCoDinh.Value;
            // Adds one day for each full thamNienMoi years, e.g. base 12, thamNienMoi 5 and 11
            // years gives 12 + 11/5 = 14. A thamNienMoi of zero or less adds nothing, which also
            // avoids dividing by zero.
            return phepNamCoBan + (thamNienMoi > 0 && soNamThamNien > 0 ? soNamThamNien / thamNienMoi : 0);
        }

        /// <summary>
        /// Tồn phép cuối kỳ tính đến <paramref name="denThang"/> của năm <paramref name="nam"/>.
        /// </summary>
        public static TonPhepKetQua Tinh(int nam, int denThang, TonPhepDauVao v, DateTime ngayThamChieu,
            double phepNamCoBan, int thamNienMoi, int thangHetHanPhepCu)
        {
            if (denThang < 1 || denThang > 12) throw new ArgumentOutOfRangeException(nameof(denThang));
            TonPhepKetQua kq = new TonPhepKetQua();
            // Seniority is measured at the earlier of the resignation date and the reference date,
            // so a leaver's entitlement stops growing once they leave.
            DateTime ngay = v.NgayNghiViec.HasValue && v.NgayNghiViec.Value < ngayThamChieu ? v.NgayNghiViec.Value : ngayThamChieu;

            kq.SoNamThamNien = SoNamThamNien(v.NgayVaoLam, ngay);
            kq.PhepNam = PhepNam(phepNamCoBan, thamNienMoi, kq.SoNamThamNien, v.PhepNamCoDinh);
            for (int t = 1; t <= denThang; t++)
                if (ThangDuocHuong(nam, t, v.NgayVaoLam, v.NgayNghiViec)) kq.SoThangHuong++;
            // Accrual is pro rata, e.g. 7 qualifying months at 14 days a year gives 8.17.
            kq.DuocHuong = Math.Round(kq.SoThangHuong * kq.PhepNam / 12.0, 2);

            kq.ChuyenSang = v.PhepTonDauNam;
            kq.DieuChinh = v.PhepDieuChinh;
            // A null usage array counts as all zeros, and the bounds checks below treat months
            // missing from a shorter array as zero.
            double[] dung = v.DungTheoThang ?? new double[12];
            for (int t = 1; t < denThang; t++) kq.DungTruoc += (t - 1 < dung.Length ? dung[t - 1] : 0);
            kq.DungThang = denThang - 1 < dung.Length ? dung[denThang - 1] : 0;

            // Carryover expires only after the cutoff month. Usage in months 1..thangHetHanPhepCu
            // is charged to it first and the unused rest expires: carry 5, cutoff 3, 2 days used
            // from January to March and denThang 4 gives HetHan 3. Up to and including the cutoff
            // month HetHan stays 0, and a negative cutoff matches neither branch, so nothing
            // expires.
            if (kq.ChuyenSang > 0 && thangHetHanPhepCu >= 1 && denThang > thangHetHanPhepCu)
            {
                double daDung
                    = 0;
                for (int t = 1; t <= thangHetHanPhepCu && t - 1 < dung.Length; t++) daDung += dung[t - 1];
                kq.HetHan = Math.Max(0, kq.ChuyenSang - daDung);
            }
            else if (kq.ChuyenSang > 0 && thangHetHanPhepCu == 0)
                kq.HetHan = kq.ChuyenSang; // không bảo lưu phép năm trước

            // Continuing the example with 8.17 accrued, no adjustment and 6 days used in total: 5
            // + 8.17 + 0 - 6 - 3 = 4.17. The result goes negative when usage exceeds entitlement.
            kq.ConLai = Math.Round(kq.ChuyenSang + kq.DuocHuong + kq.DieuChinh - kq.DaDung - kq.HetHan, 2);
            return kq;
        }

        /// <summary>Số ngày được chuyển sang năm sau — bị chặn bởi quy định tối đa.</summary>
        public static double SoNgayChuyenNam(double conLaiCuoiNam, double toiDa)
        {
            // A negative balance carries 0, and so does a cap below zero. For example, 7.5 days
            // left with a cap of 5 carries 5.
            return Math.Max(0, Math.Min(conLaiCuoiNam, toiDa));
        }
    }
    #endregion

    #region III.Repository
    public static class TonPhepRepository
    {
        /// <summary>
        /// SQL dùng chung cho từng dòng của màn hình và tra cứu một nhân viên — một nguồn tránh lệch giá trị.
        /// Luôn có sẵn cột, kể cả khi chưa sinh bảng công: PhepTonDauNam/PhepDieuChinh = 0, P01..P12 = 0.
        /// </summary>
        private static string SqlTonPhep(bool motNhanVien)
        {
            // Builds P01..P12, each a correlated sum of CongPhep for that month of @Nam. Each
            // defaults to 0 when the employee has no timesheet rows.
            StringBuilder p = new StringBuilder();
            for (int t = 1; t <= 12; t++)
                p.Append(", P").Append(t.ToString("00")).Append(" = ISNULL((SELECT SUM(b.CongPhep) FROM dbo.S13T_BangCong b WHERE b.Nam = @Nam AND b.Thang = ").Append(t)
                    .Append(" AND b.MaNV = h.MaNV), 0)");

            // The INNER JOIN drops profiles without an S00T_KhachHang row. In list mode an empty
            // @MaBP means all departments, and an employee is listed when they have an
            // S13T_TonPhep row for the year or their employment overlaps it. Single mode filters
            // by code only, so it can return someone outside the year.
            return @"DECLARE @dau DATE = DATEFROMPARTS(@Nam, 1, 1);
DECLARE @cuoi DATE = DATEFROMPARTS(@Nam, 12, 31);
SELECT h.MaNV, TenNV = k.TenKH_V, k.MaBoPhan, TenBoPhan = bp.TenBoPhan_V, h.NgayVaoLam, h.NgayNghiViec, h.PhepNamCoDinh,
    PhepTonDauNam = ISNULL(tp.PhepTonDauNam, 0), PhepDieuChinh = ISNULL(tp.PhepDieuChinh, 0), tp.GhiChu,
    CoTonPhep = CONVERT(BIT, CASE WHEN tp.MaNV IS NULL THEN 0 ELSE 1 END)" + p.ToString() + @"
FROM dbo.S13T_HoSoNhanSu h
    INNER JOIN dbo.S00T_KhachHang k ON k.MaKH = h.MaNV
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = k.MaBoPhan
    LEFT JOIN dbo.S13T_TonPhep tp ON tp.Nam = @Nam AND tp.MaNV = h.MaNV
WHERE " + (motNhanVien ? "h.MaNV = @MaNV" :
@"(@MaBP = '' OR k.MaBoPhan = @MaBP)
    AND (tp.MaNV IS NOT NULL OR (h.NgayVaoLam IS NOT NULL AND h.NgayVaoLam <= @cuoi AND (h.NgayNghiViec IS NULL OR h.NgayNghiViec >= @dau)))") + @"
ORDER BY k.MaBoPhan, h.MaNV";
        }

        public static DataTable LoadTonPhep(int nam, string maBoPhan)
        {
            // A null department code becomes empty, which lists every department.
            return Db.QueryReturnTable(SqlTonPhep(false), new object[] { "@Nam", SqlDbType.Int, nam, "@MaBP", SqlDbType.NVarChar, maBoPhan ?? string.Empty });
        }

        /// <summary>Dựng dữ liệu đầu vào từ một dòng kết quả tồn phép.</summary>
        public static TonPhepDauVao DauVao(DataRow row)
        {
            TonPhepDauVao v = new TonPhepDauVao
            {
                NgayVaoLam = NhanSuRepository.NgayGiaTri(row, "NgayVaoLam"),
                NgayNghiViec = NhanSuRepository.NgayGiaTri(row, "NgayNghiViec"),
                PhepNamCoDinh = row["PhepNamCoDinh"] == DBNull.Value ? (double?)null : CoreCols.GetDouble("PhepNamCoDinh", row),
                PhepTonDauNam = CoreCols.GetDouble("PhepTonDauNam", row),
                PhepDieuChinh = CoreCols.GetDouble("PhepDieuChinh", row)
            };
            // Column P01 goes to index 0, so the row must come from SqlTonPhep or carry the same
            // column names.
            for (int t = 1; t <= 12; t++) v.DungTheoThang[t - 1] = CoreCols.GetDouble("P" + t.ToString("00"), row);
            return v;
        }

        public static TonPhepKetQua Tinh(int nam, int denThang, DataRow row, DateTime ngayThamChieu)
        {
            // The base entitlement, seniority step and carryover cutoff come from NhanSuThamSo
            // rather than from the row.
            return TonPhepService.Tinh(nam, denThang, DauVao(row), ngayThamChieu,
                NhanSuThamSo.PhepNam, NhanSuThamSo.ThamNienMoi, NhanSuThamSo.ThangHetHanPhepCu);
        }

        /// <summary>Tồn phép của một nhân viên.</summary>
        public static TonPhepKetQua TinhChoNhanVien(string maNV, int nam, int denThang)
        {
            DataTable dt = Db.QueryReturnTable(SqlTonPhep(true),
                new object[] { "@Nam", SqlDbType.Int, nam, "@MaNV", SqlDbType.NVarChar, maNV ?? string.Empty });
            // Returns null when the code matches no profile joined to S00T_KhachHang; otherwise
            // the balance is computed as of today.
            if (dt.Rows.Count == 0) return null;
            return Tinh(nam, denThang, dt.Rows[0], DateTime.Today);
        }

        private static void Upsert(DbExecutor db, int nam, string maNV, double tonDau, double dieuChinh, object ghiChu, string nguoiDung)
        {
            // Keyed by year and employee code; both numeric columns are overwritten with the
            // values given.
            db.ExecNonQuery(
@"IF EXISTS (SELECT 1 FROM dbo.S13T_TonPhep WHERE Nam = @Nam AND MaNV = @MaNV)
    UPDATE dbo.S13T_TonPhep SET PhepTonDauNam = @TonDau, PhepDieuChinh = @DieuChinh, GhiChu = @GhiChu, NguoiSua = @Nguoi, NgaySua = GETDATE()
    WHERE Nam = @Nam AND MaNV = @MaNV
ELSE
    INSERT INTO dbo.S13T_TonPhep (Nam, MaNV, PhepTonDauNam, PhepDieuChinh, GhiChu, NguoiSua, NgaySua)
    VALUES (@Nam, @MaNV, @TonDau, @DieuChinh, @GhiChu, @Nguoi, GETDATE())",
                new object[] { "@Nam", SqlDbType.Int, nam, "@MaNV", SqlDbType.NVarChar, maNV, "@TonDau", SqlDbType.Float, tonDau,
                    "@DieuChinh", SqlDbType.Float, dieuChinh, "@GhiChu", SqlDbType.NVarChar, ghiChu ?? DBNull.Value, "@Nguoi", SqlDbType.NVarChar, nguoiDung });
        }

        /// <summary>Lưu tồn đầu năm và điều chỉnh — cả hai cột số đều gửi giá trị thật.</summary>
        public static int SaveDieuChinh(DbExecutor db, int nam, DataTable bang, string nguoiDung)
        {
            int n = 0;
            foreach (DataRow r in bang.Rows)
            {
                // Deleted and unchanged rows are skipped, so removing a row from the table does
                // not remove its stored S13T_TonPhep row.
                if (r.RowState != DataRowState.Modified && r.RowState != DataRowState.Added) continue;
                // Blank notes are stored as NULL.
                object ghiChu = string.IsNullOrWhiteSpace(CoreCols.GetString("GhiChu", r)) ? (object)DBNull.Value : CoreCols.GetString("GhiChu", r).Trim();
                Upsert(db, nam, CoreCols.GetString("MaNV", r), CoreCols.GetDouble("PhepTonDauNam", r), CoreCols.GetDouble("PhepDieuChinh", r), ghiChu, nguoiDung);
                n++;
            }
            return n;
        }

        /// <summary>
        /// Chuyển phép cuối năm sang năm sau. Nhân viên nghỉ việc đến hết 31/12 không được chuyển.
        /// Trả về danh sách nhân viên có tồn âm.
        /// </summary>
        public static List<string> ChotChuyenNam(int nam, DataTable bang, string nguoiDung)
        {
            List<string> canhBao = new List<string>();
            double toiDa = NhanSuThamSo.PhepChuyenToiDa;
            DateTime cuoiNam = new DateTime(nam, 12, 31);
            // Every write goes through the db handed to the callback, and the warnings gathered in
            // canhBao are returned once it completes.
            Db.ExecTran(db =>
            {
                foreach (DataRow r in bang.Rows)
                {
                    if (r.RowState == DataRowState.Deleted) continue;
                    string maNV = CoreCols.GetString("MaNV", r);
                    DateTime? nghi = NhanSuRepository.NgayGiaTri(r, "NgayNghiViec");
                    // Anyone whose resignation date is on or before 31 December gets no carryover
                    // row.
                    if (nghi.HasValue && nghi.Value <= cuoiNam) continue;
                    // Computed for the full year with 31 December as the reference date, so
                    // seniority is taken at year end.
                    TonPhepKetQua kq = Tinh(nam, 12, r, cuoiNam);
                    // A negative balance is reported but still written, as 0 after
                    // SoNgayChuyenNam.
                    if (kq.ConLai < 0) canhBao.Add(maNV + " " + CoreCols.GetString("TenNV", r) + ": " + NhanSuThamSo.ToText(kq.ConLai));
                    double chuyen = TonPhepService.SoNgayChuyenNam(kq.ConLai, toiDa);
                    // Targets year nam + 1. An existing row keeps its PhepDieuChinh and GhiChu and
                    // only its opening balance is replaced, while a new row starts with adjustment
                    // 0 and a closing note.
                    db.ExecNonQuery(
@"IF EXISTS (SELECT 1 FROM dbo.S13T_TonPhep WHERE Nam = @Nam AND MaNV = @MaNV)
    UPDATE dbo.S13T_TonPhep SET PhepTonDauNam = @TonDau, NguoiSua = @Nguoi, NgaySua = GETDATE() WHERE Nam = @Nam AND MaNV = @MaNV
ELSE
    INSERT INTO dbo.S13T_TonPhep (Nam, MaNV, PhepTonDauNam, PhepDieuChinh, GhiChu, NguoiSua, NgaySua)
    VALUES (@Nam, @MaNV, @TonDau, 0, @GhiChu, @Nguoi, GETDATE())",
                        new object[] { "@Nam", SqlDbType.Int, nam + 1, "@MaNV", SqlDbType.NVarChar, maNV, "@TonDau", SqlDbType.Float, chuyen,
                            "@GhiChu", SqlDbType.NVarChar, "Chốt chuyển từ năm " + nam, "@Nguoi", SqlDbType.NVarChar, nguoiDung });
                }
            });
            return canhBao;
        }
    }
    #endregion
}
