/*
 * Keeps a local cache of cash receipt and payment records from S05T_ThuChiTien and feeds them to a
 * grid. An incremental pull reads the rows joined to the sync table for their Version. A full pull
 * reads the whole table with no join. EnrichGridRows attaches four related party objects from the
 * customer cache.
 */
using PrineVo;
using PrineVo.Sync;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvteRo.DataSync
{
    public class SyncThuChiTien : SyncAdapter<RowThuChiTien>
    {
        /// <summary>
        /// Hides the base Self with a cast to this type.
        /// </summary>
        public static new SyncThuChiTien Self => (SyncThuChiTien)self;
        public SyncThuChiTien() : base("S05T_ThuChiTien", "ID1") { }
        public override string GetSyncSql(SyncContext ctx)
        {
            string sql = @"SELECT a.*,s.Version  FROM S05T_ThuChiTien a WITH(NOLOCK) 
INNER JOIN " + SyncTableName + " s on a.ID1=s.PID " + GetSqlOffset(ctx);
            return sql;
        }

        protected override string GetFullPullSql()
        {
            // Without the sync-table join there is no real Version, so a constant 0 is cast to
            // bigint to keep the same column name and type as the incremental query.
            return @"SELECT a.*,Version=CONVERT(bigint,0)
FROM S05T_ThuChiTien a WITH(NOLOCK)";
        }

        protected override IEnumerable<RowThuChiTien> EnrichGridRows(IEnumerable<RowThuChiTien> rows, LoadGridContext ctx)
        {
            // The customer, creator, salesperson (NVKD) and employee (MaNV) codes are all resolved
            // against MaKH in the customer cache.
            return EnrichReferencesById(
                rows,
                SyncKhachHang.Self.Collection,
                reference => reference.MaKH,
                Reference<RowKhachHang>(row => row.MaKH, (row, reference) => row.RefKhachHang = reference),
                Reference<RowKhachHang>(row => row.MaNVLap, (row, reference) => row.RefNVLap = reference),
                Reference<RowKhachHang>(row => row.NVKD, (row, reference) => row.RefNVKD = reference),
                Reference<RowKhachHang>(row => row.MaNV, (row, reference) => row.RefNV = reference));
        }
    }
}
