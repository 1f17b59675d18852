/*
 * Decides whether an idle-gated job must wait: it returns a reason string, or null when the job
 * may run now. Local input idle time is checked first, then one query checks recent sales invoices
 * and recent edit-state rows. A failed query also returns a reason, so errors postpone the run.
 */
using System;
using System.Data.SqlClient;
using PrineVo.Sync;

namespace RalnoDex.Jobs
{
    /// <summary>
    /// Dieu kien idle chung cho cac job ZENVITIA RETRY (backup...):
    /// - Local: nguoi dung van thao tac tren may ADDIN => hoan.
    /// - DB: co hoa don ban moi trong vai phut gan day (hoac dang sua chung tu) => hoan.
    /// </summary>
    internal static class IdleCondition
    {
        public const int NormalIdleMinutes = 2;
        public const int PendingIdleMinutes = 1;

        public static string GetWaitReason(SqlConnection connection, bool isPending = false)
        {
            var local = UserActivity.GetInputIdleTime();
            // Pending mode lowers the limit from 2 to 1 minute for both checks. For example, 1.5
            // minutes idle blocks a normal check but passes a pending one.
            var localThreshold = isPending ? PendingIdleMinutes : NormalIdleMinutes;
            // A null idle time skips the local check.
            if (local.HasValue && local.Value < System.TimeSpan.FromMinutes(localThreshold))
                return $"user active on {Environment.MachineName} {local.Value.TotalMinutes:N1} min ago";

            // Invoices dated up to 5 minutes ahead of server time still count as recent.
            const string sql = @"
DECLARE @now datetime = GETDATE();
SELECT CASE
    WHEN EXISTS (SELECT 1 FROM dbo.S04T_HOADONBAN_INFO WITH (NOLOCK)
                 WHERE NgayLap >= DATEADD(MINUTE, -@idleMinutes, @now)
                   AND NgayLap <= DATEADD(MINUTE, 5, @now)) THEN 1
    WHEN EXISTS (SELECT 1 FROM dbo.S00T_StateEdit WITH (NOLOCK)
                 WHERE NgayHT >= DATEADD(MINUTE, -@editMinutes, @now)) THEN 2
    ELSE 0 END";
            try
            {
                using (var cmd = new SqlCommand(sql, connection))
                {
                    cmd.Parameters.Add("@idleMinutes", System.Data.SqlDbType.Int).Value = localThreshold;
                    cmd.Parameters.Add("@editMinutes", System.Data.SqlDbType.Int).Value = 15;
                    switch (Convert.ToInt32(cmd.ExecuteScalar()))
                    {
                        case 1: return $"sales invoices saved in the last {localThreshold} min";
                        case 2: return "vouchers are being edited";
                    }
                }
            }
            catch (System.Exception ex)
            {
                return "could not check database activity: " + ex.Message;
            }

            return null;
        }
    }
}
