/*
 * Loads invoice item rows joined with their invoice header for a date window, together with how
 * many times each item was exported and who did it last. It also writes quick grid edits back to
 * the item table and records a history row for each changed cell. Export events are recorded
 * through ReportAudits, and the combined edit and export history of one item can be read back.
 * LayDuLieu checks the date range with KiemTraKhoangNgay before querying. LuuThayDoi uses
 * GiaTriChuoi, through GiongNhau, to drop cells whose normalised old and new values match.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Module.Reports;

namespace EvteRo.PosSanXuat.ExportGiaCong
{
    /// <summary>Một ô bị sửa: dòng (ItemID/ID1/MaHang), tên trường + giá trị cũ/mới.</summary>
    public sealed class ThayDoiTruong
    {
        /// <summary>
        /// Item key: the UPDATE statements match it against S04T_HOADONBAN_ITEM.ID, and it is
        /// stored as ItemID in the history table.
        /// </summary>
        public long ItemID { get; set; }
        public string ID1 { get; set; }
        public string MaHang { get; set; }
        public string TenTruong { get; set; }
        public object GiaTriCu { get; set; }
        public object GiaTriMoi { get; set; }
    }

    /// <summary>S04T_HOADONBAN_ITEM JOIN _INFO cho màn Export sản xuất gia công. Chỉ trả dòng (không rollup HĐ);
    /// SoLanExport/NgayExport/UserExport lấy từ sys_ReportAuditItem.</summary>
    public static class ExportGiaCongRepository
    {
        /// <summary>Khoảng ngày tối đa cho phép truy vấn (30 ngày) để tránh
        /// load quá nhiều dòng. Kiểm tra trả về null nếu hợp lệ, chuỗi lỗi nếu không.</summary>
        public const int SoNgayToiDa = 30;

        /// <summary>
        /// Only the date parts are compared. For example, 01/03 to 31/03 is 30 days and passes,
        /// while 01/03 to 01/04 is 31 days and returns the error text. A null result means the
        /// range is valid.
        /// </summary>
        public static string KiemTraKhoangNgay(DateTime tuNgay, DateTime denNgay)
        {
            if (denNgay.Date < tuNgay.Date)
                return "Đến ngày phải sau hoặc bằng từ ngày.";
            if ((denNgay.Date - tuNgay.Date).TotalDays > SoNgayToiDa)
                return "Chỉ được lọc trong vòng " + SoNgayToiDa + " ngày (từ "
                    + tuNgay.ToString("dd/MM/yyyy") + " đến " + denNgay.ToString("dd/MM/yyyy")
                    + " là " + (denNgay.Date - tuNgay.Date).TotalDays + " ngày).";
            return null;
        }

        /// <summary>
        /// The range is checked first, so an invalid range throws ArgumentException before any
        /// query runs.
        /// </summary>
        public static DataTable LayDuLieu(LoaiNgayExport loaiNgay, DateTime tuNgay, DateTime denNgay,
            string maHang, TrangThaiExport trangThai, DbExecutor db = null)
        {
            string loi = KiemTraKhoangNgay(tuNgay, denNgay);
            if (loi != null) throw new ArgumentException(loi);

            // Only one of two fixed column names can reach the SQL text, so the concatenation
            // below never carries user input. The same column drives both the filter and the first
            // sort key.
            string colNgay = loaiNgay == LoaiNgayExport.NgayHoaDon ? "a.NgayHoaDon" : "a.NgayLap";

            // SoLanExport counts this item's audit rows. NgayExport and UserExport come from the
            // latest of those rows, by LanIn and then AuditID. TrangThai 0 keeps all rows, 1 keeps
            // rows never exported, and 2 keeps rows exported at least once. An empty MaHang
            // disables the item filter. Cancelled headers, cancelled items and LineType 'V' are
            // excluded.
            string sql =
                "SELECT CAST(0 AS BIT) AS Chon, b.ID AS ItemID,\r\n" +
                "    a.ID2 AS SoCT, a.SoHoaDon, a.NgayLap, a.NgayHoaDon AS NgayGiao, a.NgayHoaDon, a.MaKH, a.TenKH, a.DcGiaoHang,\r\n" +
                "    a.DiaChi AS DiaChiKH, a.DienThoai AS DienThoaiKH, a.MaNVKD, a.GhiChu AS GhiChuHD,\r\n" +
                "    a.Field1 AS HD_Field1, a.Field2 AS HD_Field2, a.Field3 AS HD_Field3, a.Field4 AS HD_Field4, a.Field5 AS HD_Field5,\r\n" +
                "    TenHang = COALESCE(NULLIF(b.TenHang2, N''), hh.TenHang_V),\r\n" +
                "    DoDai1000 = b.DoDai * 1000, DoRong1000 = b.DoRong * 1000,\r\n" +
                "    SoLanExport = ISNULL(ex.SoLan, 0), NgayExport = exc.NgayGio, UserExport = exc.UserID,\r\n" +
                "    b.*\r\n" +
                "FROM dbo.S04T_HOADONBAN_INFO a WITH (NOLOCK)\r\n" +
                "INNER JOIN dbo.S04T_HOADONBAN_ITEM b WITH (NOLOCK) ON a.ID1 = b.ID1\r\n" +
                "LEFT JOIN dbo.S00T_HangHoa hh WITH (NOLOCK) ON hh.MaHang = b.MaHang\r\n" +
                "OUTER APPLY (SELECT COUNT_BIG(1) AS SoLan FROM dbo.sys_ReportAuditItem rai WITH (NOLOCK) WHERE rai.ID1 = a.ID1 AND rai.ID = b.ID) ex\r\n" +
                "OUTER APPLY (SELECT TOP 1 rai.NgayGio, rai.UserID FROM dbo.sys_ReportAuditItem rai WITH (NOLOCK)\r\n" +
                "    WHERE rai.ID1 = a.ID1 AND rai.ID = b.ID ORDER BY rai.LanIn DESC, rai.AuditID DESC) exc\r\n" +
                "WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(b.Huy, 0) = 0 AND ISNULL(b.LineType, '') <> 'V'\r\n" +
                "    AND " + colNgay + " >= @TuNgay AND " + colNgay + " < @DenNgay\r\n" +
                "    AND (@MaHang = N'' OR b.MaHang = @MaHang)\r\n" +
                "    AND (@TrangThai = 0 OR (@TrangThai = 1 AND ISNULL(ex.SoLan, 0) = 0) OR (@TrangThai = 2 AND ISNULL(ex.SoLan, 0) > 0))\r\n" +
                "ORDER BY " + colNgay + ", a.ID2, ISNULL(b.RowOrder, 0), b.ID";

            // The parameters are flat triples of name, SqlDbType and value. @DenNgay is the next
            // midnight and is compared with <, so for example denNgay 15/03 includes the whole of
            // 15/03 up to 16/03 00:00.
            object[] param = {
                "@TuNgay", SqlDbType.DateTime, tuNgay.Date,
                "@DenNgay", SqlDbType.DateTime, denNgay.Date.AddDays(1),
                "@MaHang", SqlDbType.NVarChar, (maHang ?? "").Trim(),
                "@TrangThai", SqlDbType.Int, (int)trangThai,
            };

            var t = db != null
                ? db.ExecQuery_ReturnTable(sql, param)
                : Db.QueryReturnTable(sql, param);

            // Chon is a computed constant in the SELECT, so it is unlocked explicitly so the grid
            // can tick it.
            t.Columns["Chon"].ReadOnly = false;

            // Every column is unlocked so the grid can edit the quick-edit fields and any other
            // value in place.
            foreach (DataColumn c in t.Columns) c.ReadOnly = false;

            return t;
        }

        #region Lưu thay đổi ô (UPDATE trực tiếp S04T_HOADONBAN_ITEM)

        /// <summary>Cột được phép sửa nhanh tại lưới.</summary>
        public static readonly string[] TruongSuaNhanh = { "Field3", "DoDay", "CongDoanSX", "Field4", "KhoiLuong", "TrongLuong" };

        /// <summary>Câu lệnh UPDATE cho từng cột — tham số hóa để không cần nối chuỗi.</summary>
        private static readonly Dictionary<string, string> SqlCapNhat = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Field3",     "UPDATE dbo.S04T_HOADONBAN_ITEM SET Field3 = @V WHERE ID = @ID" },
            { "DoDay",      "UPDATE dbo.S04T_HOADONBAN_ITEM SET DoDay = @V WHERE ID = @ID" },
            { "CongDoanSX", "UPDATE dbo.S04T_HOADONBAN_ITEM SET CongDoanSX = @V WHERE ID = @ID" },
            { "Field4",     "UPDATE dbo.S04T_HOADONBAN_ITEM SET Field4 = @V WHERE ID = @ID" },
            { "KhoiLuong",  "UPDATE dbo.S04T_HOADONBAN_ITEM SET KhoiLuong = @V WHERE ID = @ID" },
            { "TrongLuong", "UPDATE dbo.S04T_HOADONBAN_ITEM SET TrongLuong = @V WHERE ID = @ID" },
        };

        /// <summary>
        /// These fields are compared as numbers in GiaTriChuoi and written as SqlDbType.Float in
        /// LuuThayDoi.
        /// </summary>
        private static readonly HashSet<string> TruongSo = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "DoDay", "KhoiLuong", "TrongLuong" };

        /// <summary>Chuẩn hóa giá trị để so sánh / ghi lịch sử (cũ/mới): cột số rỗng coi là "0" và
        /// bỏ số 0 thừa; cột chuỗi cắt khoảng trắng.</summary>
        public static string GiaTriChuoi(string truong, object v)
        {
            // For a numeric field, null or DBNull gives "0", and a value that parses is reprinted
            // without trailing zeros, so 1.50 becomes "1.5" and 2.0 becomes "2". Text that does
            // not parse falls through to the trimmed string. A non-numeric field gives "" for null
            // and otherwise its trimmed invariant-culture text.
            if (v == null || v == DBNull.Value) return TruongSo.Contains(truong) ? "0" : "";
            if (TruongSo.Contains(truong))
            {
                double d;
                if (v is IConvertible && double.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                    return d.ToString("0.##########", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(v, CultureInfo.InvariantCulture).Trim();
        }

        /// <summary>
        /// Because both sides are normalised first, null and 0 are equal in a numeric field, and
        /// "abc " equals "abc" in a text field.
        /// </summary>
        public static bool GiongNhau(string truong, object a, object b)
        {
            return string.Equals(GiaTriChuoi(truong, a), GiaTriChuoi(truong, b), StringComparison.Ordinal);
        }

        /// <summary>Ghi các thay đổi thực sự (bỏ ô không đổi) qua <paramref name="db"/>, mỗi ô kèm một
        /// dòng lịch sử. Trả số ô đã ghi.</summary>
        public static int LuuThayDoi(DbExecutor db, IEnumerable<ThayDoiTruong> thayDoi, string nguoiDung)
        {
            // A null input is treated as empty. Unchanged cells are removed before any write, so
            // they get neither an UPDATE nor a history row.
            var danhSach = (thayDoi ?? Enumerable.Empty<ThayDoiTruong>())
                .Where(x => !GiongNhau(x.TenTruong, x.GiaTriCu, x.GiaTriMoi)).ToList();

            string may = Environment.MachineName;
            foreach (var x in danhSach)
            {
                // A field name outside SqlCapNhat (matched case-insensitively) throws. Any UPDATE
                // and history INSERT issued earlier in this loop has already been executed through
                // db.
                if (!SqlCapNhat.ContainsKey(x.TenTruong))
                    throw new InvalidOperationException("Trường không được sửa nhanh: " + x.TenTruong);

                // Giá trị rỗng ghi NULL; cột số ghi kiểu double.
                if (TruongSo.Contains(x.TenTruong))
                {
                    object giaTriSo = (x.GiaTriMoi == null || x.GiaTriMoi == DBNull.Value)
                        ? (object)DBNull.Value
                        : Convert.ToDouble(x.GiaTriMoi);
                    db.ExecNonQuery(SqlCapNhat[x.TenTruong], "@V", SqlDbType.Float, giaTriSo, "@ID", SqlDbType.BigInt, x.ItemID);
                }
                else
                {
                    // The value is trimmed, and an empty result is written as NULL rather than as
                    // an empty string.
                    string giaTriChuoi = GiaTriChuoi(x.TenTruong, x.GiaTriMoi);
                    db.ExecNonQuery(SqlCapNhat[x.TenTruong], "@V", SqlDbType.NVarChar, giaTriChuoi.Length == 0 ? DBNull.Value : (object)giaTriChuoi, "@ID", SqlDbType.BigInt, x.ItemID);
                }

                // One history row is written per changed cell, storing the normalised old and new
                // text. The timestamp comes from the database server's GETDATE.
                db.ExecNonQuery(
                    @"INSERT INTO dbo.S06T_ExportGC_LichSu (ItemID, ID1, MaHang, TenTruong, GiaTriCu, GiaTriMoi, UserName, MayTinh, NgaySua)
VALUES (@ItemID, @ID1, @MaHang, @TenTruong, @Cu, @Moi, @User, @May, GETDATE())",
                    "@ItemID", SqlDbType.BigInt, x.ItemID,
                    "@ID1", SqlDbType.NVarChar, x.ID1 ?? "",
                    "@MaHang", SqlDbType.NVarChar, x.MaHang ?? "",
                    "@TenTruong", SqlDbType.NVarChar, x.TenTruong,
                    "@Cu", SqlDbType.NVarChar, GiaTriChuoi(x.TenTruong, x.GiaTriCu),
                    "@Moi", SqlDbType.NVarChar, GiaTriChuoi(x.TenTruong, x.GiaTriMoi),
                    "@User", SqlDbType.NVarChar, nguoiDung ?? "",
                    "@May", SqlDbType.NVarChar, may);
            }
            // The count is of changed cells, not of distinct item rows.
            return danhSach.Count;
        }

        #endregion

        #region Lưu lần Export + Lịch sử chỉnh sửa/export

        /// <summary>Tham số hệ thống: có lưu vết từng dòng đã Export hay không.</summary>
        public static bool TheoDoiExport => ThamSoHeThong.IsTrackReportExportItem;

        /// <summary>Ghi nhận các dòng đã Export ra file qua ReportAudits.SaveItemExports — không tự
        /// kiểm tra <see cref="TheoDoiExport"/>.</summary>
        public static void GhiNhanExport(IEnumerable<DataRow> dong, string nguoiDung, string maNV)
        {
            // The table shape is ID1, ID and MaHang, and the grid's ItemID column fills ID.
            var table = new DataTable();
            table.Columns.Add("ID1", typeof(string));
            table.Columns.Add("ID", typeof(long));
            table.Columns.Add("MaHang", typeof(string));
            foreach (var d in dong)
                table.Rows.Add(CoreCols.GetString("ID1", d), CoreCols.GetLong("ItemID", d), CoreCols.GetString("MaHang", d));
            ReportAudits.SaveItemExports(table, nguoiDung, maNV);
        }

        /// <summary>Lịch sử thao tác một dòng: sửa qua lưới (S06T_ExportGC_LichSu) + từng lần đã Export
        /// (sys_ReportAuditItem), sắp theo mới nhất trước.</summary>
        public static DataTable LichSu(string id1, long itemID, DbExecutor db = null)
        {
            // Edit rows (Nguon 1) are filtered only by ItemID, while export rows (Nguon 2) are
            // filtered by both ID1 and ItemID. Export rows carry "Lần n" in the GiaTriMoi column
            // and EmpID in the MayTinh column. Rows are sorted newest first, and on equal times
            // edits come before exports.
            const string sql =
                @"SELECT ThoiGian = s.NgaySua, ThaoTac = N'Sửa', s.TenTruong, s.GiaTriCu, s.GiaTriMoi, s.UserName, s.MayTinh, s.ID AS SortID, 1 AS Nguon
FROM dbo.S06T_ExportGC_LichSu s WITH (NOLOCK) WHERE s.ItemID = @ItemID
UNION ALL
SELECT r.NgayGio, N'Export', N'', N'', N'Lần ' + CONVERT(NVARCHAR(20), r.LanIn), r.UserID, ISNULL(r.EmpID, N''), r.AuditID, 2
FROM dbo.sys_ReportAuditItem r WITH (NOLOCK) WHERE r.ID1 = @ID1 AND r.ID = @ItemID
ORDER BY ThoiGian DESC, Nguon, SortID DESC";

            // With a DbExecutor the query runs through it, and otherwise it goes through the
            // static Db helper.
            return db != null
                ? db.ExecQuery_ReturnTable(sql, "@ID1", SqlDbType.NVarChar, id1 ?? "", "@ItemID", SqlDbType.BigInt, itemID)
                : Db.QueryReturnTable(sql, "@ID1", SqlDbType.NVarChar, id1 ?? "", "@ItemID", SqlDbType.BigInt, itemID);
        }

        #endregion
    }
}
