/*
 * Keeps a local cache of supplier return slips and feeds them to a grid. Each row reads every
 * column of S03T_PhieuTraHangNCC_INFO plus its Version, joined to the sync table on ID1 = PID. For
 * display, the customer and creator objects are resolved from the customer cache.
 */
using PrineVo.Sync;
using System;
using System.Collections.Generic;

namespace EvteRo.DataSync
{
    public class SyncPhieuTraNCC : SyncAdapter<RowPhieuTraNCC>
    {
        public SyncPhieuTraNCC() : base("S03T_PhieuTraHangNCC_INFO", "ID1") { }
        public override string GetSyncSql(SyncContext ctx)
        {
            string sql = @"SELECT a.*,s.Version FROM S03T_PhieuTraHangNCC_INFO a WITH(NOLOCK) 
INNER JOIN " + SyncTableName + " s on a.ID1=s.PID " + GetSqlOffset(ctx);
            return sql;
        }

        protected override IEnumerable<RowPhieuTraNCC> EnrichGridRows(IEnumerable<RowPhieuTraNCC> rows, LoadGridContext ctx)
        {
            // Both codes are matched against MaKH in the customer cache.
            return EnrichReferencesById(
                rows,
                SyncKhachHang.Self.Collection,
                reference => reference.MaKH,
                Reference<RowKhachHang>(row => row.MaKH, (row, reference) => row.RefKhachHang = reference),
                Reference<RowKhachHang>(row => row.MaNVLap, (row, reference) => row.RefNVLap = reference));
        }
    }
}
