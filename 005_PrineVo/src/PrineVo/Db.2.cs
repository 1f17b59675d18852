/*
 * Central static data-access layer for a SQL Server database. Each query call opens its own
 * connection, either through a DbExecutor or directly through Dapper on a SqlConnection built from
 * DbConfig.ConnectionString, and disposes it before returning. Write-style helpers wrap their
 * single executor call in BeginTransaction and Commit; on any exception they Rollback and rethrow,
 * so a caller gets either a committed result or the failure. Read helpers that fill DataTables or
 * Dapper lists run without a transaction and hold all rows in memory once they return. The only
 * shared state is the lazily cached paging-support flag, while the first-login check reads
 * DbConfig's connection settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using TalriRo;
using WelteRex;
using static PrineVo.Views;
using Dapper;

namespace PrineVo
{
    public static class Db
    {
        /// <summary>
        /// Returns true when there is no config file. It also returns true when the connection
        /// names no InitialCatalog and its AttachDBFilename is empty or points to a file that does
        /// not exist. A configured catalog alone is enough to return false, and the server is never
        /// contacted here.
        /// </summary>
        public static bool ShouldShowFirstLogin()
        {
            if (!DbConfig.IsConfigFileExists)
                return true;

            var builder = DbConfig.Builder;
            if (string.IsNullOrEmpty(builder.InitialCatalog))
            {
                if (string.IsNullOrEmpty(builder.AttachDBFilename)
                    || !File.Exists(builder.AttachDBFilename))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Set after the first version probe whether or not it succeeded, so later reads of
        /// SupportPaging reuse the cached _SupportPaging instead of querying the server again.
        /// </summary>
        private static bool _FetchedPaging;
        private static bool _SupportPaging;

        public static bool SupportPaging
        {
            get
            {
                if (!_FetchedPaging)
                {
                    var qry = "select Version=serverproperty('productversion')";
                    try
                    {
                        var dt = QueryReturnTable(qry);
                        var ver = dt.Rows[0]["Version"].ToString();
                        // Only the major part of the product version decides the flag:
                        // "15.0.2000.5" splits to 15 and gives true, while "13.0.5026.0" gives 13
                        // and false.
                        _SupportPaging = ver.Split('.')[0].ToInt() >= 14;
                    }
                    catch
                    {
                    }

                    // Marked as fetched even when the query threw, so a server that could not
                    // answer is treated as not supporting paging from then on and _SupportPaging
                    // stays false.
                    _FetchedPaging = true;
                }

                return _SupportPaging;
            }
        }


        public static IDbConnection NewConnection()
        {
            return new SqlConnection(DbConfig.ConnectionString);
        }

        public static DbExecutor Executor()
        {
            return new DbExecutor();
        }

        /// <summary>
        /// Arguments go to QueryScalar as name, SqlDbType, value groups. The query yields a row
        /// only when the column is found in a table of that name, so a null scalar means absent.
        /// Schema is not checked, so a same-named table in any schema matches.
        /// </summary>
        public static bool IsColumnExists(string table, string column)
        {
            var sql = "SELECT 1 COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS \r\n" +
                      "WHERE COLUMN_NAME = @Column AND TABLE_NAME = @Table";
            var exists = QueryScalar<object>(sql,
                                    "@Table", SqlDbType.NVarChar, table,
                                    "@Column", SqlDbType.NVarChar, column);
            return exists != null;
        }

        public static DbExecutor CustomExecutor(string connString = null)
        {
            return new DbExecutor(connString);
        }

        /// <summary>
        /// Pushes the changes held in table through the executor's UpdateTable inside one
        /// transaction; if UpdateTable or Commit throws, the transaction is rolled back and the
        /// exception rethrown.
        /// </summary>
        public static void UpdateTran(string query, DataTable table, params object[] args)
        {
            using (var dbExec = Executor())
            {
                try
                {
                    dbExec.BeginTransaction();
                    dbExec.UpdateTable(query, table, args);
                    dbExec.Commit();

                }
                catch (Exception e)
                {
                    dbExec.Rollback();
                    throw e;
                }
            }
        }

        /// <summary>
        /// Same begin, UpdateTable, commit sequence as UpdateTran, with rollback and rethrow on
        /// failure.
        /// </summary>
        public static void QueryUpdateTable(string query, DataTable table, params object[] args)
        {
            using (var dbExec = Executor())
            {
                try
                {
                    dbExec.BeginTransaction();
                    dbExec.UpdateTable(query, table, args);
                    dbExec.Commit();
                }
                catch (Exception e)
                {
                    dbExec.Rollback();
                    throw e;
                }
            }
        }

        /// <summary>
        /// The affected-row count is returned only after Commit succeeds. If either the statement
        /// or the commit throws, the rollback runs before the exception leaves the method.
        /// </summary>
        public static int ExecNonQuery(string query, params object[] args)
        {
            using (var dbExec = Executor())
            {
                try
                {
                    dbExec.BeginTransaction();
                    var res = dbExec.ExecNonQuery(query, args);
                    dbExec.Commit();
                    return res;
                }
                catch (Exception e)
                {
                    dbExec.Rollback();
                    throw e;
                }
            }
        }

        public static object QueryScalar(string query, params object[] args)
        {
            using (var dbExec = Executor())
            {
                try
                {
                    dbExec.BeginTransaction();
                    var res = dbExec.ExecQuery_Scalar(query, args);
                    dbExec.Commit();
                    return res;
                }
                catch (Exception err)
                {
                    dbExec.Rollback();
                    throw err;
                }
            }
        }

        /// <summary>
        /// The scalar is cast straight to T inside the try. A type mismatch, or a null result when
        /// T is a value type, therefore throws there and is handled like a query failure: rolled
        /// back and rethrown.
        /// </summary>
        public static T QueryScalar<T>(string query, params object[] args)
        {
            using (var dbExec = Executor())
            {
                try
                {
                    dbExec.BeginTransaction();
                    var res = (T) dbExec.ExecQuery_Scalar(query, args);
                    dbExec.Commit();
                    return res;
                }
                catch (Exception err)
                {
                    dbExec.Rollback();
                    throw err;
                }
            }
        }

        /// <summary>
        /// Runs without a transaction. The returned DataTable is an in-memory object, so it stays
        /// usable after the executor is disposed at the end of the using block.
        /// </summary>
        public static DataTable FetchTable(string sql, params object[] args)
        {
            using (var dbExec = Executor())
            {
                return dbExec.FetchTable(sql, args);
            }
        }

        public static DataTable ProcDataReader(string procName, params object[] args)
        {
            using (var dbExec = Executor())
            {
                return dbExec.ExecProc_DataReader(procName, args);
            }
        }

        public static int ProcNonQuery(string procName, params object[] args)
        {
            using (var dbExec = Executor())
            {
                try
                {
                    dbExec.BeginTransaction();
                    var res = dbExec.ExecProc_NonQuery(procName, args);
                    dbExec.Commit();
                    return res;
                }
                catch (Exception e)
                {
                    dbExec.Rollback();
                    throw e;
                }
            }
        }

        /// <summary>
        /// Returns the value of the output parameter named by paramOut as a string, only after the
        /// commit. On failure the transaction is rolled back, the message is shown through
        /// Msg.Warning, and then the exception is rethrown. The caller therefore gets both a user
        /// warning and the exception.
        /// </summary>
        public static string ProcNonQuery_OutParam(string procName, string paramOut, params object[] args)
        {
            using (var dbExec = Executor())
            {
                try
                {
                    dbExec.BeginTransaction();
                    var outValue = dbExec.ExecProc_NonQuery_PramOut(procName, paramOut, args);
                    dbExec.Commit();
                    return outValue;
                }
                catch (Exception e)
                {
                    dbExec.Rollback();
                    Msg.Warning(e.Message);
                    throw e;
                }
            }
        }

        /// <summary>
        /// Like ProcNonQuery_OutParam, a failure is rolled back, shown through Msg.Warning, and
        /// then rethrown.
        /// </summary>
        public static object ProcScalar(string procName, params object[] args)
        {
            using (var dbExec = Executor())
            {
                try
                {
                    dbExec.BeginTransaction();
                    var res = dbExec.ExecProc_Scalar(procName, args);
                    dbExec.Commit();
                    return res;
                }
                catch (Exception e)
                {
                    dbExec.Rollback();
                    Msg.Warning(e.Message);
                    throw e;
                }
            }
        }

        /// <summary>
        /// Lets a caller run several executor calls in one transaction: action receives the
        /// executor after BeginTransaction. onSuccess runs only after Commit returns. onError runs
        /// after Rollback with the caught exception, and the bare throw then rethrows it with its
        /// original stack.
        /// </summary>
        public static void ExecTran(Action<DbExecutor> action, Action<Exception> onError = null, Action onSuccess = null)
        {
            using (var dbExec = Executor())
            {
                try
                {
                    dbExec.BeginTransaction();
                    action(dbExec);
                    dbExec.Commit();
                    onSuccess?.Invoke();
                }
                catch (Exception e)
                {
                    dbExec.Rollback();
                    onError?.Invoke(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same transaction flow as ExecTran, without a success callback.
        /// </summary>
        public static void ExecTranError(Action<DbExecutor> action, Action<Exception> onError = null)
        {
            using (var dbExec = Executor())
            {
                try
                {
                    dbExec.BeginTransaction();
                    action(dbExec);
                    dbExec.Commit();
                }
                catch (Exception e)
                {
                    dbExec.Rollback();
                    onError?.Invoke(e);
                    throw;
                }
            }
        }


        public static DataTable QueryReturnTable(string query, params object[] args)
        {
            using (var dbExec = Executor())
            {
                return dbExec.ExecQuery_ReturnTable(query, args);
            }
        }

        public static DataTable ProcReturnTable(string query, params object[] args)
        {
            using (var dbExec = Executor())
            {
                return dbExec.ExecProc_ReturnTable(query, args);
            }
        }

        /// <summary>
        /// Dapper opens the closed connection to run the reader. DataTable.Load drains every row,
        /// so the table is complete before the reader and connection are disposed. An empty
        /// anonymous object is passed, so the query can use no parameters.
        /// </summary>
        public static DataTable ReadTable(string query)
        {
            var table = new DataTable();
            using (IDbConnection cnn = NewConnection())
            using (var reader = cnn.ExecuteReader(query, new { }))
            {
                table.Load(reader);
                return table;
            }
        }

        /// <summary>
        /// args goes to Dapper unconverted, so the property names of the object become the SQL
        /// parameter names.
        /// </summary>
        public static DataTable ReadTable(string query, object args)
        {
            var table = new DataTable();
            using (IDbConnection cnn = NewConnection())
            using (var reader = cnn.ExecuteReader(query, args))
            {
                table.Load(reader);
                return table;
            }
        }

        /// <summary>
        /// The params list is turned into a Dapper parameter object by DbExecutor.ToParameters.
        /// Dapper's QueryFirstOrDefault maps only the first row and gives default(T) when no row
        /// comes back.
        /// </summary>
        public static T QueryFirst<T>(string sql, params object[] args)
        {
            using (IDbConnection cnn = NewConnection())
            {
                return cnn.QueryFirstOrDefault<T>(sql, DbExecutor.ToParameters(args));
            }
        }

        /// <summary>
        /// Same as QueryFirst, except that sql is the name of a stored procedure.
        /// </summary>
        public static T ProcQueryFirst<T>(string sql, params object[] args)
        {
            using (IDbConnection cnn = NewConnection())
            {
                return cnn.QueryFirstOrDefault<T>(sql, DbExecutor.ToParameters(args), commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Query single item, Return default(T) if not exists
        /// </summary>
        public static T QueryFirstOrDefault<T>(string sql, params object[] args)
        {
            using (IDbConnection cnn = NewConnection())
            {
                return cnn.QueryFirstOrDefault<T>(sql, DbExecutor.ToParameters(args));
            }
        }

        /// <summary>
        /// Query single item by stored procedure, return default(T) if not exists.
        /// </summary>
        public static T ProcQueryFirstOrDefault<T>(string sql, params object[] args)
        {
            using (IDbConnection cnn = NewConnection())
            {
                return cnn.QueryFirstOrDefault<T>(sql, DbExecutor.ToParameters(args), commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// Query single item or throw error if there are more 2 record.
        /// </summary>
        public static T QuerySingle<T>(string sql, params object[] args)
        {
            // Dapper's QuerySingleOrDefault gives default(T) for zero rows and throws when more
            // than one row comes back.
            using (IDbConnection cnn = NewConnection())
            {
                return cnn.QuerySingleOrDefault<T>(sql, DbExecutor.ToParameters(args));
            }
        }

        /// <summary>
        /// Query single item by procedure or throw error if there are more 2 record.
        /// </summary>
        public static T ProcQuerySingle<T>(string sql, params object[] args)
        {
            using (IDbConnection cnn = NewConnection())
            {
                return cnn.QuerySingleOrDefault<T>(sql, DbExecutor.ToParameters(args), commandType: CommandType.StoredProcedure);
            }
        }

        /// <summary>
        /// ToList runs over the buffered result, so every row is mapped before the connection is
        /// disposed.
        /// </summary>
        public static List<T> Query<T>(string strSQL, params object[] args)
        {
            using (IDbConnection cnn = NewConnection())
            {
                //NOTE: buffered = false => create thread issue with WPF + combo data source
                return cnn.Query<T>(strSQL, DbExecutor.ToParameters(args), buffered: true).ToList();
            }
        }

        /// <summary>
        /// Stored-procedure form of Query; sql is the procedure name.
        /// </summary>
        public static List<T> ProcQuery<T>(string strSQL, params object[] args)
        {
            using (IDbConnection cnn = NewConnection())
            {
                //NOTE: buffered = false => create thread issue with WPF + combo data source
                return cnn.Query<T>(strSQL, DbExecutor.ToParameters(args), commandType: CommandType.StoredProcedure, buffered: true).ToList();
            }
        }

        /// <summary>
        /// Query a page: the first result set holds the total count, the second the data.
        /// </summary>
        public static PageResult QueryPage<T>(string sql, object param = null)
        {
            using (var cnn = NewConnection())
            {
                var pr = param != null ? DbExecutor.ToParameters(param) : null;
                var multi = cnn.QueryMultiple(sql, pr);

                // The first result set is read as a single int; if that set is empty,
                // FirstOrDefault gives 0. For example, a batch returning 57 and then 20 rows gives
                // Count = 57 and 20 items in Data.
                var count = multi.Read<int>(buffered: true).FirstOrDefault();
                var data = multi.Read<T>(buffered: true);

                // Both reads are buffered, so Data holds every row after the connection is
                // disposed. The cast to IEnumerable<object> only succeeds through covariance when
                // T is a reference type.
                return new PageResult {Count = count, Data = (IEnumerable<object>) data};
            }
        }

        /// <summary>
        /// onRead must read every grid it needs before it returns, because the connection is
        /// disposed right after. Unlike the params helpers, param goes to Dapper without
        /// ToParameters.
        /// </summary>
        public static void QueryMultiple(string sql, Action<SqlMapper.GridReader> onRead, object param = null)
        {
            using (var cnn = NewConnection())
            {
                var multi = cnn.QueryMultiple(sql, param);
                onRead.Invoke(multi);
            }
        }

        public static void ProcQueryMultiple(string sql, Action<SqlMapper.GridReader> onRead, object param = null)
        {
            using (var cnn = NewConnection())
            {
                var multi = cnn.QueryMultiple(sql, param, commandType: CommandType.StoredProcedure);
                onRead.Invoke(multi);
            }
        }

        /// <summary>
        /// data goes straight to Dapper. A single object runs the statement once, while an
        /// enumerable of objects runs it once per item and returns the summed affected-row count.
        /// No transaction wraps these calls.
        /// </summary>
        public static int Execute(string sql, object data)
        {
            using (var cnn = NewConnection())
            {
                return cnn.Execute(sql, data);
            }
        }

        public static int ProcExecute(string sql, object data)
        {
            using (var cnn = NewConnection())
            {
                return cnn.Execute(sql, data, commandType: CommandType.StoredProcedure);
            }
        }
    }
}
