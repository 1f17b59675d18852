/*
 * Saves glass cutting tickets as a header, source sheets and result pieces, and posts them into
 * stock. LuuNhap writes a draft and replaces all of its source and result rows on every save.
 * XoaNhap deletes a draft. GhiKho validates the draft, consumes used offcuts, completes the cut
 * stage of production sheets, creates offcut records, writes an issue document and an optional
 * offcut receipt, and marks the ticket posted. Huy undoes those effects. The ticket state (0, 1,
 * 9) is read under UPDLOCK before each change, and TamCho, DuLieuIn and DuLieuTemDu only read data
 * for picking and printing.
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
    // Phiếu cắt kính (sổ S06T_SXK_PhieuCat): cắt phôi/kính dư thành tấm theo đơn hàng.
    // Ghi kho qua sổ chung S01T_PhieuNXCKho: phiếu xuất phôi (LoaiCT XNVL), phiếu nhập kính dư (LoaiCT PNK) —
    // kho tự động cập nhật: phôi giảm, kính dư tăng.
    public static class PhieuCatRepository
    {
        /// <summary>
        /// Values stored in the ticket's NguonTam column: pieces come from production orders (LSX)
        /// or from sales invoice lines (HDB).
        /// </summary>
        public const string NguonLSX = "LSX";
        public const string NguonHDB = "HDB";
        /// <summary>
        /// Du is used both as a source type (LoaiNguon) and as a result type (Loai); the SQL in
        /// this class compares against the same 'DU' literal.
        /// </summary>
        public const string Phoi = "PHOI", Du = "DU";
        /// <summary>
        /// Result row types; the SQL in LoadKetQua, TamCho and GhiKho compares against the literals
        /// 'TP' and 'DU', so renaming a value here also means changing those strings.
        /// </summary>
        public const string ThanhPham = "TP", Phe = "PHE";
        /// <summary>
        /// Ticket TrangThai values. Several queries use the literals 0, 1 and 9 directly, so these
        /// numbers have to stay in step with the SQL.
        /// </summary>
        public const int Nhap = 0, DaGhiKho = 1, DaHuy = 9;
        /// <summary>
        /// LoaiCT codes written on the two stock documents; Huy passes the same codes to GhiSo when
        /// it reverses them.
        /// </summary>
        public const string LoaiCTXuat = "XNVL", LoaiCTNhapDu = "PNK";

        static readonly Logger log = LogManager.GetCurrentClassLogger();

        // Thiết lập nguồn cắt: lấy từ LSX kính hay từ hóa đơn bán
        public static string NguonTheoThietLap
        {
            // Read from the system parameter on every access. When the setting is missing it
            // defaults to false, which selects LSX.
            get { return ThamSoHeThong.GetBool("SXK_PhieuCatTheoHoaDon", false) ? NguonHDB : NguonLSX; }
        }

        /// <summary>
        /// Only 1 and 9 have their own labels; any other value, including unknown ones, is shown as
        /// the draft label.
        /// </summary>
        public static string TenTrangThai(int tt) => tt == 1 ? "Đã ghi kho" : tt == 9 ? "Đã hủy" : "Nháp";

        /// <summary>
        /// Runs the query on the caller's executor when one is given, so it shares that connection
        /// and any open transaction. With null it falls back to the static Db helper.
        /// </summary>
        static DataTable Doc(DbExecutor db, string sql, params object[] args)
        {
            return db != null ? db.ExecQuery_ReturnTable(sql, args) : Db.QueryReturnTable(sql, args);
        }
        /// <summary>
        /// Clears ReadOnly and AllowDBNull on every column so callers can edit any cell, including
        /// joined display columns, and can store DBNull in them. It returns the same table.
        /// </summary>
        static DataTable MoKhoa(DataTable dt) { foreach (DataColumn c in dt.Columns) { c.ReadOnly = false; c.AllowDBNull = true; } return dt; }

        /// <summary>
        /// Gives one row, or none if the ID does not exist. PhieuXuat and PhieuNhapDu are the ID2
        /// numbers of the linked stock documents and stay null until GhiKho has stored their ID1
        /// values.
        /// </summary>
        public static DataTable LoadPhieu(long id, DbExecutor db = null)
            => MoKhoa(Doc(db, @"SELECT p.*, TenHang = h.TenHang_V, PhieuXuat = px.ID2, PhieuNhapDu = pn.ID2
FROM dbo.S06T_SXK_PhieuCat p
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = p.MaHang
    LEFT JOIN dbo.S01T_PhieuNXCKho_INFO px ON px.ID1 = p.ID1PhieuXuat
    LEFT JOIN dbo.S01T_PhieuNXCKho_INFO pn ON pn.ID1 = p.ID1PhieuNhapDu
WHERE p.ID = @ID", "@ID", SqlDbType.BigInt, id));

        /// <summary>
        /// LoaiText labels any LoaiNguon other than 'DU' as raw sheet. MaDu comes from the offcut
        /// table only when KinhDuID is set. Rows come out in STT order, which LuuNhap renumbers
        /// from 1 on each save.
        /// </summary>
        public static DataTable LoadNguon(long id, DbExecutor db = null)
            => MoKhoa(Doc(db, @"SELECT n.ID, n.PhieuCatID, n.STT, n.LoaiNguon, LoaiText = CASE WHEN n.LoaiNguon = 'DU' THEN N'Kính dư' ELSE N'Phôi' END,
    n.MaHang, n.IdLot, n.SoLot, n.KinhDuID, MaDu = kd.MaDu, n.DoDai, n.DoRong, n.SoTam, n.M2, n.ViTri
FROM dbo.S06T_SXK_PhieuCat_Nguon n
    LEFT JOIN dbo.S06T_SXK_KinhDu kd ON kd.ID = n.KinhDuID
WHERE n.PhieuCatID = @ID
ORDER BY n.STT, n.ID", "@ID", SqlDbType.BigInt, id));

        /// <summary>
        /// MaTam takes the production sheet code first and falls back to the offcut code. ChungTu
        /// takes the order number first and then the invoice number, and KhachHang follows the same
        /// order. Rows are sorted finished pieces first, then offcuts, then scrap.
        /// </summary>
        public static DataTable LoadKetQua(long id, DbExecutor db = null)
            => MoKhoa(Doc(db, @"SELECT k.ID, k.PhieuCatID, k.STT, k.Loai,
    LoaiText = CASE k.Loai WHEN 'TP' THEN N'Thành phẩm' WHEN 'DU' THEN N'Kính dư' ELSE N'Phế' END,
    k.TamID, k.IDItemHD, k.ID1HD, k.KinhDuID, MaTam = COALESCE(t.MaTam, kd.MaDu, N''),
    ChungTu = COALESCE(l.SoLenh, hd.ID2, N''), KhachHang = COALESCE(kl.TenKH_V, NULLIF(hd.TenKH, N''), kh.TenKH_V, N''),
    k.NguonSTT, k.DoDai, k.DoRong, k.SoTam, k.M2, k.Kg, k.ViTri, k.GhiChu
FROM dbo.S06T_SXK_PhieuCat_KetQua k
    LEFT JOIN dbo.S06T_LSXKinh_Tam t ON t.ID = k.TamID
    LEFT JOIN dbo.S06T_LSXKinh l ON l.ID = t.LenhID
    LEFT JOIN dbo.S00T_KhachHang kl ON kl.MaKH = l.MaKH
    LEFT JOIN dbo.S04T_HOADONBAN_INFO hd ON hd.ID1 = k.ID1HD
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = hd.MaKH
    LEFT JOIN dbo.S06T_SXK_KinhDu kd ON kd.ID = k.KinhDuID
WHERE k.PhieuCatID = @ID
ORDER BY CASE k.Loai WHEN 'TP' THEN 0 WHEN 'DU' THEN 1 ELSE 2 END, k.STT, k.ID", "@ID", SqlDbType.BigInt, id));

        // ============== Tấm lớn chờ cắt ==============

        // Theo LSX: tấm chưa cắt, chưa vỡ của các lệnh chưa hủy
        // Theo hóa đơn bán: dòng chưa đủ số tấm
        public static DataTable TamCho(string nguon, DbExecutor db = null)
        {
            // Invoice mode: every eligible invoice line becomes one row that carries the count of
            // sheets still uncut instead of one row per sheet.
            if (nguon == NguonHDB)
            {
                // DaCat counts only finished-piece rows on posted tickets (TrangThai 1), so drafts
                // and cancelled tickets do not reduce the remaining count. Cancelled invoices or
                // lines, lines without both dimensions and lines with LineType 'V' are left out.
                DataTable dtHd = Doc(db, @"SELECT i.ID, i.ID1, h.ID2, KhachHang = COALESCE(NULLIF(h.TenKH, N''), k.TenKH_V), i.MaHang,
    TenHang = COALESCE(NULLIF(i.TenHang2, N''), hh.TenHang_V, i.MaHang), i.DoDai, i.DoRong, i.SoLuong, i.SoLuongCW, i.SoLuongM2,
    DaCat = ISNULL((SELECT SUM(q.SoTam) FROM dbo.S06T_SXK_PhieuCat_KetQua q INNER JOIN dbo.S06T_SXK_PhieuCat p ON p.ID = q.PhieuCatID
                    WHERE q.IDItemHD = i.ID AND q.Loai = 'TP' AND p.TrangThai = 1), 0)
FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = h.MaKH
    LEFT JOIN dbo.S00T_HangHoa hh ON hh.MaHang = i.MaHang
WHERE ISNULL(h.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0 AND ISNULL(i.DoDai, 0) > 0 AND ISNULL(i.DoRong, 0) > 0
    AND ISNULL(i.LineType, '') <> 'V'
ORDER BY h.NgayLap DESC, h.ID2, ISNULL(i.RowOrder, 0), i.ID");
                DataTable outHd = BangTamCho();
                foreach (DataRow r in dtHd.Rows)
                {
                    // The total sheet count for the line is derived from SoLuong and SoLuongCW by
                    // the shared service, the same call GhiKho uses for its limit check.
                    int soTam = LenhSXKinhService.SoTamTuDong(CoreCols.GetDouble("SoLuong", r), CoreCols.GetDouble("SoLuongCW", r));
                    // Example: a line worth 5 sheets with 3 already cut on posted tickets gives
                    // conLai 2. A line that is fully cut or over-cut gives 0 or less and is
                    // skipped.
                    int conLai = soTam - CoreCols.GetInt("DaCat", r, 0);
                    if (conLai <= 0) continue;
                    // Area of one sheet, so the row's M2 is that area times the remaining count.
                    // For example, 1.2 m² per sheet times 2 gives 2.4, rounded to 4 decimals.
                    double m2Tam = LenhSXKinhService.M2MotTam(CoreCols.GetDouble("DoDai", r), CoreCols.GetDouble("DoRong", r), CoreCols.GetDouble("SoLuongM2", r), soTam);
                    // Values are positional and must follow the column order of BangTamCho. TamID
                    // is null and MaTam empty because invoice rows have no production sheet.
                    outHd.Rows.Add(false, DBNull.Value, CoreCols.GetLong("ID", r), CoreCols.GetString("ID1", r), "", CoreCols.GetString("ID2", r),
                        CoreCols.GetString("KhachHang", r), CoreCols.GetString("MaHang", r), CoreCols.GetString("TenHang", r),
                        CoreCols.GetDouble("DoDai", r), CoreCols.GetDouble("DoRong", r), conLai, Math.Round(m2Tam * conLai, 4), m2Tam);
                }
                // Leaves every row Unchanged so later edits by the caller show up in RowState.
                outHd.AcceptChanges();
                return outHd;
            }
            // Production mode: every sheet not yet cut (TT_Cat 0) and not broken (DaVo 0) on
            // orders that are not cancelled. Orders are sorted by priority, then delivery date and
            // order number.
            DataTable dt = Doc(db, @"SELECT t.ID, t.MaTam, l.SoLenh, KhachHang = k.TenKH_V, t.MaHang, d.TenHang, t.DoDai, t.DoRong, t.M2
FROM dbo.S06T_LSXKinh_Tam t
    INNER JOIN dbo.S06T_LSXKinh l ON l.ID = t.LenhID
    INNER JOIN dbo.S06T_LSXKinh_Dong d ON d.ID = t.DongID
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = l.MaKH
WHERE l.TrangThai <> 9 AND t.TT_Cat = 0 AND t.DaVo = 0
ORDER BY l.UuTien DESC, l.NgayGiao, l.SoLenh, d.STT, t.STT");
            DataTable ds = BangTamCho();
            // Each production sheet is a single piece, so SoTam is 1, and M2 and M2Tam both take
            // the sheet's own area.
            foreach (DataRow r in dt.Rows)
                ds.Rows.Add(false, CoreCols.GetLong("ID", r), DBNull.Value, DBNull.Value, CoreCols.GetString("MaTam", r), CoreCols.GetString("SoLenh", r), CoreCols.GetString("KhachHang", r),
                    CoreCols.GetString("MaHang", r), CoreCols.GetString("TenHang", r), CoreCols.GetDouble("DoDai", r), CoreCols.GetDouble("DoRong", r), 1,
                    CoreCols.GetDouble("M2", r), CoreCols.GetDouble("M2", r));
            ds.AcceptChanges();
            return ds;
        }

        /// <summary>
        /// The shared shape of the waiting-piece table for both modes. The positional Rows.Add
        /// calls in TamCho depend on this exact column order.
        /// </summary>
        public static DataTable BangTamCho()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Chon", typeof(bool));
            dt.Columns.Add("TamID", typeof(long));
            dt.Columns.Add("IDItemHD", typeof(long));
            dt.Columns.Add("ID1HD", typeof(string));
            dt.Columns.Add("MaTam", typeof(string));
            dt.Columns.Add("ChungTu", typeof(string));
            dt.Columns.Add("KhachHang", typeof(string));
            dt.Columns.Add("MaHang", typeof(string));
            dt.Columns.Add("TenHang", typeof(string));
            dt.Columns.Add("DoDai", typeof(double));
            dt.Columns.Add("DoRong", typeof(double));
            dt.Columns.Add("SoTam", typeof(int));
            dt.Columns.Add("M2", typeof(double));
            dt.Columns.Add("M2Tam", typeof(double));
            return dt;
        }

        // Kính dư còn trong kho, theo loại kính
        public static DataTable KinhDuTrongKho(string maHang, DbExecutor db = null)
            => Doc(db, @"SELECT ID, MaDu, MaHang, DoDai, DoRong, M2, MaKho, ViTri, NgayTao
FROM dbo.S06T_SXK_KinhDu
WHERE TrangThai = 0 AND MaHang = @MaHang
ORDER BY M2 DESC, ID", "@MaHang", SqlDbType.NVarChar, maHang ?? "");

        // Giá xuất phôi = giá vốn bình quân M2 của loại kính
        public static double GiaBinhQuanM2(string maHang, DbExecutor db = null)
        {
            // The weighted average is total receipt value divided by total received quantity.
            // Documents of type 'PCK' and zero-value receipts are excluded. NULLIF turns a zero
            // quantity into NULL instead of a division error.
            DataTable dt = Doc(db, @"SELECT Gia = SUM(ISNULL(TienNhap, 0)) / NULLIF(SUM(ISNULL(SLNhap, 0)), 0)
FROM dbo.S10T_SoHangHoa
WHERE MaHang = @MaHang AND LoaiNX = 'Nhap' AND ISNULL(LoaiCT, '') <> 'PCK' AND ISNULL(TienNhap, 0) > 0", "@MaHang", SqlDbType.NVarChar, maHang ?? "");
            // A NULL average (no qualifying receipts) or no row gives 0. Otherwise the value is
            // rounded to whole units; for example, 1,000,000 over 40 m² gives 25,000.
            return dt.Rows.Count > 0 && dt.Rows[0]["Gia"] != DBNull.Value ? Math.Round(Convert.ToDouble(dt.Rows[0]["Gia"]), 0) : 0;
        }

        // ============== Lưu nháp ==============
        public static long LuuNhap(DbExecutor db, DataRow info, DataTable nguon, DataTable ketQua, bool themMoi, string nguoiDung)
        {
            // The glass type is required. It is also copied onto every source row saved below,
            // whatever MaHang those rows carry.
            string maHang = CoreCols.GetString("MaHang", info).Trim();
            if (maHang.Length == 0) throw new InvalidOperationException("Chưa chọn loại kính (mã phôi).");
            // The cut date falls back to now when the column is missing or DBNull, and also, on
            // the next line, when it holds a year of 1900 or earlier.
            DateTime ngayCat = info.Table.Columns.Contains("NgayCat") && info["NgayCat"] != DBNull.Value ? Convert.ToDateTime(info["NgayCat"]) : DateTime.Now;
            if (ngayCat.Year <= 1900) ngayCat = DateTime.Now;
            // Parameters are flattened name, type and value triples. NguonTam falls back to the
            // current system setting when the row leaves it empty. Optional text and number fields
            // go through Chuoi and So, so missing or blank values become DBNull.
            List<object> p = new List<object>
            {
                "@NgayCat", SqlDbType.DateTime, ngayCat,
                "@MaHang", SqlDbType.NVarChar, maHang,
                "@NguonTam", SqlDbType.VarChar, string.IsNullOrEmpty(CoreCols.GetString("NguonTam", info)) ? NguonTheoThietLap : CoreCols.GetString("NguonTam", info),
                "@MaNVCat", SqlDbType.NVarChar, Chuoi(info, "MaNVCat"),
                "@MayCat", SqlDbType.NVarChar, Chuoi(info, "MayCat"),
                "@MaKhoXuat", SqlDbType.NVarChar, Chuoi(info, "MaKhoXuat"),
                "@MaKhoDu", SqlDbType.NVarChar, Chuoi(info, "MaKhoDu"),
                "@PheKg", SqlDbType.Float, So(info, "PheKg"),
                "@GhiChu", SqlDbType.NVarChar, Chuoi(info, "GhiChu"),
                "@Nguoi", SqlDbType.NVarChar, nguoiDung
            };
            long id;
            if (themMoi)
            {
                // A blank ticket number is generated as "PC" + yyMM of the cut date + "-" + a
                // 4-digit sequence. A number the user typed is only checked for duplicates.
                string so = CoreCols.GetString("SoPhieu", info).Trim();
                if (so.Length == 0) so = SoMoi(db, "dbo.S06T_SXK_PhieuCat", "SoPhieu", "PC" + ngayCat.ToString("yyMM") + "-");
                else if (Fields.ToInt(db.ExecQuery_Scalar("SELECT COUNT(*) FROM dbo.S06T_SXK_PhieuCat WHERE SoPhieu = @So", "@So", SqlDbType.NVarChar, so), 0) > 0)
                    throw new InvalidOperationException("Số phiếu " + so + " đã có.");
                p.AddRange(new object[] { "@So", SqlDbType.NVarChar, so });
                // The insert and SCOPE_IDENTITY run as one batch, so the new identity of this
                // insert is returned. New tickets always start as drafts (TrangThai 0).
                id = Fields.ToLong(db.ExecQuery_Scalar(@"INSERT INTO dbo.S06T_SXK_PhieuCat (SoPhieu, NgayCat, MaHang, NguonTam, MaNVCat, MayCat, MaKhoXuat, MaKhoDu, PheKg, GhiChu, TrangThai, NguoiTao, NgayTao)
VALUES (@So, @NgayCat, @MaHang, @NguonTam, @MaNVCat, @MayCat, @MaKhoXuat, @MaKhoDu, @PheKg, @GhiChu, 0, @Nguoi, GETDATE());
SELECT CONVERT(BIGINT, SCOPE_IDENTITY());", p.ToArray()), 0L);
                // Writes the final number and the new ID back into the caller's row, so a later
                // save of the same row takes the update path with the right ID.
                info["SoPhieu"] = so;
                if (info.Table.Columns.Contains("ID")) info["ID"] = id;
            }
            else
            {
                id = CoreCols.GetLong("ID", info);
                // Takes an update lock on the header and refuses anything except a draft, so a
                // posted or cancelled ticket cannot be edited here.
                KiemTraTrangThai(db, id, Nhap, "Chỉ sửa được phiếu nháp. Phiếu đã ghi kho: hủy rồi lập phiếu mới.");
                p.AddRange(new object[] { "@ID", SqlDbType.BigInt, id });
                db.ExecNonQuery(@"UPDATE dbo.S06T_SXK_PhieuCat
SET NgayCat = @NgayCat, MaHang = @MaHang, NguonTam = @NguonTam, MaNVCat = @MaNVCat, MayCat = @MayCat, MaKhoXuat = @MaKhoXuat,
    MaKhoDu = @MaKhoDu, PheKg = @PheKg, GhiChu = @GhiChu, NguoiSua = @Nguoi, NgaySua = GETDATE()
WHERE ID = @ID", p.ToArray());
            }
            // Child rows are replaced, not merged: all existing source and result rows are deleted
            // and the passed tables are reinserted. Child IDs therefore change on every save.
            db.ExecNonQuery("DELETE FROM dbo.S06T_SXK_PhieuCat_Nguon WHERE PhieuCatID = @ID; DELETE FROM dbo.S06T_SXK_PhieuCat_KetQua WHERE PhieuCatID = @ID",
                "@ID", SqlDbType.BigInt, id);
            int stt = 0;
            foreach (DataRow r in nguon.Rows)
            {
                // Rows the user deleted are still in the table with Deleted state and are skipped.
                // STT counts only the rows kept, so the saved numbering has no gaps.
                if (r.RowState == DataRowState.Deleted) continue;
                stt++;
                // Any LoaiNguon other than 'DU' is stored as raw sheet.
                string loai = CoreCols.GetString("LoaiNguon", r) == Du ? Du : Phoi;
                // KinhDuID is stored only for offcut rows with a positive ID. SoTam is raised to
                // at least 1, so 0 or a missing value is saved as 1.
                db.ExecNonQuery(@"INSERT INTO dbo.S06T_SXK_PhieuCat_Nguon (PhieuCatID, STT, LoaiNguon, MaHang, IdLot, SoLot, KinhDuID, DoDai, DoRong, SoTam, M2, ViTri)
VALUES (@ID, @STT, @Loai, @MaHang, @IdLot, @SoLot, @KinhDuID, @DoDai, @DoRong, @SoTam, @M2, @ViTri)",
                    "@ID", SqlDbType.BigInt, id, "@STT", SqlDbType.Int, stt, "@Loai", SqlDbType.VarChar, loai, "@MaHang", SqlDbType.NVarChar, maHang,
                    "@IdLot", SqlDbType.VarChar, Chuoi(r, "IdLot"), "@SoLot", SqlDbType.NVarChar, Chuoi(r, "SoLot"),
                    "@KinhDuID", SqlDbType.BigInt, loai == Du && CoreCols.GetLong("KinhDuID", r) > 0 ? (object)CoreCols.GetLong("KinhDuID", r) : DBNull.Value,
                    "@DoDai", SqlDbType.Float, So(r, "DoDai"), "@DoRong", SqlDbType.Float, So(r, "DoRong"),
                    "@SoTam", SqlDbType.Int, Math.Max(1, CoreCols.GetInt("SoTam", r, 0)), "@M2", SqlDbType.Float, So(r, "M2"), "@ViTri", SqlDbType.NVarChar, Chuoi(r, "ViTri"));
            }
            // Numbering restarts from 1 for the result rows.
            stt = 0;
            foreach (DataRow r in ketQua.Rows)
            {
                if (r.RowState == DataRowState.Deleted) continue;
                stt++;
                // Loai is stored as given, without the normalisation used for sources. The other
                // methods only recognise 'TP', 'DU' and 'PHE'.
                string loai = CoreCols.GetString("Loai", r);
                // A TamID or IDItemHD of 0 or less is saved as NULL, so a row links to a
                // production sheet, an invoice line, both or neither. KinhDuID is not written
                // here; GhiKho sets it on offcut rows.
                db.ExecNonQuery(@"INSERT INTO dbo.S06T_SXK_PhieuCat_KetQua (PhieuCatID, STT, Loai, TamID, IDItemHD, ID1HD, NguonSTT, DoDai, DoRong, SoTam, M2, Kg, ViTri, GhiChu)
VALUES (@ID, @STT, @Loai, @TamID, @IDItemHD, @ID1HD, @NguonSTT, @DoDai, @DoRong, @SoTam, @M2, @Kg, @ViTri, @GhiChu)",
                    "@ID", SqlDbType.BigInt, id, "@STT", SqlDbType.Int, stt, "@Loai", SqlDbType.VarChar, loai,
                    "@TamID", SqlDbType.BigInt, CoreCols.GetLong("TamID", r) > 0 ? (object)CoreCols.GetLong("TamID", r) : DBNull.Value,
                    "@IDItemHD", SqlDbType.BigInt, CoreCols.GetLong("IDItemHD", r) > 0 ? (object)CoreCols.GetLong("IDItemHD", r) : DBNull.Value,
                    "@ID1HD", SqlDbType.NVarChar, Chuoi(r, "ID1HD"), "@NguonSTT", SqlDbType.NVarChar, Chuoi(r, "NguonSTT"),
                    "@DoDai", SqlDbType.Float, So(r, "DoDai"), "@DoRong", SqlDbType.Float, So(r, "DoRong"),
                    "@SoTam", SqlDbType.Int, Math.Max(1, CoreCols.GetInt("SoTam", r, 0)), "@M2", SqlDbType.Float, So(r, "M2"),
                    "@Kg", SqlDbType.Float, So(r, "Kg"), "@ViTri", SqlDbType.NVarChar, Chuoi(r, "ViTri"), "@GhiChu", SqlDbType.NVarChar, Chuoi(r, "GhiChu"));
            }
            return id;
        }

        /// <summary>
        /// UPDLOCK keeps the header row locked until the surrounding transaction ends, so another
        /// session cannot change the state between this check and the caller's writes. It throws if
        /// the row is gone or its state differs from canCo.
        /// </summary>
        static int KiemTraTrangThai(DbExecutor db, long id, int canCo, string loi)
        {
            object tt = db.ExecQuery_Scalar("SELECT TrangThai FROM dbo.S06T_SXK_PhieuCat WITH (UPDLOCK) WHERE ID = @ID", "@ID", SqlDbType.BigInt, id);
            if (tt == null || tt == DBNull.Value) throw new InvalidOperationException("Phiếu cắt không còn trong dữ liệu.");
            if (Convert.ToInt32(tt) != canCo) throw new InvalidOperationException(loi);
            return Convert.ToInt32(tt);
        }

        public static void XoaNhap(DbExecutor db, long id)
        {
            // Only drafts can be deleted; posted tickets have to go through Huy so their stock
            // effects are reversed.
            KiemTraTrangThai(db, id, Nhap, "Phiếu đã ghi kho: dùng Hủy phiếu.");
            // Child rows are deleted before the header in one batch.
            db.ExecNonQuery(@"DELETE FROM dbo.S06T_SXK_PhieuCat_Nguon WHERE PhieuCatID = @ID;
DELETE FROM dbo.S06T_SXK_PhieuCat_KetQua WHERE PhieuCatID = @ID;
DELETE FROM dbo.S06T_SXK_PhieuCat WHERE ID = @ID;", "@ID", SqlDbType.BigInt, id);
        }

        // ============== Ghi kho ==============
        public sealed class NguoiGhiSo
        {
            /// <summary>
            /// The user and document fields stamped on the stock documents that GhiKho creates.
            /// User also goes to the posting procedure and to the ticket's NguoiSua.
            /// </summary>
            public string User, MaNVLap, MaCNBP, MaTien;
        }

        /// <summary>
        /// One line of an issue or receipt document before it is turned into an ITEM row by
        /// TaoPhieuKho.
        /// </summary>
        sealed class DongKho
        {
            public string MaKho;
            public double M2;
            public int SoTam;
            public double DoDai, DoRong;
            public string IdLot, SoLot;
            public double Gia;
            public string GhiChu;
        }

        public static void GhiKho(DbExecutor db, long id, NguoiGhiSo ng)
        {
            // The state check runs first and locks the header. Rows[0] on the next line relies on
            // the ticket existing, which this check has just confirmed.
            KiemTraTrangThai(db, id, Nhap, "Phiếu không còn là nháp.");
            DataRow info = LoadPhieu(id, db).Rows[0];
            DataTable nguon = LoadNguon(id, db), ketQua = LoadKetQua(id, db);
            string maHang = CoreCols.GetString("MaHang", info), soPhieu = CoreCols.GetString("SoPhieu", info);
            string khoXuat = CoreCols.GetString("MaKhoXuat", info), khoDu = CoreCols.GetString("MaKhoDu", info);
            // All the checks below run before any write: there must be at least one source, at
            // least one finished piece, an issue warehouse when raw sheets are used, and an offcut
            // warehouse when offcuts are used or produced.
            if (nguon.Rows.Count == 0) throw new InvalidOperationException("Phiếu chưa có nguồn cắt.");
            if (!ketQua.Rows.Cast<DataRow>().Any(r => CoreCols.GetString("Loai", r) == ThanhPham)) throw new InvalidOperationException("Phiếu chưa có tấm thành phẩm.");
            if (nguon.Rows.Cast<DataRow>().Any(r => CoreCols.GetString("LoaiNguon", r) == Phoi) && string.IsNullOrEmpty(khoXuat)) throw new InvalidOperationException("Chưa chọn kho xuất phôi.");
            if ((nguon.Rows.Cast<DataRow>().Any(r => CoreCols.GetString("LoaiNguon", r) == Du) || ketQua.Rows.Cast<DataRow>().Any(r => CoreCols.GetString("Loai", r) == Du)) && string.IsNullOrEmpty(khoDu)) throw new InvalidOperationException("Chưa chọn kho kính dư.");

            // The source total includes every source row. The output total counts finished pieces
            // and offcuts but not scrap, because scrap is whatever area is left over.
            double m2Nguon = nguon.Rows.Cast<DataRow>().Sum(r => CoreCols.GetDouble("M2", r));
            // Example: 10 m² of source with 8.2 finished and 1.8 offcut passes. 8.2 and 1.81
            // fails, because the 0.0005 tolerance only absorbs rounding.
            double m2ThanhPham = ketQua.Rows.Cast<DataRow>().Where(r => CoreCols.GetString("Loai", r) != Phe).Sum(r => CoreCols.GetDouble("M2", r));
            // TP + dư <= nguồn (phế = phần còn lại)
            if (m2ThanhPham > m2Nguon + 0.0005)
                throw new InvalidOperationException("Diện tích thành phẩm + kính dư (" + m2ThanhPham.ToString("#,##0.###") + " m²) lớn hơn nguồn (" + m2Nguon.ToString("#,##0.###") + " m²).");

            // Kính dư được dùng: đánh dấu đã cắt (atomic theo trạng thái)
            foreach (DataRow r in nguon.Rows.Cast<DataRow>().Where(r => CoreCols.GetString("LoaiNguon", r) == Du))
            {
                long kdID = CoreCols.GetLong("KinhDuID", r);
                // This acts as a compare-and-set: the update matches only while the offcut is in
                // stock (TrangThai 0). Zero affected rows means another ticket already used it or
                // it was removed. Writes made before a throw are undone only by rolling back
                // whatever transaction db carries.
                int dong = db.ExecNonQuery("UPDATE dbo.S06T_SXK_KinhDu SET TrangThai = 1, PhieuCatDungID = @P WHERE ID = @K AND TrangThai = 0", "@P", SqlDbType.BigInt, id, "@K", SqlDbType.BigInt, kdID);
                if (dong == 0) throw new InvalidOperationException("Mẩu dư " + CoreCols.GetString("MaDu", r) + " không còn trong kho.");
            }

            // 1) Tấm theo LSX: hoàn công đoạn cắt, gắn số phiếu cắt
            List<long> tamIDs = ketQua.Rows.Cast<DataRow>().Where(r => CoreCols.GetString("Loai", r) == ThanhPham && CoreCols.GetLong("TamID", r) > 0).Select(r => CoreCols.GetLong("TamID", r)).ToList();
            // Only finished pieces linked to a production sheet complete the cut stage. Passing
            // true confirms the stage, while Huy passes false for the same sheets.
            if (tamIDs.Count > 0)
            {
                LenhSXKinhRepository.KetQuaXacNhan nhat = LenhSXKinhRepository.XacNhanCongDoanTheoTam(db, tamIDs, CongDoanKinh.Cat, true, ng.User);
                // Any sheet the confirmation skipped stops posting. At most the first 10 reasons
                // are shown.
                if (nhat.BoQua.Count > 0) throw new InvalidOperationException("Không ghi kho được:" + Environment.NewLine + string.Join(Environment.NewLine, nhat.BoQua.Take(10)));
                // Each sheet is stamped with this ticket's number; Huy clears it again.
                foreach (long tamID in tamIDs)
                    db.ExecNonQuery("UPDATE dbo.S06T_LSXKinh_Tam SET SoPhieuCat = @So WHERE ID = @T", "@So", SqlDbType.NVarChar, soPhieu, "@T", SqlDbType.BigInt, tamID);
            }

            // 0) Tấm hóa đơn (theo hóa đơn bán): không vượt tổng tấm của dòng hóa đơn (đã cắt + phiếu này)
            foreach (IGrouping<long, DataRow> nhom in ketQua.Rows.Cast<DataRow>().Where(r => CoreCols.GetString("Loai", r) == ThanhPham && CoreCols.GetLong("IDItemHD", r) > 0).GroupBy(r => CoreCols.GetLong("IDItemHD", r)))
            {
                // If the invoice line no longer exists, its total is 0, so any pieces cut against
                // it fail the check below.
                DataTable itemHd = db.ExecQuery_ReturnTable("SELECT SoLuong, SoLuongCW FROM dbo.S04T_HOADONBAN_ITEM WHERE ID = @I", "@I", SqlDbType.BigInt, nhom.Key);
                int tongTam = itemHd.Rows.Count == 0 ? 0 : LenhSXKinhService.SoTamTuDong(CoreCols.GetDouble("SoLuong", itemHd.Rows[0]), CoreCols.GetDouble("SoLuongCW", itemHd.Rows[0]));
                // Counts only pieces on tickets that are already posted. This ticket is still a
                // draft, so its own pieces are added separately as dang.
                int daCat = Fields.ToInt(db.ExecQuery_Scalar(@"SELECT ISNULL(SUM(q.SoTam), 0) FROM dbo.S06T_SXK_PhieuCat_KetQua q INNER JOIN dbo.S06T_SXK_PhieuCat p ON p.ID = q.PhieuCatID
WHERE q.IDItemHD = @I AND q.Loai = 'TP' AND p.TrangThai = 1", "@I", SqlDbType.BigInt, nhom.Key), 0);
                int dang = nhom.Sum(r => CoreCols.GetInt("SoTam", r, 0));
                // Example: a line of 10 sheets with 7 already cut and 4 on this ticket gives 11,
                // which is over 10, so posting stops.
                if (daCat + dang > tongTam)
                    throw new InvalidOperationException("Dòng hóa đơn " + CoreCols.GetString("ChungTu", nhom.First()) + " có " + tongTam + " tấm, đã cắt " + daCat + ", phiếu này cắt thêm " + dang + ": vượt số tấm.");
            }

            // 2) Kính dư tạo mới: mã tự sinh
            string ym = DateTime.Today.ToString("yyMM");
            // New offcuts are the result rows of type DU. Their count also decides whether a
            // receipt document is made in step 4.
            List<DataRow> duTao = ketQua.Rows.Cast<DataRow>().Where(r => CoreCols.GetString("Loai", r) == Du).ToList();
            // New offcut codes use the posting day, not the cut date, in the form "D" + yyMM + "-"
            // + 4 digits. Numbering continues from the highest existing code with that prefix.
            int soCuoi = SoCuoi(db, "dbo.S06T_SXK_KinhDu", "MaDu", "D" + ym + "-");
            foreach (DataRow r in duTao)
            {
                soCuoi++;
                // Example: if the highest existing code ends in 0041, two new offcuts get 0042 and
                // 0043.
                string maDu = "D" + ym + "-" + soCuoi.ToString("0000");
                // Each offcut is created in stock (TrangThai 0) in the offcut warehouse, linked to
                // this ticket as its creator through PhieuCatTaoID. Huy later uses that link.
                long kdID = Fields.ToLong(db.ExecQuery_Scalar(@"INSERT INTO dbo.S06T_SXK_KinhDu (MaDu, MaHang, DoDai, DoRong, M2, MaKho, ViTri, TrangThai, PhieuCatTaoID, NgayTao)
VALUES (@Ma, @MaHang, @DoDai, @DoRong, @M2, @Kho, @ViTri, 0, @P, GETDATE());
SELECT CONVERT(BIGINT, SCOPE_IDENTITY());",
                    "@Ma", SqlDbType.NVarChar, maDu, "@MaHang", SqlDbType.NVarChar, maHang, "@DoDai", SqlDbType.Float, CoreCols.GetDouble("DoDai", r),
                    "@DoRong", SqlDbType.Float, CoreCols.GetDouble("DoRong", r), "@M2", SqlDbType.Float, CoreCols.GetDouble("M2", r),
                    "@Kho", SqlDbType.NVarChar, khoDu, "@ViTri", SqlDbType.NVarChar, Chuoi(r, "ViTri"), "@P", SqlDbType.BigInt, id), 0L);
                // Links the result row to its new offcut. This is why LoadKetQua is called again
                // in step 4, where MaTam then resolves to the new offcut code.
                db.ExecNonQuery("UPDATE dbo.S06T_SXK_PhieuCat_KetQua SET KinhDuID = @K WHERE ID = @Q", "@K", SqlDbType.BigInt, kdID, "@Q", SqlDbType.BigInt, CoreCols.GetLong("ID", r));
            }

            // 3) Phiếu xuất phôi: giá = giá vốn bình quân M2 của loại kính
            double gia = GiaBinhQuanM2(maHang, db);
            // Item name and units for the stock lines. If the item is missing, h is null and
            // TaoPhieuKho falls back to the code and empty units.
            DataTable hang = db.ExecQuery_ReturnTable("SELECT TenHang_V, DVT, MaDVTCW FROM dbo.S00T_HangHoa WHERE MaHang = @M", "@M", SqlDbType.NVarChar, maHang);
            DataRow h = hang.Rows.Count > 0 ? hang.Rows[0] : null;
            // Each source line is issued from the offcut warehouse if it is DU and from the issue
            // warehouse otherwise. Issue lines carry the average price, so their ThanhTien and the
            // header TongTien reflect the issued cost. The same price is applied to the offcut
            // receipt and stored as GiaM2.
            List<DongKho> dongXuat = nguon.Rows.Cast<DataRow>().Select(r => new DongKho
            {
                MaKho = CoreCols.GetString("LoaiNguon", r) == Du ? khoDu : khoXuat, M2 = CoreCols.GetDouble("M2", r), SoTam = Math.Max(1, CoreCols.GetInt("SoTam", r, 0)),
                DoDai = CoreCols.GetDouble("DoDai", r), DoRong = CoreCols.GetDouble("DoRong", r), IdLot = CoreCols.GetString("IdLot", r), SoLot = CoreCols.GetString("SoLot", r), Gia = gia,
                GhiChu = CoreCols.GetString("LoaiNguon", r) == Du ? "Kính dư " + CoreCols.GetString("MaDu", r) : "Phôi"
            }).ToList();
            // Every source row goes on one issue document. The header warehouse is the issue
            // warehouse, or the offcut warehouse when the issue warehouse is empty, which the
            // checks above allow only when every source is an offcut.
            string idXuat = TaoPhieuKho(db, true, id, soPhieu, maHang, h, khoXuat.Length > 0 ? khoXuat : khoDu, dongXuat, ng, "Xuất NVL phiếu cắt " + soPhieu);

            // 4) Phiếu nhập kính dư (giá = giá xuất phôi)
            string idNhapDu = null;
            if (duTao.Count > 0)
            {
                // Reloaded from the database so each offcut line can show its newly assigned code.
                // Each line is one sheet with no lot.
                List<DongKho> dongDu = LoadKetQua(id, db).Rows.Cast<DataRow>().Where(r => CoreCols.GetString("Loai", r) == Du)
                    .Select(r => new DongKho { MaKho = khoDu, M2 = CoreCols.GetDouble("M2", r), SoTam = 1, DoDai = CoreCols.GetDouble("DoDai", r), DoRong = CoreCols.GetDouble("DoRong", r), IdLot = "", SoLot = "", Gia = gia, GhiChu = "Kính dư " + CoreCols.GetString("MaTam", r) }).ToList();
                idNhapDu = TaoPhieuKho(db, false, id, soPhieu, maHang, h, khoDu, dongDu, ng, "Nhập kính dư phiếu cắt " + soPhieu);
            }

            // Posting ends by setting TrangThai 1 and storing the price and the ID1 of both
            // documents. The receipt ID is NULL when no offcut was produced.
            db.ExecNonQuery("UPDATE dbo.S06T_SXK_PhieuCat SET TrangThai = 1, GiaM2 = @Gia, ID1PhieuXuat = @X, ID1PhieuNhapDu = @N, NguoiSua = @U, NgaySua = GETDATE() WHERE ID = @ID",
                "@Gia", SqlDbType.Float, gia, "@X", SqlDbType.NVarChar, idXuat, "@N", SqlDbType.NVarChar, (object)idNhapDu ?? DBNull.Value, "@U", SqlDbType.NVarChar, ng.User, "@ID", SqlDbType.BigInt, id);
            log.Info("Ghi kho phieu cat {0}: xuat {1}, nhap du {2}", soPhieu, idXuat, idNhapDu);
        }

        // Phiếu kho xuất/nhập (sổ S01T_PhieuNXCKho_INFO/ITEM, LoaiCT XNVL/PNK); ID2Ref = số phiếu cắt
        static string TaoPhieuKho(DbExecutor db, bool xuat, long phieuID, string soPhieu, string maHang, DataRow hang, string khoDau, List<DongKho> dong, NguoiGhiSo ng, string ghiChu)
        {
            // The document counter depends on direction: issue or receipt.
            Counter def = xuat ? ModCounter.PhieuXuatKho : ModCounter.PhieuNhapKho;
            string loaiCT = xuat ? LoaiCTXuat : LoaiCTNhapDu;
            int loaiNX = xuat ? 1 : 0;
            // WHERE 1 = 0 returns no rows, only the table schema, so new rows can be built with
            // the real column set and saved through ExecUpdate.
            DataTable info = db.ExecQuery_ReturnTable("SELECT * FROM dbo.S01T_PhieuNXCKho_INFO WHERE 1 = 0");
            DataTable item = db.ExecQuery_ReturnTable("SELECT * FROM dbo.S01T_PhieuNXCKho_ITEM WHERE 1 = 0");
            // ID1 is the document key and ID2 its visible number, taken and incremented from the
            // counter for the current time.
            string id1 = def.GetID1(db);
            string id2 = def.GetAndIncreID2(DateTime.Now, db, true);

            DataRow r = info.NewRow();
            CoreCols.SetValue("ID1", r, id1);
            CoreCols.SetValue("ID2", r, id2);
            CoreCols.SetValue("NgayLap", r, DateTime.Now);
            CoreCols.SetValue("NgayHT", r, DateTime.Now);
            CoreCols.SetValue("LoaiCT", r, loaiCT);
            CoreCols.SetValue("LoaiNX", r, loaiNX);
            CoreCols.SetValue("Huy", r, false);
            // The warehouse goes into KhoXuat for an issue and KhoNhap for a receipt. Each line
            // also carries its own warehouse.
            CoreCols.SetValue(xuat ? "KhoXuat" : "KhoNhap", r, khoDau);
            CoreCols.SetValue("MaNVLap", r, ng.MaNVLap);
            CoreCols.SetValue("MaCNBP", r, ng.MaCNBP);
            CoreCols.SetValue("MaTien", r, ng.MaTien);
            CoreCols.SetValue("TyGia", r, 1);
            CoreCols.SetValue("GhiChu", r, ghiChu);
            // Both references point back to the cutting ticket: its numeric ID as text and its
            // ticket number.
            CoreCols.SetValue("ID1Ref", r, phieuID.ToString());
            CoreCols.SetValue("ID2Ref", r, soPhieu);
            // Header quantity is the total area, rounded to 4 decimals. The header amount is the
            // sum of area times price, rounded to whole units.
            CoreCols.SetValue("TongSL", r, Math.Round(dong.Sum(d => d.M2), 4));
            CoreCols.SetValue("TongTien", r, Math.Round(dong.Sum(d => d.M2 * d.Gia), 0));
            info.Rows.Add(r);

            // With no item row, the name falls back to the item code and both units stay empty.
            string tenHang = hang == null ? maHang : CoreCols.GetString("TenHang_V", hang);
            string dvt = hang == null ? "" : CoreCols.GetString("DVT", hang);
            string dvtCW = hang == null ? "" : CoreCols.GetString("MaDVTCW", hang);
            foreach (DongKho d in dong)
            {
                DataRow i2 = item.NewRow();
                CoreCols.SetValue("ID1", i2, id1);
                CoreCols.SetValue("MaHang", i2, maHang);
                CoreCols.SetValue("MaBienThe", i2, maHang);
                CoreCols.SetValue("TenHang2", i2, tenHang);
                CoreCols.SetValue("MaKho", i2, d.MaKho);
                CoreCols.SetValue("MaDVT", i2, dvt);
                CoreCols.SetValue("SoLuong", i2, Math.Round(d.M2, 4));
                // Second-unit fields are filled only when the item defines one. The count is the
                // number of sheets and the factor is area per sheet; for example, 3.6 m² over 2
                // sheets gives 1.8.
                if (!string.IsNullOrEmpty(dvtCW)) { CoreCols.SetValue("MaDVTCW", i2, dvtCW); CoreCols.SetValue("SoLuongCW", i2, d.SoTam); CoreCols.SetValue("HSQDCW", i2, d.SoTam > 0 ? Math.Round(d.M2 / d.SoTam, 4) : 0); }
                CoreCols.SetValue("DoDai", i2, d.DoDai);
                CoreCols.SetValue("DoRong", i2, d.DoRong);
                CoreCols.SetValue("SoLuongM2", i2, Math.Round(d.M2, 4));
                CoreCols.SetValue("GiaVon", i2, d.Gia);
                CoreCols.SetValue("ThanhTien", i2, Math.Round(d.M2 * d.Gia, 0));
                CoreCols.SetValue("LoaiNX", i2, loaiNX);
                CoreCols.SetValue("Huy", i2, false);
                CoreCols.SetValue("STTien", i2, false);
                CoreCols.SetValue("IdLot", i2, d.IdLot ?? "");
                CoreCols.SetValue("SoLot", i2, d.SoLot ?? "");
                CoreCols.SetValue("GhiChu", i2, d.GhiChu);
                CoreCols.SetValue("ID1Ref", i2, phieuID.ToString());
                CoreCols.SetValue("ID2Ref", i2, soPhieu);
                item.Rows.Add(i2);
            }
            // The header is saved before its lines, keyed by ID1, and the lines are saved keyed by
            // ID.
            db.ExecUpdate("S01T_PhieuNXCKho_INFO", "ID1", info);
            db.ExecUpdate("S01T_PhieuNXCKho_ITEM", "ID", item);
            // Ghi sổ ngay
            GhiSo(db, id1, loaiCT, ng.User, 0);
            // Returns ID1, which GhiKho stores on the ticket and Huy later uses to cancel the
            // document.
            return id1;
        }

        static void GhiSo(DbExecutor db, string id1, string loaiCT, string user, int loaiGS)
        {
            // Calls the sys_GhiSo procedure for one stock document. GhiKho passes LoaiGS 0 right
            // after creating a document, and Huy passes 1 after marking one cancelled.
            db.ExecProc_NonQuery("sys_GhiSo", "@sID1", SqlDbType.NVarChar, id1, "@MaNVu", SqlDbType.NVarChar, "S01T_PhieuNXCKho_INFO",
                "@LoaiCT", SqlDbType.NVarChar, loaiCT, "@User", SqlDbType.NVarChar, user, "@LoaiGS", SqlDbType.NVarChar, loaiGS);
        }

        // ============== Hủy phiếu đã ghi kho ==============
        public static void Huy(DbExecutor db, long id, string user)
        {
            // Same locked state read as KiemTraTrangThai, but every state is accepted here because
            // each state is handled differently.
            object tt = db.ExecQuery_Scalar("SELECT TrangThai FROM dbo.S06T_SXK_PhieuCat WITH (UPDLOCK) WHERE ID = @ID", "@ID", SqlDbType.BigInt, id);
            if (tt == null || tt == DBNull.Value) throw new InvalidOperationException("Phiếu cắt không còn trong dữ liệu.");
            // Cancelling an already cancelled ticket does nothing.
            if (Convert.ToInt32(tt) == DaHuy) return;
            // Only a posted ticket has stock effects to reverse. A draft skips this block and is
            // simply marked cancelled.
            if (Convert.ToInt32(tt) == DaGhiKho)
            {
                DataRow info = LoadPhieu(id, db).Rows[0];
                // Chống hủy chồng: kính dư do phiếu này tạo đã được cắt ở phiếu sau -> phải hủy phiếu đó trước, nếu không mồ côi số liệu
                int duBiDung = Fields.ToInt(db.ExecQuery_Scalar(
                    "SELECT COUNT(*) FROM dbo.S06T_SXK_KinhDu WHERE PhieuCatTaoID = @ID AND TrangThai = 1", "@ID", SqlDbType.BigInt, id), 0);
                // Nothing is changed if an offcut made by this ticket has already been consumed by
                // another ticket. That later ticket has to be cancelled first.
                if (duBiDung > 0)
                    throw new InvalidOperationException("Có " + duBiDung + " mẩu kính dư của phiếu này đã được cắt ở phiếu khác: hủy phiếu đó trước.");
                // Hoàn công đoạn cắt của các tấm
                List<long> tamIDs = LoadKetQua(id, db).Rows.Cast<DataRow>().Where(r => CoreCols.GetLong("TamID", r) > 0).Select(r => CoreCols.GetLong("TamID", r)).ToList();
                // Every result row with a production sheet is reversed, and the stage is
                // un-confirmed with false. If any sheet has moved past cutting, the cancel stops
                // before the offcut and document changes below.
                if (tamIDs.Count > 0)
                {
                    LenhSXKinhRepository.KetQuaXacNhan nhat = LenhSXKinhRepository.XacNhanCongDoanTheoTam(db, tamIDs, CongDoanKinh.Cat, false, user);
                    if (nhat.BoQua.Count > 0) throw new InvalidOperationException("Không hủy được: tấm đã làm công đoạn sau cắt." + Environment.NewLine + string.Join(Environment.NewLine, nhat.BoQua.Take(10)));
                    // Removes this ticket's number from each sheet, undoing the stamp GhiKho
                    // added.
                    foreach (long tamID in tamIDs)
                        db.ExecNonQuery("UPDATE dbo.S06T_LSXKinh_Tam SET SoPhieuCat = NULL WHERE ID = @T", "@T", SqlDbType.BigInt, tamID);
                }
                // Kính dư do phiếu này tạo: vô hiệu hóa; kính dư phiếu này đã dùng: trả về kho
                db.ExecNonQuery(@"UPDATE dbo.S06T_SXK_KinhDu SET TrangThai = 9 WHERE PhieuCatTaoID = @ID AND TrangThai = 0;
UPDATE dbo.S06T_SXK_KinhDu SET TrangThai = 0, PhieuCatDungID = NULL WHERE PhieuCatDungID = @ID AND TrangThai = 1;", "@ID", SqlDbType.BigInt, id);
                // Phiếu kho: hủy cả 2 (nếu có)
                foreach (Tuple<string, string> pk in new[] { Tuple.Create("ID1PhieuXuat", LoaiCTXuat), Tuple.Create("ID1PhieuNhapDu", LoaiCTNhapDu) })
                {
                    // Each stock document is cancelled only if the ticket recorded it. The receipt
                    // ID is empty when no offcut was produced, so that entry is skipped.
                    string id1 = CoreCols.GetString(pk.Item1, info);
                    if (string.IsNullOrEmpty(id1)) continue;
                    // The header and all its lines are flagged cancelled. The document is then
                    // posted again with LoaiGS 1 under its own LoaiCT.
                    db.ExecNonQuery("UPDATE dbo.S01T_PhieuNXCKho_INFO SET Huy = 1, NgayHuy = GETDATE(), UserHuy = @U WHERE ID1 = @ID1;\nUPDATE dbo.S01T_PhieuNXCKho_ITEM SET Huy = 1 WHERE ID1 = @ID1;",
                        "@U", SqlDbType.NVarChar, user, "@ID1", SqlDbType.NVarChar, id1);
                    GhiSo(db, id1, pk.Item2, user, 1);
                }
            }
            // Reached for drafts and for posted tickets after reversal. Both end as TrangThai 9,
            // stamped with who cancelled and when.
            db.ExecNonQuery("UPDATE dbo.S06T_SXK_PhieuCat SET TrangThai = 9, NguoiHuy = @U, NgayHuy = GETDATE() WHERE ID = @ID", "@U", SqlDbType.NVarChar, user, "@ID", SqlDbType.BigInt, id);
        }

        // ============== Dữ liệu in ==============
        public static DataSet DuLieuIn(long id, DbExecutor db = null)
        {
            // Kiểm tra có dòng trước khi đọc dòng đầu
            DataTable thongTin = Doc(db, @"SELECT p.*, TenHang = h.TenHang_V, ThoCat = nv.TenKH_V, KhoXuat = kx.TenKho_V, KhoDu = kd.TenKho_V,
    PhieuXuat = px.ID2, PhieuNhapDu = pn.ID2, TenCongTy = cn.BranchName_V, DiaChiCongTy = cn.Address
FROM dbo.S06T_SXK_PhieuCat p
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = p.MaHang
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = p.MaNVCat
    LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = p.MaKhoXuat
    LEFT JOIN dbo.S00T_DMKho kd ON kd.MaKho = p.MaKhoDu
    LEFT JOIN dbo.S01T_PhieuNXCKho_INFO px ON px.ID1 = p.ID1PhieuXuat
    LEFT JOIN dbo.S01T_PhieuNXCKho_INFO pn ON pn.ID1 = p.ID1PhieuNhapDu
    OUTER APPLY (SELECT TOP (1) BranchName_V, Address FROM dbo.S00T_ChiNhanh ORDER BY BranchID) cn
WHERE p.ID = @ID", "@ID", SqlDbType.BigInt, id);
            // Checks that a row exists before reading the first one, unlike LoadPhieu callers.
            if (thongTin.Rows.Count == 0) throw new InvalidOperationException("Phiếu cắt không còn trong dữ liệu.");
            DataRow tt = thongTin.Rows[0];
            DataTable nguon = LoadNguon(id, db), ketQua = LoadKetQua(id, db);
            // Totals are computed from the saved rows: all sources, finished pieces and offcuts
            // separately.
            double m2Nguon = nguon.Rows.Cast<DataRow>().Sum(x => CoreCols.GetDouble("M2", x));
            double m2Tp = ketQua.Rows.Cast<DataRow>().Where(x => CoreCols.GetString("Loai", x) == ThanhPham).Sum(x => CoreCols.GetDouble("M2", x));
            double m2Du = ketQua.Rows.Cast<DataRow>().Where(x => CoreCols.GetString("Loai", x) == Du).Sum(x => CoreCols.GetDouble("M2", x));

            DataSet ds = new DataSet();
            // Every print column is a string, so numbers and dates are formatted here, not in the
            // report.
            DataTable t = Bang("Phieu", "TenCongTy", "DiaChiCongTy", "SoPhieu", "NgayCat", "TrangThai", "LoaiKinh", "ThoCat", "MayCat", "KhoXuat", "KhoDu", "ChungTu", "GhiChu",
                "M2Nguon", "M2TP", "M2Du", "M2Phe", "PheKg", "Yield", "PhieuKho", "NguoiTao", "NgayIn");
            // Distinct non-empty order or invoice numbers of all result rows, joined with commas.
            string chungTu = string.Join(", ", ketQua.Rows.Cast<DataRow>().Select(x => CoreCols.GetString("ChungTu", x)).Where(x => x.Length > 0).Distinct());
            // Lists only the stock documents that exist, joined with a middle dot, so a draft
            // prints an empty value.
            string phieuKho = string.Join(" · ", new[] { CoreCols.GetString("PhieuXuat", tt).Length > 0 ? "Phiếu xuất " + CoreCols.GetString("PhieuXuat", tt) : "",
                CoreCols.GetString("PhieuNhapDu", tt).Length > 0 ? "Phiếu nhập dư " + CoreCols.GetString("PhieuNhapDu", tt) : "" }.Where(x => x.Length > 0));
            // Scrap area is source minus finished minus offcut, with a floor of 0, not the sum of
            // the scrap rows. Yield counts finished pieces only; for example, 8 of 10 m² prints
            // "80.0%", and with no source it is left blank.
            t.Rows.Add(CoreCols.GetString("TenCongTy", tt), CoreCols.GetString("DiaChiCongTy", tt), CoreCols.GetString("SoPhieu", tt), Convert.ToDateTime(tt["NgayCat"]).ToString("dd/MM/yyyy HH:mm"),
                TenTrangThai(CoreCols.GetInt("TrangThai", tt, 0)), CoreCols.GetString("MaHang", tt) + " · " + CoreCols.GetString("TenHang", tt), CoreCols.GetString("ThoCat", tt),
                CoreCols.GetString("MayCat", tt), CoreCols.GetString("KhoXuat", tt), CoreCols.GetString("KhoDu", tt), chungTu, CoreCols.GetString("GhiChu", tt),
                m2Nguon.ToString("#,##0.###"), m2Tp.ToString("#,##0.###"), m2Du.ToString("#,##0.###"), Math.Max(0, m2Nguon - m2Tp - m2Du).ToString("#,##0.###"),
                CoreCols.GetDouble("PheKg", tt).ToString("#,##0.#"), m2Nguon > 0 ? (m2Tp * 100 / m2Nguon).ToString("#,##0.0") + "%" : "", phieuKho, CoreCols.GetString("NguoiTao", tt), DateTime.Now.ToString("dd/MM/yyyy HH:mm"));
            ds.Tables.Add(t);

            // KienDu shows the offcut code for offcut sources. Otherwise it shows the lot number,
            // or IdLot when the lot number is empty.
            DataTable tn = Bang("Nguon", "STT", "LoaiNguon", "MaHang", "KienDu", "KichThuoc", "SoTam", "M2", "ViTri");
            foreach (DataRow r in nguon.Rows)
                tn.Rows.Add(CoreCols.GetInt("STT", r, 0).ToString(), CoreCols.GetString("LoaiText", r), CoreCols.GetString("MaHang", r),
                    CoreCols.GetString("LoaiNguon", r) == Du ? CoreCols.GetString("MaDu", r) : CoreCols.GetString("SoLot", r).Length > 0 ? CoreCols.GetString("SoLot", r) : CoreCols.GetString("IdLot", r),
                    KichThuoc(r), CoreCols.GetInt("SoTam", r, 0).ToString(), CoreCols.GetDouble("M2", r).ToString("#,##0.###"), CoreCols.GetString("ViTri", r));
            ds.Tables.Add(tn);

            // Rows keep the LoadKetQua order: finished, offcut, scrap.
            DataTable tk = Bang("KetQua", "Loai", "MaTam", "ChungTu", "KhachHang", "KichThuoc", "SoTam", "M2", "TuNguon", "GhiChu");
            foreach (DataRow r in ketQua.Rows)
            {
                // Scrap rows print no size or count. Their note column shows the weight in kg when
                // it is positive and the row's own note otherwise.
                bool isPhe = CoreCols.GetString("Loai", r) == Phe;
                tk.Rows.Add(CoreCols.GetString("LoaiText", r), CoreCols.GetString("MaTam", r), CoreCols.GetString("ChungTu", r), CoreCols.GetString("KhachHang", r),
                    isPhe ? "" : KichThuoc(r), isPhe ? "" : CoreCols.GetInt("SoTam", r, 0).ToString(), CoreCols.GetDouble("M2", r).ToString("#,##0.###"),
                    CoreCols.GetString("NguonSTT", r), isPhe && CoreCols.GetDouble("Kg", r) > 0 ? CoreCols.GetDouble("Kg", r).ToString("#,##0.#") + " kg" : CoreCols.GetString("GhiChu", r));
            }
            ds.Tables.Add(tk);
            return ds;
        }

        // Tem kính dư do phiếu cắt tạo ra: một tem/mẩu
        public static DataSet DuLieuTemDu(long phieuID, DbExecutor db = null)
        {
            // One row per offcut created by this ticket, excluding offcuts invalidated by a cancel
            // (TrangThai 9). Offcuts later consumed by other tickets are still listed.
            DataTable dtDu = Doc(db, @"SELECT kd.MaDu, kd.MaHang, h.TenHang_V, kd.DoDai, kd.DoRong, kd.M2, kd.ViTri, kho = k.TenKho_V, p.SoPhieu
FROM dbo.S06T_SXK_KinhDu kd
    INNER JOIN dbo.S06T_SXK_PhieuCat p ON p.ID = kd.PhieuCatTaoID
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = kd.MaHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = kd.MaKho
WHERE kd.PhieuCatTaoID = @ID AND kd.TrangThai <> 9
ORDER BY kd.ID", "@ID", SqlDbType.BigInt, phieuID);

            // Reuses the column set of the production sheet label, filling each field with offcut
            // data: CongTrinh holds the warehouse name and NgayGiao the print day.
            DataTable t = Bang("TemTam", "MaTam", "SoLenh", "SoHD", "TenKH", "MaHang", "TenHang", "KichThuoc", "CongDoan", "ViTriLap", "NgayGiao", "TamText", "CongTrinh");
            // M2 is added as a double after the string columns, so it keeps its numeric type for
            // the label.
            t.Columns.Add("M2", typeof(double));
            foreach (DataRow r in dtDu.Rows)
            {
                DataRow row = t.NewRow();
                row["MaTam"] = CoreCols.GetString("MaDu", r);
                row["SoLenh"] = CoreCols.GetString("SoPhieu", r);             // dòng trên tem mang phiếu cắt tạo ra
                row["SoHD"] = "";
                row["TenKH"] = "KÍNH DƯ";
                row["CongTrinh"] = CoreCols.GetString("kho", r);
                row["MaHang"] = CoreCols.GetString("MaHang", r);
                row["TenHang"] = CoreCols.GetString("TenHang_V", r);
                row["KichThuoc"] = CoreCols.GetDouble("DoDai", r).ToString("#,##0.###") + " × " + CoreCols.GetDouble("DoRong", r).ToString("#,##0.###");
                row["M2"] = CoreCols.GetDouble("M2", r);
                row["CongDoan"] = "Kính dư nhập kho";
                row["ViTriLap"] = CoreCols.GetString("ViTri", r);
                row["NgayGiao"] = DateTime.Today.ToString("dd/MM/yyyy");
                row["TamText"] = "DƯ";
                t.Rows.Add(row);
            }
            DataSet ds = new DataSet();
            ds.Tables.Add(t);
            return ds;
        }

        /// <summary>
        /// Formats length × width with the same number pattern used elsewhere; for example, 2440
        /// and 1830 give "2,440 × 1,830" where the culture groups digits with commas.
        /// </summary>
        static string KichThuoc(DataRow x) { return CoreCols.GetDouble("DoDai", x).ToString("#,##0.###") + " × " + CoreCols.GetDouble("DoRong", x).ToString("#,##0.###"); }
        /// <summary>
        /// Builds a named table whose columns are all strings, in the given order, for the print
        /// datasets.
        /// </summary>
        static DataTable Bang(string ten, params string[] cot)
        {
            DataTable t = new DataTable(ten);
            foreach (string c in cot) t.Columns.Add(c, typeof(string));
            return t;
        }

        static string SoMoi(DbExecutor db, string bang, string cot, string dau)
        {
            // The next number after the highest existing one for the prefix, padded to 4 digits.
            int so = SoCuoi(db, bang, cot, dau) + 1;
            return dau + so.ToString("0000");
        }

        // Số cuối theo tiền tố, kiểu S01; UPDLOCK để không đụng số
        static int SoCuoi(DbExecutor db, string bang, string cot, string dau)
        {
            // The LEN filter keeps only values with exactly 4 characters after the prefix. UPDLOCK
            // with HOLDLOCK holds the range until the transaction ends, so two posts in separate
            // transactions do not read the same maximum.
            object max = db.ExecQuery_Scalar("SELECT MAX(" + cot + ") FROM " + bang + " WITH (UPDLOCK, HOLDLOCK) WHERE " + cot + " LIKE @Dau + '%' AND LEN(" + cot + ") = LEN(@Dau) + 4", "@Dau", SqlDbType.NVarChar, dau);
            string s = max == null || max == DBNull.Value ? "" : max.ToString();
            int n = 0;
            // For a maximum ending in 0012 the suffix parses to 12. With no match, or a suffix
            // that does not parse, the result is 0, so numbering starts at 0001.
            if (s.Length > dau.Length) int.TryParse(s.Substring(dau.Length), out n);
            return n;
        }

        /// <summary>
        /// Returns DBNull when the column is absent or the value is blank. Otherwise it returns the
        /// trimmed text.
        /// </summary>
        static object Chuoi(DataRow r, string cot) { if (!r.Table.Columns.Contains(cot)) return DBNull.Value; string v = CoreCols.GetString(cot, r); return !string.IsNullOrWhiteSpace(v) ? (object)v.Trim() : DBNull.Value; }
        /// <summary>
        /// Returns DBNull when the column is absent or the cell is DBNull. Otherwise it returns the
        /// value as a double.
        /// </summary>
        static object So(DataRow r, string cot) { return r.Table.Columns.Contains(cot) && r[cot] != DBNull.Value ? (object)CoreCols.GetDouble(cot, r) : DBNull.Value; }
    }
}
