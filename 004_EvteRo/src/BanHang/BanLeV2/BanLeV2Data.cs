/*
 * Wraps the database reads and writes for the sales screens: invoice loading and cancellation,
 * product search and exact lookup priced from a chosen price list, stock on hand per warehouse,
 * product and customer groups, VIP cards, and saved promotion details. The class is static and
 * keeps no state. Each method builds its own SQL text or stored-procedure call and returns a
 * DataTable, a DataRow, a scalar or a dictionary. Price-list arguments pass through BangGia, so a
 * null or empty code falls back to MaBGLe. Paged queries go through PageSql, which adds a RowNoCol
 * column that DropRowNo removes before results reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using TalriRo;
using WelteRex;
using PrineVo;
using EvteRo.DataSync;
using EvteRo.Lookup.Handlers;

namespace EvteRo.BanHang.BanLeV2
{
    /// <summary>
    /// Data access cho module bán lẻ v2. Tái dùng SP của hệ hiện có,
    /// chỉ thêm thẻ VIP.
    /// </summary>
    internal static class BanLeV2Data
    {
        public const int ProductBatchSize = 50;
        /// <summary>
        /// Name of the ROW_NUMBER column that PageSql adds and DropRowNo removes. It must not clash
        /// with any real column in the paged queries.
        /// </summary>
        private const string RowNoCol = "BanLeV2_RowNo";

        // ---------- Hóa đơn ----------

        public static DataTable LoadHoaDonInfo(string id1)
        {
            return Db.FetchTable("S04S_GetHoaDonBanLeInfo",
                "@ID1", SqlDbType.NVarChar, id1);
        }

        public static DataTable LoadHoaDonItems(string id1)
        {
            return Db.FetchTable("S04S_GetHoaDonBanSiItem",
                "@ID1", SqlDbType.NVarChar, id1,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                "@type", SqlDbType.Int, 0);
        }

        /// <summary>Bảng giá bán lẻ mặc định: bảng giá lẻ đang sử dụng,
        /// ưu tiên bảng giá có cờ mặc định.</summary>
        public static string GetMaBGLeMacDinh()
        {
            // Only price lists with SuDung = 1 and LoaiBG = 1 qualify. Sorting MaBGMacDinh
            // descending puts a flagged list ahead of the others.
            object v = Db.QueryScalar(
                @"SELECT TOP(1) MaBG FROM dbo.S00T_DMGiaBan_Info WITH(NOLOCK)
WHERE SuDung = 1 AND LoaiBG = 1
ORDER BY MaBGMacDinh DESC");
            // When no row qualifies, the scalar is empty and "" is passed as the fallback text.
            return Fields.ToText(v, "");
        }

        public static DataTable LoadHinhThucTT()
        {
            return Db.QueryReturnTable(
                "SELECT Code = Ma, [Name] = Ten_V FROM dbo.S00T_HinhThucTT");
        }

        /// <summary>
        /// Cancels an invoice by ID1. It reverses card points, deletes the invoice's ledger rows,
        /// and flags the header, the items and the document links with Huy = 1. A failure is
        /// rethrown as InvalidOperationException that wraps the original exception.
        /// </summary>
        public static void HuyHoaDon(string id1)
        {
            Exception error = null;
            // All steps share one ExecTran call. The point reversals run first, while this
            // invoice's S07T_TheVip_GiaoDich rows still exist; the loop below deletes those rows.
            Db.ExecTran(db =>
            {
                // Hoàn điểm: chuyển đổi SAU = hoàn điểm đã dùng,
                // chuyển đổi TRƯỚC = gỡ điểm tích lũy đã cộng khi bán.
                BanLeV2DoiDiem.HoanDiem(db, id1);
                BanLeV2DoiDiem.GoDiemTichLuy(db, id1);
                // These four tables are cleared by ID1. The invoice header and items are kept and
                // only flagged as cancelled.
                foreach (string tb in new[] { "S10T_SoHangHoa", "S10T_CongNoCT_PhaiThu",
                    "S10T_SoTongHop", "S07T_TheVip_GiaoDich" })
                {
                    db.ExecNonQuery("DELETE " + tb + " WHERE ID1 = @ID1",
                        "@ID1", SqlDbType.NVarChar, id1);
                }
                // Records who cancelled the invoice and when, using the current user and the local
                // clock.
                db.ExecNonQuery(
                    "UPDATE S04T_HOADONBAN_INFO SET Huy = 1, NgayHuy = @NgayHuy, UserHuy = @UserHuy WHERE ID1 = @ID1",
                    "@ID1", SqlDbType.NVarChar, id1,
                    "@NgayHuy", SqlDbType.NVarChar, DateUtils.SqlValueTime(DateTime.Now),
                    "@UserHuy", SqlDbType.NVarChar, CurrentUser.User);
                db.ExecNonQuery(
                    "UPDATE S04T_HOADONBAN_ITEM SET Huy = 1 WHERE ID1 = @ID1",
                    "@ID1", SqlDbType.NVarChar, id1);
                db.ExecNonQuery(
                    "UPDATE dbo.S00T_LinkChungTu SET Huy = 1 WHERE TID1 = @ID1",
                    "@ID1", SqlDbType.NVarChar, id1);
            }, ex => error = ex);
            // ExecTran báo lỗi qua callback → ném ra ngoài cho caller hiện thông báo.
            if (error != null)
                throw new InvalidOperationException("Hủy hóa đơn không thành công: " + error.Message, error);
        }

        // ---------- Hàng hóa ----------

        // Bảng giá bán lẻ chuẩn — đọc lại mỗi lần dùng.
        private static string MaBGLe
        {
            get { return SyncGiaInfo.GetBangGiaMacDinh(LoaiBangGia.DaiLy); }
        }

        /// <summary>Tìm hàng bán lẻ theo nhóm hàng và từ khóa (mã, barcode, tên), phân trang
        /// theo skip/take. total = -1 nếu bỏ qua đếm.</summary>
        public static DataTable SearchProducts(string keyword, string nhomHang,
            int skip, int take, bool withTotal, out int total, string maBG = null)
        {
            // An empty keyword turns @kw into '', which the WHERE clause treats as "no keyword
            // filter".
            string kw = (keyword ?? string.Empty).Trim();
            // null hoặc rỗng = bảng giá lẻ mặc định.
            maBG = BangGia(maBG);
            // One parameter list is shared by the count query and the page query. Skip is clamped
            // to 0 or more and Take to 1 or more.
            var p = new List<object>
            {
                "@MaBG", SqlDbType.NVarChar, maBG,
                "@strFilter", SqlDbType.NVarChar, string.Empty,
                "@Nhom", SqlDbType.NVarChar, nhomHang ?? string.Empty,
                "@kw", SqlDbType.NVarChar, kw.Length == 0 ? string.Empty : "%" + kw + "%",
                "@Skip", SqlDbType.Int, Math.Max(0, skip),
                "@Take", SqlDbType.Int, Math.Max(1, take)
            };
            string whereRows = @"
WHERE (@Nhom = '' OR x.NhomHang = @Nhom)
  AND (@kw = '' OR x.Code LIKE @kw OR x.MaBarCode LIKE @kw
       OR x.[Name] COLLATE Vietnamese_CI_AI LIKE @kw COLLATE Vietnamese_CI_AI)";
            string from = "(" + SqlHangHoaGia + ") x";

            // The COUNT query runs only when withTotal is true; otherwise total is -1 and only one
            // round trip is made.
            total = withTotal
                ? Fields.ToInt(Db.QueryScalar("SELECT COUNT(1) FROM " + from + whereRows, p.ToArray()), 0)
                : -1;

            // SUBSTRING(@kw, 2, 4000) drops the leading %. For keyword "ab", @kw is "%ab%" and the
            // prefix pattern is "ab%", so codes starting with "ab" sort before other matches, then
            // by name and code.
            DataTable dt = Db.QueryReturnTable(
                PageSql("SELECT x.* FROM " + from + whereRows,
                    "CASE WHEN @kw <> '' AND x.Code LIKE SUBSTRING(@kw, 2, 4000) THEN 0 ELSE 1 END, x.[Name], x.Code"),
                p.ToArray());
            // The row-number column is dropped first, then MaBG is added (if absent) holding the
            // price list actually used.
            return WithMaBG(DropRowNo(dt), maBG);
        }

        /// <summary>Phân trang một câu "SELECT x.* ..." bằng ROW_NUMBER theo @Skip/@Take.</summary>
        private static string PageSql(string selectXFromWhere, string orderBy)
        {
            // The input must contain "SELECT x.*". If it doesn't, IndexOf returns -1 and Substring
            // throws ArgumentOutOfRangeException. Only the first occurrence is rewritten.
            int i = selectXFromWhere.IndexOf("SELECT x.*", StringComparison.Ordinal);
            string inner = selectXFromWhere.Substring(0, i)
                + "SELECT x.*, " + RowNoCol + " = ROW_NUMBER() OVER (ORDER BY " + orderBy + ")"
                + selectXFromWhere.Substring(i + "SELECT x.*".Length);
            // Rows numbered above @Skip up to @Skip + @Take are kept. With Skip 50 and Take 50,
            // rows 51 to 100 come back in row-number order.
            return "SELECT p.* FROM (" + inner + ") p WHERE p." + RowNoCol
                + " > @Skip AND p." + RowNoCol + " <= @Skip + @Take ORDER BY p." + RowNoCol;
        }

        private static DataTable DropRowNo(DataTable dt)
        {
            if (dt != null && dt.Columns.Contains(RowNoCol))
                dt.Columns.Remove(RowNoCol);
            return dt;
        }

        /// <summary>Tra trực tiếp theo mã (barcode / mã hàng).</summary>
        public static DataRow FindProductExact(string code, string maBG = null)
        {
            maBG = BangGia(maBG);
            // @strFilter only narrows the lookup query. The loop then keeps the first row whose
            // Code or MaBarCode equals the input, ignoring case, and returns null if none does.
            DataTable dt = Db.QueryReturnTable(SqlHangHoaGia,
                "@MaBG", SqlDbType.NVarChar, maBG,
                "@strFilter", SqlDbType.NVarChar, code);
            foreach (DataRow r in dt.Rows)
            {
                if (string.Equals(CoreCols.GetString("Code", r), code, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(CoreCols.GetString("MaBarCode", r), code, StringComparison.OrdinalIgnoreCase))
                {
                    // MaBG is added to the whole table so the returned row carries it too.
                    WithMaBG(dt, maBG);
                    return r;
                }
            }
            return null;
        }

        /// <summary>Tải hàng theo MaHang, chỉ nhận dòng có Code = MaHang.</summary>
        public static DataRow FindProductByMaHang(string maHang, string maBG = null)
        {
            maBG = BangGia(maBG);
            DataTable dt = Db.QueryReturnTable(SqlHangHoaGia,
                "@MaBG", SqlDbType.NVarChar, maBG,
                "@strFilter", SqlDbType.NVarChar, maHang);
            foreach (DataRow r in dt.Rows)
            {
                // A row must match on both MaHang and Code, so rows whose Code differs from their
                // MaHang are skipped even when MaHang matches.
                if (string.Equals(CoreCols.GetString("MaHang", r), maHang, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(CoreCols.GetString("Code", r), maHang, StringComparison.OrdinalIgnoreCase))
                {
                    WithMaBG(dt, maBG);
                    return r;
                }
            }
            return null;
        }

        /// <summary>SQL hàng hóa kèm giá của lookup hàng hóa, nhưng GiaBanSi luôn lấy Gia1
        /// (bỏ nhánh chọn Gia2 theo MoHinhGia).</summary>
        private static string SqlHangHoaGia
        {
            // Rebuilt from the shared lookup SQL on every access. If that text no longer matches
            // the pattern, Regex.Replace returns it unchanged and GiaBanSi still follows
            // MoHinhGia.
            get
            {
                // MoHinhGia ≠ 0 → Gia2, ngược lại Gia1: thay cả biểu thức bằng nhánh Gia1.
                return Regex.Replace(LookupHangHoaSetup.SQL_HangHoaGia,
                    @"GiaBanSi\s*=\s*CASE WHEN ISNULL\(h\.MoHinhGia, 0\) <> 0\s*"
                    + @"THEN COALESCE\(g\.Gia2, gp\.Gia2, 0\)\s*ELSE (COALESCE\(g\.Gia1, gp\.Gia1, 0\)) END",
                    "GiaBanSi = $1");
            }
        }

        private static string BangGia(string maBG)
        {
            return string.IsNullOrEmpty(maBG) ? MaBGLe : maBG;
        }

        /// <summary>Áp giá (Gia1) của bảng giá đang chọn cho một dòng hàng,
        /// theo mã và ĐVT; không tìm thấy giá thì giữ nguyên dòng.</summary>
        public static void ApplyBangGia(DataRow row, string maBG)
        {
            if (row == null) return;
            maBG = BangGia(maBG);
            string code = CoreCols.GetString("Code", row);
            string maHang = CoreCols.GetString("MaHang", row);
            // Either key stands in for the other when one is missing. The method returns only when
            // both are empty.
            if (string.IsNullOrEmpty(code)) code = maHang;
            if (string.IsNullOrEmpty(maHang)) maHang = code;
            // An empty DVT makes the query use the unit stored on the product in S00T_HangHoa.
            string dvt = row.Table.Columns.Contains("DVT") ? CoreCols.GetString("DVT", row) : "";
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(maBG)) return;
            // A price entered under Code is preferred over one under MaHang. Cancelled price lines
            // (Huy = 1) are ignored.
            DataTable t = Db.QueryReturnTable(
@"
SELECT TOP(1) g.Gia1
FROM dbo.S00T_DMGiaBan_Item g WITH(NOLOCK)
    LEFT JOIN dbo.S00T_HangHoa h WITH(NOLOCK) ON h.MaHang = @MaHang
WHERE g.MaBG = @MaBG
  AND ISNULL(g.Huy, 0) = 0
  AND g.MaDVT = CASE WHEN @DVT = '' THEN h.DVT ELSE @DVT END
  AND (g.MaHang = @Code OR g.MaHang = @MaHang)
ORDER BY CASE WHEN g.MaHang = @Code THEN 0 ELSE 1 END",
                "@MaBG", SqlDbType.NVarChar, maBG,
                "@Code", SqlDbType.NVarChar, code,
                "@MaHang", SqlDbType.NVarChar, maHang,
                "@DVT", SqlDbType.NVarChar, dvt);
            // With no matching price, the row keeps its current prices and MaBG.
            if (t.Rows.Count == 0) return;
            double gia = CoreCols.GetDouble("Gia1", t.Rows[0]);
            // GiaBanSi and GiaDVTCB both receive Gia1, and MaBG records which list supplied it.
            SetCol(row, "GiaBanSi", gia);
            SetCol(row, "GiaDVTCB", gia);
            SetCol(row, "MaBG", maBG);
        }

        private static void SetCol(DataRow row, string col, object value)
        {
            // A missing column is added to the whole table, typed from the runtime type of the
            // first value written. A null value would throw here.
            if (!row.Table.Columns.Contains(col))
                row.Table.Columns.Add(col, value.GetType());
            row[col] = value;
        }

        private static DataTable WithMaBG(DataTable dt, string maBG)
        {
            // An existing MaBG column is left untouched, so rows that already hold a value keep
            // it.
            if (!dt.Columns.Contains("MaBG"))
            {
                dt.Columns.Add("MaBG", typeof(string));
                foreach (DataRow r in dt.Rows) r["MaBG"] = maBG;
            }
            return dt;
        }

        // ---------- Tồn kho ----------

        /// <summary>
        /// Tồn kho của danh sách mã trong một kho, một query duy nhất: tồn đầu kỳ của năm
        /// gần nhất cộng nhập/xuất trong sổ hàng hóa đến hết hôm nay. Chỉ trả về mã có
        /// tính tồn kho (mã biến thể không có trong danh mục vẫn tính nếu có phát sinh).
        /// </summary>
        public static Dictionary<string, double> LoadTonKho(string maKho, ICollection<string> codes)
        {
            var ton = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            // Returns an empty, case-insensitive dictionary without querying when the warehouse or
            // the code list is missing.
            if (string.IsNullOrEmpty(maKho) || codes == null || codes.Count == 0) return ton;

            var p = new List<object> { "@MaKho", SqlDbType.NVarChar, maKho };
            var ph = new List<string>();
            int i = 0;
            // One parameter per code. Three codes become @c0, @c1 and @c2, used both in the VALUES
            // list and in the IN lists.
            foreach (string c in codes) { string par = "@c" + (i++); ph.Add(par); p.Add(par); p.Add(SqlDbType.NVarChar); p.Add(c); }
            string list = string.Join(",", ph);

            // @fd is midnight at the start of tomorrow, so movements up to the end of today count.
            // For each code, stock is the opening quantity of the latest year up to now plus Nhap
            // quantities minus Xuat quantities dated in or after that year, or in any year when
            // there is no opening row.
            DataTable dt = Db.QueryReturnTable(@"
DECLARE @fd DATETIME = DATEADD(d, DATEDIFF(d, 0, GETDATE()), 1), @year INT = YEAR(GETDATE());
WITH ma AS (SELECT MaHang = v FROM (VALUES " + string.Join(",", ph.ConvertAll(n => "(" + n + ")")) + @") t(v)),
namDK AS (
    SELECT d.MaHang, Nam = MAX(d.Nam) FROM dbo.S00T_DKTonKho d WITH (NOLOCK)
    WHERE d.Nam <= @year AND d.MaKho = @MaKho AND d.MaHang IN (" + list + @") GROUP BY d.MaHang
), ps AS (
    SELECT d.MaHang, SL = d.SoLuong
    FROM dbo.S00T_DKTonKho d WITH (NOLOCK) JOIN namDK n ON n.MaHang = d.MaHang AND n.Nam = d.Nam
    WHERE d.MaKho = @MaKho
    UNION ALL
    SELECT s.MaHang, SL = CASE WHEN s.LoaiNX = 'Nhap' THEN ISNULL(s.SLNhap, 0) ELSE -ISNULL(s.SLXuat, 0) END
    FROM dbo.S10T_SoHangHoa s WITH (NOLOCK) LEFT JOIN namDK n ON n.MaHang = s.MaHang
    WHERE s.MaKho = @MaKho AND s.MaHang IN (" + list + @") AND s.NgayLap < @fd AND s.LoaiNX IN ('Nhap', 'Xuat')
      AND (n.Nam IS NULL OR YEAR(s.NgayLap) >= n.Nam)
)
SELECT ma.MaHang, SLTon = ISNULL(SUM(ps.SL), 0),
    -- Mã biến thể không khớp S00T_HangHoa.MaHang -> vẫn tính; mã hàng thường theo cờ TinhTonKho như proc gốc
    TinhTon = CASE WHEN MAX(h.MaHang) IS NULL THEN CASE WHEN COUNT(ps.MaHang) > 0 THEN 1 ELSE 0 END
                   WHEN MAX(CAST(ISNULL(h.TinhTonKho, 0) AS INT)) = 1 THEN 1 ELSE 0 END
FROM ma
    LEFT JOIN ps ON ps.MaHang = ma.MaHang
    LEFT JOIN dbo.S00T_HangHoa h WITH (NOLOCK) ON h.MaHang = ma.MaHang
GROUP BY ma.MaHang", p.ToArray());

            foreach (DataRow r in dt.Rows)
            {
                // Codes whose TinhTon is 0 are left out entirely, so a missing key means stock is
                // not tracked, not that it is zero.
                if (CoreCols.GetDouble("TinhTon", r) > 0)
                    ton[CoreCols.GetString("MaHang", r)] = CoreCols.GetDouble("SLTon", r);
            }
            return ton;
        }

        // ---------- Nhóm hàng / nhóm khách ----------

        public static DataTable LoadNhomHang()
        {
            return Db.QueryReturnTable("S00S_GetCodeName_NhomHang 'v'");
        }

        public static DataTable LoadNhomKhachHang()
        {
            return Db.QueryReturnTable("S00S_GetCodeNhame_NhomKH 'v'");
        }

        // ---------- Thẻ VIP (thuần additive) ----------

        public static DataTable LoadLoaiTheVip()
        {
            // The code doubles as the display name.
            return Db.QueryReturnTable(
                "SELECT Code = MaLoaiThe, [Name] = MaLoaiThe, DiemQuyDoiMD, HeSoQuyDoiTien "
                + "FROM dbo.S07T_LoaiTheVip WITH (NOLOCK) ORDER BY MaLoaiThe");
        }

        /// <summary>Danh sách thẻ VIP lọc theo từ khóa, loại thẻ, trạng thái sử dụng
        /// (âm = tất cả), có sắp xếp và phân trang.</summary>
        public static DataTable SearchTheVip(string keyword, string loaiThe, int? suDung,
            string sort, int page, int pageSize, out int total)
        {
            // An empty keyword yields '%%', which the WHERE clause reads as "no keyword filter".
            string like = "%" + (keyword ?? string.Empty).Trim() + "%";
            string where = @"
WHERE (@kw = '%%' OR v.MaThe LIKE @kw OR v.DienThoai LIKE @kw OR v.TenKH LIKE @kw OR v.MaThe2 LIKE @kw)
  AND (@LoaiThe = '' OR v.LoaiThe = @LoaiThe)
  AND (@SuDung < 0 OR ISNULL(v.SuDung, 0) = @SuDung)";
            string order;
            // Sort keys other than "Diem" and "Ten", including null, fall back to newest first.
            switch (sort)
            {
                case "Diem": order = "x.DiemTichLuy DESC"; break;
                case "Ten": order = "x.TenKH"; break;
                default: order = "x.NgayTao DESC, x.MaThe DESC"; break;
            }
            // A null suDung becomes -1, which matches every status. Page is clamped to 1 or more:
            // page 3 with size 20 gives Skip 40, so rows 41 to 60.
            var p = new object[]
            {
                "@kw", SqlDbType.NVarChar, like,
                "@LoaiThe", SqlDbType.NVarChar, loaiThe ?? string.Empty,
                "@SuDung", SqlDbType.Int, suDung.GetValueOrDefault(-1),
                "@Skip", SqlDbType.Int, Math.Max(0, page - 1) * pageSize,
                "@Take", SqlDbType.Int, pageSize
            };
            // The count runs against the base table with the same WHERE clause. It also receives
            // @Skip and @Take, which the count does not use.
            total = Fields.ToInt(Db.QueryScalar(
                "SELECT COUNT(1) FROM dbo.S07T_TheVip v WITH (NOLOCK)" + where, p), 0);
            return DropRowNo(Db.QueryReturnTable(
                PageSql(@"SELECT x.* FROM (
" + TheVipSelect + where + ") x", order), p));
        }

        /// <summary>
        /// DiemQuyDoiMD falls back in order: the card's nonzero value, the card type's value, the
        /// numeric DiemQuyDoi system setting, then 200. A setting that fails the ISNUMERIC check
        /// gives NULL and moves the chain on.
        /// </summary>
        private const string TheVipSelect = @"
SELECT v.MaThe, v.TenKH, v.DienThoai, v.DiaChi, v.SinhNhat, v.LoaiThe, v.NgayPhatHanh, v.NgayHetHan,
    MucChietKhau = ISNULL(v.MucChietKhau, 0), DiemTichLuy = ISNULL(v.DiemTichLuy, 0),
    DiemDaSuDung = ISNULL(v.DiemDaSuDung, 0), DoanhSoTichLuy = ISNULL(v.DoanhSoTichLuy, 0),
    HeSoQuyDoiDiem = ISNULL(v.HeSoQuyDoiDiem, 1), HeSoQuyDoiTien = ISNULL(v.HeSoQuyDoiTien, 0),
    DiemQuyDoiMD = COALESCE(NULLIF(v.DiemQuyDoiMD, 0), lt.DiemQuyDoiMD,
        (SELECT TOP (1) CASE WHEN ISNUMERIC(GiaTri + 'e0') = 1 THEN CONVERT(FLOAT, GiaTri) END
         FROM dbo.S00T_HeThong WITH (NOLOCK) WHERE MaTS = 'DiemQuyDoi'), 200),
    SoDiemMacDinh = ISNULL(v.SoDiemMacDinh, 0),
    HeSoQuyDoiTienLoai = lt.HeSoQuyDoiTien,
    SuDung = ISNULL(v.SuDung, 0), v.GhiChu, v.NgayTao,
    MaKH = kh.MaKH, Email = kh.Email, NhomKH = kh.NhomKH
FROM dbo.S07T_TheVip v WITH (NOLOCK)
    LEFT JOIN dbo.S07T_LoaiTheVip lt WITH (NOLOCK) ON lt.MaLoaiThe = v.LoaiThe
    -- Khách của thẻ: MaKH (combo Khách hàng trên S07F_TheVip) trước, không có thì khách trùng mã thẻ / cùng SĐT
    OUTER APPLY (SELECT TOP (1) k.MaKH, k.Email, k.NhomKH FROM dbo.S00T_KhachHang k WITH (NOLOCK)
                 WHERE k.MaKH = NULLIF(v.MaKH, '') OR k.MaKH = v.MaThe OR (ISNULL(v.DienThoai, '') <> '' AND k.DienThoai = v.DienThoai)
                 ORDER BY CASE WHEN k.MaKH = NULLIF(v.MaKH, '') THEN 0 WHEN k.MaKH = v.MaThe THEN 1 ELSE 2 END) kh";

        public static DataRow GetTheVip(string maThe)
        {
            if (string.IsNullOrWhiteSpace(maThe)) return null;
            // Unlike the search and suggestion queries, this lookup applies no status or
            // validity-date filter.
            DataTable dt = Db.QueryReturnTable(TheVipSelect + " WHERE v.MaThe = @MaThe",
                "@MaThe", SqlDbType.NVarChar, maThe.Trim());
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>Thẻ VIP khớp tuyệt đối: thẻ đang sử dụng, trong hạn, khớp MaThe
        /// hoặc MaThe2 hoặc SĐT.</summary>
        public static DataTable FindTheVipExact(string keyword)
        {
            // Several cards can match when they share MaThe2 or a phone number, so a table is
            // returned. The expiry check uses today's date, so a card stays valid through its
            // expiry day.
            return Db.QueryReturnTable(TheVipSelect + @"
WHERE ISNULL(v.SuDung, 0) = 1 AND (v.MaThe = @kw OR v.MaThe2 = @kw OR v.DienThoai = @kw)
  AND (v.NgayPhatHanh IS NULL OR v.NgayPhatHanh <= GETDATE())
  AND (v.NgayHetHan IS NULL OR v.NgayHetHan >= CAST(GETDATE() AS DATE))",
                "@kw", SqlDbType.NVarChar, (keyword ?? string.Empty).Trim());
        }

        /// <summary>Gợi ý thẻ VIP lúc gõ: thẻ đang sử dụng, trong hạn, có mã/mã phụ/SĐT/tên
        /// chứa từ khóa; ưu tiên khớp đúng, rồi khớp đầu chuỗi, rồi theo tên.</summary>
        public static DataTable SuggestTheVip(string keyword, int take)
        {
            string kw = (keyword ?? string.Empty).Trim();
            // Exact matches on MaThe or DienThoai rank 0, prefix matches on code, phone or name
            // rank 1, and the rest rank 2, each tier ordered by name. MaThe2 matches can only
            // reach rank 2.
            return Db.QueryReturnTable(@"SELECT TOP (@Take) x.* FROM (
" + TheVipSelect + @"
WHERE ISNULL(v.SuDung, 0) = 1
  AND (v.MaThe LIKE @Like OR v.MaThe2 LIKE @Like OR v.DienThoai LIKE @Like OR v.TenKH LIKE @Like)
  AND (v.NgayPhatHanh IS NULL OR v.NgayPhatHanh <= GETDATE())
  AND (v.NgayHetHan IS NULL OR v.NgayHetHan >= CAST(GETDATE() AS DATE))
) x
ORDER BY CASE WHEN x.MaThe = @kw OR x.DienThoai = @kw THEN 0
              WHEN x.MaThe LIKE @Prefix OR x.DienThoai LIKE @Prefix OR x.TenKH LIKE @Prefix THEN 1 ELSE 2 END,
         x.TenKH",
                "@Take", SqlDbType.Int, take,
                "@kw", SqlDbType.NVarChar, kw,
                "@Like", SqlDbType.NVarChar, "%" + kw + "%",
                "@Prefix", SqlDbType.NVarChar, kw + "%");
        }

        public static DataTable LoadLichSuTheVip(string maThe, DateTime from, DateTime to)
        {
            // The upper bound is the day after to, exclusive, so the whole to day is included.
            // With from equal to to, one full day is returned.
            return Db.QueryReturnTable(@"
SELECT NgayLap, LoaiCT, ID1, ID2, TongTien = ISNULL(TongTien, 0), SoDiemTang = ISNULL(SoDiemTang, 0),
    DiemTichLuy = ISNULL(DiemTichLuy, 0), LoaiPhieu, ThuocTinh
FROM dbo.S07T_TheVip_GiaoDich WITH (NOLOCK)
WHERE MaThe = @MaThe AND NgayLap >= @From AND NgayLap < @To
ORDER BY NgayLap DESC",
                "@MaThe", SqlDbType.NVarChar, maThe,
                "@From", SqlDbType.DateTime, from.Date,
                "@To", SqlDbType.DateTime, to.Date.AddDays(1));
        }

        /// <summary>Giao dịch đổi điểm gắn hóa đơn: trả số điểm trả lại (dương)
        /// và tiền mặt chi kèm để hoàn khi hủy hóa đơn.</summary>
        public static DataRow GetDoiDiem(string id1)
        {
            // SoDiemTang is stored negated for this entry type, so negating it again yields a
            // positive point count. Returns null when the invoice has no DoiDiem entry.
            DataTable dt = Db.QueryReturnTable(@"
SELECT TOP (1) MaThe, SoDiem = -ISNULL(SoDiemTang, 0), SoTien = ISNULL(TongTien, 0)
FROM dbo.S07T_TheVip_GiaoDich WITH (NOLOCK)
WHERE ID1 = @ID1 AND LoaiPhieu = @LoaiPhieu",
                "@ID1", SqlDbType.NVarChar, id1,
                "@LoaiPhieu", SqlDbType.NVarChar, "DoiDiem");
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        public static DataRow GetPrintSummary(string id1)
        {
            // An aggregate with no GROUP BY returns one row even with no audit records: SoLan 0
            // and NgayGio NULL. Only rows with OutputMode 0 or NULL count, and UserID comes from
            // the latest one, ties broken by ID.
            DataTable dt = Db.QueryReturnTable(@"
SELECT SoLan = COUNT(1), NgayGio = MAX(NgayGio),
    UserID = (SELECT TOP (1) UserID FROM dbo.sys_ReportAudit WITH (NOLOCK)
              WHERE ID1 = @ID1 AND ISNULL(OutputMode, 0) = 0 ORDER BY NgayGio DESC, ID DESC)
FROM dbo.sys_ReportAudit WITH (NOLOCK)
WHERE ID1 = @ID1 AND ISNULL(OutputMode, 0) = 0",
                "@ID1", SqlDbType.NVarChar, id1);
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }
        // ---------- Khuyến mãi đang áp dụng (view hóa đơn đã lưu) ----------

        /// <summary>Chi tiết khuyến mãi của hóa đơn: KMHoaDon/KMMaHang/KMTangHang.
        /// Loại khác trả về bảng rỗng.</summary>
        public static DataTable LoadChiTietKhuyenMai(string id1, string loaiKMai)
        {
            string sp;
            switch (loaiKMai)
            {
                case "KMHoaDon": sp = "S07S_GetDataItem_KhuyenMaiHoaDon"; break;
                case "KMMaHang": sp = "S07S_GetDataItem_KhuyenMaiMaHang"; break;
                case "KMTangHang": sp = "S07S_GetDataItem_KhuyenMaiTangHang"; break;
                // The returned table has no columns.
                default: return new DataTable();
            }
            return Db.FetchTable(sp,
                "@ID1", SqlDbType.NVarChar, id1,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language);
        }

        /// <summary>GhiChu của S07T_KhuyenMai, đọc trực tiếp từ bảng.</summary>
        public static string GetGhiChuKhuyenMai(string id1)
        {
            return Fields.ToText(Db.QueryScalar(
                "SELECT GhiChu FROM dbo.S07T_KhuyenMai WITH (NOLOCK) WHERE ID1 = @ID1",
                "@ID1", SqlDbType.NVarChar, id1), "");
        }
    }
}
