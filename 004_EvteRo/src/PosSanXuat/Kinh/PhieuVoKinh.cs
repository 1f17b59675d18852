/*
 * Records a breakage slip for production pieces and keeps the piece and order tables in step with
 * it. The slip has a header in the INFO table and lines in the ITEM table. PhieuVoKinhEntity sets
 * up the generic form entity: counter, header query, per-line totals and item loading through
 * LoadItem. Saving goes through Luu, which first undoes an edited slip with HoanTac, then writes
 * header and lines, then re-applies them with Ap; Xoa undoes the slip and then soft-deletes it. Ap
 * and HoanTac both end by recomputing the status of each order whose pieces they touched.
 * LoadItem, TimTam and DuLieuIn read data back for the grid and for printing.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.FormExtensions;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>
    /// Form entity for one slip, keyed by ID1; every setting is made in the constructor.
    /// </summary>
    public class PhieuVoKinhEntity : FormChungTuEntity
    {
        /// <summary>
        /// One static counter shared by all instances and handed to the base class in the
        /// constructor.
        /// </summary>
        public static readonly Counter CounterPhieuVo = new Counter("PhieuVoKinh", "PV");

        public PhieuVoKinhEntity(string id1, bool copy)
        {
            ID1 = id1;
            IsCopy = copy;
            Counter = CounterPhieuVo;
            ID2ByCreateDate = true;
            HasLangParam = false;
            SqlGetInfo = "SELECT * FROM dbo.S06T_SXK_PhieuVo_INFO WHERE ID1 = @ID1";
            // A line counts as one piece only when it carries a piece code, so three lines with
            // one blank MaTam give TongTam 2.
            ItemCalculations["TongTam"] = r => string.IsNullOrEmpty(CoreCols.GetString("MaTam", r)) ? 0 : 1;
            ItemCalculations["TongM2"] = r => CoreCols.GetDouble("M2", r);
            // The lambda reads ID1 when it runs, not when it is created, so it always loads lines
            // for the slip's current ID1.
            LoadItemAction = () => { dtItem = PhieuVoRepository.LoadItem(ID1); };
        }
    }

    public static class PhieuVoRepository
    {
        public const string LoaiCT = "PVK";

        /// <summary>
        /// Only non-cancelled lines, in ID order. DaQua is an empty NVARCHAR(200) placeholder that
        /// LoadItem fills in. KichThuoc joins the formatted sizes, so 1200.5 and 800 become
        /// "1,200.5 × 800". The LEFT JOINs keep a line even when its piece or order row is gone;
        /// its own snapshot columns still show.
        /// </summary>
        const string SqlItem = @"SELECT i.ID, i.ID1, i.TamID, i.MaTam, i.LenhID, SoLenh = l.SoLenh, TenKH = k.TenKH_V, i.MaHang, TenHang = d.TenHang,
    KichThuoc = FORMAT(ISNULL(i.DoDai, 0), N'#,##0.###') + N' × ' + FORMAT(ISNULL(i.DoRong, 0), N'#,##0.###'),
    i.DoDai, i.DoRong, i.M2, DaQua = CONVERT(NVARCHAR(200), N''), i.MaNN, TenNN = nn.TenNN, i.LamLai, i.TamMoiID, i.MaTamMoi,
    i.GhiChu, i.Huy, t.TT_Cat, t.TT_Mai, t.TT_Khoan, t.TT_Toi, t.TT_DongKien
FROM dbo.S06T_SXK_PhieuVo_ITEM i
    LEFT JOIN dbo.S06T_LSXKinh_Tam t ON t.ID = i.TamID
    LEFT JOIN dbo.S06T_LSXKinh_Dong d ON d.ID = t.DongID
    LEFT JOIN dbo.S06T_LSXKinh l ON l.ID = i.LenhID
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = l.MaKH
    LEFT JOIN dbo.S06T_SXK_NguyenNhanVo nn ON nn.MaNN = i.MaNN
WHERE i.ID1 = @ID1 AND ISNULL(i.Huy, 0) = 0
ORDER BY i.ID";

        /// <summary>Các công đoạn vỡ hay gặp (combo công đoạn phiếu vỡ).</summary>
        public static DataTable DsCongDoanVo()
        {
            // Fixed code/name list; DuLieuIn matches its Code against the header's CongDoanVo to
            // print the stage name.
            var t = new DataTable();
            t.Columns.Add("Code", typeof(string));
            t.Columns.Add("Name", typeof(string));
            t.Rows.Add("CAT", "Cắt"); t.Rows.Add("MAI", "Mài");
            t.Rows.Add("KHOAN", "Khoan / khoét"); t.Rows.Add("TOI", "Tôi (lò)");
            t.Rows.Add("DONGKIEN", "Đóng kiện / vận chuyển"); t.Rows.Add("CONGTRINH", "Tại công trình");
            return t;
        }

        /// <summary>
        /// With no executor the static Db helper runs the query; otherwise it runs on the caller's
        /// executor and sees that executor's pending writes.
        /// </summary>
        static DataTable Doc(DbExecutor db, string sql, params object[] args)
        { return db != null ? db.ExecQuery_ReturnTable(sql, args) : Db.QueryReturnTable(sql, args); }

        public static DataTable LoadItem(string id1, DbExecutor db = null)
        {
            // A null id1 is sent as an empty string.
            var t = Doc(db, SqlItem, "@ID1", SqlDbType.NVarChar, id1 ?? "");
            // Columns are made writable and nullable so DaQua can be filled in below and the grid
            // can edit any cell.
            foreach (DataColumn c in t.Columns) { c.ReadOnly = false; c.AllowDBNull = true; }
            foreach (DataRow r in t.Rows) r["DaQua"] = DaQua(r);
            // Marks the DaQua values as original, so the rows come back Unchanged and do not count
            // as user edits when saved.
            t.AcceptChanges();
            return t;
        }

        /// <summary>Cột "Đã qua công đoạn" của một dòng vỡ (tính từ các cờ công đoạn của tấm).</summary>
        public static string DaQua(DataRow r)
        {
            // Adds the name of each stage in CongDoanKinh.TatCa whose status column exists in the
            // row's table and equals DaHoanThanh. Two finished stages give "A · B"; none gives the
            // "not yet through any stage" text. The column check lets rows from tables without
            // some TT_ columns pass.
            var ds = new List<string>();
            foreach (var cd in CongDoanKinh.TatCa)
                if (r.Table.Columns.Contains(cd.Cot) && CoreCols.GetInt(cd.Cot, r) == (int)TinhTrangCongDoan.DaHoanThanh) ds.Add(cd.Ten);
            return ds.Count == 0 ? "Chưa qua công đoạn" : string.Join(" · ", ds);
        }

        /// <summary>Tìm tấm theo mã (để báo vỡ tấm không có sẵn trong lưới). null nếu không có.</summary>
        public static DataRow TimTam(string maTam, DbExecutor db = null)
        {
            // The code is trimmed, and null becomes empty. The INNER JOINs leave out a piece whose
            // order or line row is missing, and only the first match is returned.
            var t = Doc(db, @"SELECT TamID = t.ID, t.MaTam, t.LenhID, l.SoLenh, TenKH = k.TenKH_V, t.MaHang, d.TenHang, t.DoDai, t.DoRong, t.M2, t.DaVo, t.PhieuVo,
    l.TrangThai, t.TT_Cat, t.TT_Mai, t.TT_Khoan, t.TT_Toi, t.TT_DongKien
FROM dbo.S06T_LSXKinh_Tam t
    INNER JOIN dbo.S06T_LSXKinh l ON l.ID = t.LenhID
    INNER JOIN dbo.S06T_LSXKinh_Dong d ON d.ID = t.DongID
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = l.MaKH
WHERE t.MaTam = @Ma", "@Ma", SqlDbType.NVarChar, (maTam ?? "").Trim());
            return t.Rows.Count > 0 ? t.Rows[0] : null;
        }

        /// <summary>Lưu phiếu vỡ: INFO + ITEM, đánh dấu vỡ tấm, áp lên lệnh, tạo tấm làm lại nếu
        /// chọn.</summary>
        public static void Luu(DbExecutor db, DataTable info, DataTable item, bool themMoi, string nguoiDung)
        {
            // Needs at least one header row; ID1 comes from it.
            string id1 = CoreCols.GetString("ID1", info.Rows[0]);
            // Must run before the lines are written. HoanTac reads the old lines from the
            // database, and once ExecUpdate has removed a line its piece could no longer be found
            // to clear DaVo. It also clears this slip's own marks, so Ap below does not reject
            // them as already broken.
            if (!themMoi) HoanTac(db, id1, nguoiDung);       // gỡ trạng thái cũ trước khi ghi lại

            db.ExecUpdate("S06T_SXK_PhieuVo_INFO", "ID1", info);
            db.ExecUpdate("S06T_SXK_PhieuVo_ITEM", "ID", item);   // item bị xóa dòng → tự gỡ vỡ tấm
            // Ap reads the lines back from the database, so it applies what was saved, not the
            // in-memory table.
            Ap(db, id1, nguoiDung);
        }

        /// <summary>Áp phiếu vỡ lên tấm + lệnh sản xuất + tạo tấm làm lại (theo ITEM đã lưu) +
        /// cập nhật tổng phiếu. Trùng quy tắc "tấm đã vỡ thì không vỡ nữa".</summary>
        public static void Ap(DbExecutor db, string id1, string nguoiDung)
        {
            // Locks the header row and takes the slip number ID2, which is written into each
            // broken piece's PhieuVo.
            var dh = db.ExecQuery_ReturnTable("SELECT ID2 FROM dbo.S06T_SXK_PhieuVo_INFO WITH (UPDLOCK) WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, id1);
            if (dh.Rows.Count == 0) throw new InvalidOperationException("Phiếu vỡ không còn trong dữ liệu.");
            string so = CoreCols.GetString("ID2", dh.Rows[0]);

            var dong = db.ExecQuery_ReturnTable("SELECT ID, TamID, LamLai FROM dbo.S06T_SXK_PhieuVo_ITEM WHERE ID1 = @ID1 AND ISNULL(Huy, 0) = 0", "@ID1", SqlDbType.NVarChar, id1);
            var lenhChamVo = new HashSet<long>();
            // Four digits, year then month, passed to MaTamMoi when replacement codes are
            // generated.
            string cc = DateTime.Today.ToString("yyMM");
            int n = 0;
            double m2 = 0;
            foreach (DataRow r in dong.Rows)
            {
                long tamId = CoreCols.GetLong("TamID", r);
                // Locks the piece row and brings along its order's status for the checks below.
                var tr = db.ExecQuery_ReturnTable(@"SELECT t.*, LenhTT = l.TrangThai FROM dbo.S06T_LSXKinh_Tam t WITH (UPDLOCK)
    INNER JOIN dbo.S06T_LSXKinh l ON l.ID = t.LenhID WHERE t.ID = @T", "@T", SqlDbType.BigInt, tamId);
                // Any failed check throws mid-loop; earlier lines of this run have already been
                // written through db.
                if (tr.Rows.Count == 0) throw new InvalidOperationException("Tấm (ID " + tamId + ") không còn trong dữ liệu.");
                var t = tr.Rows[0];
                string maTam = CoreCols.GetString("MaTam", t);
                if (CoreCols.GetInt("LenhTT", t) == (int)TrangThaiLenhKinh.DaHuy)
                    throw new InvalidOperationException("Tấm " + maTam + " thuộc lệnh đã hủy.");
                // A piece can be broken only once, on any slip; the message names the slip that
                // holds it.
                if (CoreCols.GetBool("DaVo", t)) throw new InvalidOperationException("Tấm " + maTam + " đã được ghi vỡ ở phiếu " + CoreCols.GetString("PhieuVo", t) + ".");

                db.ExecNonQuery("UPDATE dbo.S06T_LSXKinh_Tam SET DaVo = 1, PhieuVo = @So WHERE ID = @T",
                    "@So", SqlDbType.NVarChar, so, "@T", SqlDbType.BigInt, tamId);
                // đóng băng bản chụp lúc vỡ trên dòng vỡ (mã/lệnh/kích thước/m² phòng tấm bị xóa sau này)
                db.ExecNonQuery("UPDATE dbo.S06T_SXK_PhieuVo_ITEM SET MaTam = @Ma, LenhID = @L, MaHang = @MH, DoDai = @D, DoRong = @R, M2 = @M2 WHERE ID = @I",
                    "@Ma", SqlDbType.NVarChar, maTam, "@L", SqlDbType.BigInt, CoreCols.GetLong("LenhID", t),
                    "@MH", SqlDbType.NVarChar, CoreCols.GetString("MaHang", t), "@D", SqlDbType.Float, CoreCols.GetDouble("DoDai", t),
                    "@R", SqlDbType.Float, CoreCols.GetDouble("DoRong", t), "@M2", SqlDbType.Float, CoreCols.GetDouble("M2", t),
                    "@I", SqlDbType.BigInt, CoreCols.GetLong("ID", r));
                // The set keeps each touched order once, however many of its pieces break.
                lenhChamVo.Add(CoreCols.GetLong("LenhID", t));
                n++;
                // n and m2 count only the original broken pieces; replacements add nothing.
                m2 += CoreCols.GetDouble("M2", t);

                if (!CoreCols.GetBool("LamLai", r)) continue;
                // tấm làm lại: tạo tấm mới ở cuối dòng (cùng lệnh, cùng hàng); công đoạn mang
                // trạng thái 9 giữ nguyên, các công đoạn khác làm lại từ đầu.
                string maTamMoi = LenhSXKinhRepository.MaTamMoi(db, cc, 1)[0];
                // Next sequence number within the piece's DongID: with max STT 7 the new piece
                // gets 8, and with none it gets 1.
                int stt = Fields.ToInt(db.ExecQuery_Scalar("SELECT ISNULL(MAX(STT), 0) + 1 FROM dbo.S06T_LSXKinh_Tam WHERE DongID = @D", "@D", SqlDbType.BigInt, CoreCols.GetLong("DongID", t)));
                // A stage status of 9 is carried over and anything else becomes 0, so TT_Mai 9
                // stays 9 while TT_Mai 2 becomes 0. Only Mai, Khoan and Toi go through this; Cat
                // and DongKien are written as 0 in the INSERT.
                Func<string, int> ttc = col => CoreCols.GetInt(col, t) == 9 ? 9 : 0;
                // Inserts the replacement with TamGocID pointing at the broken piece.
                // SCOPE_IDENTITY in the same batch returns the new ID.
                long idMoi = Fields.ToLong(db.ExecQuery_Scalar(@"INSERT INTO dbo.S06T_LSXKinh_Tam (MaTam, LenhID, DongID, STT, MaHang, DoDai, DoRong, M2, TT_Cat, TT_Mai, TT_Khoan, TT_Toi, TT_DongKien, TamGocID, GhiChu, NgayTao)
VALUES (@Ma, @L, @D, @STT, @MH, @DD, @DR, @M2, 0, @Mai, @Khoan, @Toi, 0, @Goc, @GC, GETDATE());
SELECT CONVERT(BIGINT, SCOPE_IDENTITY());",
                    "@Ma", SqlDbType.NVarChar, maTamMoi, "@L", SqlDbType.BigInt, CoreCols.GetLong("LenhID", t), "@D", SqlDbType.BigInt, CoreCols.GetLong("DongID", t),
                    "@STT", SqlDbType.Int, stt, "@MH", SqlDbType.NVarChar, CoreCols.GetString("MaHang", t), "@DD", SqlDbType.Float, CoreCols.GetDouble("DoDai", t),
                    "@DR", SqlDbType.Float, CoreCols.GetDouble("DoRong", t), "@M2", SqlDbType.Float, CoreCols.GetDouble("M2", t),
                    "@Mai", SqlDbType.TinyInt, ttc("TT_Mai"), "@Khoan", SqlDbType.TinyInt, ttc("TT_Khoan"), "@Toi", SqlDbType.TinyInt, ttc("TT_Toi"),
                    "@Goc", SqlDbType.BigInt, tamId, "@GC", SqlDbType.NVarChar, "Làm lại tấm " + maTam + " (phiếu vỡ " + so + ")"));
                // Links the line to its replacement; HoanTac uses TamMoiID to find and delete it
                // later.
                db.ExecNonQuery("UPDATE dbo.S06T_SXK_PhieuVo_ITEM SET TamMoiID = @M, MaTamMoi = @Ma WHERE ID = @I",
                    "@M", SqlDbType.BigInt, idMoi, "@Ma", SqlDbType.NVarChar, maTamMoi, "@I", SqlDbType.BigInt, CoreCols.GetLong("ID", r));
            }

            // tổng phiếu = số tấm vỡ + m² tấm gốc (tấm làm lại không tính vào m² ở đây)
            db.ExecNonQuery("UPDATE dbo.S06T_SXK_PhieuVo_INFO SET TongTam = @N, TongM2 = @M2 WHERE ID1 = @ID1",
                "@N", SqlDbType.Int, n, "@M2", SqlDbType.Float, Math.Round(m2, 4), "@ID1", SqlDbType.NVarChar, id1);

            // Order statuses are recomputed once per order, after all its pieces are marked.
            foreach (long lenh in lenhChamVo) LenhSXKinhRepository.CapNhatTrangThaiLenh(db, lenh);
            log.Info("Phieu vo kinh {0}: {1} tam vo", so, n);
        }

        /// <summary>Gỡ trạng thái vỡ của các tấm theo phiếu vỡ này (dùng trước khi lưu bản mới hoặc
        /// xóa phiếu). Tấm làm lại đã vào sản xuất → không cho gỡ.</summary>
        public static void HoanTac(DbExecutor db, string id1, string nguoiDung)
        {
            // Works from the LenhID stored on each line, which Ap copied from the piece, rather
            // than joining to the piece.
            var dt = db.ExecQuery_ReturnTable("SELECT ID, TamID, TamMoiID, MaTamMoi, LenhID FROM dbo.S06T_SXK_PhieuVo_ITEM WHERE ID1 = @ID1 AND ISNULL(Huy, 0) = 0", "@ID1", SqlDbType.NVarChar, id1);
            var lenh = new HashSet<long>();
            foreach (DataRow r in dt.Rows)
            {
                long moi = CoreCols.GetLong("TamMoiID", r);
                // A positive TamMoiID means Ap created a replacement for this line.
                if (moi > 0)
                {
                    // tấm làm lại chỉ xóa được khi chưa vào sản xuất (chưa cắt/mài/vỡ)
                    int daLam = Fields.ToInt(db.ExecQuery_Scalar(@"SELECT COUNT(*) FROM dbo.S06T_LSXKinh_Tam WHERE ID = @T AND
    (TT_Cat IN (1,2) OR TT_Mai IN (1,2) OR TT_Khoan IN (1,2) OR TT_Toi IN (1,2) OR TT_DongKien IN (1,2) OR DaVo = 1)", "@T", SqlDbType.BigInt, moi));
                    // Undo stops here if the replacement has started any stage (status 1 or 2) or
                    // is itself broken. Lines already handled in this loop stay reverted in db.
                    if (daLam > 0) throw new InvalidOperationException("Tấm làm lại " + CoreCols.GetString("MaTamMoi", r) + " đã vào sản xuất (đã cắt / đã vỡ): không sửa, xóa phiếu vỡ này được.");
                    // The piece's log rows are deleted before the piece itself, in one batch.
                    db.ExecNonQuery("DELETE FROM dbo.S06T_LSXKinh_NhatKy WHERE TamID = @T; DELETE FROM dbo.S06T_LSXKinh_Tam WHERE ID = @T", "@T", SqlDbType.BigInt, moi);
                }
                // Frees the original piece so it can be broken again by this slip or another.
                db.ExecNonQuery("UPDATE dbo.S06T_LSXKinh_Tam SET DaVo = 0, PhieuVo = NULL WHERE ID = @T", "@T", SqlDbType.BigInt, CoreCols.GetLong("TamID", r));
                db.ExecNonQuery("UPDATE dbo.S06T_SXK_PhieuVo_ITEM SET TamMoiID = NULL, MaTamMoi = NULL WHERE ID = @I", "@I", SqlDbType.BigInt, CoreCols.GetLong("ID", r));
                // Lines without an order ID are skipped when collecting orders to refresh.
                if (CoreCols.GetLong("LenhID", r) > 0) lenh.Add(CoreCols.GetLong("LenhID", r));
            }
            foreach (long l in lenh) LenhSXKinhRepository.CapNhatTrangThaiLenh(db, l);
        }

        /// <summary>Xóa mềm phiếu vỡ: gỡ trạng thái vỡ của tấm rồi đánh dấu hủy (giữ lịch sử).</summary>
        public static void Xoa(DbExecutor db, string id1, string nguoiDung)
        {
            // If HoanTac throws, the slip is not marked cancelled by this method.
            HoanTac(db, id1, nguoiDung);
            // Soft delete: the header gets user and time, all lines are flagged, and the rows stay
            // for history.
            db.ExecNonQuery(@"UPDATE dbo.S06T_SXK_PhieuVo_INFO SET Huy = 1, NgayHuy = GETDATE(), UserHuy = @U WHERE ID1 = @ID1;
UPDATE dbo.S06T_SXK_PhieuVo_ITEM SET Huy = 1 WHERE ID1 = @ID1;",
                "@U", SqlDbType.NVarChar, nguoiDung, "@ID1", SqlDbType.NVarChar, id1);
        }

        /// <summary>DataSet cho FastReport: 1 bảng Phieu (info + thông tin chi nhánh), 1 bảng Tam (các dòng vỡ).</summary>
        public static DataSet DuLieuIn(string id1, DbExecutor db = null)
        {
            // OUTER APPLY takes the branch with the lowest BranchID, giving company name and
            // address; with no branch rows these are null.
            var h = Doc(db, @"SELECT p.*, NguoiPhatHien = nv.TenKH_V, NguoiLap = nl.TenKH_V, TenCongTy = cn.BranchName_V, DiaChiCongTy = cn.Address
FROM dbo.S06T_SXK_PhieuVo_INFO p
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = p.MaNVPhatHien
    LEFT JOIN dbo.S00T_KhachHang nl ON nl.MaKH = p.MaNVLap
    OUTER APPLY (SELECT TOP (1) BranchName_V, Address FROM dbo.S00T_ChiNhanh ORDER BY BranchID) cn
WHERE p.ID1 = @ID1", "@ID1", SqlDbType.NVarChar, id1);
            if (h.Rows.Count == 0) throw new InvalidOperationException("Phiếu vỡ không còn trong dữ liệu.");
            var r = h.Rows[0];
            // Uses the same executor, so cancelled lines are left out and DaQua is filled in.
            var dt = LoadItem(id1, db);

            var dataSet = new DataSet();
            var phieu = new DataTable("Phieu");
            // Every column is text; values are formatted here, not in the report.
            foreach (string c in new[] { "TenCongTy", "DiaChiCongTy", "SoPhieu", "NgayLap", "CongDoan", "NguoiPhatHien", "NguoiChiuTN", "DinhMuc", "GhiChu", "TongTam", "TongM2", "SoLamLai", "NguoiLap", "NgayIn" })
                phieu.Columns.Add(c, typeof(string));
            // An unknown stage code is printed as the raw code.
            var cd = DsCongDoanVo().Rows.Cast<DataRow>().FirstOrDefault(x => CoreCols.GetString("Code", x) == CoreCols.GetString("CongDoanVo", r));
            // The totals come from the loaded lines, not the header's TongTam and TongM2. M2
            // values of 1.5 and 2.25 print as "3.75", and 1234.5 prints as "1,234.5".
            phieu.Rows.Add(CoreCols.GetString("TenCongTy", r), CoreCols.GetString("DiaChiCongTy", r), CoreCols.GetString("ID2", r),
                r["NgayLap"] == DBNull.Value ? "" : Convert.ToDateTime(r["NgayLap"]).ToString("dd/MM/yyyy HH:mm"),
                cd == null ? CoreCols.GetString("CongDoanVo", r) : CoreCols.GetString("Name", cd),
                CoreCols.GetString("NguoiPhatHien", r), CoreCols.GetString("NguoiChiuTN", r),
                CoreCols.GetBool("TrongDinhMuc", r) ? "Trong định mức" : "Ngoài định mức", CoreCols.GetString("GhiChu", r),
                dt.Rows.Count.ToString(), dt.Rows.Cast<DataRow>().Sum(x => CoreCols.GetDouble("M2", x)).ToString("#,##0.###"),
                dt.Rows.Cast<DataRow>().Count(x => CoreCols.GetBool("LamLai", x)).ToString(),
                CoreCols.GetString("NguoiLap", r), DateTime.Now.ToString("dd/MM/yyyy HH:mm"));
            dataSet.Tables.Add(phieu);

            var tam = new DataTable("Tam");
            foreach (string c in new[] { "STT", "MaTam", "SoLenh", "KhachHang", "MaHang", "KichThuoc", "M2", "DaQua", "NguyenNhan", "LamLai" }) tam.Columns.Add(c, typeof(string));
            // STT runs from 1 in line ID order.
            int stt = 0;
            // The LamLai column shows the replacement code once created, "Có" when one is
            // requested but none has been made yet, and "Không" otherwise.
            foreach (DataRow d in dt.Rows)
                tam.Rows.Add((++stt).ToString(), CoreCols.GetString("MaTam", d), CoreCols.GetString("SoLenh", d), CoreCols.GetString("TenKH", d),
                    CoreCols.GetString("MaHang", d), CoreCols.GetString("KichThuoc", d), CoreCols.GetDouble("M2", d).ToString("#,##0.###"),
                    CoreCols.GetString("DaQua", d), CoreCols.GetString("TenNN", d),
                    CoreCols.GetBool("LamLai", d) ? (CoreCols.GetString("MaTamMoi", d).Length > 0 ? CoreCols.GetString("MaTamMoi", d) : "Có") : "Không");
            dataSet.Tables.Add(tam);
            return dataSet;
        }

        /// <summary>
        /// Used by Ap to log each applied slip number with its broken-piece count.
        /// </summary>
        static readonly Logger log = LogManager.GetCurrentClassLogger();
    }
}
