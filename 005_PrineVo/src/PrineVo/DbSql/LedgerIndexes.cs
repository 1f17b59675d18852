/*
 * Makes sure a fixed set of nonclustered indexes exists on ledger tables and creates the ones that
 * are missing. Ensure first checks every index with IsMissing and stops if none is needed.
 * Otherwise it takes a session-owned SQL Server application lock without waiting, so only one
 * session builds indexes while the others skip. Under the lock it checks each index again, creates
 * the missing ones one at a time and releases the lock in a finally block. Errors are logged and
 * swallowed, so nothing propagates to the caller.
 */
using TalriRo;
using WelteRex;
using NLog;
using System;
using System.Data;

namespace PrineVo.DbSql
{
    public static class LedgerIndexes
    {
        public static void EnsureAsync()
        {
            TalriRo.Utils.Run(Ensure);
        }

        private static void Ensure()
        {
            try
            {
                using (var db = Db.Executor())
                {
                    // Array.Exists stops at the first missing index; false means none is missing,
                    // and an empty Indexes array also counts as all present.
                    bool allPresent = Array.Exists(Indexes, ix => IsMissing(db, ix)) == false;
                    if (allPresent)
                    {
                        return;
                    }

                    int got = Convert.ToInt32(db.ExecQuery_Scalar(@"DECLARE @r int;
EXEC @r = sys.sp_getapplock @Resource = N'EnsureLedgerIndexes', @LockMode = 'Exclusive',
    @LockOwner = 'Session', @LockTimeout = 0, @DbPrincipal = 'public';
SELECT @r;"));
                    // sp_getapplock returns a negative value when the lock is not granted; with
                    // LockTimeout 0 this happens at once if another session holds it, and this run
                    // then does nothing.
                    if (got < 0) return;

                    try
                    {
                        int edition = Convert.ToInt32(db.ExecQuery_Scalar("SELECT CAST(SERVERPROPERTY('EngineEdition') AS int)"));
                        bool online = edition == 3 || edition == 5 || edition == 8;
                        db.CommandTimeout = 1800;
                        foreach (var ix in Indexes)
                        {
                            // Checked again under the lock because another session may have
                            // created the index after the first check.
                            if (!IsMissing(db, ix)) continue;
                            var sw = System.Diagnostics.Stopwatch.StartNew();
                            try
                            {
                                db.ExecNonQuery("CREATE NONCLUSTERED INDEX [" + ix.Name + "] ON [dbo].[" + ix.Table + "] (" + ix.Columns + ")" + (online ? " WITH (ONLINE = ON)" : ""));
                                log.Info("Created index {0} on {1} in {2} ms (online {3})", ix.Name, ix.Table, sw.ElapsedMilliseconds, online);
                            } catch (Exception e) {
                                // A failed index is only logged, and the loop goes on to the next
                                // one.
                                log.Warn("Failed to create index {0} on {1}: {2}", ix.Name, ix.Table, e.Message);
                            }
                        }
                    } finally {
                        db.ExecNonQuery("EXEC sys.sp_releaseapplock @Resource = N'EnsureLedgerIndexes', @LockOwner = 'Session', @DbPrincipal = 'public';");
                    }
                }
            } catch (Exception e) {
                log.Warn("Ensure ledger indexes failed: {0}", e.Message);
            }
        }

        /// <summary>
        /// Returns 1 only when the user table exists and no index on it has ID1 as its first key
        /// column. A missing table gives 0, and any index that leads with ID1, whatever its name,
        /// counts as present.
        /// </summary>
        private const string SqlMissing = @"SELECT CASE WHEN OBJECT_ID(@Table, N'U') IS NOT NULL
    AND NOT EXISTS (SELECT 1 FROM sys.index_columns ic
                    WHERE ic.object_id = OBJECT_ID(@Table) AND ic.key_ordinal = 1
                      AND COL_NAME(ic.object_id, ic.column_id) = N'ID1')
THEN 1 ELSE 0 END";

        private static bool IsMissing(DbExecutor db, IndexDef ix)
        {
            return Convert.ToInt32(db.ExecQuery_Scalar(SqlMissing, "@Table", SqlDbType.NVarChar, "dbo." + ix.Table)) == 1;
        }

        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        private static readonly IndexDef[] Indexes = new[]
        {
            new IndexDef { Table="S10T_SoHangHoa",            Name="IX_S10T_SoHangHoa_ID1",            Columns="[ID1], [LoaiCT]" },
            new IndexDef { Table="S10T_SoTongHop",            Name="IX_S10T_SoTongHop_ID1",            Columns="[ID1]" },
            new IndexDef { Table="S10T_CongNoCT_PhaiThu",     Name="IX_S10T_CongNoCT_PhaiThu_ID1",     Columns="[ID1]" },
        };

        private sealed class IndexDef { public string Table; public string Name; public string Columns; }
    }
}
