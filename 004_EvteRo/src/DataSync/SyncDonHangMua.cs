/*
 * Keeps a local cache of purchase order headers and feeds them to a grid. GetSyncSql reads every
 * column of S03T_DonDatHangMua_INFO plus Version, joined to the sync table on ID1 = PID and
 * limited by the context's offset clause. EnrichGridRows attaches the customer, buyer and creator
 * objects.
 */
using PrineVo;
using PrineVo.Sync;
using System;
using System.Collections.Generic;

namespace EvteRo.DataSync
{
    public class SyncDonHangMua : SyncAdapter<RowDonHangMua>
    {
        public SyncDonHangMua() : base("S03T_DonDatHangMua_INFO", "ID1") { }
        public override string GetSyncSql(SyncContext ctx)
        {
            string sql = @"SELECT a.*,s.Version  FROM S03T_DonDatHangMua_INFO a WITH(NOLOCK) 
 INNER JOIN " + SyncTableName + " s on a.ID1=s.PID " + GetSqlOffset(ctx);
            return sql;
        }

        protected override IEnumerable<RowDonHangMua> EnrichGridRows(IEnumerable<RowDonHangMua> rows, LoadGridContext ctx)
        {
            // The Buyer and MaNVLap codes are matched against MaKH in the same customer cache as
            // the customer code.
            return EnrichReferencesById(
                rows,
                SyncKhachHang.Self.Collection,
                reference => reference.MaKH,
                Reference<RowKhachHang>(row => row.MaKH, (row, reference) => row.RefKhachHang = reference),
                Reference<RowKhachHang>(row => row.Buyer, (row, reference) => row.RefBuyer = reference),
                Reference<RowKhachHang>(row => row.MaNVLap, (row, reference) => row.RefNVLap = reference));
        }
    }
}
