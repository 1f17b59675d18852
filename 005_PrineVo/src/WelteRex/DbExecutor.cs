/*
 * Wraps one open SQL Server connection and an optional transaction, and turns a flat argument list
 * (name/value pairs, name/SqlDbType/value triples, SqlParameter objects, or a single List<object>
 * holding them) into commands that carry the open transaction and timeout. Read methods return
 * whole DataTables or stream rows in batches. Save methods write a DataTable through a
 * table-valued parameter, through ordered batched statements (StatementBatch) or through a
 * SqlDataAdapter with a command builder. BeginTransaction, Commit and Rollback manage the Token
 * passed to the shared static events. Dispose rolls back whatever is still open and then closes
 * the connection.
 */
using PrineVo;
using PrineVo.DbSql;
using static PrineVo.I18n;
using Dapper;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;


namespace WelteRex
{
    public class DbExecutor : IDisposable
    {
        /// <summary>
        /// Milliseconds since the Unix epoch in UTC, from the Jan1st1970 field; for example, 1.5
        /// seconds past the epoch gives 1500. BeginTransaction stores this value as the Token that
        /// event handlers use to group operations.
        /// </summary>
        public static long currentTimeMillis() => (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;

        /// <summary>
        /// Ordered writer for one DataTable save. All DELETEs, INSERTs and UPDATEs are
        /// appended in the original DataRow order so parent/child constraints survive even
        /// when a new parent and new children are saved in the same table transaction.
        /// </summary>
        private sealed class StatementBatch
        {
            /// <summary>
            /// Upper bound on parameters in one pending batch. AddInsert and EnsureRoom flush first
            /// when the next row or statement would pass it.
            /// </summary>
            private const int MaxParameters = 2000;
            /// <summary>
            /// Upper bound on closed statements in one batch. A multi-row INSERT counts as a single
            /// statement and is counted only when CloseInsert ends it.
            /// </summary>
            private const int MaxStatements = 200;
            /// <summary>
            /// Rows allowed in one INSERT ... VALUES list, matching SQL Server's limit of 1000 row
            /// value expressions. The next row starts a new INSERT statement.
            /// </summary>
            private const int MaxInsertRows = 1000;

            /// <summary>
            /// Owning executor. Flush builds its command through it, so each batch runs on the
            /// executor's connection, transaction and timeout.
            /// </summary>
            private readonly DbExecutor db;
            /// <summary>
            /// Pending SQL text for the current batch. Placeholder names come from
            /// parameters.Count, so Flush clears this text and the parameter list together.
            /// </summary>
            private readonly StringBuilder sql = new StringBuilder();
            private readonly List<SqlParameter> parameters = new List<SqlParameter>();
            /// <summary>
            /// statements counts the closed statements in the current batch and is reset by Flush.
            /// inserts, updates and deletes are running totals for the whole save and are only used
            /// for logging.
            /// </summary>
            private int statements, inserts, updates, deletes;

            /// <summary>
            /// Header of the INSERT statement that is still open, or null when none is open. A row
            /// joins the open INSERT only when its header string is identical.
            /// </summary>
            private string insertHeader;
            private int insertRows;

            /// <summary>
            /// Counts rows rather than SQL statements, because each inserted row adds one even when
            /// several rows share one INSERT.
            /// </summary>
            public int TotalStatements => inserts + updates + deletes;
            /// <summary>
            /// Batches and WriteMs accumulate across flushes. ExecUpdate reads them for its timing
            /// log line.
            /// </summary>
            public int Batches { get; private set; }
            public long WriteMs { get; private set; }
            public string Summary => $"insert {inserts}, update {updates}, delete {deletes}";

            public StatementBatch(DbExecutor db) => this.db = db;

            /// <summary>
            /// Appends an UPDATE or DELETE whose template holds {0}, {1}, ... placeholders; each is
            /// replaced by a generated parameter name. Any template that does not begin with
            /// "update" is counted as a delete.
            /// </summary>
            public void Add(string template, object[] statementValues, ColumnMeta[] metas)
            {
                if (template.StartsWith("update", StringComparison.OrdinalIgnoreCase)) updates++;
                else deletes++;

                // Ending an open INSERT first keeps row order. A DELETE or UPDATE for a later row
                // is written after the INSERT that holds the earlier rows.
                CloseInsert();
                // Flushes only when something is already pending and either the parameter cap
                // would be passed or the statement cap is reached.
                EnsureRoom(statementValues.Length);

                // For example, with four parameters already pending, the template "update T set
                // A={0} where ID = {1}" becomes "update T set A=@p4 where ID = @p5".
                object[] names = AddParameters(statementValues, metas);
                // The @@ERROR guard ends the batch when the preceding statement raised an error,
                // so the statements after it in the same batch are not run.
                sql.AppendFormat(template, names).Append(";\nIF @@ERROR <> 0 RETURN;\n");
                statements++;
            }

            /// <summary>
            /// Consecutive rows for the same table and the same column list share one INSERT ...
            /// VALUES statement. A different column list, such as a modified row written with only
            /// its changed columns, starts a new statement.
            /// </summary>
            public void AddInsert(string tableName, IList<string> columns, object[] rowValues, ColumnMeta[] metas)
            {
                inserts++;
                // The column order is part of the header, so the same columns in a different order
                // also start a new INSERT.
                string header = "insert into " + tableName + "(" + string.Join(",", columns) + ") values";
                // Closes the open INSERT when the header changes or the open INSERT already holds
                // 1000 rows.
                if (insertHeader != header || insertRows >= MaxInsertRows) CloseInsert();

                // 2100 is SQL Server's hard cap; 2000 keeps a margin for safety.
                if (parameters.Count + rowValues.Length > MaxParameters ||
                    (insertHeader == null && statements >= MaxStatements))
                    Flush();

                // Parameters are registered before the text is written so that their names follow
                // on from the previous row's names.
                object[] names = AddParameters(rowValues, metas);
                // The first row writes the header, and each later row adds a comma. For example,
                // three rows of columns A and B give "insert into T(A,B) values (@p0,@p1),
                // (@p2,@p3), (@p4,@p5)".
                if (insertHeader == null)
                {
                    insertHeader = header;
                    sql.Append(header).Append("\n(");
                }
                else
                    sql.Append(",\n(");

                sql.Append(string.Join(",", names)).Append(")");
                insertRows++;
            }

            /// <summary>
            /// Ends the open INSERT with the same error guard and counts it as one statement. It
            /// does nothing when no INSERT is open.
            /// </summary>
            private void CloseInsert()
            {
                if (insertHeader == null) return;
                sql.Append(";\nIF @@ERROR <> 0 RETURN;\n");
                statements++;
                insertHeader = null;
                insertRows = 0;
            }

            private void EnsureRoom(int count)
            {
                if (statements > 0 && (parameters.Count + count > MaxParameters || statements >= MaxStatements))
                    Flush();
            }

            private object[] AddParameters(object[] values, ColumnMeta[] metas)
            {
                object[] names = new object[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    string parameterName = "@p" + parameters.Count;
                    names[i] = parameterName;
                    parameters.Add(metas[i] != null
                        ? metas[i].CreateParameter(parameterName, values[i])
                        : new SqlParameter(parameterName, values[i] ?? DBNull.Value));
                }
                return names;
            }

            /// <summary>
            /// Sends all pending text as one command. ExecUpdate calls it once at the end, and the
            /// Add methods call it when a cap is hit. It does nothing when no statement is pending.
            /// </summary>
            public void Flush()
            {
                CloseInsert();
                if (statements == 0) return;

                Stopwatch sw = Stopwatch.StartNew();
                using (SqlCommand cmd = db.NewCommand(sql.ToString(), CommandType.Text))
                {
                    // A positive timeout is lengthened with the batch size; 0 means no limit and
                    // is left as it is. For example, a 30 s base with 2000 parameters and 50
                    // statements gives 30 + 200 + 50 = 280 s.
                    if (cmd.CommandTimeout > 0) cmd.CommandTimeout += parameters.Count / 10 + statements;
                    cmd.Parameters.AddRange(parameters.ToArray());
                    cmd.ExecuteNonQuery();
                }
                WriteMs += sw.ElapsedMilliseconds;
                Batches++;

                // The buffers are reset only after a successful run. If ExecuteNonQuery throws,
                // the exception goes back to ExecUpdate with the batch still pending.
                sql.Clear();
                parameters.Clear();
                statements = 0;
            }
        }

        protected string _connString = null;
        /// <summary>
        /// The connection is opened by Connect and replaced by EnsureOpen when it is closed or
        /// broken.
        /// </summary>
        protected SqlConnection _conn = null;
        /// <summary>
        /// Set by BeginTransaction and cleared by Commit or Rollback. Every command builder in this
        /// class assigns it to new commands.
        /// </summary>
        protected SqlTransaction _trans = null;
        /// <summary>
        /// Nonzero while a transaction begun here is open, and 0 after commit or rollback. It is
        /// passed to each static event.
        /// </summary>
        public long Token;

        public SqlTransaction Transaction { get { return _trans; } }
        public SqlConnection Connection => _conn;
        /// <summary>Per-command timeout in seconds. null = provider default (30s).</summary>
        public int? CommandTimeout { get; set; }

        /// <summary>
        /// Optional caller cancellation; commands created while it can be cancelled are
        /// cancelled when it fires.
        /// </summary>
        public CancellationToken CommandCancellation { get; set; }

        /// <summary>
        /// Both constructors open the connection at once, so a connection failure is thrown from
        /// the constructor.
        /// </summary>
        public DbExecutor()
        {
            _connString = DbConfig.ConnectionString;
            Connect();
        }

        /// <summary>
        /// A null or empty string falls back to the configured connection string.
        /// </summary>
        public DbExecutor(string connString)
        {
            _connString = string.IsNullOrEmpty(connString) ? DbConfig.ConnectionString : connString;
            Connect();
        }

        /// <summary>
        /// Creates and opens a new connection object and stores it in _conn.
        /// </summary>
        protected void Connect()
        {
            _conn = new SqlConnection(_connString);
            _conn.Open();
        }

        private void EnsureOpen()
        {
            if (_conn == null || _conn.State == ConnectionState.Broken || _conn.State == ConnectionState.Closed)
            {
                Connect();
            }
        }

        /// <summary>
        /// Shared command builder for most methods. It ensures the connection is open, binds the
        /// transaction and timeout, may turn a procedure request into text, adds the parsed
        /// arguments and links the command to CommandCancellation.
        /// </summary>
        private SqlCommand Add_NewCommand(string qry, CommandType type, params object[] parameters)
        {
            EnsureOpen();
            SqlCommand cmd = new SqlCommand(qry, _conn);
            if (_trans != null) cmd.Transaction = _trans;
            if (CommandTimeout.HasValue) cmd.CommandTimeout = CommandTimeout.Value;
            if (type == CommandType.StoredProcedure)
            {
                string s = qry.ToLower();
                // Text is forced when a procedure name contains a space or starts with select,
                // update or delete, so ad-hoc SQL can go through the procedure methods. Leading
                // whitespace is not trimmed before the check. A name such as Delete_SaleInvoiceTemp
                // (the six-letter word and '_') stays a procedure, so its parameters reach it.
                if (s.Contains(" ") || ((s.StartsWith("select") || s.StartsWith("update") || s.StartsWith("delete")) && !(s.Length > 6 && s[6] == '_')))
                {
                    // For example, "updateStock" and "select * from T" become text, while
                    // "update_stock" is still run as a procedure.
                    type = CommandType.Text;
                }
            }
            cmd.CommandType = type;
            // Argument parsing happens after the command type is decided. A malformed argument
            // list throws ArgumentException from here.
            ToSqlParameters(p => cmd.Parameters.Add(p), parameters);
            AttachCancellation(cmd);
            return cmd;
        }

        /// <summary>
        /// Does nothing for a token that cannot be cancelled, such as the default. If the token is
        /// already cancelled, the command is disposed and OperationCanceledException is thrown
        /// before it runs. Otherwise cancelling the token calls Cancel on the command.
        /// </summary>
        private void AttachCancellation(SqlCommand cmd)
        {
            CancellationToken cancellationToken = CommandCancellation;
            if (!cancellationToken.CanBeCanceled)
                return;

            if (cancellationToken.IsCancellationRequested)
            {
                cmd.Dispose();
                cancellationToken.ThrowIfCancellationRequested();
            }
            CancellationTokenRegistration registration = cancellationToken.Register(() =>
            {
                // Cancel can race with the command finishing, so a failure is only logged at debug
                // level.
                try { cmd.Cancel(); }
                catch (Exception ex) { log.Debug("SqlCommand.Cancel failed: {0}", ex.Message); }
            });
            // Disposing the command removes the token registration, so the token does not keep a
            // disposed command alive.
            cmd.Disposed += (s, e) => registration.Dispose();
        }

        /// <summary>
        /// Like Add_NewCommand, but without arguments or cancellation, and without the '_'
        /// exception in the procedure-name check. In this file it is called only by
        /// StatementBatch.Flush, with CommandType.Text.
        /// </summary>
        private SqlCommand NewCommand(string qry, CommandType type)
        {
            EnsureOpen();
            SqlCommand cmd = new SqlCommand(qry, _conn);
            if (_trans != null) cmd.Transaction = _trans;
            if (CommandTimeout.HasValue) cmd.CommandTimeout = CommandTimeout.Value;
            if (type == CommandType.StoredProcedure)
            {
                string s = qry.ToLower();
                if (s.Contains(" ") || s.StartsWith("select") || s.StartsWith("update") || s.StartsWith("delete"))
                {
                    type = CommandType.Text;
                }
            }
            cmd.CommandType = type;
            return cmd;
        }

        public static Dictionary<string, object> ToParamMap(params object[] parameters)
        {
            var map = new Dictionary<string, object>();
            object[] os = parameters[0] is List<object> ? ((List<object>)parameters[0]).ToArray() : parameters;
            for (int i = 0; i < os.Length; i++)
            {
                if (os[i] is string && i < os.Length - 1)
                {
                    if (os[i + 1] is SqlDbType)
                    {
                        string pn = os[i] as string;
                        SqlDbType type = (SqlDbType)os[++i];
                        // A repeated name in pair or triple form overwrites the earlier value. A
                        // SqlParameter whose name is already present makes Dictionary.Add throw.
                        map[pn] = os[++i];
                    }
                    else
                    {
                        string pn = os[i] as string;
                        map[pn] = os[++i];
                    }
                }
                else if (os[i] is SqlParameter p)
                {
                    map.Add(p.ParameterName, p.Value);
                }
            }
            return map;
        }

        /// <summary>
        /// Builds Dapper parameters. With no arguments the result is empty. A single argument is
        /// used as Dapper's template object, whose properties become parameters. Two or more
        /// arguments are parsed as pairs, triples or SqlParameter objects.
        /// </summary>
        public static DynamicParameters ToParameters(params object[] parameters)
        {
            if (parameters.Length == 0)
            {
                return new DynamicParameters(new { });
            }
            else if (parameters.Length == 1)
            {
                return new DynamicParameters(parameters[0]);
            }
            else
            {
                DynamicParameters dps = new DynamicParameters(new { });
                object[] os = parameters[0] is List<object> ? ((List<object>)parameters[0]).ToArray() : parameters;
                for (int i = 0; i < os.Length; i++)
                {
                    if (os[i] is string && i < os.Length - 1)
                    {
                        if (os[i + 1] is SqlDbType)
                        {
                            string pn = os[i] as string;
                            SqlDbType type = (SqlDbType)os[++i];
                            object val = os[++i];
                            // A SqlParameter is built only to translate the SqlDbType into the
                            // DbType that Dapper's Add accepts.
                            SqlParameter p = new SqlParameter(pn, type) { Value = val };
                            dps.Add(p.ParameterName, p.Value, p.DbType);
                        }
                        else
                        {
                            string pn = os[i] as string;
                            object val = os[++i];
                            dps.Add(pn, val);
                        }
                    }
                    else if (os[i] is SqlParameter p)
                    {
                        dps.Add(p.ParameterName, p.Value);
                    }
                }
                return dps;
            }
        }

        public static void ToSqlParameters(Action<SqlParameter> consumer, params object[] parameters)
        {
            if (parameters.Length == 0) return;
            // When the first argument is a List<object>, its contents replace the whole argument
            // list, and any arguments after it are ignored.
            object[] os = (parameters.Length > 0 && parameters[0] is List<object>) ? ((List<object>)parameters[0]).ToArray() : parameters;
            for (int i = 0; i < os.Length; i++)
            {
                if (os[i] is string && i < os.Length - 1)
                {
                    SqlParameter p;
                    if (os[i + 1] is SqlDbType)
                    {
                        p = new SqlParameter((string)os[i], (SqlDbType)os[++i], 0);
                        p.Value = os[++i];
                    }
                    else
                    {
                        p = new SqlParameter();
                        p.ParameterName = os[i] as string;
                        p.Value = os[++i];
                    }
                    consumer(p);
                }
                else if (os[i] is SqlParameter)
                {
                    consumer((SqlParameter)os[i]);
                }
                else throw new ArgumentException("Invalid number or type of arguments supplied");
            }
        }

        /// <summary>
        /// Variant of Add_NewCommand for a single output parameter. The name-led argument whose
        /// name matches paramOut becomes an output parameter. SqlParameter objects passed directly
        /// are added unchanged. This builder does not attach CancellationCommand.
        /// </summary>
        private SqlCommand Add_NewCommand_OutParam(string qry, string paramOut, CommandType type, params object[] parameters)
        {
            EnsureOpen();
            SqlCommand cmd = new SqlCommand(qry, _conn);
            if (_trans != null) cmd.Transaction = _trans;
            if (CommandTimeout.HasValue) cmd.CommandTimeout = CommandTimeout.Value;
            if (type == CommandType.StoredProcedure)
            {
                string s = qry.ToLower();
                if (s.Contains(" ") || s.StartsWith("select") || s.StartsWith("update") || s.StartsWith("delete"))
                {
                    type = CommandType.Text;
                }
            }
            cmd.CommandType = type;

            object[] os = (parameters.Count() > 0 && parameters[0] is List<object>) ? ((List<object>)parameters[0]).ToArray() : parameters;
            for (int i = 0; i < os.Length; i++)
            {
                if (os[i] is string && i < os.Length - 1)
                {
                    SqlParameter p;
                    if (os[i + 1] is SqlDbType)
                    {
                        p = new SqlParameter((string)os[i], (SqlDbType)os[++i], 0);
                        p.Value = os[++i];
                    }
                    else
                    {
                        p = new SqlParameter();
                        p.ParameterName = os[i] as string;
                        p.Value = os[++i];
                    }
                    if (PrineVo.StringUtils.IsEqual(p.ParameterName, paramOut))
                    {
                        // Size -1 means max length, so an output string of any length is returned
                        // in full.
                        p.Size = -1;
                        p.Direction = ParameterDirection.Output;
                    }
                    cmd.Parameters.Add(p);
                }
                else if (os[i] is SqlParameter)
                {
                    cmd.Parameters.Add((SqlParameter)os[i]);
                }
                else throw new ArgumentException("Invalid number or type of arguments supplied");
            }
            return cmd;
        }

        public static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        private static DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // +++++ table update event handler +++++
        public static event TableUpdatedEventHandler OnTableUpdated;
        /// <summary>
        /// Static events are shared by every DbExecutor instance. Handlers are told apart only by
        /// the Token they receive.
        /// </summary>
        public static event NonQueryExecutedEventHandler OnNonQueryExecuted;
        public static event TableCompletedEventHandler OnCommit;
        public static event TableCompletedEventHandler OnRollback;
        public static event PreUpdateEventHandler OnPreUpdate;

        #region Micro-ORM statements
        /// <summary>True once Dispose has run.</summary>
        public bool IsDisposed => _disposed;

        /// <summary>Executed with the current transaction (if any). params is anonymous object or DynamicParameters.</summary>
        public int Execute(string sql, object data = null)
        {
            // Runs through Dapper on Connection as it is, without EnsureOpen. The command timeout
            // argument is null, so the CommandTimeout property is not applied here.
            return Dapper.SqlMapper.Execute(Connection, sql, data, Transaction, null, CommandType.Text);
        }

        public int ProcExecute(string sql, object data)
        {
            return Dapper.SqlMapper.Execute(Connection, sql, data, Transaction, null, CommandType.StoredProcedure);
        }

        /// <summary>
        /// Fires OnNonQueryExecuted with the original qry string and the command parameters.
        /// </summary>
        public int ExecNonQuery(string qry, params object[] args)
        {
            // The event is raised only after ExecuteNonQuery succeeds. Handlers receive the query
            // text and the command's parameter collection.
            using (SqlCommand cmd = Add_NewCommand(qry, CommandType.Text, args))
            {
                int n = cmd.ExecuteNonQuery();
                if (OnNonQueryExecuted != null)
                {
                    OnNonQueryExecuted?.Invoke(Token, qry, cmd.Parameters);
                }
                return n;
            }
        }

        public int ExecProc_NonQuery(string proc, params object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(proc, CommandType.StoredProcedure, args))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The output value comes back as a string; a DBNull value converts to an empty string.
        /// ParamOut must match the name of a name-led argument, because only those are marked as
        /// output.
        /// </summary>
        public string ExecProc_NonQuery_PramOut(string proc, string ParamOut, params object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand_OutParam(proc, ParamOut, CommandType.StoredProcedure, args))
            {
                cmd.ExecuteNonQuery();
                return cmd.Parameters[ParamOut].Value.ToString();
            }
        }

        public object ExecQuery_Scalar(string qry, params object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(qry, CommandType.Text, args))
            {
                // ExecuteScalar returns the first column of the first row, or null when there are
                // no rows.
                return cmd.ExecuteScalar();
            }
        }

        public object ExecProc_Scalar(string qry, params object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(qry, CommandType.StoredProcedure, args))
            {
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>Non-null values of the first column — uses the current transaction when a save is in progress.</summary>
        public List<string> GetColValues(string sql)
        {
            // Runs inside the current transaction through ExecQuery_ReturnTable. Null and DBNull
            // values are skipped, and the others are converted with ToString, so a column holding
            // 1, NULL and 3 gives ["1", "3"].
            DataTable dt = ExecQuery_ReturnTable(sql);
            var ret = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                if (row[0] != null && row[0] != DBNull.Value)
                {
                    ret.Add(row[0].ToString());
                }
            }
            return ret;
        }

        public DataTable ExecQuery_ReturnTable(string strSQL, params object[] args)
        {
            // Loads the complete result set into memory through a data adapter. The connection is
            // already open, so it is left open afterwards.
            using (SqlCommand cmd = Add_NewCommand(strSQL, CommandType.Text, args))
            {
                DataTable dt = new DataTable();
                if (cmd.CommandType == CommandType.Text)
                {
                    var reader = new SqlDataAdapter(cmd);
                    reader.Fill(dt);
                }
                else
                {
                    SqlDataAdapter reader = new SqlDataAdapter();
                    reader.SelectCommand = cmd;
                    reader.Fill(dt);
                }
                return dt;
            }
        }

        /// <summary>
        /// Loads the result through a data reader into a DataTable. Any failure is logged with the
        /// SQL text and rethrown unchanged. Insert and GetExistsIds read through this method.
        /// </summary>
        public DataTable ReadTable(string strSQL, params object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(strSQL, CommandType.Text, args))
            {
                try
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        var table = new DataTable();
                        table.Load(reader);
                        return table;
                    }
                }
                catch (Exception ex)
                {
                    log.Error("ExecReader fail {0}, :{1}", strSQL, ex.Message);
                    throw;
                }
            }
        }

        /// <summary>Proc execution with result table.</summary>
        public DataTable ExecProc_ReturnTable(string ProcName, params object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(ProcName, CommandType.StoredProcedure, args))
            {
                try
                {
                    SqlDataAdapter reader = new SqlDataAdapter();
                    reader.SelectCommand = cmd;
                    DataTable table = new DataTable();
                    reader.Fill(table);
                    return table;
                }
                catch (Exception ex)
                {
                    log.Error("[{0}] error call: {1}", ProcName, ex.Message);
                    throw ex;
                }
            }
        }

        public DataTable FetchTable(string sql, params object[] args)
        {
            string s = sql.ToLower();
            // The command type is chosen by a plain "select" prefix with no trimming.
            // Add_NewCommand still turns text containing a space into Text, so "exec p @a" and "
            // select 1" both run as text.
            CommandType type = s.StartsWith("select") ? CommandType.Text : CommandType.StoredProcedure;
            using (SqlCommand cmd = Add_NewCommand(sql, type, args))
            {
                try
                {
                    SqlDataAdapter reader = new SqlDataAdapter();
                    reader.SelectCommand = cmd;
                    DataTable table = new DataTable();
                    reader.Fill(table);
                    return table;
                }
                catch (Exception ex)
                {
                    log.Error("[{0}] error call: {1}", sql, ex.Message);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Streams rows as small DataTable batches instead of buffering the whole result.
        /// </summary>
        public void StreamTable(string sql, int firstBatchSize, int batchSize,
            Action<DataTable> onBatch, CancellationToken cancellationToken, params object[] args)
        {
            // Runs with no row limit (Int32.MaxValue) and discards the limit result.
            StreamTable(sql, firstBatchSize, batchSize, Int32.MaxValue, onBatch, cancellationToken, args);
        }

        public bool StreamTable(string sql, int firstBatchSize, int batchSize,
            int maximumRows, Action<DataTable> onBatch,
            CancellationToken cancellationToken, params object[] args)
        {
            // Passes no total-rows callback.
            return StreamTable(sql, firstBatchSize, batchSize, maximumRows, onBatch, null,
                cancellationToken, args);
        }

        /// <summary>
        /// Streams rows and optionally reports how many rows the reader supplied. The total
        /// callback fires before the final batch so callers can report progress without retaining rows.
        /// </summary>
        public bool StreamTable(string sql, int firstBatchSize, int batchSize,
            int maximumRows, Action<DataTable> onBatch, Action<int> onTotalRows,
            CancellationToken cancellationToken, params object[] args)
        {
            // Batch sizes and the limit must be positive, and a batch callback is required.
            if (firstBatchSize <= 0) throw new ArgumentOutOfRangeException("firstBatchSize");
            if (batchSize <= 0) throw new ArgumentOutOfRangeException("batchSize");
            if (maximumRows <= 0) throw new ArgumentOutOfRangeException("maximumRows");
            if (onBatch == null) throw new ArgumentNullException("onBatch");

            // Becomes true only when maximumRows rows have been read, and is returned to the
            // caller.
            bool reachedLimit = false;
            string s = sql.ToLower();
            // Uses the same command-type rule as FetchTable.
            CommandType type = s.StartsWith("select") ? CommandType.Text : CommandType.StoredProcedure;
            using (SqlCommand cmd = Add_NewCommand(sql, type, args))
            using (CancellationTokenRegistration registration = cancellationToken.Register(() =>
            {
                try { cmd.Cancel(); }
                catch { /* The enclosing reader is being disposed if cancellation races command completion. */ }
            }))
            {
                try
                {
                    // Sequential access streams large values. Each row's fields are read once, in
                    // increasing index order, which this mode requires.
                    using (SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.SequentialAccess))
                    {
                        DataTable chunk = null;
                        // The first chunk holds firstBatchSize rows, and every later chunk holds
                        // batchSize rows.
                        int rowsInChunk = firstBatchSize;
                        bool yieldedTable = false;
                        int streamedRows = 0;

                        while (reader.Read())
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            if (chunk == null)
                            {
                                // A new table is built for each chunk, so every table passed to
                                // onBatch belongs to the callback.
                                chunk = CreateReaderTable(reader);
                            }

                            object[] values = new object[reader.FieldCount];
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                try
                                {
                                    // Columns typed as SqlDecimal by CreateReaderTable are read
                                    // with the provider-specific value, because the value may be
                                    // too precise for System.Decimal.
                                    values[i] = reader.IsDBNull(i) ? DBNull.Value :
                                        chunk.Columns[i].DataType == typeof(System.Data.SqlTypes.SqlDecimal)
                                            ? reader.GetProviderSpecificValue(i) : reader.GetValue(i);
                                }
                                catch (Exception ex)
                                {
                                    // The rethrown error names the column index, the column name
                                    // and the expected type.
                                    throw new DataException($"Cannot read column {i} ({reader.GetName(i)}) as {chunk.Columns[i].DataType.FullName}.", ex);
                                }
                            }
                            chunk.Rows.Add(values);
                            streamedRows++;

                            // For example, with firstBatchSize 100, batchSize 500 and 1250 rows,
                            // onBatch receives 100, 500 and 500 rows here, and the last 150 rows
                            // after the loop.
                            if (chunk.Rows.Count >= rowsInChunk)
                            {
                                onBatch(chunk);
                                yieldedTable = true;
                                chunk = null;
                                rowsInChunk = batchSize;
                            }

                            // Without a total callback the loop just stops, and the partial chunk
                            // is sent after the loop. With a callback, the partial chunk is sent
                            // now and the remaining rows are only counted. For example, a limit of
                            // 1000 on 1500 rows gives batches covering 1000 rows, then
                            // onTotalRows(1500), and a return value of true.
                            if (streamedRows >= maximumRows)
                            {
                                reachedLimit = true;
                                if (onTotalRows != null)
                                {
                                    if (chunk != null && chunk.Rows.Count > 0)
                                    {
                                        onBatch(chunk);
                                        yieldedTable = true;
                                        chunk = null;
                                    }

                                    // Count the remaining rows without buffering their fields.
                                    while (reader.Read())
                                    {
                                        cancellationToken.ThrowIfCancellationRequested();
                                        streamedRows++;
                                    }
                                }
                                break;
                            }
                        }

                        // Without a limit hit this is the number of rows streamed, reported before
                        // the last partial chunk is sent.
                        if (onTotalRows != null) onTotalRows(streamedRows);

                        if (chunk != null && chunk.Rows.Count > 0)
                        {
                            // When the row count is an exact multiple of the chunk size, no extra
                            // empty table is sent, because a batch has already been delivered.
                            onBatch(chunk);
                            yieldedTable = true;
                        }
                        else if (!yieldedTable)
                        {
                            // Preserve column metadata for a zero-row result.
                            onBatch(CreateReaderTable(reader));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // After the caller cancels, the exception is rethrown without logging or a
                    // message. Otherwise it is logged, and unless it is a cancellation, an error
                    // message is shown to the user.
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        log.Error("[{0}] stream error: {1}", sql, ex.Message);
                        if (!(ex is OperationCanceledException))
                        {
                            // For a FormatException it looks for an Int parameter holding a string
                            // that does not parse as int, so the message can name that parameter
                            // and its value.
                            SqlParameter suspect = ex is FormatException
                                ? cmd.Parameters.Cast<SqlParameter>().FirstOrDefault(p =>
                                    p.SqlDbType == SqlDbType.Int && p.Value is string value &&
                                    !int.TryParse(value, out _))
                                : null;
                            string message = suspect != null
                                ? $"Lỗi tải dữ liệu: tham số {suspect.ParameterName}, giá trị '{suspect.Value}'."
                                : "Lỗi tải dữ liệu: " + ex.Message;
                            PrineVo.Views.Msg.Error(message, null);
                        }
                    }
                    throw;
                }
            }
            return reachedLimit;
        }

        /// <summary>
        /// Builds an empty table matching the reader's columns. Unnamed columns become "Column"
        /// plus their index, and repeated names get a numeric suffix compared case-insensitively.
        /// For example, Amount, Amount and an unnamed third column become Amount, Amount1 and
        /// Column2.
        /// </summary>
        private static DataTable CreateReaderTable(SqlDataReader reader)
        {
            DataTable table = new DataTable();
            HashSet<string> usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            DataTable schema = reader.GetSchemaTable();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = string.IsNullOrEmpty(reader.GetName(i)) ? "Column" + i : reader.GetName(i);
                string unique = name;
                for (int suffix = 1; !usedNames.Add(unique); suffix++)
                    unique = name + suffix;

                Type type = reader.GetFieldType(i);
                // A decimal column with precision above 28 is typed as SqlDecimal, so the values
                // read in StreamTable keep their full precision. The schema row at index i
                // describes field i.
                if (type == typeof(decimal) && schema != null &&
                    Convert.ToInt32(schema.Rows[i]["NumericPrecision"]) > 28)
                    type = typeof(System.Data.SqlTypes.SqlDecimal);
                table.Columns.Add(unique, type);
            }
            return table;
        }

        public DataTable ExecProc_DataReader(string ProcName, params object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(ProcName, CommandType.StoredProcedure, args))
            {
                try
                {
                    // Same loading as ReadTable, but as a stored procedure, or as text when the
                    // name check turns it into text.
                    using (var reader = cmd.ExecuteReader())
                    {
                        var table = new DataTable();
                        table.Load(reader);
                        return table;
                    }
                }
                catch (Exception ex)
                {
                    log.Error("[{0}] error call: {1}", ProcName, ex.Message);
                    throw ex;
                }
            }
        }

        public void ExecProc_NoReturn(string proc, params object[] args)
        {
            using (SqlCommand cmd = Add_NewCommand(proc, CommandType.StoredProcedure, args))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts the table's rows through a table-valued parameter in the current transaction.
        /// </summary>
        public void Insert(string tableName, string idField, DataTable table)
        {
            // Does nothing for an empty table name or a null table. The table type dbo.{tableName}
            // must already exist, for example one created by CreateTableType.
            if (string.IsNullOrEmpty(tableName) || table == null) return;

            if (OnPreUpdate != null)
            {
                // An exception thrown by a pre-update handler is logged and the save goes on. The
                // other save methods follow the same rule.
                try { OnPreUpdate?.Invoke(table); }
                catch (Exception ex) { log.Error("Error preupdate {0}", ex.Message); }
            }

            List<string> tableField = GetColumnNames(Connection, tableName);

            // Works on a copy, so dropping and adding columns does not change the caller's table.
            DataTable dataTable = table.Copy();
            HashSet<string> removedCols = new HashSet<string>();
            // Columns the database table lacks are dropped.
            foreach (DataColumn col in dataTable.Columns)
            {
                if (tableField.Contains(col.ColumnName) == false) removedCols.Add(col.ColumnName);
            }
            foreach (string str in removedCols)
            {
                dataTable.Columns.Remove(str);
            }
            // The type is filled by position, so the columns are put in table order and missing
            // ones added.
            foreach (DataColumn col in ReadTable("select top 0 * from " + tableName).Columns)
            {
                if (!dataTable.Columns.Contains(col.ColumnName)) dataTable.Columns.Add(col.ColumnName, col.DataType);
                dataTable.Columns[col.ColumnName].SetOrdinal(col.Ordinal);
            }

            // Only a column named exactly "ID" is left out of the statement's column list. The
            // table-valued parameter still carries it.
            if (tableField.Contains("ID")) tableField.Remove("ID");

            // For example, with fields ID, Code and Name, the statement becomes "INSERT INTO T
            // ([Code],[Name]) SELECT Code,Name FROM @data".
            string columns = string.Join(",", tableField.Select(f => f ?? ""));
            string columnsWithBrackets = string.Join(",", tableField.Select(f => "[" + f + "]"));

            string sql = $@"INSERT INTO {tableName} ({columnsWithBrackets})
            SELECT {columns} FROM @data";
            // The whole table goes in one statement inside the current transaction, with a 300 s
            // timeout when CommandTimeout is null.
            Dapper.SqlMapper.Execute(Connection, sql, new { data = dataTable.AsTableValuedParameter("dbo." + tableName) }, Transaction, CommandTimeout ?? 300);
        }

        /// <summary>
        /// Updates every row of the table that matches on idField, whatever its row state. Source
        /// rows with no match change nothing.
        /// </summary>
        public void Update(string tableName, string idField, DataTable table)
        {
            if (string.IsNullOrEmpty(tableName) || table == null) return;

            if (OnPreUpdate != null)
            {
                try { OnPreUpdate?.Invoke(table); }
                catch (Exception ex) { log.Error("Error preupdate {0}", ex.Message); }
            }

            List<string> tableField = GetColumnNames(Connection, tableName);

            DataTable dataTable = table.Copy();
            HashSet<string> removedCols = new HashSet<string>();
            foreach (DataColumn col in dataTable.Columns)
            {
                if (tableField.Contains(col.ColumnName) == false) removedCols.Add(col.ColumnName);
            }
            foreach (string str in removedCols)
            {
                dataTable.Columns.Remove(str);
            }

            if (tableField.Contains("ID")) tableField.Remove("ID");

            // For example, fields Code and Name give "t.[Code] = s.[Code],t.[Name] = s.[Name]".
            var cols = string.Join(",", tableField.Select(f => "t.[" + f + "] = s.[" + f + "]"));

            string sql = $@"UPDATE t SET
	{cols}
FROM {tableName} t
JOIN @data s ON t.{idField} = s.[{idField}]";

            Dapper.SqlMapper.Execute(Connection, sql, new { data = dataTable.AsTableValuedParameter("dbo." + tableName) }, Transaction, CommandTimeout ?? 300);
        }

        public void Merge(string tableName, string idField, DataTable table)
        {
            if (string.IsNullOrEmpty(tableName) || table == null) return;
            // Returns early only when nothing is pending. Otherwise every row of the copy is
            // merged, including unchanged rows.
            if (table.GetChanges() == null) return;

            if (OnPreUpdate != null)
            {
                try { OnPreUpdate?.Invoke(table); }
                catch (Exception ex) { log.Error("Error preupdate {0}", ex.Message); }
            }

            List<string> tableField = GetColumnNames(Connection, tableName);

            DataTable dataTable = table.Copy();
            HashSet<string> removedCols = new HashSet<string>();
            foreach (DataColumn col in dataTable.Columns)
            {
                if (tableField.Contains(col.ColumnName) == false) removedCols.Add(col.ColumnName);
            }
            foreach (string str in removedCols)
            {
                dataTable.Columns.Remove(str);
            }

            if (tableField.Contains("ID")) tableField.Remove("ID");

            var cols = string.Join(",", tableField.Select(f => "t.[" + f + "] = s.[" + f + "]"));
            var src = string.Join(",", tableField.Select(f => "s.[" + f + "]"));
            var matchTable = string.Join(",", tableField.Select(f => "[" + f + "]"));

            // Matching rows are updated and rows missing from the target are inserted. There is no
            // delete branch, so target rows absent from the source stay.
            string sql = $@"
MERGE INTO {tableName} AS t
USING (SELECT * FROM @data) AS s
ON
(
	t.[{idField}] = s.[{idField}]
)
WHEN MATCHED THEN UPDATE SET
	{cols}

WHEN NOT MATCHED BY TARGET THEN INSERT
(
	{matchTable}
)
VALUES
(
{src}
);";
            Dapper.SqlMapper.Execute(Connection,
            sql, new { data = dataTable.AsTableValuedParameter("dbo." + tableName) }, Transaction, CommandTimeout ?? 300);
        }

        /// <summary>
        /// Column names of a table, read with the current transaction.
        /// </summary>
        private List<string> GetColumnNames(SqlConnection con, string table)
        {
            string sql = @"SELECT COLUMN_NAME
FROM INFORMATION_SCHEMA.COLUMNS
WHERE TABLE_NAME = @table";

            return Dapper.SqlMapper.Query<string>(con, sql, new { table }, transaction: Transaction).ToList();
        }

        /// <summary>
        /// Create table type with columns match table columns.
        /// </summary>
        public void CreateTableType(string tableName)
        {
            // Creates dbo.{tableName} as a table type with the table's columns in ORDINAL_POSITION
            // order. It runs only while the type does not exist, so later changes to the table do
            // not reach the type.
            string sql = $@" 
declare
    @tablename nvarchar(100)='{tableName}',
    @schemaname nvarchar(50)='dbo',
    @sql nvarchar(max)=N'';
if TYPE_ID(N'[dbo].[{tableName}]') is null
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
            // Runs through ExecNonQuery, so OnNonQueryExecuted fires with this SQL. For example, a
            // nullable nvarchar(50) column gives "[Name] [nvarchar](50) NULL", and decimal(18,2)
            // gives "[Amt] [decimal](18, 2) NOT NULL". STUFF replaces the leading comma with the
            // CREATE TYPE header.
            ExecNonQuery(sql);
        }

        /// <summary>
        /// Check exist by primary key, use current connection.
        /// </summary>
        public bool IsExists(string tableName, string idField, string idValue)
        {
            // The parameter is named after the id column. For example, ("Item", "Code", "A1") runs
            // "select 1 from [Item] where [Code] = @Code" with an NVarChar value.
            string sql = $"select 1 from [{tableName}] where [{idField}] = @{idField}";
            using (SqlCommand cmd = Add_NewCommand(sql, CommandType.Text, "@" + idField, SqlDbType.NVarChar, idValue))
            {
                var o = cmd.ExecuteScalar();
                // True only when the scalar result reads as 1. No row gives null, and therefore
                // false.
                return o != null && "1".Equals(o.ToString());
            }
        }

        /// <summary>
        /// Returns, as strings, the ids from the table that already exist in the database, so
        /// ExecUpdate can choose between UPDATE and INSERT for modified rows.
        /// </summary>
        private List<string> GetExistsIds(ColumnMeta column, string tableName, string idField, DataTable table)
        {
            List<object> ids = table.GetColumnValues(idField);
            if (ids == null || ids.Count <= 0) return new List<string>() { };

            // 2100 is SQL Server's hard cap on parameters; 2000 keeps a margin.
            const int maxIdsPerQuery = 2000;
            List<string> result = new List<string>();
            // The lookup is split into queries of up to 2000 ids, with parameter names restarting
            // at @id0 in each query. For example, 4500 ids take three queries of 2000, 2000 and
            // 500.
            for (int start = 0; start < ids.Count; start += maxIdsPerQuery)
            {
                List<object> part = ids.Skip(start).Take(maxIdsPerQuery).ToList();
                string[] names = new string[part.Count];
                object[] args = new object[part.Count];
                for (int i = 0; i < part.Count; i++)
                {
                    names[i] = "@id" + i;
                    args[i] = column.CreateParameter(names[i], part[i] ?? DBNull.Value);
                }
                string sql = $"select [{idField}] from [{tableName}] where [{idField}] in (" + string.Join(",", names) + ")";
                DataTable dt = ReadTable(sql, args);
                result.AddRange(dt.GetColumnValues(idField).Select(v => v != null ? v.ToString() : null ?? ""));
            }

            return result;
        }

        /// <summary>
        /// Saves a grid's DataTable in the current transaction. The column list comes from the
        /// database table's columns, and statements are written in row order.
        /// </summary>
        public List<string> ExecUpdate(string tableName, string idField, DataTable table)
        {
            if (OnPreUpdate != null)
            {
                try { OnPreUpdate?.Invoke(table); }
                catch (Exception ex) { log.Error<Exception>("Error while preUpdate error: {0}", ex); }
            }

            Stopwatch sw = Stopwatch.StartNew();
            // Column types of the table drive the typed parameters.
            Dictionary<string, ColumnMeta> columns = ColumnProvider.GetColumns(tableName);
            bool isAutoIncrement = columns[idField].IsIdentity();
            bool hasChange = false;

            // The existence lookup runs only when at least one row is Modified. A modified row
            // whose id is not found in the database is inserted instead of updated.
            List<string> ujsIds = table.Rows.Cast<DataRow>().Any(r => r.RowState == DataRowState.Modified)
                ? GetExistsIds(columns[idField], tableName, idField, table)
                : new List<string>();

            long prepareMs = sw.ElapsedMilliseconds;

            List<string> listColumnChanged = new List<string>();
            StatementBatch batch = new StatementBatch(this);

            foreach (DataRow r in table.Rows)
            {
                // Deleted rows no longer have a current version, so the id comes from the original
                // version. For example, the template becomes "delete from T where ID = @p7".
                if (r.RowState == DataRowState.Deleted || r.RowState == DataRowState.Detached)
                {
                    batch.Add($"delete from {tableName} where {idField} = {{0}}",
                        new object[] { r[idField, DataRowVersion.Original] }, new[] { columns[idField] });
                    hasChange = true;
                    continue;
                }

                bool isUpdate = false;
                List<string> lstColChanged = new List<string>();

                // Compares current and original values for every database column. Unchanged rows
                // have equal versions and are skipped, as are modified rows whose values were set
                // back.
                if (r.RowState != DataRowState.Added)
                {
                    foreach (var cName in columns.Keys)
                    {
                        if (false == object.Equals(r[cName, DataRowVersion.Current], r[cName, DataRowVersion.Original]))
                        {
                            lstColChanged.Add(cName);
                        }
                    }
                    if (lstColChanged.Count <= 0) continue;
                    // The current id, as a string, is matched against the string ids returned by
                    // GetExistsIds.
                    isUpdate = ujsIds.Contains(r[idField].ToString());
                }
                else
                {
                    // An added row is written with every database column.
                    lstColChanged.AddRange(columns.Keys);
                }

                hasChange = true;
                // Changed column names are collected from every row, duplicates included, and
                // returned to the caller.
                listColumnChanged.AddRange(lstColChanged);

                if (isUpdate)
                {
                    // The id is left out of the SET list and used only in the WHERE clause. For
                    // example, a change to Name and Qty gives "update T set Name={0},Qty={1} where
                    // ID = {2}", with values [Name, Qty, ID].
                    var cols = lstColChanged.Where(c => !idField.Equals(c)).ToList();
                    string updCol = string.Join(",", cols.Select((c, i) => c + "={" + i + "}"));
                    var updValues = cols.Select(c => r[c]).ToList();
                    updValues.Add(r[idField]);
                    var updMetas = cols.Select(c => columns[c]).ToList();
                    updMetas.Add(columns[idField]);
                    // The triple braces produce a literal "{" plus the id placeholder index and
                    // "}", for example "{2}" when two columns change.
                    batch.Add($"update {tableName} set {updCol} where {idField} = {{{cols.Count}}}", updValues.ToArray(), updMetas.ToArray());
                }
                else
                {
                    // Auto-increment identity PK must be omitted on INSERT; other (natural) PKs are inserted as-is.
                    var insCols = isAutoIncrement ? lstColChanged.Where(c => !c.Equals(idField)).ToList() : lstColChanged.ToList();
                    // For example, with an identity ID and an added row of ID, Code and Name, only
                    // Code and Name are inserted.
                    batch.AddInsert(tableName, insCols, insCols.Select(c => r[c]).ToArray(), insCols.Select(c => columns[c]).ToArray());
                }
            }

            // Sends whatever is still pending. A failing batch throws out of ExecUpdate, and the
            // open transaction is left to the caller.
            batch.Flush();

            if (hasChange && OnTableUpdated != null)
            {
                // ExecUpdate does not accept the table's changes, so GetChanges still returns the
                // rows just written.
                OnTableUpdated?.Invoke(Token, "select * from " + tableName, table.GetChanges());
            }

            long elapsed = sw.ElapsedMilliseconds;
            // Slow saves are logged at INFO level, others at DEBUG.
            LogLevel timingLevel = elapsed >= 500 ? LogLevel.Info : LogLevel.Debug;
            log.Log(timingLevel,
                "ExecUpdate {0}: {1} ms (prepare {2}, write {3}), rows {4}, statements {5} ({6}), batches {7}",
                tableName, elapsed, prepareMs, batch.WriteMs,
                table.Rows.Count, batch.TotalStatements, batch.Summary, batch.Batches);

            // Callers receive the changed column names from all rows, in row order.
            return listColumnChanged;
        }

        public void UpdateTable(string query, DataTable table, params object[] args)
        {
            if (string.IsNullOrEmpty(query) || table == null) return;

            if (OnPreUpdate != null)
            {
                try { OnPreUpdate?.Invoke(table); }
                catch (Exception ex) { log.Error("Error while preUpdate {0}, {1}, error: {2}", query, args, ex); }
            }

            // A query starting with "select", after trimming and lowercasing, runs as text;
            // anything else runs as a procedure unless Add_NewCommand turns it into text.
            using (SqlCommand cmd = Add_NewCommand(query, query.ToLower().Trim().StartsWith("select") ? CommandType.Text : CommandType.StoredProcedure, args))
            {
                try
                {
                    SqlDataAdapter reader = new SqlDataAdapter(cmd);
                    // Creating the builder links it to the adapter, which then generates the
                    // INSERT, UPDATE and DELETE commands from the select query during Update.
                    SqlCommandBuilder commandBuilder = new SqlCommandBuilder(reader);

                    if (OnTableUpdated != null)
                    {
                        // The event fires before the write with the pending changes, so handlers
                        // see them even if Update then fails.
                        OnTableUpdated?.Invoke(Token, query, table.GetChanges());
                    }
                    reader.Update(table);
                }
                catch (Exception ex)
                {
                    log.Error("Error while update {0}, {1}, error: {2}", query, args, ex);
                    // SQL Server error 2627 is a primary-key or unique-constraint violation. It is
                    // turned into an ArgumentException carrying the localized "data exists"
                    // message.
                    if (ex is SqlException && (ex as SqlException).Number == 2627)
                    {
                        log.Error("Error updatetable {0}", ex.Message);
                        throw new ArgumentException(Msg.MsgDataExist ?? "");
                    }
                    else
                    {
                        throw ex;
                    }
                }
            }
        }

        public void UpdateTableByKey(string query, DataTable table)
        {
            if (string.IsNullOrEmpty(query) || table == null) return;

            if (OnPreUpdate != null)
            {
                try { OnPreUpdate(table); }
                catch (Exception ex) { log.Error("Error while preUpdate {0}, error: {1}", query, ex); }
            }

            using (SqlCommand cmd = Add_NewCommand(query, CommandType.Text))
            {
                try
                {
                    using (SqlDataAdapter reader = new SqlDataAdapter(cmd))
                    using (SqlCommandBuilder commandBuilder = new SqlCommandBuilder(reader))
                    {
                        // OverwriteChanges makes the generated WHERE clauses use only the key
                        // columns, not every original value.
                        commandBuilder.ConflictOption = ConflictOption.OverwriteChanges;
                        // Rows keep their row states after the write, so the caller still sees
                        // them as changed.
                        reader.AcceptChangesDuringUpdate = false;
                        if (OnTableUpdated != null)
                        {
                            OnTableUpdated(Token, query, table.GetChanges());
                        }
                        reader.Update(table);
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Error while update {0}, error: {1}", query, ex);
                    if (ex is SqlException && (ex as SqlException).Number == 2627)
                    {
                        log.Error("Error updatetable {0}", ex.Message);
                        throw new ArgumentException(Msg.MsgDataExist ?? "");
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        public void UpdateVoucher(string query, DataTable table, params Object[] args)
        {
            if (string.IsNullOrEmpty(query) || table == null) return;

            if (OnPreUpdate != null)
            {
                try { OnPreUpdate?.Invoke(table); }
                catch (Exception ex) { log.Error("Error preupdate {0}", ex.Message); }
            }

            using (SqlCommand cmd = Add_NewCommand(query, query.ToLower().Trim().StartsWith("select") ? CommandType.Text : CommandType.StoredProcedure, args))
            {
                try
                {
                    // Overrides the timeout set by Add_NewCommand, with 300 s when CommandTimeout
                    // is null.
                    cmd.CommandTimeout = CommandTimeout ?? 300;
                    var reader = new SqlDataAdapter(cmd);

                    if (OnTableUpdated != null)
                    {
                        OnTableUpdated?.Invoke(Token, query, table.GetChanges());
                    }

                    SqlCommandBuilder commandBuilder = new SqlCommandBuilder(reader);
                    // Asks the builder for its commands before Update, so a problem building them
                    // surfaces before any row is written.
                    commandBuilder.GetUpdateCommand();

                    reader.Update(table);
                }
                catch (SqlException ex)
                {
                    // A duplicate-key error (2627) becomes the same localized ArgumentException as
                    // in UpdateTable. Other SQL errors are logged and rethrown unchanged.
                    if (ex.Number == 2627)
                    {
                        log.Error("Error updatecoucher {0}", ex.Message);
                        throw new ArgumentException(Msg.MsgDataExist ?? "");
                    }
                    log.Error("Error updatevoucher {0}", ex.Message);
                    throw;
                }
                catch (Exception ex)
                {
                    log.Error("Error updatevoucher {0}", ex.Message);
                    throw;
                }
            }
        }
        #endregion

        #region Transactions
        /// <summary>
        /// Rolls back any transaction still open first, which fires OnRollback, so each executor
        /// holds at most one transaction. The new Token marks all operations until commit or
        /// rollback.
        /// </summary>
        public SqlTransaction BeginTransaction()
        {
            EnsureOpen();
            Rollback();
            _trans = _conn.BeginTransaction();
            Token = currentTimeMillis();
            return Transaction;
        }

        /// <summary>
        /// Does nothing without an open transaction. OnCommit gets the ending Token after the
        /// transaction is cleared, and the Token is then reset to 0.
        /// </summary>
        public void Commit()
        {
            if (_trans != null)
            {
                _trans.Commit();
                _trans = null;
                OnCommit?.Invoke(Token);
                Token = 0;
            }
        }

        /// <summary>
        /// Mirrors Commit. BeginTransaction and Dispose also call it to end a transaction left
        /// open.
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
        #endregion

        #region Dapper ORM updates

        /// <summary>
        /// Returns default(T) when the query yields no rows. It uses _conn directly, without
        /// EnsureOpen.
        /// </summary>
        public T QueryFirst<T>(string sql, params object[] args)
        {
            var ps = ToParameters(args);
            return Dapper.SqlMapper.QueryFirstOrDefault<T>(_conn, sql, ps, Transaction, null, CommandType.Text);
        }

        public IEnumerable<T> ProcQuery<T>(string sql, params object[] args)
        {
            var ps = ToParameters(args);
            // Argument parsing follows ToParameters, so a single argument is used as a template
            // object rather than as a parameter name.
            return Dapper.SqlMapper.Query<T>(_conn, sql, ps, transaction: Transaction, commandType: CommandType.StoredProcedure);
        }


        #endregion

        #region IDisposable Support
        protected bool _disposed = false; // To detect redundant calls

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Rolls back any uncommitted transaction before disposing the connection. Later calls do
        /// nothing. With disposing false, only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_conn != null)
                    {
                        Rollback();
                        _conn.Dispose();
                        _conn = null;
                    }
                }
                _disposed = true;
            }
        }
        #endregion
    }
}
