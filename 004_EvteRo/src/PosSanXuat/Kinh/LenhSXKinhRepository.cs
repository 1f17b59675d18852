/*
 * Reads and writes glass production orders, which have a header row, cut lines, and one row per
 * physical sheet, along with the confirmation log and the data for printing. Save writes the
 * header and hands the lines to LuuDong. LuuDong deletes, updates or inserts lines, and DongBoTam
 * then makes each line's sheet rows match its sheet count, stage flags and size. Stage
 * confirmation groups sheets by order in XacNhanCongDoanTheoTam and passes each group to
 * XacNhanCongDoan. XacNhanCongDoan asks LenhSXKinhService whether each change is allowed, updates
 * the sheet and writes a log row. Every write path ends in CapNhatTrangThaiLenh, which recomputes
 * the header status. The UPDLOCK hints hold their locks only as long as the caller's transaction
 * on the DbExecutor lasts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using WelteRex;
using PrineVo;
using NLog;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>
    /// Đọc/ghi lệnh SX kính.
    /// </summary>
    public static partial class LenhSXKinhRepository
    {
        /// <summary>
        /// Used only by XacNhanCongDoan, to log one summary line per call.
        /// </summary>
        private static readonly ILogger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Line query shared by LoadDong and DuLieuInLenh. M2 is M2Tam times SoTam, rounded to 4
        /// decimals, and a NULL M2Tam counts as 0; for example, 0.75 × 4 sheets gives 3. The LEFT
        /// JOIN keeps lines whose LoaiGC has no match, and their TenGC is then NULL.
        /// </summary>
        private const string SqlDong = @"SELECT d.ID, d.LenhID, d.STT, d.IDItemHD, d.MaHang, d.TenHang, d.DoDai, d.DoRong, d.DoDay, d.SoTam, d.M2Tam,
    M2 = ROUND(ISNULL(d.M2Tam, 0) * d.SoTam, 4), d.LoaiGC, TenGC = gc.TenGC_V, d.CongDoanSX, d.CanMai, d.CanKhoan, d.CanToi, d.ViTriLap, d.GhiChu
FROM dbo.S06T_LSXKinh_Dong d
    LEFT JOIN dbo.S00T_LoaiGC gc ON gc.MaGC = d.LoaiGC
WHERE d.LenhID = @ID
ORDER BY d.STT, d.ID";

        /// <summary>
        /// Returns the header columns plus the customer name. The table has zero rows when the ID
        /// does not exist. It always reads through Db and never through a caller's transaction.
        /// </summary>
        public static DataTable LoadLenh(long id)
        {
            return Db.QueryReturnTable(@"SELECT l.*, TenKH = k.TenKH_V
FROM dbo.S06T_LSXKinh l
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = l.MaKH
WHERE l.ID = @ID",
                "@ID", SqlDbType.BigInt, id);
        }

        /// <summary>
        /// Runs the shared line query for one order and returns a table that can be edited.
        /// </summary>
        public static DataTable LoadDong(long id)
        {
            var dt = Db.QueryReturnTable(SqlDong, "@ID", SqlDbType.BigInt, id);
            // Computed columns such as M2 and TenGC come back read-only or non-nullable, so each
            // column is opened up to allow edits and new rows with empty cells.
            foreach (DataColumn c in dt.Columns)
            {
                c.ReadOnly = false;
                c.AllowDBNull = true;
            }

            return dt;
        }

        /// <summary>
        /// Lists the order's sheets with their line number and a size text such as "1,200 × 800.5".
        /// The INNER JOIN leaves out any sheet whose line row is missing. Cat, Mai, Khoan, Toi,
        /// DongKien and TinhTrang are returned as blank NVARCHAR columns for the caller to fill.
        /// The ORDER BY sorts by line, then sheet STT, then ID.
        /// </summary>
        public static DataTable LoadTam(long id)
        {
            return Db.QueryReturnTable(@"SELECT t.ID, t.MaTam, t.LenhID, t.DongID, DongSTT = d.STT, t.STT, t.MaHang, TenHang = d.TenHang,
    KichThuoc = FORMAT(ISNULL(t.DoDai, 0), N'#,##0.##') + N' × ' + FORMAT(ISNULL(t.DoRong, 0), N'#,##0.##'),
    t.DoDai, t.DoRong, t.M2, t.TT_Cat, t.TT_Mai, t.TT_Khoan, t.TT_Toi, t.TT_DongKien,
    Cat = CONVERT(NVARCHAR(10), N''), Mai = CONVERT(NVARCHAR(10), N''), Khoan = CONVERT(NVARCHAR(10), N''),
    Toi = CONVERT(NVARCHAR(10), N''), DongKien = CONVERT(NVARCHAR(10), N''),
    t.SoPhieuCat, TinhTrang = CONVERT(NVARCHAR(50), N''), t.SoLanInTem, t.DaVo, t.PhieuVo, t.GhiChu
FROM dbo.S06T_LSXKinh_Tam t
    INNER JOIN dbo.S06T_LSXKinh_Dong d ON d.ID = t.DongID
WHERE t.LenhID = @ID
ORDER BY d.STT, t.STT, t.ID",
                "@ID", SqlDbType.BigInt, id);
        }

        // --- Lấy công việc từ hóa đơn -------------------------------------------------------

        /// <summary>Các dòng của hóa đơn bán - để biến chúng thành dòng của lệnh. Bỏ dòng dịch vụ/ghi chú.</summary>
        public static DataTable LoadDongHoaDon(string id1HD, DbExecutor db = null)
        {
            // Goes through Doc, so it reads inside the caller's transaction when db is given. It
            // drops cancelled rows, rows with no item code, rows with LineType 'V', and rows whose
            // length or width is missing or zero. TenHang takes TenHang2 when it is not empty,
            // then the catalog name, then the item code itself.
            return Doc(db, @"SELECT i.ID, i.MaHang, TenHang = COALESCE(NULLIF(i.TenHang2, N''), h.TenHang_V, i.MaHang), i.DoDai, i.DoRong, i.DoDay,
    i.SoLuong, i.SoLuongCW, i.SoLuongM2, i.LoaiGC, TenGC = gc.TenGC_V, i.GhiChu
FROM dbo.S04T_HOADONBAN_ITEM i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_LoaiGC gc ON gc.MaGC = i.LoaiGC
WHERE i.ID1 = @ID1 AND ISNULL(i.Huy, 0) = 0 AND ISNULL(i.MaHang, N'') <> N'' AND ISNULL(i.LineType, '') <> 'V'
    AND ISNULL(i.DoDai, 0) > 0 AND ISNULL(i.DoRong, 0) > 0
ORDER BY ISNULL(i.RowOrder, 0), i.ID",
                "@ID1", SqlDbType.NVarChar, id1HD);
        }

        /// <summary>Thông tin hóa đơn để nạp vào phần đầu lệnh (số HĐ, khách, ngày giao, công trình).</summary>
        public static DataRow LoadHoaDon(string id1HD)
        {
            // The invoice's own customer name and delivery address win when not empty. Otherwise
            // the name comes from the customer table and the address falls back to DiaChi.
            var dt = Db.QueryReturnTable(
                @"SELECT h.ID1, h.ID2, h.MaKH, TenKH = COALESCE(NULLIF(h.TenKH, N''), k.TenKH_V), NgayGiao = h.NgayGiaoHang,
    DiaChiGiao = COALESCE(NULLIF(h.DcGiaoHang, N''), h.DiaChi), h.GhiChu
FROM dbo.S04T_HOADONBAN_INFO h
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = h.MaKH
WHERE h.ID1 = @ID1",
                "@ID1", SqlDbType.NVarChar, id1HD);
            // Only the first row is used, and the method returns null when the invoice ID matches
            // nothing.
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>Số lệnh đã gắn với hóa đơn này (để tránh lấy công việc hai lần) - rỗng nếu chưa có.</summary>
        public static string LenhCuaHoaDon(string id1HD, long boQuaID)
        {
            // Finds the newest order for the invoice, skipping cancelled ones (status 9) and the
            // order whose ID is boQuaID. Pass the current order's ID when editing and 0 for a new
            // order. No lock is taken here; Save repeats the same check under UPDLOCK inside its
            // transaction.
            var so = Db.QueryScalar<string>(
                "SELECT TOP(1) SoLenh FROM dbo.S06T_LSXKinh WHERE ID1HD = @ID1 AND TrangThai <> 9 AND ID <> @ID ORDER BY ID DESC",
                "@ID1", SqlDbType.NVarChar, id1HD, "@ID", SqlDbType.BigInt, boQuaID);
            return so;
        }

        // --- Lưu: phần đầu + các dòng cắt, đồng bộ tấm ---------------------------------------

        /// <summary>
        /// Ghi phần đầu + các dòng cắt. Sửa dòng có tấm đã làm công đoạn thì bị chặn.
        /// </summary>
        /// <returns>ID lệnh.</returns>
        public static long Save(DbExecutor db, DataRow info, DataTable dong, bool themMoi, string nguoiDung)
        {
            // The duplicate-order check below runs only when the header carries an invoice ID
            // after trimming.
            string id1HD = CoreCols.GetString("ID1HD", info).Trim();
            if (!string.IsNullOrEmpty(id1HD))
            {
                // Mỗi hóa đơn chỉ ra một lệnh: dòng hóa đơn đã lấy thì không lấy được dòng khác.
                var lenhCu = Fields.ToText(db.ExecQuery_Scalar(
                    "SELECT TOP(1) SoLenh FROM dbo.S06T_LSXKinh WITH (UPDLOCK) WHERE ID1HD = @ID1 AND TrangThai <> 9 AND ID <> @ID",
                    "@ID1", SqlDbType.NVarChar, id1HD, "@ID", SqlDbType.BigInt, themMoi ? 0L : CoreCols.GetLong("ID", info)), "");
                // For a new order the excluded ID is 0, so every live order counts. When editing,
                // the order's own row is excluded, so re-saving it does not trip the check.
                if (!string.IsNullOrEmpty(lenhCu))
                {
                    throw new InvalidOperationException("Hóa đơn " + CoreCols.GetString("SoHD", info) + " đã có lệnh sản xuất " + lenhCu + ".");
                }
            }

            // A missing or placeholder date falls back to today. This date also gives the yyMM
            // part of a generated order number.
            var ngayLenh = NgayHoacHomNay(info, "NgayLenh");
            // The parameters are flat name, type, value triples. Chuoi stores blank text as NULL.
            // NgayGiao keeps only the date part. UuTien is normalised, so any value other than 1
            // is stored as 0.
            var p = new List<object>
            {
                "@NgayLenh", SqlDbType.Date, ngayLenh,
                "@ID1HD", SqlDbType.NVarChar, Chuoi(info, "ID1HD"),
                "@SoHD", SqlDbType.NVarChar, Chuoi(info, "SoHD"),
                "@MaKH", SqlDbType.NVarChar, Chuoi(info, "MaKH"),
                "@CongTrinh", SqlDbType.NVarChar, Chuoi(info, "CongTrinh"),
                "@NgayGiao", SqlDbType.Date, info.Table.Columns.Contains("NgayGiao") && info["NgayGiao"] != DBNull.Value
                    ? (object)Convert.ToDateTime(info["NgayGiao"]).Date
                    : DBNull.Value,
                "@UuTien", SqlDbType.TinyInt, CoreCols.GetInt("UuTien", info, 0) == 1 ? 1 : 0,
                "@GhiChu", SqlDbType.NVarChar, Chuoi(info, "GhiChu"),
                "@Nguoi", SqlDbType.NVarChar, nguoiDung
            };

            long id;
            // A new order keeps a number typed by the user if no other order uses it, and rejects
            // it if one does. A blank number is generated instead.
            if (themMoi)
            {
                var soLenh = CoreCols.GetString("SoLenh", info).Trim();
                if (string.IsNullOrEmpty(soLenh))
                {
                    // SoMoi appends a 4-digit counter to "LSX" plus the order month's yyMM and
                    // "-". If the highest number for that month ends in 0041, the new one ends in
                    // 0042.
                    soLenh = SoMoi(db, "dbo.S06T_LSXKinh", "SoLenh", "LSX" + ngayLenh.ToString("yyMM") + "-");
                }
                else if (Fields.ToInt(db.ExecQuery_Scalar("SELECT COUNT(*) FROM dbo.S06T_LSXKinh WHERE SoLenh = @So", "@So", SqlDbType.NVarChar, soLenh), 0) > 0)
                {
                    throw new InvalidOperationException("Số lệnh " + soLenh + " đã có.");
                }

                p.AddRange(new object[] { "@So", SqlDbType.NVarChar, soLenh });
                // The INSERT and SCOPE_IDENTITY run in one batch, so the returned ID belongs to
                // this header row. The status always starts at 0.
                id = Fields.ToLong(db.ExecQuery_Scalar(
                    @"INSERT INTO dbo.S06T_LSXKinh (SoLenh, NgayLenh, ID1HD, SoHD, MaKH, CongTrinh, NgayGiao, UuTien, TrangThai, GhiChu, NguoiTao, NgayTao)
VALUES (@So, @NgayLenh, @ID1HD, @SoHD, @MaKH, @CongTrinh, @NgayGiao, @UuTien, 0, @GhiChu, @Nguoi, GETDATE());
SELECT CONVERT(BIGINT, SCOPE_IDENTITY());", p.ToArray()), 0);
                // Writes the final number, and the new ID when the table has that column, back
                // into the caller's row, so the next save of the same row takes the edit branch.
                info["SoLenh"] = soLenh;
                if (info.Table.Columns.Contains("ID")) info["ID"] = id;
            }
            else
            {
                // In edit mode, reading the status with UPDLOCK locks the header row for the rest
                // of the transaction. A missing row or a cancelled order (status 9, as set by Huy)
                // stops the save. SoLenh and TrangThai are never changed by this UPDATE.
                id = CoreCols.GetLong("ID", info);
                var tt = db.ExecQuery_Scalar("SELECT TrangThai FROM dbo.S06T_LSXKinh WITH (UPDLOCK) WHERE ID = @ID", "@ID", SqlDbType.BigInt, id);
                if (tt == null || tt == DBNull.Value) throw new InvalidOperationException("Lệnh sản xuất không còn trong dữ liệu.");
                if (Convert.ToInt32(tt) == 9) throw new InvalidOperationException("Lệnh đã hủy, không sửa được.");
                p.AddRange(new object[] { "@ID", SqlDbType.BigInt, id });
                db.ExecNonQuery(
                    @"UPDATE dbo.S06T_LSXKinh
SET NgayLenh = @NgayLenh, ID1HD = @ID1HD, SoHD = @SoHD, MaKH = @MaKH, CongTrinh = @CongTrinh, NgayGiao = @NgayGiao, UuTien = @UuTien,
    GhiChu = @GhiChu, NguoiSua = @Nguoi, NgaySua = GETDATE()
WHERE ID = @ID", p.ToArray());
            }

            // Lines are saved only after the header, because they need the order ID. The status is
            // recomputed last, from the sheets as DongBoTam left them.
            LuuDong(db, id, dong);
            CapNhatTrangThaiLenh(db, id);
            return id;
        }

        /// <summary>
        /// Works in two passes over the grid table. The first collects the IDs of lines to keep.
        /// Database lines not among them are deleted together with their sheets, after
        /// KiemTraXoaTam confirms that none of their sheets has a stage at 1 or 2. The second pass
        /// renumbers, updates or inserts the lines and synchronises each line's sheets.
        /// </summary>
        private static void LuuDong(DbExecutor db, long lenhID, DataTable dong)
        {
            var giuLai = new HashSet<long>();
            foreach (DataRow r in dong.Rows)
            {
                // A row in Deleted state throws when its current values are read, so it is skipped
                // before any field is touched.
                if (r.RowState == DataRowState.Deleted) continue;
                if (CoreCols.GetLong("ID", r) > 0) giuLai.Add(CoreCols.GetLong("ID", r));
            }

            // Xóa dòng (và tấm) bị bỏ đi - chỉ cho xóa khi chưa có tấm nào làm gì.
            var hienTai = db.ExecQuery_ReturnTable("SELECT ID, STT FROM dbo.S06T_LSXKinh_Dong WHERE LenhID = @ID", "@ID", SqlDbType.BigInt, lenhID);
            // Any check failure throws, which stops the whole save partway through.
            foreach (DataRow r in hienTai.Rows)
            {
                var dID = CoreCols.GetLong("ID", r);
                if (giuLai.Contains(dID)) continue;
                // The label "dòng N" uses the stored STT, so the error names the line as it was
                // last saved.
                KiemTraXoaTam(db, "DongID = @D", dID, "dòng " + CoreCols.GetInt("STT", r, 0));
                // Sheets are deleted before their line, so no sheet is left pointing at a removed
                // line.
                db.ExecNonQuery("DELETE FROM dbo.S06T_LSXKinh_Tam WHERE DongID = @D; DELETE FROM dbo.S06T_LSXKinh_Dong WHERE ID = @D",
                    "@D", SqlDbType.BigInt, dID);
            }

            // stt counts only rows that are actually saved. Gaps left by deleted rows or rows with
            // a blank item code close up: for example, if the first grid row has no item code, the
            // second becomes STT 1. Error messages use this new number.
            var stt = 0;
            var dongMoi = new List<Tuple<DataRow, long>>();
            // Sheet codes take the month of the day the save runs, not NgayLenh.
            var thang = DateTime.Today.ToString("yyMM");
            foreach (DataRow r in dong.Rows)
            {
                if (r.RowState == DataRowState.Deleted) continue;
                if (string.IsNullOrWhiteSpace(CoreCols.GetString("MaHang", r))) continue;
                stt++;

                var soTam = CoreCols.GetInt("SoTam", r, 0);
                // Zero or a negative sheet count rejects the whole save.
                if (soTam < 1) throw new InvalidOperationException("Dòng " + stt + ": số tấm phải lớn hơn 0.");

                var canMai = CoreCols.GetBool("CanMai", r, false);
                var canKhoan = CoreCols.GetBool("CanKhoan", r, false);
                var canToi = CoreCols.GetBool("CanToi", r, false);

                // The parameter list is shared by the UPDATE and INSERT below. An IDItemHD of 0 or
                // less is stored as NULL.
                var p = new List<object>
                {
                    "@LenhID", SqlDbType.BigInt, lenhID, "@STT", SqlDbType.Int, stt,
                    "@IDItemHD", SqlDbType.BigInt, CoreCols.GetLong("IDItemHD", r) > 0 ? (object)CoreCols.GetLong("IDItemHD", r) : DBNull.Value,
                    "@MaHang", SqlDbType.NVarChar, CoreCols.GetString("MaHang", r).Trim(),
                    "@TenHang", SqlDbType.NVarChar, Chuoi(r, "TenHang"),
                    "@DoDai", SqlDbType.Float, So(r, "DoDai"), "@DoRong", SqlDbType.Float, So(r, "DoRong"), "@DoDay", SqlDbType.Float, So(r, "DoDay"),
                    "@SoTam", SqlDbType.Int, soTam, "@M2Tam", SqlDbType.Float, So(r, "M2Tam"),
                    "@LoaiGC", SqlDbType.NVarChar, Chuoi(r, "LoaiGC"), "@CongDoanSX", SqlDbType.NVarChar, Chuoi(r, "CongDoanSX"),
                    "@CanMai", SqlDbType.Bit, canMai, "@CanKhoan", SqlDbType.Bit, canKhoan, "@CanToi", SqlDbType.Bit, canToi,
                    "@ViTriLap", SqlDbType.NVarChar, Chuoi(r, "ViTriLap"), "@GhiChu", SqlDbType.NVarChar, Chuoi(r, "GhiChu")
                };

                var dID = CoreCols.GetLong("ID", r);
                // The UPDATE is limited to this order's LenhID, so a line ID that belongs to
                // another order changes nothing.
                if (dID > 0)
                {
                    var up = p.Concat(new object[] { "@ID", SqlDbType.BigInt, dID }).ToArray();
                    db.ExecNonQuery(
                        @"UPDATE dbo.S06T_LSXKinh_Dong
SET STT = @STT, IDItemHD = @IDItemHD, MaHang = @MaHang, TenHang = @TenHang, DoDai = @DoDai, DoRong = @DoRong, DoDay = @DoDay,
    SoTam = @SoTam, M2Tam = @M2Tam, LoaiGC = @LoaiGC, CongDoanSX = @CongDoanSX, CanMai = @CanMai, CanKhoan = @CanKhoan, CanToi = @CanToi, ViTriLap = @ViTriLap, GhiChu = @GhiChu
WHERE ID = @ID AND LenhID = @LenhID", up);
                }
                else
                {
                    // A new line gets its ID from SCOPE_IDENTITY. DongBoTam needs this ID straight
                    // away to create the line's sheets.
                    dID = Fields.ToLong(db.ExecQuery_Scalar(
                        @"INSERT INTO dbo.S06T_LSXKinh_Dong (LenhID, STT, IDItemHD, MaHang, TenHang, DoDai, DoRong, DoDay, SoTam, M2Tam, LoaiGC,
    CongDoanSX, CanMai, CanKhoan, CanToi, ViTriLap, GhiChu)
VALUES (@LenhID, @STT, @IDItemHD, @MaHang, @TenHang, @DoDai, @DoRong, @DoDay, @SoTam, @M2Tam, @LoaiGC, @CongDoanSX, @CanMai, @CanKhoan, @CanToi, @ViTriLap, @GhiChu);
SELECT CONVERT(BIGINT, SCOPE_IDENTITY());", p.ToArray()), 0);
                    // The new ID is written back once every line has been saved, so a later save of
                    // the same table updates this line instead of inserting it again.
                    dongMoi.Add(Tuple.Create(r, dID));
                }

                // Đồng bộ số tấm và các công đoạn còn làm được: sửa công đoạn/số tấm của lệnh thì dòng tấm tương ứng thay theo.
                DongBoTam(db, lenhID, dID, stt, soTam, r, canMai, canKhoan, canToi, thang);
            }

            // If any line throws before this point, none of the new IDs reaches the grid rows.
            foreach (var m in dongMoi) m.Item1["ID"] = m.Item2;
        }

        /// <summary>
        /// Only sheets that are not broken (DaVo = 0) are counted and locked. A broken sheet
        /// therefore gets a replacement: with SoTam 5 and one sheet broken, 4 remain and one new
        /// sheet is inserted.
        /// </summary>
        private static void DongBoTam(DbExecutor db, long lenhID, long dongID, int sttDong, int soTam, DataRow dong, bool canMai, bool canKhoan, bool canToi, string thang)
        {
            var theoCD = db.ExecQuery_ReturnTable(
                "SELECT ID, STT, TT_Cat, TT_Mai, TT_Khoan, TT_Toi, TT_DongKien FROM dbo.S06T_LSXKinh_Tam WITH (UPDLOCK) WHERE DongID = @D AND DaVo = 0 ORDER BY STT, ID",
                "@D", SqlDbType.BigInt, dongID);

            // conLai is the number of sheets still active on this line.
            var conLai = theoCD.Rows.Count;
            // To reduce the count, sheets are removed from the end of the STT order. Any sheet
            // already worked on stops the loop with an error, and sheets deleted before that stay
            // deleted unless the caller rolls back.
            if (conLai > soTam)
            {
                // Giảm số tấm: chỉ bỏ các tấm cuối, và chỉ tấm chưa làm gì.
                for (var i = conLai - 1; i >= soTam; i--)
                {
                    // theoCD is sorted by STT and ID, so index i is the (i+1)-th active sheet.
                    var dr = theoCD.Rows[i];
                    if (DaLam(dr)) throw new InvalidOperationException("Dòng " + sttDong + ": không giảm được số tấm vì tấm thứ " + (i + 1) + " đã làm công đoạn.");
                    db.ExecNonQuery("DELETE FROM dbo.S06T_LSXKinh_Tam WHERE ID = @T", "@T", SqlDbType.BigInt, CoreCols.GetLong("ID", dr));
                }
            }

            // Công đoạn không cắt của dòng thì:
            //   - tấm mới sinh ra cho công đoạn đó với trạng thái "không cắt" (9)
            //   - tấm đã có ở trạng thái 0 mà giờ không cần nữa thì đổi sang 9 cho đỡ vướng
            // Tấm đã làm công đoạn đó (2) hoặc đang dở (1) thì không động đến.
            var mai = canMai ? 0 : 9;
            var khoan = canKhoan ? 0 : 9;
            var toi = canToi ? 0 : 9;

            // New codes come from MaTamMoi. STT continues after the highest STT on the line,
            // broken sheets included, so numbers are never reused. With a highest STT of 4, 3
            // active sheets and SoTam 5, two sheets are added with STT 5 and 6. Cutting and
            // packing always start at 0.
            if (conLai < soTam)
            {
                var maMoi = MaTamMoi(db, thang, soTam - conLai);
                var sttHienTai = Fields.ToInt(db.ExecQuery_Scalar("SELECT ISNULL(MAX(STT), 0) FROM dbo.S06T_LSXKinh_Tam WHERE DongID = @D", "@D", SqlDbType.BigInt, dongID), 0);
                for (var i = 0; i < maMoi.Count; i++)
                {
                    db.ExecNonQuery(
                        @"INSERT INTO dbo.S06T_LSXKinh_Tam (MaTam, LenhID, DongID, STT, MaHang, DoDai, DoRong, M2, TT_Cat, TT_Mai, TT_Khoan, TT_Toi, TT_DongKien, NgayTao)
VALUES (@Ma, @LenhID, @DongID, @STT, @MaHang, @DoDai, @DoRong, @M2, 0, @Mai, @Khoan, @Toi, 0, GETDATE())",
                        "@Ma", SqlDbType.NVarChar, maMoi[i], "@LenhID", SqlDbType.BigInt, lenhID, "@DongID", SqlDbType.BigInt, dongID,
                        "@STT", SqlDbType.Int, sttHienTai + i + 1,
                        "@MaHang", SqlDbType.NVarChar, CoreCols.GetString("MaHang", dong).Trim(),
                        "@DoDai", SqlDbType.Float, So(dong, "DoDai"), "@DoRong", SqlDbType.Float, So(dong, "DoRong"), "@M2", SqlDbType.Float, So(dong, "M2Tam"),
                        "@Mai", SqlDbType.TinyInt, mai, "@Khoan", SqlDbType.TinyInt, khoan, "@Toi", SqlDbType.TinyInt, toi);
                }
            }

            // Checked only for the three optional stages; the cutting and packing columns are not
            // touched here. Dropping a stage fails if any active sheet has it at 1 or 2. Otherwise
            // every sheet whose stage value is 0 or 9 is set to 0 or 9 to match the flag, broken
            // sheets included, and sheets at 1 or 2 are left as they are. For example, unticking
            // CanToi while all sheets are at 0 turns them all to 9.
            foreach (var cd in new[] { Tuple.Create("TT_Mai", canMai), Tuple.Create("TT_Khoan", canKhoan), Tuple.Create("TT_Toi", canToi) })
            {
                // The column name concatenated into the SQL always comes from the three literals
                // in the tuple array.
                var daLam = Fields.ToInt(db.ExecQuery_Scalar(
                    "SELECT COUNT(*) FROM dbo.S06T_LSXKinh_Tam WHERE DongID = @D AND DaVo = 0 AND " + cd.Item1 + " IN (1, 2)",
                    "@D", SqlDbType.BigInt, dongID), 0);
                if (!cd.Item2 && daLam > 0)
                {
                    // Đã có tấm xác nhận ở công đoạn này thì không thể bỏ nó đi (không đổi về 9).
                    throw new InvalidOperationException("Dòng " + sttDong + ": đã có tấm xác nhận " + TenCot(cd.Item1) + ", không bỏ công đoạn này được.");
                }

                db.ExecNonQuery("UPDATE dbo.S06T_LSXKinh_Tam SET " + cd.Item1 + " = @V WHERE DongID = @D AND " + cd.Item1 + " IN (0, 9)",
                    "@V", SqlDbType.TinyInt, cd.Item2 ? 0 : 9, "@D", SqlDbType.BigInt, dongID);
            }

            // Kích thước/mã hàng sửa trên dòng thì đổi theo trên các tấm của dòng.
            db.ExecNonQuery(
                "UPDATE dbo.S06T_LSXKinh_Tam SET MaHang = @MaHang, DoDai = @DoDai, DoRong = @DoRong, M2 = @M2 WHERE DongID = @D",
                "@MaHang", SqlDbType.NVarChar, CoreCols.GetString("MaHang", dong).Trim(),
                "@DoDai", SqlDbType.Float, So(dong, "DoDai"), "@DoRong", SqlDbType.Float, So(dong, "DoRong"), "@M2", SqlDbType.Float, So(dong, "M2Tam"),
                "@D", SqlDbType.BigInt, dongID);
        }

        /// <summary>
        /// Builds the lowercased stage name used in error messages, and falls back to the raw
        /// column name when no stage uses it.
        /// </summary>
        private static string TenCot(string cot)
        {
            foreach (var cd in CongDoanKinh.TatCa)
            {
                if (cd.Cot == cot) return cd.Ten.ToLowerInvariant();
            }

            return cot;
        }

        /// <summary>
        /// A sheet counts as worked on if any stage in CongDoanKinh.TatCa is at 1 or 2. Both 0 and
        /// 9 count as untouched.
        /// </summary>
        private static bool DaLam(DataRow t)
        {
            foreach (var cd in CongDoanKinh.TatCa)
            {
                var v = CoreCols.GetInt(cd.Cot, t, 0);
                if (v == 2 || v == 1) return true;
            }

            return false;
        }

        private static void KiemTraXoaTam(DbExecutor db, string dieuKien, long giaTri, string ten)
        {
            var n = Fields.ToInt(db.ExecQuery_Scalar(
                "SELECT COUNT(*) FROM dbo.S06T_LSXKinh_Tam WHERE " + dieuKien + " AND (TT_Cat IN (1, 2) OR TT_Mai IN (1, 2) OR TT_Khoan IN (1, 2) OR TT_Toi IN (1, 2) OR TT_DongKien IN (1, 2))",
                "@D", SqlDbType.BigInt, giaTri), 0);
            if (n > 0) throw new InvalidOperationException("Không xóa được " + ten + " vì đã có " + n + " tấm làm công đoạn.");
        }

        /// <summary>
        /// Mã tấm mới: T + tháng + số thứ tự 4 chữ số, đánh tiếp từ cái lớn nhất của tháng đó.
        /// Lệnh dùng prefix khác (LSX....) nên không lẫn.
        /// </summary>
        internal static List<string> MaTamMoi(DbExecutor db, string thang, int soLuong)
        {
            // The prefix is "T", the month and "-". The codes continue from the highest existing
            // counter with that prefix: if it ends in 0017 and soLuong is 2, the codes end in 0018
            // and 0019. An empty table starts at 0001.
            var dau = "T" + thang + "-";
            var hienTai = SoCuoi(db, "dbo.S06T_LSXKinh_Tam", "MaTam", dau);
            var ket = new List<string>();
            for (var i = 1; i <= soLuong; i++)
            {
                ket.Add(dau + (hienTai + i).ToString("0000"));
            }

            return ket;
        }

        /// <summary>
        /// Returns the next number after the current highest, as a 4-digit counter added to the
        /// prefix.
        /// </summary>
        private static string SoMoi(DbExecutor db, string bang, string cot, string dau)
        {
            return dau + (SoCuoi(db, bang, cot, dau) + 1).ToString("0000");
        }

        private static int SoCuoi(DbExecutor db, string bang, string cot, string dau)
        {
            // MAX works on the text. This gives the numeric maximum because the LEN filter keeps
            // only codes with exactly four characters after the prefix, and zero-padded digits of
            // equal width sort the same way as numbers. UPDLOCK with HOLDLOCK keeps the scanned
            // range locked until the caller's transaction ends, so a concurrent save waits instead
            // of reading the same maximum.
            var sql = "SELECT MAX(" + cot + ") FROM " + bang + " WITH (UPDLOCK, HOLDLOCK) WHERE " + cot + " LIKE @Dau + '%' AND LEN(" + cot + ") = LEN(@Dau) + 4";
            var max = db.ExecQuery_Scalar(sql, "@Dau", SqlDbType.NVarChar, dau);
            var hienTai = max == null || max == DBNull.Value ? "" : max.ToString();
            var n = 0;
            // A suffix that does not parse leaves n at 0, just as it is when no code exists yet.
            if (hienTai.Length > dau.Length) int.TryParse(hienTai.Substring(dau.Length), out n);
            return n;
        }

        // --- Xác nhận / bỏ xác nhận công đoạn ------------------------------------------------

        public sealed class KetQuaXacNhan
        {
            /// <summary>
            /// Number of sheets whose stage value was actually written.
            /// </summary>
            public int SoTamDoi;
            /// <summary>
            /// One "MaTam: reason" entry for each sheet that was found but skipped.
            /// </summary>
            public readonly List<string> BoQua = new List<string>();
        }

        /// <summary>
        /// Xác nhận hoặc bỏ xác nhận một công đoạn cho một loạt tấm, kiểm tra thứ tự các công đoạn.
        /// </summary>
        public static KetQuaXacNhan XacNhanCongDoan(DbExecutor db, long lenhID, IEnumerable<long> tamIDs, CongDoanKinh cd, bool xong, string nguoiDung)
        {
            // Validates and changes one stage for several sheets of a single order, and writes one
            // log row per change.
            var ketQua = new KetQuaXacNhan();
            // The header row is locked before any sheet. A missing or cancelled order rejects the
            // whole call.
            var tt = db.ExecQuery_Scalar("SELECT TrangThai FROM dbo.S06T_LSXKinh WITH (UPDLOCK) WHERE ID = @ID", "@ID", SqlDbType.BigInt, lenhID);
            if (tt == null || tt == DBNull.Value) throw new InvalidOperationException("Lệnh sản xuất không còn trong dữ liệu.");
            if (Convert.ToInt32(tt) == 9) throw new InvalidOperationException("Lệnh đã hủy, không xác nhận công đoạn được.");

            // Distinct stops a repeated ID from being changed and logged twice.
            foreach (var tid in tamIDs.Distinct())
            {
                var dt = db.ExecQuery_ReturnTable(
                    "SELECT ID, MaTam, DaVo, TT_Cat, TT_Mai, TT_Khoan, TT_Toi, TT_DongKien FROM dbo.S06T_LSXKinh_Tam WITH (UPDLOCK) WHERE ID = @T AND LenhID = @L",
                    "@T", SqlDbType.BigInt, tid, "@L", SqlDbType.BigInt, lenhID);
                // A sheet that does not exist or belongs to another order is skipped silently. It
                // is neither counted nor listed in BoQua.
                if (dt.Rows.Count == 0) continue;
                var r = dt.Rows[0];
                if (CoreCols.GetBool("DaVo", r, false))
                {
                    ketQua.BoQua.Add(CoreCols.GetString("MaTam", r) + ": tấm đã vỡ");
                    continue;
                }

                var ts = DocTrangThai(r);
                // LenhSXKinhService decides from all the sheet's stage values whether the change
                // is allowed. Null means allowed; any other value becomes the reason in BoQua.
                var loi = xong ? LenhSXKinhService.LyDoKhongDuocXong(ts, cd) : LenhSXKinhService.LyDoKhongDuocBo(ts, cd);
                if (loi != null)
                {
                    ketQua.BoQua.Add(CoreCols.GetString("MaTam", r) + ": " + loi);
                    continue;
                }

                var cu = ts.Lay(cd);
                // Confirming writes 2 and undoing writes 0. This method never sets a stage to 1.
                var moi = xong ? 2 : 0;
                db.ExecNonQuery("UPDATE dbo.S06T_LSXKinh_Tam SET " + cd.Cot + " = @V WHERE ID = @T", "@V", SqlDbType.TinyInt, moi, "@T", SqlDbType.BigInt, tid);
                // The log keeps the old and new value with Nguon 'TAY' and the user, which lets a
                // maintainer trace each change.
                db.ExecNonQuery(
                    "INSERT INTO dbo.S06T_LSXKinh_NhatKy (TamID, MaCD, TrangThaiCu, TrangThaiMoi, Nguon, NguoiDung) VALUES (@T, @CD, @Cu, @Moi, 'TAY', @Nguoi)",
                    "@T", SqlDbType.BigInt, tid, "@CD", SqlDbType.VarChar, cd.Ma, "@Cu", SqlDbType.TinyInt, cu, "@Moi", SqlDbType.TinyInt, moi, "@Nguoi", SqlDbType.NVarChar, nguoiDung);
                ketQua.SoTamDoi++;
            }

            // The status is recomputed even when no sheet changed.
            CapNhatTrangThaiLenh(db, lenhID);
            log.Info("Lenh SX kinh {0}: {1} {2} cho {3} tam, bo qua {4}", lenhID, xong ? "xac nhan" : "bo xac nhan", cd.Ma, ketQua.SoTamDoi, ketQua.BoQua.Count);
            return ketQua;
        }

        /// <summary>
        /// Builds the service's state object, with each stage's value keyed by its Ma and read from
        /// its column Cot. It is used on sheet rows and on the grid rows of TamTheoCongDoan.
        /// </summary>
        public static LenhSXKinhService.TamTrangThai DocTrangThai(DataRow r)
        {
            var ts = new LenhSXKinhService.TamTrangThai();
            foreach (var cd in CongDoanKinh.TatCa)
            {
                ts.TT[cd.Ma] = CoreCols.GetInt(cd.Cot, r, 0);
            }

            return ts;
        }

        /// <summary>Tính lại trạng thái của lệnh từ các tấm chưa vỡ.</summary>
        public static void CapNhatTrangThaiLenh(DbExecutor db, long lenhID)
        {
            // Only active sheets count. A cancelled order keeps status 9, because the UPDATE skips
            // it.
            var tams = db.ExecQuery_ReturnTable(
                "SELECT TT_Cat, TT_Mai, TT_Khoan, TT_Toi, TT_DongKien FROM dbo.S06T_LSXKinh_Tam WHERE LenhID = @L AND DaVo = 0",
                "@L", SqlDbType.BigInt, lenhID);
            var tt = LenhSXKinhService.TrangThaiLenh(tams.Rows.Cast<DataRow>().Select(DocTrangThai).ToList());
            db.ExecNonQuery("UPDATE dbo.S06T_LSXKinh SET TrangThai = @TT WHERE ID = @L AND TrangThai <> 9",
                "@TT", SqlDbType.TinyInt, tt, "@L", SqlDbType.BigInt, lenhID);
        }

        /// <summary>
        /// Danh sách tấm đang ở đúng "đầu vào" của một công đoạn (chưa làm xong công đoạn đó).
        /// daXong: false = tấm chờ làm, true = tấm chờ BỎ xác nhận.
        /// </summary>
        public static DataTable TamTheoCongDoan(CongDoanKinh cd, bool daXong, DbExecutor db = null)
        {
            // With daXong false the list holds sheets whose stage is 0; with true, sheets whose
            // stage is 2. Sheets at 1 or 9, broken sheets and cancelled orders never appear.
            // Urgent orders sort first, then delivery date, where NULL dates come first in SQL
            // Server's ascending order.
            var dt = Doc(db, @"SELECT Chon = CONVERT(BIT, 0), t.ID, t.MaTam, t.LenhID, l.SoLenh, l.SoHD, TenKH = k.TenKH_V, l.NgayGiao,
    UuTien = CASE WHEN l.UuTien = 1 THEN N'Gấp' ELSE N'' END, DongSTT = d.STT, t.MaHang, TenHang = d.TenHang,
    KichThuoc = FORMAT(ISNULL(t.DoDai, 0), N'#,##0.###') + N' × ' + FORMAT(ISNULL(t.DoRong, 0), N'#,##0.###'), t.M2,
    t.TT_Cat, t.TT_Mai, t.TT_Khoan, t.TT_Toi, t.TT_DongKien, SanSang = CONVERT(BIT, 0), LyDo = CONVERT(NVARCHAR(100), N'')
FROM dbo.S06T_LSXKinh_Tam t
    INNER JOIN dbo.S06T_LSXKinh l ON l.ID = t.LenhID
    INNER JOIN dbo.S06T_LSXKinh_Dong d ON d.ID = t.DongID
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = l.MaKH
WHERE l.TrangThai <> 9 AND t.DaVo = 0 AND t." + cd.Cot + @" = @TT
ORDER BY l.UuTien DESC, l.NgayGiao, l.SoLenh, d.STT, t.STT",
                "@TT", SqlDbType.TinyInt, daXong ? 2 : 0);
            // Bỏ chỉ đọc trên các cột để ghi được cờ và chọn tấm.
            foreach (DataColumn c in dt.Columns) c.ReadOnly = false;

            // Cờ "có xác nhận được không" = verdict dùng chung LenhSXKinhService.
            foreach (DataRow r in dt.Rows)
            {
                // The same service checks that XacNhanCongDoan applies, so SanSang shows what a
                // confirmation would do with the data as just read.
                var loi = daXong ? LenhSXKinhService.LyDoKhongDuocBo(DocTrangThai(r), cd) : LenhSXKinhService.LyDoKhongDuocXong(DocTrangThai(r), cd);
                r["SanSang"] = loi == null;
                r["LyDo"] = loi ?? "";
            }

            // The rows are marked unchanged, so the flags filled in above do not look like pending
            // user edits.
            dt.AcceptChanges();
            return dt;
        }

        /// <summary>Tấm theo mã tấm (để gõ/quét mã tấm). 0 nếu không có.</summary>
        public static long TimTam(string maTam, DbExecutor db = null)
        {
            // A null or padded code is trimmed to match the stored code. The method returns 0 when
            // nothing matches.
            var dt = Doc(db, "SELECT ID FROM dbo.S06T_LSXKinh_Tam WHERE MaTam = @Ma",
                "@Ma", SqlDbType.NVarChar, (maTam ?? "").Trim());
            return dt.Rows.Count > 0 ? CoreCols.GetLong("ID", dt.Rows[0]) : 0L;
        }

        /// <summary>
        /// Xác nhận/bỏ xác nhận theo danh sách tấm có lẫn nhiều lệnh - gộp đúng theo từng lệnh
        /// rồi đi qua XacNhanCongDoan (kiểm tra + nhật ký + trạng thái lệnh từng cái).
        /// </summary>
        public static KetQuaXacNhan XacNhanCongDoanTheoTam(DbExecutor db, IEnumerable<long> tamIDs, CongDoanKinh cd, bool xong, string nguoiDung)
        {
            // Each sheet's order is looked up first. Sheets of cancelled orders are reported with
            // the order number, and unknown IDs are dropped silently.
            var ketQua = new KetQuaXacNhan();
            var theoLenh = new Dictionary<long, List<long>>();
            foreach (var tid in tamIDs.Distinct())
            {
                var dt = db.ExecQuery_ReturnTable(
                    "SELECT t.LenhID, t.MaTam, l.SoLenh, l.TrangThai FROM dbo.S06T_LSXKinh_Tam t INNER JOIN dbo.S06T_LSXKinh l ON l.ID = t.LenhID WHERE t.ID = @T",
                    "@T", SqlDbType.BigInt, tid);
                if (dt.Rows.Count == 0) continue;
                if (CoreCols.GetInt("TrangThai", dt.Rows[0], 0) == 9)
                {
                    ketQua.BoQua.Add(CoreCols.GetString("MaTam", dt.Rows[0]) + ": lệnh " + CoreCols.GetString("SoLenh", dt.Rows[0]) + " đã hủy");
                    continue;
                }

                var lenhID = CoreCols.GetLong("LenhID", dt.Rows[0]);
                List<long> ds;
                if (!theoLenh.TryGetValue(lenhID, out ds)) { ds = new List<long>(); theoLenh[lenhID] = ds; }
                ds.Add(tid);
            }

            // Each order is handled by its own XacNhanCongDoan call, which locks that order, logs
            // the changes and recomputes its status. Counts and skip messages are merged.
            foreach (var kv in theoLenh)
            {
                var kq = XacNhanCongDoan(db, kv.Key, kv.Value, cd, xong, nguoiDung);
                ketQua.SoTamDoi += kq.SoTamDoi;
                ketQua.BoQua.AddRange(kq.BoQua);
            }

            return ketQua;
        }

        /// <summary>Dữ liệu in tem theo danh sách tấm (Ctc_TemKinh.frx).</summary>
        public static System.Data.DataSet DuLieuTem(IEnumerable<long> tamIDs, DbExecutor db = null)
        {
            // The TemTam table is always created with its fixed columns, so an empty ID list still
            // returns a dataset the report can bind to.
            var ids = tamIDs.Distinct().ToList();
            var ds = new DataSet();
            var tt = new DataTable("TemTam");
            foreach (var cot in new[] { "MaTam", "SoLenh", "SoHD", "TenKH", "MaHang", "TenHang", "KichThuoc", "CongDoan", "ViTriLap", "NgayGiao", "TamText", "CongTrinh" })
            {
                tt.Columns.Add(cot, typeof(string));
            }

            tt.Columns.Add("M2", typeof(double));
            ds.Tables.Add(tt);
            if (ids.Count == 0) return ds;

            var ps = new List<object>();
            var at = new List<string>();
            // Each ID gets its own parameter, so 3 IDs produce "IN (@T0, @T1, @T2)".
            for (var i = 0; i < ids.Count; i++)
            {
                at.Add("@T" + i);
                ps.AddRange(new object[] { "@T" + i, SqlDbType.BigInt, ids[i] });
            }

            // The query does not filter out broken sheets or cancelled orders.
            var dt = Doc(db, @"SELECT t.MaTam, l.SoLenh, l.SoHD, TenKH = k.TenKH_V, l.CongTrinh, l.NgayGiao, t.MaHang, d.TenHang, t.DoDai, t.DoRong, t.M2,
    t.TT_Mai, t.TT_Khoan, t.TT_Toi, d.ViTriLap, DongSTT = d.STT, t.STT, d.SoTam
FROM dbo.S06T_LSXKinh_Tam t
    INNER JOIN dbo.S06T_LSXKinh l ON l.ID = t.LenhID
    INNER JOIN dbo.S06T_LSXKinh_Dong d ON d.ID = t.DongID
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = l.MaKH
WHERE t.ID IN (" + string.Join(", ", at) + ")\nORDER BY l.SoLenh, d.STT, t.STT",
                ps.ToArray());

            foreach (DataRow r in dt.Rows)
            {
                var cd = new List<string>();
                // A stage is printed unless it is marked 9. When all three are 9 the label reads
                // "Chỉ cắt".
                if (CoreCols.GetInt("TT_Mai", r, 0) != 9) cd.Add("Mài");
                if (CoreCols.GetInt("TT_Khoan", r, 0) != 9) cd.Add("Khoan/khoét");
                if (CoreCols.GetInt("TT_Toi", r, 0) != 9) cd.Add("Tôi");

                var hang = tt.NewRow();
                hang["MaTam"] = CoreCols.GetString("MaTam", r);
                hang["SoLenh"] = CoreCols.GetString("SoLenh", r);
                hang["SoHD"] = CoreCols.GetString("SoHD", r);
                hang["TenKH"] = CoreCols.GetString("TenKH", r);
                hang["CongTrinh"] = CoreCols.GetString("CongTrinh", r);
                hang["NgayGiao"] = r["NgayGiao"] == DBNull.Value ? "" : Convert.ToDateTime(r["NgayGiao"]).ToString("dd/MM/yyyy");
                hang["MaHang"] = CoreCols.GetString("MaHang", r);
                hang["TenHang"] = CoreCols.GetString("TenHang", r);
                hang["KichThuoc"] = CoreCols.GetDouble("DoDai", r).ToString("#,##0.###") + " × " + CoreCols.GetDouble("DoRong", r).ToString("#,##0.###");
                hang["M2"] = CoreCols.GetDouble("M2", r);
                hang["CongDoan"] = cd.Count == 0 ? "Chỉ cắt" : string.Join(" · ", cd);
                hang["ViTriLap"] = CoreCols.GetString("ViTriLap", r);
                hang["TamText"] = "D" + CoreCols.GetInt("DongSTT", r, 0) + " · " + CoreCols.GetInt("STT", r, 0) + "/" + CoreCols.GetInt("SoTam", r, 0);
                tt.Rows.Add(hang);
            }

            return ds;
        }

        /// <summary>Dữ liệu in phiếu lệnh sản xuất (Ctc_PhieuLenhKinh.frx).</summary>
        public static System.Data.DataSet DuLieuInLenh(long id, DbExecutor db = null)
        {
            // Company details come from the branch with the lowest BranchID. The method throws if
            // the order is missing.
            var lenh = Doc(db, @"SELECT l.*, TenKH = k.TenKH_V, TenCongTy = cn.BranchName_V, DiaChiCongTy = cn.Address, DienThoaiCongTy = cn.Tel
FROM dbo.S06T_LSXKinh l
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = l.MaKH
    OUTER APPLY (SELECT TOP (1) BranchName_V, Address, Tel FROM dbo.S00T_ChiNhanh ORDER BY BranchID) cn
WHERE l.ID = @ID", "@ID", SqlDbType.BigInt, id);
            if (lenh.Rows.Count == 0) throw new InvalidOperationException("Lệnh sản xuất không còn trong dữ liệu.");
            var r = lenh.Rows[0];
            // Reuses the shared line query, so M2 and TenGC here match the editing grid.
            var dong = Doc(db, SqlDong, "@ID", SqlDbType.BigInt, id);
            // Only active sheets are printed.
            var tams = Doc(db, @"SELECT t.MaTam, DongSTT = d.STT, t.MaHang, t.DoDai, t.DoRong, t.TT_Cat, t.TT_Mai, t.TT_Khoan, t.TT_Toi, t.TT_DongKien
FROM dbo.S06T_LSXKinh_Tam t INNER JOIN dbo.S06T_LSXKinh_Dong d ON d.ID = t.DongID
WHERE t.LenhID = @ID AND t.DaVo = 0 ORDER BY d.STT, t.STT, t.ID", "@ID", SqlDbType.BigInt, id);

            var ds = new DataSet();
            // All columns are strings, so every value is formatted here. TongTam and TongM2 add up
            // the lines' SoTam and their computed M2.
            var tbLenh = BangChuoi("Lenh", "TenCongTy", "DiaChiCongTy", "DienThoaiCongTy", "SoLenh", "NgayLenh", "SoHD", "TenKH", "CongTrinh", "NgayGiao", "UuTien", "TrangThai", "GhiChu", "TongTam", "TongM2", "NguoiTao", "NgayIn");
            // Formats a header date column as dd/MM/yyyy, and NULL as an empty string.
            Func<string, string> ngay = c => r[c] == DBNull.Value ? "" : Convert.ToDateTime(r[c]).ToString("dd/MM/yyyy");
            tbLenh.Rows.Add(
                CoreCols.GetString("TenCongTy", r), CoreCols.GetString("DiaChiCongTy", r), CoreCols.GetString("DienThoaiCongTy", r), CoreCols.GetString("SoLenh", r),
                ngay("NgayLenh"), CoreCols.GetString("SoHD", r), CoreCols.GetString("TenKH", r), CoreCols.GetString("CongTrinh", r), ngay("NgayGiao"),
                CoreCols.GetInt("UuTien", r, 0) == 1 ? "(GẤP)" : "", LenhSXKinhService.TenTrangThaiLenh(CoreCols.GetInt("TrangThai", r, 0)),
                CoreCols.GetString("GhiChu", r), dong.Rows.Cast<DataRow>().Sum(x => CoreCols.GetInt("SoTam", x, 0)).ToString("#,##0"),
                dong.Rows.Cast<DataRow>().Sum(x => CoreCols.GetDouble("M2", x)).ToString("#,##0.###"),
                CoreCols.GetString("NguoiTao", r), DateTime.Now.ToString("dd/MM/yyyy HH:mm"));
            ds.Tables.Add(tbLenh);

            // Stage text comes from the line's flags, with the processing type name added in
            // parentheses when one exists, for example "Mài · Tôi (name)".
            var tbDong = BangChuoi("Dong", "STT", "MaHang", "TenHang", "KichThuoc", "SoTam", "M2", "CongDoan", "ViTriLap");
            foreach (DataRow r2 in dong.Rows)
            {
                var cd = new List<string>();
                if (CoreCols.GetBool("CanMai", r2, false)) cd.Add("Mài");
                if (CoreCols.GetBool("CanKhoan", r2, false)) cd.Add("Khoan/khoét");
                if (CoreCols.GetBool("CanToi", r2, false)) cd.Add("Tôi");
                var cdTxt = cd.Count == 0 ? "Chỉ cắt" : string.Join(" · ", cd);
                if (!string.IsNullOrWhiteSpace(CoreCols.GetString("TenGC", r2))) cdTxt += " (" + CoreCols.GetString("TenGC", r2) + ")";
                tbDong.Rows.Add(
                    CoreCols.GetInt("STT", r2, 0).ToString(), CoreCols.GetString("MaHang", r2), CoreCols.GetString("TenHang", r2),
                    CoreCols.GetDouble("DoDai", r2).ToString("#,##0.###") + " × " + CoreCols.GetDouble("DoRong", r2).ToString("#,##0.###"),
                    CoreCols.GetInt("SoTam", r2, 0).ToString("#,##0"), CoreCols.GetDouble("M2", r2).ToString("#,##0.###"), cdTxt,
                    CoreCols.GetString("ViTriLap", r2));
            }

            ds.Tables.Add(tbDong);

            // Tấm: ✓ là đã xong, — là không làm, còn lại để trống cho khỏi rối mắt.
            var tbTam = BangChuoi("Tam", "MaTam", "Dong", "MaHang", "KichThuoc", "Cat", "Mai", "Khoan", "Toi", "DongKien");
            // Maps 2 to ✓ and 9 to —. Any other value, such as 0 or 1, is left blank.
            Func<DataRow, string, string> co = (x, c) => { switch (CoreCols.GetInt(c, x, 0)) { case 2: return "✓"; case 9: return "—"; default: return ""; } };
            foreach (DataRow r2 in tams.Rows)
            {
                tbTam.Rows.Add(CoreCols.GetString("MaTam", r2), CoreCols.GetInt("DongSTT", r2, 0).ToString(), CoreCols.GetString("MaHang", r2),
                    CoreCols.GetDouble("DoDai", r2).ToString("#,##0.###") + " × " + CoreCols.GetDouble("DoRong", r2).ToString("#,##0.###"),
                    co(r2, "TT_Cat"), co(r2, "TT_Mai"), co(r2, "TT_Khoan"), co(r2, "TT_Toi"), co(r2, "TT_DongKien"));
            }

            ds.Tables.Add(tbTam);
            return ds;
        }

        /// <summary>
        /// Creates a named table with only string columns, in the order given.
        /// </summary>
        private static DataTable BangChuoi(string ten, params string[] cot)
        {
            var dt = new DataTable(ten);
            foreach (var c in cot) dt.Columns.Add(c, typeof(string));
            return dt;
        }

        /// <summary>Tấm để in tem: toàn bộ hoặc chỉ tấm chưa in lần nào, kèm tình trạng hiện tại.</summary>
        public static DataTable TamDeInTem(bool chiChuaIn, DbExecutor db = null)
        {
            // With chiChuaIn set, only sheets never printed (SoLanInTem NULL or 0) are listed.
            // TinhTrang shows the first of packed, tempered or cut that is at 2, checked in that
            // order; grinding and drilling are not considered.
            var dt = Doc(db, @"SELECT Chon = CONVERT(BIT, 0), t.ID, t.MaTam, l.SoLenh, l.SoHD, TenKH = k.TenKH_V, l.NgayGiao,
    UuTien = CASE WHEN l.UuTien = 1 THEN N'Gấp' ELSE N'' END, DongSTT = d.STT, t.MaHang, d.TenHang,
    KichThuoc = FORMAT(ISNULL(t.DoDai, 0), N'#,##0.###') + N' × ' + FORMAT(ISNULL(t.DoRong, 0), N'#,##0.###'), t.M2,
    TinhTrang = CASE WHEN t.TT_DongKien = 2 THEN N'Đã đóng kiện' WHEN t.TT_Toi = 2 THEN N'Đã tôi' WHEN t.TT_Cat = 2 THEN N'Đã cắt' ELSE N'Chờ cắt' END,
    t.SoLanInTem, t.NgayInTem
FROM dbo.S06T_LSXKinh_Tam t
    INNER JOIN dbo.S06T_LSXKinh l ON l.ID = t.LenhID
    INNER JOIN dbo.S06T_LSXKinh_Dong d ON d.ID = t.DongID
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = l.MaKH
WHERE l.TrangThai <> 9 AND t.DaVo = 0 AND (@ChuaIn = 0 OR ISNULL(t.SoLanInTem, 0) = 0)
ORDER BY l.UuTien DESC, l.NgayGiao, l.SoLenh, d.STT, t.STT",
                "@ChuaIn", SqlDbType.Bit, chiChuaIn);
            foreach (DataColumn c in dt.Columns) c.ReadOnly = false;
            return dt;
        }

        /// <summary>
        /// Adds one to the print count and sets the print time for each distinct ID. IDs that match
        /// no sheet change nothing.
        /// </summary>
        public static void GhiNhanInTem(DbExecutor db, IEnumerable<long> tamIDs)
        {
            foreach (var tid in tamIDs.Distinct())
            {
                db.ExecNonQuery("UPDATE dbo.S06T_LSXKinh_Tam SET SoLanInTem = ISNULL(SoLanInTem, 0) + 1, NgayInTem = GETDATE() WHERE ID = @T",
                    "@T", SqlDbType.BigInt, tid);
            }
        }

        /// <summary>
        /// Refuses if any sheet of the order, broken ones included, has a stage at 1 or 2. Rows are
        /// then removed from children to parents: log rows, sheets, lines, header.
        /// </summary>
        public static void Xoa(DbExecutor db, long id)
        {
            KiemTraXoaTam(db, "LenhID = @D", id, "lệnh");
            db.ExecNonQuery(
                @"DELETE n FROM dbo.S06T_LSXKinh_NhatKy n INNER JOIN dbo.S06T_LSXKinh_Tam t ON t.ID = n.TamID WHERE t.LenhID = @ID;
DELETE FROM dbo.S06T_LSXKinh_Tam WHERE LenhID = @ID;
DELETE FROM dbo.S06T_LSXKinh_Dong WHERE LenhID = @ID;
DELETE FROM dbo.S06T_LSXKinh WHERE ID = @ID;",
                "@ID", SqlDbType.BigInt, id);
        }

        /// <summary>
        /// Marks the order cancelled (9) with user and time, without checking its sheets. After
        /// that XacNhanCongDoan rejects the order, CapNhatTrangThaiLenh leaves the status at 9, and
        /// the work lists skip it.
        /// </summary>
        public static void Huy(DbExecutor db, long id, string nguoiDung)
        {
            db.ExecNonQuery(
                "UPDATE dbo.S06T_LSXKinh SET TrangThai = 9, NguoiHuy = @Nguoi, NgayHuy = GETDATE() WHERE ID = @ID",
                "@Nguoi", SqlDbType.NVarChar, nguoiDung, "@ID", SqlDbType.BigInt, id);
        }

        /// <summary>
        /// With a caller's executor the read runs inside that transaction and sees its uncommitted
        /// writes. Otherwise it goes through Db.
        /// </summary>
        private static DataTable Doc(DbExecutor db, string sql, params object[] args)
        {
            return db != null ? db.ExecQuery_ReturnTable(sql, args) : Db.QueryReturnTable(sql, args);
        }

        /// <summary>
        /// A missing column, or text that is blank after trimming, becomes DBNull. Any other text
        /// is stored trimmed.
        /// </summary>
        private static object Chuoi(DataRow r, string cot)
        {
            if (!r.Table.Columns.Contains(cot)) return DBNull.Value;
            var v = CoreCols.GetString(cot, r);
            return string.IsNullOrWhiteSpace(v) ? (object)DBNull.Value : v.Trim();
        }

        /// <summary>
        /// A missing column or a NULL cell becomes DBNull, so an empty size is stored as NULL
        /// rather than 0.
        /// </summary>
        private static object So(DataRow r, string cot)
        {
            if (!r.Table.Columns.Contains(cot) || r[cot] == DBNull.Value) return DBNull.Value;
            return CoreCols.GetDouble(cot, r);
        }

        /// <summary>
        /// Dates in year 1900 or earlier count as empty and fall back to today.
        /// </summary>
        private static DateTime NgayHoacHomNay(DataRow r, string cot)
        {
            if (r.Table.Columns.Contains(cot) && r[cot] != DBNull.Value)
            {
                var v = Convert.ToDateTime(r[cot]);
                if (v.Year > 1900) return v.Date;
            }

            return DateTime.Today;
        }
    }
}
