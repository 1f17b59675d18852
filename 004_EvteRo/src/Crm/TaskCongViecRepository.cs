/*
 * Data access for work assignments in CRM_PhanBoCongViec and the sales invoices they link to. The
 * read methods call Db directly. Luu and LayRowIDMoi take a DbExecutor, so the caller can save a
 * row and then read back its RowID in one transaction. Points come from the CRM_TinhAllDiemCV
 * procedure, which is called three ways. With @type "1" it is fetched as rows by LayDiemDonHang.
 * With @Type 0 it is run by TinhLaiDiem, and after a deletion inside Xoa's transaction.
 */
using System;
using System.Data;
using TalriRo;
using WelteRex;
using PrineVo;

namespace EvteRo.Crm
{
    internal static class TaskCongViecRepository
    {
        /// <summary>
        /// The invoice column list is shared by both LayDSHoaDon queries. id2 is exposed as Code,
        /// DcGiaoHang as Name, and NgayLap as NgayChungTu.
        /// </summary>
        private const string SqlHoaDonCols =
            @"id1, id2, NgayLap as NgayChungTu, id2 as Code, DcGiaoHang as Name, DcGiaoHang, TongTien, TenKH, LoaiCT";

        public static DataTable LayThongTin(string rowId)
        {
            // RowID is matched through a parameter named @ID1. The extra ID1HDS column copies ID1
            // under another name.
            return Db.QueryReturnTable(
                   "select *, ID1 as ID1HDS from CRM_PhanBoCongViec where RowID = @ID1",
                   "@ID1", SqlDbType.NVarChar, rowId);
        }

        /// <summary>
        /// With no id1, it returns invoices not marked huy = 1 whose NgayLap is on or after the day
        /// GetFirstDayOfYear gives for last year, newest first. For example, in year Y the cutoff
        /// is computed for Y-1. A null huy also fails the huy &lt;&gt; 1 test, so such rows are
        /// excluded too. With an id1, it returns only that invoice.
        /// </summary>
        public static DataTable LayDSHoaDon(string id1 = "")
        {
            if (StringUtils.IsNullOrEmpty(id1))
            {
                DateTime date = DateUtils.GetFirstDayOfYear(DateTime.Today.Year - 1);
                return Db.FetchTable($"SELECT {SqlHoaDonCols} FROM dbo.S04T_HOADONBAN_INFO WHERE huy <> 1 and NgayLap >= @NgayLap order by NgayLap DESC",
                    "@NgayLap", SqlDbType.NVarChar, DateUtils.SqlValue(date));
            }
            else
                return Db.FetchTable($"SELECT {SqlHoaDonCols} FROM dbo.S04T_HOADONBAN_INFO WHERE huy <> 1 and ID1 = @ID1",
                    "@ID1", SqlDbType.NVarChar, id1);
        }

        public static DataRow LayDiemDonHang(string id1HoaDon)
        {
            DataTable dt = Db.FetchTable("CRM_TinhAllDiemCV",
                               "@id1", SqlDbType.NVarChar, id1HoaDon,
                               "@LoaiCV", SqlDbType.NVarChar, "",
                               "@type", SqlDbType.NVarChar, "1");
            // Only the first result row is used, and null stands for no data.
            return (dt != null && dt.Rows.Count > 0) ? dt.Rows[0] : null;
        }

        public static void TinhLaiDiem(string id1HoaDon)
        {
            Db.ProcNonQuery("CRM_TinhAllDiemCV", "@ID1", SqlDbType.NVarChar, id1HoaDon,
                "@LoaiCV", SqlDbType.NVarChar, "",
                "@Type", SqlDbType.SmallInt, 0);
        }


        public static void Luu(DbExecutor db, DataTable dtInfo)
        {
            // The changes held in dtInfo are written against CRM_PhanBoCongViec through the
            // caller's executor, so they share its transaction.
            db.UpdateTable("select * from CRM_PhanBoCongViec", dtInfo);
        }

        /// <summary>
        /// Returns the most recent RowID, by NgayTao, for the given ID1, ID2, MaNVPhuTrach and
        /// LoaiCV, or "" when none match. When several rows share these four values, only the
        /// newest is returned.
        /// </summary>
        public static string LayRowIDMoi(DbExecutor db, string id1, string id2, string maNVPhuTrach, string loaiCV)
        {
            DataTable dt = db.FetchTable(@"
                SELECT TOP 1 RowID
                FROM CRM_PhanBoCongViec
                WHERE ID1 = @ID1
                    AND ID2 = @ID2
                    AND MaNVPhuTrach = @MaNVPhuTrach
                    AND LoaiCV = @LoaiCV
                ORDER BY NgayTao DESC",
                "@ID1", SqlDbType.NVarChar, id1,
                "@ID2", SqlDbType.NVarChar, id2,
                "@MaNVPhuTrach", SqlDbType.NVarChar, maNVPhuTrach,
                "@LoaiCV", SqlDbType.NVarChar, loaiCV);

            return (dt != null && dt.Rows.Count > 0) ? CoreCols.GetString("RowID", dt.Rows[0]) : "";
        }

        public static void Xoa(string rowId, string id1HoaDon)
        {
            // The delete and the points recalculation run in one ExecTran. The recalculation is
            // skipped when id1HoaDon is null or empty.
            Db.ExecTran((db) =>
            {
                db.ExecNonQuery("DELETE dbo.CRM_PhanBoCongViec WHERE RowID = @RowID",
                    "@RowID", SqlDbType.NVarChar, rowId);
                if (!StringUtils.IsNullOrEmpty(id1HoaDon))
                {
                    db.ExecProc_NonQuery("CRM_TinhAllDiemCV",
                        "@ID1", SqlDbType.NVarChar, id1HoaDon,
                        "@LoaiCV", SqlDbType.NVarChar, "",
                        "@Type", SqlDbType.SmallInt, 0);
                }
            });
        }
    }
}
