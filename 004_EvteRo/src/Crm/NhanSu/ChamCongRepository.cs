/*
 * Reads and writes monthly attendance in SQL Server. It covers the periods in S13T_KyCong, one
 * summary row per employee and month in S13T_BangCong (31 day-symbol columns plus total columns),
 * the per-day detail lines in S13T_BangCongChiTiet, and leave requests in S13T_DonNghi. Methods
 * taking a DbExecutor run in the caller's transaction, while the shorter entry points open their
 * own through Db.ExecTran. Saving a sheet and applying a request both require the month's period
 * to be open (status 0). Approving or un-approving a request walks each month it touches and
 * rewrites that employee's summary row and detail lines.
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
    /// <summary>
    /// Repository chấm công: kỳ công, bảng công, chi tiết công và đơn nghỉ.
    /// Data-access bằng ADO.NET thuần qua PrineVo.Db / DbExecutor.
    ///
    /// Bảng tham chiếu (dbo):
    ///   S13T_HoSoNhanSu(MaNV, NgayVaoLam, NgayNghiViec)
    ///   S13T_KyHieuCong(KyHieu, TenKyHieu, Nhom, SoCong, CongHuongLuong, SoNgayPhep, MauNen)
    ///   S13T_KyCong(Nam, Thang, CongChuan, TrangThai — 0 mở / 1 khóa công / 2 chốt lương)
    ///   S13T_BangCong, S13T_BangCongChiTiet, S13T_DonNghi, S13T_NgayLe(Ngay)
    /// </summary>
    public static class ChamCongRepository
    {
        /// <summary>Trạng thái kỳ công: mở / khóa công / chốt lương.</summary>
        public const int KyMo = 0, KyKhoaCong = 1, KyChotLuong = 2;

        /// <summary>Trạng thái đơn nghỉ.</summary>
        public const int DonChoDuyet = 0, DonDaDuyet = 1, DonTuChoi = 2;

        private const string SqlChiTiet = @"SELECT MaNV, Ngay, STT, KyHieu, SoNgay, SoGio, Buoi, DonNghiID, GhiChu
FROM dbo.S13T_BangCongChiTiet{0}
WHERE Nam = @Nam AND Thang = @Thang AND (@MaNV = '' OR MaNV = @MaNV)
ORDER BY MaNV, Ngay, STT, ID";

        /// <summary>Danh sách 31 cột ngày của bảng công, có tiền tố bí danh bảng.</summary>
        private static string CotNgaySql(string bang)
        {
            // Builds "alias.col1, alias.col2, ..." for all 31 day columns, named by
            // ChamCongService.TenCot, whatever the month's length; the queries splice the result
            // straight into their SELECT list.
            var sb = new StringBuilder();
            for (int ngay = 1; ngay <= 31; ngay++)
                sb.Append(ngay == 1 ? "" : ", ").Append(bang).Append('.').Append(ChamCongService.TenCot(ngay));
            return sb.ToString();
        }

        #region Danh mục

        /// <summary>Danh mục ký hiệu công theo ký hiệu (không phân biệt hoa thường); bỏ ký hiệu rỗng.</summary>
        public static Dictionary<string, KyHieuCong> LoadKyHieu()
        {
            var ds = Db.Query<KyHieuCong>("SELECT KyHieu, TenKyHieu, Nhom, SoCong, CongHuongLuong, SoNgayPhep, MauNen FROM dbo.S13T_KyHieuCong");
            // Keys are trimmed and compared ignoring case, so a lookup for "p" finds "P". Two
            // symbols that differ only by case or surrounding spaces make ToDictionary throw.
            return ds.Where(k => !string.IsNullOrWhiteSpace(k.KyHieu))
                     .ToDictionary(k => k.KyHieu.Trim(), k => k, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Ngày lễ trong khoảng; db null = đọc ngoài giao dịch.</summary>
        public static HashSet<DateTime> LoadNgayLe(DbExecutor db, DateTime tuNgay, DateTime denNgay)
        {
            // BETWEEN includes both bounds, and both bounds are cut to the date, so holidays on
            // the first and last day of the range are returned.
            const string sql = "SELECT Ngay FROM dbo.S13T_NgayLe WHERE Ngay BETWEEN @Tu AND @Den";
            var args = new object[] { "@Tu", SqlDbType.Date, tuNgay.Date, "@Den", SqlDbType.Date, denNgay.Date };
            // With db supplied the read runs on that executor and so inside the caller's
            // transaction; with null it goes through the static Db helper.
            var dt = db == null
                ? Db.QueryReturnTable(sql, args)
                : db.ExecQuery_ReturnTable(sql, args);
            // Values are truncated to the date, so callers can test membership with any DateTime's
            // .Date.
            return new HashSet<DateTime>(dt.Rows.Cast<DataRow>().Select(r => CoreCols.GetDateTime("Ngay", r).Date));
        }

        #endregion

        #region Kỳ công (S13T_KyCong)

        /// <summary>0 mở · 1 khóa công · 2 chốt lương. db null = đọc ngoài giao dịch.</summary>
        public static int TrangThaiKy(DbExecutor db, int nam, int thang)
        {
            const string sql = "SELECT TrangThai FROM dbo.S13T_KyCong WHERE Nam = @Nam AND Thang = @Thang";
            // The static call here passes name/value pairs, while the executor call passes name,
            // SqlDbType, value triples.
            object v = db == null
                ? Db.QueryScalar<object>(sql, "@Nam", nam, "@Thang", thang)
                : (object)db.ExecQuery_Scalar(sql, "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang);
            // A missing period row or a NULL status counts as open, so a month nobody has
            // initialised can be edited; KyMo is also the fallback handed to Fields.ToInt.
            return v == null || v == DBNull.Value ? KyMo : Fields.ToInt(v, KyMo);
        }

        /// <summary>Header kỳ; null nếu chưa khởi tạo kỳ.</summary>
        public static DataRow LoadKy(int nam, int thang)
        {
            var dt = Db.QueryReturnTable(
                "SELECT * FROM dbo.S13T_KyCong WHERE Nam = @Nam AND Thang = @Thang",
                "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang);
            // Only the first row is returned; null tells callers the period was never created.
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// Display text for a period status. Every value other than 1 and 2, including out-of-range
        /// ones, reads as open; callers lowercase it to build error messages.
        /// </summary>
        public static string TenTrangThaiKy(int trangThai)
        {
            switch (trangThai)
            {
                case KyKhoaCong: return "Đã khóa công";
                case KyChotLuong: return "Đã chốt lương";
                default: return "Đang mở";
            }
        }

        /// <summary>
        /// Chuyển trạng thái kỳ (khóa/mở). Kỳ đã chốt lương không đổi được; kỳ chưa có thì tạo mới.
        /// </summary>
        public static void DatTrangThaiKy(int nam, int thang, int trangThai, double congChuan, string nguoiDung)
        {
            // The status read and the upsert share one transaction, and a payroll-closed month
            // throws before anything is written.
            Db.ExecTran(db =>
            {
                int tt = TrangThaiKy(db, nam, thang);
                if (tt == KyChotLuong)
                    throw new InvalidOperationException("Kỳ " + thang + "/" + nam + " đã chốt lương, không đổi trạng thái công được.");
                // On an existing row only the status, locker and lock time change and CongChuan is
                // kept; congChuan is used only when the row has to be inserted.
                db.ExecNonQuery(
                    @"IF EXISTS (SELECT 1 FROM dbo.S13T_KyCong WHERE Nam = @Nam AND Thang = @Thang)
    UPDATE dbo.S13T_KyCong SET TrangThai = @TrangThai, NguoiKhoa = @Nguoi, NgayKhoa = GETDATE() WHERE Nam = @Nam AND Thang = @Thang
ELSE
    INSERT INTO dbo.S13T_KyCong (Nam, Thang, CongChuan, TrangThai, NguoiKhoa, NgayKhoa)
    VALUES (@Nam, @Thang, @CongChuan, @TrangThai, @Nguoi, GETDATE())",
                    "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang, "@TrangThai", SqlDbType.TinyInt, trangThai,
                    "@CongChuan", SqlDbType.Float, congChuan, "@Nguoi", SqlDbType.NVarChar, nguoiDung);
            });
        }

        #endregion

        #region Bảng công

        /// <summary>
        /// Bảng công: nhân viên đang làm việc trong tháng (hoặc đã có dòng công cũ),
        /// lọc theo bộ phận (rỗng = tất cả).
        /// </summary>
        public static DataTable LoadBangCong(int nam, int thang, string maBoPhan)
        {
            // Lists employees who already have a row for the month, or whose start date is on or
            // before the month's last day and whose leave date is empty or on or after the first
            // day. Example: someone starting on day 20 is listed; someone who left the month
            // before appears only if an old row still exists. Employees without a row show zero
            // totals and CoBangCong 0.
            string sql = @"DECLARE @dau DATE = DATEFROMPARTS(@Nam, @Thang, 1);
DECLARE @cuoi DATE = EOMONTH(@dau);
SELECT h.MaNV, TenNV = k.TenKH_V, k.MaBoPhan, TenBoPhan = bp.TenBoPhan_V, h.NgayVaoLam, h.NgayNghiViec,
    " + CotNgaySql("b") + @",
    CongThucTe = ISNULL(b.CongThucTe, 0), CongPhep = ISNULL(b.CongPhep, 0), CongLe = ISNULL(b.CongLe, 0),
    CongKL = ISNULL(b.CongKL, 0), CongOm = ISNULL(b.CongOm, 0), CongHuongLuong = ISNULL(b.CongHuongLuong, 0),
    b.GhiChu, CoBangCong = CONVERT(BIT, CASE WHEN b.MaNV IS NULL THEN 0 ELSE 1 END)
FROM dbo.S13T_HoSoNhanSu h
    INNER JOIN dbo.S00T_KhachHang k ON k.MaKH = h.MaNV
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = k.MaBoPhan
    LEFT JOIN dbo.S13T_BangCong b ON b.Nam = @Nam AND b.Thang = @Thang AND b.MaNV = h.MaNV
WHERE (@MaBP = '' OR k.MaBoPhan = @MaBP)
    AND (b.MaNV IS NOT NULL
        OR (h.NgayVaoLam IS NOT NULL AND h.NgayVaoLam <= @cuoi AND (h.NgayNghiViec IS NULL OR h.NgayNghiViec >= @dau)))
ORDER BY k.MaBoPhan, h.MaNV";
            // A null maBoPhan becomes "", which the query reads as all departments.
            return Db.QueryReturnTable(sql, "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang,
                                       "@MaBP", SqlDbType.NVarChar, maBoPhan ?? "");
        }

        /// <summary>Dòng bảng công hiện tại của 1 NV (khóa UPDLOCK) kèm hồ sơ; dòng công có thể
        /// chưa có (CoBangCong = 0).</summary>
        private static DataTable DongBangCong(DbExecutor db, int nam, int thang, string maNV)
        {
            // Starts from the profile, so a row comes back even before a sheet exists, and none
            // when there is no profile. UPDLOCK on the sheet join holds an existing sheet row for
            // the rest of the caller's transaction.
            string sql = @"SELECT h.MaNV, h.NgayVaoLam, h.NgayNghiViec, " + CotNgaySql("b") + @",
    CongThucTe = ISNULL(b.CongThucTe, 0), CongPhep = ISNULL(b.CongPhep, 0), CongLe = ISNULL(b.CongLe, 0),
    CongKL = ISNULL(b.CongKL, 0), CongOm = ISNULL(b.CongOm, 0), CongHuongLuong = ISNULL(b.CongHuongLuong, 0),
    b.GhiChu, CoBangCong = CONVERT(BIT, CASE WHEN b.MaNV IS NULL THEN 0 ELSE 1 END)
FROM dbo.S13T_HoSoNhanSu h
    LEFT JOIN dbo.S13T_BangCong b WITH (UPDLOCK) ON b.Nam = @Nam AND b.Thang = @Thang AND b.MaNV = h.MaNV
WHERE h.MaNV = @MaNV";
            return db.ExecQuery_ReturnTable(sql, "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang,
                                            "@MaNV", SqlDbType.NVarChar, maNV);
        }

        /// <summary>Lưu cả bảng trên giao dịch db.</summary>
        public static void SaveBangCong(DbExecutor db, int nam, int thang, double congChuan,
                                        DataTable bangCong, string nguoiDung)
        {
            // Same as the overload below with no map, so every row's detail is derived from its
            // day cells.
            SaveBangCong(db, nam, thang, congChuan, bangCong, null, nguoiDung);
        }

        /// <summary>Ghi thêm bảng chi tiết theo CongThang của từng NV — NV không có trong dict
        /// (hoặc dict null) thì dẫn xuất từ ô ngày.</summary>
        public static void SaveBangCong(DbExecutor db, int nam, int thang, double congChuan,
            DataTable bangCong, IDictionary<string, CongThang> congTheoNV, string nguoiDung)
        {
            // Any status but open throws with the status name in the message, e.g. a locked month
            // reports "đã khóa công".
            int tt = TrangThaiKy(db, nam, thang);
            if (tt != KyMo)
                throw new InvalidOperationException("Kỳ " + thang + "/" + nam + " " + TenTrangThaiKy(tt).ToLower()
                                                    + ", không lưu được bảng công.");
            // A missing period is created as open with congChuan; an existing one only has
            // CongChuan refreshed, so saving a sheet never changes the status.
            db.ExecNonQuery(@"IF EXISTS (SELECT 1 FROM dbo.S13T_KyCong WHERE Nam = @Nam AND Thang = @Thang)
    UPDATE dbo.S13T_KyCong SET CongChuan = @CongChuan WHERE Nam = @Nam AND Thang = @Thang
ELSE
    INSERT INTO dbo.S13T_KyCong (Nam, Thang, CongChuan, TrangThai) VALUES (@Nam, @Thang, @CongChuan, 0)",
                "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang, "@CongChuan", SqlDbType.Float, congChuan);
            // Daily hours are read once and reused for every row that needs deriving.
            double gio = NhanSuThamSo.GioCongNgay;
            foreach (DataRow r in bangCong.Rows)
            {
                // Rows removed from the DataTable are not written; this loop never deletes sheet
                // rows already in the database.
                if (r.RowState == DataRowState.Deleted || r.RowState == DataRowState.Detached) continue;
                CongThang c;
                // A map entry wins. Rows whose MaNV is not in the map, or every row when the map
                // is null, fall back to TuCacO built from the row and the daily hours.
                if (congTheoNV == null || !congTheoNV.TryGetValue(CoreCols.GetString("MaNV", r), out c))
                    c = ChamCongService.TuCacO(r, nam, thang, gio);   // tương thích ngược
                // The summary row is written before its detail; GhiChiTiet then replaces all
                // detail lines of that employee and month.
                GhiDong(db, nam, thang, r, nguoiDung);
                GhiChiTiet(db, c);
            }
        }

        /// <summary>
        /// Ghi một dòng bảng công (Nam, Thang, MaNV): UPDATE nếu đã có, ngược lại INSERT.
        /// Cột ngày = ký hiệu; ngày không có trong tháng hoặc ô rỗng ghi NULL. Cột tổng lấy từ dòng.
        /// </summary>
        internal static void GhiDong(DbExecutor db, int nam, int thang, DataRow row, string nguoiDung)
        {
            string maNV = CoreCols.GetString("MaNV", row);
            // A missing GhiChu column or a blank note is stored as NULL.
            object ghiChu = !row.Table.Columns.Contains("GhiChu") || string.IsNullOrWhiteSpace(CoreCols.GetString("GhiChu", row))
                ? (object)DBNull.Value
                : CoreCols.GetString("GhiChu", row);
            // Parameters are passed as flat name, SqlDbType, value triples, the layout used by
            // every executor call in this class.
            var args = new List<object> { "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang,
                "@MaNV", SqlDbType.NVarChar, maNV, "@NguoiSua", SqlDbType.NVarChar, nguoiDung,
                "@GhiChu", SqlDbType.NVarChar, ghiChu };
            // Days past the month's end are written as NULL even if the row holds a symbol: in a
            // 28-day month, columns 29 to 31 are cleared.
            int soNgay = DateTime.DaysInMonth(nam, thang);
            var set = new StringBuilder();
            var cot = new StringBuilder();
            var giaTri = new StringBuilder();
            for (int ngay = 1; ngay <= 31; ngay++)
            {
                string ten = ChamCongService.TenCot(ngay);
                // Symbols are trimmed and uppercased, and an empty result is stored as NULL rather
                // than as an empty string.
                string kyHieu = ngay <= soNgay ? CoreCols.GetString(ten, row).Trim().ToUpperInvariant() : "";
                args.AddRange(new object[] { "@" + ten, SqlDbType.NVarChar, kyHieu.Length != 0 ? (object)kyHieu : DBNull.Value });
                // Each fragment ends with ", " because GhiChu always follows, which keeps the
                // generated SET, column and VALUES lists well formed.
                set.Append(ten).Append(" = @").Append(ten).Append(", ");
                cot.Append(ten).Append(", ");
                giaTri.Append('@').Append(ten).Append(", ");
            }
            // Totals are copied from the row as they stand; this method does not recompute them
            // from the day cells.
            foreach (string ten in ChamCongService.CotTong)
            {
                args.AddRange(new object[] { "@" + ten, SqlDbType.Float, CoreCols.GetDouble(ten, row) });
                set.Append(ten).Append(" = @").Append(ten).Append(", ");
                cot.Append(ten).Append(", ");
                giaTri.Append('@').Append(ten).Append(", ");
            }
            // Upsert keyed on (Nam, Thang, MaNV); the update and insert branches write the same
            // day and total columns.
            string sql = @"IF EXISTS (SELECT 1 FROM dbo.S13T_BangCong WHERE Nam = @Nam AND Thang = @Thang AND MaNV = @MaNV)
    UPDATE dbo.S13T_BangCong SET " + set + @"GhiChu = @GhiChu, NguoiSua = @NguoiSua, NgaySua = GETDATE()
    WHERE Nam = @Nam AND Thang = @Thang AND MaNV = @MaNV
ELSE
    INSERT INTO dbo.S13T_BangCong (Nam, Thang, MaNV, " + cot + @"GhiChu, NguoiSua, NgaySua)
    VALUES (@Nam, @Thang, @MaNV, " + giaTri + "@GhiChu, @NguoiSua, GETDATE())";
            db.ExecNonQuery(sql, args.ToArray());
        }

        /// <summary>Đọc bảng chi tiết công theo NV (maNV rỗng = tất cả). db khác null thì đọc
        /// với UPDLOCK trên giao dịch đó.</summary>
        public static System.Collections.Generic.Dictionary<string, CongThang> LoadChiTiet(DbExecutor db,
            int nam, int thang, string maNV = "")
        {
            // A null maNV becomes "", which the query reads as every employee.
            var args = new object[] { "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang,
                "@MaNV", SqlDbType.NVarChar, maNV ?? "" };
            // Inside a transaction the rows are read WITH (UPDLOCK), so they stay locked until
            // GhiChiTiet deletes and rewrites them in that same transaction.
            var dt = db == null
                ? Db.QueryReturnTable(string.Format(SqlChiTiet, ""), args)
                : db.ExecQuery_ReturnTable(string.Format(SqlChiTiet, " WITH (UPDLOCK)"), args);
            // Lines are grouped per employee ignoring case; each CongThang is created on the first
            // line seen for that employee.
            var map = new Dictionary<string, CongThang>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow r in dt.Rows)
            {
                string ma = CoreCols.GetString("MaNV", r);
                CongThang c;
                if (!map.TryGetValue(ma, out c))
                {
                    c = new CongThang(ma, nam, thang);
                    map[ma] = c;
                }
                // Each line goes into the list for the day-of-month of Ngay, in the order the
                // query returns.
                var list = c[CoreCols.GetDateTime("Ngay", r).Day];
                // Symbols are normalised to trimmed upper case. Blank Buoi and GhiChu become null,
                // and NULL SoGio or DonNghiID become null rather than zero.
                list.Add(new DongCong
                {
                    KyHieu = CoreCols.GetString("KyHieu", r).Trim().ToUpperInvariant(),
                    SoNgay = CoreCols.GetDouble("SoNgay", r),
                    SoGio = r["SoGio"] != DBNull.Value ? CoreCols.GetDouble("SoGio", r) : (double?)null,
                    Buoi = string.IsNullOrWhiteSpace(CoreCols.GetString("Buoi", r)) ? null : CoreCols.GetString("Buoi", r).Trim(),
                    DonNghiID = r["DonNghiID"] != DBNull.Value ? Fields.ToLong(r["DonNghiID"], 0L) : (long?)null,
                    GhiChu = string.IsNullOrWhiteSpace(CoreCols.GetString("GhiChu", r)) ? null : CoreCols.GetString("GhiChu", r),
                });
            }
            // Employees with no detail lines are absent from the map, and callers then fall back
            // to deriving from the cells.
            return map;
        }

        /// <summary>CongThang theo từng NV của bảng: lấy từ chi tiết nếu có, ngược lại
        /// dẫn xuất từ ô ngày.</summary>
        public static System.Collections.Generic.Dictionary<string, CongThang> CongTheoBang(DataTable bangCong,
            System.Collections.Generic.IDictionary<string, CongThang> chiTiet, int nam, int thang)
        {
            double gio = NhanSuThamSo.GioCongNgay;
            var map = new Dictionary<string, CongThang>(StringComparer.OrdinalIgnoreCase);
            // Only Deleted rows are skipped, and a repeated MaNV overwrites the earlier entry.
            foreach (DataRow d in bangCong.Rows)
            {
                if (d.RowState == DataRowState.Deleted) continue;
                string ma = CoreCols.GetString("MaNV", d);
                CongThang c;
                // Stored detail for the employee is used as is; otherwise TuCacO builds one from
                // the row's cells.
                map[ma] = chiTiet != null && chiTiet.TryGetValue(ma, out c)
                    ? c
                    : ChamCongService.TuCacO(d, nam, thang, gio);
            }
            return map;
        }

        /// <summary>Xóa hẳn chi tiết cũ của NV trong tháng rồi INSERT lại theo lô;
        /// số ngày mỗi dòng tối đa 1.</summary>
        internal static void GhiChiTiet(DbExecutor db, CongThang cong)
        {
            // Full replace: the old lines are deleted first, so a CongThang with no usable lines
            // leaves the employee with none for the month.
            db.ExecNonQuery("DELETE FROM dbo.S13T_BangCongChiTiet WHERE Nam = @Nam AND Thang = @Thang AND MaNV = @MaNV",
                "@Nam", SqlDbType.Int, cong.Nam, "@Thang", SqlDbType.Int, cong.Thang, "@MaNV", SqlDbType.NVarChar, cong.MaNV);
            var cac = new List<Tuple<int, int, DongCong>>();      // (day, stt, dong)
            // STT restarts at 1 each day and counts only kept lines; a line is dropped when its
            // SoNgay is at most 0.0001 or its symbol is blank. Example: a day holding a zero line
            // and two half-day lines stores STT 1 and 2.
            for (int day = 1; day <= cong.SoNgay; day++)
            {
                int stt = 0;
                foreach (var d in cong[day])
                {
                    if (d.SoNgay <= 0.0001 || string.IsNullOrWhiteSpace(d.KyHieu)) continue;
                    cac.Add(Tuple.Create(day, ++stt, d));
                }
            }
            // Each inserted row uses 8 parameters and three are shared, so a full batch of 150
            // sends 1203 parameters, within SQL Server's limit of 2100 per request.
            const int BATCH = 150;
            for (int from = 0; from < cac.Count; from += BATCH)
            {
                var sb = new StringBuilder("INSERT INTO dbo.S13T_BangCongChiTiet (Nam, Thang, MaNV, Ngay, STT, KyHieu, SoNgay, SoGio, Buoi, DonNghiID, GhiChu) VALUES ");
                var args = new List<object> { "@Nam", SqlDbType.Int, cong.Nam, "@Thang", SqlDbType.Int, cong.Thang, "@MaNV", SqlDbType.NVarChar, cong.MaNV };
                var batch = cac.Skip(from).Take(BATCH).ToList();
                for (int j = 0; j < batch.Count; j++)
                {
                    var d = batch[j].Item3;
                    sb.Append(j == 0 ? "" : ", ")
                      .AppendFormat("(@Nam, @Thang, @MaNV, @N{0}, @S{0}, @K{0}, @SN{0}, @G{0}, @B{0}, @D{0}, @C{0})", j);
                    // SoNgay is rounded to 6 places and capped at 1 (1.5 is stored as 1), SoGio is
                    // rounded to 4 places, and empty optional values go in as NULL.
                    args.AddRange(new object[] {
                        "@N" + j, SqlDbType.Date, new DateTime(cong.Nam, cong.Thang, batch[j].Item1),
                        "@S" + j, SqlDbType.Int, batch[j].Item2,
                        "@K" + j, SqlDbType.NVarChar, d.KyHieu.Trim().ToUpperInvariant(),
                        "@SN" + j, SqlDbType.Float, Math.Min(1d, Math.Round(d.SoNgay, 6)),
                        "@G" + j, SqlDbType.Float, d.SoGio.HasValue ? (object)Math.Round(d.SoGio.Value, 4) : DBNull.Value,
                        "@B" + j, SqlDbType.NVarChar, string.IsNullOrEmpty(d.Buoi) ? (object)DBNull.Value : d.Buoi,
                        "@D" + j, SqlDbType.BigInt, d.DonNghiID.HasValue ? (object)d.DonNghiID.Value : DBNull.Value,
                        "@C" + j, SqlDbType.NVarChar, string.IsNullOrWhiteSpace(d.GhiChu) ? (object)DBNull.Value : d.GhiChu.Trim() });
                }
                db.ExecNonQuery(sb.ToString(), args.ToArray());
            }
        }
        #endregion

        #region Đơn nghỉ

        /// <summary>Các đơn đã duyệt chạm vào một tháng.</summary>
        public static List<DonNghiApDung> DonDaDuyetTrongThang(int nam, int thang)
        {
            // Overlap test against the month: a request from the previous month's 28th to this
            // month's 3rd matches, because it starts before the month's last day and ends after
            // its first. Only status 1 (approved) is read, ordered by start date then ID.
            DateTime dau = new DateTime(nam, thang, 1);
            return Db.Query<DonNghiApDung>(@"SELECT ID, MaNV, KyHieu, Buoi, TuNgay, DenNgay FROM dbo.S13T_DonNghi
WHERE TrangThai = 1 AND TuNgay <= @Cuoi AND DenNgay >= @Dau
ORDER BY TuNgay, ID", new { Dau = dau, Cuoi = dau.AddMonths(1).AddDays(-1) });
        }

        public static DataTable LoadDon(string id)
        {
            long recordId;
            // An id that does not parse leaves recordId at 0, and the query then looks up ID 0.
            long.TryParse(id ?? "", out recordId);
            return Db.QueryReturnTable(@"SELECT d.*, TenNV = k.TenKH_V
FROM dbo.S13T_DonNghi d
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = d.MaNV
WHERE d.ID = @ID", "@ID", SqlDbType.BigInt, recordId);
        }

        /// <summary>
        /// Ngày vào làm / ngày nghỉ việc theo hồ sơ nhân sự; null nếu NV chưa có hồ sơ.
        /// db null = đọc ngoài giao dịch.
        /// </summary>
        public static Tuple<DateTime?, DateTime?> ThoiGianLam(DbExecutor db, string maNV)
        {
            // The same query runs on the caller's executor when one is given, so it reads inside
            // that transaction.
            var dt = db == null
                ? Db.QueryReturnTable(
                    "SELECT NgayVaoLam, NgayNghiViec FROM dbo.S13T_HoSoNhanSu WHERE MaNV = @MaNV",
                    "@MaNV", SqlDbType.NVarChar, maNV ?? "")
                : db.ExecQuery_ReturnTable(
                    "SELECT NgayVaoLam, NgayNghiViec FROM dbo.S13T_HoSoNhanSu WHERE MaNV = @MaNV",
                    "@MaNV", SqlDbType.NVarChar, maNV ?? "");
            // null means no profile row; otherwise Item1 is the start date and Item2 the leave
            // date, as read by NhanSuRepository.NgayGiaTri.
            return dt.Rows.Count == 0
                ? null
                : Tuple.Create(NhanSuRepository.NgayGiaTri(dt.Rows[0], "NgayVaoLam"), NhanSuRepository.NgayGiaTri(dt.Rows[0], "NgayNghiViec"));
        }

        /// <summary>Kiểm tra đơn trước khi lưu; trả chuỗi lỗi (rỗng = hợp lệ). db null = đọc
        /// ngoài giao dịch. Ghi lại cột SoNgay của đơn.</summary>
        public static string KiemTraDon(DbExecutor db, DataRow don, DayOfWeek ngayNghi)
        {
            // Errors are collected and joined with newlines; an empty string means the request
            // passed.
            var loi = new List<string>();
            string ma = CoreCols.GetString("MaNV", don).Trim();
            string ky = CoreCols.GetString("KyHieu", don).Trim();
            // An empty Buoi is treated as "CN", the full-day value; any other value counts as a
            // half-day session.
            string buoi = string.IsNullOrEmpty(CoreCols.GetString("Buoi", don)) ? "CN" : CoreCols.GetString("Buoi", don);
            DateTime? tu = NhanSuRepository.NgayGiaTri(don, "TuNgay"), den = NhanSuRepository.NgayGiaTri(don, "DenNgay");
            // These first checks need no database; if any fails, the method returns before reading
            // the profile or other requests.
            if (string.IsNullOrEmpty(ma)) loi.Add("Chưa chọn nhân viên.");
            // X and L are refused whatever their case.
            if (string.IsNullOrEmpty(ky)) loi.Add("Chưa chọn loại nghỉ.");
            else if (string.Equals(ky, "X", StringComparison.OrdinalIgnoreCase)
                     || string.Equals(ky, "L", StringComparison.OrdinalIgnoreCase))
                loi.Add("Loại nghỉ không hợp lệ: " + ky + ".");
            if (!tu.HasValue || !den.HasValue) loi.Add("Chưa nhập từ ngày / đến ngày.");
            else if (den.Value < tu.Value) loi.Add("Đến ngày phải từ từ ngày trở đi.");
            else if (buoi != "CN" && den.Value != tu.Value) loi.Add("Nghỉ nửa ngày chỉ áp dụng cho một ngày.");
            if (loi.Count > 0) return string.Join(Environment.NewLine, loi);

            // Ngày nghỉ phải trong khoảng thời gian làm việc của NV
            var nv = ThoiGianLam(db, ma);
            // A missing profile or start date returns this single message at once, skipping the
            // remaining checks.
            if (nv == null || !nv.Item1.HasValue)
                return "Nhân viên " + ma + " chưa có hồ sơ nhân sự (ngày vào làm).";
            // Only the two ends are tested against the employment period.
            if (!ChamCongService.TrongThoiGianLam(tu.Value, nv.Item1, nv.Item2)
                || !ChamCongService.TrongThoiGianLam(den.Value, nv.Item1, nv.Item2))
                loi.Add("Ngày nghỉ nằm ngoài thời gian làm việc theo hồ sơ.");
            // Holidays are loaded only for the request's own range, which is all SoNgayNghi is
            // given.
            var ngayLe = LoadNgayLe(db, tu.Value, den.Value);
            double so = ChamCongService.SoNgayNghi(tu.Value, den.Value, buoi, nv.Item1, nv.Item2, ngayNghi, ngayLe);
            // Side effect: SoNgay is written back to the row even when later errors are found, and
            // SaveDon stores this value.
            don["SoNgay"] = so;
            if (so <= 0) loi.Add("Khoảng ngày không có ngày làm việc nào (chỉ có ngày nghỉ tuần / lễ).");

            // Trùng đơn (trừ hai buổi khác nhau của cùng một ngày)
            long id = don.Table.Columns.Contains("ID") && don["ID"] != DBNull.Value ? Fields.ToLong(don["ID"], 0L) : 0;
            // Finds another pending or approved request of the same employee with overlapping
            // dates. The only overlap allowed is two single-day requests on the same day for two
            // different half-day sessions. A full day ("CN") against any request on that day still
            // conflicts.
            const string sqlTrung = @"SELECT TOP (1) SoDon FROM dbo.S13T_DonNghi
WHERE MaNV = @MaNV AND ID <> @ID AND TrangThai IN (0, 1) AND TuNgay <= @Den AND DenNgay >= @Tu
    AND NOT (TuNgay = DenNgay AND TuNgay = @Tu AND @Tu = @Den AND Buoi <> 'CN' AND @Buoi <> 'CN' AND Buoi <> @Buoi)";
            var args = new object[] { "@MaNV", SqlDbType.NVarChar, ma, "@ID", SqlDbType.BigInt, id,
                "@Tu", SqlDbType.Date, tu.Value, "@Den", SqlDbType.Date, den.Value, "@Buoi", SqlDbType.NVarChar, buoi };
            object trung = db == null
                ? Db.QueryScalar<object>(sqlTrung, args)
                : (object)db.ExecQuery_Scalar(sqlTrung, args);
            // The conflicting request's SoDon is shown; rejected requests (status 2) never
            // conflict.
            if (trung != null && trung != DBNull.Value)
                loi.Add("Trùng ngày với đơn " + trung + " của cùng nhân viên.");
            return string.Join(Environment.NewLine, loi);
        }

        /// <summary>
        /// Number is "DN-", the send date as yyMM, "-", then a 4-digit counter one above the
        /// highest existing number with that prefix. Example: if the largest is prefix + "0041",
        /// the next is prefix + "0042"; with none, prefix + "0001". UPDLOCK and HOLDLOCK keep that
        /// range locked until the transaction ends, so concurrent inserts cannot take the same
        /// number.
        /// </summary>
        private static string SoDonMoi(DbExecutor db, DateTime ngayGui)
        {
            string tien = "DN-" + ngayGui.ToString("yyMM") + "-";
            object max = db.ExecQuery_Scalar(
                "SELECT MAX(SoDon) FROM dbo.S13T_DonNghi WITH (UPDLOCK, HOLDLOCK) WHERE SoDon LIKE @P + '%'",
                "@P", SqlDbType.NVarChar, tien);
            int so = 0;
            string s = max == null || max == DBNull.Value ? "" : max.ToString();
            // A suffix that does not parse as an int leaves so at 0, giving counter 1.
            if (s.Length > tien.Length) int.TryParse(s.Substring(tien.Length), out so);
            return tien + (so + 1).ToString("0000");
        }

        /// <summary>Thêm (themMoi) hoặc sửa đơn. Trả ID đơn. Chỉ sửa được đơn đang chờ duyệt.</summary>
        public static long SaveDon(DbExecutor db, DataRow don, bool themMoi, string nguoiDung, DayOfWeek ngayNghi)
        {
            // Validation runs first and also fills SoNgay in the row; all errors are thrown
            // together as one exception. db must be non-null here, since both branches call it
            // directly.
            string loi = KiemTraDon(db, don, ngayNghi);
            if (!string.IsNullOrEmpty(loi)) throw new InvalidOperationException(loi);
            string buoi = string.IsNullOrEmpty(CoreCols.GetString("Buoi", don)) ? "CN" : CoreCols.GetString("Buoi", don);
            object lyDo = string.IsNullOrWhiteSpace(CoreCols.GetString("LyDo", don)) ? (object)DBNull.Value : CoreCols.GetString("LyDo", don).Trim();
            // Validation has already required both dates, so GetValueOrDefault never has to supply
            // its default here.
            var ngayTu = NhanSuRepository.NgayGiaTri(don, "TuNgay").GetValueOrDefault();
            var ngayDen = NhanSuRepository.NgayGiaTri(don, "DenNgay").GetValueOrDefault();
            if (themMoi)
            {
                // One timestamp feeds both the number's yyMM prefix and NgayGui, so the two always
                // agree.
                DateTime ngayGui = DateTime.Now;
                string soDon = SoDonMoi(db, ngayGui);   // UPDLOCK+HOLDLOCK trên max → chống trùng SoDon
                // New requests always start pending (0); SCOPE_IDENTITY returns the ID created by
                // this statement.
                object idNew = db.ExecQuery_Scalar(@"INSERT INTO dbo.S13T_DonNghi (SoDon, MaNV, KyHieu, Buoi, TuNgay, DenNgay, SoNgay, LyDo, NgayGui, TrangThai, NguoiTao, NgayTao)
VALUES (@SoDon, @MaNV, @KyHieu, @Buoi, @Tu, @Den, @SoNgay, @LyDo, @NgayGui, 0, @Nguoi, GETDATE());
SELECT CONVERT(BIGINT, SCOPE_IDENTITY());",
                    "@SoDon", SqlDbType.NVarChar, soDon, "@MaNV", SqlDbType.NVarChar, CoreCols.GetString("MaNV", don).Trim(),
                    "@KyHieu", SqlDbType.NVarChar, CoreCols.GetString("KyHieu", don).Trim().ToUpperInvariant(),
                    "@Buoi", SqlDbType.NVarChar, buoi, "@Tu", SqlDbType.Date, ngayTu, "@Den", SqlDbType.Date, ngayDen,
                    "@SoNgay", SqlDbType.Float, CoreCols.GetDouble("SoNgay", don),
                    "@LyDo", SqlDbType.NVarChar, lyDo, "@NgayGui", SqlDbType.DateTime, ngayGui, "@Nguoi", SqlDbType.NVarChar, nguoiDung);
                // Generated values are written back so the caller's row matches the stored
                // request.
                don["SoDon"] = soDon;
                don["NgayGui"] = ngayGui;
                don["TrangThai"] = DonChoDuyet;
                return Fields.ToLong(idNew, 0L);
            }
            long dId = Fields.ToLong(don["ID"], 0L);
            // The status is read under UPDLOCK, so it cannot change between this check and the
            // update.
            int tt = Fields.ToInt(db.ExecQuery_Scalar("SELECT TrangThai FROM dbo.S13T_DonNghi WITH (UPDLOCK) WHERE ID = @ID",
                "@ID", SqlDbType.BigInt, dId), 0);
            if (tt != DonChoDuyet)
                throw new InvalidOperationException("Chỉ sửa được đơn đang chờ duyệt (hủy duyệt trước nếu cần sửa).");
            // SoDon, NgayGui and the status stay as they were; only the editable fields change.
            db.ExecNonQuery(@"UPDATE dbo.S13T_DonNghi
SET MaNV = @MaNV, KyHieu = @KyHieu, Buoi = @Buoi, TuNgay = @Tu, DenNgay = @Den, SoNgay = @SoNgay, LyDo = @LyDo
WHERE ID = @ID",
                "@ID", SqlDbType.BigInt, dId, "@MaNV", SqlDbType.NVarChar, CoreCols.GetString("MaNV", don).Trim(),
                "@KyHieu", SqlDbType.NVarChar, CoreCols.GetString("KyHieu", don).Trim().ToUpperInvariant(),
                "@Buoi", SqlDbType.NVarChar, buoi,
                "@Tu", SqlDbType.Date, ngayTu, "@Den", SqlDbType.Date, ngayDen,
                "@SoNgay", SqlDbType.Float, CoreCols.GetDouble("SoNgay", don), "@LyDo", SqlDbType.NVarChar, lyDo);
            return dId;
        }

        /// <summary>
        /// Loads a request by ID with UPDLOCK, holding it for the caller's transaction, and returns
        /// its status through trangThai; an absent ID throws. An empty Buoi becomes "CN" and both
        /// dates are cut to the day.
        /// </summary>
        private static DonNghiApDung DocDon(DbExecutor db, long id, out int trangThai)
        {
            var dt = db.ExecQuery_ReturnTable(
                "SELECT ID, MaNV, KyHieu, Buoi, TuNgay, DenNgay, TrangThai FROM dbo.S13T_DonNghi WITH (UPDLOCK) WHERE ID = @ID",
                "@ID", SqlDbType.BigInt, id);
            if (dt.Rows.Count == 0) throw new InvalidOperationException("Không tìm thấy đơn nghỉ.");
            DataRow r = dt.Rows[0];
            trangThai = CoreCols.GetInt("TrangThai", r, 0);
            string buoi = string.IsNullOrEmpty(CoreCols.GetString("Buoi", r)) ? "CN" : CoreCols.GetString("Buoi", r);
            return new DonNghiApDung
            {
                ID = id,
                MaNV = CoreCols.GetString("MaNV", r),
                KyHieu = CoreCols.GetString("KyHieu", r),
                Buoi = buoi,
                TuNgay = CoreCols.GetDateTime("TuNgay", r).Date,
                DenNgay = CoreCols.GetDateTime("DenNgay", r).Date,
            };
        }

        /// <summary>Cập nhật bảng công theo đơn (ghi khi duyệt, gỡ khi hủy duyệt) cho từng
        /// tháng mà đơn chạm vào; kỳ công của tháng đó phải đang mở.</summary>
        private static void CapNhatBangCongTheoDon(DbExecutor db, DonNghiApDung don, bool ghi,
                                                   string nguoiDung, DayOfWeek ngayNghi,
                                                   IDictionary<string, KyHieuCong> danhMuc)
        {
            // Loops over the (year, month) pairs ThangCuaDon yields for the range, so a request
            // spanning two months updates both sheets. A month that is not open throws, even when
            // an earlier month was already written in this transaction.
            foreach (var m in ChamCongService.ThangCuaDon(don.TuNgay, don.DenNgay))
            {
                int nam = m.Item1, thang = m.Item2;
                int tt = TrangThaiKy(db, nam, thang);
                if (tt != KyMo)
                    throw new InvalidOperationException("Kỳ công " + thang + "/" + nam + " " + TenTrangThaiKy(tt).ToLower()
                                                        + ": mở lại kỳ công trước khi " + (ghi ? "duyệt" : "hủy duyệt") + " đơn.");
                var row = DongBangCong(db, nam, thang, don.MaNV);
                // No profile row means nothing can be written for this employee.
                if (row.Rows.Count == 0)
                    throw new InvalidOperationException("Nhân viên " + don.MaNV + " chưa có hồ sơ nhân sự.");
                var dr = row.Rows[0];
                // The employment dates are passed to Fill, ApDon and GoDon with the weekly rest
                // day and the month's holidays.
                DateTime? tu = NhanSuRepository.NgayGiaTri(dr, "NgayVaoLam"), den = NhanSuRepository.NgayGiaTri(dr, "NgayNghiViec");
                var batDau = new DateTime(nam, thang, 1);
                // Holidays cover the whole month, not just the request range, because Fill may lay
                // out every day.
                var ngayLeThang = LoadNgayLe(db, batDau, batDau.AddMonths(1).AddDays(-1));
                bool coDong = CoreCols.GetBool("CoBangCong", dr, false);
                // Tác động trên CongThang chi tiết, dẫn xuất bảng/ô ngày qua GhiVaoDong.
                // NV chưa có dòng tháng đó vẫn tạo mới.
                CongThang c;
                // Stored detail is preferred; otherwise an existing row is rebuilt from its cells,
                // and an employee without a row starts from an empty CongThang.
                if (!LoadChiTiet(db, nam, thang, don.MaNV).TryGetValue(don.MaNV, out c))
                    c = coDong ? ChamCongService.TuCacO(dr, nam, thang, NhanSuThamSo.GioCongNgay)
                               : new CongThang(don.MaNV, nam, thang);
                if (!coDong)
                {
                    if (!ghi) continue;   // gỡ đơn mà NV không có dòng công → bỏ qua, không tạo dòng rỗng
                    // A month without a row is first filled through Fill, using the employment
                    // dates, weekly rest day and holidays, before the request is applied.
                    ChamCongService.Fill(c, tu, den, ngayNghi, ngayLeThang, true);
                }
                // ApDon and GoDon return a count; zero on an existing row means nothing changed
                // and the writes are skipped, while a newly created row is always written.
                int chay = ghi ? ChamCongService.ApDon(c, tu, den, ngayNghi, ngayLeThang, don)
                               : ChamCongService.GoDon(c, tu, den, ngayNghi, ngayLeThang, don);
                if (chay == 0 && coDong) continue;       // không có thay đổi trên dòng đã có
                // GhiVaoDong updates dr from c using the symbol catalogue, then the summary row
                // and the detail are both rewritten from that same data.
                ChamCongService.GhiVaoDong(dr, c, danhMuc);
                GhiDong(db, nam, thang, dr, nguoiDung); GhiChiTiet(db, c);
            }
        }

        /// <summary>Duyệt đơn. Tác động bảng công ghi trên cùng giao dịch.</summary>
        public static void DuyetDon(long id, string nguoiDung)
        {
            // The symbol catalogue and weekly rest day are read before the transaction opens, so
            // only the request and sheet work runs inside it.
            var danhMuc = LoadKyHieu();
            var ngayNghi = NhanSuThamSo.NgayNghiTuan;
            Db.ExecTran(db => DuyetDon(db, id, nguoiDung, ngayNghi, danhMuc));
        }

        /// <summary>
        /// Order matters: the status is checked under UPDLOCK, the sheets are changed, and only
        /// then is the request marked approved. A failure in any month throws before the status
        /// update runs.
        /// </summary>
        public static void DuyetDon(DbExecutor db, long id, string nguoiDung, DayOfWeek ngayNghi,
                                    IDictionary<string, KyHieuCong> danhMuc)
        {
            int tt;
            var don = DocDon(db, id, out tt);
            if (tt != DonChoDuyet) throw new InvalidOperationException("Chỉ duyệt được đơn đang chờ duyệt.");
            CapNhatBangCongTheoDon(db, don, true, nguoiDung, ngayNghi, danhMuc);
            // Approval also clears any earlier rejection reason.
            db.ExecNonQuery("UPDATE dbo.S13T_DonNghi SET TrangThai = 1, NguoiDuyet = @Nguoi, NgayDuyet = GETDATE(), LyDoTuChoi = NULL WHERE ID = @ID",
                "@ID", SqlDbType.BigInt, id, "@Nguoi", SqlDbType.NVarChar, nguoiDung);
        }

        /// <summary>Hủy duyệt: gỡ đơn khỏi bảng công.</summary>
        public static void HuyDuyetDon(long id, string nguoiDung)
        {
            var danhMuc = LoadKyHieu();
            var ngayNghi = NhanSuThamSo.NgayNghiTuan;
            // Same shape as DuyetDon: lookups first, then one transaction for the removal and the
            // status change.
            Db.ExecTran(db => HuyDuyetDon(db, id, nguoiDung, ngayNghi, danhMuc));
        }

        public static void HuyDuyetDon(DbExecutor db, long id, string nguoiDung, DayOfWeek ngayNghi,
                                       IDictionary<string, KyHieuCong> danhMuc)
        {
            int tt;
            var don = DocDon(db, id, out tt);
            // Only approved requests can be un-approved; pending or rejected ones throw.
            if (tt != DonDaDuyet) throw new InvalidOperationException("Đơn chưa được duyệt.");
            CapNhatBangCongTheoDon(db, don, false, nguoiDung, ngayNghi, danhMuc);
            // Returns the request to pending (0) and clears the approver, so it can be edited,
            // approved again or rejected.
            db.ExecNonQuery("UPDATE dbo.S13T_DonNghi SET TrangThai = 0, NguoiDuyet = NULL, NgayDuyet = NULL WHERE ID = @ID",
                "@ID", SqlDbType.BigInt, id);
        }

        public static void TuChoiDon(long id, string lyDo, string nguoiDung)
        {
            // Opens its own transaction around the overload below.
            Db.ExecTran(db => TuChoiDon(db, id, lyDo, nguoiDung));
        }

        /// <summary>
        /// Rejection touches no attendance data, because a pending request has not been applied to
        /// any sheet.
        /// </summary>
        public static void TuChoiDon(DbExecutor db, long id, string lyDo, string nguoiDung)
        {
            int tt;
            // The read is needed only for the status and the UPDLOCK it takes; a missing ID throws
            // there.
            DocDon(db, id, out tt);
            if (tt != DonChoDuyet) throw new InvalidOperationException("Chỉ từ chối được đơn đang chờ duyệt.");
            // A blank reason is stored as NULL.
            db.ExecNonQuery(@"UPDATE dbo.S13T_DonNghi SET TrangThai = 2, NguoiDuyet = @Nguoi, NgayDuyet = GETDATE(), LyDoTuChoi = @LyDo WHERE ID = @ID",
                "@ID", SqlDbType.BigInt, id, "@Nguoi", SqlDbType.NVarChar, nguoiDung,
                "@LyDo", SqlDbType.NVarChar, string.IsNullOrWhiteSpace(lyDo) ? (object)DBNull.Value : lyDo.Trim());
        }

        public static void XoaDon(long id)
        {
            // Pending and rejected requests are deleted directly; an approved one must first be
            // un-approved, which removes its lines from the sheets.
            Db.ExecTran(db =>
            {
                int tt;
                DocDon(db, id, out tt);
                if (tt == DonDaDuyet)
                    throw new InvalidOperationException("Đơn đã duyệt: hủy duyệt trước khi xóa.");
                db.ExecNonQuery("DELETE FROM dbo.S13T_DonNghi WHERE ID = @ID", "@ID", SqlDbType.BigInt, id);
            });
        }
        #endregion
    }
}
