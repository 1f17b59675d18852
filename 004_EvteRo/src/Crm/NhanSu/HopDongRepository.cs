/*
 * Reads and maintains labor contracts, their salary items, contract types and the print data for a
 * contract. Contracts move between statuses 1 (what Save inserts and the only status that can be
 * edited or terminated), 3 (terminated) and 9 (cancelled). Every write path (Save, ChamDut, Huy,
 * TaoTuHoSo) runs its statements through the caller's DbExecutor and ends the same way.
 * DongBoKhoanLuong rebuilds the contract's rows in S13T_NhanVienKhoanLuong, then DongBoHoSo
 * recomputes the employee's personnel record from all counted contracts and decisions. Before any
 * change to dates or amounts, ChanKyChot refuses it if the affected days overlap a payroll period
 * with TrangThai 2.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using NLog;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Truy cập dữ liệu hợp đồng lao động. Một hợp đồng = một dòng S13T_HopDongLD, khoản lương nằm ở
    /// bảng con S13T_HopDongLD_KhoanLuong và được đồng bộ sang S13T_NhanVienKhoanLuong (HopDongID)
    /// để bảng lương dùng.
    /// </summary>
    public static class HopDongRepository
    {
        /// <summary>
        /// Used only by TienChu, to log a failed amount-to-words conversion instead of failing the
        /// print.
        /// </summary>
        static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Name of the system parameter read by NhacHetHanTruoc; 30 is passed as its fallback and
        /// negative values are raised to 0.
        /// </summary>
        public const string ThamSoNhacHetHan = "NS_NhacHetHanHD";
        /// <summary>
        /// Name of the system parameter holding the contract number prefix; SoHopDongMoi passes it
        /// to SoMoi with "HĐ" as the fallback.
        /// </summary>
        public const string ThamSoTienTo = "NS_TienToSoHopDong";

        /// <summary>Số ngày nhắc trước khi hợp đồng hết hạn (không âm).</summary>
        public static int NhacHetHanTruoc => Math.Max(0, ThamSoHeThong.GetInt(ThamSoNhacHetHan, 30));

        /// <summary>
        /// Returns every row of S13T_LoaiHopDong, including those with SuDung false, keyed by
        /// trimmed MaLoai and compared case-insensitively. Two codes that differ only by case or
        /// padding would make ToDictionary throw ArgumentException. Lookups elsewhere use
        /// HopDongInfo.MaLoai, which TuDong also trims, so "HDLD " and "hdld" find the same entry.
        /// </summary>
        public static Dictionary<string, LoaiHopDongInfo> LoadLoai(DbExecutor db = null)
        {
            // A null db lets callers such as KiemTra read without an executor; both branches must
            // keep the same column list, because the mapping below reads those columns by name.
            DataTable dt = db == null
                ? Db.QueryReturnTable(@"SELECT MaLoai, TenLoai, LaHDLD, LaThuViec, CoThoiHan, DonViThoiHan, ThoiHanMacDinh, ThoiHanToiDa,
    MacDinhDongBH, MacDinhKhauTru10, MauWord, SuDung FROM dbo.S13T_LoaiHopDong")
                : db.ExecQuery_ReturnTable(@"SELECT MaLoai, TenLoai, LaHDLD, LaThuViec, CoThoiHan, DonViThoiHan, ThoiHanMacDinh, ThoiHanToiDa,
    MacDinhDongBH, MacDinhKhauTru10, MauWord, SuDung FROM dbo.S13T_LoaiHopDong");
            return dt.Rows.Cast<DataRow>().Select(r => new LoaiHopDongInfo
            {
                MaLoai = CoreCols.GetString("MaLoai", r).Trim(),
                TenLoai = CoreCols.GetString("TenLoai", r),
                LaHDLD = CoreCols.GetBool("LaHDLD", r),
                LaThuViec = CoreCols.GetBool("LaThuViec", r),
                CoThoiHan = CoreCols.GetBool("CoThoiHan", r),
                DonViThoiHan = CoreCols.GetString("DonViThoiHan", r),
                ThoiHanMacDinh = CoreCols.GetInt("ThoiHanMacDinh", r),
                ThoiHanToiDa = CoreCols.GetInt("ThoiHanToiDa", r),
                MacDinhDongBH = CoreCols.GetBool("MacDinhDongBH", r),
                MacDinhKhauTru10 = CoreCols.GetBool("MacDinhKhauTru10", r),
                MauWord = CoreCols.GetString("MauWord", r),
                SuDung = CoreCols.GetBool("SuDung", r),
            }).ToDictionary(x => x.MaLoai, x => x, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Một hợp đồng theo ID, kèm tên nhân viên và số hợp đồng trước.</summary>
        public static DataTable LoadHopDong(string id)
        {
            // A null or non-numeric id leaves rid at 0, so the query runs with ID = 0 instead of
            // throwing.
            long.TryParse(id ?? "", out long rid);
            // LEFT JOINs keep the contract row even when the employee or the previous contract is
            // missing; TenNV and HopDongTruoc then come back NULL.
            return Db.QueryReturnTable(@"SELECT h.*, TenNV = k.TenKH_V, HopDongTruoc = tr.SoHopDong
FROM dbo.S13T_HopDongLD h
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = h.MaNV
    LEFT JOIN dbo.S13T_HopDongLD tr ON tr.ID = h.HopDongTruocID
WHERE h.ID = @ID",
                "@ID", SqlDbType.BigInt, rid);
        }

        /// <summary>
        /// Returns one contract's items with their catalog data and display texts; DuLieuIn uses
        /// this table for the print totals, the item list and the KhoanLuong table.
        /// </summary>
        public static DataTable LoadKhoanLuong(long id)
        {
            // Sort order: non-deduction items first (any Loai other than KT, including items
            // missing from the catalog), then catalog STT with a missing STT treated as 9999, then
            // code. For example, PC with STT 2, an unknown code and KT with STT 1 come out as PC,
            // unknown, KT.
            return Db.QueryReturnTable(@"SELECT n.RowID, n.HopDongID, n.MaKhoan, k.TenKhoan, k.Loai,
    TenLoai = CASE WHEN k.Loai = 'KT' THEN N'Khấu trừ' WHEN k.Loai = 'PC' THEN N'Phụ cấp' ELSE NULL END,
    k.TheoCong, k.ChiuThue,
    TheoCongText = CASE WHEN k.TheoCong = 1 THEN N'✓' ELSE N'—' END,
    ChiuThueText = CASE WHEN k.ChiuThue = 1 THEN N'✓' ELSE N'—' END,
    n.SoTien, n.GhiChu
FROM dbo.S13T_HopDongLD_KhoanLuong n
    LEFT JOIN dbo.S13T_KhoanLuong k ON k.MaKhoan = n.MaKhoan
WHERE n.HopDongID = @ID
ORDER BY CASE WHEN k.Loai = 'KT' THEN 1 ELSE 0 END, ISNULL(k.STT, 9999), n.MaKhoan",
                "@ID", SqlDbType.BigInt, id);
        }

        /// <summary>Lịch sử của nhân viên gồm hợp đồng + quyết định trên cùng một timeline.</summary>
        public static DataTable LoadLichSu(string maNV)
        {
            // Merges contracts and decisions into one timeline by column position. A decision's
            // SoQD lands in SoHopDong, NgayHetHieuLuc in NgayHetHan, and NgayKetThuc is NULL. For
            // contracts, statuses 9 and 3 win; otherwise the text comes from the dates, using
            // NgayKetThuc before NgayHetHan. A contract whose NgayKetThuc was yesterday shows as
            // ended even if NgayHetHan is later. A decision shows a salary only for types with
            // DoiLuong. It shows a position only for types with DoiChucVu, or for KL decisions
            // with HinhThucKL CC. Rows sort newest effective date first.
            return Db.QueryReturnTable(@"SELECT VanBan = N'HĐ', h.ID, h.SoHopDong, h.MaLoai, TenLoai = l.TenLoai, h.NgayHieuLuc, h.NgayHetHan, h.NgayKetThuc,
    LuongCoBan = CONVERT(FLOAT, h.LuongCoBan), h.ChucVu, TrangThai = CONVERT(INT, h.TrangThai),
    TenTrangThai = CASE h.TrangThai WHEN 9 THEN N'Đã hủy' WHEN 3 THEN N'Đã chấm dứt'
        ELSE CASE WHEN h.NgayHieuLuc > CONVERT(DATE, GETDATE()) THEN N'Chưa hiệu lực'
            WHEN ISNULL(h.NgayKetThuc, h.NgayHetHan) IS NULL OR ISNULL(h.NgayKetThuc, h.NgayHetHan) >= CONVERT(DATE, GETDATE()) THEN N'Đang hiệu lực'
            ELSE N'Đã kết thúc' END END
FROM dbo.S13T_HopDongLD h
    LEFT JOIN dbo.S13T_LoaiHopDong l ON l.MaLoai = h.MaLoai
WHERE h.MaNV = @MaNV
UNION ALL
SELECT VanBan = N'QĐ', q.ID, q.SoQD, q.MaLoai, TenLoai = l.TenLoai, q.NgayHieuLuc, q.NgayHetHieuLuc, NULL,
    LuongCoBan = CASE WHEN l.DoiLuong = 1 THEN n.LuongCoBanMoi END,
    ChucVu = CASE WHEN l.DoiChucVu = 1 OR (q.MaLoai = N'KL' AND q.HinhThucKL = N'CC') THEN n.ChucVuMoi END,
    TrangThai = CONVERT(INT, q.TrangThai),
    TenTrangThai = CASE q.TrangThai WHEN 0 THEN N'Nháp' WHEN 9 THEN N'Đã hủy' ELSE N'Đã ban hành' END
FROM dbo.S13T_QuyetDinh q
    INNER JOIN dbo.S13T_QuyetDinh_NhanVien n ON n.QuyetDinhID = q.ID
    LEFT JOIN dbo.S13T_LoaiQuyetDinh l ON l.MaLoai = q.MaLoai
WHERE n.MaNV = @MaNV
ORDER BY NgayHieuLuc DESC, VanBan, ID DESC",
                "@MaNV", SqlDbType.NVarChar, maNV ?? "");
        }

        /// <summary>Số hợp đồng chưa hủy của nhân viên.</summary>
        public static int SoHopDongCuaNV(string maNV)
        {
            // Counts every contract of the employee except status 9, so terminated contracts
            // count; a null code is sent as an empty string.
            return Db.QueryScalar<int>(
                "SELECT COUNT(*) FROM dbo.S13T_HopDongLD WHERE MaNV = @MaNV AND TrangThai <> 9",
                "@MaNV", maNV ?? "");
        }

        /// <summary>Mọi hợp đồng của một nhân viên — cho kiểm tra chồng chéo.</summary>
        public static List<HopDongInfo> DanhSachCuaNV(DbExecutor db, string maNV)
        {
            // Returns all contracts of the employee, cancelled ones included; callers filter, as
            // DongBoHoSo does with ConTinh. The column list covers what TuDong reads.
            DataTable dt = db == null
                ? Db.QueryReturnTable(@"SELECT ID, SoHopDong, MaNV, MaLoai, HopDongTruocID, NgayHieuLuc, NgayHetHan, NgayKetThuc, TrangThai, ChucVu, MaBoPhan,
    LuongCoBan, LuongDongBH, CoDongBH, KhauTruThue10
FROM dbo.S13T_HopDongLD WHERE MaNV = @MaNV", "@MaNV", SqlDbType.NVarChar, maNV ?? "")
                : db.ExecQuery_ReturnTable(@"SELECT ID, SoHopDong, MaNV, MaLoai, HopDongTruocID, NgayHieuLuc, NgayHetHan, NgayKetThuc, TrangThai, ChucVu, MaBoPhan,
    LuongCoBan, LuongDongBH, CoDongBH, KhauTruThue10
FROM dbo.S13T_HopDongLD WHERE MaNV = @MaNV", "@MaNV", SqlDbType.NVarChar, maNV ?? "");
            // Each row is mapped through TuDong, so the result carries the same defaults TuDong
            // applies.
            return dt.Rows.Cast<DataRow>().Select(TuDong).ToList();
        }

        /// <summary>
        /// Maps a row to HopDongInfo and works both on full table rows and on an editing row that
        /// may lack some columns. A missing or NULL HopDongTruocID stays null. A missing or NULL
        /// TrangThai becomes 1. A missing NgayHieuLuc becomes DateTime.MinValue. A missing MaBoPhan
        /// column gives null. The ID read here is replaced afterwards by KiemTra and Save.
        /// </summary>
        public static HopDongInfo TuDong(DataRow r) => new HopDongInfo
        {
            ID = CoreCols.GetLong("ID", r),
            SoHopDong = CoreCols.GetString("SoHopDong", r),
            MaNV = CoreCols.GetString("MaNV", r),
            MaLoai = CoreCols.GetString("MaLoai", r).Trim(),
            HopDongTruocID = r.Table.Columns.Contains("HopDongTruocID") && r["HopDongTruocID"] != DBNull.Value
                ? Convert.ToInt64(r["HopDongTruocID"]) : (long?)null,
            NgayHieuLuc = NhanSuRepository.NgayGiaTri(r, "NgayHieuLuc") ?? DateTime.MinValue,
            NgayHetHan = NhanSuRepository.NgayGiaTri(r, "NgayHetHan"),
            NgayKetThuc = NhanSuRepository.NgayGiaTri(r, "NgayKetThuc"),
            TrangThai = r.Table.Columns.Contains("TrangThai") && r["TrangThai"] != DBNull.Value
                ? Convert.ToInt32(r["TrangThai"]) : 1,
            ChucVu = CoreCols.GetString("ChucVu", r),
            MaBoPhan = r.Table.Columns.Contains("MaBoPhan") ? CoreCols.GetString("MaBoPhan", r) : null,
            LuongCoBan = CoreCols.GetDouble("LuongCoBan", r),
            LuongDongBH = CoreCols.GetDouble("LuongDongBH", r),
            CoDongBH = CoreCols.GetBool("CoDongBH", r),
            KhauTruThue10 = CoreCols.GetBool("KhauTruThue10", r),
        };

        /// <summary>
        /// Kỳ công đã chốt lương (TrangThai=2) giao với khoảng từ <paramref name="tu"/> đến
        /// <paramref name="den"/> (không có = không giới hạn). Trả về "MM/yyyy".
        /// </summary>
        public static List<string> KyChotGiao(DbExecutor db, DateTime tu, DateTime? den)
        {
            // A period qualifies when its first day is on or before den and its month end is on or
            // after tu. For tu on the 15th of a month, that month's closed period qualifies but
            // the previous month's does not. A null den becomes the largest date, so everything
            // from tu on counts. db is used directly, so it must not be null here.
            DataTable chot = db.ExecQuery_ReturnTable(@"SELECT Nam, Thang FROM dbo.S13T_KyCong
WHERE TrangThai = 2 AND DATEFROMPARTS(Nam, Thang, 1) <= @Den AND EOMONTH(DATEFROMPARTS(Nam, Thang, 1)) >= @Tu
ORDER BY Nam, Thang",
                "@Tu", SqlDbType.Date, tu.Date, "@Den", SqlDbType.Date, (den ?? new DateTime(9999, 12, 31)).Date);
            // Builds "MM/yyyy" with a zero-padded month, so Thang 3 gives a "03/" prefix; the list
            // keeps the SQL order by year then month.
            return chot.Rows.Cast<DataRow>().Select(r =>
                CoreCols.GetInt("Thang", r).ToString("00") + "/" + CoreCols.GetInt("Nam", r)).ToList();
        }

        /// <summary>
        /// Throws InvalidOperationException naming the closed periods that overlap tu..den; viec is
        /// inserted into the message so the user sees which action was refused.
        /// </summary>
        static void ChanKyChot(DbExecutor db, DateTime tu, DateTime? den, string viec)
        {
            // An empty range has no days to protect. ChamDut on a contract's last day passes tu =
            // last day + 1 and den = last day, so nothing is checked.
            if (den != null && den.Value.Date < tu.Date) return;
            List<string> ky = KyChotGiao(db, tu, den);
            if (ky.Count > 0)
            {
                throw new InvalidOperationException(
                    "Không " + viec + ": ảnh hưởng kỳ đã chốt lương " + string.Join(", ", ky) + ".");
            }
        }

        /// <summary>Kiểm tra hợp đồng đang nhập so với loại và các hợp đồng khác của nhân viên, để cảnh báo ngay lúc nhập.</summary>
        public static KetQuaKiemTraHopDong KiemTra(DataRow info)
        {
            // Lets the form warn while the user types, without an executor. Contract types and the
            // employee's contracts are read fresh on each call.
            HopDongInfo hd = TuDong(info);
            // A new row may have no ID column or a NULL ID; 0 then marks the contract as not yet
            // saved.
            hd.ID = info.Table.Columns.Contains("ID") && info["ID"] != DBNull.Value ? Convert.ToInt64(info["ID"]) : 0;
            Dictionary<string, LoaiHopDongInfo> loai = LoadLoai(null);
            // An unknown or empty MaLoai leaves lh null, and HopDongService.KiemTra receives the
            // null.
            loai.TryGetValue(hd.MaLoai ?? "", out LoaiHopDongInfo lh);
            return HopDongService.KiemTra(hd, lh, DanhSachCuaNV(null, hd.MaNV));
        }

        /// <summary>
        /// Lưu hợp đồng + khoản lương, kết thúc hợp đồng bị thay thế, rồi đồng bộ khoản lương sang
        /// S13T_NhanVienKhoanLuong (HopDongID) và cập nhật hồ sơ nhân sự.
        /// </summary>
        public static long Save(DbExecutor db, DataRow info, DataTable khoan, bool themMoi, string nguoiDung)
        {
            // Order of work: normalize and validate, lock and compare the stored row when editing,
            // then check closed periods for the edit or new contract and for any contract it
            // replaces. After that it inserts or updates the row and rewrites its items. Last, it
            // ends the replaced contract, resyncs payroll rows for both contracts and recomputes
            // the personnel record. It throws before writing anything when validation, locking or
            // a closed period refuses. It returns the contract ID.
            HopDongInfo hd = TuDong(info);
            // In edit mode info must carry a non-NULL ID, or Convert.ToInt64 throws.
            hd.ID = themMoi ? 0 : Convert.ToInt64(info["ID"]);

            Dictionary<string, LoaiHopDongInfo> loai = LoadLoai(db);
            loai.TryGetValue(hd.MaLoai ?? "", out LoaiHopDongInfo lh);
            // For a type without a term, the expiry is cleared in both hd and info, so validation,
            // the written row and the caller's row agree. An unknown type (lh null) keeps whatever
            // expiry was entered.
            if (lh != null && !lh.CoThoiHan)
            {
                hd.NgayHetHan = null;
                info["NgayHetHan"] = DBNull.Value;
            }

            // Read through the same executor as the writes that follow, so the list reflects the
            // current transaction's state.
            List<HopDongInfo> tabdo = DanhSachCuaNV(db, hd.MaNV);
            KetQuaKiemTraHopDong kt = HopDongService.KiemTra(hd, lh, tabdo);
            // All validation errors go into one exception, one per line; nothing has been written
            // yet.
            if (!kt.HopLe) throw new InvalidOperationException(string.Join(Environment.NewLine, kt.Loi));

            HopDongInfo cu = null;
            if (!themMoi)
            {
                // The update lock is taken on the stored row before its values are compared with
                // the edit. A row that has disappeared raises its own message rather than a null
                // reference.
                cu = TuDong(db.ExecQuery_ReturnTable(
                    "SELECT * FROM dbo.S13T_HopDongLD WITH (UPDLOCK) WHERE ID = @ID", "@ID", SqlDbType.BigInt, hd.ID).Rows.Cast<DataRow>().FirstOrDefault()
                    ?? throw new InvalidOperationException("Hợp đồng không còn trong dữ liệu."));
                // Terminated (3) and cancelled (9) contracts cannot be edited here.
                if (cu.TrangThai != 1) throw new InvalidOperationException("Chỉ sửa được hợp đồng đang hiệu lực.");
                // The employee is compared case-insensitively, so only a real change of employee
                // is refused.
                if (!string.Equals(cu.MaNV, hd.MaNV, StringComparison.OrdinalIgnoreCase))
                    throw new InvalidOperationException("Không đổi nhân viên của hợp đồng đã lưu.");
                // Ngày kết thúc thực tế chỉ đổi qua thao tác chấm dứt/tái ký.
                hd.NgayKetThuc = cu.NgayKetThuc;
                // Only payroll-relevant changes (see DoiPhanLuong) trigger the closed-period
                // check, so notes or workplace text can still be edited inside a closed period.
                if (DoiPhanLuong(db, cu, hd, khoan))
                {
                    // The check range spans both versions: the earlier start and the later last
                    // day. If either version has no NgayCuoi, the range is open-ended. For
                    // example, old days 1–30 and new days 10–60 check days 1–60.
                    DateTime tu = cu.NgayHieuLuc < hd.NgayHieuLuc ? cu.NgayHieuLuc : hd.NgayHieuLuc;
                    DateTime? den = cu.NgayCuoi != null && hd.NgayCuoi != null
                        ? (cu.NgayCuoi.Value > hd.NgayCuoi.Value ? cu.NgayCuoi : hd.NgayCuoi)
                        : (DateTime?)null;
                    ChanKyChot(db, tu, den, "sửa ngày / lương của hợp đồng (dùng Tái ký để đổi lương)");
                }
            }
            else
            {
                // A new contract is checked only over its own days.
                ChanKyChot(db, hd.NgayHieuLuc, hd.NgayCuoi, "lập hợp đồng");
            }

            // The contract to replace is whatever HopDongService.KiemTra reported; null means the
            // new dates end nothing.
            HopDongInfo thayThe = kt.HopDongBiThayThe;
            if (thayThe != null)
            {
                // The replaced contract will now end the day before hd starts, so its days from
                // hd.NgayHieuLuc to its old last day change hands and must not be in a closed
                // period.
                ChanKyChot(db, hd.NgayHieuLuc, thayThe.NgayCuoi, "kết thúc hợp đồng " + thayThe.SoHopDong);
                // A previous-contract link chosen by the user is kept; only an empty link is
                // filled in, and info gets the same value so the caller's row shows it.
                if (hd.HopDongTruocID == null)
                {
                    hd.HopDongTruocID = thayThe.ID;
                    info["HopDongTruocID"] = thayThe.ID;
                }
            }

            // Parameters are name, type, value triples. Text fields pass through Chuoi, so blanks
            // are stored as NULL. Negative salaries are stored as 0. The employee code is trimmed.
            // @So or @ID is appended by the branch below.
            List<object> p = new List<object>
            {
                "@MaNV", SqlDbType.NVarChar, hd.MaNV.Trim(),
                "@MaLoai", SqlDbType.NVarChar, hd.MaLoai,
                "@Truoc", SqlDbType.BigInt, hd.HopDongTruocID ?? (object)DBNull.Value,
                "@NgayKy", SqlDbType.Date, NgayHoacNull(info, "NgayKy"),
                "@HieuLuc", SqlDbType.Date, hd.NgayHieuLuc.Date,
                "@HetHan", SqlDbType.Date, hd.NgayHetHan == null ? (object)DBNull.Value : hd.NgayHetHan.Value.Date,
                "@ChucVu", SqlDbType.NVarChar, Chuoi(info, "ChucVu"),
                "@MaBoPhan", SqlDbType.NVarChar, Chuoi(info, "MaBoPhan"),
                "@NoiLamViec", SqlDbType.NVarChar, Chuoi(info, "NoiLamViec"),
                "@CongViec", SqlDbType.NVarChar, Chuoi(info, "CongViec"),
                "@ThoiGio", SqlDbType.NVarChar, Chuoi(info, "ThoiGioLamViec"),
                "@HinhThuc", SqlDbType.NVarChar, Chuoi(info, "HinhThucTraLuong"),
                "@LCB", SqlDbType.Float, Math.Max(0, hd.LuongCoBan),
                "@LDBH", SqlDbType.Float, Math.Max(0, hd.LuongDongBH),
                "@CoDongBH", SqlDbType.Bit, hd.CoDongBH,
                "@KT10", SqlDbType.Bit, hd.KhauTruThue10,
                "@DaiDien", SqlDbType.NVarChar, Chuoi(info, "DaiDienCongTy"),
                "@ChucVuDD", SqlDbType.NVarChar, Chuoi(info, "ChucVuDaiDien"),
                "@GhiChu", SqlDbType.NVarChar, Chuoi(info, "GhiChu"),
                "@Nguoi", SqlDbType.NVarChar, nguoiDung,
            };

            long id;
            if (themMoi)
            {
                // A blank number is generated from NgayKy, or from NgayHieuLuc when there is no
                // NgayKy. A typed number must not exist on any contract, cancelled ones included.
                string so = CoreCols.GetString("SoHopDong", info).Trim();
                if (string.IsNullOrEmpty(so)) so = SoHopDongMoi(db, NhanSuRepository.NgayGiaTri(info, "NgayKy") ?? hd.NgayHieuLuc);
                else if (Fields.ToInt(db.ExecQuery_Scalar(
                    "SELECT COUNT(*) FROM dbo.S13T_HopDongLD WHERE SoHopDong = @So", "@So", SqlDbType.NVarChar, so), 0) > 0)
                    throw new InvalidOperationException("Số hợp đồng " + so + " đã có.");
                p.AddRange(new object[] { "@So", SqlDbType.NVarChar, so });

                // Inserts with TrangThai 1 and reads the new identity in the same batch;
                // Fields.ToLong gives 0 if nothing comes back.
                id = Fields.ToLong(db.ExecQuery_Scalar(@"INSERT INTO dbo.S13T_HopDongLD (SoHopDong, MaNV, MaLoai, HopDongTruocID, NgayKy, NgayHieuLuc, NgayHetHan, ChucVu, MaBoPhan,
    NoiLamViec, CongViec, ThoiGioLamViec, HinhThucTraLuong, LuongCoBan, LuongDongBH, CoDongBH, KhauTruThue10,
    DaiDienCongTy, ChucVuDaiDien, TrangThai, GhiChu, NguoiTao, NgayTao)
VALUES (@So, @MaNV, @MaLoai, @Truoc, @NgayKy, @HieuLuc, @HetHan, @ChucVu, @MaBoPhan,
    @NoiLamViec, @CongViec, @ThoiGio, @HinhThuc, @LCB, @LDBH, @CoDongBH, @KT10,
    @DaiDien, @ChucVuDD, 1, @GhiChu, @Nguoi, GETDATE());
SELECT CONVERT(BIGINT, SCOPE_IDENTITY());", p.ToArray()), 0);
                // Written back so the caller's row shows the final number and status without
                // reloading.
                info["SoHopDong"] = so;
                info["TrangThai"] = 1;
            }
            else
            {
                // The UPDATE leaves SoHopDong, MaNV, TrangThai and NgayKetThuc untouched;
                // NgayKetThuc changes only through termination, cancellation or a replacing
                // contract.
                id = hd.ID;
                p.AddRange(new object[] { "@ID", SqlDbType.BigInt, id });
                db.ExecNonQuery(@"UPDATE dbo.S13T_HopDongLD
SET MaLoai = @MaLoai, HopDongTruocID = @Truoc, NgayKy = @NgayKy, NgayHieuLuc = @HieuLuc, NgayHetHan = @HetHan,
    ChucVu = @ChucVu, MaBoPhan = @MaBoPhan, NoiLamViec = @NoiLamViec, CongViec = @CongViec, ThoiGioLamViec = @ThoiGio,
    HinhThucTraLuong = @HinhThuc, LuongCoBan = @LCB, LuongDongBH = @LDBH, CoDongBH = @CoDongBH, KhauTruThue10 = @KT10,
    DaiDienCongTy = @DaiDien, ChucVuDaiDien = @ChucVuDD, GhiChu = @GhiChu, NguoiSua = @Nguoi, NgaySua = GETDATE()
WHERE ID = @ID", p.ToArray());
            }

            // Items are replaced as a whole under the contract ID; see SaveKhoanLuong for
            // duplicates.
            SaveKhoanLuong(db, id, khoan);

            // Hợp đồng bị thay thế kết thúc vào ngày trước ngày hiệu lực của hợp đồng mới.
            if (thayThe != null)
            {
                // With hd starting on the 1st of a month, the replaced contract gets NgayKetThuc
                // on the last day of the previous month. Its status stays 1.
                db.ExecNonQuery("UPDATE dbo.S13T_HopDongLD SET NgayKetThuc = @KT, NguoiSua = @Nguoi, NgaySua = GETDATE() WHERE ID = @ID",
                    "@KT", SqlDbType.Date, hd.NgayHieuLuc.Date.AddDays(-1),
                    "@Nguoi", SqlDbType.NVarChar, nguoiDung, "@ID", SqlDbType.BigInt, thayThe.ID);
                // The replaced contract's payroll rows must be rebuilt, because their DenNgay
                // comes from its NgayKetThuc.
                DongBoKhoanLuong(db, thayThe.ID);
            }

            DongBoKhoanLuong(db, id);
            // The record is recomputed last, after both contracts and all payroll rows hold their
            // final values.
            DongBoHoSo(db, hd.MaNV, nguoiDung);
            return id;
        }

        /// <summary>
        /// Có đổi phần ảnh hưởng bảng lương không: ngày hiệu lực/hết hạn, mức lương, cơ sở đóng BH,
        /// cờ đóng BH/khấu trừ, loại hợp đồng, hoặc tập hợp khoản + số tiền.
        /// </summary>
        static bool DoiPhanLuong(DbExecutor db, HopDongInfo cu, HopDongInfo moi, DataTable khoan)
        {
            // Returns true at the first payroll-relevant difference. Effective dates are compared
            // by day, and amounts with a 0.5 tolerance, so 5,000,000 vs 5,000,000.4 counts as
            // unchanged.
            if (cu.NgayHieuLuc.Date != moi.NgayHieuLuc.Date) return true;
            if (cu.NgayHetHan != moi.NgayHetHan) return true;
            if (Math.Abs(cu.LuongCoBan - moi.LuongCoBan) > 0.5) return true;
            if (Math.Abs(cu.LuongDongBH - moi.LuongDongBH) > 0.5) return true;
            if (cu.CoDongBH != moi.CoDongBH || cu.KhauTruThue10 != moi.KhauTruThue10) return true;
            if (!string.Equals(cu.MaLoai, moi.MaLoai, StringComparison.OrdinalIgnoreCase)) return true;

            // Stored items become sorted "CODE=amount" keys with the code trimmed and upper-cased
            // and the amount rounded to a whole number. For example, " pc01" with 300000.4 becomes
            // "PC01=300000". GhiChu is not compared.
            List<string> hien = db.ExecQuery_ReturnTable(
                    "SELECT MaKhoan, SoTien FROM dbo.S13T_HopDongLD_KhoanLuong WHERE HopDongID = @ID", "@ID", SqlDbType.BigInt, cu.ID).Rows.Cast<DataRow>()
                .Select(r => CoreCols.GetString("MaKhoan", r).Trim().ToUpperInvariant() + "=" + Math.Round(CoreCols.GetDouble("SoTien", r), 0))
                .OrderBy(s => s).ToList();
            // The edited items are reduced the same way through DongKhoan, so deleted rows and
            // rows with a blank code are ignored on both sides.
            List<string> moiList = DongKhoan(khoan)
                .Select(r => CoreCols.GetString("MaKhoan", r).Trim().ToUpperInvariant() + "=" + Math.Round(CoreCols.GetDouble("SoTien", r), 0))
                .OrderBy(s => s).ToList();
            // Both lists are sorted, so only the set of codes and amounts matters, not the grid
            // order; a repeated code changes the count and counts as a difference.
            return !hien.SequenceEqual(moiList);
        }

        /// <summary>
        /// Skips deleted and detached rows, because reading values from a deleted DataRow throws
        /// DeletedRowInaccessibleException. Also skips rows with a blank code. A null table yields
        /// no rows.
        /// </summary>
        static IEnumerable<DataRow> DongKhoan(DataTable khoan)
        {
            if (khoan == null) return Enumerable.Empty<DataRow>();
            return khoan.Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached)
                .Where(r => !string.IsNullOrWhiteSpace(CoreCols.GetString("MaKhoan", r)));
        }

        /// <summary>
        /// Deletes every stored item of the contract, then inserts the current rows with trimmed
        /// codes.
        /// </summary>
        static void SaveKhoanLuong(DbExecutor db, long id, DataTable khoan)
        {
            db.ExecNonQuery("DELETE FROM dbo.S13T_HopDongLD_KhoanLuong WHERE HopDongID = @ID", "@ID", SqlDbType.BigInt, id);
            HashSet<string> daCo = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow r in DongKhoan(khoan))
            {
                string ma = CoreCols.GetString("MaKhoan", r).Trim();
                // A code repeated case-insensitively throws, but earlier rows of this call are
                // already written by then; undoing them depends on the caller's transaction.
                if (!daCo.Add(ma)) throw new InvalidOperationException("Khoản " + ma + " nhập hai lần trong hợp đồng.");
                db.ExecNonQuery(@"INSERT INTO dbo.S13T_HopDongLD_KhoanLuong (HopDongID, MaKhoan, SoTien, GhiChu) VALUES (@ID, @MaKhoan, @SoTien, @GhiChu)",
                    "@ID", SqlDbType.BigInt, id, "@MaKhoan", SqlDbType.NVarChar, ma,
                    "@SoTien", SqlDbType.Float, CoreCols.GetDouble("SoTien", r), "@GhiChu", SqlDbType.NVarChar, Chuoi(r, "GhiChu"));
            }
        }

        /// <summary>
        /// Contract numbers use the NS_TienToSoHopDong prefix, or "HĐ", and the year of ngay.
        /// </summary>
        public static string SoHopDongMoi(DbExecutor db, DateTime ngay)
        {
            return SoMoi(db, "dbo.S13T_HopDongLD", "SoHopDong", ThamSoTienTo, "HĐ", ngay);
        }

        /// <summary>
        /// Số hợp đồng/quyết định kế tiếp trong năm: &lt;tiền tố&gt;/&lt;năm&gt;/&lt;STT 4 số&gt;.
        /// Khóa bằng UPDLOCK, HOLDLOCK nên hai người không lấy trùng.
        /// </summary>
        public static string SoMoi(DbExecutor db, string bang, string cot, string thamSoTienTo, string tienToMacDinh, DateTime ngay)
        {
            // The prefix is trimmed; an empty prefix gives numbers of the form year/sequence.
            string tienTo = (ThamSoHeThong.GetString(thamSoTienTo, tienToMacDinh) ?? "").Trim();
            // Prefix HĐ and year Y give dau = "HĐ/Y/".
            string dau = (string.IsNullOrEmpty(tienTo) ? "" : tienTo + "/") + ngay.Year.ToString() + "/";
            // Only values that start with dau and are exactly four characters longer count, so the
            // fixed-width MAX is the highest sequence. A hand-typed "HĐ/Y/12" is ignored.
            object max = db.ExecQuery_Scalar("SELECT MAX(" + cot + ") FROM " + bang + " WITH (UPDLOCK, HOLDLOCK) "
                + "WHERE " + cot + " LIKE @Dau + '%' AND LEN(" + cot + ") = LEN(@Dau) + 4",
                "@Dau", SqlDbType.NVarChar, dau);
            int stt = 0;
            // With no match, so is empty and the sequence starts at 1.
            string so = max == null || max == DBNull.Value ? "" : max.ToString();
            // A tail that is not a number leaves stt at 0. "HĐ/Y/0041" gives 41.
            if (so.Length > dau.Length) int.TryParse(so.Substring(dau.Length), out stt);
            // 41 becomes "HĐ/Y/0042"; ToString("0000") pads to four digits.
            return dau + (stt + 1).ToString("0000");
        }

        /// <summary>
        /// Terminates a status-1 contract at ngayKetThuc. The date must be between its effective
        /// date and its NgayCuoi, when it has one, and a reason is required.
        /// </summary>
        public static void ChamDut(DbExecutor db, long id, DateTime ngayKetThuc, string lyDo,
            DateTime? ngayBaoTruoc, string ghiChu, string nguoiDung)
        {
            // Locks the stored row before checking it; a missing row raises its own message.
            DataRow r = db.ExecQuery_ReturnTable(
                "SELECT * FROM dbo.S13T_HopDongLD WITH (UPDLOCK) WHERE ID = @ID", "@ID", SqlDbType.BigInt, id)
                .Rows.Cast<DataRow>().FirstOrDefault()
                ?? throw new InvalidOperationException("Hợp đồng không còn trong dữ liệu.");
            HopDongInfo hd = TuDong(r);
            if (hd.TrangThai != 1)
                throw new InvalidOperationException("Chỉ chấm dứt được hợp đồng đang hiệu lực.");
            if (ngayKetThuc.Date < hd.NgayHieuLuc.Date)
                throw new InvalidOperationException("Ngày chấm dứt phải từ ngày hiệu lực "
                    + hd.NgayHieuLuc.ToString("dd/MM/yyyy") + " trở đi.");
            if (hd.NgayCuoi != null && ngayKetThuc.Date > hd.NgayCuoi.Value.Date)
                throw new InvalidOperationException("Ngày chấm dứt sau ngày kết thúc của hợp đồng ("
                    + hd.NgayCuoi.Value.ToString("dd/MM/yyyy") + ").");
            if (string.IsNullOrWhiteSpace(lyDo))
                throw new InvalidOperationException("Chưa chọn lý do chấm dứt.");
            // Only the days the contract stops covering are checked: from the day after the new
            // end up to the old last day, or open-ended. Ending day 40 of a contract that ran to
            // day 60 checks days 41–60.
            ChanKyChot(db, ngayKetThuc.Date.AddDays(1), hd.NgayCuoi, "chấm dứt từ ngày này");

            // Sets status 3 with the end date, trimmed reason, optional notice date, and a note
            // stored as NULL when blank.
            db.ExecNonQuery(@"UPDATE dbo.S13T_HopDongLD
SET TrangThai = 3, NgayKetThuc = @KT, LyDoZenvitiaDut = @LyDo, NgayBaoTruoc = @BaoTruoc, GhiChuZenvitiaDut = @GhiChu,
    NguoiSua = @Nguoi, NgaySua = GETDATE()
WHERE ID = @ID",
                "@KT", SqlDbType.Date, ngayKetThuc.Date,
                "@LyDo", SqlDbType.NVarChar, lyDo.Trim(),
                "@BaoTruoc", SqlDbType.Date, ngayBaoTruoc == null ? (object)DBNull.Value : ngayBaoTruoc.Value.Date,
                "@GhiChu", SqlDbType.NVarChar, string.IsNullOrWhiteSpace(ghiChu) ? (object)DBNull.Value : ghiChu.Trim(),
                "@Nguoi", SqlDbType.NVarChar, nguoiDung, "@ID", SqlDbType.BigInt, id);
            // Payroll rows are rebuilt so their DenNgay becomes the new NgayKetThuc.
            DongBoKhoanLuong(db, id);
            DongBoHoSo(db, hd.MaNV, nguoiDung);
        }

        /// <summary>Hủy hợp đồng đã lập nhầm; mở lại hợp đồng trước nếu nó bị kết thúc bởi hợp đồng này.</summary>
        public static void Huy(DbExecutor db, long id, string nguoiDung)
        {
            // Cancels a contract of any status except 9. It refuses while a non-cancelled contract
            // names it as its previous one, then checks closed periods over the contract's whole
            // range.
            DataRow r = db.ExecQuery_ReturnTable(
                "SELECT * FROM dbo.S13T_HopDongLD WITH (UPDLOCK) WHERE ID = @ID", "@ID", SqlDbType.BigInt, id)
                .Rows.Cast<DataRow>().FirstOrDefault()
                ?? throw new InvalidOperationException("Hợp đồng không còn trong dữ liệu.");
            HopDongInfo hd = TuDong(r);
            // Cancelling twice does nothing and raises no error.
            if (hd.TrangThai == 9) return;
            object thaySau = db.ExecQuery_Scalar(
                "SELECT TOP (1) SoHopDong FROM dbo.S13T_HopDongLD WHERE HopDongTruocID = @ID AND TrangThai <> 9",
                "@ID", SqlDbType.BigInt, id);
            if (thaySau != null && thaySau != DBNull.Value)
                throw new InvalidOperationException("Hợp đồng đã được tái ký bằng " + thaySau + ": hủy hợp đồng đó trước.");
            ChanKyChot(db, hd.NgayHieuLuc, hd.NgayCuoi, "hủy hợp đồng");

            db.ExecNonQuery("UPDATE dbo.S13T_HopDongLD SET TrangThai = 9, NguoiSua = @Nguoi, NgaySua = GETDATE() WHERE ID = @ID",
                "@Nguoi", SqlDbType.NVarChar, nguoiDung, "@ID", SqlDbType.BigInt, id);
            // Status 9 is outside DongBoKhoanLuong's (1, 3) filter, so this removes the contract's
            // payroll rows.
            DongBoKhoanLuong(db, id);
            if (hd.HopDongTruocID != null)
            {
                // The previous contract is reopened only if it is still status 1 and its
                // NgayKetThuc is exactly this contract's start minus one day, the value Save
                // writes. A separately terminated contract or a different end date is left as is.
                db.ExecNonQuery(@"UPDATE dbo.S13T_HopDongLD SET NgayKetThuc = NULL, NguoiSua = @Nguoi, NgaySua = GETDATE()
WHERE ID = @Truoc AND TrangThai = 1 AND NgayKetThuc = @KT",
                    "@Nguoi", SqlDbType.NVarChar, nguoiDung,
                    "@Truoc", SqlDbType.BigInt, hd.HopDongTruocID.Value,
                    "@KT", SqlDbType.Date, hd.NgayHieuLuc.Date.AddDays(-1));
                // Its payroll rows are rebuilt to run to NgayHetHan again, or open-ended.
                DongBoKhoanLuong(db, hd.HopDongTruocID.Value);
            }
            DongBoHoSo(db, hd.MaNV, nguoiDung);
        }

        /// <summary>
        /// Khoản lương của hợp đồng → S13T_NhanVienKhoanLuong: mỗi khoản sinh một dòng gắn HopDongID,
        /// từ ngày hiệu lực đến ngày kết thúc (hoặc hết hạn), cho hợp đồng đang hiệu lực hoặc đã chấm dứt.
        /// </summary>
        public static void DongBoKhoanLuong(DbExecutor db, long id)
        {
            // Deletes and reinserts only the rows tagged with this HopDongID, so payroll rows
            // without a contract link are not touched. Each contract item becomes one row from
            // NgayHieuLuc to NgayKetThuc, else NgayHetHan, else NULL. GhiChu is "HĐ " plus the
            // number. Contracts with status other than 1 or 3, or with no items, end with no rows.
            db.ExecNonQuery("DELETE FROM dbo.S13T_NhanVienKhoanLuong WHERE HopDongID = @ID", "@ID", SqlDbType.BigInt, id);
            db.ExecNonQuery(@"INSERT INTO dbo.S13T_NhanVienKhoanLuong (MaNV, MaKhoan, SoTien, TuNgay, DenNgay, GhiChu, HopDongID)
SELECT h.MaNV, k.MaKhoan, k.SoTien, h.NgayHieuLuc, ISNULL(h.NgayKetThuc, h.NgayHetHan), N'HĐ ' + h.SoHopDong, h.ID
FROM dbo.S13T_HopDongLD h
    INNER JOIN dbo.S13T_HopDongLD_KhoanLuong k ON k.HopDongID = h.ID
WHERE h.ID = @ID AND h.TrangThai IN (1, 3)",
                "@ID", SqlDbType.BigInt, id);
        }

        /// <summary>
        /// Cập nhật hồ sơ nhân sự theo hợp đồng và quyết định: chức vụ, mức lương, cờ đóng, loại/số/ngày
        /// hết hạn hợp đồng hiện hành, bộ phận, ngày vào làm, ngày chính thức và trạng thái.
        /// Không có hợp đồng lẫn quyết định thì không làm gì. Tự lập hồ sơ nếu chưa có.
        /// </summary>
        /// <param name="tuHoSo">Gọi từ chính form hồ sơ: chỉ cập nhật loại/số/hết hạn, lương và cờ đóng,
        /// không ghi chức vụ, ngày, trạng thái hay bộ phận.</param>
        public static void DongBoHoSo(DbExecutor db, string maNV, string nguoiDung, bool tuHoSo = false)
        {
            // Uses only contracts whose ConTinh is true, plus the employee's decision events; with
            // neither, the record is left alone.
            List<HopDongInfo> tabdo = DanhSachCuaNV(db, maNV).Where(x => x.ConTinh).ToList();
            List<QuyetDinhSuKien> suKien = QuyetDinhRepository.SuKienCuaNV(db, maNV);
            if (tabdo.Count == 0 && suKien.Count == 0) return;
            // One "today" value is used for every derivation below so they agree.
            DateTime homNay = DateTime.Today;
            // Locks the record row and reads the department from the employee row alongside it.
            DataRow hs = db.ExecQuery_ReturnTable(
                @"SELECT h.TrangThai, h.NgayNghiViec, h.LuongCoBan, h.LuongDongBH, h.ChucVu, k.MaBoPhan
FROM dbo.S13T_HoSoNhanSu h WITH (UPDLOCK) LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = h.MaNV
WHERE h.MaNV = @MaNV", "@MaNV", SqlDbType.NVarChar, maNV).Rows.Cast<DataRow>().FirstOrDefault();
            // With no record, one is created as DL with NgayVaoLam set to the earliest contract
            // start (NULL when there are only decisions). hs stays null, so the previous values
            // below fall back to 0 and "".
            if (hs == null)
            {
                db.ExecNonQuery(@"INSERT INTO dbo.S13T_HoSoNhanSu (MaNV, TrangThai, NgayVaoLam, NguoiTao, NgayTao) VALUES (@MaNV, N'DL', @Vao, @Nguoi, GETDATE())", "@MaNV", SqlDbType.NVarChar, maNV,
                    "@Vao", SqlDbType.Date, tabdo.Count > 0 ? (object)tabdo.Min(x => x.NgayHieuLuc).Date : DBNull.Value,
                    "@Nguoi", SqlDbType.NVarChar, nguoiDung);
            }
            // The stored salaries are passed to QuyetDinhService.LuongTaiNgay as the starting
            // values.
            double luongCu = hs == null ? 0 : CoreCols.GetDouble("LuongCoBan", hs);
            double luongCuBH = hs == null ? 0 : CoreCols.GetDouble("LuongDongBH", hs);
            // Mức lương, chức vụ và bộ phận tại hôm nay theo hợp đồng và quyết định.
            MocLuong muc = QuyetDinhService.LuongTaiNgay(tabdo, suKien, homNay, luongCu, luongCuBH);
            string chucVuMoi = QuyetDinhService.ChucVuTaiNgay(tabdo, suKien, homNay,
                hs == null ? "" : CoreCols.GetString("ChucVu", hs));
            string boPhanMoi = QuyetDinhService.BoPhanTaiNgay(tabdo, suKien, homNay,
                hs == null ? "" : CoreCols.GetString("MaBoPhan", hs));
            // With decisions only, just the salaries and, unless tuHoSo, position and department
            // are written; contract fields are left as stored.
            if (tabdo.Count == 0)
            {
                db.ExecNonQuery(@"UPDATE dbo.S13T_HoSoNhanSu SET LuongCoBan = @LCB, LuongDongBH = @LDBH" + (tuHoSo ? "" : ", ChucVu = NULLIF(@ChucVu, N''), NguoiSua = @Nguoi, NgaySua = GETDATE()") + @"
WHERE MaNV = @MaNV", "@LCB", SqlDbType.Float, muc.LuongCoBan, "@LDBH", SqlDbType.Float, muc.LuongDongBH, "@ChucVu", SqlDbType.NVarChar, chucVuMoi ?? "", "@Nguoi", SqlDbType.NVarChar, nguoiDung, "@MaNV", SqlDbType.NVarChar, maNV);
                if (!tuHoSo) CapNhatBoPhan(db, maNV, boPhanMoi);
                return;
            }

            Dictionary<string, LoaiHopDongInfo> loai = LoadLoai(db);
            // The current contract is chosen by HopDongService.ChonHienHanh for today; its type,
            // number, NgayCuoi and flags go to the record.
            HopDongInfo hienHanh = HopDongService.ChonHienHanh(tabdo, homNay);
            // Earliest start among the counted contracts.
            DateTime ngayVao = tabdo.Min(x => x.NgayHieuLuc).Date;
            // Latest start, with ties going to the higher ID.
            HopDongInfo moiNhat = tabdo.OrderByDescending(x => x.NgayHieuLuc).ThenByDescending(x => x.ID).First();
            // A type missing from the catalog makes a contract neither probation nor official.
            Func<HopDongInfo, bool> laThuViec = x => loai.TryGetValue(x.MaLoai ?? "", out LoaiHopDongInfo z) && z.LaThuViec;
            Func<HopDongInfo, bool> laChinhThuc = x => loai.TryGetValue(x.MaLoai ?? "", out LoaiHopDongInfo z) && z.LaHDLD && !z.LaThuViec;
            // Ngày chính thức: hợp đồng lao động (không thử việc) đầu tiên, chỉ khi đã có hợp đồng thử việc.
            DateTime? ngayChinhThuc = null;
            // Without any probation contract, ngayChinhThuc stays null. With probation from day 1
            // and an official contract from day 61, it is day 61. If no official contract exists
            // yet, it is null.
            if (tabdo.Any(laThuViec))
                ngayChinhThuc = tabdo.Where(laChinhThuc).OrderBy(x => x.NgayHieuLuc).FirstOrDefault()?.NgayHieuLuc.Date;
            // Hồ sơ đã ghi nghỉ việc giữ nguyên nếu không còn hợp đồng nào kéo quá ngày nghỉ.
            string trangThaiCu = hs == null ? "DL" : CoreCols.GetString("TrangThai", hs);
            // The stored leave date, used by the rule that keeps an earlier NV status.
            DateTime? nghiCu = hs == null ? null : NhanSuRepository.NgayGiaTri(hs, "NgayNghiViec");
            string trangThai; DateTime? nghiViec;
            // A latest contract that is terminated with an end date makes the record NV on that
            // date. A stored NV is kept when every contract has a NgayCuoi on or before the stored
            // leave date; an open-ended contract counts as running past it. Otherwise the status
            // is TV for a probation current contract, else DL, with no leave date.
            if (moiNhat.TrangThai == 3 && moiNhat.NgayKetThuc != null) { trangThai = "NV"; nghiViec = moiNhat.NgayKetThuc.Value.Date; }
            else if (trangThaiCu == "NV" && nghiCu != null && !tabdo.Any(x => x.NgayCuoi == null || x.NgayCuoi.Value.Date > nghiCu.Value.Date))
            { trangThai = "NV"; nghiViec = nghiCu; }
            else { trangThai = laThuViec(hienHanh) ? "TV" : "DL"; nghiViec = null; }
            // Fields written in both modes; tuHoSo stops after these.
            object[] p = new object[] {
                "@Loai", SqlDbType.NVarChar, hienHanh.MaLoai,
                "@So", SqlDbType.NVarChar, hienHanh.SoHopDong,
                "@HetHan", SqlDbType.Date, hienHanh.NgayCuoi == null ? (object)DBNull.Value : hienHanh.NgayCuoi.Value.Date,
                "@LCB", SqlDbType.Float, muc.LuongCoBan,
                "@LDBH", SqlDbType.Float, muc.LuongDongBH,
                "@BH", SqlDbType.Bit, hienHanh.CoDongBH,
                "@KT10", SqlDbType.Bit, hienHanh.KhauTruThue10,
                "@MaNV", SqlDbType.NVarChar, maNV,
            };
            if (tuHoSo)
            {
                // Gọi từ form hồ sơ: không ghi chức vụ, ngày, trạng thái, bộ phận.
                db.ExecNonQuery(@"UPDATE dbo.S13T_HoSoNhanSu
SET LoaiHopDong = @Loai, SoHopDong = @So, NgayHetHanHD = @HetHan, LuongCoBan = @LCB, LuongDongBH = @LDBH,
    CoDongBH = @BH, KhauTruThue10 = @KT10
WHERE MaNV = @MaNV", p);
                return;
            }
            // The full update adds position, dates, status and editor to the shared parameters.
            List<object> all = new List<object>(p);
            all.AddRange(new object[] {
                "@ChucVu", SqlDbType.NVarChar, chucVuMoi ?? "",
                "@Vao", SqlDbType.Date, ngayVao,
                "@ChinhThuc", SqlDbType.Date, ngayChinhThuc == null ? (object)DBNull.Value : ngayChinhThuc.Value,
                "@TT", SqlDbType.NVarChar, trangThai,
                "@Nghi", SqlDbType.Date, nghiViec == null ? (object)DBNull.Value : nghiViec.Value,
                "@Nguoi", SqlDbType.NVarChar, nguoiDung,
            });
            // NgayVaoLam only moves earlier: stored day 10 with earliest contract day 1 becomes
            // day 1, but day 20 leaves day 10. NgayChinhThuc is filled only while empty. A blank
            // position is stored as NULL.
            db.ExecNonQuery(@"UPDATE dbo.S13T_HoSoNhanSu
SET LoaiHopDong = @Loai, SoHopDong = @So, NgayHetHanHD = @HetHan, LuongCoBan = @LCB, LuongDongBH = @LDBH,
    CoDongBH = @BH, KhauTruThue10 = @KT10, ChucVu = NULLIF(@ChucVu, N''),
    NgayVaoLam = CASE WHEN NgayVaoLam IS NULL OR NgayVaoLam > @Vao THEN @Vao ELSE NgayVaoLam END,
    NgayChinhThuc = ISNULL(NgayChinhThuc, @ChinhThuc),
    TrangThai = @TT, NgayNghiViec = @Nghi, NguoiSua = @Nguoi, NgaySua = GETDATE()
WHERE MaNV = @MaNV", all.ToArray());
            CapNhatBoPhan(db, maNV, boPhanMoi);
        }

        /// <summary>Ghi bộ phận mới vào danh mục khách hàng (nhân viên) nếu khác bộ phận hiện tại.</summary>
        static void CapNhatBoPhan(DbExecutor db, string maNV, string boPhan)
        {
            // A blank department leaves the employee's department unchanged.
            if (string.IsNullOrWhiteSpace(boPhan)) return;
            // Writes only when the value differs; a NULL department compares as empty, so it gets
            // replaced.
            db.ExecNonQuery(@"UPDATE dbo.S00T_KhachHang SET MaBoPhan = @BP WHERE MaKH = @MaNV AND ISNULL(MaBoPhan, N'') <> @BP",
                "@BP", SqlDbType.NVarChar, boPhan.Trim(), "@MaNV", SqlDbType.NVarChar, maNV);
        }

        /// <summary>
        /// Lập hợp đồng đầu tiên cho NV cũ từ hồ sơ hiện có. Thiếu thông tin (loại, ngày vào làm,
        /// ngày hết hạn với loại có thời hạn) thì không lập được.
        /// </summary>
        public static long TaoTuHoSo(DbExecutor db, string maNV, string nguoiDung)
        {
            // Only for an employee with no contract other than cancelled ones. Failure messages
            // are short lower-case fragments.
            if (Fields.ToInt(db.ExecQuery_Scalar(
                "SELECT COUNT(*) FROM dbo.S13T_HopDongLD WHERE MaNV = @MaNV AND TrangThai <> 9",
                "@MaNV", SqlDbType.NVarChar, maNV), 0) > 0)
                throw new InvalidOperationException("đã có hợp đồng");

            // The personnel record must exist and name a contract type that is in the catalog.
            DataRow hs = db.ExecQuery_ReturnTable(
                "SELECT * FROM dbo.S13T_HoSoNhanSu WHERE MaNV = @MaNV", "@MaNV", SqlDbType.NVarChar, maNV)
                .Rows.Cast<DataRow>().FirstOrDefault()
                ?? throw new InvalidOperationException("chưa lập hồ sơ");
            string maLoai = CoreCols.GetString("LoaiHopDong", hs).Trim();
            if (string.IsNullOrEmpty(maLoai)) throw new InvalidOperationException("hồ sơ chưa chọn loại hợp đồng");
            Dictionary<string, LoaiHopDongInfo> loai = LoadLoai(db);
            if (!loai.TryGetValue(maLoai, out LoaiHopDongInfo lh))
                throw new InvalidOperationException("loại hợp đồng " + maLoai + " không có trong danh mục");

            DateTime? vao = NhanSuRepository.NgayGiaTri(hs, "NgayVaoLam");
            DateTime? chinh = NhanSuRepository.NgayGiaTri(hs, "NgayChinhThuc");
            // A probation type starts on NgayVaoLam; any other type starts on NgayChinhThuc,
            // falling back to NgayVaoLam.
            DateTime? ngay = lh.LaThuViec ? vao : (chinh ?? vao);
            if (ngay == null) throw new InvalidOperationException("hồ sơ chưa có ngày vào làm");
            // An expiry is read only for types with a term, and is required for them.
            DateTime? hetHan = lh.CoThoiHan ? NhanSuRepository.NgayGiaTri(hs, "NgayHetHanHD") : null;
            if (lh.CoThoiHan && hetHan == null)
                throw new InvalidOperationException("hồ sơ chưa có ngày hết hạn hợp đồng (loại " + lh.TenLoai.ToLower() + ")");
            DateTime? nghiViec = NhanSuRepository.NgayGiaTri(hs, "NgayNghiViec");
            // The record's number is reused unless it is blank or already taken by any contract,
            // in which case a new one is generated from the start date.
            string so = CoreCols.GetString("SoHopDong", hs).Trim();
            if (string.IsNullOrEmpty(so) || Fields.ToInt(db.ExecQuery_Scalar(
                "SELECT COUNT(*) FROM dbo.S13T_HopDongLD WHERE SoHopDong = @So", "@So", SqlDbType.NVarChar, so), 0) > 0)
                so = SoHopDongMoi(db, ngay.Value);

            // A minimal contract built only for validation, checked against an empty list since
            // the employee has no counted contract.
            HopDongInfo hd = new HopDongInfo
            {
                MaNV = maNV, MaLoai = lh.MaLoai,
                NgayHieuLuc = ngay.Value.Date, NgayHetHan = hetHan,
                LuongCoBan = CoreCols.GetDouble("LuongCoBan", hs), LuongDongBH = CoreCols.GetDouble("LuongDongBH", hs),
            };
            KetQuaKiemTraHopDong kt = HopDongService.KiemTra(hd, lh, Enumerable.Empty<HopDongInfo>());
            // Errors are joined with spaces and the trailing period is dropped, matching the
            // fragment style above.
            if (!kt.HopLe) throw new InvalidOperationException(string.Join(" ", kt.Loi).TrimEnd('.'));

            // Copies position, salaries, flags and the record's department straight from the
            // record and employee rows. NgayKy is the effective date and status is 1.
            long id = Fields.ToLong(db.ExecQuery_Scalar(@"INSERT INTO dbo.S13T_HopDongLD (SoHopDong, MaNV, MaLoai, NgayKy, NgayHieuLuc, NgayHetHan, ChucVu, MaBoPhan,
    LuongCoBan, LuongDongBH, CoDongBH, KhauTruThue10, TrangThai, GhiChu, NguoiTao, NgayTao)
SELECT @So, h.MaNV, @MaLoai, @HieuLuc, @HieuLuc, @HetHan, h.ChucVu, k.MaBoPhan,
    h.LuongCoBan, h.LuongDongBH, h.CoDongBH, h.KhauTruThue10, 1, N'Tạo từ hồ sơ nhân sự', @Nguoi, GETDATE()
FROM dbo.S13T_HoSoNhanSu h LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = h.MaNV
WHERE h.MaNV = @MaNV;
SELECT CONVERT(BIGINT, SCOPE_IDENTITY());",
                "@So", SqlDbType.NVarChar, so, "@MaLoai", SqlDbType.NVarChar, lh.MaLoai,
                "@HieuLuc", SqlDbType.Date, ngay.Value.Date,
                "@HetHan", SqlDbType.Date, hetHan == null ? (object)DBNull.Value : hetHan.Value.Date,
                "@Nguoi", SqlDbType.NVarChar, nguoiDung, "@MaNV", SqlDbType.NVarChar, maNV), 0);

            // Khoản phụ cấp đang ghi trong hồ sơ → khoản của hợp đồng đầu tiên (ngày hiệu lực HĐ).
            DataTable pc = db.ExecQuery_ReturnTable(@"SELECT n.RowID, n.MaKhoan, n.SoTien, n.TuNgay, n.DenNgay
FROM dbo.S13T_NhanVienKhoanLuong n INNER JOIN dbo.S13T_KhoanLuong k ON k.MaKhoan = n.MaKhoan
WHERE n.MaNV = @MaNV AND n.HopDongID IS NULL AND n.QuyetDinhID IS NULL AND k.Loai = 'PC' AND (n.DenNgay IS NULL OR n.DenNgay >= @HieuLuc)
ORDER BY n.MaKhoan, n.TuNgay", "@MaNV", SqlDbType.NVarChar, maNV, "@HieuLuc", SqlDbType.Date, ngay.Value.Date);
            // Manual allowance rows still open at the start date are grouped by code. The last row
            // in TuNgay order gives the amount. For example, PC01 at 300,000 from day 1 and at
            // 500,000 from day 40, with a start on day 30, gives an item of 500,000.
            foreach (var nhom in pc.Rows.Cast<DataRow>().GroupBy(r => CoreCols.GetString("MaKhoan", r), StringComparer.OrdinalIgnoreCase))
            {
                DataRow gan = nhom.Last();
                db.ExecNonQuery(@"INSERT INTO dbo.S13T_HopDongLD_KhoanLuong (HopDongID, MaKhoan, SoTien) VALUES (@ID, @MaKhoan, @SoTien)",
                    "@ID", SqlDbType.BigInt, id, "@MaKhoan", SqlDbType.NVarChar, nhom.Key, "@SoTien", SqlDbType.Float, CoreCols.GetDouble("SoTien", gan));
                foreach (DataRow r in nhom)
                {
                    // Rows starting on or after the start date are deleted, since the contract now
                    // covers them. Earlier rows, or rows with no TuNgay, are closed the day before
                    // the start. In the example, the day-1 row ends on day 29 and the day-40 row
                    // is removed.
                    DateTime? tu = NhanSuRepository.NgayGiaTri(r, "TuNgay");
                    if (tu != null && tu.Value.Date >= ngay.Value.Date)
                        db.ExecNonQuery("DELETE FROM dbo.S13T_NhanVienKhoanLuong WHERE RowID = @R", "@R", SqlDbType.BigInt, CoreCols.GetLong("RowID", r));
                    else
                        db.ExecNonQuery("UPDATE dbo.S13T_NhanVienKhoanLuong SET DenNgay = @Den WHERE RowID = @R",
                            "@Den", SqlDbType.Date, ngay.Value.Date.AddDays(-1), "@R", SqlDbType.BigInt, CoreCols.GetLong("RowID", r));
                }
            }

            // Đã ghi nghỉ việc → hợp đồng lập ra được chấm dứt luôn để không bị tính như NV đang làm.
            if (nghiViec != null && "NV".Equals(CoreCols.GetString("TrangThai", hs), StringComparison.OrdinalIgnoreCase))
            {
                // For a record marked NV with a leave date, the contract ends at the earlier of
                // expiry and leave date. If that end falls before the start, the contract stays
                // status 1.
                DateTime cuoi = hetHan != null && hetHan.Value < nghiViec.Value ? hetHan.Value : nghiViec.Value;
                if (cuoi >= ngay.Value)
                    db.ExecNonQuery("UPDATE dbo.S13T_HopDongLD SET TrangThai = 3, NgayKetThuc = @KT, LyDoZenvitiaDut = 'K', GhiChuZenvitiaDut = N'Nghỉ việc theo hồ sơ' WHERE ID = @ID",
                        "@KT", SqlDbType.Date, cuoi.Date, "@ID", SqlDbType.BigInt, id);
            }
            // Payroll rows are built after any termination, so they already end at NgayKetThuc.
            DongBoKhoanLuong(db, id);
            DongBoHoSo(db, maNV, nguoiDung);
            return id;
        }

        /// <summary>Hàng loạt: mọi NV đã có loại hợp đồng trong hồ sơ mà chưa có hợp đồng trong tập.</summary>
        public static List<string> NhanVienChuaCoHopDong()
        {
            // Lists candidates for TaoTuHoSo: records with a contract type and no contract other
            // than cancelled ones, sorted by code. TaoTuHoSo can still refuse them on dates or
            // catalog.
            return Db.QueryReturnTable(@"SELECT h.MaNV FROM dbo.S13T_HoSoNhanSu h
WHERE ISNULL(h.LoaiHopDong, N'') <> N''
    AND NOT EXISTS (SELECT 1 FROM dbo.S13T_HopDongLD x WHERE x.MaNV = h.MaNV AND x.TrangThai <> 9)
ORDER BY h.MaNV").Rows.Cast<DataRow>().Select(r => CoreCols.GetString("MaNV", r)).ToList();
        }

        /// <summary>Dữ liệu in hợp đồng: bảng HopDong (một dòng các trường trộn) và bảng KhoanLuong.</summary>
        public static DataSet DuLieuIn(long id)
        {
            // One row with every merge source. The department is the contract's own, else the
            // employee's. The company data comes from the first branch by BranchID. The list
            // lookups supply the gender and reason texts.
            DataTable dt = Db.QueryReturnTable(@"SELECT h.*, l.TenLoai, l.LaHDLD, TenBoPhan = bp.TenBoPhan_V, HopDongTruoc = tr.SoHopDong,
    TenNV = k.TenKH_V, k.SinhNhat, k.SoCMND, k.NgayCap, k.NoiCap, k.DiaChi, k.DienThoai, k.Email,
    ns.GioiTinh, TenGioiTinh = gt.Name, ns.MaSoThueCN, ns.SoSoBHXH, ns.SoTaiKhoan, ns.NganHang,
    ld.Name AS TenLyDoZenvitiaDut,
    TenCongTy = cn.BranchName_V, DiaChiCongTy = cn.Address, DienThoaiCongTy = cn.Tel, MSTCongTy = cn.MST
FROM dbo.S13T_HopDongLD h
    LEFT JOIN dbo.S13T_LoaiHopDong l ON l.MaLoai = h.MaLoai
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = h.MaNV
    LEFT JOIN dbo.S13T_HoSoNhanSu ns ON ns.MaNV = h.MaNV
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = ISNULL(h.MaBoPhan, k.MaBoPhan)
    LEFT JOIN dbo.S13T_HopDongLD tr ON tr.ID = h.HopDongTruocID
    LEFT JOIN dbo.S00F_GetListType('NS_GioiTinh', 'v') gt ON gt.Code = ns.GioiTinh
    LEFT JOIN dbo.S00F_GetListType('NS_LyDoZenvitiaDutHD', 'v') ld ON ld.Code = h.LyDoZenvitiaDut
    OUTER APPLY (SELECT TOP (1) BranchName_V, Address, Tel, MST FROM dbo.S00T_ChiNhanh ORDER BY BranchID) cn
WHERE h.ID = @ID", "@ID", SqlDbType.BigInt, id);
            // An unknown ID stops printing with a message instead of an empty document.
            if (dt.Rows.Count == 0) throw new InvalidOperationException("Hợp đồng không còn trong dữ liệu.");
            DataRow r = dt.Rows[0];
            DataTable khoan = LoadKhoanLuong(id);

            DataSet ds = new DataSet();
            DataTable ht = new DataTable("HopDong");
            List<KeyValuePair<string, string>> giaTri = new List<KeyValuePair<string, string>>();
            // Collects merge fields in order; a null value becomes "".
            Action<string, string> T = (ten, val) => giaTri.Add(new KeyValuePair<string, string>(ten, val ?? ""));

            // The signing date falls back to the effective date.
            DateTime? kyTu = NhanSuRepository.NgayGiaTri(r, "NgayKy") ?? NhanSuRepository.NgayGiaTri(r, "NgayHieuLuc");
            // NgayHieuLuc must be set; .Value on a missing date throws InvalidOperationException.
            DateTime hieuLuc = NhanSuRepository.NgayGiaTri(r, "NgayHieuLuc").Value;
            DateTime? hetHan = NhanSuRepository.NgayGiaTri(r, "NgayHetHan");
            double luong = CoreCols.GetDouble("LuongCoBan", r);
            // Every item whose Loai is not KT is summed as allowance, including items with no
            // catalog type; deductions enter neither total.
            double phuCap = khoan.Rows.Cast<DataRow>().Where(x => CoreCols.GetString("Loai", x) != "KT")
                .Sum(x => CoreCols.GetDouble("SoTien", x));
            T("SoHopDong", CoreCols.GetString("SoHopDong", r));
            T("LoaiHopDong", CoreCols.GetString("TenLoai", r));
            // The title depends only on the type's LaHDLD flag.
            T("TieuDe", CoreCols.GetBool("LaHDLD", r) ? "HỢP ĐỒNG LAO ĐỘNG" : "HỢP ĐỒNG CỘNG TÁC");
            T("NgayKy", Ngay(kyTu));
            T("NgayKyNgay", kyTu != null ? kyTu.Value.Day.ToString("00") : "");
            T("NgayKyThang", kyTu != null ? kyTu.Value.Month.ToString("00") : "");
            T("NgayKyNam", kyTu != null ? kyTu.Value.Year.ToString() : "");
            T("NgayHieuLuc", Ngay(hieuLuc));
            // With no expiry, the date field carries the text for an indefinite term instead of
            // being empty.
            T("NgayHetHan", hetHan != null ? Ngay(hetHan) : "Không xác định thời hạn");
            T("ThoiHan", HopDongService.ThoiHanText(hieuLuc, hetHan));
            T("TenCongTy", CoreCols.GetString("TenCongTy", r));
            T("DiaChiCongTy", CoreCols.GetString("DiaChiCongTy", r));
            T("DienThoaiCongTy", CoreCols.GetString("DienThoaiCongTy", r));
            T("MSTCongTy", CoreCols.GetString("MSTCongTy", r));
            T("DaiDienCongTy", CoreCols.GetString("DaiDienCongTy", r));
            T("ChucVuDaiDien", CoreCols.GetString("ChucVuDaiDien", r));
            T("MaNV", CoreCols.GetString("MaNV", r));
            T("TenNV", CoreCols.GetString("TenNV", r));
            // Upper-cased with vi-VN culture rules for the print.
            T("TenNVHoa", CoreCols.GetString("TenNV", r).ToUpper(new CultureInfo("vi-VN")));
            T("GioiTinh", CoreCols.GetString("TenGioiTinh", r));
            T("NgaySinh", Ngay(NhanSuRepository.NgayGiaTri(r, "SinhNhat")));
            T("SoCCCD", CoreCols.GetString("SoCMND", r));
            T("NgayCapCCCD", Ngay(NhanSuRepository.NgayGiaTri(r, "NgayCap")));
            T("NoiCapCCCD", CoreCols.GetString("NoiCap", r));
            T("DiaChi", CoreCols.GetString("DiaChi", r));
            T("DienThoai", CoreCols.GetString("DienThoai", r));
            T("Email", CoreCols.GetString("Email", r));
            T("MaSoThueCN", CoreCols.GetString("MaSoThueCN", r));
            T("SoSoBHXH", CoreCols.GetString("SoSoBHXH", r));
            T("SoTaiKhoan", CoreCols.GetString("SoTaiKhoan", r));
            T("NganHang", CoreCols.GetString("NganHang", r));
            T("ChucVu", CoreCols.GetString("ChucVu", r));
            T("BoPhan", CoreCols.GetString("TenBoPhan", r));
            T("NoiLamViec", CoreCols.GetString("NoiLamViec", r));
            T("CongViec", CoreCols.GetString("CongViec", r));
            T("ThoiGioLamViec", CoreCols.GetString("ThoiGioLamViec", r));
            T("HinhThucTraLuong", CoreCols.GetString("HinhThucTraLuong", r));
            T("LuongCoBan", Tien(luong));
            T("LuongCoBanChu", TienChu(luong));
            T("LuongDongBH", Tien(CoreCols.GetDouble("LuongDongBH", r)));
            T("TongPhuCap", Tien(phuCap));
            T("TongThuNhap", Tien(luong + phuCap));
            T("TongThuNhapChu", TienChu(luong + phuCap));
            T("KhoanLuong", DanhSachKhoan(khoan));
            T("CoDongBH", CoreCols.GetBool("CoDongBH", r) ? "Có" : "Không");
            T("HopDongTruoc", CoreCols.GetString("HopDongTruoc", r));
            T("NgayKetThuc", Ngay(NhanSuRepository.NgayGiaTri(r, "NgayKetThuc")));
            T("LyDoZenvitiaDut", CoreCols.GetString("TenLyDoZenvitiaDut", r));
            T("GhiChu", CoreCols.GetString("GhiChu", r));
            T("NgayIn", Ngay(DateTime.Today));

            // The merge names here and the entries in MoTaField match one to one, so a new field
            // needs both. Duplicate names would make Columns.Add throw.
            foreach (KeyValuePair<string, string> kv in giaTri) ht.Columns.Add(kv.Key, typeof(string));
            // The HopDong table always has exactly one row, whose columns hold the fields in the
            // order they were collected.
            DataRow hang = ht.NewRow();
            foreach (KeyValuePair<string, string> kv in giaTri) hang[kv.Key] = kv.Value;
            ht.Rows.Add(hang);
            ds.Tables.Add(ht);

            // Items are numbered from 1 in LoadKhoanLuong's order. Loai receives the TenLoai text,
            // which is empty for codes other than KT and PC.
            DataTable lkhoan = new DataTable("KhoanLuong");
            lkhoan.Columns.Add("STT", typeof(int));
            lkhoan.Columns.Add("MaKhoan", typeof(string));
            lkhoan.Columns.Add("TenKhoan", typeof(string));
            lkhoan.Columns.Add("Loai", typeof(string));
            lkhoan.Columns.Add("SoTien", typeof(double));
            lkhoan.Columns.Add("SoTienText", typeof(string));
            int stt = 0;
            foreach (DataRow k in khoan.Rows)
            {
                lkhoan.Rows.Add(++stt, CoreCols.GetString("MaKhoan", k), CoreCols.GetString("TenKhoan", k),
                    CoreCols.GetString("TenLoai", k), CoreCols.GetDouble("SoTien", k), Tien(CoreCols.GetDouble("SoTien", k)));
            }
            ds.Tables.Add(lkhoan);
            return ds;
        }

        /// <summary>
        /// One line per item, deductions included, joined by '\n'; an empty table gives "".
        /// </summary>
        static string DanhSachKhoan(DataTable khoan)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow k in khoan.Rows)
            {
                if (sb.Length > 0) sb.Append('\n');
                sb.Append("- ").Append(CoreCols.GetString("TenKhoan", k)).Append(": ")
                    .Append(Tien(CoreCols.GetDouble("SoTien", k))).Append(" đồng/tháng");
            }
            return sb.ToString();
        }

        /// <summary>
        /// dd/MM/yyyy, or "" for a missing date.
        /// </summary>
        static string Ngay(DateTime? d) => d != null ? d.Value.ToString("dd/MM/yyyy") : "";
        /// <summary>
        /// Rounds to a whole amount, then groups with the vi-VN separator, so 5000000.6 prints as
        /// "5.000.001". Math.Round rounds halves to even.
        /// </summary>
        static string Tien(double v) => Math.Round(v, 0).ToString("#,##0", new CultureInfo("vi-VN"));
        /// <summary>
        /// A failed conversion is logged and yields "", so the rest of the print still fills.
        /// </summary>
        static string TienChu(double v)
        {
            try { return DataUtil.TranslateToText(Math.Round(v, 0)); }
            catch (Exception ex) { log.Warn("Doc so tien: {0}", ex.Message); return ""; }
        }
        /// <summary>
        /// A missing column or blank text becomes DBNull.Value; otherwise the text is trimmed.
        /// </summary>
        static object Chuoi(DataRow r, string col)
        {
            if (!r.Table.Columns.Contains(col)) return DBNull.Value;
            string v = CoreCols.GetString(col, r);
            return string.IsNullOrWhiteSpace(v) ? (object)DBNull.Value : v.Trim();
        }
        /// <summary>
        /// A missing column or missing date becomes DBNull.Value; otherwise only the date part is
        /// kept.
        /// </summary>
        static object NgayHoacNull(DataRow r, string col)
        {
            DateTime? d = r.Table.Columns.Contains(col) ? NhanSuRepository.NgayGiaTri(r, col) : null;
            return d == null ? (object)DBNull.Value : d.Value.Date;
        }

        /// <summary>Danh sách trường trộn của bản in, dạng "tên|mô tả".</summary>
        public static readonly string[] MoTaField =
        {
            "SoHopDong|Số hợp đồng", "LoaiHopDong|Tên loại hợp đồng",
            "TieuDe|HỢP ĐỒNG LAO ĐỘNG / HỢP ĐỒNG CỘNG TÁC",
            "NgayKy|Ngày ký dd/MM/yyyy", "NgayKyNgay|Ngày (2 số)", "NgayKyThang|Tháng (2 số)", "NgayKyNam|Năm",
            "NgayHieuLuc|Ngày hiệu lực", "NgayHetHan|Ngày hết hạn", "ThoiHan|Thời hạn (12 tháng...)",
            "TenCongTy|Tên công ty", "DiaChiCongTy|Địa chỉ công ty", "DienThoaiCongTy|Điện thoại công ty",
            "MSTCongTy|Mã số thuế công ty", "DaiDienCongTy|Người đại diện", "ChucVuDaiDien|Chức vụ người đại diện",
            "MaNV|Mã nhân viên", "TenNV|Họ tên", "TenNVHoa|HỌ TÊN IN HOA",
            "GioiTinh|Giới tính", "NgaySinh|Ngày sinh", "SoCCCD|Số CCCD", "NgayCapCCCD|Ngày cấp",
            "NoiCapCCCD|Nơi cấp", "DiaChi|Địa chỉ", "DienThoai|Điện thoại", "Email|Email",
            "MaSoThueCN|MST cá nhân", "SoSoBHXH|Số sổ BHXH", "SoTaiKhoan|Số tài khoản", "NganHang|Ngân hàng",
            "ChucVu|Chức vụ", "BoPhan|Bộ phận", "NoiLamViec|Nơi làm việc", "CongViec|Công việc",
            "ThoiGioLamViec|Thời giờ làm việc", "HinhThucTraLuong|Hình thức trả lương",
            "LuongCoBan|Lương cơ bản", "LuongCoBanChu|Lương cơ bản bằng chữ", "LuongDongBH|Lương đóng BH",
            "TongPhuCap|Tổng phụ cấp", "TongThuNhap|Lương + phụ cấp", "TongThuNhapChu|Lương + phụ cấp bằng chữ",
            "KhoanLuong|Danh sách khoản lương (mỗi dòng một khoản)",
            "CoDongBH|Có / Không đóng BH", "HopDongTruoc|Số HĐ trước (tái ký)",
            "NgayKetThuc|Ngày kết thúc thực tế", "LyDoZenvitiaDut|Lý do chấm dứt",
            "GhiChu|Ghi chú", "NgayIn|Ngày in",
        };
    }
}
