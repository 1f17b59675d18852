/*
 * Turns each statement run through DbExecutor into an audit record when audit history is on. The
 * Query setter works out the table and the action from the SQL text, and ID1 and ID2 read the keys
 * from the returned rows or from the parameters. AuditLogs groups records by transaction token in
 * a shared pool. The first statement for a token becomes the parent and later ones go into its
 * Relates list. A group is published on commit and dropped on rollback, or published at once when
 * its token is zero or less.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using TalriRo;
using PrineVo.Module.Audit;
using TalriRo.Message;
using System.Collections.Concurrent;
using static PrineVo.Views;
using PrineVo;

namespace WelteRex
{
    /// <summary>
    /// One audited statement. Query must be assigned first, because TableName and Action are
    /// derived from it.
    /// </summary>
    public class AuditTable
    {
        private string _Query;
        public string Query
        {
            get => _Query;
            set
            {
                this._Query = value;
                if (value == null)
                {
                    this.TableName = "";
                }
                else
                {
                    string tbl = "";
                    // Words are split on single spaces only, so a run of spaces gives empty
                    // entries, and those never match from or into.
                    string[] allArg = value.Split(new char[] {
            ' '
        });
                    string lower = _Query.ToLower();
                    // Update is the default and stays in place for any statement that no branch
                    // below reclassifies.
                    this.Action = AuditAction.Update;
                    // This test also matches "from" inside names or within a delete statement, so
                    // "delete from T" takes this branch. The table is then the word after "from",
                    // and a statement starting with delete is marked as Delete.
                    if (lower.Contains("select") || lower.Contains("from"))
                    {
                        for (int i = 0; i < allArg.Length; i++)
                        {
                            string arg = allArg[i];
                            if ("from".Equals(arg.Trim().ToLower()) && i + 1 < allArg.Length)
                            {
                                tbl = allArg[i + 1].Trim();
                                if (lower.TrimStart().StartsWith("delete")) this.Action = AuditAction.Delete;
                                break;
                            }
                        }
                    }
                    else if (lower.Contains("delete") || lower.ToLower().Contains("set huy = 1"))
                    {
                        // Here the table is the second word, so "delete T where ..." gives T.
                        tbl = allArg[1];
                        this.Action = AuditAction.Delete;
                    }
                    else if (lower.TrimStart().StartsWith("insert"))
                    {
                        for (int i = 0; i < allArg.Length; i++)
                        {
                            if ("into".Equals(allArg[i].Trim().ToLower()) && i + 1 < allArg.Length)
                            {
                                // The name is cut at the first parenthesis, so "into
                                // Orders(ID1,Name)" gives Orders.
                                tbl = allArg[i + 1].Split('(')[0].Trim();
                                break;
                            }
                        }
                    }
                    else if (lower.Contains("update"))
                    {
                        // For "update Orders set ..." the second word, Orders, is the table.
                        tbl = allArg[1];
                    }
                    // Remove database prefix
                    TableName = tbl.Replace("dbo.", "").Trim();
                }
            }
        }
        /// <summary>
        /// Stays empty when Query is null or when no branch finds a table, and AuditLogs then skips
        /// the statement. A "dbo." prefix is removed, so "dbo.Orders" becomes Orders.
        /// </summary>
        public string TableName { get; private set; }
        public AuditAction Action { get; set; }
        public long Rev { get; set; }
        public string FormName { get; set; } = "";
        public DataTable SourceTable { get; set; }
        public SqlParameterCollection Args { get; set; }
        public string ID1
        {
            get
            {
                if (SourceTable?.Rows.Count > 0)
                {
                    return CoreCols.GetString("ID1", SourceTable.Rows[0]);
                }
                if (Args != null)
                {
                    SqlParameter a = Args.Cast<SqlParameter>().Where(p => "@ID1".Equals(p.ParameterName)).FirstOrDefault();
                    if (a != null) return Fields.ToText(a.Value, "");
                }
                return "";
            }
        }
        public string ID2
        {
            get
            {
                if (SourceTable?.Rows.Count > 0)
                {
                    return CoreCols.GetString("ID2", SourceTable.Rows[0]);
                }
                if (Args != null)
                {
                    SqlParameter a = Args.Cast<SqlParameter>().Where(p => "@ID2".Equals(p.ParameterName)).FirstOrDefault();
                    if (a != null) return Fields.ToText(a.Value, "");
                }
                return "";
            }
        }

        /// <summary>
        /// Later statements that share the parent's token. The subscriber serializes their rows
        /// alongside the parent's.
        /// </summary>
        public List<AuditTable> Relates = new List<AuditTable>();
    }

    /// <summary>
    /// Wires audit capture into DbExecutor events. Nothing is hooked and Pool stays null unless
    /// Init runs with AuditHistory switched on.
    /// </summary>
    public class AuditLogs
    {
        /// <summary>
        /// Keyed by transaction token, which is also stored as Rev. An entry lives from the first
        /// statement of a token until its commit or rollback.
        /// </summary>
        private static ConcurrentDictionary<long, AuditTable> Pool;

        /// <summary>
        /// Matched case-sensitively by the default string comparer. ShouldIgnore also skips names
        /// starting with sys_ in any letter case.
        /// </summary>
        private static SortedSet<string> IgnoreTables = new SortedSet<string>
        {
            "Cache",
            "S00T_HeThong",
            "SchemaVersions",
            TableAuditTracker.TableAud,
            "sys.schemas",
            "sys.objects",
            "sys_Attachment"
        };

        /// <summary>
        /// Creates the audit table and subscribes the writer before any handler can publish. The
        /// handlers are attached only after Pool exists, since all of them use it.
        /// </summary>
        public static void Init()
        {
            if (!ThamSoHeThong.AuditHistory) return;
            TableAuditTracker.CreateTable();
            MessageBroker.Default.Subscribe<AuditTable>(TableAuditTracker.OnAuditEvent);

            Pool = new ConcurrentDictionary<long, AuditTable>();
            DbExecutor.OnTableUpdated += (long token, string query, DataTable table) =>
            {
                AuditTable parent = new AuditTable
                {
                    Query = query
                };
                // A skipped statement never enters the pool, so it neither starts a group nor
                // joins one.
                if (ShouldIgnore(parent.TableName)) return;

                parent.SourceTable = table;
                parent.Rev = token;

                // When many query in the same transaction
                AuditTable ps;
                if (Pool.ContainsKey(token))
                {
                    Pool.TryGetValue(token, out ps);
                    ps?.Relates.Add(parent);
                }
                else
                {
                    ps = parent;
                    Pool.TryAdd(token, parent);
                }

                // A token of zero or less is published immediately and taken out of the pool,
                // so each such statement is published on its own.
                if (token <= 0)
                {
                    Pool.TryRemove(token, out _);
                    MessageBroker.Default.Publish(token, ps);
                }
            };
            DbExecutor.OnNonQueryExecuted += (token, query, args) =>
            {
                // Skips the insert that DoSaveAudit runs. Its parsed table name is evt.AuditLog,
                // which the ignore list (holding AuditLog) does not match, so without this check
                // each audit write would itself be audited.
                if (query.Contains(TableAuditTracker.FullTableAud)) return;
                AuditTable parent = new AuditTable
                {
                    Query = query
                };
                if (ShouldIgnore(parent.TableName)) return;
                parent.Args = args;
                parent.Rev = token;

                // When many query in the same transaction
                AuditTable ps;
                if (Pool.ContainsKey(token))
                {
                    Pool.TryGetValue(token, out ps);
                    ps.Relates.Add(parent);
                }
                else
                {
                    ps = parent;
                    Pool.TryAdd(token, parent);
                }
                if (token <= 0)
                {
                    Pool.TryRemove(token, out _);
                    MessageBroker.Default.Publish(token, ps);
                }
            };
            // Publishes the parent and all its related statements as one message. The entry is
            // removed first, so a second commit for the same token publishes nothing.
            DbExecutor.OnCommit += token =>
            {
                try
                {
                    if (Pool.ContainsKey(token))
                    {
                        AuditTable a = null;
                        Pool.TryRemove(token, out a);
                        MessageBroker.Default.Publish(token, a);
                    }
                }
                catch (Exception ex)
                {
                    // Errors raised here are logged at debug level and not rethrown.
                    Msg.LogDebugError("Error on AuditLog OnComplete {0}", ex.Message);
                }
            };
            // A rolled-back group is dropped unpublished, so none of its statements are audited.
            DbExecutor.OnRollback += token =>
            {
                try
                {
                    if (Pool.ContainsKey(token))
                    {
                        AuditTable a = null;
                        Pool.TryRemove(token, out a);
                    }
                }
                catch (Exception ex)
                {
                    Msg.LogDebugError("Error on AuditLog OnRollback {0}", ex.Message);
                }
            };
        }

        /// <summary>
        /// Adds table names to skip. Null or empty input does nothing, and repeats are absorbed by
        /// the set. Names must match TableName as parsed, that is, without the dbo. prefix.
        /// </summary>
        public static void Ignore(params string[] ignores)
        {
            if (ignores == null || ignores.Length == 0) return;
            foreach (string ig in ignores)
            {
                IgnoreTables.Add(ig);
            }
        }
        /// <summary>
        /// Empty names, from statements the parser could not place, are ignored as well.
        /// </summary>
        private static bool ShouldIgnore(string tableName)
        {
            return string.IsNullOrEmpty(tableName) || IgnoreTables.Contains(tableName) ||
                tableName.ToLower().StartsWith("sys_");
        }
        /// <summary>
        /// Returns the audit rows for one ID1, oldest first by identity ID. Data comes back as
        /// DoSaveAudit wrote it, in compressed form.
        /// </summary>
        public static DataTable GetAuditData(string table, string ID1, string tableItem = "")
        {
            string tbl = TableAuditTracker.FullTableAud;
            string sql = $@"select a.BoPhan,a.ChiNhanh,a.Username,a.NgayGio,a.Loai,a.Data 
from {tbl} a where a.ID1=@ID1 order by a.ID";
            return Db.QueryReturnTable(sql, "@ID1", SqlDbType.NVarChar, ID1);
        }
    }
}
