/*
 * Builds payroll inputs for a year and month from the database, runs each employee through
 * TinhLuongService.Tinh, and stores the results. It also reads results back, edits the
 * other-deductions column, and locks or unlocks a period. TinhVaLuu takes an application lock,
 * checks the period status and the tax table, calls LoadDauVao, deletes the period's old rows and
 * then calls Ghi once per employee. LoadDauVao turns attendance into a per-day paid-workday array
 * indexed from 1, and ApMocLuong and ApKhoan both read that array to split salary segments and
 * prorate items. Period status 2 is the locked state that blocks recomputing and editing.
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
    /// <summary>Tính lương = đọc dữ liệu + ghép vào lớp thuần TinhLuongService. Công thức, bảng thuế, thông số nằm ở DB.</summary>
    public static class LuongRepository
    {
        // ----- ĐỌC -----

        public static List<BacThue> BieuThue(DbExecutor db, int nam, int thang)
        {
            // Period key as year*100+month, so month 7 of year Y becomes Y*100+7 and compares
            // correctly against ApDungTuKy.
            int ky = nam * 100 + thang;
            // Picks the bracket set whose ApDungTuKy is the latest one not after the period. If no
            // set qualifies, the result is empty, and TinhVaLuu rejects that case. A null db falls
            // back to the static Db helper.
            DataTable t = db == null
                ? Db.QueryReturnTable(@"SELECT Bac, TuThuNhap, DenThuNhap, ThueSuat FROM dbo.S13T_BieuThueTNCN
WHERE ApDungTuKy = (SELECT MAX(ApDungTuKy) FROM dbo.S13T_BieuThueTNCN WHERE ApDungTuKy <= @Ky)
ORDER BY Bac", "@Ky", SqlDbType.Int, ky)
                : db.ExecQuery_ReturnTable(@"SELECT Bac, TuThuNhap, DenThuNhap, ThueSuat FROM dbo.S13T_BieuThueTNCN
WHERE ApDungTuKy = (SELECT MAX(ApDungTuKy) FROM dbo.S13T_BieuThueTNCN WHERE ApDungTuKy <= @Ky)
ORDER BY Bac", "@Ky", SqlDbType.Int, ky);

            var ds = new List<BacThue>();
            foreach (DataRow r in t.Rows)
            {
                // A NULL DenThuNhap becomes null, leaving that bracket open at the top.
                ds.Add(new BacThue
                {
                    Bac = CoreCols.GetInt("Bac", r),
                    TuThuNhap = CoreCols.GetDouble("TuThuNhap", r),
                    DenThuNhap = r["DenThuNhap"] == DBNull.Value ? (double?)null : CoreCols.GetDouble("DenThuNhap", r),
                    ThueSuat = CoreCols.GetDouble("ThueSuat", r),
                });
            }
            return ds;
        }

        /// <summary>
        /// Returns the period's stored standard workdays, or a calendar-derived value when none is
        /// stored. Accepts a null db, which uses the static Db helper.
        /// </summary>
        public static double CongChuan(DbExecutor db, int nam, int thang)
        {
            object o = db == null
                ? Db.QueryScalar<object>("SELECT CongChuan FROM dbo.S13T_KyCong WHERE Nam = @Nam AND Thang = @Thang", "@Nam", nam, "@Thang", thang)
                : db.ExecQuery_Scalar("SELECT CongChuan FROM dbo.S13T_KyCong WHERE Nam = @Nam AND Thang = @Thang",
                    "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang);
            // A missing row, a NULL value or a value of zero or less all give 0, which triggers
            // the fallback below.
            double d = (o != null && o != DBNull.Value) ? Fields.ToDouble(o, 0) : 0;
            // Kỳ chưa khai công chuẩn riêng → suy ra từ lịch ngày nghỉ tuần mặc định
            return d > 0 ? d : ChamCongService.CongChuan(nam, thang, NhanSuThamSo.NgayNghiTuan);
        }

        /// <summary>Dữ liệu đã ghép để truyền vào TinhLuongService. Không tính ở đây.</summary>
        public static List<DauVaoLuong> LoadDauVao(DbExecutor db, int nam, int thang)
        {
            // dau and cuoi are the first and last day of the month. They bound the date-overlap
            // filters in the queries below.
            var dau = new DateTime(nam, thang, 1);
            int soNgay = DateTime.DaysInMonth(nam, thang);
            var cuoi = dau.AddDays(soNgay - 1);
            // Computed once and copied into every employee's CongChuan.
            double chuanKy = CongChuan(db, nam, thang);

            // Always lists 31 day columns, whatever the month length, each prefixed with the
            // timesheet alias b.
            string danhSachO = string.Join(", ", Enumerable.Range(1, 31).Select(i => "b." + ChamCongService.TenCot(i)));

            // Returns one row per employee who has a timesheet for the period and a matching
            // profile. Dependants come from the function as of the first of the month, falling
            // back to the profile value. KhauTruKhac is read from the existing payroll row, which
            // is why TinhVaLuu calls this before deleting that row.
            DataTable tHoSo = db.ExecQuery_ReturnTable(
                "SELECT b.MaNV, b.CongHuongLuong, h.LuongCoBan, h.LuongDongBH, h.CoDongBH, " +
                "SoNguoiPhuThuoc = ISNULL(dbo.S13F_SoNguoiPhuThuoc(h.MaNV, DATEFROMPARTS(@Nam, @Thang, 1)), h.SoNguoiPhuThuoc), h.KhauTruThue10, " +
                "KhauTruKhac = ISNULL(l.KhauTruKhac, 0), " + danhSachO + " " +
                "FROM dbo.S13T_BangCong b INNER JOIN dbo.S13T_HoSoNhanSu h ON h.MaNV = b.MaNV " +
                "LEFT JOIN dbo.S13T_BangLuong l ON l.Nam = b.Nam AND l.Thang = b.Thang AND l.MaNV = b.MaNV " +
                "WHERE b.Nam = @Nam AND b.Thang = @Thang ORDER BY b.MaNV",
                "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang);

            // Selects assigned items of active types (SuDung = 1) whose date range overlaps the
            // period, for employees with a timesheet. The ordering by TuNgay and RowID is what
            // ApKhoan relies on to break ties.
            DataTable tKhoan = db.ExecQuery_ReturnTable(
                "SELECT n.MaNV, n.MaKhoan, k.TenKhoan, k.Loai, k.TheoCong, k.ChiuThue, n.SoTien, n.TuNgay, n.DenNgay, n.RowID " +
                "FROM dbo.S13T_NhanVienKhoanLuong n " +
                "INNER JOIN dbo.S13T_KhoanLuong k ON k.MaKhoan = n.MaKhoan AND k.SuDung = 1 " +
                "INNER JOIN dbo.S13T_BangCong b ON b.Nam = @Nam AND b.Thang = @Thang AND b.MaNV = n.MaNV " +
                "WHERE (n.TuNgay IS NULL OR n.TuNgay <= @Cuoi) AND (n.DenNgay IS NULL OR n.DenNgay >= @Dau) " +
                // Khoản cộng trước, khoản trừ (KT) sau
                "ORDER BY n.MaNV, CASE WHEN k.Loai = 'KT' THEN 1 ELSE 0 END, ISNULL(k.STT, 9999), n.MaKhoan, n.TuNgay, n.RowID",
                "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang, "@Dau", SqlDbType.Date, dau, "@Cuoi", SqlDbType.Date, cuoi);

            // Selects contracts with TrangThai 1 or 3 that start by the last day. The end date is
            // NgayKetThuc if set, otherwise NgayHetHan, and a contract with neither is treated as
            // open-ended.
            DataTable tHd = db.ExecQuery_ReturnTable(
                "SELECT h.ID, h.SoHopDong, h.MaNV, h.MaLoai, h.HopDongTruocID, h.NgayHieuLuc, h.NgayHetHan, h.NgayKetThuc, h.TrangThai, h.ChucVu, " +
                "h.LuongCoBan, h.LuongDongBH, h.CoDongBH, h.KhauTruThue10 " +
                "FROM dbo.S13T_HopDongLD h " +
                "INNER JOIN dbo.S13T_BangCong b ON b.Nam = @Nam AND b.Thang = @Thang AND b.MaNV = h.MaNV " +
                "WHERE h.TrangThai IN (1, 3) AND h.NgayHieuLuc <= @Cuoi " +
                "AND (ISNULL(h.NgayKetThuc, h.NgayHetHan) IS NULL OR ISNULL(h.NgayKetThuc, h.NgayHetHan) >= @Dau)",
                "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang, "@Dau", SqlDbType.Date, dau, "@Cuoi", SqlDbType.Date, cuoi);

            // Maps each symbol, trimmed and case-insensitive, to its paid-workday value. Blank
            // symbols are skipped. Two symbols that match after trimming and case folding make Add
            // throw.
            var kyHieu = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow r in db.ExecQuery_ReturnTable("SELECT KyHieu, CongHuongLuong FROM dbo.S13T_KyHieuCong").Rows)
                if (!string.IsNullOrWhiteSpace(CoreCols.GetString("KyHieu", r)))
                    kyHieu.Add(CoreCols.GetString("KyHieu", r).Trim(), CoreCols.GetDouble("CongHuongLuong", r));

            // Detailed attendance keyed by employee code. Employees missing from it fall back to
            // the timesheet day cells.
            var bangCongChiTiet = ChamCongRepository.LoadChiTiet(db, nam, thang);
            double gioCongNgay = NhanSuThamSo.GioCongNgay;

            // Groups the assigned-item rows by employee code, ignoring case, and keeps the query
            // order within each list.
            var dongTheoNV = new Dictionary<string, List<DataRow>>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow r in tKhoan.Rows)
            {
                string m = CoreCols.GetString("MaNV", r);
                if (!dongTheoNV.ContainsKey(m)) dongTheoNV[m] = new List<DataRow>();
                dongTheoNV[m].Add(r);
            }
            // Groups the contracts by employee code in the same way.
            var hdTheoNV = new Dictionary<string, List<HopDongInfo>>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow r in tHd.Rows)
            {
                var d = HopDongRepository.TuDong(r);
                if (!hdTheoNV.ContainsKey(d.MaNV)) hdTheoNV[d.MaNV] = new List<HopDongInfo>();
                hdTheoNV[d.MaNV].Add(d);
            }
            // Groups the period's decision events by employee code in the same way.
            var qdTheoNV = new Dictionary<string, List<QuyetDinhSuKien>>(StringComparer.OrdinalIgnoreCase);
            foreach (var q in QuyetDinhRepository.SuKienLuongTrongKy(db, nam, thang))
            {
                if (!qdTheoNV.ContainsKey(q.MaNV)) qdTheoNV[q.MaNV] = new List<QuyetDinhSuKien>();
                qdTheoNV[q.MaNV].Add(q);
            }
            // Khoản phát sinh trong kỳ (thưởng/phạt/truy thu) — không gắn chấm công.
            // TenKhoan LEFT JOIN: khoản không có trong danh mục vẫn hiện được tên (lấy mã khoản).
            var tTuNhan = db.ExecQuery_ReturnTable(
                "SELECT p.MaNV, p.MaKhoan, TenKhoan = ISNULL(k.TenKhoan, p.MaKhoan), Loai = ISNULL(k.Loai, 'PC'), ChiuThue = ISNULL(k.ChiuThue, 1), p.SoTien " +
                "FROM dbo.S13T_KhoanPhatSinh p LEFT JOIN dbo.S13T_KhoanLuong k ON k.MaKhoan = p.MaKhoan " +
                "WHERE p.Nam = @Nam AND p.Thang = @Thang ORDER BY p.MaNV, p.ID",
                "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang);
            // The period's one-off items grouped by employee. Items missing from the catalog
            // default to Loai 'PC' and ChiuThue 1.
            var tucNhanTheoNV = new Dictionary<string, List<DataRow>>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow r in tTuNhan.Rows)
            {
                string m = CoreCols.GetString("MaNV", r);
                if (!tucNhanTheoNV.ContainsKey(m)) tucNhanTheoNV[m] = new List<DataRow>();
                tucNhanTheoNV[m].Add(r);
            }

            var ds = new List<DauVaoLuong>();
            foreach (DataRow r in tHoSo.Rows)
            {
                // Starts from the profile values. ApMocLuong may later replace salary, insurance
                // and the 10% withholding flag.
                var v = new DauVaoLuong
                {
                    MaNV = CoreCols.GetString("MaNV", r),
                    LuongCoBan = CoreCols.GetDouble("LuongCoBan", r),
                    LuongDongBH = CoreCols.GetDouble("LuongDongBH", r),
                    CoDongBH = CoreCols.GetBool("CoDongBH", r),
                    SoNguoiPhuThuoc = CoreCols.GetInt("SoNguoiPhuThuoc", r),
                    KhauTruThue10 = CoreCols.GetBool("KhauTruThue10", r),
                    CongChuan = chuanKy,
                    CongHuongLuong = CoreCols.GetDouble("CongHuongLuong", r),
                    KhauTruKhac = CoreCols.GetDouble("KhauTruKhac", r),
                };

                CongThang congNV;
                // Không có chi tiết chấm công thì đọc từ các ô ngày của bảng công
                if (!bangCongChiTiet.TryGetValue(v.MaNV, out congNV)) congNV = ChamCongService.TuCacO(r, nam, thang, gioCongNgay);
                // cng[d] holds day d's paid workdays for this employee, and both allocation steps
                // below share it.
                double[] cng = CongTungNgay(congNV, soNgay, kyHieu);

                List<HopDongInfo> dsHd;
                List<QuyetDinhSuKien> dsQd;
                hdTheoNV.TryGetValue(v.MaNV, out dsHd);
                qdTheoNV.TryGetValue(v.MaNV, out dsQd);
                // With no contracts and no decisions, the profile salary stays and Doan remains
                // empty.
                if ((dsHd != null && dsHd.Count > 0) || (dsQd != null && dsQd.Count > 0))
                    ApMocLuong(v, dsHd, dsQd, dau, cng);

                // Khoản phát sinh trong kỳ gộp vào danh sách khoản của bảng lương
                List<DataRow> ts;
                // One-off items are added before the assigned items and are never prorated by
                // workdays, because TheoCong is false and CongApDung is left unset.
                if (tucNhanTheoNV.TryGetValue(v.MaNV, out ts))
                    foreach (DataRow t in ts)
                        v.Khoan.Add(new KhoanLuongNV
                        {
                            MaKhoan = CoreCols.GetString("MaKhoan", t), TenKhoan = CoreCols.GetString("TenKhoan", t),
                            Loai = CoreCols.GetString("Loai", t), TheoCong = false,
                            ChiuThue = CoreCols.GetBool("ChiuThue", t), SoTien = CoreCols.GetDouble("SoTien", t),
                        });

                // Khoản lương gán cho nhân viên — phân bổ theo ngày hiệu lực, mỗi mã khoản xét riêng
                List<DataRow> kh;
                // Each item code is allocated on its own. Overlapping rows of the same code
                // compete day by day, while rows of different codes all apply.
                if (dongTheoNV.TryGetValue(v.MaNV, out kh))
                    foreach (var nhom in kh.GroupBy(x => CoreCols.GetString("MaKhoan", x), StringComparer.OrdinalIgnoreCase))
                        ApKhoan(v, nhom.ToList(), dau, cng);
                ds.Add(v);
            }
            return ds;
        }

        /// <summary>Công hưởng lương từng ngày của một nhân viên, đọc từ các ô ngày của dòng bảng công.</summary>
        public static double[] CongTungNgay(DataRow bangCong, int soNgay, IDictionary<string, double> kyHieu)
        {
            // Reads Nam and Thang from the row when those columns exist and uses fixed values
            // otherwise. It then delegates to the CongThang overload.
            return CongTungNgay(ChamCongService.TuCacO(bangCong, bangCong.Table.Columns.Contains("Nam") ? CoreCols.GetInt("Nam", bangCong) : 2000,
                bangCong.Table.Columns.Contains("Thang") ? CoreCols.GetInt("Thang", bangCong) : 1, NhanSuThamSo.GioCongNgay), soNgay, kyHieu);
        }

        /// <summary>
        /// Converts each day's attendance entry into paid workdays through the symbol map.
        /// </summary>
        public static double[] CongTungNgay(CongThang cong, int soNgay, IDictionary<string, double> kyHieu)
        {
            // Has length soNgay+1 with index 0 unused, so day d is at cng[d]. ApMocLuong and
            // ApKhoan recover the day count as Length-1.
            var cng = new double[soNgay + 1];
            for (int d = 1; d <= soNgay && d <= 31; d++)
                cng[d] = ChamCongService.CongHuongLuongNgay(cong[d], kyHieu);
            return cng;
        }

        /// <summary>Áp lương theo hợp đồng (không có quyết định).</summary>
        public static void ApHopDong(DauVaoLuong v, List<HopDongInfo> dsHD, DateTime dau, double[] congNgay)
            => ApMocLuong(v, dsHD, null, dau, congNgay);

        /// <summary>Xác định lương tại từng ngày từ hợp đồng và quyết định, tách đoạn lương khi nguồn lương
        /// đổi và lương cơ bản khác. Lương cuối kỳ lấy theo ngày cuối cùng của kỳ.</summary>
        public static void ApMocLuong(DauVaoLuong v, List<HopDongInfo> dsHD, List<QuyetDinhSuKien> dsQD, DateTime dau, double[] congNgay)
        {
            // Works on a copy of the profile values taken before anything is overwritten, so every
            // day uses the same profile fallback.
            int soNgay = congNgay.Length - 1;
            double cbHs = v.LuongCoBan, dbHs = v.LuongDongBH;
            dsHD = dsHD ?? new List<HopDongInfo>();
            dsQD = dsQD ?? new List<QuyetDinhSuKien>();
            HopDongInfo hdCuoi = null;
            MocLuong moCuoi = null;
            bool cuaDoi = false;
            string nguonND = null;
            DoanLuong doan = null;
            v.Doan.Clear();
            // For each day, asks QuyetDinhService for the salary in force, sums workdays into the
            // current segment and remembers the last day's salary and the last contract found.
            for (int d = 1; d <= soNgay; d++)
            {
                var ngay = dau.AddDays(d - 1);
                // Lương áp dụng tại ngày đang xét
                var mt = QuyetDinhService.LuongTaiNgay(dsHD, dsQD, ngay, cbHs, dbHs);
                // Đổi nguồn lương: chỉ mở đoạn mới khi lương cơ bản thực sự khác
                if (doan == null || mt.Nguon != nguonND)
                {
                    // A new segment starts only if the base salary differs by at least 0.5. For
                    // example, days 1–14 from "HS" at 10,000,000 and days 15–30 from a contract at
                    // 12,000,000 give two segments. A change of source at the same amount keeps
                    // one segment.
                    if (doan == null || Math.Abs(doan.LuongCoBan - mt.LuongCoBan) >= 0.5)
                    {
                        doan = new DoanLuong { LuongCoBan = mt.LuongCoBan };
                        v.Doan.Add(doan);
                    }
                    nguonND = mt.Nguon;
                }
                // doan is never null here, because the first day always creates a segment.
                doan.CongHuongLuong += congNgay[d];
                moCuoi = mt;
                // Becomes true once any day's source is not "HS". It can only be true after at
                // least one day has run, so moCuoi is set when it is read below.
                cuaDoi |= mt.Nguon != "HS";

                var hd = HopDongService.TaiNgay(dsHD, ngay);
                // Days without a contract do not clear hdCuoi, so it holds the last contract in
                // force on any day of the period.
                if (hd != null) hdCuoi = hd;
            }
            // If every day came from the profile, the segments are discarded and the profile
            // values stand.
            if (!cuaDoi) { v.Doan.Clear(); return; }   // giữ lương theo hồ sơ
            v.LuongCoBan = moCuoi.LuongCoBan;
            v.LuongDongBH = moCuoi.LuongDongBH;
            // Đóng BH và khấu trừ thuế 10% theo hợp đồng hiệu lực cuối cùng trong kỳ
            if (hdCuoi != null) { v.CoDongBH = hdCuoi.CoDongBH; v.KhauTruThue10 = hdCuoi.KhauTruThue10; }
            // A single segment adds nothing beyond LuongCoBan, so it is dropped. Segments are kept
            // only when the salary actually changed within the period.
            if (v.Doan.Count == 1) v.Doan.Clear();
        }

        /// <summary>Phân bổ các dòng của một khoản lương theo ngày hiệu lực và công hưởng lương.</summary>
        public static void ApKhoan(DauVaoLuong v, List<DataRow> dong, DateTime dau, double[] congNgay)
        {
            int soNgay = congNgay.Length - 1;
            // Mỗi ngày chọn dòng còn hiệu lực có ngày bắt đầu muộn nhất
            int[] chon = new int[soNgay + 1];
            // For each day, finds the index of the row in effect. It stays -1 when no row covers
            // the day.
            for (int d = 1; d <= soNgay; d++)
            {
                var ngay = dau.AddDays(d - 1);
                chon[d] = -1;
                DateTime tuDaChon = DateTime.MinValue;
                for (int h = 0; h < dong.Count; h++)
                {
                    var tu = NhanSuRepository.NgayGiaTri(dong[h], "TuNgay");
                    var den = NhanSuRepository.NgayGiaTri(dong[h], "DenNgay");
                    // A row is skipped for a day if it starts after that day or ended before it.
                    // Dates are compared without time.
                    if ((tu.HasValue && tu.Value.Date > ngay) || (den.HasValue && den.Value.Date < ngay)) continue;
                    // A missing TuNgay counts as the earliest possible date, so any dated row in
                    // effect beats it.
                    DateTime tuH = tu.HasValue ? tu.Value.Date : DateTime.MinValue;
                    // Because of the >=, a tie on start date goes to the later row in query order.
                    // For example, two rows both from day 1 pick the one with the higher
                    // TuNgay/RowID position.
                    if (chon[d] < 0 || tuH >= tuDaChon) { chon[d] = h; tuDaChon = tuH; }   // bằng nhau giữ dòng khai sau
                }
            }
            // Emits one item per row that won at least one day, with the workdays summed over the
            // days it won. Rows that never win are dropped.
            for (int h = 0; h < dong.Count; h++)
            {
                int soNgayTrung = 0; double congTrung = 0;
                for (int d = 1; d <= soNgay; d++)
                    if (chon[d] == h) { soNgayTrung++; congTrung += congNgay[d]; }
                if (soNgayTrung == 0) continue;
                var dr = dong[h];
                // Example: in a 30-day month, row A is open from before the period and row B
                // starts on day 16. A gets CongApDung equal to the sum of cng[1..15], and B gets
                // the sum of cng[16..30].
                v.Khoan.Add(new KhoanLuongNV
                {
                    MaKhoan = CoreCols.GetString("MaKhoan", dr),
                    TenKhoan = CoreCols.GetString("TenKhoan", dr),
                    Loai = CoreCols.GetString("Loai", dr),
                    TheoCong = CoreCols.GetBool("TheoCong", dr),
                    ChiuThue = CoreCols.GetBool("ChiuThue", dr),
                    SoTien = CoreCols.GetDouble("SoTien", dr),
                    // Áp dụng trọn kỳ thì không ghi công áp dụng riêng
                    CongApDung = (soNgayTrung != soNgay) ? (double?)Math.Round(congTrung, 2) : null,
                });
            }
        }

        // ----- GHI -----

        public static int TinhVaLuu(DbExecutor db, int nam, int thang, string nguoiDung)
        {
            // Khóa kỳ trong giao dịch để không có hai người cùng tính lương một kỳ
            object khoa = db.ExecQuery_Scalar(@"DECLARE @r INT;
EXEC @r = sp_getapplock @Resource = @Res, @LockMode = 'Exclusive', @LockOwner = 'Transaction', @LockTimeout = 0;
SELECT @r;", "@Res", SqlDbType.NVarChar, "S13_TinhLuong_" + (nam * 100 + thang));
            // The lock is exclusive and owned by the transaction, with a timeout of 0. It fails
            // immediately with a negative result if another session holds it, and otherwise is
            // held until the caller's transaction ends.
            if (Fields.ToInt(khoa, 0) < 0)
                throw new InvalidOperationException("Đang có người khác tính lương kỳ " + thang + "/" + nam + ", thử lại sau.");

            // Status 2 marks a locked period, so recomputing is refused.
            if (ChamCongRepository.TrangThaiKy(db, nam, thang) == 2)
                throw new InvalidOperationException("Kỳ " + thang + "/" + nam + " đã chốt lương, mở chốt trước khi tính lại.");

            var thamSo = ThamSoLuong.TuHeThong(BieuThue(db, nam, thang));
            if (thamSo.BieuThue.Count == 0)
                throw new InvalidOperationException("Chưa khai báo biểu thuế TNCN áp dụng cho kỳ " + thang + "/" + nam + ".");

            // Inputs are loaded before the delete below, so existing KhauTruKhac values carry over
            // into the recomputation.
            var ds = LoadDauVao(db, nam, thang);
            if (ds.Count == 0)
                throw new InvalidOperationException("Kỳ " + thang + "/" + nam + " chưa có bảng công đã lưu.");

            // Detail rows are removed before the header rows for the same period.
            db.ExecNonQuery(
                "DELETE FROM dbo.S13T_BangLuongChiTiet WHERE Nam = @Nam AND Thang = @Thang; " +
                "DELETE FROM dbo.S13T_BangLuong WHERE Nam = @Nam AND Thang = @Thang",
                "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang);
            // Each employee's result is computed from the shared parameters and written
            // immediately.
            foreach (var v in ds)
                Ghi(db, nam, thang, TinhLuongService.Tinh(v, thamSo), nguoiDung);
            // Returns the number of employees written.
            return ds.Count;
        }

        /// <summary>
        /// Writes one payroll header row plus one detail row per entry in kq.ChiTiet. NgayTinh
        /// takes the server time.
        /// </summary>
        private static void Ghi(DbExecutor db, int nam, int thang, KetQuaLuong kq, string nguoiDung)
        {
            db.ExecNonQuery(
                "INSERT INTO dbo.S13T_BangLuong (Nam, Thang, MaNV, LuongCoBan, LuongDongBH, CongChuan, CongHuongLuong, LuongTheoCong, TongPhuCap, " +
                "PhuCapMienThue, ThuNhapChiuThue, BHXH, BHYT, BHTN, TongBH, BHXH_CT, BHYT_CT, BHTN_CT, GiamTruBanThan, SoNguoiPhuThuoc, " +
                "GiamTruPhuThuoc, ThuNhapTinhThue, ThueTNCN, KhauTruThue10, KhauTruCoDinh, KhauTruKhac, ThucLinh, NguoiTinh, NgayTinh) " +
                "VALUES (@Nam, @Thang, @MaNV, @LCB, @LDBH, @CC, @CHL, @LTC, @PC, @PCMT, @TNCT, @BHXH, @BHYT, @BHTN, @TongBH, @BHXHCT, @BHYTCT, @BHTNCT, " +
                "@GTBT, @NPT, @GTPT, @TNTT, @Thue, @KT10, @KTCD, @KTK, @TL, @Nguoi, GETDATE())",
                "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang,
                "@MaNV", SqlDbType.NVarChar, kq.MaNV,
                "@LCB", SqlDbType.Float, kq.LuongCoBan, "@LDBH", SqlDbType.Float, kq.LuongDongBH,
                "@CC", SqlDbType.Float, kq.CongChuan, "@CHL", SqlDbType.Float, kq.CongHuongLuong,
                "@LTC", SqlDbType.Float, kq.LuongTheoCong, "@PC", SqlDbType.Float, kq.TongPhuCap,
                "@PCMT", SqlDbType.Float, kq.PhuCapMienThue, "@TNCT", SqlDbType.Float, kq.ThuNhapChiuThue,
                "@BHXH", SqlDbType.Float, kq.BHXH, "@BHYT", SqlDbType.Float, kq.BHYT, "@BHTN", SqlDbType.Float, kq.BHTN,
                "@TongBH", SqlDbType.Float, kq.TongBH,
                "@BHXHCT", SqlDbType.Float, kq.BHXH_CT, "@BHYTCT", SqlDbType.Float, kq.BHYT_CT, "@BHTNCT", SqlDbType.Float, kq.BHTN_CT,
                "@GTBT", SqlDbType.Float, kq.GiamTruBanThan, "@NPT", SqlDbType.Int, kq.SoNguoiPhuThuoc,
                "@GTPT", SqlDbType.Float, kq.GiamTruPhuThuoc, "@TNTT", SqlDbType.Float, kq.ThuNhapTinhThue,
                "@Thue", SqlDbType.Float, kq.ThueTNCN, "@KT10", SqlDbType.Bit, kq.KhauTruThue10,
                "@KTCD", SqlDbType.Float, kq.KhauTruCoDinh, "@KTK", SqlDbType.Float, kq.KhauTruKhac,
                "@TL", SqlDbType.Float, kq.ThucLinh, "@Nguoi", SqlDbType.NVarChar, nguoiDung);

            foreach (KhoanLuongNV kh in kq.ChiTiet)
            {
                // The detail amount is SoTienKy, not SoTien, and a null TenKhoan is stored as
                // NULL.
                db.ExecNonQuery(
                    "INSERT INTO dbo.S13T_BangLuongChiTiet (Nam, Thang, MaNV, MaKhoan, TenKhoan, Loai, SoTien, ChiuThue) " +
                    "VALUES (@Nam, @Thang, @MaNV, @MaKhoan, @TenKhoan, @Loai, @SoTien, @ChiuThue)",
                    "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang,
                    "@MaNV", SqlDbType.NVarChar, kq.MaNV,
                    "@MaKhoan", SqlDbType.NVarChar, kh.MaKhoan,
                    "@TenKhoan", SqlDbType.NVarChar, (object)kh.TenKhoan ?? DBNull.Value,
                    "@Loai", SqlDbType.NVarChar, kh.Loai,
                    "@SoTien", SqlDbType.Float, kh.SoTienKy,
                    "@ChiuThue", SqlDbType.Bit, kh.ChiuThue);
            }
        }

        // ----- ĐỌC KẾT QUẢ + CHỐT -----

        /// <summary>Bảng lương của kỳ kèm tên nhân viên và bộ phận.</summary>
        public static DataTable LoadBangLuong(int nam, int thang)
        {
            // Runs on the static Db helper outside any caller transaction. The left joins keep
            // payroll rows even when there is no matching name or department, and TongBH_CT is
            // summed in the query.
            return Db.QueryReturnTable(
                "SELECT l.MaNV, TenNV = k.TenKH_V, TenBoPhan = bp.TenBoPhan_V, l.LuongCoBan, l.CongChuan, l.CongHuongLuong, l.LuongTheoCong, " +
                "l.TongPhuCap, l.PhuCapMienThue, l.ThuNhapChiuThue, l.LuongDongBH, l.BHXH, l.BHYT, l.BHTN, l.TongBH, " +
                "l.GiamTruBanThan, l.SoNguoiPhuThuoc, l.GiamTruPhuThuoc, l.ThuNhapTinhThue, l.ThueTNCN, l.KhauTruThue10, " +
                "l.KhauTruCoDinh, l.KhauTruKhac, l.ThucLinh, l.BHXH_CT, l.BHYT_CT, l.BHTN_CT, " +
                "TongBH_CT = l.BHXH_CT + l.BHYT_CT + l.BHTN_CT, l.GhiChu, l.NguoiTinh, l.NgayTinh " +
                "FROM dbo.S13T_BangLuong l LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = l.MaNV " +
                "LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = k.MaBoPhan " +
                "WHERE l.Nam = @Nam AND l.Thang = @Thang ORDER BY k.MaBoPhan, l.MaNV",
                "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang);
        }

        /// <summary>
        /// Returns the stored detail lines of one employee and period, with KT rows last. A null
        /// maNV is sent as an empty string.
        /// </summary>
        public static DataTable LoadChiTiet(int nam, int thang, string maNV)
        {
            return Db.QueryReturnTable(
                "SELECT MaKhoan, TenKhoan, Loai, SoTien, ChiuThue FROM dbo.S13T_BangLuongChiTiet " +
                "WHERE Nam = @Nam AND Thang = @Thang AND MaNV = @MaNV " +
                // Khoản cộng trước, khoản trừ (KT) sau
                "ORDER BY CASE WHEN Loai = 'KT' THEN 1 ELSE 0 END, MaKhoan",
                "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang, "@MaNV", SqlDbType.NVarChar, maNV ?? "");
        }

        /// <summary>
        /// Saves edited other deductions and notes, and returns the number of rows sent. It is
        /// refused when the period is locked.
        /// </summary>
        public static int LuuKhauTruKhac(DbExecutor db, int nam, int thang, DataTable bang)
        {
            if (ChamCongRepository.TrangThaiKy(db, nam, thang) == 2)
                throw new InvalidOperationException("Kỳ " + thang + "/" + nam + " đã chốt lương.");
            int n = 0;
            foreach (DataRow r in bang.Rows)
            {
                // Only rows the grid marked as Modified are written, and unchanged and added rows
                // are ignored.
                if (r.RowState != DataRowState.Modified) continue;
                // Recomputes ThucLinh in SQL, rounded to whole units. For example, 10,000,000 +
                // 1,000,000 − 1,050,000 − 0 − 0 − 200,000 gives 9,750,000. Negative deductions are
                // clamped to 0, and blank notes become NULL.
                db.ExecNonQuery(
                    "UPDATE dbo.S13T_BangLuong SET KhauTruKhac = @KTK, GhiChu = @GhiChu, " +
                    "ThucLinh = ROUND(LuongTheoCong + TongPhuCap - TongBH - ThueTNCN - KhauTruCoDinh - @KTK, 0) " +
                    "WHERE Nam = @Nam AND Thang = @Thang AND MaNV = @MaNV",
                    "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang,
                    "@MaNV", SqlDbType.NVarChar, CoreCols.GetString("MaNV", r),
                    "@KTK", SqlDbType.Float, Math.Max(0, CoreCols.GetDouble("KhauTruKhac", r)),
                    "@GhiChu", SqlDbType.NVarChar, string.IsNullOrWhiteSpace(CoreCols.GetString("GhiChu", r))
                        ? (object)DBNull.Value : CoreCols.GetString("GhiChu", r).Trim());
                n++;
            }
            return n;
        }

        /// <summary>Chốt hoặc mở chốt lương của kỳ; ghi người khóa và thời điểm khóa.</summary>
        public static void DatChot(int nam, int thang, bool chot, string nguoiDung)
        {
            // Reading the status, checking and writing all happen inside one Db.ExecTran
            // transaction.
            Db.ExecTran(db =>
            {
                int tt = ChamCongRepository.TrangThaiKy(db, nam, thang);
                if (chot)
                {
                    // Locking requires at least one payroll row for the period. Locking a period
                    // that is already locked does nothing.
                    int n = Fields.ToInt(db.ExecQuery_Scalar(
                        "SELECT COUNT(*) FROM dbo.S13T_BangLuong WHERE Nam = @Nam AND Thang = @Thang", "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang), 0);
                    if (n == 0) throw new InvalidOperationException("Kỳ " + thang + "/" + nam + " chưa tính lương.");
                    if (tt == 2) return;
                }
                else
                {
                    // Unlocking a period that is not locked does nothing.
                    if (tt != 2) return;
                    // Đợt chi đã ghi sổ thì mở chốt lương sẽ làm số đã chi không còn khớp bảng lương
                    if (ChiTraRepository.CoChiLuong(db, nam, thang))
                        throw new InvalidOperationException("Kỳ " + thang + "/" + nam + " đã có đợt chi lương. Xóa các đợt chi lương của kỳ trước khi mở chốt.");
                }
                // Updates the period row if it exists and otherwise inserts one. The status is 2
                // for locked and 1 for unlocked. CongChuan is only used on insert, where it is the
                // calendar-derived value because no period row exists yet.
                db.ExecNonQuery(
                    "IF EXISTS (SELECT 1 FROM dbo.S13T_KyCong WHERE Nam = @Nam AND Thang = @Thang) " +
                    "UPDATE dbo.S13T_KyCong SET TrangThai = @TT, NguoiKhoa = @Nguoi, NgayKhoa = GETDATE() WHERE Nam = @Nam AND Thang = @Thang " +
                    "ELSE INSERT INTO dbo.S13T_KyCong (Nam, Thang, CongChuan, TrangThai, NguoiKhoa, NgayKhoa) " +
                    "VALUES (@Nam, @Thang, @CC, @TT, @Nguoi, GETDATE())",
                    "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang,
                    "@TT", SqlDbType.TinyInt, chot ? 2 : 1, "@CC", SqlDbType.Float, CongChuan(db, nam, thang),
                    "@Nguoi", SqlDbType.NVarChar, nguoiDung);
            }, null);
        }
    }
}
