/*
 * Syncs S04T_PhieuTraHangKH_INFO rows incrementally by joining them on ID1 to the sync table. Each
 * grid row's RefKhachHang, RefNVKD and RefNVLap is filled from the cached RowKhachHang collection.
 */
using TalriRo;
using PrineVo;
using PrineVo.Sync;
using LiteDB;
using System;
using System.Collections.Generic;

namespace EvteRo.DataSync
{
    public class SyncPhieuTraKH : SyncAdapter<RowPhieuTraKH>
    {

        public SyncPhieuTraKH():base("S04T_PhieuTraHangKH_INFO", "ID1")
        {        }
        public override string GetSyncSql(SyncContext ctx)
        {
            return $@"SELECT a.*,s.Version FROM S04T_PhieuTraHangKH_INFO a WITH(NOLOCK) 
INNER JOIN {SyncTableName} s on a.ID1=s.PID {GetSqlOffset(ctx)}";
        }
        protected override IEnumerable<RowPhieuTraKH> EnrichGridRows(IEnumerable<RowPhieuTraKH> rows, LoadGridContext ctx)
        {
            // All three references look up one collection keyed by MaKH, so the codes in MaNVKD
            // and MaNVLap are matched against MaKH values there.
            return 
            EnrichReferencesById(
                rows,
                SyncKhachHang.Self.Collection,
                reference => reference.MaKH,
                Reference<RowKhachHang>(row => row.MaKH, (row, reference) => row.RefKhachHang = reference),
                Reference<RowKhachHang>(row => row.MaNVKD, (row, reference) => row.RefNVKD = reference),
                Reference<RowKhachHang>(row => row.MaNVLap, (row, reference) => row.RefNVLap = reference)
            );
        }


    }
}
