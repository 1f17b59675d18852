/*
 * Static helpers for the application's SQL Server database. Each helper opens its own connection
 * or DbExecutor, runs one call and disposes it, so nothing outlives a single helper call. Scalar
 * and write helpers that go through DbExecutor follow the same pattern: begin a transaction,
 * commit on success, and roll back and rethrow on failure. Table readers skip the transaction.
 * Dapper helpers map rows to types, and the async helpers drive SqlCommand directly. The only
 * state kept between calls is the cached paging check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Dapper;
using System.Linq;
using TalriRo;
using WelteRex;
using PrineVo.DbConfiguration;
using static PrineVo.Views;

namespace PrineVo
{
    public static class Db
    {
        /// <summary>
        /// Returns true when neither the config file nor the profiles file exists. It also returns
        /// true when the builder has no InitialCatalog and its AttachDBFilename is empty or names a
        /// file missing from disk. Any non-empty catalog returns false without checking the file.
        /// </summary>
        public static bool ShouldShowFirstLogin()
        {
            // With both files missing, the builder is never consulted.
            if (!DbConfig.IsConfigFileExists && !DbProfileManager.HasProfilesFile)
                return true;

            var builder = DbConfig.Builder;
            if (string.IsNullOrEmpty(builder.InitialCatalog))
            {
                if (string.IsNullOrEmpty(builder.AttachDBFilename) || !System.IO.File.Exists(builder.AttachDBFilename))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Set after the first attempt whether or not the query succeeded, so a failing query is
        /// never retried and SupportPaging stays false.
        /// </summary>
        static bool _FetchedPaging;
        static bool _SupportPaging;
        /// <summary>
        /// Caches whether the server's productversion has a major number of 14 or higher. For
        /// example, "14.0.1000.169" split on '.' gives "14" and true, while "13.0.5026.0" gives
        /// false. Any exception from the query or parsing is swallowed.
        /// </summary>
        public static bool SupportPaging
        {
            get
            {
                if (!_FetchedPaging)
                {
                    string sql = "select Version=serverproperty('productversion')";
                    try
                    {
                        DataTable dt = QueryReturnTable(sql);
                        _SupportPaging = Fields.ToInt(dt.Rows[0]["Version"].ToString().Split('.')[0], 0) >= 14;
                    }
                    catch
                    {
                    }
                    _FetchedPaging = true;
                }
                return _SupportPaging;
            }
        }
        /// <summary>
        /// Returns a new, unopened connection; the Dapper helpers below let Dapper open and close
        /// it.
        /// </summary>
        public static IDbConnection NewConnection() => new SqlConnection(DbConfig.ConnectionString);

        public static DbExecutor Executor() => new DbExecutor();
        /// <summary>Same as Executor: a new executor on the application connection.</summary>
        public static DbExecutor NewExecutor() => Executor();
        /// <summary>
        /// Matches on table name only, so a same-named table in any schema counts. Arguments are
        /// passed as name, SqlDbType, value triples, and a non-null scalar means a row came back.
        /// </summary>
        public static bool IsColumnExists(string table, string column)
        {
            string sql = "SELECT 1 COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS \r\nWHERE COLUMN_NAME = @Column AND TABLE_NAME = @Table";
            return QueryScalar<object>(sql, "@Table", SqlDbType.NVarChar, table, "@Column", SqlDbType.NVarChar, column) != null;
        }

        public static DbExecutor CustomExecutor(string connString = null) => new DbExecutor(connString);

        /// <summary>
        /// Wraps UpdateTable in its own transaction: commit when it returns, rollback and rethrow
        /// on any exception.
        /// </summary>
        public static void UpdateTran(string query, DataTable table, params object[] args)
        {
            using (var ex = Executor())
            {
                try
                {
                    ex.BeginTransaction();
                    ex.UpdateTable(query, table, args);
                    ex.Commit();
                }
                catch (Exception exception)
                {
                    ex.Rollback();
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Same begin, UpdateTable, commit or rollback steps as UpdateTran.
        /// </summary>
        public static void QueryUpdateTable(string query, DataTable table, params object[] args)
        {
            using (var ex = Executor())
            {
                try
                {
                    ex.BeginTransaction();
                    ex.UpdateTable(query, table, args);
                    ex.Commit();
                }
                catch (Exception exception)
                {
                    ex.Rollback();
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Returns the executor's ExecNonQuery count only after Commit; on failure the rollback
        /// runs before the exception leaves.
        /// </summary>
        public static int ExecNonQuery(string query, params object[] args)
        {
            using (var ex = Executor())
            {
                try
                {
                    ex.BeginTransaction();
                    int value = ex.ExecNonQuery(query, args);
                    ex.Commit();
                    return value;
                }
                catch (Exception exception)
                {
                    ex.Rollback();
                    throw exception;
                }
            }
        }
        /// <summary>Same as ExecNonQuery (one statement in its own transaction).</summary>
        public static int QueryNonQuery(string query, params object[] args) => ExecNonQuery(query, args);

        /// <summary>Runs the statements of <paramref name="action"/> on one connection, outside any transaction.</summary>
        public static void ExeNoTran(Action<DbExecutor> action)
        {
            // The executor is disposed when action returns or throws, so action must not keep it.
            using (var ex = Executor())
            {
                action(ex);
            }
        }
        /// <summary>
        /// Reads one value inside a transaction that is committed even though the query only reads.
        /// </summary>
        public static object QueryScalar(string query, params object[] args)
        {
            using (var ex = Executor())
            {
                try
                {
                    ex.BeginTransaction();
                    var result = ex.ExecQuery_Scalar(query, args);
                    ex.Commit();
                    return result;
                }
                catch (Exception exception)
                {
                    ex.Rollback();
                    throw exception;
                }
            }
        }

        /// <summary>
        /// The raw value is cast straight to T, so its runtime type must match T. Object accepts
        /// anything, which is what IsColumnExists relies on. A failing cast takes the rollback
        /// path.
        /// </summary>
        public static T QueryScalar<T>(string query, params object[] args)
        {
            using (var ex = Executor())
            {
                try
                {
                    ex.BeginTransaction();
                    T data = (T)ex.ExecQuery_Scalar(query, args);
                    ex.Commit();
                    return data;
                }
                catch (Exception exception)
                {
                    ex.Rollback();
                    throw exception;
                }
            }
        }
        /// <summary>
        /// No transaction is used, and the executor is disposed once its table is returned.
        /// </summary>
        public static DataTable FetchTable(string sql, params object[] args)
        {
            using (var ex = Executor())
            {
                return ex.FetchTable(sql, args);
            }
        }

        /// <summary>
        /// Text that begins with "select" after leading whitespace, in any case, runs as a query;
        /// anything else is treated as a procedure name. So "  Select * from T" runs as text, while
        /// "usp_List" runs as a procedure. The token cancels the open, the read and, through the
        /// registration, the running command.
        /// </summary>
        public static async System.Threading.Tasks.Task<DataTable> FetchTableAsync(string sql, object[] args, System.Threading.CancellationToken token)
        {
            if (string.IsNullOrWhiteSpace(sql))
                throw new ArgumentException("SQL or stored procedure name is required.", nameof(sql));

            using (var conn = new SqlConnection(DbConfig.ConnectionString))
            {
                await conn.OpenAsync(token).ConfigureAwait(false);
                var commandType = sql.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase)
                    ? CommandType.Text
                    : CommandType.StoredProcedure;

                using (var cmd = new SqlCommand(sql, conn))
                using (token.Register(() => { try { cmd.Cancel(); } catch { } }))
                {
                    cmd.CommandType = commandType;
                    // The timeout is in seconds, allowing up to five minutes.
                    cmd.CommandTimeout = 300;
                    // A null args array becomes empty, so no parameters are added.
                    DbExecutor.ToSqlParameters(p => cmd.Parameters.Add(p), args ?? Array.Empty<object>());

                    using (var reader = await cmd.ExecuteReaderAsync(CommandBehavior.Default, token).ConfigureAwait(false))
                    {
                        var table = new DataTable();
                        table.Load(reader);
                        // A token cancelled by this point raises OperationCanceledException
                        // instead of returning the table.
                        token.ThrowIfCancellationRequested();
                        return table;
                    }
                }
            }
        }

        /// <summary>
        /// Like FetchTableAsync but always runs text. The token reaches only the open and the
        /// reader call; there is no registration that cancels the command.
        /// </summary>
        public static async System.Threading.Tasks.Task<DataTable> QueryTableAsync(System.Threading.CancellationToken token, string sql, params object[] args)
        {
            if (string.IsNullOrWhiteSpace(sql))
                throw new ArgumentException("SQL is required.", nameof(sql));

            using (var conn = new SqlConnection(DbConfig.ConnectionString))
            {
                await conn.OpenAsync(token).ConfigureAwait(false);
                using (var cmd = new SqlCommand(sql, conn))
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandTimeout = 300;
                    DbExecutor.ToSqlParameters(p => cmd.Parameters.Add(p), args ?? Array.Empty<object>());

                    using (var reader = await cmd.ExecuteReaderAsync(CommandBehavior.Default, token).ConfigureAwait(false))
                    {
                        var table = new DataTable();
                        table.Load(reader);
                        token.ThrowIfCancellationRequested();
                        return table;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first column of the first row, or null when there are no rows; no
        /// transaction is used.
        /// </summary>
        public static async System.Threading.Tasks.Task<object> QueryScalarAsync(System.Threading.CancellationToken token, string sql, params object[] args)
        {
            if (string.IsNullOrWhiteSpace(sql))
                throw new ArgumentException("SQL is required.", nameof(sql));

            using (var conn = new SqlConnection(DbConfig.ConnectionString))
            {
                await conn.OpenAsync(token).ConfigureAwait(false);
                using (var cmd = new SqlCommand(sql, conn))
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandTimeout = 300;
                    DbExecutor.ToSqlParameters(p => cmd.Parameters.Add(p), args ?? Array.Empty<object>());

                    return await cmd.ExecuteScalarAsync(token).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// The reader, command and connection are disposed once consumer's task completes, so
        /// consumer must finish reading before that task ends.
        /// </summary>
        public static async System.Threading.Tasks.Task ExecuteReaderAsync(string procName, object[] args, Func<SqlDataReader, System.Threading.Tasks.Task> consumer, System.Threading.CancellationToken token = default)
        {
            using (var conn = new SqlConnection(DbConfig.ConnectionString))
            {
                await conn.OpenAsync(token).ConfigureAwait(false);
                using (var cmd = new SqlCommand(procName, conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 300;
                    DbExecutor.ToSqlParameters(p => cmd.Parameters.Add(p), args);
                    using (var reader = await cmd.ExecuteReaderAsync(CommandBehavior.Default, token).ConfigureAwait(false))
                    {
                        await consumer(reader).ConfigureAwait(false);
                    }
                }
            }
        }
        public static DataTable ProcDataReader(string procName, params object[] args)
        {
            using (var ex = Executor())
            {
                return ex.ExecProc_DataReader(procName, args);
            }
        }

        public static int ProcNonQuery(string procName, params object[] args)
        {
            using (var ex = Executor())
            {
                try
                {
                    ex.BeginTransaction();
                    int value = ex.ExecProc_NonQuery(procName, args);
                    ex.Commit();
                    return value;
                }
                catch (Exception exception)
                {
                    ex.Rollback();
                    throw exception;
                }
            }
        }
        /// <summary>
        /// Returns the output parameter named by paramOut as a string. On failure it rolls back,
        /// passes the message to Msg.Warning and still rethrows, so callers get both the warning
        /// and the exception.
        /// </summary>
        public static string ProcNonQuery_OutParam(string procName, string paramOut, params object[] args)
        {
            using (var ex = Executor())
            {
                try
                {
                    ex.BeginTransaction();
                    string value = ex.ExecProc_NonQuery_PramOut(procName, paramOut, args);
                    ex.Commit();
                    return value;
                }
                catch (Exception exception)
                {
                    ex.Rollback();
                    Msg.Warning(exception.Message, null);
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Uses the same transaction and warning steps as ProcNonQuery_OutParam, returning the
        /// procedure's scalar.
        /// </summary>
        public static object ProcScalar(string procName, params object[] args)
        {
            using (var ex = Executor())
            {
                try
                {
                    ex.BeginTransaction();
                    var result = ex.ExecProc_Scalar(procName, args);
                    ex.Commit();
                    return result;
                }
                catch (Exception exception)
                {
                    ex.Rollback();
                    Msg.Warning(exception.Message, null);
                    throw exception;
                }
            }
        }
        /// <summary>
        /// Runs several executor calls as one transaction. onSuccess runs only after Commit and
        /// onError after Rollback. The bare throw keeps the original stack trace.
        /// </summary>
        public static void ExecTran(Action<DbExecutor> action, Action<Exception> onError = null, Action onSuccess = null)
        {
            using (var ex = Executor())
            {
                try
                {
                    ex.BeginTransaction();
                    action(ex);
                    ex.Commit();
                    onSuccess?.Invoke();
                }
                catch (Exception exception)
                {
                    ex.Rollback();
                    onError?.Invoke(exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Works as ExecTran but without a success callback.
        /// </summary>
        public static void ExecTranError(Action<DbExecutor> action, Action<Exception> onError = null)
        {
            using (var ex = Executor())
            {
                try
                {
                    ex.BeginTransaction();
                    action(ex);
                    ex.Commit();
                }
                catch (Exception exception)
                {
                    ex.Rollback();
                    onError?.Invoke(exception);
                    throw;
                }
            }
        }

        public static System.Data.DataTable QueryReturnTable(string query, params object[] args)
        {
            using (var ex = Executor())
            {
                return ex.ExecQuery_ReturnTable(query, args);
            }
        }

        /// <summary>
        /// Setting CommandCancellation before the query is what lets the token reach the executor's
        /// command.
        /// </summary>
        public static DataTable QueryReturnTable(System.Threading.CancellationToken token, string query, params object[] args)
        {
            using (var ex = Executor())
            {
                ex.CommandCancellation = token;
                return ex.ExecQuery_ReturnTable(query, args);
            }
        }

        public static DataTable FetchTable(System.Threading.CancellationToken token, string sql, params object[] args)
        {
            using (var ex = Executor())
            {
                ex.CommandCancellation = token;
                return ex.FetchTable(sql, args);
            }
        }

        /// <summary>
        /// This token-aware scalar rethrows with a bare throw, keeping the stack trace.
        /// </summary>
        public static object QueryScalar(System.Threading.CancellationToken token, string query, params object[] args)
        {
            using (var ex = Executor())
            {
                ex.CommandCancellation = token;
                try
                {
                    ex.BeginTransaction();
                    var result = ex.ExecQuery_Scalar(query, args);
                    ex.Commit();
                    return result;
                }
                catch (Exception)
                {
                    ex.Rollback();
                    throw;
                }
            }
        }

        public static DataTable ProcReturnTable(string query, params object[] args)
        {
            using (var ex = Executor())
            {
                return ex.ExecProc_ReturnTable(query, args);
            }
        }

        /// <summary>
        /// The empty anonymous object binds no parameters. Every row is loaded before the
        /// connection is disposed.
        /// </summary>
        public static DataTable ReadTable(string query)
        {
            DataTable dtKetQua = new DataTable();
            using (IDbConnection connection = NewConnection())
            {
                using (IDataReader dr = connection.ExecuteReader(query, new { }))
                {
                    dtKetQua.Load(dr);
                    return dtKetQua;
                }
            }
        }

        public static DataTable ReadTable(string query, object args)
        {
            DataTable dtKetQua = new DataTable();
            using (IDbConnection connection = NewConnection())
            {
                using (IDataReader dr = connection.ExecuteReader(query, args))
                {
                    dtKetQua.Load(dr);
                    return dtKetQua;
                }
            }
        }

        /// <summary>
        /// Calls QueryFirstOrDefault, so an empty result gives default(T); args go through
        /// DbExecutor.ToParameters.
        /// </summary>
        public static T QueryFirst<T>(string sql, params object[] args)
        {
            using (var conn = NewConnection())
            {
                return conn.QueryFirstOrDefault<T>(sql, DbExecutor.ToParameters(args));
            }
        }

        public static T ProcQueryFirst<T>(string sql, params object[] args)
        {
            using (var conn = NewConnection())
            {
                return conn.QueryFirstOrDefault<T>(sql, DbExecutor.ToParameters(args),commandType:CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Makes the same call as QueryFirst.
        /// </summary>
        public static T QueryFirstOrDefault<T>(string sql, params object[] args)
        {
            using (var conn = NewConnection())
            {
                return conn.QueryFirstOrDefault<T>(sql, DbExecutor.ToParameters(args));
            }
        }

        public static T ProcQueryFirstOrDefault<T>(string sql, params object[] args)
        {
            using (var conn = NewConnection())
            {
                return conn.QueryFirstOrDefault<T>(sql, DbExecutor.ToParameters(args), commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// QuerySingleOrDefault gives default(T) for no rows and throws for more than one row.
        /// </summary>
        public static T QuerySingle<T>(string sql, params object[] args)
        {
            using (var conn = NewConnection())
            {
                return conn.QuerySingleOrDefault<T>(sql, DbExecutor.ToParameters(args));
            }
        }

        public static T ProcQuerySingle<T>(string sql, params object[] args)
        {
            using (var conn = NewConnection())
            {
                return conn.QuerySingleOrDefault<T>(sql, DbExecutor.ToParameters(args), commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// ToList materialises the rows so the list stays usable after the connection is disposed.
        /// </summary>
        public static List<T> Query<T>(string strSQL, params object[] args)
        {
            using (var conn = NewConnection())
            {
                return conn.Query<T>(strSQL, DbExecutor.ToParameters(args)).ToList();
            }
        }
        public static List<T> ProcQuery<T>(string strSQL, params object[] args)
        {
            using (var conn = NewConnection())
            {
                return conn.Query<T>(strSQL, DbExecutor.ToParameters(args), commandType:CommandType.StoredProcedure).ToList();
            }
        }

        /// <summary>
        /// Expects two result sets in order: a single int total, then the rows. For example,
        /// "select count(*) from T; select * from T order by Id offset 0 rows fetch next 20 rows
        /// only" gives the full count and up to 20 rows. An empty first set gives Count 0.
        /// </summary>
        public static PageResult QueryPage<T>(string sql, object param = null)
        {
            using (var conn = NewConnection())
            {
                var p = param != null ? DbExecutor.ToParameters(param) : null;
                var reader = conn.QueryMultiple(sql, p);
                var count = reader.Read<int>().FirstOrDefault();
                var data = reader.Read<T>();
                return new PageResult
                {
                    Count = count,
                    Data = (IEnumerable<object>)data
                };
            }
        }

        /// <summary>
        /// The GridReader is only valid inside onRead, because the connection is disposed right
        /// after it returns. Every grid must be read there, in the order the SQL returns them.
        /// </summary>
        public static void QueryMultiple(string sql, Action<SqlMapper.GridReader> onRead, object param = null)
        {
            using (var conn = NewConnection())
            {
                var reader = conn.QueryMultiple(sql, param);
                onRead(reader);
            }
        }
        public static void ProcQueryMultiple(string sql, Action<SqlMapper.GridReader> onRead, object param = null)
        {
            using (var conn = NewConnection())
            {
                var reader = conn.QueryMultiple(sql, param, commandType:CommandType.StoredProcedure);
                onRead(reader);
            }
        }


        /// <summary>
        /// Returns the affected row count. When data is a collection, Dapper runs the command once
        /// per item and sums the counts.
        /// </summary>
        public static int Execute(string sql, object data)
        {
            using (var conn = NewConnection())
            {
                return conn.Execute(sql, data);
            }
        }

        public static int ProcExecute(string sql, object data)
        {
            using (var conn = NewConnection())
            {
                return conn.Execute(sql, data, commandType: CommandType.StoredProcedure);
            }
        }
    }
}
