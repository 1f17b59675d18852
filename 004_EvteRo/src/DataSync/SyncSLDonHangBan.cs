/*
 * Syncs the sales-order quantity view S04V_SL_DonHangBan, keyed by ID, which SyncItemDonHangBan
 * reads to set RefSLDHB on item rows.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using PrineVo;
using NLog;

namespace EvteRo.DataSync
{
	public class SyncSLDonHangBan : SyncAdapter<RowSLDonHangBan>
	{
		public static new SyncSLDonHangBan Self { get { return (SyncSLDonHangBan)self; } }

		public SyncSLDonHangBan() : base("S04V_SL_DonHangBan", "ID") { }

		public override string GetSyncSql(SyncContext ctx)
		{
			// No order-by clause here.
			string sql = $@"SELECT a.*,s.Version FROM S04V_SL_DonHangBan a WITH(NOLOCK) 
INNER JOIN {base.SyncTableName} s on a.ID=s.PID {GetSqlOffset(ctx)}";

			return sql;
		}
	}
}
