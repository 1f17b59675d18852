using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using WelteRex;
using PrineVo;

namespace EvteRo.PosBanHang.InTem
{
    /// <summary>
    /// Truy cập DB cho "In Tem Nhóm Kính": đọc chứng từ / hàng và ghi log in tem.
    /// </summary>
    public static class InTemNhomKinhRepository
    {
        public const string LoaiAll = "ALL";
        public const string LoaiDDH = "DDH";
        public const string LoaiHDB = "HDB";

        public const string ReportName = "S04F_InTemNhomKinh";

        /// <summary>Lưới nguồn: danh sách chứng từ theo loại và khoảng ngày.</summary>
        public static DataTable GetChungTu(string loaiCT, DateTime tuNgay, DateTime denNgay)
            => Db.FetchTable("S04S_InTem_GetChungTu",
                "@LoaiCT", SqlDbType.VarChar, loaiCT ?? LoaiAll,
                "@TuNgay", SqlDbType.DateTime, tuNgay.Date,
                "@DenNgay", SqlDbType.DateTime, denNgay.Date);

        /// <summary>Danh sách hàng theo loại, khoảng ngày, khách hàng và chứng từ.</summary>
        public static DataTable GetItems(string loaiCT, DateTime tuNgay, DateTime denNgay,
                                         string maKH, string id1)
            => Db.FetchTable("S04S_InTem_GetItems",
                "@LoaiCT", SqlDbType.VarChar, loaiCT ?? LoaiAll,
                "@TuNgay", SqlDbType.DateTime, tuNgay.Date,
                "@DenNgay", SqlDbType.DateTime, denNgay.Date,
                "@MaKH", SqlDbType.NVarChar, maKH ?? "",
                "@ID1", SqlDbType.NVarChar, id1 ?? "");

        /// <summary>
        /// Ghi log in tem vào S04T_InTem_Log trong một giao dịch, mỗi dòng một bản ghi.
        /// </summary>
        public static void SaveLog(IList<InTemLogEntry> entries, int soBan, string mauTem, string userIn)
        {
            // Null or empty input returns before any transaction is opened.
            if (entries == null || entries.Count == 0) return;
            // All inserts for one print run go through a single ExecTran call, one record per
            // entry.
            Db.ExecTran(db =>
            {
                foreach (var e in entries)
                {
                    // NgayIn comes from the SQL Server clock, not the client clock. The same copy
                    // count and template are written on every entry.
                    db.ExecNonQuery(@"INSERT INTO dbo.S04T_InTem_Log (LoaiCT, ID1, IDItem, SoTem, SoBan, MauTem, NgayIn, UserIn)
VALUES (@LoaiCT, @ID1, @IDItem, @SoTem, @SoBan, @MauTem, GETDATE(), @UserIn)",
                        "@LoaiCT", SqlDbType.VarChar, e.LoaiCT,
                        "@ID1", SqlDbType.NVarChar, e.ID1,
                        "@IDItem", SqlDbType.BigInt, e.IDItem,
                        "@SoTem", SqlDbType.Int, e.SoTem,
                        "@SoBan", SqlDbType.Int, soBan,
                        "@MauTem", SqlDbType.NVarChar, (object)mauTem ?? DBNull.Value,
                        "@UserIn", SqlDbType.NVarChar, (object)userIn ?? DBNull.Value);
                }
            }, null, null);
        }
    }
}
