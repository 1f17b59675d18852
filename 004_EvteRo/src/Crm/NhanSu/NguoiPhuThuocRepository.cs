/*
 * Keeps per-employee dependant records in S13T_NguoiPhuThuoc, with start and end dates held at
 * month level. Load feeds an editing grid and KiemTra checks one row. Luu walks the grid's changed
 * rows through the DbExecutor it is given, deleting, updating or inserting each one, and then
 * recomputes SoNguoiPhuThuoc in S13T_HoSoNhanSu for every employee code it touched. DauThang cuts
 * dates to the first of the month before storage, and Rong turns blank text into NULL. TrongNam
 * and CoDanhSach are read-only lookups: one returns periods that overlap a year, the other returns
 * the employees who have any dependant.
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
    /// <summary>Đăng ký giảm trừ người phụ thuộc theo từng tháng.</summary>
    public static class NguoiPhuThuocRepository
    {
        public static DataTable Load(string maNV)
        {
            // A null or empty code becomes N'', which makes the first WHERE branch true and
            // returns every employee's dependants. The LEFT JOIN keeps rows whose employee has no
            // S00T_KhachHang entry, with TenNV null.
            return Db.QueryReturnTable(
@"SELECT n.ID, n.MaNV, TenNV = k.TenKH_V, n.HoTen, n.NgaySinh, n.QuanHe, n.MaSoThue, n.SoCCCD, n.QuocTich, n.TuThang, n.DenThang, n.GhiChu
FROM dbo.S13T_NguoiPhuThuoc n
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = n.MaNV
WHERE @MaNV = N'' OR n.MaNV = @MaNV
ORDER BY n.MaNV, n.TuThang, n.ID",
                new object[] { "@MaNV", SqlDbType.NVarChar, maNV ?? string.Empty });
        }

        /// <summary>
        /// Drops the day, e.g. 2024-03-17 becomes 2024-03-01. Validation and storage both use it,
        /// so periods compare at month level.
        /// </summary>
        public static DateTime DauThang(DateTime d) => new DateTime(d.Year, d.Month, 1);

        /// <summary>
        /// Returns the first failing check as a message, or null when the row is valid. The checks
        /// run in a fixed order, so a row with no employee and no name reports the missing employee
        /// first.
        /// </summary>
        public static string KiemTra(DataRow r)
        {
            string hoTen = CoreCols.GetString("HoTen", r).Trim();
            if (string.IsNullOrWhiteSpace(CoreCols.GetString("MaNV", r))) return "Có dòng chưa chọn nhân viên" + (hoTen.Length > 0 ? " (" + hoTen + ")" : "") + ".";
            if (hoTen.Length == 0) return "Nhân viên " + CoreCols.GetString("MaNV", r) + " có người phụ thuộc chưa nhập họ tên.";
            if (r["TuThang"] == DBNull.Value) return "Người phụ thuộc " + hoTen + " chưa nhập tháng bắt đầu giảm trừ.";
            // DenThang is not truncated here and is compared against the first of TuThang's month.
            // So TuThang 2024-03-20 with DenThang 2024-03-05 passes, while DenThang 2024-02-28
            // fails.
            if (r["DenThang"] != DBNull.Value && Convert.ToDateTime(r["DenThang"]) < DauThang(Convert.ToDateTime(r["TuThang"])))
                return "Người phụ thuộc " + hoTen + ": tháng kết thúc trước tháng bắt đầu.";
            return null;
        }

        public static int Luu(DbExecutor db, DataTable bang, string nguoiDung)
        {
            // Holds the employee codes whose dependant count must be refreshed after the loop. It
            // compares case-insensitively, so codes that differ only by case are refreshed once.
            HashSet<string> danhDau = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            int n = 0;
            foreach (DataRow r in bang.Rows)
            {
                if (r.RowState == DataRowState.Deleted)
                {
                    // A deleted row only exposes its Original version. An ID that is null or 0
                    // means the row was never stored, so no DELETE is sent and nothing is counted,
                    // but its employee is still marked.
                    long id = Convert.ToInt64(r["ID", DataRowVersion.Original] == DBNull.Value ? 0 : r["ID", DataRowVersion.Original]);
                    danhDau.Add(Convert.ToString(r["MaNV", DataRowVersion.Original]));
                    if (id > 0) { db.ExecNonQuery("DELETE FROM dbo.S13T_NguoiPhuThuoc WHERE ID = @ID", new object[] { "@ID", SqlDbType.BigInt, id }); n++; }
                    continue;
                }
                // Unchanged and Detached rows are skipped.
                if (r.RowState != DataRowState.Added && r.RowState != DataRowState.Modified) continue;
                string loi = KiemTra(r);
                // The first invalid row stops the loop with its message. Statements already sent
                // on db before it are not undone here.
                if (loi != null) throw new InvalidOperationException(loi);
                // When a row moves to another employee, the old employee's count must be refreshed
                // too, so both the original and the current code are marked.
                if (r.RowState == DataRowState.Modified) danhDau.Add(Convert.ToString(r["MaNV", DataRowVersion.Original]));
                danhDau.Add(CoreCols.GetString("MaNV", r));

                // Parameters are name, type, value triples. Both months are stored as the first of
                // the month, and the optional texts go through Rong.
                object[] p = {
                    "@ID", SqlDbType.BigInt, CoreCols.GetLong("ID", r), "@MaNV", SqlDbType.NVarChar, CoreCols.GetString("MaNV", r).Trim(),
                    "@HoTen", SqlDbType.NVarChar, CoreCols.GetString("HoTen", r).Trim(), "@NgaySinh", SqlDbType.Date, r["NgaySinh"] == DBNull.Value ? (object)DBNull.Value : Convert.ToDateTime(r["NgaySinh"]).Date,
                    "@QuanHe", SqlDbType.NVarChar, Rong(CoreCols.GetString("QuanHe", r)), "@MaSoThue", SqlDbType.NVarChar, Rong(CoreCols.GetString("MaSoThue", r)),
                    "@SoCCCD", SqlDbType.NVarChar, Rong(CoreCols.GetString("SoCCCD", r)), "@QuocTich", SqlDbType.NVarChar, Rong(CoreCols.GetString("QuocTich", r)),
                    "@TuThang", SqlDbType.Date, DauThang(Convert.ToDateTime(r["TuThang"])), "@DenThang", SqlDbType.Date, r["DenThang"] == DBNull.Value ? (object)DBNull.Value : DauThang(Convert.ToDateTime(r["DenThang"])),
                    "@GhiChu", SqlDbType.NVarChar, Rong(CoreCols.GetString("GhiChu", r)), "@Nguoi", SqlDbType.NVarChar, nguoiDung
                };

                // An ID that is positive but no longer in the table falls through to INSERT
                // instead of failing.
                db.ExecNonQuery(
@"IF @ID > 0 AND EXISTS (SELECT 1 FROM dbo.S13T_NguoiPhuThuoc WHERE ID = @ID)
    UPDATE dbo.S13T_NguoiPhuThuoc SET MaNV = @MaNV, HoTen = @HoTen, NgaySinh = @NgaySinh, QuanHe = @QuanHe, MaSoThue = @MaSoThue,
        SoCCCD = @SoCCCD, QuocTich = @QuocTich, TuThang = @TuThang, DenThang = @DenThang, GhiChu = @GhiChu,
        NguoiSua = @Nguoi, NgaySua = GETDATE()
    WHERE ID = @ID
ELSE
    INSERT INTO dbo.S13T_NguoiPhuThuoc (MaNV, HoTen, NgaySinh, QuanHe, MaSoThue, SoCCCD, QuocTich, TuThang, DenThang, GhiChu, NguoiTao, NgayTao)
    VALUES (@MaNV, @HoTen, @NgaySinh, @QuanHe, @MaSoThue, @SoCCCD, @QuocTich, @TuThang, @DenThang, @GhiChu, @Nguoi, GETDATE())", p);
                // n counts the deletes sent plus the rows upserted.
                n++;
            }

            // Đồng bộ số người phụ thuộc hiển thị ở hồ sơ
            foreach (string maNV in danhDau.Where(m => !string.IsNullOrWhiteSpace(m)))
                db.ExecNonQuery(
@"UPDATE dbo.S13T_HoSoNhanSu
SET SoNguoiPhuThuoc = ISNULL(dbo.S13F_SoNguoiPhuThuoc(MaNV, CONVERT(DATE, GETDATE())), SoNguoiPhuThuoc)
WHERE MaNV = @MaNV", new object[] { "@MaNV", SqlDbType.NVarChar, maNV });
            // The refresh updates above are not counted in n. Their ISNULL keeps the previous
            // SoNguoiPhuThuoc when S13F_SoNguoiPhuThuoc yields NULL.
            return n;
        }

        public static List<NguoiPhuThuocKy> TrongNam(DbExecutor db, int nam)
        {
            // Selects periods that overlap year nam: started by 31 December and either open-ended
            // or ending on or after 1 January. For example, TuThang 2023-06-01 with DenThang
            // 2024-01-01 is included for 2024.
            DataTable dt = db.ExecQuery_ReturnTable(
@"SELECT MaNV, TuThang, DenThang FROM dbo.S13T_NguoiPhuThuoc
WHERE TuThang <= DATEFROMPARTS(@Nam, 12, 31) AND (DenThang IS NULL OR DenThang >= DATEFROMPARTS(@Nam, 1, 1))",
                new object[] { "@Nam", SqlDbType.Int, nam });
            return dt.Rows.Cast<DataRow>()
                .Select(r => new NguoiPhuThuocKy { MaNV = CoreCols.GetString("MaNV", r), TuThang = Convert.ToDateTime(r["TuThang"]),
                    DenThang = r["DenThang"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(r["DenThang"]) })
                .ToList();
        }

        public static HashSet<string> CoDanhSach(DbExecutor db)
        {
            // Returns the distinct codes of employees with at least one dependant row, whatever
            // its period. The set compares case-insensitively.
            DataTable dt = db.ExecQuery_ReturnTable("SELECT DISTINCT MaNV FROM dbo.S13T_NguoiPhuThuoc");
            return new HashSet<string>(dt.Rows.Cast<DataRow>().Select(r => CoreCols.GetString("MaNV", r)), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Null, empty or whitespace becomes DBNull so the column stores NULL; any other text is
        /// trimmed.
        /// </summary>
        private static object Rong(string s) => string.IsNullOrWhiteSpace(s) ? (object)DBNull.Value : s.Trim();
    }
}
