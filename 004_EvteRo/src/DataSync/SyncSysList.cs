/*
 * Syncs sys_List rows with RowID exposed as ID. Incremental pulls join the sync table on RowID,
 * while a full pull reads every row.
 */
using System;
using PrineVo;
using PrineVo.Sync;
namespace EvteRo.DataSync
{
    public class SyncSysList : SyncAdapter<RowSysList>
    {
        public static new SyncSysList Self => (SyncSysList)self;

        public SyncSysList():base("sys_List", "RowID")
        {    }
        public override string GetSyncSql(SyncContext ctx)
        {
            return $@"SELECT ID=a.RowID,a.ListType,a.ListCode,a.ListName,a.MultiSelect
    ,a.Note,a.SapXep,a.MaMau,a.GhiSo,a.Nhom,s.Version
FROM sys_List a WITH(NOLOCK) 
 INNER JOIN {SyncTableName} s on a.RowID=s.PID {GetSqlOffset(ctx)}";
        }
 

        protected override string GetFullPullSql()
        {
            // Returns RowID alongside ID and a bigint Version of 0, so full-pull rows carry the
            // same Version column the incremental query takes from the sync table.
            return @"SELECT a.RowID,ID=a.RowID,a.ListType,a.ListCode,a.ListName,a.MultiSelect
    ,a.Note,a.SapXep,a.MaMau,a.GhiSo,a.Nhom,Version=CONVERT(bigint,0)
FROM sys_List a WITH(NOLOCK)";
        }
    }
}
