/*
 * Wraps one SQL Server connection and an optional transaction, and runs text commands, stored
 * procedures and table writes through it. Every command path goes through a builder that reopens a
 * broken or closed connection, attaches the current transaction and timeout, and turns a loose
 * argument list into SqlParameters. Results come back as row counts, scalars, DataTables,
 * Dapper-mapped objects or batches streamed to a callback. The write helpers send a DataTable
 * either as a table-valued parameter of type dbo.<table> (which CreateTableType can create) or row
 * by row. Static events tell listeners about executed statements, updated tables and the end of
 * each transaction, tagged with the instance's Token.
 */
using PrineVo;
using PrineVo.DbSql;
using PrineVo.I18n;
using Dapper;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using static Dapper.SqlMapper;

namespace WelteRex
{
    /// <summary>
    /// Each instance owns one open connection and at most one transaction. Dispose rolls back a
    /// transaction that is still open before it closes the connection.
    /// </summary>
    public class DbExecutor : IDisposable
    {
        /// <summary>
        /// Kept so that EnsureOpen can build a replacement connection from the same string.
        /// </summary>
        protected string _connString = null;
        protected SqlConnection _conn = null;
        /// <summary>
        /// Null when no transaction is open. Every command builder attaches it, because SqlClient
        /// refuses to run a command on a connection with a pending transaction unless the command
        /// carries that transaction.
        /// </summary>
        protected SqlTransaction _trans = null;
        protected bool _disposed = false;
        /// <summary>
        /// Stamped by BeginTransaction and reset to 0 by Commit and Rollback, so events raised
        /// outside a transaction carry 0.
        /// </summary>
        public long Token = 0;
        /// <summary>
        /// Whole milliseconds since the Unix epoch in UTC. For example, 1.5 seconds past the epoch
        /// gives 1500, because the cast truncates the fractional milliseconds.
        /// </summary>
        public static long currentTimeMillis()
        {
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }

        /// <summary>
        /// Static initializers run before the first static member is used, so currentTimeMillis can
        /// read this field even though it is declared after the method.
        /// </summary>
        private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// static variable that all instance can call
        /// </summary>
        public static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These events are static, so a handler attached once receives notifications from every
        /// DbExecutor instance in the process.
        /// </summary>
        public static event TableUpdatedEventHandler OnTableUpdated;
        public static event NonQueryExecutedEventHandler OnNonQueryExecuted;
        public static event TableCompletedEventHandler OnCommit;
        public static event TableCompletedEventHandler OnRollback;
        public static event PreUpdateEventHandler OnPreUpdate;
        public SqlTransaction Transaction { get { return _trans; } }
        public SqlConnection Connection { get => _conn; }
        /// <summary>
        /// When this is null, commands keep the SqlCommand default timeout. The bulk Insert,
        /// Update, Merge and UpdateVoucher paths fall back to 300 seconds instead.
        /// </summary>
        public int? CommandTimeout { get; set; }
        /// <summary>
        /// The connection opens right away, so a bad connection string or an unreachable server
        /// throws from the constructor.
        /// </summary>
        public DbExecutor()
        {
            _connString = DbConfig.ConnectionString;
            Connect();
        }

        /// <summary>
        /// Null or empty falls back to DbConfig.ConnectionString.
        /// </summary>
        public DbExecutor(string connString)
        {
            _connString = String.IsNullOrEmpty(connString) ? DbConfig.ConnectionString : connString;
            Connect();
        }
        /// <summary>
        /// Replaces _conn with a new opened connection. It does not touch _trans.
        /// </summary>
        protected void Connect()
        {
            _conn = new SqlConnection(_connString);
            _conn.Open();
        }
        /// <summary>
        /// Reconnect if connection is broken or closed.
        /// </summary>
        private void EnsureOpen()
        {
            // States such as Open, Connecting, Executing and Fetching leave the existing
            // connection in place. Only a missing, broken or closed connection is rebuilt.
            if (_conn == null || _conn.State == ConnectionState.Broken || _conn.State == ConnectionState.Closed)
            {
                Connect();
            }
        }
        /// <summary>
        /// Builds a command on the shared connection and transaction, fixes the command type, then
        /// appends the parameters that ToSqlParameters decodes from the argument list.
        /// </summary>
        private SqlCommand Add_NewCommand(string qry, CommandType type, params object[] parameters)
        {
            EnsureOpen();
            var cmd = new SqlCommand(qry, _conn);
            if (_trans != null)
                cmd.Transaction = _trans;
            if (CommandTimeout.HasValue)
                cmd.CommandTimeout = CommandTimeout.Value;
            /*if proc with single command */
            if (type == CommandType.StoredProcedure)
            {   
                String qry0 = qry.ToLower();
                // A requested StoredProcedure becomes Text when the text contains a space, or
                // starts with select, update or delete. For example, "sp_list_items" stays a
                // procedure call, but "exec sp_list_items @a" and "select * from t" run as plain
                // text.
                if (!(!qry0.Contains(" ") && !qry0.StartsWith("select") && !qry0.StartsWith("update")) || qry0.StartsWith("delete")) type = CommandType.Text;
            }
            cmd.CommandType = type;
            // The argument list is decoded here, so a malformed list throws ArgumentException
            // before anything is executed.
            ToSqlParameters(p => cmd.Parameters.Add(p), parameters);
            return cmd;
        }
        
        /// <summary>
        /// Same as Add_NewCommand but adds no parameters. ExecUpdate uses it and attaches
        /// parameters itself with AddWithValue.
        /// </summary>
        private SqlCommand NewCommand(String qry, CommandType type)
        {
            EnsureOpen();
            var cmd = new SqlCommand(qry, _conn);
            if (_trans != null)
                cmd.Transaction = _trans;
            if (CommandTimeout.HasValue)
                cmd.CommandTimeout = CommandTimeout.Value;
            /*if proc with single command */
            if (type == CommandType.StoredProcedure)
            {
                String qry0 = qry.ToLower();
                if (!(!qry0.Contains(" ") && !qry0.StartsWith("select") && !qry0.StartsWith("update")) || qry0.StartsWith("delete")) type = CommandType.Text;
            }
            cmd.CommandType = type;
            return cmd;
        }

        /// <summary>
        /// Turns the loose argument list into a name-to-value map, dropping any SqlDbType markers.
        /// </summary>
        public static Dictionary<string, Object> ToParamMap(params Object[] parameters)
        {
            Dictionary<string, Object> map = new Dictionary<string, Object>();
            // When the first argument is a List<Object>, only that list's items are read and any
            // later arguments are ignored.
            var args = parameters[0] is List<Object> listObject ? listObject.ToArray() : parameters;
            for (int i = 0; i < args.Length; i++)
            {
                // A string followed by a SqlDbType starts a name/type/value triple; any other
                // string starts a name/value pair. For example, ("@id", SqlDbType.Int, 5, "@name",
                // "x") gives @id=5 and @name=x. A repeated pair name overwrites the earlier value.
                if (args[i] is string && i < args.Length - 1)
                {
                    if (args[i + 1] is SqlDbType)
                    {
                        string _p = (string)args[i];
                        SqlDbType _dbType = (SqlDbType)args[++i];
                        var _v = args[++i];
                        map[_p] = _v;
                    }
                    else
                    {
                        string _p = (string)args[i];
                        var _v = args[++i];
                        map[_p] = _v;
                    }
                }
                else
                {
                    // SqlParameter items go in through Dictionary.Add, so a name that is already
                    // present throws. Any other item, including a trailing string with no value
                    // after it, is skipped.
                    if (args[i] is SqlParameter p) map.Add(p.ParameterName, p.Value);
                }
            }
            return map;
        }

        /// <summary>
        /// Builds Dapper parameters from the same argument conventions that ToSqlParameters
        /// accepts.
        /// </summary>
        public static DynamicParameters ToParameters(params Object[] parameters)
        {
            // No arguments gives an empty parameter set. A single argument is handed to Dapper as
            // a template object, so its public properties become the parameters.
            if (parameters.Length == 0)
                return new DynamicParameters(new { });
            else if (parameters.Length == 1)
                return new DynamicParameters(parameters[0]);
            else
            {
                // With two or more arguments, the list is decoded as triples, pairs and
                // SqlParameters, as in ToParamMap.
                DynamicParameters ret = new DynamicParameters(new { });
                var args = parameters[0] is List<Object> listObject ? listObject.ToArray() : parameters;
                SqlParameter p;
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i] is string && i < args.Length - 1)
                    {
                        if (args[i + 1] is SqlDbType)
                        {
                            string _p = (string)args[i];
                            SqlDbType _dbType = (SqlDbType)args[++i];
                            var _v = args[++i];
                            // The SqlParameter exists only to convert the SqlDbType into the
                            // matching DbType that Dapper expects.
                            p = new SqlParameter(_p, _dbType);
                            p.Value = _v;
                            ret.Add(p.ParameterName, p.Value, p.DbType, default, default, default, default);
                        }
                        else
                        {
                            string _p = (string)args[i];
                            var _v = args[++i];
                            ret.Add(_p, _v, default, default, default, default, default);
                        }
                    }
                    else
                    {
                        // For a passed-in SqlParameter only the name and value carry over; its
                        // type, size and direction are left to Dapper.
                        if (args[i] is SqlParameter sqlParameter) ret.Add(sqlParameter.ParameterName, sqlParameter.Value, default, default, default, default, default);
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Decodes the argument list and hands each resulting SqlParameter to the consumer in
        /// order.
        /// </summary>
        public static void ToSqlParameters(Action<SqlParameter> consumer, params Object[] parameters)
        {
            // With no arguments the consumer is never called.
            if (parameters.Length == 0) return;
            var args = parameters.Length > 0 && parameters[0] is List<Object> _listObject ? _listObject.ToArray() : parameters;
            SqlParameter p;
            for (int i = 0; i < args.Length; i++)
            {
                // Unlike ToParamMap, anything that is neither a name/value group nor a
                // SqlParameter throws ArgumentException. That includes a trailing name with no
                // value and a stray value of another type.
                if (args[i] is string && i < args.Length - 1)
                {
                    if (args[i + 1] is SqlDbType)
                    {
                        // A typed parameter is created with size 0, which lets SqlClient infer the
                        // size from the value it is given.
                        p = new SqlParameter((string)args[i], (SqlDbType)args[++i], 0);
                        p.Value = args[++i];
                    }
                    else
                    {
                        p = new SqlParameter();
                        p.ParameterName = (string)args[i];
                        p.Value = args[++i];
                    }
                    consumer.Invoke(p);
                }
                else if (args[i] is SqlParameter parameter)
                {
                    consumer.Invoke(parameter);
                }
                else throw new ArgumentException("Invalid number or type of arguments supplied");
            }
        }

        /// <summary>
        /// Works like Add_NewCommand, but the parameter whose name matches paramOut becomes an
        /// output parameter, so a procedure can return a value through it.
        /// </summary>
        private SqlCommand Add_NewCommand_OutParam(string qry, string paramOut, CommandType type, params object[] parameters)
        {
            EnsureOpen();
            var cmd = new SqlCommand(qry, _conn);
            if (_trans != null)
                cmd.Transaction = _trans;
            if (CommandTimeout.HasValue)
                cmd.CommandTimeout = CommandTimeout.Value;
            /*if proc with single command */
            if (type == CommandType.StoredProcedure)
            {   
                String qry0 = qry.ToLower();
                if (!(!qry0.Contains(" ") && !qry0.StartsWith("select") && !qry0.StartsWith("update")) || qry0.StartsWith("delete")) type = CommandType.Text;
            }
            cmd.CommandType = type;
            // The List<Object> unwrapping works as in ToSqlParameters.
            var args = parameters.Count() > 0 && parameters[0] is List<Object> _listObject ? _listObject.ToArray() : parameters;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] is string && i < args.Length - 1)
                {
                    SqlParameter p;
                    if (args[i + 1] is SqlDbType)
                    {
                        p = new SqlParameter((string)args[i], (SqlDbType)args[++i], 0);
                        p.Value = args[++i];
                    }
                    else
                    {
                        p = new SqlParameter();
                        p.ParameterName = (string)args[i];
                        p.Value = args[++i];
                    }
                    // The output marking only applies to parameters built from name/value groups.
                    // A SqlParameter passed in directly keeps whatever direction it already has.
                    if (p.ParameterName.IsEqual(paramOut))
                    {
                        // Size -1 means maximum length, so an output string of any length can come
                        // back.
                        p.Size = -1;
                        p.Direction = ParameterDirection.Output;
                    }

                    cmd.Parameters.Add(p);
                }
                else if (args[i] is SqlParameter)
                {
                    cmd.Parameters.Add((SqlParameter)args[i]);
                }
                else throw new ArgumentException("Invalid number or type of arguments supplied");
            }
            return cmd;
        }
        public bool IsDisposed => _disposed;
        /// <summary>
        /// Runs through Dapper on the current connection and transaction. Unlike the command
        /// builders, this does not call EnsureOpen or apply CommandTimeout.
        /// </summary>
        public int Execute(string sql, object data)
        {
            return this.Connection.Execute(sql, data, this.Transaction, null, CommandType.Text);
        }

        public int ProcExecute(string sql, object data)
        {
            return this.Connection.Execute(sql, data, this.Transaction, null, CommandType.StoredProcedure);
        }

        /// <summary>
        /// Runs the text command and returns the affected-row count that ExecuteNonQuery reports.
        /// </summary>
        public int ExecNonQuery(String qry, params Object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(qry, CommandType.Text, args))
            {
                var ret = cmd.ExecuteNonQuery();
                // Listeners receive the Token, the SQL text and the parameters after the command
                // has succeeded. If the command throws, the event is not raised.
                if (OnNonQueryExecuted != null)
                {
                    OnNonQueryExecuted?.Invoke(Token, qry, cmd.Parameters);
                }
                return ret;
            }
        }
        /// <summary>
        /// Goes through the procedure rule in Add_NewCommand, so text that contains spaces runs as
        /// a plain batch.
        /// </summary>
        public int ExecProc_NonQuery(String proc, params Object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(proc, CommandType.StoredProcedure, args))
            {
                return cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Runs a procedure and returns the string form of the parameter named by ParamOut, read
        /// after execution.
        /// </summary>
        public String ExecProc_NonQuery_PramOut(String proc, String ParamOut, params Object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand_OutParam(proc, ParamOut, CommandType.StoredProcedure, args))
            {
                cmd.ExecuteNonQuery();
                // The lookup uses ParamOut as given, so it must match the name used in the
                // argument list exactly enough for the parameter collection to find it.
                return cmd.Parameters[ParamOut].Value.ToString();
            }
        }
        /// <summary>
        /// Returns the first column of the first row. ADO.NET returns null when there are no rows.
        /// </summary>
        public Object ExecQuery_Scalar(String qry, params Object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(qry, CommandType.Text, args))
            {
                return cmd.ExecuteScalar();
            }
        }
        /// <summary>
        /// Same as ExecQuery_Scalar, but the text passes through the procedure rule.
        /// </summary>
        public Object ExecProc_Scalar(String qry, params Object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(qry, CommandType.StoredProcedure, args))
            {
                return cmd.ExecuteScalar();
            }
        }
        /// <summary>
        /// Get Only The First Column Values in sql string
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public List<string> GetColValues(string sql)
        {
            DataTable obj = this.ExecQuery_ReturnTable(sql);
            List<string> res = new List<string>();
            foreach (DataRow row in obj.Rows)
            {
                // Null and DBNull cells are skipped, so the list can be shorter than the row
                // count. For example, values A, NULL, B give ["A","B"].
                if (row[0] != null && row[0] != DBNull.Value)
                {
                    res.Add(row[0].ToString());
                }
            }
            return res;
        }
        /// <summary>
        /// Loads the first result set of a text command into a new DataTable through
        /// SqlDataAdapter.Fill.
        /// </summary>
        public DataTable ExecQuery_ReturnTable(String strSQL, params Object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(strSQL, CommandType.Text, args))
            {
                var table = new DataTable();
                /*solve CommandType.Text return table null*/
                if (cmd.CommandType == CommandType.Text)
                {
                    var adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(table);
                }
                else
                {
                    var adapter = new SqlDataAdapter();
                    adapter.SelectCommand = cmd;
                    adapter.Fill(table);
                }
                return table;
            }
        }

        /// <summary>
        /// Reads through a data reader and DataTable.Load rather than an adapter. Failures are
        /// logged with the SQL and rethrown with their original stack trace.
        /// </summary>
        public DataTable ReadTable(String strSQL, params Object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(strSQL, CommandType.Text, args))
            {
                try
                {
                    // DataTable.Load takes the column schema from the reader and copies every row
                    // into resultTable.
                    SqlDataReader rd = cmd.ExecuteReader();
                    DataTable resultTable = new DataTable();
                    resultTable.Load(rd);
                    return resultTable;
                }
                catch (Exception ex)
                {
                    // log the exception and rethrow
                    log.Error("ExecReader fail {0}, :{1}", strSQL, ex.Message);
                    throw;
                }
            }
        }
        /// <summary>
        /// Fills a table from a procedure call. Errors are logged with the procedure name before
        /// they propagate.
        /// </summary>
        public DataTable ExecProc_ReturnTable(String ProcName, params Object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(ProcName, CommandType.StoredProcedure, args))
            {
                try
                {
                    SqlDataAdapter dataAdapter = new SqlDataAdapter();
                    dataAdapter.SelectCommand = cmd;
                    DataTable dataTbl = new DataTable();
                    dataAdapter.Fill(dataTbl);
                    return dataTbl;
                }
                catch (Exception ex)
                {
                    log.Error("[{0}] error call: {1}", ProcName, ex.Message);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Chooses the command type from the text, so the same method serves both queries and
        /// procedure names.
        /// </summary>
        public DataTable FetchTable(string sql, params object[] args)
        {
            String strSQL0 = sql.ToLower();
            // The check is case-insensitive but does not trim. Text starting with select runs as
            // Text. Anything else is asked for as a procedure, and Add_NewCommand may still switch
            // it to Text; for example, "exec p @a" contains a space and runs as Text.
            CommandType type = strSQL0.StartsWith("select") ? CommandType.Text : CommandType.StoredProcedure;
            using (SqlCommand cmd = Add_NewCommand(sql, type, args))
            {
                try
                {
                    SqlDataAdapter dataAdapter = new SqlDataAdapter();
                    dataAdapter.SelectCommand = cmd;
                    DataTable dataTbl = new DataTable();
                    dataAdapter.Fill(dataTbl);
                    return dataTbl;
                }
                catch (Exception ex)
                {
                    log.Error("[{0}] error call: {1}", sql, ex.Message);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Streams with no row cap; the "limit reached" result of the full overload is discarded.
        /// </summary>
        public void StreamTable(string sql, int firstBatchSize, int batchSize, Action<DataTable> onBatch,
               System.Threading.CancellationToken cancellationToken, params object[] args)
        {
            // int.MaxValue as the cap means the limit check can only trigger once that many rows
            // have been read.
            StreamTable(sql, firstBatchSize, batchSize, int.MaxValue, onBatch, cancellationToken, args);
        }

        /// <summary>
        /// Reads rows one at a time and hands them to onBatch in DataTables. The first batch holds
        /// firstBatchSize rows and later batches hold batchSize rows. Returns true when reading
        /// stopped because maximumRows rows had been read. Example: 2350 rows with sizes 100 and
        /// 1000 give batches of 100, 1000, 1000 and 250.
        /// </summary>
        public bool StreamTable(string sql, int firstBatchSize, int batchSize, int maximumRows, Action<DataTable> onBatch,
            System.Threading.CancellationToken cancellationToken, params object[] args)
        {
            if (firstBatchSize <= 0)
                throw new ArgumentOutOfRangeException(nameof(firstBatchSize));
            if (batchSize <= 0)
                throw new ArgumentOutOfRangeException(nameof(batchSize));
            if (maximumRows <= 0)
                throw new ArgumentOutOfRangeException(nameof(maximumRows));
            if (onBatch == null)
                throw new ArgumentNullException(nameof(onBatch));

            // This is also set when the result holds exactly maximumRows rows, because the check
            // does not look ahead for another row.
            bool rowLimitReached = false;
            String strSQL0 = sql.ToLower();
            CommandType type = strSQL0.StartsWith("select") ? CommandType.Text : CommandType.StoredProcedure;

            // The cancellation registration is disposed before the command, so a late cancel
            // cannot reach a command that has already been disposed. Exceptions from Cancel are
            // swallowed because the command may already have finished.
            using (SqlCommand cmd = Add_NewCommand(sql, type, args))
            using (cancellationToken.Register(() =>
            {
                try { cmd.Cancel(); }
                catch { }
            }))
            {
                try
                {
                    // SequentialAccess asks for each row's columns to be read in ascending order.
                    // The loop below reads each column only once, in that order.
                    using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.SequentialAccess))
                    {
                        DataTable resultBatch = null;
                        // The first batch uses firstBatchSize; after the first emit this switches
                        // to batchSize for all later batches.
                        int currentBatchSize = firstBatchSize;
                        bool hasEmittedBatch = false;
                        int totalRows = 0;
                        while (reader.Read())
                        {
                            // Cancellation is checked again between rows, so the loop stops with
                            // OperationCanceledException even when Cancel on the command does not
                            // end the read.
                            cancellationToken.ThrowIfCancellationRequested();

                            // Each batch gets a fresh table, so onBatch can keep the table it
                            // receives; the method never writes to it again.
                            if (resultBatch == null)
                            {
                                resultBatch = CreateReaderTable(reader);
                            }

                            // A new values array is used for each row, because Rows.Add copies the
                            // values into the table.
                            object[] values = new object[reader.FieldCount];
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                try
                                {
                                    // Columns that CreateReaderTable typed as SqlDecimal read the
                                    // provider-specific value, which keeps precision beyond what
                                    // System.Decimal can hold. Other columns use GetValue, and
                                    // NULL cells become DBNull.
                                    values[i] = reader.IsDBNull(i)
                                        ? DBNull.Value
                                        : resultBatch.Columns[i].DataType == typeof(System.Data.SqlTypes.SqlDecimal)
                                            ? reader.GetProviderSpecificValue(i)
                                            : reader.GetValue(i);
                                }
                                catch (Exception ex)
                                {
                                    throw new DataException(String.Format("Cannot read column {0} ({1}) as {2}.",
                                        i, reader.GetName(i), resultBatch.Columns[i].DataType.FullName), ex);
                                }
                            }
                            resultBatch.Rows.Add(values);
                            totalRows++;

                            // A full batch is emitted as soon as it reaches its size. For example,
                            // with firstBatchSize 100 the first emit happens right after row 100
                            // is added.
                            if (resultBatch.Rows.Count >= currentBatchSize)
                            {
                                onBatch(resultBatch);
                                hasEmittedBatch = true;
                                resultBatch = null;
                                currentBatchSize = batchSize;
                            }

                            // The cap is checked after the emit. For example, with batchSize 1000
                            // and maximumRows 1100 the second batch is emitted before the break,
                            // so nothing is left over for the final emit.
                            if (totalRows >= maximumRows)
                            {
                                rowLimitReached = true;
                                break;
                            }
                        }

                        // A partial batch left after the loop or after the cap is emitted once.
                        // For example, maximumRows 1500 with sizes 100 and 1000 gives 100, 1000
                        // and then 400 here.
                        if (resultBatch != null && resultBatch.Rows.Count > 0)
                        {
                            onBatch(resultBatch);
                            hasEmittedBatch = true;
                        }
                        else if (!hasEmittedBatch)
                        {
                            // Send an empty batch if the query returns no rows
                            DataTable empty = CreateReaderTable(reader);
                            onBatch(empty);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure caused by cancellation is rethrown without being logged, so only
                    // other failures reach the error log.
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        log.Error("[{0}] stream error: {1}", sql, ex.Message);
                    }
                    throw;
                }
            }
            return rowLimitReached;
        }

        /// <summary>
        /// Builds an empty DataTable whose columns match the reader's columns, so every streamed
        /// batch has the same shape.
        /// </summary>
        private static DataTable CreateReaderTable(SqlDataReader reader)
        {
            DataTable schemaTable = new DataTable();
            HashSet<string> uniqueNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            DataTable driverSchema = reader.GetSchemaTable();

            for (int i = 0; i < reader.FieldCount; i++)
            {
                const string emptyColumnNamePrefix = "Column";

                // A column with no name is called "Column" plus its index. For example, an unnamed
                // third column becomes Column2.
                string uniqueName = String.IsNullOrEmpty(reader.GetName(i))
                        ? emptyColumnNamePrefix + i
                        : reader.GetName(i);

                string iterateName = uniqueName;
                int duplicateCount = 1;
                // Names are compared ignoring case, and a clash gets a counter appended. For
                // example, Id, id, id become Id, id1, id2. Column names in a DataTable must be
                // unique, and this keeps them so.
                while (!uniqueNames.Add(iterateName))
                {
                    iterateName = uniqueName + duplicateCount++;
                }

                Type dataType = reader.GetFieldType(i);
                // System.Decimal holds about 28 to 29 significant digits, so decimal columns whose
                // declared precision is above 28 are typed SqlDecimal. StreamTable reads those
                // columns with GetProviderSpecificValue.
                if (dataType == typeof(decimal) && driverSchema != null)
                {
                    // workaround for http://connect.microsoft.com/SQLServer/feedback/details/366503/sqlclient-loses-precision-when-decimal-128-bit-boundary-is-exceeded
                    if (Convert.ToInt32(driverSchema.Rows[i]["NumericPrecision"]) > 28)
                    {
                        dataType = typeof(System.Data.SqlTypes.SqlDecimal);
                    }
                }

                schemaTable.Columns.Add(iterateName, dataType);
            }
            return schemaTable;
        }
        /// <summary>
        /// Same result as ExecProc_ReturnTable, but read through a data reader and DataTable.Load
        /// instead of an adapter.
        /// </summary>
        public DataTable ExecProc_DataReader(String ProcName, params Object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(ProcName, CommandType.StoredProcedure, args))
            {
                try
                {
                    SqlDataReader rd = cmd.ExecuteReader();
                    DataTable dataTbl = new DataTable();
                    dataTbl.Load(rd);
                    return dataTbl;
                }
                catch (Exception ex)
                {
                    log.Error("[{0}] error call: {1}", ProcName, ex.Message);
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Runs a procedure and discards the affected-row count.
        /// </summary>
        public void ExecProc_NoReturn(String proc, params Object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(proc, CommandType.StoredProcedure, args))
            {
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Tự động insert theo tên các trường trong table có trong TableType có tên tableName
        /// TÊN TRƯỜNG TRONG dataTable phải giống tên TRƯỜNG trong tableType thì mới tự động insert dc
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="table">bảng dữ liệu</param>
        public void Insert(string tableName, string idField, DataTable table)
        {
            // A null table or an empty table name makes the call a silent no-op. Otherwise all
            // rows of the table are inserted in a single statement through the table-valued type
            // dbo.<tableName>, which must already exist.
            if (string.IsNullOrEmpty(tableName) || table == null)
            {
                return;
            }
            // perform preUpdate
            if (OnPreUpdate != null)
            {
                // A failing pre-update handler is only logged, and the insert goes ahead with
                // whatever changes the handler made to the table before it threw.
                try
                {
                    OnPreUpdate?.Invoke(table);
                } catch (Exception ex)
                {
                    log.Error("Error preupdate {0}", ex.Message);
                }
            }
            // get a list of columns in the target database table
            List<string> columns = this.GetColumnNames(this.Connection, tableName);

            // create a copy of the data being inserted
            DataTable dataTableCopy = table.Copy();

            // iterate through each of the columns in our copied dataTable, and remove those which are not in the target database table
            HashSet<string> removedColumns = new HashSet<string>();
            // Matching is case-sensitive. For example, a DataTable column "name" is dropped when
            // the database column is "Name".
            foreach (DataColumn column in dataTableCopy.Columns)
            {
                if (!columns.Contains(column.ColumnName))
                {
                    removedColumns.Add(column.ColumnName);
                }
            }
            foreach (string removedColumn in removedColumns)
            {
                dataTableCopy.Columns.Remove(removedColumn);
            }

            // the table type is filled by position, so put the columns in table order and add any missing ones
            DataTable shape = this.ReadTable("select top 0 * from " + tableName);
            foreach (DataColumn col in shape.Columns)
            {
                if (!dataTableCopy.Columns.Contains(col.ColumnName))
                {
                    dataTableCopy.Columns.Add(col.ColumnName, col.DataType);
                }
                // Moving each column to the table's ordinal lines the DataTable up with the table
                // type's column order.
                dataTableCopy.Columns[col.ColumnName].SetOrdinal(col.Ordinal);
            }

            // generate our insert statement
            // the ID column is removed, its value is not passed in
            if (columns.Contains("ID"))
            {
                // Only a column named exactly ID is left out of the statement. The ID column stays
                // in the DataTable because the table type still expects it in its position.
                columns.Remove("ID");
            }

            // For example, table columns [ID, Code, Name] give "INSERT INTO T ([Code],[Name])
            // SELECT Code,Name FROM @data".
            String clause1 = string.Join(",", columns.Select(f => f ?? ""));
            String clause = string.Join(",", columns.Select(f => "[" + f + "]"));
            
            string insertStatement = $@"INSERT INTO {tableName} ({clause})
            SELECT {clause1} FROM @data";

            // Dapper sends the copy as a table-valued parameter of type dbo.<tableName>, inside
            // the current transaction when one is open, with a 300-second timeout unless
            // CommandTimeout is set.
            PrineVo.DbSql.SqlMapper.Execute(this.Connection, insertStatement, new { data = dataTableCopy.AsTableValuedParameter("dbo." + tableName) },
                    this.Transaction, CommandTimeout ?? 300);
        }
        /// <summary>
        /// Updates the rows of the table that match the data on idField, all in a single UPDATE
        /// joined to a table-valued parameter. A null table or empty table name is a no-op. Data
        /// rows with no match in the table change nothing.
        /// </summary>
        public void Update(string tableName, string idField, DataTable table)
        {
            if (string.IsNullOrEmpty(tableName) || table == null)
            {
                return;
            }
            // perform preUpdate
            if (OnPreUpdate != null)
            {
                try
                {
                    OnPreUpdate?.Invoke(table);
                }
                catch (Exception ex)
                {
                    log.Error("Error preupdate {0}", ex.Message);
                }
            }
            // get a list of columns in the target database table
            List<string> columns = this.GetColumnNames(this.Connection, tableName);

            // create a copy of the data being inserted
            DataTable dataTableCopy = table.Copy();

            // iterate through each of the columns in our copied dataTable, and remove those which are not in the target database table
            HashSet<string> removedColumns = new HashSet<string>();
            foreach (DataColumn column in dataTableCopy.Columns)
            {
                if (!columns.Contains(column.ColumnName))
                {
                    removedColumns.Add(column.ColumnName);
                }
            }
            foreach (string removedColumn in removedColumns)
            {
                dataTableCopy.Columns.Remove(removedColumn);
            }

            if (columns.Contains("ID"))
            {
                columns.Remove("ID");
            }

            // create the update SET clause based on our columns
            String setClause = string.Join(",", columns.Select(f => "t.[" + f + "] = s.[" + f + "]"));

            // For example, idField Code with columns [ID, Code, Name] gives "SET t.[Code] =
            // s.[Code], t.[Name] = s.[Name] ... JOIN @data s ON t.Code = s.[Code]". The ID column
            // is never assigned.
            string updateStatement = @$"UPDATE t SET
	{setClause}
FROM {tableName} t
JOIN @data s ON t.{idField} = s.[{idField}]";

            PrineVo.DbSql.SqlMapper.Execute(this.Connection, updateStatement, new { data = dataTableCopy.AsTableValuedParameter("dbo." + tableName) },
                this.Transaction, CommandTimeout ?? 300);
        }
        /// <summary>
        /// Upserts through one MERGE statement: rows matched on idField are updated, and unmatched
        /// rows are inserted without the ID column.
        /// </summary>
        public void Merge(string tableName, string idField, DataTable table)
        {
            if (string.IsNullOrEmpty(tableName) || table == null)
            {
                return;
            }

            // When GetChanges returns null there are no added, modified or deleted rows, so
            // nothing is sent. When there are changes, every row in the copy is sent, not just the
            // changed ones.
            if (table.GetChanges() == null)
            {
                return;
            }

            // perform preUpdate
            if (OnPreUpdate != null)
            {
                try
                {
                    OnPreUpdate?.Invoke(table);
                }
                catch (Exception ex)
                {
                    log.Error("Error preupdate {0}", ex.Message);
                }
            }
            // get a list of columns in the target database table
            List<string> columns = this.GetColumnNames(this.Connection, tableName);

            // create a copy of the data being inserted
            DataTable dataTableCopy = table.Copy();

            // iterate through each of the columns in our copied dataTable, and remove those which are not in the target database table
            HashSet<string> removedColumns = new HashSet<string>();
            foreach (DataColumn column in dataTableCopy.Columns)
            {
                if (!columns.Contains(column.ColumnName))
                {
                    removedColumns.Add(column.ColumnName);
                }
            }
            foreach (string removedColumn in removedColumns)
            {
                dataTableCopy.Columns.Remove(removedColumn);
            }

            // generate update and insert commands from a merge sql statement
            if (columns.Contains("ID"))
            {
                columns.Remove("ID");
            }

            // create the update SET clause based on our columns
            String setClause = String.Join(",", columns.Select(f => "t.[" + f + "] = s.[" + f + "]"));
            // For example, columns [Code, Name] give the insert list "[Code],[Name]" and the
            // values "s.[Code],s.[Name]".
            String fieldList = String.Join(",", columns.Select(f => "s.[" + f + "]")); //insert value
            String colValue = String.Join(",", columns.Select(f => "[" + f + "]")); // insert value
            
            // A MERGE statement must end with a semicolon, so the trailing one is required.
            string mergeStatement = @$"
MERGE INTO {tableName} AS t
USING (SELECT * FROM @data) AS s
ON
(
	t.[{idField}] = s.[{idField}]
)
WHEN MATCHED THEN UPDATE SET
	{setClause}

WHEN NOT MATCHED BY TARGET THEN INSERT
(
	{colValue}
)
VALUES
(
{fieldList}
);";
            // Like Insert, this needs the table type dbo.<tableName> to exist.
            PrineVo.DbSql.SqlMapper.Execute(this.Connection, mergeStatement, new { data = dataTableCopy.AsTableValuedParameter("dbo." + tableName) },
                this.Transaction, CommandTimeout ?? 300);
        }

        // retrieves the column names of a table
        private List<string> GetColumnNames(SqlConnection con, string table)
        {
            // Matches on table name only, so a same-named table in another schema adds its columns
            // to the list as well.
            string sql = @"SELECT COLUMN_NAME
FROM INFORMATION_SCHEMA.COLUMNS
WHERE TABLE_NAME = @table";
            // The query runs inside the current transaction, because SqlClient refuses a command
            // on a connection with a pending transaction unless the command carries that
            // transaction.
            return con.Query<string>(sql, new { table }, transaction: this.Transaction).ToList();
        }

        /// <summary>
        /// Creates a table type dbo.&lt;tableName&gt; that copies the columns of the table, only
        /// when the type does not exist yet. Later schema changes are not applied
        /// to an existing type.
        /// </summary>
        public void CreateTableType(string tableName)
        {
            // Apostrophes are doubled so the name stays inside the string literals of the
            // generated script.
            string quotedName = tableName == null ? null : tableName.Replace("'", "''");
            // For each dbo column, in ordinal order, the script appends a line such as "[Name]
            // [nvarchar](50) NOT NULL", using (max) for length -1 and "(18, 2)"-style precision
            // and scale for decimals. stuff then replaces the leading comma with "CREATE TYPE
            // [dbo].[T] AS TABLE(" and a closing parenthesis is appended.
            string sql0 = @$" 
declare
    @tablename nvarchar(100)='{quotedName}',
    @schemaname nvarchar(50)='dbo',
    @sql nvarchar(max)=N'';
if TYPE_ID(N'[dbo].[{quotedName}]') is null
BEGIN
select @sql += N',' + NCHAR(13) + NCHAR(10) + NCHAR(9) + N'[' + c.COLUMN_NAME + N'] [' + DATA_TYPE + N']'
    + case when c.CHARACTER_MAXIMUM_LENGTH is not null then N'(' + case c.CHARACTER_MAXIMUM_LENGTH 
		when -1 then 'max' else cast(c.CHARACTER_MAXIMUM_LENGTH as nvarchar(10)) end + N')' else N'' end
    + case when c.DATA_TYPE in (N'numeric', N'decimal') then N'('+CAST(NUMERIC_PRECISION as nvarchar(10))+N', '+
		CAST(NUMERIC_SCALE as nvarchar(10))+N')' else N'' end
    + case when c.is_nullable <> N'NO' then N' NULL' else N' NOT NULL'end
from INFORMATION_SCHEMA.COLUMNS c
where TABLE_NAME = @tablename AND TABLE_SCHEMA = @schemaname
order by ORDINAL_POSITION;

set @sql = stuff(@sql, 1, 1, N'CREATE TYPE [' + @schemaname + N'].[' + @tablename + N'] AS TABLE(')
    + nchar(13) + nchar(10) + ')' ;

exec sp_executesql @sql;
END";

            // Runs as plain text with no parameters. When TYPE_ID finds the type, the batch does
            // nothing.
            ExecNonQuery(sql0);
        }

        /// <summary>
        /// Returns true when at least one row has the given id. The id value is always sent as an
        /// nvarchar parameter.
        /// </summary>
        public bool IsExists(string tableName, string idField, string idValue)
        {
            // Both names are escaped and bracketed, so they are treated as single identifiers.
            string sql0 = $"select 1 from [{EscapeIdentifier(tableName)}] where [{EscapeIdentifier(idField)}] = @idValue";
            using (SqlCommand cmd = Add_NewCommand(sql0, CommandType.Text, "@idValue", SqlDbType.NVarChar, idValue))
            {
                var result = cmd.ExecuteScalar();
                // ExecuteScalar returns null when no row matches, so a missing id gives false.
                bool exists = result != null && "1".Equals(result.ToString());
                return exists;
            }
        }

        /// <summary>
        /// Doubles every closing bracket so the name cannot end a [..] identifier early. For
        /// example, a]b becomes a]]b.
        /// </summary>
        private static string EscapeIdentifier(string name)
        {
            return name == null ? null : name.Replace("]", "]]");
        }

        /// <summary>
        /// Turns a value into SQL literal text for the IN lists built in GetExistsIds.
        /// </summary>
        private static string ToSqlLiteral(object value)
        {
            if (value == null || value == DBNull.Value)
                return "NULL";
            // Numbers use the invariant culture, so 1.5 is written as 1.5 whatever the current
            // culture. Any other type is quoted, with apostrophes doubled; for example, it's
            // becomes 'it''s'. Null and DBNull become NULL.
            switch (Type.GetTypeCode(value.GetType()))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
                default:
                    return "'" + value.ToString().Replace("'", "''") + "'";
            }
        }

        /// <summary>
        /// Returns, as strings, the id values from the data that already exist in the table, using
        /// one IN query per call.
        /// </summary>
        private List<string> GetExistsIds(ColumnMeta column, string tableName, string idField, DataTable table)
        {
            List<object> ids = DataUtil.GetColumnValues(table, idField);
            // With no ids the method returns an empty list and no query is sent.
            if (ids == null || ids.Count <= 0)
            {
                return new List<string>();
            }
            DataTable dataTable = null;
            if (column.IsStringType())
            {
                // For string-typed id columns every value is quoted and apostrophes are doubled,
                // so a value such as 42 is sent as '42'.
                string clause = string.Join(",", ids.Select(c => "'" + (c == null ? null : c.ToString().Replace("'", "''")) + "'").ToList());
                string sql0 = $"select [{EscapeIdentifier(idField)}] from [{EscapeIdentifier(tableName)}] where [{EscapeIdentifier(idField)}] in ({clause})";
                dataTable = this.ReadTable(sql0);
            }
            else
            {
                // For other id types, numbers go in as bare numbers and other values are quoted by
                // ToSqlLiteral.
                string clause = string.Join(",", ids.Select(ToSqlLiteral).ToList());
                string sql0 = $"select [{EscapeIdentifier(idField)}] from [{EscapeIdentifier(tableName)}] where [{EscapeIdentifier(idField)}] in ({clause})";
                dataTable = ReadTable(sql0);
            }
            // The ids are turned into strings so that ExecUpdate can compare them with
            // dataRow[idField].ToString().
            return DataUtil.GetColumnValues(dataTable, idField).Select(v => $"{v}" ?? "").ToList();
        }

        /// <summary>
        /// Writes the table's pending changes one row at a time. Deleted rows are deleted, rows
        /// that already exist are updated, and other rows are inserted. Returns the names of the
        /// changed columns, collected over all rows, so a name can appear more than once.
        /// </summary>
        public List<string> ExecUpdate(string tableName, string idField, DataTable table)
        {
            if (OnPreUpdate != null)
            {
                try
                {
                    OnPreUpdate?.Invoke(table);
                }
                catch (Exception ex)
                {
                    log.Error("Error while preUpdate error: {0}", ex);
                }

            }
            Dictionary<string, ColumnMeta> columns = ColumnProvider.GetColumns(tableName);
            // Takes the column metadata by idField, so idField must be one of the columns
            // ColumnProvider returns for the table.
            bool isIdentity = columns[idField].IsIdentity();
            bool modified = false;
            // Existing ids are looked up once, before the loop, so deciding whether a row exists
            // costs no extra query per row.
            List<string> exists = GetExistsIds(columns[idField], tableName, idField, table);
            List<string> changed = new List<string>();
            foreach (DataRow dataRow in table.Rows)
            {
                // Deletes use the Original version of the id, because the Current version of a
                // deleted row cannot be read.
                if (dataRow.RowState == DataRowState.Deleted || dataRow.RowState == DataRowState.Detached)
                {
                    string sql1 = "delete from " + tableName + " where " + idField + " = @ID";
                    using (SqlCommand cmd = NewCommand(sql1, CommandType.Text))
                    {
                        cmd.Parameters.AddWithValue("@ID", dataRow[idField, DataRowVersion.Original]);
                        cmd.ExecuteNonQuery();
                    }
                    modified = true;
                }
                else
                {
                    bool hasUpdate = false;

                    List<string> names = new List<string>();
                    // A modified row contributes only the columns whose Current value differs from
                    // the Original one. An added row contributes every column.
                    if (dataRow.RowState != DataRowState.Added)
                    {
                        foreach (var name in columns.Keys)
                        {
                            // object.Equals also compares DBNull and boxed values correctly. For
                            // example, Name changed from "A" to "B" adds Name, while an untouched
                            // Qty of 5 does not.
                            if (!object.Equals(dataRow[name, DataRowVersion.Current], dataRow[name, DataRowVersion.Original]))
                            {
                                names.Add(name);
                            }
                        }
                        // Rows with no changed column are skipped and do not count as modified.
                        if (names.Count <= 0)
                        {
                            continue;
                        }
                        // A modified row whose id is not in the database falls through to the
                        // insert branch with only its changed columns.
                        hasUpdate = exists.Contains(dataRow[idField].ToString());
                    }
                    else names.AddRange(columns.Keys);

                    modified = true;
                    // The whole list of names for this row is appended, so the result can contain
                    // duplicates when more than one row changed the same column.
                    changed.AddRange(names);

                    if (hasUpdate)
                    {
                        // The id is left out of the SET list and used in WHERE. For example, a
                        // changed Name on row Id 7 gives "update T set Name=@Name where Id = @Id".
                        Func<string, string> func = c => c + "=@" + c;
                        var newColumns = names.Where(c => !idField.Equals(c));
                        string columns0 = string.Join(",", newColumns.Select(func));
                        string text1 = "update " + tableName + " set " + columns0 + " where " + idField + " = @" + idField;
                        using (SqlCommand dbCommand = NewCommand(text1, CommandType.Text))
                        {
                            foreach (var column in newColumns)
                            {
                                dbCommand.Parameters.AddWithValue("@" + column, dataRow[column]);
                            }
                            dbCommand.Parameters.AddWithValue("@" + idField, dataRow[idField]);
                            dbCommand.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        // An identity id is left out of the insert so the database generates it.
                        // Otherwise the id is inserted like any other column.
                        List<string> insColumns = isIdentity ? names.Where(c => !c.Equals(idField)).ToList() : names.ToList();
                        string columns1 = string.Join(",", insColumns);
                        string names0 = string.Join(",", insColumns.Select(c => "@" + c).ToList());
                        string text3 = "insert into " + tableName + "(" + columns1 + ") values(" + names0 + ")";
                        using (SqlCommand dbCommand2 = NewCommand(text3, CommandType.Text))
                        {
                            foreach (var column in insColumns)
                            {
                                dbCommand2.Parameters.AddWithValue("@" + column, dataRow[column]);
                            }
                            dbCommand2.ExecuteNonQuery();
                        }
                    }
                }
            }
            // Listeners get the table's pending changes. The method never accepts changes, so row
            // states are still as they were when the method was called.
            if (modified && OnTableUpdated != null)
            {
                OnTableUpdated?.Invoke(Token, "select * from " + tableName, table.GetChanges());
            }
            return changed;
        }
        /// <summary>
        /// Update data to table from select query, the query must return all the fields (except IDENTITY) in it
        /// </summary>
        /// <param name="query"></param>
        /// <param name="table"></param>
        /// <param name="args"></param>

        public void UpdateTable(string query, DataTable table, params Object[] args)
        {
            // A null table or empty query makes the call a no-op.
            if (string.IsNullOrEmpty(query) || table == null)
            {
                return;
            }
            if (OnPreUpdate != null)
            {
                try
                {
                    OnPreUpdate?.Invoke(table);
                }
                catch (Exception ex)
                {
                    log.Error("Error while preUpdate {0}, {1}, error: {2}", query, args, ex);
                }
            }
            // Leading spaces are trimmed before the select check. Anything else is asked for as a
            // procedure and may still be switched to Text by Add_NewCommand.
            CommandType type = query.ToLower().Trim().StartsWith("select") ? CommandType.Text : CommandType.StoredProcedure;
            using (SqlCommand cmd = Add_NewCommand(query, type, args))
            {
                try
                {
                    SqlDataAdapter dAdapter = new SqlDataAdapter(cmd);
                    // The command builder derives INSERT, UPDATE and DELETE commands from the
                    // select's metadata. SqlCommandBuilder needs the result to include a primary
                    // key or unique column to build them.
                    SqlCommandBuilder cBuilder0 = new SqlCommandBuilder(dAdapter);
                    // This must run before dAdapter.Update, which accepts each row's changes by
                    // default, after which GetChanges would return null.
                    if (OnTableUpdated != null)
                    {
                        OnTableUpdated?.Invoke(Token, query, table.GetChanges());
                    }
                    dAdapter.Update(table);
                }
                catch (Exception ex)
                {
                    log.Error("Error while update {0}, {1}, error: {2}", query, args, ex);
                    var exception = ex as SqlException;
                    // Error 2627 is the SQL Server violation of a primary key or unique
                    // constraint. It surfaces as an ArgumentException carrying the localized "data
                    // exists" message.
                    if (exception != null && exception.Number == 2627)
                    {
                        log.Error("Error updatetable {0}", ex.Message);
                        throw new ArgumentException(Msg.MsgDataExist ?? "");
                    }
                    else throw ex;
                }
            }
        }
        /// <summary>
        /// Update voucher to software, all validate must by pass command timeout or event
        /// </summary>
        /// <param name="query"></param>
        /// <param name="table"></param>
        /// <param name="args"></param>

        public void UpdateVoucher(string query, DataTable table, params Object[] args)
        {
            // Works like UpdateTable, but applies a 300-second timeout unless CommandTimeout is
            // set, and lets only SqlException code 2627 turn into the "data exists" message.
            if (string.IsNullOrEmpty(query) || table == null)
            {
                return;
            }
            if (OnPreUpdate != null)
            {
                try
                {
                    OnPreUpdate?.Invoke(table);
                }
                catch (Exception ex)
                {
                    log.Error("Error preupdate {0}", ex.Message);
                }
            }
            CommandType type = query.ToLower().Trim().StartsWith("select") ? CommandType.Text : CommandType.StoredProcedure;
            using (SqlCommand cmd = Add_NewCommand(query, type, args))
            {
                try
                {
                    // This runs after Add_NewCommand, so it overwrites the timeout that the
                    // builder applied, with 300 seconds as the fallback.
                    cmd.CommandTimeout = CommandTimeout ?? 300;
                    SqlDataAdapter dAdapter = new SqlDataAdapter(cmd);
                    if (OnTableUpdated != null)
                    {
                        OnTableUpdated?.Invoke(Token, query, table.GetChanges());
                    }
                    SqlCommandBuilder cBuilder0 = new SqlCommandBuilder(dAdapter);
                    var updateCmd = cBuilder0.GetUpdateCommand();
                    dAdapter.Update(table);
                }
                catch (SqlException err)
                {
                    // Error 2627 is the SQL Server violation of a primary key or unique
                    // constraint.
                    if (err.Number == 2627)
                    {
                        log.Error("Error updatecoucher {0}", err.Message);
                        throw new ArgumentException(Msg.MsgDataExist ?? "");
                    }
                    throw;
                }
                catch (Exception ex)
                {
                    log.Error("Error updatevoucher {0}", ex.Message);
                    throw;
                }
            }
        }
        /// <summary>
        /// Opens a transaction on the shared connection and stamps Token, which is then passed to
        /// the events until Commit or Rollback.
        /// </summary>
        public SqlTransaction BeginTransaction()
        {
            EnsureOpen();
            // Any transaction that is still open is rolled back first, which also raises
            // OnRollback. Calling this method twice therefore discards the work done since the
            // first call.
            Rollback();
            _trans = _conn.BeginTransaction();
            // The token is the start time in milliseconds, so two transactions started within the
            // same millisecond get the same token.
            Token = currentTimeMillis();
            return Transaction;
        }

        /// <summary>
        /// A no-op when no transaction is open. After a commit, OnCommit gets the token of the
        /// finished transaction and Token goes back to 0.
        /// </summary>
        public void Commit()
        {
            if (_trans != null)
            {
                _trans.Commit();
                _trans = null;
                // _trans is already null here, so a handler that runs more commands on this
                // executor runs them outside the committed transaction.
                OnCommit?.Invoke(Token);
                Token = 0;
            }
        }
        /// <summary>
        /// A no-op when no transaction is open. After a rollback, OnRollback gets the token of the
        /// transaction before Token goes back to 0.
        /// </summary>
        public void Rollback()
        {
            if (_trans != null)
            {
                _trans.Rollback();
                _trans = null;
                OnRollback?.Invoke(Token);
                Token = 0;
            }
        }
        /// <summary>
        /// Executes a query against Dapper
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql">A dapper-compatible sql</param>
        /// <param name="args">sql parameters</param>
        /// <returns></returns>
        public T QueryFirst<T>(string sql, params Object[] args)
        {
            // Arguments follow ToParameters, so a single anonymous object acts as a Dapper
            // parameter template.
            DynamicParameters para = DbExecutor.ToParameters(args);
            // Returns default(T) when the query yields no rows, and maps only the first row
            // otherwise. This does not call EnsureOpen and ignores CommandTimeout.
            return _conn.QueryFirstOrDefault<T>(sql, para, _trans, null, CommandType.Text);
        }
        /// <summary>
        /// Calls the procedure through Dapper. Query is buffered by default, so all rows are read
        /// before the method returns.
        /// </summary>
        public IEnumerable<T> ProcQuery<T>(string sql, params Object[] args)
        {
            DynamicParameters para = DbExecutor.ToParameters(args);
            return _conn.Query<T>(sql, para, _trans, commandType: CommandType.StoredProcedure);
        }
        /// <summary>
        /// Dispose managed resources
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize tells the garbage collector not to run a finalizer for this object,
            // since the resources are already released.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Execute dispose code
        /// </summary>
        /// <param name="disposing">Whether is disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // If disposed, skip
            if (!_disposed)
            {
                // When disposing
                if (disposing)
                {
                    if (_conn != null)
                    {
                        // A transaction left open is rolled back, raising OnRollback, before the
                        // connection is disposed. A second Dispose does nothing because _disposed
                        // is already set.
                        this.Rollback();
                        _conn.Dispose();
                        _conn = null;
                    }

                }
                // Set disposed to true
                _disposed = true;
            }
        }

    }
}
